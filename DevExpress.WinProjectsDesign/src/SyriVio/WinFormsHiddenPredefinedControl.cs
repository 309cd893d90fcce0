/*
 * WPF control shown by WinFormsHiddenPredefined; the showText overload clears its TextBlock after
 * the XAML has loaded when no text is wanted.
 */
using System.Windows.Controls;

namespace DevExpress.Win.Projects.Design.SyriVio {
    public partial class WinFormsHiddenPredefinedControl : UserControl {
        public WinFormsHiddenPredefinedControl() {
            this.InitializeComponent();
        }
        public WinFormsHiddenPredefinedControl(bool showText)
            : this() {
            if (!showText)
                this.TextBlock.Text = string.Empty;
        }
    }
}
