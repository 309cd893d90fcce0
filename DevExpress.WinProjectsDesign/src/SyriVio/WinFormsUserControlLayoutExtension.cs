/*
 * Gallery extension that adds a user control item chosen by the UI type and view type selected in
 * a WinFormsUserControlLayoutExtensionControl. AddItem cancels the gallery's default add and adds
 * the template that PredefinedHiddenHelper names from the user control type and both selections,
 * under the gallery's item name. The remaining members return null or empty values, and DoWork
 * shows a message box.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.SyriVio.Extensions;
using DevExpress.Projects.SyriVio;
using DevExpress.Win.Projects.Design.SyriVio.DTE;
using DevExpress.Win.Projects.Design.SyriVio.Helpers;
using DevExpress.DalratraEditors;
using EnvDTE;
using Microsoft.VisualStudio.TemplateWizard;

namespace DevExpress.Win.Projects.Design.SyriVio {
    [CLSCompliant(false)]
    public class WinFormsUserControlLayoutExtension : IGalleryProjectExtension {
        WinFormsUserControlLayoutExtensionControl extensionControl;
        public WinFormsUserControlLayoutExtension() {
        }

        public void AddItem(IGalleryContext context) {
            GalleryContextObj obj = context as GalleryContextObj;
            // Assumes the context is a GalleryContextObj; cancelling the default means only the
            // chosen template is added.
            obj.CancelDefault();
            // Reads the control built by CreateCustomizationControl, so that method must have been
            // called first.
            string templateId = PredefinedHiddenHelper.GetStrongName(ControlType.UserControl, this.extensionControl.SelectedUIType, this.extensionControl.SelectedViewType);
            context.AddItem(context.RootFolder, templateId, obj.ItemName);
        }

        public UIElement CreateCustomizationControl() {
            extensionControl = new WinFormsUserControlLayoutExtensionControl();
            return extensionControl;
        }
        public System.Collections.Generic.IEnumerable<string> GetUsings(GalleryExtensionArgs args) {
            return null;
        }
        public System.Collections.Generic.IEnumerable<string> GetXmlns(GalleryExtensionArgs args) {
            return null;
        }
        public void InitOptionsPanel(IOptionsPanel panelOptions) {
        }
        public void Initialize(GalleryExtensionArgs args, string lang) {
        }
        public string InitializeParam(GalleryExtensionArgs args, string key, string value) {
            return string.Empty;
        }
        public int? OptionsAreaWidth {
            get { return null; }
        }
        public void ProjectItemAdded(object projectItem) {
        }

        public void DoWork(object dte, object solution, string projectName) {
            DalratraMessageBox.Show("DoWork");
        }

        public void PreProcessTemplate(string dir) {
        }
    }
}
