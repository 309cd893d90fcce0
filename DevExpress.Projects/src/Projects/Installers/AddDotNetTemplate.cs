/*
 * Installer enums: template kind, including VsixTool, and target language choice.
 */
namespace DevExpress.Projects.Installers {
    public enum TemplateType { Project, Item, VsixTool }
    public enum SupportedLanguage { All, CS, VB }
}
