// Stands in for ZLibNet's GZipStream and CompressionMode (not served): the gzip reader that
// RMS.Utility.Compression.UnZip opens, handed on to System.IO.Compression.
using System.IO;

namespace ZLibNet
{
    public enum CompressionMode { Decompress }

    public class GZipStream : System.IO.Compression.GZipStream
    {
        public GZipStream(Stream stream, CompressionMode mode, bool leaveOpen)
            : base(stream, System.IO.Compression.CompressionMode.Decompress, leaveOpen)
        {
        }
    }
}
