/*
 * Describes each supported Visual Studio release as a configuration object with fixed version
 * strings, ProgIDs, folder names and target frameworks. The base class builds registry paths from
 * these values and finds the install directory: it checks the DTE ProgID under HKEY_CLASSES_ROOT,
 * then reads InstallDir under HKEY_LOCAL_MACHINE, and falls back to VSSetup when that value is
 * empty. The concrete classes only supply constants. The Express variants take their registry key
 * name and DTE ProgID through the constructor, and that key name changes both the registry paths
 * and the extensions folder.
 */
using System.IO;

namespace DevExpress.Projects.Installers {
    using System;
    using Microsoft.Win32;
    using Installers.Helpers;

    /// <summary>
    /// Subclasses supply the per-release constants, and this base class derives the registry paths,
    /// the install directory and the installed state from them.
    /// </summary>
    public abstract class VisualStudioConfiguration {
        public static readonly string DevExpressCsDirName = "DevExpress";
        public static readonly string DevExpressVbDirName = "DevExpressVB";
        public static readonly string ItemTemplateSubDirName = "DevExpress";
        public static readonly string PlatformDirName = "TemplateGallery";
        public static readonly string DefaultTargetFrameworkVersion = "v3.5";

        public abstract string VersionString { get; }
        public abstract string MajorVersionVS { get; }
        public abstract int MajorVersionNumber { get; }
        public abstract string WizardAppIDString { get; }
        public abstract string DTEProgID { get; }
        public abstract string FullVersionVS { get; }
        public abstract bool IsExpressCfg { get; }
        public abstract SupportedLanguage SupportedLanguage { get; }
        public abstract string SubFolderName { get; }
        public abstract string VsixExtensionsDir { get; }
        public abstract string TargetFrameworkVersion { get; }

        /// <summary>
        /// Combines the version with the extensions folder, for example "12.0-Extensions" for a
        /// full 12.0 configuration, or "12.0-KExtensions" for an Express one whose key string is
        /// "K".
        /// </summary>
        public virtual string ConfigurationId { get { return VersionString + '-' + VsixExtensionsDir; } }
        /// <summary>
        /// For example, on a system where X64Helper.Is64BitOperatingSystem is true and the key
        /// string is "VisualStudio", 14.0 gives "Software\Wow6432Node\Microsoft\VisualStudio\14.0".
        /// Otherwise it gives "Software\Microsoft\VisualStudio\14.0".
        /// </summary>
        public string RegistryKey { get { return VisualStudioKeyName + "\\" + VersionString; } }
        public string VisualStudioKeyName { get { return GetHKLM_SwMsPath() + VisualStudioKeyString; } }
        /// <summary>
        /// Inserts the Wow6432Node branch only when X64Helper reports a 64-bit operating system.
        /// The result always ends with a backslash, so the key string can be appended directly.
        /// </summary>
        static string GetHKLM_SwMsPath() { return "Software" + (X64Helper.Is64BitOperatingSystem ? "\\Wow6432Node\\Microsoft\\" : "\\Microsoft\\"); }
        /// <summary>
        /// The Express subclasses override this, which moves every registry path derived from it to
        /// their own key.
        /// </summary>
        public virtual string VisualStudioKeyString { get { return "VisualStudio"; } }
        public string ProjectsRegistryKey { get { return RegistryKey + "\\Projects"; } }

        /// <summary>
        /// Returns null if either the DTE ProgID key or the version registry key is missing.
        /// Otherwise it returns the InstallDir value, the VSSetup-derived path, or whatever empty
        /// or null value VSSetup gave back.
        /// </summary>
        public string GetInstallDir() {
            // The ProgID key under HKEY_CLASSES_ROOT serves only as a presence check. Its contents
            // are never read, and the variable is reused for the next key.
            var key1 = Registry.ClassesRoot.OpenSubKey(DTEProgID);
            if(key1 == null)
                return null;
            key1 = Registry.LocalMachine.OpenSubKey(RegistryKey);
            if(key1 == null)
                return null;
            string installDir = key1.GetValue("InstallDir") as string;
            // When the registry has no usable InstallDir, the method asks VSSetup.GetInstallPath
            // for the same major version. It appends Common7\IDE only when a path comes back, so
            // the result points at the same IDE folder that InstallDir would name.
            if(string.IsNullOrEmpty(installDir)) {
                installDir = DevExpress.Installers.Utils.VSSetup.GetInstallPath(MajorVersionNumber);
                if(!string.IsNullOrEmpty(installDir))
                    installDir = Path.Combine(installDir, "Common7\\IDE");
            }
            return installDir;
        }
        /// <summary>
        /// Runs the full registry lookup on every access, and counts any non-empty directory string
        /// as installed.
        /// </summary>
        public bool IsInstalled { get { return !string.IsNullOrEmpty(GetInstallDir()); } }
        public string AddinsRegistryKey { get { return RegistryKey + "\\Addins"; } }

        /// <summary>
        /// Only the 10.0 configurations override this to false. Every other configuration keeps the
        /// default of true.
        /// </summary>
        public virtual bool ShouldResetVisualStudioCache { get{ return true; } }
        
        /// <summary>
        /// Item templates go under the shared "DevExpress" subfolder unless a subclass overrides
        /// this path.
        /// </summary>
        public virtual string ItemTemplatesRelPath {
            get {
                return ItemTemplateSubDirName;
            }
        }
    }

    /// <summary>
    /// The full 11.0 configuration uses the standard VisualStudio registry key, supports all
    /// languages and targets v4.5.
    /// </summary>
    public class VisualStudioConfiguration_11_0 : VisualStudioConfiguration {
        public override string VersionString { get { return "11.0"; } }
        public override string MajorVersionVS { get { return "11.0"; } }
        public override int MajorVersionNumber { get { return 11; } }
        public override string WizardAppIDString { get { return "VsWizard.VsWizardEngine.11.0"; } }
        public override string DTEProgID { get { return "VisualStudio.DTE.11.0"; } }
        public override string FullVersionVS{ get { return "Version=11.0.0.0"; } }
        public override bool IsExpressCfg { get { return false; } }
        public override SupportedLanguage SupportedLanguage { get { return SupportedLanguage.All; } }
        public override string SubFolderName { get { return "Windows"; } }
        public override string VsixExtensionsDir { get { return "Extensions"; } }
        public override string TargetFrameworkVersion { get { return "v4.5"; } }
    }

    public class VisualStudioConfiguration_12_0 : VisualStudioConfiguration {
        public override string VersionString { get { return "12.0"; } }
        public override string MajorVersionVS { get { return "12.0"; } }
        public override int MajorVersionNumber { get { return 12; } }
        public override string WizardAppIDString { get { return "VsWizard.VsWizardEngine.12.0"; } }
        public override string DTEProgID { get { return "VisualStudio.DTE.12.0"; } }
        public override string FullVersionVS { get { return "Version=12.0.0.0"; } }
        public override bool IsExpressCfg { get { return false; } }
        public override SupportedLanguage SupportedLanguage { get { return SupportedLanguage.All; } }
        public override string SubFolderName { get { return "Windows"; } }
        public override string VsixExtensionsDir { get { return "Extensions"; } }
        public override string TargetFrameworkVersion { get { return "v4.5"; } }
    }

    public class VisualStudioConfiguration_14_0 : VisualStudioConfiguration {
        public override string VersionString { get { return "14.0"; } }
        public override string MajorVersionVS { get { return "14.0"; } }
        public override int MajorVersionNumber { get { return 14; } }
        public override string WizardAppIDString { get { return "VsWizard.VsWizardEngine.14.0"; } }
        public override string DTEProgID { get { return "VisualStudio.DTE.14.0"; } }
        public override string FullVersionVS { get { return "Version=14.0.0.0"; } }
        public override bool IsExpressCfg { get { return false; } }
        public override SupportedLanguage SupportedLanguage { get { return SupportedLanguage.All; } }
        public override string SubFolderName { get { return "Windows"; } }
        public override string VsixExtensionsDir { get { return "Extensions"; } }
        public override string TargetFrameworkVersion { get { return "v4.5"; } }
    }

    /// <summary>
    /// The 15.0 configuration has the same folder and framework values as 12.0 and 14.0, and
    /// differs only in its version strings and number.
    /// </summary>
    public class VisualStudioConfiguration_15_0 : VisualStudioConfiguration {
        public override string VersionString { get { return "15.0"; } }
        public override string MajorVersionVS { get { return "15.0"; } }
        public override int MajorVersionNumber { get { return 15; } }
        public override string WizardAppIDString { get { return "VsWizard.VsWizardEngine.15.0"; } }
        public override string DTEProgID { get { return "VisualStudio.DTE.15.0"; } }
        public override string FullVersionVS { get { return "Version=15.0.0.0"; } }
        public override bool IsExpressCfg { get { return false; } }
        public override SupportedLanguage SupportedLanguage { get { return SupportedLanguage.All; } }
        public override string SubFolderName { get { return "Windows"; } }
        public override string VsixExtensionsDir { get { return "Extensions"; } }
        public override string TargetFrameworkVersion { get { return "v4.5"; } }
    }

    /// <summary>
    /// The Express 12.0 configuration keeps the 12.0 version values but reads its registry key name
    /// and DTE ProgID from the constructor. Because of this, RegistryKey, the IsInstalled lookup
    /// and the extensions folder all follow the given key.
    /// </summary>
    public class VisualStudioExpressConfiguration_12_0 : VisualStudioConfiguration_12_0 {
        string dteProgID;
        string visualStudioKeyString;
        /// <summary>
        /// Both values are stored unchecked. A null key string would yield a registry path that
        /// ends in "\Microsoft\\12.0".
        /// </summary>
        public VisualStudioExpressConfiguration_12_0(string visualStudioKeyString, string dteProgID) {
            this.dteProgID = dteProgID;
            this.visualStudioKeyString = visualStudioKeyString;
        }
        public override string VisualStudioKeyString { get { return visualStudioKeyString; } }
        public override string DTEProgID { get { return dteProgID; } }
        public override bool IsExpressCfg { get { return true; } }
        public override SupportedLanguage SupportedLanguage { get { return SupportedLanguage.All; } }
        /// <summary>
        /// Prefixes the inherited "Extensions" with the key string, for example "K" gives
        /// "KExtensions", so each Express edition gets its own extensions folder.
        /// </summary>
        public override string VsixExtensionsDir { get { return string.Format("{0}{1}", VisualStudioKeyString, base.VsixExtensionsDir); } }
    }

    public class VisualStudioExpressConfiguration_11_0 : VisualStudioConfiguration_11_0 {
        string visualStudioKeyString;
        string dteProgID;
        public VisualStudioExpressConfiguration_11_0(string visualStudioKeyString, string dteProgID) {
            this.visualStudioKeyString = visualStudioKeyString;
            this.dteProgID = dteProgID;
        }
        public override string VisualStudioKeyString { get { return visualStudioKeyString; } }
        public override string DTEProgID { get { return dteProgID; } }
        public override bool IsExpressCfg { get { return true; } }
        public override SupportedLanguage SupportedLanguage { get { return SupportedLanguage.All; } }
        public override string VsixExtensionsDir { get { return string.Format("{0}{1}", VisualStudioKeyString, base.VsixExtensionsDir); } }
    }

    /// <summary>
    /// The 10.0 configuration is the only one that targets v4.0 and skips the Visual Studio cache
    /// reset.
    /// </summary>
    public class VisualStudioConfiguration_10_0 : VisualStudioConfiguration {
        public override string VersionString { get { return "10.0"; } }
        public override string MajorVersionVS { get { return "10.0"; } }
        public override int MajorVersionNumber { get { return 10; } }
        public override string WizardAppIDString { get { return "VsWizard.VsWizardEngine.10.0"; } }
        public override string DTEProgID { get { return "VisualStudio.DTE.10.0"; } }
        public override string FullVersionVS { get { return "Version=10.0.0.0"; } }
        public override bool IsExpressCfg { get { return false; } }
        public override SupportedLanguage SupportedLanguage { get { return SupportedLanguage.All; } }
        public override string SubFolderName { get { return "Windows"; } }
        public override string VsixExtensionsDir { get { return "Extensions"; } }
        public override string TargetFrameworkVersion { get { return "v4.0"; } }
        public override bool ShouldResetVisualStudioCache { get { return false; } }
    }

    /// <summary>
    /// The Express 10.0 configuration, unlike the 11.0 and 12.0 Express ones, also takes the
    /// supported language from the caller instead of reporting All.
    /// </summary>
    public class VisualStudioExpressConfiguration_10_0 : VisualStudioConfiguration_10_0 {
        string visualStudioKeyString;
        string dteProgID;
        SupportedLanguage language;
        public VisualStudioExpressConfiguration_10_0(string visualStudioKeyString, string dteProgID, SupportedLanguage language) {
            this.visualStudioKeyString = visualStudioKeyString;
            this.dteProgID = dteProgID;
            this.language = language;
        }
        public override string VisualStudioKeyString { get { return visualStudioKeyString; } }
        public override string DTEProgID { get { return dteProgID; } }
        public override bool IsExpressCfg { get { return true; } }
        public override SupportedLanguage SupportedLanguage { get { return language; } }
        public override string VsixExtensionsDir { get { return string.Format("{0}{1}", VisualStudioKeyString, base.VsixExtensionsDir); } }
    }
}
