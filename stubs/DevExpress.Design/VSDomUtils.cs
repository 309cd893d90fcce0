// Stands in for DevExpress.Utils.Design.VSDomUtils (DevExpress design-time library): reads the
// code model of a Visual Studio project item.
using EnvDTE;

namespace DevExpress.Utils.Design {
    public static class VSDomUtils {
        /// <summary>The name of the first class in the item's code, or an empty string.</summary>
        public static string GetDesignerClassName(ProjectItem item) {
            return FindClassName(item.FileCodeModel.CodeElements) ?? string.Empty;
        }
        static string FindClassName(CodeElements elements) {
            foreach(CodeElement element in elements) {
                if(element.Kind == vsCMElement.vsCMElementClass)
                    return element.Name;
                if(element.Kind == vsCMElement.vsCMElementNamespace) {
                    string name = FindClassName(element.Children);
                    if(name != null) return name;
                }
            }
            return null;
        }
    }
}
