/*
 * Used as a checksum that yields the data's length: Update ignores the bytes and adds each chunk's
 * count.
 */
namespace DevExpress.Utils.Zip {
	/// <summary>
	/// Counts the bytes that pass.
	/// </summary>
	public class ByteCountCheckSumCalculator : ICheckSumCalculator<int> {
		/// <summary>
		/// One shared instance is enough because the calculator keeps no state.
		/// </summary>
		public static readonly ByteCountCheckSumCalculator Instance = new ByteCountCheckSumCalculator();
		public int InitialValue { get { return 0; } }
		public int Update(int value, byte[] buffer, int offset, int count) {
			return value + count;
		}
		public int GetFinalValue(int value) {
			return value;
		}
	}
}
