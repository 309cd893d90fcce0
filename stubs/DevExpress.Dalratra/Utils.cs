// Stand-in for the grid vendor's DevExpress.Utils, DevExpress.Utils.Menu and DevExpress.Data types
// that 007 (RMS) uses: appearance and format settings, header menu items, summary/unbound kinds.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True }
    public enum HorzAlignment { Default, Center }
    public enum VertAlignment { Default, Center }
    public enum WordWrap { Default, Wrap }
    public enum FormatType { None, Numeric }

    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";
    }

    public class AppearanceOptions
    {
        public bool UseTextOptions { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseFont { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
    }

    public class AppearanceObject
    {
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
        public Font Font { get; set; }
        public Color BackColor { get; set; }
    }
}

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem(string caption, EventHandler click) { Caption = caption; Click += click; }
        public string Caption { get; set; }
        public object Tag { get; set; }
        public event EventHandler Click;
        // Runs the item's handlers with the item itself as sender, as a click on it in the menu does.
        public void PerformClick() { Click?.Invoke(this, EventArgs.Empty); }
    }

    public class DXMenuCheckItem : DXMenuItem
    {
        public DXMenuCheckItem(string caption, bool check, Image image, EventHandler click) : base(caption, click) { Checked = check; Image = image; }
        public bool Checked { get; set; }
        public Image Image { get; set; }
    }

    public class DXPopupMenu
    {
        public List<DXMenuItem> Items { get; } = new List<DXMenuItem>();
    }
}

namespace DevExpress.Data
{
    public enum SummaryItemType { None, Sum }
    public enum UnboundColumnType { Bound, Decimal, String }
}

namespace DevExpress.DalratraEditors
{
    // The vendor's skinned form; here the plain WinForms form it derives from.
    public class DalratraForm : System.Windows.Forms.Form { }
}
