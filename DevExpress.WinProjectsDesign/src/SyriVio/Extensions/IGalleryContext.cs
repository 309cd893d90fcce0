namespace DevExpress.SyriVio.Extensions {
    /// <summary>
    /// Where an extension adds its items: the target folder (a ProjectItems) and the add call.
    /// </summary>
    public interface IGalleryContext {
        object RootFolder { get; }
        void AddItem(object rootFolder, string strongName, string itemName);
    }
}
