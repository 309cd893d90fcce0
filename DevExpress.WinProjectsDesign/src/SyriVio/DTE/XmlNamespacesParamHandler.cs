/*
 * Replaces the parameter's Value with the extension's XAML namespace declarations joined by
 * newlines. InitializeParam is not consulted.
 */
using System;
using System.Xml.Linq;
using DevExpress.Projects.SyriVio;
using DevExpress.SyriVio.Extensions;

namespace DevExpress.Win.Projects.Design.SyriVio.DTE {
    /// <summary>
    /// The extension's XAML namespace declarations, one per line.
    /// </summary>
    [System.CLSCompliant(false)]
    public class XmlNamespacesParamHandler : CustomParamHandlerBase {
        public XmlNamespacesParamHandler(string dir, XElement element, TemplateLanguage language) : base(dir, element, language) { }
        protected override string GetValue(IGalleryExtension extension, GalleryExtensionArgs args, string name, string value) {
            var xmlns = extension.GetXmlns(args);
            // Null gives an empty string; the items are joined without changes.
            return xmlns == null ? string.Empty : string.Join(Environment.NewLine, xmlns);
        }
    }
}
