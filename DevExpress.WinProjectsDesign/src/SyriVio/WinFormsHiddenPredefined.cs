/*
 * Gallery extensions whose customization control is a WinFormsHiddenPredefinedControl, shown with
 * or without its text. Their main work is InitializeParam, which supplies a class name for
 * template parameters. For a new item this is the template placeholder. When the template replaces
 * an existing item, it is the class name of the project item taken from the gallery's startup
 * context, read from the designer if VSDomUtils can and otherwise from the file name.
 * WinFormsHiddenPredefinedWithoutText changes only the flag passed when the control is created.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.SyriVio.Extensions;
using DevExpress.Projects.SyriVio;
using DevExpress.Utils.Design;
using EnvDTE;
using System.Text;

namespace DevExpress.Win.Projects.Design.SyriVio {
    [CLSCompliant(false)]
    public class WinFormsHiddenPredefined : IGalleryExtension {
        WinFormsHiddenPredefinedControl extensionControl;
        public WinFormsHiddenPredefined()
            : base() {
        }
        public UIElement CreateCustomizationControl() {
            CreateHiddenPredefined(true);
            return extensionControl;
        }
        /// <summary>
        /// Virtual so that a subclass can change how the control is built;
        /// WinFormsHiddenPredefinedWithoutText uses this to force showText to false.
        /// </summary>
        protected virtual void CreateHiddenPredefined(bool showText) {
            extensionControl = new WinFormsHiddenPredefinedControl(showText);
        }
        public IEnumerable<string> GetUsings(GalleryExtensionArgs args) {
            return null;
        }
        public IEnumerable<string> GetXmlns(GalleryExtensionArgs args) {
            return null;
        }
        public void InitOptionsPanel(IOptionsPanel panelOptions) {
            // Pushes the options panel 400 units to the right, leaving its left side clear.
            panelOptions.SetPanelMargin(new Thickness(400, 0, 0, 0));
        }
        public void Initialize(GalleryExtensionArgs args, string lang) {
        }
        public string InitializeParam(GalleryExtensionArgs args, string key, string value) {
            // Every key gets the same answer from GetClassName; the key and the incoming value are
            // ignored.
            return GetClassName(args);
        }
        public int? OptionsAreaWidth {
            get { return null; }
        }
        public void ProjectItemAdded(object projectItem) {
        }
        public void DoWork(object dte, object solution, string projectName) {
        }
        public void AddItem(IGalleryContext context) {
        }
        protected string GetClassName(GalleryExtensionArgs args) {
            // For a new item the placeholder is returned as is, for the template engine to
            // substitute with the item's name.
            if (!((TemplateInfo)args.Template).ReplaceExistingItem)
                return "$safeitemrootname$";
            // Replacing needs the existing item, so a missing startup context or item is an error
            // rather than a fallback.
            GalleryStartupContext ctx = DXGalleryServiceProvider.Service.GetStartupContext();
            if (ctx == null)
                throw new InvalidOperationException("StartupContext");
            if (ctx.Item == null)
                throw new InvalidOperationException("StartupContext.Item");
            ProjectItem item = (ProjectItem)ctx.Item;
            string designerClassName = GetDesignerClassName(item);
            if (string.IsNullOrEmpty(designerClassName))
                designerClassName = ExtractClassNameFromProjectItem(item);
            return designerClassName;
        }
        static string GetDesignerClassName(ProjectItem item) {
            string designerClassName = string.Empty;
            try {
                // Failures from VSDomUtils become an empty string, which sends GetClassName to the
                // file-name fallback.
                designerClassName = VSDomUtils.GetDesignerClassName(item);
            } catch {
            }
            return designerClassName;
        }
        static string ExtractClassNameFromProjectItem(ProjectItem item) {
            // Example: Form1.cs becomes Form1. Every occurrence is removed, not only a trailing
            // one, so My.csFile.cs becomes MyFile.
            StringBuilder str = new StringBuilder(item.Name);
            str.Replace(".cs", string.Empty);
            str.Replace(".vb", string.Empty);
            return str.ToString();
        }
    }
    [CLSCompliant(false)]
    public class WinFormsHiddenPredefinedWithoutText : WinFormsHiddenPredefined {
        /// <summary>
        /// Ignores the argument and always asks the base class for a control with its text cleared.
        /// </summary>
        protected override void CreateHiddenPredefined(bool showText) {
            base.CreateHiddenPredefined(false);
        }
    }
}
