/*
 * Turns a compressed input stream into a stream of decompressed data.
 */
using System.IO;

namespace DevExpress.Utils.Zip.Internal {
	public interface IDecompressionStrategy {
		Stream Decompress(Stream stream);
	}
}
