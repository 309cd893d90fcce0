using System;
using EnvDTE;

namespace DevExpress.Win.Projects.Design.SyriVio {
    [System.CLSCompliant(false)]
    public static class ProjectHelper {
        /// <summary>
        /// Walks the folders named by the relative path ("Views/Main", '/' or '.' apart); null when
        /// one of them is missing.
        /// </summary>
        public static ProjectItems GetSubItems(ProjectItems items, string relativePath) {
            foreach(string name in relativePath.Split(new char[] { '/', '\\', '.' }, StringSplitOptions.RemoveEmptyEntries)) {
                ProjectItem folder = null;
                foreach(ProjectItem item in items) {
                    if(string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase)) { folder = item; break; }
                }
                if(folder == null) return null;
                items = folder.ProjectItems;
            }
            return items;
        }
    }
}
