using System.Collections.Generic;
using EnvDTE;

namespace DevExpress.Win.Projects.Design.SyriVio {
    /// <summary>
    /// Remembers the items of a folder, so the items added afterwards can be told apart.
    /// </summary>
    [System.CLSCompliant(false)]
    public class ProjectChangeTracker {
        readonly HashSet<string> names = new HashSet<string>();
        public void Create(ProjectItems items) {
            Clear();
            foreach(ProjectItem item in items)
                names.Add(item.Name);
        }
        public List<ProjectItem> GetNewItems(ProjectItems items) {
            List<ProjectItem> result = new List<ProjectItem>();
            foreach(ProjectItem item in items) {
                if(!names.Contains(item.Name))
                    result.Add(item);
            }
            return result;
        }
        /// <summary>
        /// The first new item, or null.
        /// </summary>
        public ProjectItem GetNewItem(ProjectItems items) {
            List<ProjectItem> result = GetNewItems(items);
            return result.Count > 0 ? result[0] : null;
        }
        public void Clear() {
            names.Clear();
        }
    }
}
