/*
 * A context-menu entry for adding a template item to a project. AddItem reads the TemplateInfo
 * stored in Tag and asks MUTFactory for the handler that fits it. That handler then adds the item
 * using the entry's Dte. The Action property exposes AddItem as a delegate for the menu to invoke.
 */
using System;
using EnvDTE;
using EnvDTE80;
using DevExpress.Projects.SyriVio;
using System.IO;
namespace DevExpress.Win.Projects.Design.SyriVio.VSIntegration {
    [System.CLSCompliant(false)]
    public class ExampleMenuItem {
        public ExampleMenuItem() { }
        public void AddItem(Project project) {
            // Tag must hold a TemplateInfo; null or any other object throws ArgumentException
            // before a handler is created.
            TemplateInfo templateInfo = Tag as TemplateInfo;
            if (templateInfo == null)
                throw new ArgumentException("TemplateInfo not found");
            IMUT mut = MUTFactory.Create(templateInfo);
            mut.AddItem(Dte, project, templateInfo);
        }
        public Project Proj { get; set; }
        public string FilePath { get; set; }
        public string Title { get; set; }
        public string Category { get; set; }
        public string PlaceCategoryBefore { get; set; }
        public string[] VSMenuBars { get; set; }
        public Action<Project> Action {
            get {
                return AddItem;
            }
        }
        public Version Version { get; set; }
        public bool IsVersionAgnostic {
            get {
                return true;
            }
        }
        public EnvDTE.DTE Dte { get; set; }
        public object Tag { get; set; }
        public bool BeginsGroup { get; set; }
    }
}
