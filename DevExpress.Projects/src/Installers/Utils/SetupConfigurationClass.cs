using System.Runtime.InteropServices;

namespace DevExpress.Installers.Utils {
	/// <summary>
	/// The Visual Studio setup API's COM class: new creates the registered object, which the
	/// interfaces in SetupConfiguration.cs are cast from. Without Visual Studio 2017 or later
	/// installed, creation fails.
	/// </summary>
	[ComImport]
	[Guid("177F0C4A-1CD3-4DE7-A32C-71DBBB9FA36D")]
	class SetupConfigurationClass {
	}
}
