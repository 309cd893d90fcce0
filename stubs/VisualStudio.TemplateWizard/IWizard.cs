// Stands in for Microsoft.VisualStudio.TemplateWizard.IWizard (Microsoft.VisualStudio.TemplateWizardInterface.dll),
// which NuGet does not serve: the callbacks Visual Studio makes on a template wizard.
using System.Collections.Generic;
using EnvDTE;

namespace Microsoft.VisualStudio.TemplateWizard {
    public interface IWizard {
        void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams);
        void ProjectFinishedGenerating(Project project);
        void ProjectItemFinishedGenerating(ProjectItem projectItem);
        bool ShouldAddProjectItem(string filePath);
        void BeforeOpeningFile(ProjectItem projectItem);
        void RunFinished();
    }
}
