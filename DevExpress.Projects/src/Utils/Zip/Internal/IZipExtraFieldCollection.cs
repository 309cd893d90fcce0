/*
 * Collects extra fields and sizes or writes them for one ExtraFieldType.
 */
using System.IO;

namespace DevExpress.Utils.Zip.Internal {
	public interface IZipExtraFieldCollection {
		short CalculateSize(ExtraFieldType fieldType);
		void Write(BinaryWriter writer, ExtraFieldType fieldType);
		void Add(IZipExtraField field);
	}
}
