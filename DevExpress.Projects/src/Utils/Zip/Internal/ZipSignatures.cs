/*
 * ZIP record signatures; DataDescriptorRecord and MultiVolumeArchiveRecord share one value, so
 * looking up a name by value is ambiguous.
 */
namespace DevExpress.Utils.Zip.Internal {
	public enum ZipSignatures {
		FileRecord = 0x04034b50,
		DataDescriptorRecord = 0x08074b50,
		MultiVolumeArchiveRecord = 0x08074b50,
		ArchiveExtraDataRecord = 0x08064b50,
		FileEntryRecord = 0x02014b50,
		DigitalSignatureRecord = 0x05054b50,
		EndOfCentralDirSignature = 0x06054b50
	}
}
