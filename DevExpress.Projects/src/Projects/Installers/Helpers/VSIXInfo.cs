/*
 * Shared names for the VSIX template package: its folder names, its manifest and content-types
 * file names, the version suffix used in package names, and the name of the extensions cache file.
 */
using System;

namespace DevExpress.Projects.Installers.Helpers {
    public class VSIXInfo {
        public static readonly string ProjectTemplatesDirName = "ProjectTemplates";
        public static readonly string ItemTemplatesDirName = "ItemTemplates";
        public static readonly string VSIXManifestFileName = "extension.vsixmanifest";
        public static readonly string ContentDescriptionFileName = "[Content_Types].xml";
        /// <summary>
        /// The leading dot lets the value be appended directly to a base name, as in
        /// "DevExpress.TemplateGallery" + ".v16.2".
        /// </summary>
        public static readonly string Version = ".v16.2";
        public static readonly string ZipFileNameSuffix = Version + ".zip";
        public static readonly string ExpressConfigurationSuffix = ".Express";

        /// <summary>
        /// A bare file name. It is used as a search pattern in the top level of the extensions
        /// folder.
        /// </summary>
        public static readonly string VisualStudioVsixCacheFilePath = @"extensions.configurationchanged";
    }
}
