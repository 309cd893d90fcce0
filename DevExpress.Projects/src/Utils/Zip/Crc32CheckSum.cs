/*
 * Table-driven CRC-32. The 256-entry table is built once when the class is first used. Update
 * applies the table over a byte range without the initial or final inversion; the string and
 * stream overloads add both by starting from 0xFFFFFFFF and inverting the result.
 */
using System;
using System.IO;
using System.Text;

namespace DevExpress.Utils.Zip {
    [
    CLSCompliant(false),
    ]
    public static class Crc32CheckSum {
        static uint[] CreateTable() {
            uint[] table = new uint[256];
            // Each table entry is the byte value run through eight shift-and-conditional-XOR
            // steps.
            for(uint n = 0; n < 256; n++) {
                uint c = n;
                for(int k = 0; k < 8; k++) {
                    if((c & 1) != 0U)
                        c = 0xedb88320U ^ (c >> 1);
                    else
                        c >>= 1;
                }
                table[n] = c;
            }
            return table;
        }
        static uint[] table = CreateTable();

        /// <summary>
        /// Returns the shared array itself, so changes made by a caller would affect every later
        /// calculation.
        /// </summary>
        public static uint[] Table { get { return table; } }
        /// <summary>
        /// For each byte, the low 8 bits of the running value XOR the byte select a table entry,
        /// which is XORed with the value shifted right by 8.
        /// </summary>
        public static uint Update(uint checkSum, byte[] buffer, int offset, int count) {
            for(int i = offset, maxI = offset + count; i < maxI; i++) {
                checkSum = (uint)checkSum >> 8 ^ table[(checkSum ^ buffer[i]) & 0xff];
            }
            return checkSum;
        }
        /// <summary>
        /// One step of Update for a single byte, with no inversion.
        /// </summary>
        public static uint Calculate(uint checkSum, byte ch) {
            return ((uint)checkSum) >> 8 ^ table[(checkSum ^ ch) & 0xff];
        }
        public static uint Calculate(string str) {
            // Characters are encoded as ASCII before hashing.
            byte[] buffer = Encoding.ASCII.GetBytes(str);
            return Update(0xFFFFFFFFU, buffer, 0, buffer.Length) ^ 0xFFFFFFFFU;
        }
        /// <summary>
        /// Hashing starts at the stream's current position, which is restored afterwards, so the
        /// stream must be seekable. The loop ends when a read returns no bytes.
        /// </summary>
        public static uint Calculate(Stream stream) {
            long position = stream.Position;
            int bufferSize = 200 * 1024;
            byte[] buffer = new byte[bufferSize];
            int readCount = 0;
            uint checkSum = 0xFFFFFFFFU;
            do {
                readCount = stream.Read(buffer, 0, bufferSize);
                checkSum = Update(checkSum, buffer, 0, readCount);
            } while(readCount > 0);
            stream.Position = position;
            // Applying ~ is the same as XOR with 0xFFFFFFFF, the final inversion used by the
            // string overload.
            return ~checkSum;
        }
    }
}
