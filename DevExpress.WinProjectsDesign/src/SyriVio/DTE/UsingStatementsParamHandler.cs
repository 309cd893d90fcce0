/*
 * Turns the extension's namespaces into import lines for the template's language. For example,
 * System.Linq becomes "using System.Linq;" in C# and "Imports System.Linq" in Visual Basic.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using DevExpress.Projects.SyriVio;
using DevExpress.SyriVio.Extensions;

namespace DevExpress.Win.Projects.Design.SyriVio.DTE {
    /// <summary>
    /// The extension's namespaces as import lines of the template's language.
    /// </summary>
    [System.CLSCompliant(false)]
    public class UsingStatementsParamHandler : CustomParamHandlerBase {
        public UsingStatementsParamHandler(string dir, XElement element, TemplateLanguage language) : base(dir, element, language) { }
        protected override string GetValue(IGalleryExtension extension, GalleryExtensionArgs args, string name, string value) {
            var usings = extension.GetUsings(args);
            // A null or empty list yields an empty string; the parameter's own Value is ignored.
            if(usings == null) return string.Empty;
            // Any language other than VisualBasic gets the C# form.
            string format = Language == TemplateLanguage.VisualBasic ? "Imports {0}" : "using {0};";
            return string.Join(Environment.NewLine, usings.Select(x => string.Format(format, x)));
        }
    }
}
