using System;
using System.IO;

namespace DevExpress.Utils.Zip {
	//
	// CheckSum streams
	//
	[
	CLSCompliant(false),
	]
	public class Crc32Stream : CheckSumStream<uint> {
		/// <summary>
		/// Checksums the data as CRC-32.
		/// </summary>
		public Crc32Stream(Stream stream)
			: base(stream, Crc32CheckSumCalculator.Instance) {
		}
	}
    /// <summary>
    /// The checksum here is a byte count held in an int.
    /// </summary>
    public class ByteCountStream : CheckSumStream<int> {
		public ByteCountStream(Stream stream)
			: base(stream, ByteCountCheckSumCalculator.Instance) {
		}
	}
}
