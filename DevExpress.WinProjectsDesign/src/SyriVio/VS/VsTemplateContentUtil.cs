using System.Xml.Linq;

namespace DevExpress.Win.Projects.Design.SyriVio.VS {
    public static class VsTemplateContentUtil {
        /// <summary>
        /// Reads the template's WizardExtension; a file whose root is not VSTemplate throws.
        /// </summary>
        public static VsTemplateFileInfo Process(string file) {
            XElement root = XElement.Load(file);
            // Child elements are looked up in the root's default namespace. In a file without one,
            // plain names match.
            XNamespace ns = root.GetDefaultNamespace();
            if(root.Name.LocalName != "VSTemplate")
                throw new InvalidVsTemplateFileException(file);
            XElement wizard = root.Element(ns + "WizardExtension");
            // An absent Assembly or FullClassName element becomes null through the explicit string
            // cast.
            return wizard == null ? new VsTemplateFileInfo(null, null)
                : new VsTemplateFileInfo((string)wizard.Element(ns + "Assembly"), (string)wizard.Element(ns + "FullClassName"));
        }
    }
}
