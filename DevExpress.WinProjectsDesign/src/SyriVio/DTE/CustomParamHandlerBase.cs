/*
 * Create chooses a handler from the CustomParameter's Name attribute. The using-statements mark
 * and the XAML-namespaces mark get their own handlers, and every other name, including a missing
 * one, gets CustomParamHandler. Process then overwrites the Value attribute in place with what the
 * subclass's GetValue returns, so the XDocument that holds the element changes.
 */
using System.Xml.Linq;
using DevExpress.Projects.SyriVio;
using DevExpress.SyriVio.Extensions;

namespace DevExpress.Win.Projects.Design.SyriVio.DTE {
    /// <summary>
    /// Fills one CustomParameter of a .vstemplate from the template's extension: the element's
    /// Value becomes what the extension gives for its Name.
    /// </summary>
    [System.CLSCompliant(false)]
    public abstract class CustomParamHandlerBase {
        protected CustomParamHandlerBase(string dir, XElement element, TemplateLanguage language) {
            Element = element;
            Language = language;
        }
        public static CustomParamHandlerBase Create(string dir, XElement element, TemplateLanguage language) {
            // A missing Name attribute casts to null and falls to the default case.
            switch((string)element.Attribute("Name")) {
                case ExtensionUtils.UsingStatementsMark: return new UsingStatementsParamHandler(dir, element, language);
                case ExtensionUtils.XmlNamespacesMark: return new XmlNamespacesParamHandler(dir, element, language);
                default: return new CustomParamHandler(dir, element, language);
            }
        }
        public void Process(IGalleryExtension extension, GalleryExtensionArgs args) {
            // Both attributes are read before the write, so GetValue still sees the old Value.
            Element.SetAttributeValue("Value", GetValue(extension, args, (string)Element.Attribute("Name"), (string)Element.Attribute("Value")));
        }
        protected abstract string GetValue(IGalleryExtension extension, GalleryExtensionArgs args, string name, string value);
        protected XElement Element { get; private set; }
        protected TemplateLanguage Language { get; private set; }
    }
}
