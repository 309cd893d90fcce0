/*
 * Decides whether a project uses C# or Visual Basic. A project with a code model is classified by
 * the code model's language id. Without one, the language comes from ExtensionSettings: first its
 * explicit Language, then the extension of ItemName, and CannotAcceptProjectLanguage is thrown if
 * neither settles it.
 */
using EnvDTE;

namespace DevExpress.Projects.SyriVio
{
    internal class LanguageResolver
    {
        public static TemplateLanguage GetProjectLanguage(ExtensionSettings settings, Project project)
        {
            if (project == null || project.CodeModel == null)
            {
                TemplateLanguage lang;
                if (TryGetLanguageFromExtensionSettings(settings, out lang))
                {
                    return lang;
                }
                throw new CannotAcceptProjectLanguage();
            }
            // Only this one language id maps to Visual Basic. Every other id is reported as C#.
            return project.CodeModel.Language == "{B5E9BD33-6D3E-4B5D-925E-8A43B79820B4}" ?
                TemplateLanguage.VisualBasic :
                TemplateLanguage.CSharp;
        }

        static bool TryGetLanguageFromExtensionSettings(ExtensionSettings settings, out TemplateLanguage res)
        {
            // The out value must be assigned here; when false is returned, CSharp carries no
            // meaning.
            res = TemplateLanguage.CSharp;
            if (settings != null)
            {
                if (settings.Language != null)
                {
                    res = settings.Language.Value;
                    return true;
                }

                if (!string.IsNullOrEmpty(settings.ItemName))
                {
                    // ToLower makes the extension match ignore case, so 'Form1.VB' yields
                    // VisualBasic. Any other extension, such as '.xaml', falls through to false.
                    if (settings.ItemName.ToLower().EndsWith(".cs"))
                    {
                        res = TemplateLanguage.CSharp;
                        return true;
                    }
                    if (settings.ItemName.ToLower().EndsWith(".vb"))
                    {
                        res = TemplateLanguage.VisualBasic;
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
