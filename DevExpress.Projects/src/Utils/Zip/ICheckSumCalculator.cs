namespace DevExpress.Utils.Zip {
	/// <summary>
	/// Folds data into a running checksum: start from InitialValue, Update per chunk, GetFinalValue at the end.
	/// </summary>
	public interface ICheckSumCalculator<T> {
		T InitialValue { get; }
		T Update(T value, byte[] buffer, int offset, int count);
		T GetFinalValue(T value);
	}
}
