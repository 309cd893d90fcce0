/*
 * Builds an extra field object for a numeric header id.
 */
namespace DevExpress.Utils.Zip.Internal {
	public interface IZipExtraFieldFactory {
		IZipExtraField Create(int headerId);
	}
}
