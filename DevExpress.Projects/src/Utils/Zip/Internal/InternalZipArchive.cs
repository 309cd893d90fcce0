/*
 * Small helpers for zip handling. They cover chunked stream copying with a progress callback, a
 * check that a string survives an encoding round trip, and conversion between DateTime and the
 * packed MS-DOS date-time. A lazily created factory turns a zip extra-field header ID into a field
 * object.
 */
using System;
using System.IO;
using System.Text;

using System.Security.Cryptography;

namespace DevExpress.Utils.Zip.Internal {
	public static class StreamUtils {
		public static void CopyStream(Stream sourceStream, Stream targetStream) {
			CopyStream(sourceStream, targetStream, null);
		}
		/// <summary>
		/// The loop ends when a read returns no bytes, which marks the end of
		/// the source, or as soon as the handler returns false.
		/// </summary>
		public static void CopyStream(Stream sourceStream, Stream targetStream, CopyProgressHandler copyDelegate) {
			// The handler receives each chunk's byte count, including the final 0, and its return
			// value decides whether copying continues.
			byte[] buffer = new byte[32768];
			int count = 0;
			bool cancel = true;
			do {
				count = sourceStream.Read(buffer, 0, 32768);
				targetStream.Write(buffer, 0, count);
				if(copyDelegate != null)
					cancel = copyDelegate(count);
			}
			while(count > 0 && cancel != false);
		}
		public static void MakeReadingPass(Stream sourceStream, CopyProgressHandler copyDelegate) {
			byte[] buffer = new byte[32768];
			int count = 0;
			bool cancel = true;
			do {
				count = sourceStream.Read(buffer, 0, 32768);
				if(copyDelegate != null)
					cancel = copyDelegate(count);
			}
			while(count > 0 && cancel != false);
		}
	}
	public static class ZipEncodingHelper {
		public static bool CanCodeToASCII(string sourceString) {
			return CanCodeToEncoding(Encoding.ASCII, sourceString);
		}
		/// <summary>
		/// Encodes the string, decodes it again and compares the result with the original. With
		/// ASCII, a character such as é comes back as a replacement character, so the result is
		/// false.
		/// </summary>
		public static bool CanCodeToEncoding(Encoding encoding, string sourceString) {
			byte[] result = encoding.GetBytes(sourceString);
			string decoded = encoding.GetString(result, 0, result.Length);
			return decoded == sourceString;
		}
	}
	public static class ZipDateTimeHelper {
		/// <summary>
		/// Packs halved seconds into bits 0-4, minutes from bit 5, hours from bit 11, the day from
		/// bit 16, the month from bit 21 and years since 1980 from bit 25. Odd seconds are lost: 13
		/// seconds stores 6, which decodes as 12.
		/// </summary>
		public static int ToMsDosDateTime(DateTime dateTime) {
			return ((int)dateTime.Second / 2 & 0x1f | (int)dateTime.Minute << 5 & 2047 | ((int)dateTime.Hour << 11) &
				0xf800 | (dateTime.Day << 16) & 0x1f0000 | (dateTime.Month << 21) & 0x1e00000) | (dateTime.Year - 1980 << 25) & unchecked((int)0xfe000000);
		}
		/// <summary>
		/// Reverses the packing. Fields that do not form a valid date, such as a zero day or month,
		/// make the DateTime constructor throw.
		/// </summary>
		public static DateTime FromMsDos(int data) {
			unchecked {
				uint d = (uint)data;
				int second = (int)((d & 0x1f) * 2);
				int minute = (int)(((d >> 5) & 0x3f));
				int hour = (int)(((d >> 11) & 0x1f));
				int day = (int)(((d >> 16) & 0x1f));
				int month = (int)(((d >> 21) & 0xf));
				int year = (int)((d >> 25)) + 1980;
				return new DateTime(year, month, day, hour, minute, second);
			}
		}
	}
}
namespace DevExpress.Utils.Zip.Internal {
	public abstract class ZipExtraField : IZipExtraField {
		public abstract short Id { get; }
		public abstract ExtraFieldType Type { get; }
		public abstract short ContentSize { get; }
		public abstract void Apply(InternalZipFile zipFile);
		public abstract void AssignRawData(BinaryReader reader);
		public abstract void Write(BinaryWriter writer);
	}
	/// <summary>
	/// Creates T on first access and returns that same instance afterwards. Each closed type T has
	/// its own static field.
	/// </summary>
	public class FactorySingleton<T> where T : class, new() {
		static T instance;
		public static T Instance {
			get {
				if(instance == null) {
					instance = new T();
				}
				return instance;
			}
		}
	}
	public class InternalZipExtraFieldFactoryInstance : FactorySingleton<InternalZipExtraFieldFactory> {
	}
	public class InternalZipExtraFieldFactory : IZipExtraFieldFactory {
		/// <summary>
		/// Returns a Zip64ExtraField for its header ID and null for any other ID.
		/// </summary>
		public virtual IZipExtraField Create(int headerId) {
			switch(headerId) {
				case Zip64ExtraField.HeaderId:
					return new Zip64ExtraField();
			}
			return null;
		}
	}
}
