/*
 * Creates a project from a template through the environment's solution object, in two phases that
 * share the settings and the OriginalFolders snapshot. PrepareGenerating renames the target and
 * root folders when the requested name differs from the current project name, after first
 * recording the original folders. For exclusive, non-web-specific projects it also saves the
 * solution under the new root and closes it. DeferredGenerateTemplate later deletes recorded
 * folders left empty and reopens that same solution path. It then preprocesses the template, adds
 * the project from it, notifies a gallery extension, and deletes Dir whether or not these steps
 * succeed.
 */
using System;
using System.Linq;
using DevExpress.SyriVio;
using DevExpress.SyriVio.Extensions;
using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio.DTE {
    [System.CLSCompliant(false)]
    public class DteProjectTemplateGenerator : DteTemplateGeneratorBase {
        public DteProjectTemplateGenerator(IExtensionEnvironment environment) : base(environment) {
        }
        /// <summary>
        /// Folders are renamed before GetSolutionPath reads RootFolder, so the solution is saved
        /// under the renamed root.
        /// </summary>
        public override void PrepareGenerating(string name) {
            CheckProjectStructure(name);
            if(ShouldSaveSln) {
                BaseSolution.SaveAs(GetSolutionPath());
                BaseSolution.Close(true);
            }
        }
        /// <summary>
        /// DeferredGenerateTemplate reads this again to decide whether to reopen the solution, so
        /// both phases must see the same settings for the save and the open to pair up.
        /// </summary>
        protected bool ShouldSaveSln {
            get {
                if(ExtensionSettings.DeploymentType == DeploymentType.WebSpecific)
                    return false;
                return ExtensionSettings.IsExclusiveProject;
            }
        }
        protected OriginalFoldersInfo OriginalFolders { get; private set; }
        /// <summary>
        /// The snapshot is taken before any rename so CheckEmptyFolders can later find the old
        /// folders. CheckRoot follows IsExclusiveProject, so the old root is considered for
        /// deletion only for exclusive projects.
        /// </summary>
        protected void CheckProjectStructure(string name) {
            if(!CanCheckProjectStructure(name)) return;
            OriginalFolders = OriginalFoldersInfo.Save(ExtensionSettings, ExtensionSettings.IsExclusiveProject);
            ExtensionSettings.ProjectName = name;
            CheckProjectFolder(name);
            CheckRootFolder(name);
        }
        /// <summary>
        /// Ordinal comparison, so a name differing only in case, such as "app" against "App", still
        /// triggers the renames.
        /// </summary>
        protected bool CanCheckProjectStructure(string name) {
            if(ExtensionSettings.DeploymentType == DeploymentType.WebSpecific)
                return false;
            return !string.Equals(ExtensionSettings.ProjectName, name, StringComparison.Ordinal);
        }
        protected void CheckProjectFolder(string name) {
            FileHelper.CheckDirExist(ExtensionSettings.TargetFolder);
            ExtensionSettings.TargetFolder = FileHelper.RenameFolder(ExtensionSettings.TargetFolder, name);
        }
        /// <summary>
        /// When this branch runs it replaces the TargetFolder set by CheckProjectFolder. For name
        /// App, TargetFolder becomes the renamed root combined with App.
        /// </summary>
        protected void CheckRootFolder(string name) {
            FileHelper.CheckDirExist(ExtensionSettings.RootFolder);
            if(ExtensionSettings.IsExclusiveProject && !ExtensionSettings.IsSolutionNameSpacified) {
                ExtensionSettings.RootFolder = FileHelper.RenameFolder(ExtensionSettings.RootFolder, name);
                ExtensionSettings.TargetFolder = System.IO.Path.Combine(ExtensionSettings.RootFolder, name);
            }
        }
        /// <summary>
        /// For example, RootFolder C:\Work\App and solution name App give C:\Work\App\App.sln.
        /// </summary>
        protected string GetSolutionPath() {
            return System.IO.Path.Combine(ExtensionSettings.RootFolder, ExtensionSettings.GetSolutionName() + ".sln");
        }
        /// <summary>
        /// The outer finally deletes Dir even when preprocessing, opening or adding the project
        /// throws.
        /// </summary>
        public override void DeferredGenerateTemplate(string itemName) {
            try {
                CheckEmptyFolders();

                if(ShouldSaveSln) {
                    string path = GetSolutionPath();
                    BaseSolution.Open(path);
                }

                PreprocessTemplate();
                // The handler answers only for the one design assembly name built here, returning
                // an already loaded assembly with that simple name. It returns null for every
                // other name, and it is attached only around AddFromTemplate and detached in the
                // finally.
                ResolveEventHandler assemblyResolveHandler =
                    (object s, ResolveEventArgs e) => {
                        if(e.Name == string.Format("DevExpress.Xpf.Projects{0}.Design", ".v16.2")) {
                            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                            return assemblies.FirstOrDefault(x => x.GetName().Name == e.Name);
                        }
                        return null;
                    };
                try {
                    AppDomain.CurrentDomain.AssemblyResolve += assemblyResolveHandler;
                    BaseSolution.AddFromTemplate(RunOptions, ExtensionSettings.TargetFolder, itemName, false);
                }
                finally {
                    AppDomain.CurrentDomain.AssemblyResolve -= assemblyResolveHandler;
                }

                NotifyProjectExtensionIfRequired(Environment.Dte, BaseSolution, itemName);
            }
            finally {
                FileHelper.DeleteFolder(Dir);
            }
        }
        /// <summary>
        /// Does nothing unless the template supports extensions and its extension object implements
        /// IGalleryProjectExtension.
        /// </summary>
        protected void NotifyProjectExtensionIfRequired(object dte, object solution, string projectName) {
            if(!TemplateInfo.ExtensionSupports)
                return;
            var iGallery = TemplateInfo.ExtensionObj as IGalleryProjectExtension;
            if(iGallery != null) {
                TemplateInfo.EnsureExtensionType();
                iGallery.DoWork(dte, solution, projectName);
            }
        }
        /// <summary>
        /// Order of steps: the vstemplate first, then the project file contents when ProjectFile is
        /// set, then the extension's own preprocessing of Dir, and finally the custom parameters of
        /// File.
        /// </summary>
        protected void PreprocessTemplate() {
            PreprocessVsTemplate();
            if(!string.IsNullOrEmpty(ProjectFile))
                ProjContentUtil.Process(ProjectFile, Environment.Dte);
            if(TemplateInfo.ExtensionSupports) {
                var iGallery = TemplateInfo.ExtensionObj as IGalleryProjectExtension;
                if(iGallery != null) {
                    TemplateInfo.EnsureExtensionType();
                    iGallery.PreProcessTemplate(Dir);
                    UpdateCustomParametersIfExist(string.Empty, File, null);
                }
            }
        }
        protected void CheckEmptyFolders() {
            if(OriginalFolders == null)
                return;
            OriginalFolders.DeleteUnusedFolders();
        }
        /// <summary>
        /// The template file path, optionally followed by "|" and the target framework option, as
        /// in "path|option".
        /// </summary>
        protected string RunOptions {
            get {
                System.Text.StringBuilder sb = new System.Text.StringBuilder(File);
                if(Args.IsTargetFrameworkVersionOptionExists) {
                    sb.Append("|");
                    sb.Append(Args.TargetFrameworkVersionOption);
                }
                return sb.ToString();
            }
        }
        public class OriginalFoldersInfo {
            protected OriginalFoldersInfo(string rootFolder, string projectFolder, bool checkRoot) {
                RootFolder = rootFolder;
                ProjectFolder = projectFolder;
                CheckRoot = checkRoot;
            }
            public static OriginalFoldersInfo Save(ExtensionSettings settings, bool checkRoot) {
                return new OriginalFoldersInfo(settings.RootFolder, settings.TargetFolder, checkRoot);
            }
            /// <summary>
            /// The project folder is checked before the root, and the root is checked only when
            /// CheckRoot is set.
            /// </summary>
            public void DeleteUnusedFolders() {
                FileHelper.DeleteFolderIfEmpty(ProjectFolder);
                if(CheckRoot)
                    FileHelper.DeleteFolderIfEmpty(RootFolder);
            }
            public string RootFolder { get; private set; }
            public string ProjectFolder { get; private set; }
            public bool CheckRoot { get; private set; }
        }
    }
}
