using System;
using System.IO;

namespace DevExpress.Utils.Zip {
	/// <summary>
	/// Passes reads and writes through to the wrapped stream and folds every byte into the checksum.
	/// </summary>
	public class CheckSumStream<T> : Stream {
		readonly Stream stream;
		readonly ICheckSumCalculator<T> calculator;
		T value;
		/// <summary>
		/// The running value starts at the calculator's initial value and changes only through Read
		/// and Write.
		/// </summary>
		public CheckSumStream(Stream stream, ICheckSumCalculator<T> calculator) {
			this.stream = stream;
			this.calculator = calculator;
			this.value = calculator.InitialValue;
		}
		/// <summary>
		/// The final transform is applied to a copy each time, so the checksum can be read partway
		/// through and the stream can still be used afterwards.
		/// </summary>
		public T CheckSum { get { return calculator.GetFinalValue(value); } }
		public override int Read(byte[] buffer, int offset, int count) {
			int read = stream.Read(buffer, offset, count);
			// Only the bytes actually read are folded in, so a short read or end of stream (read =
			// 0) leaves the value correct.
			value = calculator.Update(value, buffer, offset, read);
			return read;
		}
		public override void Write(byte[] buffer, int offset, int count) {
			stream.Write(buffer, offset, count);
			value = calculator.Update(value, buffer, offset, count);
		}
		public override bool CanRead { get { return stream.CanRead; } }
		public override bool CanWrite { get { return stream.CanWrite; } }
		/// <summary>
		/// Seeking is refused, because jumping around would separate the checksum from the bytes
		/// that actually passed through.
		/// </summary>
		public override bool CanSeek { get { return false; } }
		public override long Length { get { return stream.Length; } }
		public override long Position { get { return stream.Position; } set { throw new NotSupportedException(); } }
		public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
		public override void SetLength(long value) { throw new NotSupportedException(); }
		public override void Flush() { stream.Flush(); }
	}
	//
	// CheckSum streams
	//
	[
	CLSCompliant(false),
	]
	public class Crc32Stream : CheckSumStream<uint> {
		/// <summary>
		/// Uses a single shared calculator instance for every stream.
		/// </summary>
		public Crc32Stream(Stream stream)
			: base(stream, Crc32CheckSumCalculator.Instance) {
		}
	}
    public class ByteCountStream : CheckSumStream<int> {
		public ByteCountStream(Stream stream)
			: base(stream, ByteCountCheckSumCalculator.Instance) {
		}
	}
}
