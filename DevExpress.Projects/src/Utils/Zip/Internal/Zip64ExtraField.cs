/*
 * Reads and writes the ZIP64 extra field as two 64-bit integers, uncompressed size first. Apply
 * copies both onto the entry, overwriting the 32-bit sizes already read from the central
 * directory.
 */
using System.IO;

namespace DevExpress.Utils.Zip.Internal {
	/// <summary>
	/// Carries the 64-bit uncompressed and compressed sizes of an entry whose 32-bit header fields
	/// hold 0xFFFFFFFF.
	/// </summary>
	public class Zip64ExtraField : ZipExtraField {
		public const short HeaderId = 0x0001;
		public long UncompressedSize { get; set; }
		public long CompressedSize { get; set; }
		public override short Id { get { return HeaderId; } }
		public override ExtraFieldType Type { get { return ExtraFieldType.Both; } }
		/// <summary>
		/// Two Int64 values; ReadExtraFields skips a field whose declared size is smaller than
		/// this.
		/// </summary>
		public override short ContentSize { get { return 16; } }
		/// <summary>
		/// The read order must match Write, or the two sizes swap.
		/// </summary>
		public override void AssignRawData(BinaryReader reader) {
			UncompressedSize = reader.ReadInt64();
			CompressedSize = reader.ReadInt64();
		}
		public override void Apply(InternalZipFile zipFile) {
			zipFile.UncompressedSize = UncompressedSize;
			zipFile.CompressedSize = CompressedSize;
		}
		public override void Write(BinaryWriter writer) {
			writer.Write(UncompressedSize);
			writer.Write(CompressedSize);
		}
	}
}
