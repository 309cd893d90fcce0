namespace DevExpress.SyriVio.Extensions {
    /// <summary>
    /// An extension that follows the item name typed in the gallery.
    /// </summary>
    public interface IGalleryNotificationSupports {
        void OnInitialized(string targetName);
        void OnTargetNameChanged(string oldName, string newName);
    }
}
