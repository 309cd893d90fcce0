/*
 * Reads a templates root folder from a per-user registry value, then lists subfolders as Items.
 * Products are the folders under root\platform, and templates are the folders under
 * root\platform\product. Each Item keeps the full folder path and the bare folder name.
 */
using System.Collections.Generic;
using System.IO;
namespace DevExpress.Win.Projects.Design.SyriVio {
    internal class FileSystemDataLoaderHelper : IDataLoader {
        readonly string PATH;
        public FileSystemDataLoaderHelper() {
            this.PATH = GetTemplatesPath();
        }
        string GetTemplatesPath() {
            string registryKey = @"HKEY_CURRENT_USER\Software\Developer Express\CustomSolutions";
            string key = "TemplatesPath";
            // GetValue returns null when the key is missing and the string.Empty default when the
            // key exists without the value, so both cases yield an empty root.
            object myValue = Microsoft.Win32.Registry.GetValue(registryKey, key, string.Empty);
            return myValue == null ? string.Empty : myValue.ToString();
        }
        Item[] IDataLoader.LoadTemplates(string platform, string product) {
            List<Item> items = new List<Item>();
            // For root "C:\T", platform "WinForms" and product "Editors", this lists subfolders of
            // "C:\T\WinForms\Editors"; Directory.GetDirectories throws if that folder does not
            // exist.
            foreach (string path in Directory.GetDirectories(Path.Combine(PATH, platform, product))) {
                items.Add(new Item(path, Path.GetFileName(path)));
            }
            return items.ToArray();
        }
        Item[] IDataLoader.LoadProducts(string platform) {
            List<Item> items = new List<Item>();
            foreach (string path in Directory.GetDirectories(Path.Combine(PATH , platform))) {
                items.Add(new Item(path, Path.GetFileName(path)));
            }
            return items.ToArray();
        }
    }

    public class Item {
        string path;
        string friendlyName;
        public Item(string path, string friendlyName) {
            this.path = path;
            this.friendlyName = friendlyName;
        }
        public string FullPath { get { return path; } }
        public string FriendlyName { get { return friendlyName; } }
        /// <summary>
        /// Bound lists show the folder name, not the path.
        /// </summary>
        public override string ToString() {
            return this.FriendlyName;
        }
    }
}
