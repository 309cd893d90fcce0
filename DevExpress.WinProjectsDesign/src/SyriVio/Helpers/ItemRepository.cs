using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio.Helpers {
    /// <summary>
    /// The "all platforms" choice of the gallery's platform filter.
    /// </summary>
    public static class ItemRepository {
        public static readonly PlatformInfo AllPlatforms = new AllPlatformInfo();
    }
}
