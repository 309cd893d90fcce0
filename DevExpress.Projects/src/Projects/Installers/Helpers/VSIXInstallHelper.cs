/*
 * Builds a VSIX-style template package under the Visual Studio extensions folder and removes it
 * again. CreatePackage creates the folder tree only when the package root does not exist yet, and
 * may reset the extensions cache at that point. On every call it then rewrites the manifest and
 * the content-types file and generates the template through the InstallInfo generator. All paths
 * come from RootDir, which depends only on InstallInfo.ExtensionsDir and PackageName, so every
 * template installed with the same package name shares one root. Virtual members let subclasses
 * choose which folders and copies to create, and override names and resources.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace DevExpress.Projects.Installers.Helpers {
    public class VSIXInstallHelper {
        InstallInfo info;

        public VSIXInstallHelper(InstallInfo info) {
            this.info = info;
        }

        //
        // Packaging
        //
        public void CreatePackage() {
            // The order matters: the folders must exist before the manifest, the content-types
            // file and the template are written into RootDir.
            if(!ShouldCreatePackage(Info.Configuration))
                return;

            // Because ShouldCreateFoldersStructure reads RootDir's existence before
            // CreatePackageFolders creates it, folder creation and the cache reset happen only on
            // the first install into a fresh root.
            if(ShouldCreateFoldersStructure) {
                CreatePackageFolders();
                if(Info.Configuration.ShouldResetVisualStudioCache)
                    ResetVisualStudioVsixCache();
            }
            CreateVSIXManifestFile();
            CreateContentDescriptionFile();
            CreateTemplate();
        }
        /// <summary>
        /// Deletes the whole package root recursively, which also removes any other templates
        /// installed under the same package name. Errors during deletion are ignored.
        /// </summary>
        public void DeleteTemplate() {
            if(!Directory.Exists(RootDir))
                return;
            try {
                DeleteDirCore(RootDir);
            } catch(Exception) { }
        }


        protected virtual bool ShouldCreatePackage(VisualStudioConfiguration configuration) {
            return true;
        }

        //
        // Dir tasks
        //
        protected string CreateDirCore(string dir) {
            if(!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            return dir;
        }
        protected void DeleteDirCore(string dir) {
            if(!Directory.Exists(dir))
                return;
            Directory.Delete(dir, true);
        }
        protected void ResetVisualStudioVsixCache() {
            // The pattern has no wildcards, so at most the one file named
            // extensions.configurationchanged is found. If it is missing, nothing happens. If it
            // is found, it is truncated to empty, and write errors are ignored.
            string[] extensionsConfigurationChangedFile = Directory.GetFiles(Info.ExtensionsDir, VSIXInfo.VisualStudioVsixCacheFilePath, SearchOption.TopDirectoryOnly);
            if(extensionsConfigurationChangedFile.Length != 1)
                return;
            string extensionsConfigurationChangedFileName = extensionsConfigurationChangedFile[0];
            try {
                File.WriteAllText(extensionsConfigurationChangedFileName, string.Empty);
            }
            catch { }
        }

        //
        // Sets
        //
        protected internal virtual void CreatePackageFolders() {
            // Each folder is created only when its Should* property is true; all of them default
            // to true. CreateTemplateCore also creates any missing parent folder, so a folder
            // skipped here is still created when a template is written there.
            CreateDirCore(RootDir);
            if(ShouldCreateProjectTemplateCsZipFolder)
                CreateDirCore(ProjectTemplateCsZipFolder);
            if(ShouldCreateProjectTemplateVbZipFolder)
                CreateDirCore(ProjectTemplateVbZipFolder);
            if(ShouldCreateProjectTemplateCopyCsZipFolder)
                CreateDirCore(ProjectTemplateCopyCsZipFolder);
            if(ShouldCreateProjectTemplateCopyVbZipFolder)
                CreateDirCore(ProjectTemplateCopyVbZipFolder);
            if(ShouldCreateItemTemplateZipFolder)
                CreateDirCore(ItemTemplateZipFolder);
        }
        protected virtual bool ShouldCreateProjectTemplateCsZipFolder {
            get { return true; }
        }
        protected virtual bool ShouldCreateProjectTemplateVbZipFolder {
            get { return true; }
        }
        protected virtual bool ShouldCreateProjectTemplateCopyCsZipFolder {
            get { return true; }
        }
        protected virtual bool ShouldCreateProjectTemplateCopyVbZipFolder {
            get { return true; }
        }
        protected virtual bool ShouldCreateItemTemplateZipFolder {
            get { return true; }
        }
        protected internal virtual string RootDir {
            // For example, if ExtensionsDir is E:\ext, RootDir is
            // E:\ext\DevExpress.TemplateGallery.v16.2.
            get { return Path.Combine(Info.ExtensionsDir, PackageName); }
        }
        protected bool ShouldCreateFoldersStructure {
            get { return !Directory.Exists(RootDir); }
        }
        protected virtual string ProjectTemplateCsZipFolder {
            // By default this resolves to RootDir\ProjectTemplates\CSharp\Windows.
            get { return Path.Combine(RootDir, VSIXInfo.ProjectTemplatesDirName, CSharpLanguageFolderName, VisualStudioFolderName); }
        }
        protected virtual string ProjectTemplateVbZipFolder {
            get { return Path.Combine(RootDir, VSIXInfo.ProjectTemplatesDirName, VisualBasicLanguageFolderName, VisualStudioFolderName); }
        }
        protected virtual string ProjectTemplateCopyCsZipFolder {
            // The "copy" folders hold a second instance of the project template. It goes under the
            // configuration's DevExpress language and platform folder names instead of the
            // standard language folders.
            get { return Path.Combine(RootDir, VSIXInfo.ProjectTemplatesDirName, DevExpressCsDirName, PlatformDirName); }
        }
        protected virtual string ProjectTemplateCopyVbZipFolder {
            get { return Path.Combine(RootDir, VSIXInfo.ProjectTemplatesDirName, DevExpressVbDirName, PlatformDirName); }
        }
        protected virtual string ItemTemplateZipFolder {
            get {
                string baseDir = Path.Combine(RootDir, VSIXInfo.ItemTemplatesDirName);
                // The final nesting depends on the OS version and configuration; see
                // PathsResolver.
                return PathsResolver.GetTargetItemTemplatePath(Info.Configuration, baseDir, ItemTemplateSubDirName);
            }
        }
        protected internal virtual string CSharpLanguageFolderName {
            get { return "CSharp"; }
        }
        protected internal virtual string VisualBasicLanguageFolderName {
            get { return "VisualBasic"; }
        }
        protected virtual string ItemTemplateSubDirName {
            get { return VisualStudioConfiguration.ItemTemplateSubDirName; }
        }
        protected virtual string DevExpressCsDirName {
            get { return VisualStudioConfiguration.DevExpressCsDirName; }
        }
        protected virtual string DevExpressVbDirName {
            get { return VisualStudioConfiguration.DevExpressVbDirName; }
        }
        protected virtual string PlatformDirName {
            get { return VisualStudioConfiguration.PlatformDirName; }
        }

        //
        // Files
        //
        protected internal virtual void CreateVSIXManifestFile() {
            // The manifest is read from an embedded resource, its placeholders are filled in, and
            // the result is written to ManifestFilePath. FileMode.Create overwrites any earlier
            // manifest.
            string manifestContent = string.Empty;
            using(Stream manifestFileStream = VSIXManifestAssembly.GetManifestResourceStream(VSIXManifestResourceName)) {
                using(StreamReader manifestFileStreamReader = new StreamReader(manifestFileStream)) {
                    manifestContent = ProcessVSIXManifestFileContent(manifestFileStreamReader.ReadToEnd());
                }
            }
            using(FileStream manifestFile = new FileStream(ManifestFilePath, FileMode.Create)) {
                using(StreamWriter manifestFileStream = new StreamWriter(manifestFile)) {
                    manifestFileStream.WriteLine(manifestContent);
                }
            }
        }
        protected virtual System.Reflection.Assembly VSIXManifestAssembly {
            get { return typeof(VSIXInstallHelper).Assembly; }
        }
        protected virtual void CreateContentDescriptionFile() {
            byte[] descriptionInBytes = null;
            // The content-types file is copied byte for byte from an embedded resource into
            // RootDir, replacing any existing file.
            using(Stream descriptionStream = typeof(VSIXInstallHelper).Assembly.GetManifestResourceStream(ContentDescriptionManifestResourceName)) {
                descriptionInBytes = new byte[descriptionStream.Length];
                descriptionStream.Read(descriptionInBytes, 0, (int)descriptionStream.Length);
            }
            string descriptionFileName = Path.Combine(RootDir, VSIXInfo.ContentDescriptionFileName);
            using(FileStream descriptionStream = new FileStream(descriptionFileName, FileMode.Create)) {
                descriptionStream.Write(descriptionInBytes, 0, descriptionInBytes.Length);
            }
        }
        protected virtual void CreateTemplate() {
            // A project template is written to its language folder and, by default, also to its
            // copy folder. An item template is written to the item folder only, because
            // ShouldCreateCopyItemTemplate is false and CreateCopyItemTemplateZip does nothing
            // unless overridden.
            if(Info.TemplateType == TemplateType.Project) {
                CreateProjectTemplateZip();
                if(ShouldCreateCopyTemplate)
                    CreateCopyProjectTemplateZip();
            }
            else {
                CreateItemTemplateZip();
                if(ShouldCreateCopyItemTemplate)
                    CreateCopyItemTemplateZip();
            }
        }
        protected virtual bool ShouldCreateCopyTemplate {
            get { return true; }
        }
        protected virtual bool ShouldCreateCopyItemTemplate {
            get { return false; }
        }

        //
        // Templates
        //
        protected virtual void CreateProjectTemplateZip() {
            // Any language other than CS is treated as Visual Basic.
            if(Info.Language == SupportedLanguage.CS)
                CreateCsProjectTemplateZip();
            else
                CreateVbProjectTemplateZip();
        }
        protected virtual void CreateCsProjectTemplateZip() {
            CreateTemplateCore(ProjectTemplateCsZipFolder, true);
        }
        protected virtual void CreateVbProjectTemplateZip() {
            CreateTemplateCore(ProjectTemplateVbZipFolder, true);
        }
        protected virtual void CreateCopyProjectTemplateZip() {
            if(Info.Language == SupportedLanguage.CS)
                CreateTemplateCore(ProjectTemplateCopyCsZipFolder, false);
            else
                CreateTemplateCore(ProjectTemplateCopyVbZipFolder, false);
        }
        protected virtual void CreateCopyItemTemplateZip() {
        }
        protected virtual void CreateItemTemplateZip() {
            CreateTemplateCore(ItemTemplateZipFolder, true);
        }
        protected virtual void CreateTemplateCore(string baseDir, bool isMain) {
            // The template file is placed directly under baseDir, and its parent folder is created
            // first if needed. isMain is true for the primary location and false for the copy. It
            // is passed on through TemplateInfo, together with whether this is a project template
            // and the language.
            string templatePath = Path.Combine(baseDir, Info.TemplateFileName);
            CheckFileDirectory(templatePath);
            Info.Generator.GenerateAndSaveTemplate(Info.TemplateName, templatePath, CreateTemplateInfo(isMain), Info.Configuration);
        }
        protected void CheckFileDirectory(string file) {
            string dir = System.IO.Directory.GetParent(file).FullName;
            if(Directory.Exists(dir))
                return;
            Directory.CreateDirectory(dir);
        }
        protected virtual TemplateInfo CreateTemplateInfo(bool isMain) {
            return new TemplateInfo(isMain, Info.TemplateType == TemplateType.Project, Info.Language);
        }

        //
        // Manifest & file info 
        //
        protected internal virtual string ManifestFilePath {
            get { return Path.Combine(RootDir, VSIXInfo.VSIXManifestFileName); }
        }
        /// <summary>
        /// Every occurrence of each token is replaced. For example, with the default Platform,
        /// $PackageName$ and $PackageId$ both become DevExpress.TemplateGallery.v16.2. Note that
        /// $VersionSuffix$ becomes v16.2 without the leading dot that VSIXInfo.Version carries.
        /// </summary>
        protected internal virtual string ProcessVSIXManifestFileContent(string content) {
            StringBuilder processedContent = new StringBuilder(content);
            processedContent.Replace("$VersionSuffix$", "v16.2");
            processedContent.Replace("$MajorNumber$", "16.2");
            processedContent.Replace("$PackageName$", PackageName);
            processedContent.Replace("$PackageId$", PackageId);
            processedContent.Replace("$MajorVersionVS$", Info.Configuration.MajorVersionVS);
            return processedContent.ToString();
        }

        //
        // Generation
        //
        protected virtual string PackageName {
            // Platform plus VSIXInfo.Version, for example "DevExpress.TemplateGallery.v16.2". It
            // names both the package root folder and the manifest tokens.
            get { return Platform + VSIXInfo.Version; }
        }
        protected virtual string PackageId {
            get { return PackageName; }
        }
        /// <summary>
        /// The resource names must match the embedded resources in VSIXManifestAssembly. The
        /// content-types resource, however, is always loaded from this class's own assembly.
        /// </summary>
        protected internal virtual string VSIXManifestResourceName {
            get {
                string resourceName = string.Empty;
                resourceName = "DevExpress.Projects.Installers.VSIX.extension.vsixmanifest";
                return resourceName;
            }
        }
        protected internal virtual string ContentDescriptionManifestResourceName {
            get {
                string resourceName = string.Empty;
                resourceName = "DevExpress.Projects.Installers.VSIX.[Content_Types].xml";
                return resourceName;
            }
        }

        protected internal virtual string Platform {
            get {
                string platform = string.Empty;
                platform = "DevExpress.TemplateGallery";
                return platform;
            }
        }
        protected internal virtual string VisualStudioFolderName {
            get {
                string folderName = string.Empty;
                folderName = "Windows";
                return folderName;
            }
        }

        protected internal InstallInfo Info {
            get { return info; }
        }
    }
}
