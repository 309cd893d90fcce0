// Stands in for DevExpress.Utils.Design.GalleryStartupContext (DevExpress design-time library):
// what a designer command asks of the template gallery it opens (command text, the item it works on).
namespace DevExpress.Utils.Design {
    public class GalleryStartupContext {
        public static readonly GalleryStartupContext Null = new GalleryStartupContext(null, null, false);
        public GalleryStartupContext(string parameters, object item, bool replaceItem) {
            Parameters = parameters;
            Item = item;
            ReplaceItem = replaceItem;
        }
        public string Parameters { get; private set; }
        public object Item { get; private set; }
        public bool ReplaceItem { get; private set; }
        public bool IsNull { get { return Parameters == null && Item == null; } }
    }
}
