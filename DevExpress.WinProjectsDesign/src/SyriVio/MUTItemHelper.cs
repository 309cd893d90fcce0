using DevExpress.Projects.SyriVio;
using EnvDTE;

namespace DevExpress.Win.Projects.Design.SyriVio {
    /// <summary>
    /// Adds one item template to the selected folder of the current project, without the gallery,
    /// and counts the use for the most-used list. A null name takes the template's default name.
    /// </summary>
    [System.CLSCompliant(false)]
    public class MUTItemHelper {
        readonly EnvDTE.DTE dte;
        readonly TemplateInfo template;
        readonly string itemName;
        public MUTItemHelper(EnvDTE.DTE dte, TemplateInfo template, string itemName) {
            this.dte = dte;
            this.template = template;
            this.itemName = itemName;
        }
        public ProjectItem AddItem() {
            Project project = DTEUtils.GetCurrentProject(dte);
            TemplateLanguage language = itemName == null ? DTEUtils.GetCurrentProjectLanguage(null, project)
                : itemName.EndsWith(".vb") ? TemplateLanguage.VisualBasic : TemplateLanguage.CSharp;
            string dir, file, projectFile;
            TemplateExtractor.ExtractTemplate(template.GetData(language), out dir, out file, out projectFile);
            try {
                string name = itemName ?? NameGenerationHelper.GetItemName(project, file);
                ProjectItem item = DTEUtils.GetSelectedItem(project).AddFromTemplate(file, name);
                template.IncCounter();
                return item;
            } finally {
                FileHelper.DeleteFolder(dir);
            }
        }
    }
}
