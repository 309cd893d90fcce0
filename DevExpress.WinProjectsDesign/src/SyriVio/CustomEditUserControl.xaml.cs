/*
 * Sets the given view model as data context, raises a gallery-extension-changed notification on
 * each text change of the type-name box, and exposes that box's validation error state as
 * AllowGenerate.
 */
using System.Windows.Controls;
namespace DevExpress.Win.Projects.Design.SyriVio {
	public partial class CustomEditUserControl : ExtensionControl, IAllowGenerateValidationSupports {
		public CustomEditUserControl(CustomEditViewModel viewModel) {
			InitializeComponent();
			DataContext = viewModel;
			typeNameTextBox.TextChanged += (sender, e) => RaiseGalleryExtensionChanged(typeNameTextBox);
		}
		bool IAllowGenerateValidationSupports.AllowGenerate {
			get { return Validation.GetHasError(typeNameTextBox); }
		}
	}
}
