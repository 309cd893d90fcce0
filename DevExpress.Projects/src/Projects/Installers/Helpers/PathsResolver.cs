/*
 * Picks the folder an item template goes into, nesting the subfolder once or twice depending on
 * the Windows version and the Visual Studio configuration.
 */
using System;
using System.IO;

namespace DevExpress.Projects.Installers.Helpers {
    public static class PathsResolver {
        static bool IsWindows7 {
            get { return Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor > 0; }
        }
        static bool IsWindows8 {
            get { return Environment.OSVersion.Version.Major > 6 || (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor > 1); }
        }


        /// <summary>
        /// For example, on Windows 8 or later, or with a 12.0 configuration, the result is
        /// root\sub. On Windows 7 (version 6.1) with any other configuration, it is root\sub\sub.
        /// </summary>
        public static string GetTargetItemTemplatePath(VisualStudioConfiguration configuration, string rootDir, string subDirName) {
            if(IsWindows8 || configuration is VisualStudioConfiguration_12_0)
                return Path.Combine(rootDir, subDirName);
            return Path.Combine(rootDir, subDirName, subDirName);
        }
    }
}
