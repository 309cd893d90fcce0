/*
 * Contract for a compressor: Compress writes source into target while reporting progress, and the
 * strategy supplies CRC-32, method and header flags.
 */
using System.IO;

namespace DevExpress.Utils.Zip.Internal {
	public interface ICompressionStrategy {
		void Compress(Stream sourceStream, Stream targetStream, IZipComplexOperationProgress progress);
		int Crc32 { get; }
		short GetGeneralPurposeBitFlag();
		void PrepareExtraFields(IZipExtraFieldCollection extraFields);
		CompressionMethod CompressionMethod { get; }
	}
}
