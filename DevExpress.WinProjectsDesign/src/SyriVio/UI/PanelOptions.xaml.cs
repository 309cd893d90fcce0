/*
 * Provides a WPF options panel bound to an item description view model, where the user edits an
 * element name. The constructor makes the view model the data context, loads the XAML and then
 * gives the environment to the validation parameter declared in the XAML resources. Each text
 * change asks the host top window to refresh its children's state, and pressing Enter asks the
 * window to generate. Hosts check the validation state of the name box through HasError.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.SyriVio.Extensions;
using DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel;

namespace DevExpress.Win.Projects.Design.SyriVio.UI {
    /// <summary>
    /// Interaction logic for PanelOptions.xaml
    /// </summary>
    [CLSCompliant(false)]
    public partial class PanelOptions : StackPanel, IOptionsPanel {
        ItemDescriptionViewModel viewModel;

        public PanelOptions(ItemDescriptionViewModel viewModel) {
            // The data context is set before the XAML loads, so bindings see the view model as
            // soon as they are created.
            DataContext = this.viewModel = viewModel;
            InitializeComponent();
            // This must run after InitializeComponent, because the resource it looks up comes from
            // the XAML.
            InitializeValidationParameter();
        }
        void InitializeValidationParameter() {
            // The "as" cast gives null if the resource is of another type, and the environment is
            // then left unset.
            var param = FindResource("validationParam") as ElementNameValidationParameter;
            if(param != null)
                param.EnvironmentCore = viewModel.Environment;
        }
        #region IOptionsPanel Members
        public ITopWindow Window { get { return viewModel.TopWindow; } }
        public void SelectElementName() {
            tbElementName.Focus();
            tbElementName.SelectAll();
        }
        public bool HasError() {
            // This is true while any binding on the name text box reports a validation error.
            return Validation.GetHasError(tbElementName);
        }
        void OnElementNameTextChanged(object sender, TextChangedEventArgs e) {
            if(Window != null)
                Window.UpdateChildrenState();
        }
        void OnElementNameKeyDown(object sender, KeyEventArgs e) {
            if(e.Key == Key.Return) OnEnterKeyDownCore();
        }
        void OnEnterKeyDownCore() {
            Window.RequestGenerate(this);
        }
        public void SetItemNameTextBoxMargin(Thickness margin) {
            tbElementName.Margin = margin;
        }
        public void SetPanelMargin(Thickness margin) {
            panelItemName.Margin = margin;
        }
        #endregion
    }
}
