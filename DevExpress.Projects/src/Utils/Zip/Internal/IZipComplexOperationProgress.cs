/*
 * A progress item that accepts further progress items as parts.
 */
namespace DevExpress.Utils.Zip.Internal {
	public interface IZipComplexOperationProgress : IZipOperationProgress {
		void AddOperationProgress(IZipOperationProgress progressItem);
	}
}
