using System.Xml.Linq;

namespace DevExpress.Win.Projects.Design.SyriVio.DTE {
    [System.CLSCompliant(false)]
    public static class ProjContentUtil {
        /// <summary>
        /// Brings the template's project file to the tools version of the running Visual Studio
        /// (its DTE version, e.g. "15.0"); a file whose root is not Project throws.
        /// </summary>
        public static void Process(string projectFile, EnvDTE.DTE dte) {
            XDocument doc = XDocument.Load(projectFile, LoadOptions.PreserveWhitespace);
            if(doc.Root == null || doc.Root.Name.LocalName != "Project")
                throw new InvalidCsprojFileFormatException();
            if(doc.Root.Attribute("ToolsVersion") == null) return;
            doc.Root.SetAttributeValue("ToolsVersion", dte.Version);
            doc.Save(projectFile);
        }
    }
}
