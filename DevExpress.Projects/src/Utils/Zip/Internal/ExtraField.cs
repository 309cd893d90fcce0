/*
 * Flags for which ZIP header an extra field belongs to, with Both = 3 combining the two, and the
 * contract each extra field implements to read, apply and write itself.
 */
using System;
using System.IO;

namespace DevExpress.Utils.Zip.Internal {
	[Flags]
	public enum ExtraFieldType {
		LocalHeader = 1,
		CentralDirectoryEntry = 2,
		Both = LocalHeader | CentralDirectoryEntry
	}
	public interface IZipExtraField {
		ExtraFieldType Type { get; }
		short Id { get; }
		short ContentSize { get; }
		void AssignRawData(BinaryReader reader);
		void Apply(InternalZipFile zipFile);
		void Write(BinaryWriter writer);
	}
}
