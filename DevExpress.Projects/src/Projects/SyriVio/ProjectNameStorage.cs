namespace DevExpress.Projects.SyriVio {
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Proposes a new project's name per platform: the default platform keeps the name Visual
    /// Studio gave; another platform gets its name plus "App" and the first number no folder in
    /// the base folder has yet, for example "WPFApp3" beside "WPFApp1" and "WPFApp2".
    /// </summary>
    public class ProjectNameStorage {
        readonly string baseFolder;
        readonly Dictionary<PlatformType, string> names = new Dictionary<PlatformType, string>();

        public ProjectNameStorage(string baseFolder, PlatformType defaultPlatform, string defaultName) {
            this.baseFolder = baseFolder;
            names[defaultPlatform] = defaultName;
        }
        public string this[PlatformType platform] {
            get {
                string name;
                if(!names.TryGetValue(platform, out name))
                    names[platform] = name = GetFreeName(platform + "App");
                return name;
            }
        }
        string GetFreeName(string prefix) {
            int index = 1;
            while(!string.IsNullOrEmpty(baseFolder) && Directory.Exists(Path.Combine(baseFolder, prefix + index)))
                index++;
            return prefix + index;
        }
    }
}
