/*
 * Gallery extension that adds a form item whose template is picked from the UI type and view type
 * chosen in a WPF customization control. CreateCustomizationControl builds that control and keeps
 * it. AddItem later cancels the gallery's default add and adds the template that
 * PredefinedHiddenHelper names from the two selections, under the gallery's item name. DoWork
 * forwards to a virtual hook for subclasses, and the other members are empty or return null.
 */
using DevExpress.SyriVio.Extensions;
using DevExpress.Projects.SyriVio;
using DevExpress.Win.Projects.Design.SyriVio.DTE;
using DevExpress.Win.Projects.Design.SyriVio.Helpers;
using DevExpress.DalratraEditors;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Win.Projects.Design.SyriVio {
    [CLSCompliant(false)]
    public class WinFormsFormLayoutExtension : IGalleryProjectExtension {
        private WinFormsFormLayoutExtensionControl extensionControl;

        public WinFormsFormLayoutExtension() {
        }
        public void AddItem(IGalleryContext context) {
            // Assumes the context is a GalleryContextObj; CancelDefault keeps the default template
            // from being added, so only the chosen template is added.
            GalleryContextObj obj = context as GalleryContextObj;
            obj.CancelDefault();
            string templateId = GetTemplateId();
            context.AddItem(context.RootFolder, templateId, obj.ItemName);
        }
        protected string GetTemplateId() {
            // CreateCustomizationControl must have run first, because this reads the selections
            // from the control it created.
            return PredefinedHiddenHelper.GetStrongName(ControlType.Form, extensionControl.SelectedUIType, extensionControl.SelectedViewType);
        }
        public UIElement CreateCustomizationControl() {
            extensionControl = new WinFormsFormLayoutExtensionControl();
            return extensionControl;
        }
        public IEnumerable<string> GetUsings(GalleryExtensionArgs args) {
            return null;
        }
        public IEnumerable<string> GetXmlns(GalleryExtensionArgs args) {
            return null;
        }
        public void InitOptionsPanel(IOptionsPanel panelOptions) {
        }
        public virtual void Initialize(GalleryExtensionArgs args, string lang) {
        }
        public string InitializeParam(GalleryExtensionArgs args, string key, string value) {
            return string.Empty;
        }
        public int? OptionsAreaWidth {
            get { return null; }
        }
        public void ProjectItemAdded(object projectItem) {
        }
        /// <summary>
        /// Explicit implementation that forwards to the protected virtual DoWork, so derived
        /// classes can supply the work.
        /// </summary>
        void IGalleryProjectExtension.DoWork(object dte, object solution, string projectName) {
            DoWork(dte, solution, projectName);
        }
        protected virtual void DoWork(object dte, object solution, string projectName) {
        }
        public void PreProcessTemplate(string dir) {
        }

    }
}
