using System.Collections.Generic;

namespace DevExpress.Utils.Zip {
	/// <summary>
	/// The entries of an archive, in central directory order.
	/// </summary>
	public class InternalZipFileCollection : List<InternalZipFile> {
	}
}
