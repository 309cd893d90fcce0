/*
 * Fits CRC-32 into ICheckSumCalculator: the running value starts with all bits set and is inverted
 * at the end, as the ZIP CRC-32 defines.
 */
using System;

namespace DevExpress.Utils.Zip {
	[
	CLSCompliant(false),
	]
	public class Crc32CheckSumCalculator : ICheckSumCalculator<uint> {
		public static readonly Crc32CheckSumCalculator Instance = new Crc32CheckSumCalculator();
		public uint InitialValue { get { return 0xFFFFFFFFU; } }
		public uint Update(uint value, byte[] buffer, int offset, int count) {
			return Crc32CheckSum.Update(value, buffer, offset, count);
		}
		public uint GetFinalValue(uint value) {
			return ~value;
		}
	}
}
