/*
 * Extracts a compressed file into a target directory and returns the path of the extracted file.
 * The first two bytes choose the branch: a ZIP local-header signature leads to a full extract
 * through a temporary folder, a name ending in "GZ" leads to a single gzip stream decompressed
 * into a file, and anything else is deleted and reported as an error. Each branch closes the input
 * stream before reopening the file through the library. When extraction fails, or the file is not
 * an archive, the source file is deleted before the exception is passed on.
 */
using ZLibNet;

namespace RMS.Utility
{
    public class Compression
    {
        /// <summary>
        /// The gzip branch uses this as the chunk size for its copy loop, so a 25 KB output is
        /// written in three reads of 10240, 10240 and 5120 bytes.
        /// </summary>
        private int BUFFER_SIZE = 1024 * 10; //Read/write the files in 10k chunks

        public Compression()
        {

        }

        public void Zip(string sSourceFile, string sTargateDirectory)
        {

        }

        public string UnZip(string sSourceFile, string sTargateDirectory)
        {
            int nSizeCount = 0;
            string sFilename = string.Empty;
            byte[] buffer = new byte[500];
            byte[] data = new byte[BUFFER_SIZE];

            // Return empty if file not exist
            if (!System.IO.File.Exists(sSourceFile))
            {
                return string.Empty;
            }

            // Return empty if file doesn't contain values
            System.IO.FileInfo sourceFile = new System.IO.FileInfo(sSourceFile);
            // Returns early with no exception, so callers must treat an empty result as "nothing
            // extracted" for both a missing file and a zero-length one.
            if (sourceFile.Length <= 0)
            {
                return string.Empty;
            }

            // Checking the type of the file
            System.IO.Stream instream = System.IO.File.Open(sSourceFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);

            try
            {
                // Checking the type of the zip
                instream.Read(buffer, 0, 2);

                // 0x50 0x4B is the "PK" signature that begins a ZIP local file header, so this
                // branch depends on the file's content and not on its extension.
                if (buffer[0] == 0x50 && buffer[1] == 0x4B)
                {
                    byte[] chr;
                    byte[] b = new byte[2];

                    #region UnZip the file

                    short ilen = 0;

                    // Reads the rest of the 30-byte local header. Bytes 26 and 27 hold the first
                    // entry's name length in little-endian order, and the name bytes are read
                    // right after the header, starting at offset 30.
                    instream.Read(buffer, 2, 28);

                    System.Buffer.BlockCopy(buffer, 26, b, 0, 2);
                    ilen = System.BitConverter.ToInt16(b, 0);

                    instream.Read(buffer, 30, ilen);
                    chr = new byte[ilen];

                    System.Buffer.BlockCopy(buffer, 30, chr, 0, ilen);

                    sFilename = System.Text.Encoding.ASCII.GetString(chr);

                    instream.Flush();
                    instream.Close();

                    // Get the temp directory name
                    string sTempDirectory = System.IO.Path.GetTempFileName();
                    System.IO.File.Delete(sTempDirectory);
                    sTempDirectory = System.IO.Path.GetTempPath() + System.IO.Path.GetFileName(sTempDirectory);
                    System.IO.Directory.CreateDirectory(sTempDirectory);

                    UnZipper objunzip;

                    objunzip = new UnZipper();
                    objunzip.Destination = sTempDirectory;

                    // "*.*" with Recurse extracts every entry. The copy loop below then flattens
                    // all subfolders into the target directory, overwriting files with the same
                    // name.
                    objunzip.ItemList.Add(new string[] { "*.*" });
                    objunzip.Recurse = true;

                    objunzip.ZipFile = sSourceFile;

                    try
                    {
                        objunzip.UnZip();
                    }
                    catch (System.Exception exp)
                    {
                        objunzip = null;

                        // Close instream
                        instream.Close();

                        // Delete the Original File
                        System.IO.File.Delete(sSourceFile);
                        throw exp;
                    }

                    foreach (string sFile in System.IO.Directory.GetFiles(sTempDirectory, "*.*", System.IO.SearchOption.AllDirectories))
                    {
                        System.IO.File.Copy(sFile, sTargateDirectory + "\\" + System.IO.Path.GetFileName(sFile), true);
                    }

                    System.IO.Directory.Delete(sTempDirectory, true);

                    #endregion
                }
                else if (sSourceFile.Substring(sSourceFile.Length - 2, 2).ToUpper() == "GZ")
                {
                    #region GZ compression

                    // Get Original File Name
                    instream.Read(buffer, 2, 200);

                    // In gzip, the original file name starts after the 10-byte fixed header and
                    // ends at a zero byte. For "a.txt", bytes 10 to 14 hold the name and byte 15
                    // is 0, so chr is 5 bytes long. If no zero byte turns up, sFilename stays
                    // empty.
                    for (int sIndex = 10; sIndex < buffer.Length; sIndex++)
                    {
                        if (buffer[sIndex] == 0)
                        {
                            byte[] chr = new byte[sIndex - 10];

                            System.Buffer.BlockCopy(buffer, 10, chr, 0, chr.Length);

                            sFilename = System.IO.Path.GetFileName(System.Text.Encoding.ASCII.GetString(chr));

                            // Setting the index to the buffer length ends the loop after the first
                            // terminator.
                            sIndex = buffer.Length;
                        }
                    }

                    instream.Flush();
                    instream.Close();

                    // The gzip library reads the file from the start, so it reopens the file
                    // instead of reusing instream, which has already moved past the header.
                    ZLibNet.GZipStream gzipStream = new ZLibNet.GZipStream(System.IO.File.Open(sSourceFile, System.IO.FileMode.Open), ZLibNet.CompressionMode.Decompress, false);

                    try
                    {
                        if (System.IO.File.Exists(sTargateDirectory + "\\" + sFilename))
                        {
                            System.IO.File.Delete(sTargateDirectory + "\\" + sFilename);
                        }

                        // To copy the files into the targate directory
                        System.IO.Stream OutputStream = System.IO.File.Create(sTargateDirectory + "\\" + sFilename);

                        // A Read result of 0 marks the end of the decompressed data, and each pass
                        // writes exactly the number of bytes it read.
                        do
                        {
                            nSizeCount = gzipStream.Read(data, 0, data.Length);

                            if (nSizeCount > 0)
                            {
                                OutputStream.Write(data, 0, nSizeCount);
                            }
                        }
                        while (nSizeCount > 0);

                        OutputStream.Close();
                        gzipStream.Close();
                    }
                    catch (System.Exception exp)
                    {
                        gzipStream.Close();

                        // Delete the Original File
                        System.IO.File.Delete(sSourceFile);
                        throw exp;
                    }

                    #endregion
                }
                else
                {
                    // The file is not of a compression type: delete it and report the error
                    if (System.IO.File.Exists(sSourceFile))
                    {
                        // This branch deletes any source file whose first bytes are not "PK" and
                        // whose name does not end in "GZ", then throws.
                        instream.Flush();
                        instream.Close();
                        System.IO.File.Delete(sSourceFile);
                        throw new System.Exception("it is not zip file");
                    }
                }
            }
            catch (System.Exception exp)
            {
                // Closing a stream that is already closed has no effect, so this catch can close
                // instream on every path it reaches.
                instream.Close();
                throw exp;
            }

            // For ZIP input this is the first entry's stored name, which may include a folder part
            // even though the copied files are flattened; for gzip input it is the header name
            // with its folders removed.
            return System.IO.Path.Combine(sTargateDirectory, sFilename);
        }
    }
}
