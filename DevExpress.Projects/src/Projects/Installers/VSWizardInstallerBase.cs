/*
 * Installs and removes one wizard template as a VSIX package for each Visual Studio configuration
 * that the base installer iterates. Install, Rollback and Uninstall first store the configuration
 * in the CurrentConfiguration singleton and only then create or delete the package. The order
 * matters because CurrentConfig, GetInstallInfo and content processing read that singleton instead
 * of taking a parameter. Derived classes supply the template type and the generator that builds
 * the template files.
 */
using System;
using System.Collections;
using System.IO;
using DevExpress.Projects.Installers.Helpers;

namespace DevExpress.Projects.Installers {
	public abstract class VSWizardInstallerBase : VSFeatureInstallerBase {
		public VSWizardInstallerBase(string localTemplateFileName, string targetTemplateFileName, SupportedLanguage language)
			: base() {
			Language = language;
			LocalTemplateFileName = localTemplateFileName;
			TargetTemplateFileName = targetTemplateFileName;
		}
		public SupportedLanguage Language { get; private set; }
		public string LocalTemplateFileName { get; private set; }
		public string TargetTemplateFileName { get; private set; }
		/// <summary>
		/// Express editions skip this step unless ShouldProcessTemplate accepts their language. Any
		/// exception from building the package is logged and not rethrown.
		/// </summary>
		protected override void WriteItemTemplatesAndScripts(VisualStudioConfiguration cfg) {
			if (!ShouldProcessTemplate(cfg)) return;
			try {
				VSIXInstallHelper helper = CreateInstaller();
				helper.CreatePackage();
			} catch (Exception e) {
				LogException(e);
			}
		}
		/// <summary>
		/// Deletion is filtered by CanProcess rather than by language. By default it therefore runs
		/// for every configuration, including Express editions that the install step skipped.
		/// </summary>
		protected override void DeleteWizardFiles(VisualStudioConfiguration cfg) {
			if (!CanProcess(cfg)) return;
			try {
				VSIXInstallHelper helper = CreateInstaller();
				helper.DeleteTemplate();
			} catch (Exception e) {
				LogException(e);
			}
		}
		public abstract TemplateType TemplateType { get; }
		public abstract TemplatesGenerator CreateTemplatesGenerator();
		protected VisualStudioConfiguration CurrentConfig {
			get { return CurrentConfiguration.Instance.Configuration; }
		}
		protected virtual VSIXInstallHelper CreateInstaller() {
			return new VSIXInstallHelper(GetInstallInfo());
		}
		protected virtual InstallInfo GetInstallInfo() {
			return new InstallInfo(CurrentConfig, GetRootDir(CurrentConfig), TemplateType, Language, CreateTemplatesGenerator(), TargetTemplateFileName, TemplateFileName);
		}
		protected string TemplateFileName {
			// For a target name Foo this yields Foo.v16.2.zip.
			get { return TargetTemplateFileName + ".v16.2.zip"; }
		}
		protected string GetRootDir(VisualStudioConfiguration cfg) {
			return Path.Combine(cfg.GetInstallDir(), cfg.VsixExtensionsDir);
		}
		protected virtual bool CanProcess(VisualStudioConfiguration cfg) {
			return true;
		}
		/// <summary>
		/// Non-Express configurations are always accepted. An Express one is accepted only when its
		/// language is All or equals this installer's language. For example, a C#-only Express
		/// edition with a VB wizard returns false.
		/// </summary>
		protected virtual bool ShouldProcessTemplate(VisualStudioConfiguration configuration) {
			if (!configuration.IsExpressCfg) return true;
			var cfgLang = configuration.SupportedLanguage;
			return cfgLang == SupportedLanguage.All || cfgLang == Language;
		}
		/// <summary>
		/// Exceptions are logged and swallowed here, so a failing configuration does not stop
		/// InternalInstall from moving on to the next one.
		/// </summary>
		protected override void Install(VisualStudioConfiguration cfg, IDictionary stateSaver) {
			LogEntry();
			try {
				base.Install(cfg, stateSaver);
				CurrentConfiguration.Instance.Assign(cfg);
				WriteItemTemplatesAndScripts(cfg);
			} catch (Exception e) {
				LogMessage(e.GetType().FullName + ": " + e.ToString());
			}
			LogExit();
		}
		protected override void Rollback(VisualStudioConfiguration cfg, IDictionary savedState) {
			LogEntry();
			try {
				base.Rollback(cfg, savedState);
				CurrentConfiguration.Instance.Assign(cfg);
				DeleteWizardFiles(cfg);
			} catch (Exception e) {
				LogMessage(e.GetType().FullName + ": " + e.ToString());
			}
			LogExit();
		}
		protected override void Uninstall(VisualStudioConfiguration cfg, IDictionary savedState) {
			LogEntry();
			try {
				base.Uninstall(cfg, savedState);
				CurrentConfiguration.Instance.Assign(cfg);
				DeleteWizardFiles(cfg);
			} catch (Exception e) {
				LogMessage(e.GetType().FullName + ": " + e.ToString());
			}
			LogExit();
		}
	}
	/// <summary>
	/// Holds the configuration being processed in one static instance, created by the static
	/// constructor. Configuration is null until the first Assign.
	/// </summary>
	public class CurrentConfiguration {
		static CurrentConfiguration() {
			Instance = new CurrentConfiguration();
		}
		VisualStudioConfiguration cfg;
		public static CurrentConfiguration Instance { get; private set; }
		internal void Assign(VisualStudioConfiguration cfg) {
			this.cfg = cfg;
		}
		public VisualStudioConfiguration Configuration {
			get { return cfg; }
		}
	}
}
