using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio.Helpers {
    [System.CLSCompliant(false)]
    public static class GalleryUtils {
        /// <summary>
        /// A platform is offered when it holds a template of the kind the wizard makes.
        /// </summary>
        public static bool IsPlatformAvailable(IExtensionEnvironment env, PlatformInfo platform) {
            return platform.ContainsAnyVisibleTemplate(env.Settings.TemplateType);
        }
        /// <summary>
        /// New projects may be of any platform; items only of one that fits the current project.
        /// </summary>
        public static bool ShouldAddItem(IExtensionEnvironment env, PlatformInfo platform) {
            if(env.Settings.TemplateType == TemplateType.Project)
                return true;
            PlatformType? current = ProjectHeuristicHelper.GetCurrentProjectPlatformType(env);
            return !current.HasValue || platform.IsCompatibleWith(current.Value, env.Project);
        }
    }
}
