/*
 * Drives a Visual Studio setup step through the Installer base class, which the RunInstaller
 * attribute exposes to install tooling. The constructor collects the listed Visual Studio and
 * Express configurations that report themselves installed. The public Install, Uninstall and
 * Rollback overrides call the base class and then run a per-configuration hook for each collected
 * entry, recording the entry in currentCfg as they go. VSFeatureInstallerBase changes the log file
 * name and adds helpers for copying embedded resources to disk.
 */
using System;
using System.Collections;

using System.ComponentModel;
using System.Configuration.Install;
using System.Reflection;
using System.IO;
using System.Collections.Generic;

namespace DevExpress.Projects.Installers {
	[RunInstaller(true)]
	public class VisualStudioFeatureInstaller : Installer {
		ArrayList configurations = new ArrayList();
		internal static StreamWriter logWriter = null;
		bool isRollback = false;
		protected VisualStudioConfiguration currentCfg;
		#region Initialization
		public VisualStudioFeatureInstaller() {
			CreateConfigurations();
		}
		/// <summary>
		/// The order here is the processing order, newest version first. Entries that are not
		/// installed are dropped by AddConfiguration.
		/// </summary>
		protected virtual void CreateConfigurations() {
#pragma warning disable 0618
			AddConfiguration(new VisualStudioConfiguration_15_0());
#pragma warning restore 0618
			AddConfiguration(new VisualStudioConfiguration_14_0());
			AddConfiguration(new VisualStudioConfiguration_12_0());

			AddConfiguration(new VisualStudioExpressConfiguration_12_0("WDExpress", "WDExpress.DTE"));
			AddConfiguration(new VisualStudioExpressConfiguration_12_0("VWDExpress", "VWDExpress.DTE"));

			AddConfiguration(new VisualStudioConfiguration_11_0());

			AddConfiguration(new VisualStudioExpressConfiguration_11_0("WDExpress", "WDExpress.DTE"));
			AddConfiguration(new VisualStudioExpressConfiguration_11_0("VWDExpress", "VWDExpress.DTE"));

			AddConfiguration(new VisualStudioConfiguration_10_0());

			AddConfiguration(new VisualStudioExpressConfiguration_10_0("VCSExpress", "VCSExpress.DTE", SupportedLanguage.CS));
			AddConfiguration(new VisualStudioExpressConfiguration_10_0("VBExpress", "VBExpress.DTE", SupportedLanguage.VB));
			AddConfiguration(new VisualStudioExpressConfiguration_10_0("VWDExpress", "VWDExpress.DTE", SupportedLanguage.All));

		}
		#endregion
		#region Installation
		public override void Install(IDictionary stateSaver) {
			LogEntry();
			base.Install(stateSaver);
			InternalInstall(stateSaver);
			LogExit();
		}
		/// <summary>
		/// Rollback sets IsRollback and then removes through the same per-configuration Uninstall
		/// path as a normal uninstall.
		/// </summary>
		public override void Rollback(IDictionary savedState) {
			LogEntry();
			isRollback = true;
			base.Rollback(savedState);
			InternalUninstall(savedState);
			LogExit();
		}
		public override void Uninstall(IDictionary savedState) {
			LogEntry();
			base.Uninstall(savedState);
			InternalUninstall(savedState);
			LogExit();
		}
		protected virtual string LogFileName { get { return "TemplateGallerySetup.log"; } }
		/// <summary>
		/// Opens the log file for appending on first use and writes a header: two blank lines, a
		/// line of 80 '=' characters, the executing assembly version and another separator. The
		/// writer is static, so once created it is shared by every installer instance.
		/// </summary>
		StreamWriter GetLogWriter() {
			if (logWriter == null) {
				logWriter = new StreamWriter(LogFilePath, true);
				logWriter.WriteLine(string.Empty); logWriter.WriteLine(string.Empty);
				logWriter.WriteLine(new string('=', 80));
				logWriter.WriteLine(System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
				logWriter.WriteLine(new string('=', 80));
				logWriter.Flush();
			}
			return logWriter;
		}
		/// <summary>
		/// Built by plain concatenation of the SetupFolder context parameter, a backslash and
		/// LogFileName.
		/// </summary>
		string LogFilePath { get { return Context.Parameters["SetupFolder"] + "\\" + LogFileName; } }
		protected ArrayList Configurations { get { return configurations; } }
		protected virtual void InternalRollback(IDictionary savedState) {
			LogEntry();
			try {
				foreach (VisualStudioConfiguration cfg in configurations) {
					currentCfg = cfg;
					LogMessage("currentConfiguration=" + currentCfg.VersionString);
					Rollback(cfg, savedState);
				}
			} catch (Exception e) {
				LogException(e);
			}
			LogExit();
		}
		/// <summary>
		/// The try wraps the whole loop, so an exception from one configuration is logged and the
		/// remaining configurations are not visited.
		/// </summary>
		protected virtual void InternalUninstall(IDictionary savedState) {
			LogEntry();
			try {
				foreach (VisualStudioConfiguration cfg in configurations) {
					currentCfg = cfg;
					LogMessage("currentConfiguration=" + currentCfg.VersionString);
					Uninstall(cfg, savedState);
				}
			} catch (Exception e) {
				LogException(e);
			}
			LogExit();
		}
		/// <summary>
		/// Unlike the uninstall loop, this one rethrows a failure after logging it, so the
		/// Installer framework sees the install fail.
		/// </summary>
		protected virtual void InternalInstall(IDictionary stateSaver) {
			LogEntry();
			try {
				foreach (VisualStudioConfiguration cfg in configurations) {
					currentCfg = cfg;
					LogMessage("currentConfiguration=" + currentCfg.VersionString);
					Install(cfg, stateSaver);
				}
			} catch (Exception e) {
				LogException(e);
				throw;
			}
			LogExit();
		}
		protected virtual void Install(VisualStudioConfiguration configuration, IDictionary stateSaver) { }
		protected virtual void Uninstall(VisualStudioConfiguration configuration, IDictionary stateSaver) { }
		protected virtual void Rollback(VisualStudioConfiguration configuration, IDictionary stateSaver) { }
		/// <summary>
		/// Messages go only to the installer context, and only when the LogtoConsole parameter is
		/// true. Each line holds a timestamp, the concrete type name and the message, separated by
		/// tabs. Any logging error is swallowed, so logging never interrupts setup.
		/// </summary>
		protected internal void LogMessage(string message) {
			try {
				if (Context != null && Context.IsParameterTrue("LogtoConsole")) {
					Context.LogMessage(string.Format("{0}\t{1}\t{2}", DateTime.Now.ToString("yyyy.MM.dd HH.mm.ss"), this.GetType().Name, message));
				}
			} catch {
			}
		}
		protected internal void LogException(Exception e) {
			LogMessage("Unhandled exception: " + e.ToString());
		}
		string GetProcName() {
			// Frame 0 is this method and frame 1 is LogEntry or LogExit, so frame 2 is the method
			// that called them, and its name is what gets logged.
			System.Diagnostics.StackFrame frame = new System.Diagnostics.StackTrace(0).GetFrame(2);
			return frame.GetMethod().Name;
		}
		protected void LogEntry() {
			LogMessage(">\t" + GetProcName());
		}
		protected void LogExit() {
			LogMessage("<\t" + GetProcName());
		}
		protected bool IsRollback { get { return isRollback; } }
		protected void AddConfiguration(VisualStudioConfiguration configuration) {
			if (configuration.IsInstalled)
				configurations.Add(configuration);
		}
		#endregion
	}
	public abstract class VSFeatureInstallerBase : VisualStudioFeatureInstaller {
		public static readonly string TemplatesPathCS = "CSharp";
		public static readonly string TemplatesPathVB = "VisualBasic";
		protected abstract void WriteItemTemplatesAndScripts(VisualStudioConfiguration cfg);
		protected abstract void DeleteWizardFiles(VisualStudioConfiguration cfg);
		#region Install
		protected override void Install(VisualStudioConfiguration cfg, IDictionary stateSaver) {
		}
		protected override void Uninstall(VisualStudioConfiguration cfg, IDictionary savedState) {
		}
		protected override void Rollback(VisualStudioConfiguration cfg, IDictionary savedState) {
		}
		#endregion
		#region LogFileName
		protected override string LogFileName { get { return "Setup.log"; } }
		#endregion
		#region LoadResource
		/// <summary>
		/// Reads the whole embedded resource into an array sized from the stream length. A resource
		/// name that is not found yields a null stream, and the call throws.
		/// </summary>
		public static byte[] LoadResource(string resource) {
			Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resource);
			byte[] bytes = new byte[stream.Length];
			stream.Read(bytes, 0, bytes.Length);
			stream.Close();
			return bytes;
		}
		/// <summary>
		/// Writes the raw bytes through the writer's base stream, bypassing text encoding. An
		/// existing file is overwritten.
		/// </summary>
		public static void SaveResourceAsFileBin(string resource, string fileName) {
			byte[] bytes = LoadResource(resource);
			using (StreamWriter streamWriter1 = new StreamWriter(fileName)) {
				streamWriter1.BaseStream.Write(bytes, 0, bytes.Length);
			}
		}
		/// <summary>
		/// The text is written with a trailing line terminator, replacing any existing file.
		/// </summary>
		public static void SaveStringToFile(string text, string fileName) {
			using (StreamWriter streamWriter1 = new StreamWriter(fileName)) {
				streamWriter1.WriteLine(text);
			}

		}
		protected static void EnsureDirectoryExists(string dir) {
			if (!Directory.Exists(dir))
				Directory.CreateDirectory(dir);
		}
		#endregion
	}
}
