/*
 * WPF customization control that turns its radio buttons into a UI type and a view type, and shows
 * a preview image for the current pair. When a button is checked, RadioButtonChecked builds a
 * manifest resource name from both selections and reads that PNG from the installers assembly. The
 * image goes into an Image found by walking up the visual tree to the element named content, then
 * down to its first Image. Both the assembly and that Image are looked up once and cached.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using DevExpress.Win.Projects.Design.SyriVio.Helpers;
using System.Reflection;
using DevExpress.Projects.Installers;

namespace DevExpress.Win.Projects.Design.SyriVio {
    public partial class WinFormsFormLayoutExtensionControl : UserControl {
        /// <summary>
        /// Common prefix of the preview resource names; GetImageResourceName appends the UI type,
        /// the view type and the image suffix.
        /// </summary>
        const string resourceBeginString = "DevExpress.Projects.Installers.SyriVio.Templates.Code.Items.WinForms.WinForms_Custom_Solutions.HiddenPredefined.Form.";
        Assembly assemblyCore;
        Image wizardImageCore;

        Assembly ProjectIstallersAssembly { 
            get {
                if (assemblyCore == null) {
                    assemblyCore =  typeof(DevExpress.Projects.Installers.TemplateInfo).Assembly;
                }
                return assemblyCore;
            }
         }
        /// <summary>
        /// First() throws if no ancestor is named content or that ancestor has no Image descendant,
        /// so this is usable only once the control sits inside that host.
        /// </summary>
        Image WizardImage {
            get {
                if (wizardImageCore == null) {
                    FrameworkElement root = (from x in WpfTreeFindHelper.GetVisualParents(this, null).OfType<FrameworkElement>()
                                             where x.Name == "content"
                                             select x).First();
                    wizardImageCore = (from x in WpfTreeFindHelper.GetVisualChildren(root)
                                       select x).OfType<Image>().First();
                }
                return wizardImageCore;
            }
        }

        public WinFormsFormLayoutExtensionControl() {
            InitializeComponent();
        }

        /// <summary>
        /// Tabbed MDI wins over hybrid UI if both report checked; with neither checked, the result
        /// is Outlook.
        /// </summary>
        public UIType SelectedUIType {
            get {
                if (tabbedMdiRB.IsChecked == true)
                    return UIType.TabbedMDI;
                if(hybridUIRB.IsChecked == true)
                    return UIType.HybridUI;
                return UIType.Outlook;
            }
        }

        /// <summary>
        /// Same fallback order: object view, then collection view, otherwise document view.
        /// </summary>
        public ViewType SelectedViewType {
            get {
                if (objectRB.IsChecked == true) return ViewType.ObjectView;
                if (collectionRB.IsChecked == true) return ViewType.CollectionView;
                return ViewType.DocumentView;
            }
        }

        /// <summary>
        /// Example: TabbedMDI with CollectionView gives the prefix followed by
        /// TabbedMDI.CollectionView.LargeImage.png.
        /// </summary>
        public string GetImageResourceName() {
            string res = resourceBeginString;
            switch (SelectedUIType) {
                case UIType.TabbedMDI:
                    res += "TabbedMDI";
                    break;
                case UIType.HybridUI:
                    res += "HybridUI";
                    break;
                case UIType.Outlook:
                    res += "Outlook";
                    break;
            }
            res += ".";
            switch (SelectedViewType) {
                case ViewType.ObjectView:
                    res += "ObjectView";
                    break;
                case ViewType.CollectionView:
                    res += "CollectionView";
                    break;
                case ViewType.DocumentView:
                    res += "DocumentView";
                    break;
            }
            res += ".LargeImage.png";
            return res;
        }
        void RadioButtonChecked(object sender, System.Windows.RoutedEventArgs e) {
            // Skips the update while the control has no parent, since WizardImage needs the
            // surrounding visual tree to exist.
            if (this.Parent == null)
                return;
            using (Stream stream = ProjectIstallersAssembly.GetManifestResourceStream(GetImageResourceName())) {
                // Fill stretches each preview over the whole image area, whatever its pixel size.
                WizardImage.Stretch = Stretch.Fill;
                WizardImage.Source = BitmapFrame.Create(stream);
            }
        }
    }
}
