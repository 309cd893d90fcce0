/*
 * Base for DTE template generators: it extracts a gallery template to disk and runs the subclass's
 * DeferredGenerateTemplate either at once or through DeferredCallbackHelper. Generate records the
 * language, template info and extended field value. GenerateTemplate extracts the files and fills
 * File, Dir and ProjectFile, which subclasses read during generation. DoGenerateTemplate wraps the
 * work with start and finish hooks, reports exceptions to the IDE status bar instead of
 * rethrowing, and then raises Completed.
 */
using System;
using System.IO;
using EnvDTE80;
using EnvDTE;
using System.Windows.Interop;

namespace DevExpress.Win.Projects.Design.SyriVio.DTE {
	using System.Xml.Linq;
	using System.Linq;
	using DevExpress.SyriVio.Extensions;
	using DevExpress.Projects.SyriVio;
	using DevExpress.Win.Projects.Design.SyriVio.VS;
	using DevExpress.Utils.Design;
	using System.Collections.Generic;
	using DevExpress.Win.Projects.Design.Helpers;
	using EnvDTE;
	using Microsoft.VisualStudio.TemplateWizard;
	using DevExpress.Utils.About;

	[System.CLSCompliant(false)]
	public abstract class DteTemplateGeneratorBase : IDTETemplateGenerator {
		TemplateLanguage languageCore;
		TemplateInfo templateInfo;
		IExtensionEnvironment environment;
		DeferredCallbackHelper deferredCallbackHelper;
		IGalleryContext parentContext;
		string extendedFieldValue;
		public abstract void DeferredGenerateTemplate(string name);
		public DteTemplateGeneratorBase(IExtensionEnvironment environment)
			: this(environment, null) {
		}
		public DteTemplateGeneratorBase(IExtensionEnvironment environment, IGalleryContext parentContext) {
			this.environment = environment;
			this.parentContext = parentContext;
			// File, Dir and ProjectFile stay empty until GenerateTemplate extracts a template.
			File = Dir = ProjectFile = string.Empty;
			this.deferredCallbackHelper = new DeferredCallbackHelper();
		}
		#region IDTETemplateGenerator implementation
		public void Generate(string name, string extendedFieldValue, TemplateLanguage language, TemplateInfo templateInfo) {
			this.extendedFieldValue = extendedFieldValue;
			this.languageCore = language;
			this.templateInfo = templateInfo;
			TemplateData templateData = templateInfo.GetData(language);
			GenerateTemplate(name, templateData);
		}
		public virtual void GenerateTemplate(string name, TemplateData templateData) {
			string directory, file, projectFile;
			TemplateExtractor.ExtractTemplate(templateData, out directory, out file, out projectFile);
			this.File = file;
			this.Dir = directory;
			this.ProjectFile = projectFile;
			// PrepareGenerating runs synchronously before any deferral, with File, Dir and
			// ProjectFile already set.
			PrepareGenerating(name);
			if(ShouldUseAsyncGeneration)
				DeferredCallbackHelper.Call(name, DoGenerateTemplate);
			else DoGenerateTemplate(name);
		}
		internal TemplateInfo Template { get { return this.templateInfo; } }
		#endregion
		#region #AsyncGeneration
		protected virtual bool ShouldUseAsyncGeneration { get { return true; } }
		protected void DoGenerateTemplate(string templateName) {
			// Called outside the try, so an exception here skips both OnFinishedGeneration and
			// Completed.
			OnStartGeneration();
			try {
				DeferredGenerateTemplate(templateName);
			} catch(Exception e) {
				// Exceptions from generation are shown as "DevExpress Template Gallery Failed:
				// <message>" in the status bar, not propagated.
				DTEUtils.UpdateStatusBar(Environment.Dte, GetErrMessage(e));
			} finally {
				OnFinishedGeneration();
			}
			// Raised after the finally block, so subscribers see the end of both successful and
			// failed generations.
			RaiseCompleted(EventArgs.Empty);
		}
		protected string GetErrMessage(Exception e) {
			return string.Format("DevExpress Template Gallery Failed: {0}", e.Message);
		}
		protected virtual void RaiseCompleted(EventArgs e) {
			if(Completed != null)
				Completed(this, e);
		}
		public event EventHandler Completed;
		protected virtual void OnStartGeneration() {
			// Records a TemplateGenerated action with the template's platform code and name at the
			// start of each generation.
			UAlgo.Default.DoEvent((byte)ActionClassID.TemplateGenerated, TemplateInfo.Platform.UAlgoPlatformCode, TemplateInfo.Name);
		}
		protected virtual void OnFinishedGeneration() { }
		#endregion
		public virtual void PrepareGenerating(string name) { }
		protected VsTemplateFileInfo PreprocessVsTemplate() {
			return VsTemplateContentUtil.Process(File);
		}
		protected void UpdateCustomParametersIfExist(string itemName, string file, IGalleryExtension extensionObj) {
			if(!TemplateInfo.ExtensionSupports) return;
			XDocument doc = XDocument.Load(file, LoadOptions.PreserveWhitespace);
			XNamespace ns = doc.Root.GetDefaultNamespace();
			IEnumerable<XElement> customParamsElements = doc.Root.Descendants(ns + "CustomParameters").Select(node => node);
			// Runs only when the template holds exactly one CustomParameters element; zero or
			// several leave the file untouched.
			if(customParamsElements.Count() != 1) return;
			TemplateInfo.EnsureExtensionType();
			IGalleryExtension extensionObjectCore = (IGalleryExtension)TemplateInfo.ExtensionObj;
			GalleryExtensionArgs args = new GalleryExtensionArgs(Environment.Dte, itemName, Template, ParentContext, extensionObj);
			// Each child element gets its own handler built from the extraction folder and
			// language. The elements belong to doc, so changes the handlers make are written out
			// by the Save below.
			foreach(var element in customParamsElements.Elements()) {
				CustomParamHandlerBase handler = CustomParamHandlerBase.Create(Dir, element, Language);
				handler.Process(extensionObjectCore, args);
			}
			// Writes back to the same template file, keeping original whitespace, before white
			// space in the extracted folder is adjusted for the processed elements.
			doc.Save(file);
			ExtensionUtils.OptimizeWhiteSpaces(Dir, customParamsElements.Elements());
		}
		protected string File { get; set; }
		protected string Dir { get; set; }
		protected string ProjectFile { get; set; }
		protected DeferredCallbackHelper DeferredCallbackHelper { get { return this.deferredCallbackHelper; } }
		/// <summary>
		/// Returns the same object as Template, which is exposed for internal use.
		/// </summary>
		protected TemplateInfo TemplateInfo { get { return this.templateInfo; } }
		protected internal IExtensionEnvironment Environment { get { return this.environment; } }
		protected EnvDTE.Solution BaseSolution {
			get {
				return ((EnvDTE._DTE)Environment.Dte).Solution;
			}
		}
		protected ExtensionSettings ExtensionSettings {
			get { return Environment.Settings; }
		}
		protected WizardArgsInfo Args {
			get { return Environment.WizardArgsInfo; }
		}
		protected internal TemplateLanguage Language { get { return this.languageCore; } }
		protected internal IGalleryContext ParentContext { get { return this.parentContext; } }
		protected internal string ExtendedFieldValue { get { return this.extendedFieldValue; } }
	}
}
