// Stands in for Microsoft.VisualStudio.TemplateWizard.WizardRunKind (Microsoft.VisualStudio.TemplateWizardInterface.dll),
// which NuGet does not serve: how Visual Studio started a template wizard.
namespace Microsoft.VisualStudio.TemplateWizard {
    public enum WizardRunKind {
        AsNewItem = 1,
        AsNewProject = 2
    }
}
