/*
 * Base for template wizards that show a gallery dialog. When RunStarted is called, DoRun records
 * the arguments and DTE, extracts settings, prepares project names and runs a command. Unless the
 * command reports Processed, it then builds the dialog, hooks its window events and has the
 * subclass show it. Loading the window syncs the shared data model from stored session settings,
 * and closing it saves per-project platform preferences. After the window closes, the data model
 * is written back into session settings and saved. The other IWizard callbacks do nothing.
 */
using System;
using System.Collections.Generic;
using EnvDTE;
using Microsoft.VisualStudio.TemplateWizard;
using System.Windows;
using Window = System.Windows.Window;
using System.IO.IsolatedStorage;
using System.Windows.Interop;
using System.ComponentModel;
using VSLangProj;

namespace DevExpress.Projects.SyriVio {
	[CLSCompliant(false)]
	public abstract class TemplateWizardBase : IWizard, IExtensionEnvironment {
		DTE dte;
		ExtensionSettings settings;
		TemplateDialogFactoryBase dlgFactory;
		/// <summary>
		/// Null until DoRun runs, as are dte, settings and the project name storage.
		/// </summary>
		WizardArgsInfo argsInfo = null;
		INavigationController navigationControllerCore;
		ProjectNameStorage projectNameStorageCore;
		/// <summary>
		/// Captured in OnRunStarted before the dialog is shown, so it reflects the project as it
		/// was when the wizard started.
		/// </summary>
		PlatformType? startupPlatform = null;

		protected abstract TemplateType TemplateType { get; }
		protected abstract object StartupContext { get; }
		protected abstract TemplateDialogFactoryBase CreateDialogFactory();
		protected abstract IDTETemplateGenerator CreateDteTemplateGeneratorCore();
		protected abstract IGalleryCommandRunner CreateCommandRunner();

		#region .ctor
		public TemplateWizardBase() : this(null) {
		}
		public TemplateWizardBase(INavigationController controller) {
			// Runs inside the base constructor, before any derived constructor body, so an
			// override must not rely on state that the derived constructor sets.
			dlgFactory = CreateDialogFactory();
			this.navigationControllerCore = controller;
		}
		#endregion

		#region OnRunStarted
		protected virtual void OnRunStarted() {
			ITemplateWizardDialog dlg = dlgFactory.CreateDialog(this, NavigationController);
			// The event handlers are attached before the window is shown so that Loaded is not
			// missed; the startup platform is also read before ShowDialogCore.
			ApplyDialogSettings(dlg.Window);
			startupPlatform = ProjectHeuristicHelper.GetCurrentProjectPlatformType(this);
			ShowDialogCore(dlg.Window);
		}
		protected virtual void ApplyDialogSettings(Window window) {
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			window.Loaded += OnMainWindowLoaded;
			window.Closing += OnMainWindowClosing;
			window.Closed += OnMainWindowClosed;
		}
		void OnMainWindowClosing(object sender, CancelEventArgs e) {
			Window window = sender as Window;
			if(window != null)
				window.Closing -= OnMainWindowClosing;
			SaveUserPreferences();
		}
		void OnMainWindowLoaded(object sender, RoutedEventArgs e) {
			Window window = sender as Window;
			if(window != null)
				window.Loaded -= OnMainWindowLoaded;
			OnPrepareDataModel();
		}
		protected virtual void SaveUserPreferences() {
			// Preferences are stored only for a new-item run with a concrete platform, and only
			// when the current project can be read and UserPreferencesStorage accepts it.
			if(!ShouldSaveUserPreferences) return;
			Project currentProject = SafeGetCurrentProject();
			if(currentProject == null) return;
			if(UserPreferencesStorage.Default.IsMatch(currentProject)) {
				UserPreferencesStorage.Default.Assign(currentProject, new UserPreferences(CurrentPlatform));
			}
		}
		protected virtual bool ShouldSaveUserPreferences {
			get { return WizardArgsInfoCore.RunKind == WizardRunKind.AsNewItem && CurrentPlatform != PlatformType.All; }
		}
		protected virtual void OnPrepareDataModel() {
			MUTHelper.SyncWithSessionSettings(DataModelCore, SessionSettingsCore);
		}
		void OnMainWindowClosed(object sender, EventArgs e) {
			Window window = sender as Window;
			if(window != null)
				window.Closed -= OnMainWindowClosed;
			OnMainWindowClosedCore();
		}
		#endregion

		#region IWizard implementation
		void IWizard.BeforeOpeningFile(ProjectItem projectItem) { 
		}
		void IWizard.ProjectFinishedGenerating(Project project) { 
		}
		void IWizard.ProjectItemFinishedGenerating(ProjectItem projectItem) { 
		}
		void IWizard.RunFinished() { 
		}
		/// <summary>
		/// The only IWizard callback that does any work; it receives the DTE as obj.
		/// </summary>
		void IWizard.RunStarted(object obj, Dictionary<string, string> replacements, WizardRunKind runKind, object[] customParams) {
			DoRun(obj, replacements, runKind, customParams);
		}
		bool IWizard.ShouldAddProjectItem(string filePath) { 
			return true;
		}
		#endregion

		#region IExtensionEnvironment implementation
		DTE IExtensionEnvironment.Dte { get { return DteCore; } }
		Project IExtensionEnvironment.Project { get { return GetCurrentProjectCore(); } }
		ExtensionSettings IExtensionEnvironment.Settings { get { return settings; } }
		/// <summary>
		/// Each read creates a new generator from the subclass.
		/// </summary>
		IDTETemplateGenerator IExtensionEnvironment.DteTemplateGenerator { get { return CreateDteTemplateGeneratorCore(); } }
		TemplateDataModel IExtensionEnvironment.DataModel { get { return DataModelCore; } }
		WizardArgsInfo IExtensionEnvironment.WizardArgsInfo { get { return WizardArgsInfoCore; } }
		TemplateLanguage IExtensionEnvironment.GetCurrentProjectLanguage() {
			Project project = GetCurrentProjectCore();
			return DTEUtils.GetCurrentProjectLanguage(settings, project);
		}
		SessionSettings IExtensionEnvironment.SessionSettings { get { return SessionSettingsCore; } }
		ProjectNameStorage IExtensionEnvironment.ProjectNameStorage { get { return projectNameStorageCore; } }
		object IExtensionEnvironment.StartupContext { get { return StartupContext; } }
		#endregion

		#region RunStarted
		protected virtual void DoRun(object obj, Dictionary<string, string> replacements, WizardRunKind runKind, object[] customParams) {
			argsInfo = new WizardArgsInfo(obj, replacements, runKind, customParams);
			// dte must be set before SettingsExtractor is first read, because the extractor is
			// created with DteCore. Settings must exist before CreateProjectNameStorage reads
			// environment.Settings.
			dte = ((DTE)obj);
			settings = SettingsExtractor.ExtractFromReplacements(this.TemplateType, replacements);
			projectNameStorageCore = CreateProjectNameStorage(this);
			GalleryCommandResult result = CreateCommandRunner().RunCommand(replacements);
			// Processed ends the run without showing any dialog.
			if(result == GalleryCommandResult.Processed) return;
			OnRunStarted();
			// Only a Continue result clears the shared data model cache, after OnRunStarted
			// returns; other results that show the dialog keep the cache.
			if(result == GalleryCommandResult.Continue) {
				TemplateDataModelCache.Destroy();
			}
		}
		#endregion

		#region GetDialogInitialData
		/// <summary>
		/// Created on first read and kept for the wizard's lifetime, so it holds the DTE that was
		/// present at that moment.
		/// </summary>
		ExtensionSettingsExtractor settingsExtractor = null;
		protected ExtensionSettingsExtractor SettingsExtractor {
			get {
				if(settingsExtractor == null) {
					settingsExtractor = CreateSettingsExtractor();
				}
				return settingsExtractor;
			}
		}
		protected virtual ExtensionSettingsExtractor CreateSettingsExtractor() {
			return new ExtensionSettingsExtractor(DteCore);
		}
		protected virtual ProjectNameStorage CreateProjectNameStorage(IExtensionEnvironment environment) {
			ExtensionSettings settings = environment.Settings;
			PlatformType platform = ProjectHeuristicHelper.GetDefaultPlatformType(environment);
			// For an exclusive project at RootFolder C:\Work\App, names are based in C:\Work and
			// use the default platform from ProjectHeuristicHelper.
			return new ProjectNameStorage(settings.BaseFolder, platform, settings.ProjectName);
		}
		protected virtual Project SafeGetCurrentProject() {
			Project result = null;
			try { result = GetCurrentProjectCore(); } catch { }
			return result;
		}
		#endregion

		#region DataModel
		SessionSettings sessionSettingsCore = null;
		protected WizardArgsInfo WizardArgsInfoCore { get { return argsInfo; } }
		/// <summary>
		/// Comes from a static cache, so it is shared across wizard instances until
		/// TemplateDataModelCache.Destroy runs.
		/// </summary>
		protected TemplateDataModel DataModelCore { get { return TemplateDataModelCache.DataModel; } }
		protected SessionSettings SessionSettingsCore {
			get {
				if(sessionSettingsCore == null) {
					// Loaded once, on first read, for example from OnPrepareDataModel.
					sessionSettingsCore = SessionSettingsHelper.LoadSessionSettings();
				}
				return sessionSettingsCore;
			}
		}
		#endregion
		#region Methods
		protected virtual Project GetCurrentProjectCore() {
			return DTEUtils.GetCurrentProject(this.dte);
		}
		protected abstract void ShowDialogCore(Window window);
		protected virtual void OnMainWindowClosedCore() {
			// Uses the field rather than the property, so closing never triggers a load from
			// storage.
			SaveSessionSettings(sessionSettingsCore);
		}
		protected virtual void SaveSessionSettings(SessionSettings settings) {
			try {
				// The data model is copied into the settings before they are written; any
				// exception in either step is swallowed.
				MUTHelper.SyncWithDataModel(settings, DataModelCore);
				SessionSettingsHelper.SaveSessionSettings(settings);
			} catch {
			}
		}
		#endregion

		#region Properties
		#region Language
		public TemplateLanguage CurrentLanguage { get; private set; }
		public void AssignLanguage(TemplateLanguage language) {
			this.CurrentLanguage = language;
		}
		#endregion
		#region CurrentPlatform
		/// <summary>
		/// Left at the enum default until AssignPlatform is called; SaveUserPreferences records
		/// this value.
		/// </summary>
		public PlatformType CurrentPlatform { get; private set; }
		public void AssignPlatform(PlatformType platformType) {
			this.CurrentPlatform = platformType;
		}
		#endregion
		#region StartupPlatform
		public PlatformType? StartupPlatform { get { return startupPlatform; } }
		#endregion
		protected DTE DteCore { get { return dte; } }
		protected WizardArgsInfo ArgsCore { get { return argsInfo; } }
		protected INavigationController NavigationController { get { return navigationControllerCore; } }
		#endregion
	}
}
