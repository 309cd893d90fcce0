/*
 * Enums for template language, target platform and template kind; this TemplateType lacks the
 * installer one's VsixTool member.
 */
namespace DevExpress.Projects.SyriVio {
    public enum TemplateLanguage {
        CSharp,
        VisualBasic
    }
    public enum PlatformType {
        WinForms,
        WPF,
        Silverlight,
        Asp,
        UWP,
        XAF,
        All
    }
    public enum TemplateType {
        Project,
        Item
    }
}
