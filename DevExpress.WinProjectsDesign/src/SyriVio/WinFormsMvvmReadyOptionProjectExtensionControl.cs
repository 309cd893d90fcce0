/*
 * WPF control for the MVVM option; the extension that creates it assigns its DataContext.
 */
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Win.Projects.Design.SyriVio
{
	public partial class WinFormsMvvmReadyOptionProjectExtensionControl : UserControl
	{
		public WinFormsMvvmReadyOptionProjectExtensionControl()
		{
			this.InitializeComponent();
		}
	}
}
