/*
 * Configures an application: GetOptionsControl provides a UserControl panel, ApplyOptions takes
 * such a panel together with a CodeLanguage, Configure returns a bool for a
 * DXApplicationConfiguration, and ConfigureDesignTime works through an IDesignerHost.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using DevExpress.Utils;

namespace DevExpress.Win.Projects.Design.ProjectWizard {
    public interface IConfigurator {
        Priority Priority { get; }
        bool HasOptionsControl { get; }
        bool IsDockFillStyle { get; }

        UserControl GetOptionsControl();
        void ApplyOptions(UserControl optionsControl, CodeLanguage language);
        bool Configure(DXApplicationConfiguration configuration);
        CodeLanguage Language { get; set; }
        void ConfigureDesignTime(IDesignerHost designerHost);
    }
}
