/*
 * Form layout extension that, in DoWork, adds the form template chosen in the customization
 * control to the project as Form1.cs or Form1.vb. The language is read from the arguments stored
 * in Initialize.
 */
using DevExpress.SyriVio.Extensions;
using DevExpress.Projects.SyriVio;
using DevExpress.Win.Projects.Design.SyriVio.DTE;
using EnvDTE;
using Microsoft.VisualStudio.TemplateWizard;
using DevExpress.Win.Projects.Design.SyriVio.Helpers;
using System;
using System.Collections.Generic;

namespace DevExpress.Win.Projects.Design.SyriVio
{
	[CLSCompliant(false)]
	public class WinFormsUIReadyFormGalleryProjectExtension : WinFormsFormLayoutExtension
	{
		private DXGalleryExtensionArgs args;
		public WinFormsUIReadyFormGalleryProjectExtension()
		{
			args = null;
		}
		protected override void DoWork(object dteObj, object solution, string projectName) {
			EnvDTE.DTE dte = (EnvDTE.DTE)dteObj;
            // GetTemplateId reads the customization control, so DoWork requires
            // CreateCustomizationControl to have run.
            new ItemHelper(dte, new ItemOptions(GetTemplateId(), GetItemName(), new WizardArgsInfo(dteObj, new Dictionary<string, string>(), WizardRunKind.AsNewItem, new object[0]))).AddItem();
		}
        public override void Initialize(GalleryExtensionArgs args, string lang)
		{
			base.Initialize(args, lang);
			// Kept for GetItemName, which reads the language from it.
			this.args = (DXGalleryExtensionArgs)args;
		}
		string GetItemName() {
			if(args.Language == TemplateLanguage.CSharp)
				return "Form1.cs";
			return "Form1.vb";
		}
	}
}
