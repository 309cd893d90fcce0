/*
 * Reports whether Windows is 64-bit, even in a 32-bit process.
 */
using System;

namespace DevExpress.Projects.Installers.Helpers {
    public static class X64Helper {
        public static bool Is64BitOperatingSystem {
            get { return Environment.Is64BitOperatingSystem; }
        }
    }
}
