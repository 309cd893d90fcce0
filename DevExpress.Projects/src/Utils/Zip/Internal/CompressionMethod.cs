namespace DevExpress.Utils.Zip.Internal {
	/// <summary>
	/// The method numbers stored in ZIP headers.
	/// </summary>
	public enum CompressionMethod : short {
		Store = 0,
		Deflate = 8
	}
}
