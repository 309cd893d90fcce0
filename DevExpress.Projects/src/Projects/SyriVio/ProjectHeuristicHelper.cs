namespace DevExpress.Projects.SyriVio {
    using System;
    using EnvDTE;
    using VSLangProj;

    /// <summary>
    /// Guesses a platform for the wizard: the settings' platform first, then the current project's
    /// (what it stored, else what it references), then the last session's.
    /// </summary>
    [CLSCompliant(false)]
    public static class ProjectHeuristicHelper {
        /// <summary>
        /// Null without a current project or when its references name no known platform.
        /// </summary>
        public static PlatformType? GetCurrentProjectPlatformType(IExtensionEnvironment environment) {
            Project project = null;
            try { project = environment.Project; } catch { }
            if(project == null)
                return null;
            UserPreferences preferences = UserPreferencesStorage.Default.Get(project);
            if(preferences != null)
                return preferences.Platform;
            // XAF projects reference WinForms or ASP.NET too, so they are recognized first.
            if(IsXafProject(project)) return PlatformType.XAF;
            if(HasReference(project, "PresentationFramework")) return PlatformType.WPF;
            if(HasReference(project, "System.Windows.Forms")) return PlatformType.WinForms;
            if(HasReference(project, "System.Web")) return PlatformType.Asp;
            return null;
        }
        public static PlatformType GetDefaultPlatformType(IExtensionEnvironment environment) {
            return environment.Settings.Platform ?? GetCurrentProjectPlatformType(environment) ?? environment.SessionSettings.PlatformType;
        }
        public static PlatformInfo GetDefaultPlatformInfo(IExtensionEnvironment environment) {
            return environment.DataModel.GetKnownPlatform(GetDefaultPlatformType(environment));
        }
        public static bool IsXafProject(object project) {
            return HasReference(project as Project, "DevExpress.ExpressApp");
        }
        static bool HasReference(Project project, string namePrefix) {
            VSProject vsProject = project == null ? null : project.Object as VSProject;
            if(vsProject == null)
                return false;
            foreach(Reference reference in vsProject.References) {
                if(reference.Name.StartsWith(namePrefix, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }
    }
}
