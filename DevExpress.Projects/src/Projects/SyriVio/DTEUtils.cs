/*
 * Helpers for a Visual Studio automation (EnvDTE) host: status-bar text, version checks,
 * formatting, and saving, deleting, renaming and looking up project items. Most actions catch and
 * ignore every exception, so a failure leaves the IDE unchanged without telling the caller.
 */
using System;
using System.IO;
using EnvDTE;

namespace DevExpress.Projects.SyriVio {
    [CLSCompliant(false)]
    public static class DTEUtils {
        //UI updating
        public static void UpdateStatusBar(DTE dte, string text) {
            try {
                UpdateStatusBarCore(dte, text);
            } catch { }
        }
        public static bool IsVS2017(DTE dte) {
            return CheckVisualStudioVersion(dte, 15);
        }
        public static bool IsVS2015(DTE dte) {
            return CheckVisualStudioVersion(dte, 14);
        }
        public static bool IsVS2013(DTE dte) {
            return CheckVisualStudioVersion(dte, 12);
        }
        public static bool IsVS2012(DTE dte) {
            return CheckVisualStudioVersion(dte, 11);
        }
        public static bool IsVS2010(DTE dte) {
            return CheckVisualStudioVersion(dte, 10);
        }
        /// <summary>
        /// A trailing dot is added so that whole major numbers are matched. With major 15, "15.0"
        /// matches; with major 1, the prefix "1." does not match "15.0".
        /// </summary>
        public static bool CheckVisualStudioVersion(DTE dte, int major) {
            string version = string.Format("{0}.", major.ToString());

            return ((_DTE)dte).Version.StartsWith(version, StringComparison.Ordinal);
        }
        static void UpdateStatusBarCore(DTE dte, string text) {
            StatusBar statusBar = ((_DTE)dte).StatusBar;
            if(statusBar == null)
                return;

            statusBar.Text = text;
        }

        //Common item tasks
        public static void FormatDocument(ProjectItem item) {
            try {
                FormatDocumentCore(item);
            } catch { }
        }
        /// <summary>
        /// EnvDTE collections are indexed from 1, so Item(1) is the first selected item. The
        /// project's own items are returned when nothing is selected, or when the selection has no
        /// child item collection.
        /// </summary>
        public static ProjectItems GetSelectedItem(Project project) {
            SelectedItems selList = ((_DTE)project.DTE).SelectedItems;
            if(selList.Count == 0)
                return project.ProjectItems;
            SelectedItem sItem = selList.Item(1);
            if(sItem.ProjectItem != null && sItem.ProjectItem.ProjectItems != null)
                return sItem.ProjectItem.ProjectItems;
            return project.ProjectItems;
        }
        /// <summary>
        /// The old item is saved and deleted before the new one is renamed. That way, the original
        /// name is no longer held by another item when newItem takes it.
        /// </summary>
        public static void ReplaceItem(ProjectItem item, ProjectItem newItem) {
            string originalName = item.Name;

            SaveItem(item);
            DeleteItem(item);
            RenameItem(newItem, originalName);
            SaveItem(newItem);
        }

        //Item core tasks
        public static void DeleteItem(ProjectItem item) {
            try {
                item.Delete();
            } catch { }
        }
        public static void RenameItem(ProjectItem item, string name) {
            try {
                item.Name = name;
            } catch { }
        }
        /// <summary>
        /// Child items are saved first, depth first. Each recursive call has its own catch, so a
        /// failing child does not stop its siblings or the parent from being saved.
        /// </summary>
        public static void SaveItem(ProjectItem item) {
            try {
                if(item.ProjectItems.Count > 0) {
                    foreach(ProjectItem childItem in item.ProjectItems)
                        SaveItem(childItem);
                }
                item.Save("");
            } catch { }
        }

        //Inner core tasks
        static void FormatDocumentCore(ProjectItem item) {
            if(item == null)
                return;
            // The item is opened in a text view and that window is activated, so that
            // Edit.FormatDocument acts on this document.
            Window window = item.Open(EnvDTE.Constants.vsViewKindTextView);
            if(window != null) {
                window.Activate();
                window.DTE.ExecuteCommand("Edit.FormatDocument", string.Empty);
            }
        }

        //
        // Item determination
        //
        public static bool IsItemExist(Project project, string itemName) {
            // True if the name is found anywhere in the project's item tree, or as a file anywhere
            // under the project file's folder.
            return IsProjectItemExistCore(project.ProjectItems, itemName) || IsFileExistCore(project, itemName);
        }
        /// <summary>
        /// Searches depth first through every nested item collection and compares names ordinally,
        /// so the match is case-sensitive.
        /// </summary>
        public static bool IsProjectItemExistCore(ProjectItems items, string itemName) {
            foreach(ProjectItem item in items) {
                if(item.ProjectItems != null) {
                    if(IsProjectItemExistCore(item.ProjectItems, itemName))
                        return true;
                }
                if(string.Equals(item.Name, itemName, StringComparison.Ordinal))
                    return true;
            }
            return false;
        }
        public static TemplateLanguage GetCurrentProjectLanguage(ExtensionSettings settings, Project project) {
            return LanguageResolver.GetProjectLanguage(settings, project);
        }
        public static Project GetCurrentProject(DTE dte) {
            return ProjectResolver.GetCurrentProject(dte);
        }
        static bool IsFileExistCore(Project project, string itemName) {
            string dir = Path.GetDirectoryName(project.FullName);
            if(!CheckDir(dir))
                return false;
            // itemName is used as a search pattern, so wildcard characters in it match many files.
            string[] files = Directory.GetFiles(dir, itemName, SearchOption.AllDirectories);
            return files.Length != 0;
        }
        static bool CheckDir(string dir) {
            return Directory.Exists(dir);
        }
    }
}
