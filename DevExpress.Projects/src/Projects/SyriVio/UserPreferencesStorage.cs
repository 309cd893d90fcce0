namespace DevExpress.Projects.SyriVio {
    using System;
    using EnvDTE;

    /// <summary>
    /// Keeps UserPreferences in the project's persisted globals, so they travel with the project.
    /// </summary>
    [CLSCompliant(false)]
    public class UserPreferencesStorage {
        static readonly string PlatformKey = "DXTemplateGalleryPlatform";
        public static readonly UserPreferencesStorage Default = new UserPreferencesStorage();

        /// <summary>
        /// Only a project with globals (not Miscellaneous Files and the like) can keep preferences.
        /// </summary>
        public bool IsMatch(Project project) {
            return project.Globals != null;
        }
        public void Assign(Project project, UserPreferences preferences) {
            Globals globals = project.Globals;
            globals[PlatformKey] = preferences.Platform.ToString();
            globals.VariablePersists[PlatformKey] = true;
        }
        /// <summary>
        /// Null when nothing was stored for the project.
        /// </summary>
        public UserPreferences Get(Project project) {
            Globals globals = project.Globals;
            if(globals == null || !globals.VariableExists[PlatformKey])
                return null;
            return new UserPreferences((PlatformType)Enum.Parse(typeof(PlatformType), (string)globals[PlatformKey]));
        }
    }
}
