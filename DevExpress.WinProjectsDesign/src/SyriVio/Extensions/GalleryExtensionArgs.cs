namespace DevExpress.SyriVio.Extensions {
    /// <summary>
    /// What an extension is told about the item being made.
    /// </summary>
    [System.CLSCompliant(false)]
    public class GalleryExtensionArgs {
        public GalleryExtensionArgs(object dte) : this(dte, null, null, null, null) {
        }
        public GalleryExtensionArgs(object dte, string itemName, object template, IGalleryContext parentContext, IGalleryExtension extensionObj) {
            DTE = dte;
            Template = template;
        }
        public object DTE { get; private set; }
        public object Template { get; private set; }
    }
}
