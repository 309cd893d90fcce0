// Stands in for ZLibNet's UnZipper (not served): extracts the entries of ZipFile whose names match
// the masks in ItemList into Destination, with System.IO.Compression.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZLibNet
{
    public class UnZipper
    {
        public string ZipFile { get; set; }
        public string Destination { get; set; }
        public bool Recurse { get; set; }
        public List<string[]> ItemList = new List<string[]>();

        public void UnZip()
        {
            var masks = ItemList.SelectMany(i => i).Select(m => new Regex("^" + Regex.Escape(Path.GetFileName(m)).Replace(@"\*\.\*", ".*").Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase)).ToList();
            using (ZipArchive zip = System.IO.Compression.ZipFile.OpenRead(ZipFile))
                foreach (ZipArchiveEntry e in zip.Entries)
                {
                    if (e.Name == "" || (!Recurse && e.FullName != e.Name) || !masks.Any(m => m.IsMatch(e.Name)))
                        continue;
                    string to = Path.Combine(Destination, Recurse ? e.FullName : e.Name);
                    Directory.CreateDirectory(Path.GetDirectoryName(to));
                    e.ExtractToFile(to, true);
                }
        }
    }
}
