/*
 * Adds template items to a project and lists templates for the menu. The listed templates are the
 * session settings' items, sorted and then looked up in the cached data model. When
 * ProcessSettings is true, AddItem brackets the work with settings sync: the data model is synced
 * with the session settings, the item is added, and then the settings are synced back and saved.
 * Adding asks for a name through ItemNameDialog unless the template disables renaming, and then
 * hands that name to MUTItemHelper.
 */
using System;
using System.Collections.Generic;
using DevExpress.Projects.SyriVio;
using EnvDTE;
namespace DevExpress.Win.Projects.Design.SyriVio.VSIntegration {
    [System.CLSCompliant(false)]
    public class MUTImp : IMUT {
        public static readonly string DefaultItemName = "SomeName";
        SessionSettings settings;
        public MUTImp() {
            // Settings are loaded once, at construction, and the same object is reused by every
            // later sync and save on this instance.
            settings = SessionSettingsHelper.LoadSessionSettings();
        }
        #region IMUT implementation
        IEnumerable<TemplateInfo> IMUT.Templates {
            get {
                return GetTemplatesCore();
            }
        }
        void IMUT.AddItem(EnvDTE.DTE dte, Project project, TemplateInfo templateInfo) {
            // The load runs before the add and the save after it. The save still runs when the
            // user cancels the name dialog, because AddItemCore simply returns, but it is skipped
            // if AddItemCore throws.
            if(ProcessSettings)
                OnLoadSettings();
            AddItemCore(dte, project, templateInfo);
            if(ProcessSettings)
                OnSaveSettings();
        }
        #endregion
        protected virtual void OnLoadSettings() {
            MUTHelper.SyncWithSessionSettings(DataModelCore, Settings);
        }
        protected virtual void OnSaveSettings() {
            MUTHelper.SyncWithDataModel(Settings, DataModelCore);
            SessionSettingsHelper.SaveSessionSettings(Settings);
        }
        protected virtual bool ProcessSettings { 
            get {
                return true;
            }
        }
        protected virtual List<TemplateInfo> GetTemplatesCore() {
            List<TemplateInfo> result = new List<TemplateInfo>();
            // Sorting a clone leaves the stored order in Settings.MUTItems untouched.
            MUTItemCollection sessionMRUItems = this.Settings.MUTItems.CloneCore();
            sessionMRUItems.SortCore();
            foreach(MUTItem mutItem in sessionMRUItems) {
                TemplateInfo itemTemplateInfo = DataModelCore.AllItemTemplates.FindTemplate(mutItem.Id);
                // Ids missing from the data model and templates that are not CompatibleWithMruList
                // are dropped, so the list can be shorter than the stored items.
                if(itemTemplateInfo != null && itemTemplateInfo.CompatibleWithMruList)
                    result.Add(itemTemplateInfo);
            }
            return result;
        }
        protected virtual void AddItemCore(EnvDTE.DTE dte, Project project, TemplateInfo templateInfo) {
            string itemName;
            DialogResultCore result = GetNameCore(project, templateInfo, out itemName);
            // Cancelling the name dialog adds nothing.
            if(result != DialogResultCore.Ok)
                return;
            MUTItemHelper mutItem = new MUTItemHelper(dte, templateInfo, itemName);
            mutItem.AddItem();
        }
        protected virtual void RunWizardCore(EnvDTE.DTE dte, Microsoft.VisualStudio.TemplateWizard.IWizard wizardCore) {
            Dictionary<string, string> replacementsDictionary = new Dictionary<string, string>();
            // The wizard is started as a new-item run, with an empty replacements dictionary and
            // no custom parameters; only RunStarted is called here.
            wizardCore.RunStarted(dte, replacementsDictionary, Microsoft.VisualStudio.TemplateWizard.WizardRunKind.AsNewItem, new object[] { });
        }
        protected virtual DialogResultCore GetNameCore(Project project, TemplateInfo templateInfo, out string itemName) {
            // Templates with DisableRenaming get DefaultItemName, "SomeName", without any dialog
            // being shown.
            itemName = DefaultItemName;
            if(templateInfo.DisableRenaming)
                return DialogResultCore.Ok;
            ItemNameDialogViewModel vi = new ItemNameDialogViewModel(project, templateInfo);
            if(ShowItemNameDialogCore(project, vi) != DialogResultCore.Ok)
                return DialogResultCore.Cancel;
            itemName = vi.GetResult();
            return DialogResultCore.Ok;
        }
        protected virtual DialogResultCore ShowItemNameDialogCore(Project project, ItemNameDialogViewModel vi) {
            ItemNameDialog dialog = new ItemNameDialog(vi);
            Window mainWindow = ((_DTE)project.DTE).MainWindow;
            // The dialog is owned by the Visual Studio main window only when that window exists
            // and has a non-zero handle; otherwise it is shown without an owner.
            if(mainWindow != null && mainWindow.HWnd != IntPtr.Zero)
                new System.Windows.Interop.WindowInteropHelper(dialog).Owner = mainWindow.HWnd;
            bool? result = dialog.ShowDialog();
            // Only an explicit true counts as Ok; both false and null cancel.
            if(!!result.GetValueOrDefault() && result.HasValue)
                return DialogResultCore.Ok;
            return DialogResultCore.Cancel;
        }
        public SessionSettings Settings {
            get {
                return settings;
            }
        }
        public TemplateDataModel DataModelCore {
            get {
                // Every read goes to the shared TemplateDataModelCache rather than to a field of
                // this instance.
                return TemplateDataModelCache.DataModel;
            }
        }
    }
}
