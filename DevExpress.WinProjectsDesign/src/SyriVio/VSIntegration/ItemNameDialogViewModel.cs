/*
 * View model behind the item name dialog. The constructor works out a default name from the
 * template data for the project's current language and uses it as the initial Name. GetResult
 * passes the edited Name and that default through ElementNameChecker.Check, and MUTImp uses the
 * outcome as the final item name.
 */
using System;
using EnvDTE;
using DevExpress.Projects.SyriVio;
using DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel;
namespace DevExpress.Win.Projects.Design.SyriVio.VSIntegration {
    [System.CLSCompliant(false)]
    public class ItemNameDialogViewModel : ViewModelBase {
        readonly string defaultName;
        readonly TemplateInfo templateInfo;
        readonly Project project;
        string name;
        public ItemNameDialogViewModel(Project project, TemplateInfo templateInfo) {
            this.project = project;
            this.templateInfo = templateInfo;
            // GetDefaultNameCore is virtual and called from the constructor, so it depends on
            // project and templateInfo being assigned first, and an override runs before a
            // subclass's own constructor body.
            name = defaultName = GetDefaultNameCore();
        }
        public string Name {
            get {
                return name;
            }
            set {
                // Assigning the current value raises no PropertyChanged.
                if(Name == value)
                    return;
                name = value;
                OnPropertyChanged("Name");
            }
        }
        public string DefaultName {
            get {
                return defaultName;
            }
        }
        public string GetResult() {
            return ElementNameChecker.Check(Name, DefaultName, false);
        }
        protected virtual string GetDefaultNameCore() {
            TemplateData data = TemplateInfo.GetData(DTEUtils.GetCurrentProjectLanguage(null, Project));
            return TemplateExtractor.GetDefaultName(Project, data);;
        }
        public Project Project {
            get {
                return project;
            }
        }
        public TemplateInfo TemplateInfo {
            get {
                return templateInfo;
            }
        }
    }
}
