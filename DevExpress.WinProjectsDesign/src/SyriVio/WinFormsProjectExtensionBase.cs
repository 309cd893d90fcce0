/*
 * Abstract base for WinForms gallery project extensions. Initialize stores the gallery arguments,
 * which Language, AddNewItem and RenameItem read later, so those helpers work only after
 * Initialize. Customization, DoWork and PreProcessTemplate are implemented explicitly and reach
 * subclasses through CreateControlCore and protected virtual hooks. Item names get a .cs or .vb
 * extension according to the project language.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.SyriVio.Extensions;
using EnvDTE;
using Microsoft.VisualStudio.TemplateWizard;
using DevExpress.Projects.SyriVio;
using DevExpress.Win.Projects.Design.SyriVio.DTE;

namespace DevExpress.Win.Projects.Design.SyriVio
{
	[CLSCompliant(false)]
	public abstract class WinFormsProjectExtensionBase : IGalleryProjectExtension
	{
        UIElement control;
        DXGalleryExtensionArgs args;

        public WinFormsProjectExtensionBase()
        {
			control = null;
        }
		UIElement IGalleryExtension.CreateCustomizationControl() {
			// Keeps the created control so that subclasses can reach it through Control.
			return control = CreateControlCore();
		}
		public virtual void ProjectItemAdded(object projectItem) { }
        public virtual IEnumerable<string> GetUsings(GalleryExtensionArgs args) { return null; }
        public virtual IEnumerable<string> GetXmlns(GalleryExtensionArgs args) { return null; }
        public void InitOptionsPanel(IOptionsPanel panelOptions) { }

        public virtual void Initialize(GalleryExtensionArgs args, string lang) {
            // Throws InvalidCastException if the gallery passes arguments of any other type.
            this.args = (DXGalleryExtensionArgs)args;
		}
        public abstract void AddItem(IGalleryContext context);
        /// <summary>
        /// Returns an empty string for every parameter by default; subclasses override this to
        /// supply values.
        /// </summary>
        public virtual string InitializeParam(GalleryExtensionArgs args, string key, string value) { return string.Empty; }
        public virtual int? OptionsAreaWidth {
            get { return null; }
        }
        protected UIElement Control {
            get { return control; }
        }
        protected TemplateLanguage Language {
            get { return args.Language; }
        }
        protected void AddNewItem(string templateId, string itemName) {
            // Runs ItemHelper with run kind AsNewItem, an empty dictionary and an empty custom
            // parameter array, using the DTE from the stored arguments.
            new ItemHelper((EnvDTE.DTE)args.DTE, new ItemOptions(templateId, CheckItemName(itemName), new WizardArgsInfo(args.DTE, new Dictionary<string, string>(), WizardRunKind.AsNewItem, new object[0]))).AddItem();
        }
        protected void RenameItem(ProjectItem item, string itemName) {
            DTEUtils.RenameItem(item, CheckItemName(itemName));
        }
        string CheckItemName(string itemName) {
            // Example: MainView becomes MainView.cs in a C# project and MainView.vb otherwise.
            return itemName + (args.IsLanguageCSharp ? ".cs" : ".vb");
        }
        void IGalleryProjectExtension.DoWork(object dte, object solution, string projectName) {
            DoWork(dte, solution, projectName);
        }
        void IGalleryProjectExtension.PreProcessTemplate(string dir) {
            PreProcessTemplate(dir);
        }
        protected virtual void DoWork(object dte, object solution, string projectName) {}
        protected virtual void PreProcessTemplate(string dir) { }
        public abstract UIElement CreateControlCore();
    }
}
