using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Installers.Utils {
    /// <summary>
    /// Visual Studio 15.0 instance
    /// </summary>
    public sealed class VSInstance {
        /// <summary>
        /// Instanse Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Instance DisplayName
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Instance Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Instance Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// InstancePath
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Version
        /// </summary>
        public Version Version {
            get {
                // A null or unparsable VersionString yields 0.0 instead of throwing, so such an
                // instance reports major 0.
                try {
                    return new Version(VersionString);
                } catch (Exception) {
                    return new Version(0, 0);
                }
            }
        }

        /// <summary>
        /// Version as String
        /// </summary>
        public string VersionString { get; set; }
    }

    /// <summary>
    /// Setup utils for finding Visual Studio 2017 installation
    /// </summary>
    public static class VSSetup {
        /// <summary>
        /// Get VS 2017 intances
        /// </summary>
        public static List<VSInstance> GetInstances() {
            List<VSInstance> result = new List<VSInstance>();
            // Any COM failure ends the enumeration and returns what was collected so far, possibly
            // an empty list. It never throws.
            try {
                ISetupConfiguration setupConfiguration;
                setupConfiguration = (ISetupConfiguration)new SetupConfigurationClass();
                IEnumSetupInstances setupInstances = setupConfiguration.EnumInstances();
                // Instances are fetched one at a time into a one-element array. A fetch count of 0
                // marks the end.
                ISetupInstance[] instance = new ISetupInstance[1];
                int fetchCount = 0;
                setupInstances.Next(1, instance, out fetchCount);
                while (fetchCount > 0) {
                    ISetupInstance inst = instance[0];
                    result.Add(new VSInstance {
                        Description = inst.GetDescription(0),
                        DisplayName = inst.GetDisplayName(0),
                        Id = inst.GetInstanceId(),
                        Name = inst.GetInstallationName(),
                        Path = inst.GetInstallationPath(),
                        VersionString = inst.GetInstallationVersion(),
                    });
                    setupInstances.Next(1, instance, out fetchCount);
                }
            } catch {
                //VS2017 is not installed
            }
            return result;
        }

        /// <summary>
        /// Get VS instance with Major Version
        /// </summary>
        /// <param name="major">Major version</param>
        public static VSInstance GetInstance(int major) {
            // Returns null when nothing matches. When several instances share a major version,
            // enumeration order decides which one is returned.
            return GetInstances().FirstOrDefault(x => x.Version.Major == major);
        }

        /// <summary>
        /// Get Path of VS instance
        /// </summary>
        public static string GetInstallPath(int major) {
            VSInstance result = GetInstance(major);
            // A missing instance gives an empty string, never null.
            if (result == null)
                return string.Empty;
            return result.Path;
        }
    }
}
