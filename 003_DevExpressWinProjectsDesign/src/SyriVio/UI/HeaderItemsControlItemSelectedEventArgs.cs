using System;
using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio.UI {
    [CLSCompliant(false)]
    public class HeaderItemsControlItemSelectedEventArgs : EventArgs {
        public HeaderItemsControlItemSelectedEventArgs(object item) {
            Item = item;
        }
        public object Item { get; private set; }
    }
}
