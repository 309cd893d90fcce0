using System.Windows;
using DevExpress.Win.Projects.Design.SyriVio;

namespace DevExpress.SyriVio.Extensions {
    /// <summary>
    /// The name panel under an extension's options; extensions may move its parts.
    /// </summary>
    [System.CLSCompliant(false)]
    public interface IOptionsPanel {
        ITopWindow Window { get; }
        void SelectElementName();
        bool HasError();
        void SetItemNameTextBoxMargin(Thickness margin);
        void SetPanelMargin(Thickness margin);
    }
}
