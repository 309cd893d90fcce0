// Stands in for the DevExpress WinForms bars gallery (DevExpress.XtraBars.Ribbon GalleryControl) as
// part 003's option pages use it: groups of checkable picture items; in SingleRadio mode checking
// one item unchecks the others, and each change of an item's check is reported.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.DalratraBars.Ribbon.Gallery;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils.Drawing {
    public enum ImageLayoutMode { Default, Stretch, ZoomInside }
}
namespace DevExpress.DalratraBars.Ribbon.Gallery {
    public enum ItemCheckMode { None, SingleCheck, SingleRadio, Multiple }
    public enum ShowScrollBar { Auto, Show, Hide }
}
namespace DevExpress.DalratraBars.Ribbon {
    public enum GalleryItemGroupCaptionAlignment { Left, Center, Right }
    public class GalleryItemEventArgs : System.EventArgs {
        public GalleryItemEventArgs(GalleryItem item) { Item = item; }
        public GalleryItem Item { get; private set; }
    }
    public delegate void GalleryItemEventHandler(object sender, GalleryItemEventArgs e);
    public class GalleryItem {
        bool isChecked;
        public string Caption { get; set; }
        public Image Image { get; set; }
        public object Tag { get; set; }
        internal GalleryItemGroup Group { get; set; }
        public bool Checked {
            get { return isChecked; }
            set {
                if(isChecked == value) return;
                isChecked = value;
                BaseGallery gallery = Group == null ? null : Group.Gallery;
                if(gallery != null) gallery.OnItemChecked(this);
            }
        }
    }
    public class GalleryItemCollection : List<GalleryItem> {
        readonly GalleryItemGroup group;
        internal GalleryItemCollection(GalleryItemGroup group) { this.group = group; }
        public new void AddRange(IEnumerable<GalleryItem> items) {
            foreach(GalleryItem item in items) { item.Group = group; Add(item); }
        }
    }
    public class GalleryItemGroup {
        public GalleryItemGroup() { Items = new GalleryItemCollection(this); }
        public string Caption { get; set; }
        public GalleryItemGroupCaptionAlignment CaptionAlignment { get; set; }
        public GalleryItemCollection Items { get; private set; }
        internal BaseGallery Gallery { get; set; }
    }
    public class GalleryItemGroupCollection : List<GalleryItemGroup> {
        readonly BaseGallery gallery;
        internal GalleryItemGroupCollection(BaseGallery gallery) { this.gallery = gallery; }
        public new void AddRange(IEnumerable<GalleryItemGroup> groups) {
            foreach(GalleryItemGroup group in groups) { group.Gallery = gallery; Add(group); }
        }
    }
    public class BaseGallery {
        public BaseGallery() { Groups = new GalleryItemGroupCollection(this); }
        public GalleryItemGroupCollection Groups { get; private set; }
        public HorzAlignment ContentHorzAlignment { get; set; }
        public bool FixedImageSize { get; set; }
        public Size ImageSize { get; set; }
        public ItemCheckMode ItemCheckMode { get; set; }
        public ImageLayoutMode ItemImageLayout { get; set; }
        public bool ShowItemText { get; set; }
        public ShowScrollBar ShowScrollBar { get; set; }
        public event GalleryItemEventHandler ItemCheckedChanged;
        internal void OnItemChecked(GalleryItem item) {
            if(item.Checked && ItemCheckMode == ItemCheckMode.SingleRadio) {
                foreach(GalleryItem other in Groups.SelectMany(g => g.Items).Where(x => x != item))
                    other.Checked = false;
            }
            if(ItemCheckedChanged != null) ItemCheckedChanged(this, new GalleryItemEventArgs(item));
        }
    }
    /// <summary>Shows its gallery's items as radio buttons once initialized.</summary>
    public class GalleryControl : Control, ISupportInitialize {
        public GalleryControl() { Gallery = new BaseGallery(); }
        public BaseGallery Gallery { get; private set; }
        public int DesignGalleryGroupIndex { get; set; }
        public int DesignGalleryItemIndex { get; set; }
        public void BeginInit() { }
        /// <summary>
        /// Each item becomes a WinForms RadioButton in one panel, and radio buttons in one
        /// container uncheck each other whatever ItemCheckMode says, so Multiple acts as one choice
        /// here, unlike the library, which draws its own items and checks them by mode. Items added
        /// after this call are never shown, and checking an item from code afterwards does not move
        /// the buttons.
        /// </summary>
        public void EndInit() {
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
            foreach(GalleryItem item in Gallery.Groups.SelectMany(g => g.Items)) {
                GalleryItem current = item;
                RadioButton button = new RadioButton { Text = item.Caption, Image = item.Image, Checked = item.Checked, AutoSize = true };
                button.CheckedChanged += (s, e) => current.Checked = button.Checked;
                panel.Controls.Add(button);
            }
            Controls.Add(panel);
        }
    }
    public class GalleryControlClient : Control {
        public GalleryControl GalleryControl { get; set; }
    }
}
