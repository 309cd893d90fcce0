/*
 * Callback that receives a copied byte count and returns a bool.
 */
namespace DevExpress.Utils.Zip.Internal {
	public delegate bool CopyProgressHandler(int bytesCopied);
}
