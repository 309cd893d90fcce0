/*
 * Builds Visual Studio template zip files from descriptor lists and rewrites template and project
 * content with version, key token and platform values. TemplatesGenerator looks up one descriptor
 * by ID, gives each file the current configuration and adds the file bytes to an archive at the
 * target path. ContentProcessor reads an embedded resource and substitutes placeholders. It takes
 * template flags from the static TemplateInfo.Current, which GenerateAndSaveTemplate sets, and the
 * Visual Studio version from the CurrentConfiguration singleton, so both must be set before any
 * content is produced.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Linq;
using System.Reflection;

namespace DevExpress.Projects.Installers {
    public class CannotObtainVisualStudioRootFolder : Exception {
    }

    /// <summary>
    /// Current is a single static slot read by ContentProcessor, and each GenerateAndSaveTemplate
    /// call replaces it.
    /// </summary>
    public class TemplateInfo {
        public TemplateInfo(bool isMain, bool isProjectTemplate, SupportedLanguage language) {
            IsMainPackage = isMain;
            IsProjectTemplate = isProjectTemplate;
            Language = language;
        }
        public bool IsMainPackage { get; private set; }
        public bool IsProjectTemplate { get; private set; }
        public SupportedLanguage Language { get; private set; }
        public static TemplateInfo Current { get; set; }
    }
    public abstract class TemplatesGenerator {
        protected abstract ProjectTemplateDescriptorStorage CreateProjectTemplateDescriptorStorage();

        /// <summary>
        /// Sets TemplateInfo.Current first so that content produced for the files sees this
        /// template's flags. Each call also builds a new descriptor storage rather than using the
        /// cached one behind TemplateCount.
        /// </summary>
        public void GenerateAndSaveTemplate(string templateID, string targetPath, TemplateInfo info, VisualStudioConfiguration cfg) {
            TemplateInfo.Current = info;
            ProjectTemplateDescriptorStorage storage = CreateProjectTemplateDescriptorStorage();
            ProjectTemplateDescriptor descriptor = storage.Projects[templateID];
            GenerateAndSaveTemplateCore(targetPath, cfg, descriptor);
        }
        protected virtual void GenerateAndSaveTemplateCore(string targetPath, VisualStudioConfiguration cfg, ProjectTemplateDescriptor descriptor) {
            using (var zipFile = new DevExpress.Utils.Zip.InternalZipArchive(targetPath)) {
                foreach (FileDescriptor fileDescriptor in descriptor.Files) {
                    // The configuration is assigned before FileContent is read. FileContent is
                    // virtual, so a derived descriptor may produce its bytes on read using this
                    // configuration, the way ContentProcessor reads its descriptor's
                    // Configuration.
                    fileDescriptor.AssignConfiguration(cfg);
                    zipFile.Add(fileDescriptor.FileName, DateTime.Now, fileDescriptor.FileContent);
                }
            }
        }
        ProjectTemplateDescriptorStorage storageCore;
        protected ProjectTemplateDescriptorStorage ProjectTemplateDescriptorStorage {
            get {
                if (storageCore == null) {
                    storageCore = CreateProjectTemplateDescriptorStorage();
                }
                return storageCore;
            }
        }
        public int TemplateCount {
            get {
                return ProjectTemplateDescriptorStorage.Projects.Count;
            }
        }
    }
    public class ProjectTemplateDescriptor {
        public ProjectTemplateDescriptor() {
            Files = new List<FileDescriptor>();
        }
        string templateIDCore;
        public string TemplateID {
            get { return templateIDCore; }
            set { templateIDCore = value; }
        }
        List<FileDescriptor> filesCore;
        public List<FileDescriptor> Files {
            get { return filesCore; }
            private set { filesCore = value; }
        }
    }
    public class FileDescriptor {
        string fileNameCore;
        public string FileName {
            get { return fileNameCore; }
            set { fileNameCore = value; }
        }
        byte[] fileContentCore;
        public virtual byte[] FileContent {
            get { return fileContentCore; }
            set { fileContentCore = value; }
        }
        protected internal VisualStudioConfiguration Configuration { get; private set; }
        public void AssignConfiguration(VisualStudioConfiguration configuration) {
            Configuration = configuration;
        }
    }

    public class ContentProcessor {
        private FileDescriptor fd;
        public ContentProcessor(FileDescriptor fd) {
            this.fd = fd;
        }

        /// <summary>
        /// Chooses processing by substrings of the resource name. vstemplate is tested first, so a
        /// name containing both vstemplate and csproj is processed as a template. Names matching
        /// neither are returned unchanged.
        /// </summary>
        public virtual byte[] Process(Assembly assembly, string resource) {
            byte[] rawBytes;
            using (Stream stream = assembly.GetManifestResourceStream(resource)) {
                rawBytes = new byte[stream.Length];
                stream.Read(rawBytes, 0, rawBytes.Length);
            }
            if (resource.Contains("vstemplate")) {
                return ProcessVsTemplate(assembly, rawBytes);
            }
            if (resource.Contains("csproj") || resource.Contains("vbproj")) {
                return ProcessCsProj(rawBytes);
            }
            return rawBytes;
        }

        protected virtual byte[] ProcessVsTemplate(Assembly assembly, byte[] buffer) {
            var rawString = new string(Encoding.UTF8.GetChars(buffer));
            rawString = rawString.Replace("$VersionSuffixWithoutSeparator$", "v16.2");
            rawString = rawString.Replace("$VersionSuffix$", ".v16.2");
            rawString = rawString.Replace(", Version=", ", Version=16.2.4.0, Culture=Neutral, PublicKeyToken=" + GetKeyToken(KeyTokenAssembly));
            // Reads the singleton configuration, so CurrentConfiguration must have been assigned
            // before templates are processed.
            rawString = rawString.Replace("$FullVersionVS$", CurrentConfiguration.Instance.Configuration.FullVersionVS);
            rawString = rawString.Replace("$ProjectType$", GetProjectType());
            rawString = rawString.Replace("$ProjectSubType$", GetProjectSubType());
            rawString = rawString.Replace("$TemplateGroupID$", GetTemplateGroupID());
            rawString = rawString.Replace("$galleryDesiredPlatformValue$", GetDesiredPlatformValue());
            return Encoding.UTF8.GetBytes(rawString);
        }
        protected virtual string GetDesiredPlatformValue() {
            if (!Info.IsMainPackage)
                return string.Empty;
            return "Windows";
        }
        protected virtual Assembly KeyTokenAssembly {
            get {
                return Assembly.GetExecutingAssembly();
            }
        }
        protected virtual byte[] ProcessCsProj(byte[] buffer) {
            var rawString = new string(Encoding.UTF8.GetChars(buffer));
            rawString = rawString.Replace("$VersionSuffix$", ".v16.2");
            rawString = rawString.Replace("$TargetFrameworkVersion$", PrefferedTargetFrameworkVersion);
            return Encoding.UTF8.GetBytes(rawString);
        }
        /// <summary>
        /// Non-project templates get an empty type. Any language other than CS, including All,
        /// takes the Visual Basic branch. For example, a non-main VB project template gets
        /// DevExpressVbDirName, and a main C# one gets CSharp.
        /// </summary>
        protected virtual string GetProjectType() {
            if (!Info.IsProjectTemplate) {
                return string.Empty;
            }
            if (!Info.IsMainPackage) {
                return Info.Language != SupportedLanguage.CS ? VisualStudioConfiguration.DevExpressVbDirName : VisualStudioConfiguration.DevExpressCsDirName;
            } else {
                return Info.Language != SupportedLanguage.CS ? "VisualBasic" : "CSharp";
            }
        }
        protected virtual string GetProjectSubType() {
            if (!Info.IsProjectTemplate) {
                return string.Empty;
            }
            return Info.IsMainPackage ? "Windows" : VisualStudioConfiguration.PlatformDirName;
        }
        /// <summary>
        /// Returns the subtype, so $ProjectSubType$ and $TemplateGroupID$ receive the same value
        /// unless a subclass overrides one of them.
        /// </summary>
        protected virtual string GetTemplateGroupID() {
            return GetProjectSubType();
        }
        /// <summary>
        /// Formats each token byte as two lowercase hex digits, so bytes 0x0B and 0xA1 give 0ba1.
        /// </summary>
        protected virtual string GetKeyToken(Assembly assembly) {
            byte[] tokenBytes = assembly.GetName().GetPublicKeyToken();
            var sb = new StringBuilder(tokenBytes.Length * 2);
            for (int i = 0; i < tokenBytes.Length; i++)
                sb.AppendFormat("{0:x2}", tokenBytes[i]);
            return sb.ToString();
        }
        /// <summary>
        /// Falls back to the default framework version when no configuration has been assigned to
        /// the descriptor.
        /// </summary>
        protected virtual string PrefferedTargetFrameworkVersion {
            get {
                if (fd.Configuration == null)
                    return VisualStudioConfiguration.DefaultTargetFrameworkVersion;
                return fd.Configuration.TargetFrameworkVersion;
            }
        }

        protected static TemplateInfo Info {
            get { return TemplateInfo.Current; }
        }
    }
}
