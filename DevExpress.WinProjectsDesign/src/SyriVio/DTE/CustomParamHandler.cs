using System.Xml.Linq;
using DevExpress.Projects.SyriVio;
using DevExpress.SyriVio.Extensions;

namespace DevExpress.Win.Projects.Design.SyriVio.DTE {
    /// <summary>
    /// A plain parameter takes the extension's InitializeParam answer. The white-space mark keeps
    /// its file filter, which ExtensionUtils.OptimizeWhiteSpaces reads afterwards.
    /// </summary>
    [System.CLSCompliant(false)]
    public class CustomParamHandler : CustomParamHandlerBase {
        public CustomParamHandler(string dir, XElement element, TemplateLanguage language) : base(dir, element, language) { }
        protected override string GetValue(IGalleryExtension extension, GalleryExtensionArgs args, string name, string value) {
            if(name == ExtensionUtils.OptimizeWhiteSpacesMark) return value;
            return extension.InitializeParam(args, name, value);
        }
    }
}
