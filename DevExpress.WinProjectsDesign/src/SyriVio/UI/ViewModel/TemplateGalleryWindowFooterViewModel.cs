/*
 * Supplies the footer button's text and enabled state from the top window's current template and
 * the environment's template type. Both properties are computed on every read, so UpdateBindings
 * must be called to refresh the bound view.
 */
using System;
using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel {
	[CLSCompliant(false)]
	public class TemplateGalleryWindowFooterViewModel : ViewModelBase {
		private string text;
		private ITopWindow topWindow;
		private IExtensionEnvironment environment;
		public TemplateGalleryWindowFooterViewModel(ITopWindow topWindow, IExtensionEnvironment environment) {
			this.topWindow = topWindow;
			this.environment = environment;
			text = GetText();
		}
		public string Text { get { return GetText(); } }
		public bool IsEnabled {
			get { return topWindow.AllowGenerate; }
		}
		public void UpdateBindings() {
			OnPropertyChanged("Text");
			OnPropertyChanged("IsEnabled");
		}
		protected virtual string GetText() {
			ITemplateInfoProvider provider = topWindow.TemplateProvider;
			if(provider != null) {
				TemplateInfo info = provider.TemplateInfo;
				if(info != null) {
					// Wizard templates take precedence over templates that replace an existing
					// item; with no template, the label depends only on the template type.
					if(info.IsWizard) return "Run Wizard";
					if(info.ReplaceExistingItem) return "Apply";
				}
			}
			if(environment.Settings.TemplateType == TemplateType.Project)
				return "Create Project";
			return "Add Item";
		}
	}
}
