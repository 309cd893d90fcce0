/*
 * Adds a project item from an extracted Visual Studio item template into a project folder,
 * optionally letting a gallery extension intervene. DeferredGenerateTemplate picks the target
 * folder and snapshots it with ProjectChangeTracker. It then hands a GalleryContextObj to the
 * template's extension, whose default action is DoAddFromTemplate. If the add is not cancelled, it
 * opens the resulting item and may run the template's wizard by hand. Items reported through
 * OnProjectItemsEventsItemAdded collect in addedItems, which GetTopItem and DoAddFromTemplate read
 * to pick the item to open and to avoid notifying the extension twice.
 */
using System;
using System.IO;
using EnvDTE80;
using EnvDTE;
using System.Reflection;
using System.Collections.Generic;

using DevExpress.Win.Projects.Design.SyriVio.VS;
using DevExpress.Win.Projects.Design.Helpers;
using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio.DTE {
	using DevExpress.Utils.Design;
	using DevExpress.SyriVio.Extensions;
	using System.Xml.Linq;
	using System.Linq;
	using Microsoft.VisualStudio.TemplateWizard;
	using System.Windows;

	[System.CLSCompliant(false)]
	public partial class DteItemTemplateGenerator : DteTemplateGeneratorBase {
		#region members
		IGalleryExtension extensionObj;
		ProjectChangeTracker projectChangeTracker;
		#endregion
		public DteItemTemplateGenerator(IExtensionEnvironment environment)
			: this(environment, null, null) {
		}
		/// <summary>
		/// Items collected by OnProjectItemsEventsItemAdded during one generation; it is never
		/// cleared in the code shown.
		/// </summary>
		List<ProjectItem> addedItems = new List<ProjectItem>();
		public DteItemTemplateGenerator(IExtensionEnvironment environment, IGalleryContext parentContext, IGalleryExtension extensionObj)
			: base(environment, parentContext) {
			this.extensionObj = extensionObj;
			this.projectChangeTracker = new ProjectChangeTracker();
		}
		#region properties
		protected IGalleryExtension ExtensionObj { get { return this.extensionObj; } }
		protected ProjectChangeTracker ProjectChangeTracker { get { return this.projectChangeTracker; } }
		// The folder an extension asked for through IGalleryContext.AddItem; null for the selection.
		internal ProjectItems RootFolder { get; set; }
		#endregion
		#region DeferredGenerateTemplate
		public override void DeferredGenerateTemplate(string itemName) {
			try {
				VsTemplateFileInfo info = PreprocessVsTemplate();
				// An explicit RootFolder takes priority over the relative-namespace,
				// replace-target or IDE-selection lookup in GetSelectedItem.
				ProjectItems item = RootFolder ?? GetSelectedItem();
				// Snapshots the folder before anything is added, so that
				// ProjectChangeTracker.GetNewItem(s) can later diff against it.
				ProjectChangeTracker.Create(item);
				GalleryContextObj context = new GalleryContextObj(this, ParentContext, ExtensionObj, DoAddFromTemplate, item, itemName);
				if(TemplateInfo.ExtensionSupports) {
					TemplateInfo.EnsureExtensionType();
					IGalleryExtension extensionObjectKind = (IGalleryExtension)TemplateInfo.ExtensionObj;
					// The extension may redirect or cancel the add through the context before the
					// default action runs.
					extensionObjectKind.AddItem(context);
					// Custom parameters are applied to the template file after the extension's
					// AddItem, before the template is added to the project.
					UpdateCustomParametersIfExist(itemName, File, ExtensionObj);
				}
				if(!context.Cancel) {
					context.DoDefault(context, itemName);
					if(ShouldOpenItem()) {
						ProjectItem projectItem = GetTopItem(info, item);
						OpenProjectItem(projectItem);
						if(ShouldForceWizardExtension(info))
							CheckWizardExtension(info, projectItem);
					}
				}
			} finally {
				// The extracted template folder is deleted whether the add succeeded, was
				// cancelled or threw.
				FileHelper.DeleteFolder(Dir);
			}
		}
		protected bool ShouldReplaceItem() {
			return StartupContext.ReplaceItem && StartupContext.Item != null;
		}
		protected GalleryStartupContext StartupContext {
			get {
				return (GalleryStartupContext)Environment.StartupContext;
			}
		}
		protected virtual void DoAddFromTemplate(IGalleryContext context, string itemName) {
			ProjectItems projectItems = (ProjectItems)context.RootFolder;
			projectItems.AddFromTemplate(File, itemName);
			// Finds the new item by diffing the folder against the snapshot taken in
			// DeferredGenerateTemplate.
			ProjectItem projectItem = ProjectChangeTracker.GetNewItem(projectItems);
			if(projectItem != null) {
				// If the added-item handler has already recorded items, the extension was notified
				// there; this avoids a second ProjectItemAdded for the same add.
				if(TemplateInfo.ExtensionSupports && addedItems.Count == 0) {
					DoNotifyExtensionObj(projectItem);
				}
				if(ShouldReplaceItem()) {
					DTEUtils.ReplaceItem((ProjectItem)StartupContext.Item, projectItem);
				}
			}
		}
		protected override void OnStartGeneration() {
			base.OnStartGeneration();
			SubscribeProjectItemEvents();
		}
		protected override void OnFinishedGeneration() {
			// Does not call the base implementation; the tracker snapshot is dropped so the next
			// generation starts fresh.
			UnsubscribeProjectItemEvents();
			ProjectChangeTracker.Clear();
		}
		#endregion
		#region WizardExt.
		protected virtual bool ShouldForceWizardExtension(VsTemplateFileInfo templateInfo) {
			return TemplateInfo.ForceWizardExtension && templateInfo.HasWizardExtensions;
		}
		/// <summary>
		/// Runs the template's IWizard by hand: it loads the assembly by name, creates the type,
		/// and calls ProjectItemFinishedGenerating then RunFinished. If the type is not an IWizard,
		/// nothing happens.
		/// </summary>
		protected virtual void CheckWizardExtension(VsTemplateFileInfo templateInfo, ProjectItem projectItem) {
			if(!templateInfo.HasWizardExtensions) return;
			Assembly assembly = Assembly.Load(templateInfo.Assembly);
			object obj = Activator.CreateInstance(assembly.GetType(templateInfo.TypeName));
			IWizard wizard = obj as IWizard;
			if(wizard != null) {
				wizard.ProjectItemFinishedGenerating(projectItem);
				wizard.RunFinished();
			}
		}
		#endregion
		#region ProjectItem Event Handling
		/// <summary>
		/// Resolution order: the sub-folder named by the relative URL namespace if it exists, then
		/// the parent collection of the item being replaced, then the IDE's current selection.
		/// </summary>
		protected ProjectItems GetSelectedItem() {
			WizardArgsInfo args = Environment.WizardArgsInfo;
			if(Environment.WizardArgsInfo.ShouldUseRelativeUrlNamespace) {
				var subItem = ProjectHelper.GetSubItems(Environment.Project.ProjectItems, args.RelativeUrlNamespace);
				if(subItem != null) {
					return subItem;
				}
			}
			if(ShouldReplaceItem()) {
				return ((ProjectItem)StartupContext.Item).Collection;
			}
			return DTEUtils.GetSelectedItem(Environment.Project);
		}
		void OnProjectItemsEventsItemAdded(ProjectItem item) {
			if(item == null)
				return;
			addedItems.Add(item);
			if(TemplateInfo.ExtensionSupports) {
				DoNotifyExtensionObj(item);
			}
		}
		protected virtual void DoNotifyExtensionObj(ProjectItem item) {
			TemplateInfo.EnsureExtensionType();
			((IGalleryExtension)TemplateInfo.ExtensionObj).ProjectItemAdded(item);
			DTEUtils.FormatDocument(item);
		}
		protected ProjectItem GetTopItem(VsTemplateFileInfo templateInfo, ProjectItems folderItems) {
			ProjectItem rootItem = null;
			// Prefers the first added item that has children, such as a file with nested
			// dependents, as the item to open.
			foreach(var item in addedItems) {
				if(item.ProjectItems.Count > 0) {
					rootItem = item;
					break;
				}
			}
			if(rootItem != null) return rootItem;
			if(ShouldForceWizardExtension(templateInfo)) {
				List<ProjectItem> newItems = ProjectChangeTracker.GetNewItems(folderItems);
				// Falls back to the sole new item in the folder only when exactly one appeared;
				// with zero or several, null is returned and OpenProjectItem does nothing.
				if(newItems.Count == 1) return newItems[0];
			}
			return null;
		}
		#endregion
		ProjectItemsEvents ProjectItemEvents {
			get {
				// Yields null when the DTE's Events object is not an Events2.
				EnvDTE80.Events2 events = ((_DTE)Environment.Dte).Events as Events2;
				if(events == null || events.ProjectItemsEvents == null)
					return null;
				return events.ProjectItemsEvents;
			}
		}
		/// <summary>
		/// True when any ProjectItem element in the template has OpenInEditor equal to "true",
		/// ignoring case. The template file is re-read on every call.
		/// </summary>
		public bool ShouldOpenItem() {
			XElement projectTemplate = XElement.Load(File);
			XNamespace ns = projectTemplate.GetDefaultNamespace();
			IEnumerable<XElement> customParamsElements = projectTemplate.Descendants(ns + "ProjectItem").Select(node => node);
			foreach(XElement element in customParamsElements) {
				XAttribute attribute = element.Attribute("OpenInEditor");
				if(attribute != null && string.Equals(attribute.Value, "True", StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}
		/// <summary>
		/// Generation is deferred only when an item will be opened in the editor.
		/// </summary>
		protected override bool ShouldUseAsyncGeneration { get { return ShouldOpenItem(); } }
		#region features
		void OpenProjectItem(ProjectItem item) {
			if(item == null) return;
			// Failures to open or activate the editor window are swallowed, so the add itself
			// still counts as done.
			try {
				var window = item.Open(Constants.vsViewKindPrimary);
				if(window != null)
					window.Activate();
			} catch {
			}
		}
		#endregion
	}
	/// <summary>
	/// Always runs generation immediately, even when the template asks to open an item.
	/// </summary>
	class SynchronousDteItemTemplateGenerator : DteItemTemplateGenerator {
		public SynchronousDteItemTemplateGenerator(IExtensionEnvironment environment, IGalleryContext parentContext, IGalleryExtension extensionObj)
			: base(environment, parentContext, extensionObj) {
		}
		protected override bool ShouldUseAsyncGeneration { get { return false; } }
	}
}
