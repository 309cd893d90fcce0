/*
 * Holds the settings for installing one template: the Visual Studio configuration, the extensions
 * folder, the template kind and language, the generator that writes the template, and the
 * template's name and file name. The constructor sets each value once, and code outside the class
 * can only read them.
 */
namespace DevExpress.Projects.Installers.Helpers {
    public class InstallInfo {
        public InstallInfo(VisualStudioConfiguration configuration, string extensionsDir, TemplateType templateType, SupportedLanguage language, TemplatesGenerator generator, string templateName, string templateFileName) {
            Configuration = configuration;
            ExtensionsDir = extensionsDir;
            TemplateType = templateType;
            Language = language;
            Generator = generator;
            TemplateName = templateName;
            TemplateFileName = templateFileName;
        }
        public string ExtensionsDir { get; private set; }
        public TemplateType TemplateType { get; private set; }
        public VisualStudioConfiguration Configuration { get; private set; }
        public SupportedLanguage Language { get; private set; }
        public TemplatesGenerator Generator { get; private set; }
        public string TemplateName { get; private set; }
        public string TemplateFileName { get; private set; }
    }
}
