using System.IO;
using DevExpress.Projects.SyriVio;
using DevExpress.Utils.Zip;
using DevExpress.Utils.Zip.Internal;
using EnvDTE;

namespace DevExpress.Win.Projects.Design.SyriVio {
    /// <summary>
    /// Unpacks a template's zip into a new temporary folder.
    /// </summary>
    [System.CLSCompliant(false)]
    public static class TemplateExtractor {
        /// <summary>
        /// file is the .vstemplate; projectFile the project file in the zip's root, or empty.
        /// </summary>
        public static void ExtractTemplate(TemplateData data, out string directory, out string file, out string projectFile) {
            directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            file = projectFile = string.Empty;
            using(Stream stream = new MemoryStream(data.Data)) {
                foreach(InternalZipFile entry in InternalZipArchive.Open(stream)) {
                    string path = Path.Combine(directory, entry.FileName.Replace('\\', '/'));
                    if(entry.FileName.EndsWith("/")) continue;
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    using(Stream target = File.Create(path))
                        entry.FileDataStream.CopyTo(target);
                    if(path.EndsWith(".vstemplate"))
                        file = path;
                    else if(path.EndsWith("proj") && entry.FileName.IndexOf('/') < 0)
                        projectFile = path;
                }
            }
        }
        /// <summary>
        /// The template's DefaultName, numbered so that no item of the project has it yet.
        /// </summary>
        public static string GetDefaultName(Project project, TemplateData data) {
            string directory, file, projectFile;
            ExtractTemplate(data, out directory, out file, out projectFile);
            try {
                return NameGenerationHelper.GetItemName(project, file);
            } finally {
                FileHelper.DeleteFolder(directory);
            }
        }
    }
}
