/*
 * Builds the menu entries for adding template items. On the first read of MenuItems it takes
 * templates from MUTFactory.Default in the order they are yielded, keeps at most MaxItemsCount,
 * and caches the entries in oldItems. Later reads return that cache until DeleteOldFiles clears
 * it. The DTE must be registered through OnRegisterDTEObject before the first read, because each
 * entry copies the dte field when it is built.
 */
using EnvDTE;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DevExpress.Projects.SyriVio;
namespace DevExpress.Win.Projects.Design.SyriVio.VSIntegration {
    [System.CLSCompliant(false)]
    public class ExampleMenuProvider {
        /// <summary>
        /// This caps the number of entries: with ten templates available, the loop stops after the
        /// sixth.
        /// </summary>
        public static readonly int MaxItemsCount = 6;
        const string ItemTitleSuffix = "...";
        EnvDTE.DTE dte;
        void DeleteOldFiles() {
            foreach (ExampleMenuItem item in oldItems) {
                if (File.Exists(item.FilePath)) {
                    // Project items whose Name equals the file path are removed before the file
                    // itself is deleted from disk.
                    foreach (ProjectItem projectItem in item.Proj.ProjectItems) {
                        if (projectItem.Name == item.FilePath)
                            projectItem.Delete();
                    }
                    File.Delete(item.FilePath);
                }
            }
            oldItems.Clear();
        }
        List<ExampleMenuItem> GetMenuItems() {
            // A non-empty cache is returned as is, so entries keep the dte and templates they had
            // when first built. An empty template list leaves the cache empty, and the next read
            // tries again.
            if (oldItems.Count > 0)
                return oldItems;
            int itemIdx = 0;
            bool beginGroup = true;
            foreach (TemplateInfo templateInfo in MUTFactory.Default.Templates) {
                ExampleMenuItem item = new ExampleMenuItem() {
                    Title = GetItemTitle(templateInfo),
                    Category = "Add DevExpress Item",
                    VSMenuBars = new string[] { "Project", "Folder" },
                    PlaceCategoryBefore = "Add",
                    Dte = this.dte,
                    BeginsGroup = beginGroup
                };
                // Only the first entry begins a menu group.
                if (beginGroup) {
                    beginGroup = false;
                }
                item.Tag = templateInfo;
                this.oldItems.Add(item);
                // The increment happens before the comparison: after the sixth item itemIdx is 6,
                // and the loop breaks.
                if (++itemIdx >= MaxItemsCount)
                    break;
            }
            return oldItems;
        }
        protected string GetItemTitle(TemplateInfo templateInfo) {
            StringBuilder sb = new StringBuilder(templateInfo.Name);
            sb.Append(ItemTitleSuffix);
            // Ampersands are doubled so the menu shows them literally instead of as access-key
            // markers: a Name of "A&B" becomes "A&&B...".
            sb.Replace("&", "&&");
            return sb.ToString();
        }
        public ExampleMenuItem[] MenuItems {
            get {
                // Each read returns a new array over the cached entries.
                return GetMenuItems().ToArray();
            }
        }
        void OnRegisterDTEObjectInternal(EnvDTE.DTE dte) {
            this.dte = dte;
        }
        public Action<EnvDTE.DTE> OnRegisterDTEObject {
            get {
                return OnRegisterDTEObjectInternal;
            }
        }
        public bool IsDinamicMenu {
            get {
                return true;
            }
        }
        List<ExampleMenuItem> oldItems = new List<ExampleMenuItem>();
    }
}
