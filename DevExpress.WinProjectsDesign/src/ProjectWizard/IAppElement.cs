/*
 * Project wizard element with titles, images, a description and a settable check state; Children
 * nests elements into a tree, Configurator and OptionsControl expose its options, and CreateMenu
 * builds a DXPopupMenu for a given WizardTreeViewNode.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Menu;

namespace DevExpress.Win.Projects.Design.ProjectWizard {
    public interface IAppElement {
        string Title { get; }
        Image Image { get; }
        string CustomizationTitle { get; }
        Image Preview { get; }
        string Description { get; }
        bool IsChecked { get; set; }
        string CategoryTitle { get; }
        string TitleFull { get; }

        IConfigurator Configurator { get; }
        UserControl OptionsControl { get; }
        List<IAppElement> Children { get; }
        bool HasMenu { get; }

        DXPopupMenu CreateMenu(WizardTreeViewNode node);
    }
}
