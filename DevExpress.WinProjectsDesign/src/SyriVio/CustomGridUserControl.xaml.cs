/*
 * Hosts the custom grid settings form, binding it to the given view model and reporting each grid
 * control name edit as a gallery extension change.
 */
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Win.Projects.Design.SyriVio {
	public partial class CustomGridUserControl : ExtensionControl, IAllowGenerateValidationSupports {

		public CustomGridUserControl(CustomGridViewModel viewModel) {
			InitializeComponent();
			this.DataContext = viewModel;
			// Only the grid control name box is wired here, and each keystroke triggers the
			// notification.
			this.gridControlNameTextBox.TextChanged += (sender, e) => {
				RaiseGalleryExtensionChanged(gridControlNameTextBox);
			};			
		}
		bool IAllowGenerateValidationSupports.AllowGenerate {
			get {
				return
					Validation.GetHasError(this.gridControlNameTextBox) ||
					Validation.GetHasError(this.gridViewNameTextBox);
			}
		}
	}
}
