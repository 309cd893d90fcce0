/*
 * Creates the gallery dialog for template wizards: each call to CreateDialog wraps the extension
 * environment and navigation controller in a new TemplateGalleryWindow.
 */
using System;
using DevExpress.Projects.SyriVio;
using DevExpress.Win.Projects.Design.SyriVio.UI;
namespace DevExpress.Win.Projects.Design.SyriVio {
    [System.CLSCompliant(false)]
    public class TemplateGalleryDialogFactory : TemplateDialogFactoryBase {
        public override ITemplateWizardDialog CreateDialog(IExtensionEnvironment extensionEnvironment, INavigationController controller) {
            return new TemplateGalleryWindow(extensionEnvironment, controller);
        }
    }
}
