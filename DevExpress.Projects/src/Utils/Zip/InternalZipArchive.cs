using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using DevExpress.Utils.Zip.Internal;

namespace DevExpress.Utils.Zip {
	/// <summary>
	/// Writes a ZIP file entry by entry (deflated by System.IO.Compression); Dispose writes the
	/// central directory and closes the file. Open reads the entries of an existing archive.
	/// </summary>
	[CLSCompliant(false)]
	public class InternalZipArchive : IDisposable {
		const short Version = 20;
		const short Utf8Flag = 0x0800;
		readonly Stream stream;
		readonly BinaryWriter writer;
		readonly InternalZipFileCollection files = new InternalZipFileCollection();

		public InternalZipArchive(string fileName) {
			stream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
			writer = new BinaryWriter(stream);
		}
		public void Add(string fileName, DateTime fileTime, byte[] content) {
			Add(fileName, fileTime, new MemoryStream(content));
		}
		/// <summary>
		/// The source is read to its end from its current position.
		/// </summary>
		public void Add(string fileName, DateTime fileTime, Stream content) {
			Crc32Stream crcStream = new Crc32Stream(content);
			ByteCountStream countStream = new ByteCountStream(crcStream);
			MemoryStream compressed = new MemoryStream();
			using(DeflateStream deflateStream = new DeflateStream(compressed, CompressionMode.Compress, true))
				countStream.CopyTo(deflateStream);
			InternalZipFile file = new InternalZipFile() {
				FileName = fileName, LastWriteTime = fileTime,
				// Deflating nothing gives no bytes at all, which is no valid deflate data: such an entry is stored.
				CompressionMethod = compressed.Length == 0 ? CompressionMethod.Store : CompressionMethod.Deflate,
				Crc32 = crcStream.CheckSum, UncompressedSize = countStream.CheckSum, CompressedSize = compressed.Length,
				RelativeHeaderOffset = stream.Position
			};
			WriteHeader(file, ZipSignatures.FileRecord);
			compressed.WriteTo(stream);
			files.Add(file);
		}
		/// <summary>
		/// The local header and the central directory entry share their first fields; the central
		/// one adds the fields after the extra length and the local header's offset.
		/// </summary>
		void WriteHeader(InternalZipFile file, ZipSignatures signature) {
			bool central = signature == ZipSignatures.FileEntryRecord;
			byte[] name = Encoding.UTF8.GetBytes(file.FileName);
			writer.Write((int)signature);
			if(central)
				writer.Write(Version);
			writer.Write(Version);
			writer.Write(ZipEncodingHelper.CanCodeToASCII(file.FileName) ? (short)0 : Utf8Flag);
			writer.Write((short)file.CompressionMethod);
			writer.Write(ZipDateTimeHelper.ToMsDosDateTime(file.LastWriteTime));
			writer.Write(file.Crc32);
			writer.Write((int)file.CompressedSize);
			writer.Write((int)file.UncompressedSize);
			writer.Write((short)name.Length);
			writer.Write((short)0);
			if(central) {
				writer.Write(new byte[10]);
				writer.Write((int)file.RelativeHeaderOffset);
			}
			writer.Write(name);
		}
		public void Dispose() {
			long directoryOffset = stream.Position;
			foreach(InternalZipFile file in files)
				WriteHeader(file, ZipSignatures.FileEntryRecord);
			int directorySize = (int)(stream.Position - directoryOffset);
			writer.Write((int)ZipSignatures.EndOfCentralDirSignature);
			writer.Write(0);
			writer.Write((short)files.Count);
			writer.Write((short)files.Count);
			writer.Write(directorySize);
			writer.Write((int)directoryOffset);
			writer.Write((short)0);
			writer.Close();
		}
		/// <summary>
		/// Finds the end of the central directory from the back (an archive comment may follow it),
		/// then reads each entry, its extra fields and its stored data.
		/// </summary>
		public static InternalZipFileCollection Open(Stream stream) {
			BinaryReader reader = new BinaryReader(stream);
			long position = stream.Length - 22;
			for(; ; position--) {
				stream.Position = position;
				if(reader.ReadInt32() == (int)ZipSignatures.EndOfCentralDirSignature)
					break;
			}
			stream.Position = position + 10;
			int count = reader.ReadUInt16();
			reader.ReadInt32();
			stream.Position = reader.ReadUInt32();
			InternalZipFileCollection result = new InternalZipFileCollection();
			for(int i = 0; i < count; i++) {
				if(reader.ReadInt32() != (int)ZipSignatures.FileEntryRecord)
					throw new InvalidDataException("Central directory entry expected");
				stream.Position += 6;
				InternalZipFile file = new InternalZipFile();
				file.CompressionMethod = (CompressionMethod)reader.ReadInt16();
				file.LastWriteTime = ZipDateTimeHelper.FromMsDos(reader.ReadInt32());
				file.Crc32 = reader.ReadUInt32();
				file.CompressedSize = reader.ReadUInt32();
				file.UncompressedSize = reader.ReadUInt32();
				int nameLength = reader.ReadUInt16(), extraLength = reader.ReadUInt16(), commentLength = reader.ReadUInt16();
				stream.Position += 8;
				file.RelativeHeaderOffset = reader.ReadUInt32();
				file.FileName = Encoding.UTF8.GetString(reader.ReadBytes(nameLength));
				ReadExtraFields(reader, file, stream.Position + extraLength);
				stream.Position += commentLength;
				result.Add(file);
			}
			foreach(InternalZipFile file in result) {
				stream.Position = file.RelativeHeaderOffset + 26;
				int skip = reader.ReadUInt16() + reader.ReadUInt16();
				stream.Position += skip;
				file.CompressedData = reader.ReadBytes((int)file.CompressedSize);
			}
			return result;
		}
		static void ReadExtraFields(BinaryReader reader, InternalZipFile file, long end) {
			while(reader.BaseStream.Position < end) {
				int id = reader.ReadUInt16();
				int size = reader.ReadUInt16();
				long next = reader.BaseStream.Position + size;
				IZipExtraField field = InternalZipExtraFieldFactoryInstance.Instance.Create(id);
				if(field != null && size >= field.ContentSize) {
					field.AssignRawData(reader);
					field.Apply(file);
				}
				reader.BaseStream.Position = next;
			}
		}
	}
}
