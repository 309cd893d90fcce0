/*
 * Zips every file in a directory tree into an archive and unpacks archives into a folder. Entry
 * names are paths relative to the source directory. During extraction, any entry whose path would
 * resolve outside the target folder is skipped.
 */
using DevExpress.Utils.Zip;
using System;
using System.IO;
using System.Text;


namespace DevExpress.Projects.Installers.Helpers {
    public class ZipHelper {
        public static void CompressDir(string sourceDir, string targetFile) {
            CompressDir(sourceDir, targetFile, false);
        }
        /// <summary>
        /// Files from all subdirectories are added, each stamped with the current time rather than
        /// the file's own timestamp. Empty directories produce no entries.
        /// </summary>
        public static void CompressDir(string sourceDir, string targetFile, bool allowSpaces) {
            using(DevExpress.Utils.Zip.InternalZipArchive archive = new InternalZipArchive(targetFile)) {
                DirectoryInfo topDirInfo = new DirectoryInfo(sourceDir);
                FileInfo[] all = topDirInfo.GetFiles("*", SearchOption.AllDirectories);
                foreach(FileInfo fileInfo in all) {
                    using(FileStream fileStream = fileInfo.OpenRead()) {
                        string fileName = PrepareFileName(fileInfo.FullName, sourceDir, allowSpaces);
                        archive.Add(fileName, DateTime.Now, fileStream);
                    }
                }
            }
        }
        /// <summary>
        /// For example, with sourceDir C:\t, C:\t\My Dir\a b.txt becomes My_Dir\a_b.txt. When
        /// allowSpaces is true, the spaces are kept.
        /// </summary>
        static string PrepareFileName(string name, string sourceDir, bool allowSpaces) {
            StringBuilder fileName = new StringBuilder(name);
            fileName.Replace(sourceDir + "\\", string.Empty);
            if(!allowSpaces)
                fileName.Replace(" ", "_");
            return fileName.ToString();
        }
        public static void Decompress(string sourceFile, string targetDir) {
            if(!File.Exists(sourceFile))
                throw new ArgumentException("sourceFile");
            using(FileStream sourceStream = new FileStream(sourceFile, FileMode.Open, FileAccess.Read)) {
                Decompress(sourceStream, targetDir);
            }
        }
        /// <summary>
        /// A trailing separator is added first so that C:\out does not match C:\outer\x. The
        /// comparison ignores case.
        /// </summary>
        static bool IsInsideDir(string path, string dir) {
            string fullDir = Path.GetFullPath(dir);
            if(!fullDir.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                fullDir += Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(fullDir, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Throws ArgumentException for a null stream, creates targetDir if needed, and disposes
        /// the stream when done.
        /// </summary>
        static void Decompress(Stream sourceStream, string targetDir) {
            if(sourceStream == null)
                throw new ArgumentException("sourceStream");
            if(!Directory.Exists(targetDir))
                Directory.CreateDirectory(targetDir);

            using(sourceStream) {
                InternalZipFileCollection collection = InternalZipArchive.Open(sourceStream);
                foreach(InternalZipFile zipFile in collection) {
                    // The buffer is sized from the entry's uncompressed size and filled in a loop,
                    // because a single Read may return fewer bytes than requested. The loop stops
                    // early if a read returns nothing.
                    byte[] buffer = new byte[zipFile.UncompressedSize];
                    int offset = 0;
                    while(offset < buffer.Length) {
                        int read = zipFile.FileDataStream.Read(buffer, offset, buffer.Length - offset);
                        if(read <= 0)
                            break;
                        offset += read;
                    }

                    string fileName = Path.Combine(targetDir, zipFile.FileName);
                    if(!IsInsideDir(fileName, targetDir))
                        continue;
                    // An entry whose path already exists as a directory is not written. Missing
                    // parent folders are created first, and existing files are overwritten.
                    if(!Directory.Exists(fileName)) {
                        string fileDir = Path.GetDirectoryName(fileName);
                        if(!Directory.Exists(fileDir))
                            Directory.CreateDirectory(fileDir);
                        if(Directory.Exists(fileName))
                            continue;
                        using(FileStream targetStream = new FileStream(fileName, FileMode.Create, FileAccess.Write)) {
                            targetStream.Write(buffer, 0, buffer.Length);
                        }
                    }
                }
            }
        }
    }
}
