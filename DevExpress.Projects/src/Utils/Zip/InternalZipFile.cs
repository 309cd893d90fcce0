using System;
using System.IO;
using System.IO.Compression;
using DevExpress.Utils.Zip.Internal;

namespace DevExpress.Utils.Zip {
	/// <summary>
	/// One archive entry. FileDataStream inflates the stored data into memory, so one Read of
	/// UncompressedSize bytes gets it all, and throws when the CRC-32 does not match.
	/// </summary>
	[CLSCompliant(false)]
	public class InternalZipFile {
		public string FileName { get; set; }
		public DateTime LastWriteTime { get; set; }
		public CompressionMethod CompressionMethod { get; set; }
		public uint Crc32 { get; set; }
		public long UncompressedSize { get; set; }
		public long CompressedSize { get; set; }
		public long RelativeHeaderOffset { get; set; }
		internal byte[] CompressedData { get; set; }
		public Stream FileDataStream {
			get {
				Stream source = new MemoryStream(CompressedData);
				if(CompressionMethod == CompressionMethod.Deflate)
					source = new DeflateStream(source, CompressionMode.Decompress);
				Crc32Stream crcStream = new Crc32Stream(source);
				MemoryStream result = new MemoryStream();
				crcStream.CopyTo(result);
				if(crcStream.CheckSum != Crc32)
					throw new InvalidDataException("CRC-32 mismatch: " + FileName);
				result.Position = 0;
				return result;
			}
		}
	}
}
