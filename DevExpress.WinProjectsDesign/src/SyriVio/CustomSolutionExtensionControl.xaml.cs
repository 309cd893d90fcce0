/*
 * An extension control that only loads its XAML-defined content.
 */
using System.Windows.Controls;
namespace DevExpress.Win.Projects.Design.SyriVio {
	public partial class CustomSolutionExtensionControl : ExtensionControl {
		public CustomSolutionExtensionControl() {
			InitializeComponent();
		}
	}
}
