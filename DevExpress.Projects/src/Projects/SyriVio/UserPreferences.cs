namespace DevExpress.Projects.SyriVio {
    /// <summary>
    /// What the gallery remembers for one project: the platform last chosen when adding an item.
    /// </summary>
    public class UserPreferences {
        public UserPreferences(PlatformType platform) {
            Platform = platform;
        }
        public PlatformType Platform { get; private set; }
    }
}
