/*
 * Extracts one named entry from a ZIP file into a directory. It returns "" for an empty file, and
 * FileInfo.Length throws when the file is missing.
 */
using System.IO;
using ZLibNet;

namespace RMS.Utility
{
    public class zipunzip
    {
        public static string unzip(string sSourceFile, string sTargateDirectory)
        {
            FileInfo SourceFile;

            SourceFile = new FileInfo(sSourceFile);

            if (SourceFile.Length <= 0)
                return "";

            // Unzip the given file into the target directory
            UnZipper objZip = new UnZipper();

            objZip.ZipFile = sSourceFile;
            // The entry name is the target directory text followed by "1.spn", so the directory
            // must end with a separator.
            objZip.ItemList.Add(new string[] { sTargateDirectory + @"1.spn" });
            objZip.Destination = sTargateDirectory;
            objZip.Recurse = true;
            objZip.UnZip();

            return objZip.ItemList.ToString();
        }
    }
}
