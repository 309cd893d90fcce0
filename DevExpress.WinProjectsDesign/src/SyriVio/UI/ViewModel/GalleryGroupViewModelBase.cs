/*
 * Builds and filters the template items shown for one gallery category. Items load lazily on the
 * first read of Items. DoFilter and SetTagFilter rebuild them and raise a change notification for
 * Items. Each sorted template from the category passes through AcceptItem, which combines the
 * Visual Studio version, language, usage mode and platform checks with an optional tag-prefix
 * filter. Subclasses supply the category, caption and filter flags through the abstract members.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using DevExpress.Projects.SyriVio;
using DevExpress.Win.Projects.Design.SyriVio.Helpers;

namespace DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel {
	[CLSCompliant(false)]
	public abstract class GalleryGroupViewModelBase : SyriVioViewModelBase {
		private IExtensionEnvironment environment;
		private ObservableCollection<GalleryItem> items;
		private string tagFilter;
		public GalleryGroupViewModelBase(IExtensionEnvironment environment) {
			this.environment = environment;
			// This runs from the base constructor, so an override runs before the subclass
			// constructor body; in GalleryGroupViewModel, categoryInfo is still null at that
			// point.
			SubscribeEvents();
		}
		protected virtual void SubscribeEvents() { }
		public ObservableCollection<GalleryItem> Items {
			get {
				if(items == null) {
					items = LoadItems();
				}
				return items;
			}
		}
		public void DoFilter(PlatformInfo platform) {
			// Replaces the collection instead of editing it, so bound views see the new list only
			// through the Items notification.
			items = LoadItems(platform);
			OnPropertyChanged("Items");
		}
		protected virtual ObservableCollection<GalleryItem> LoadItems() { return LoadItems(ItemRepository.AllPlatforms); }
		protected virtual ObservableCollection<GalleryItem> LoadItems(PlatformInfo platform) {
			ObservableCollection<GalleryItem> result = new ObservableCollection<GalleryItem>();
			TemplateCollection templates = CategoryInfo.GetTemplates(Environment.Settings.TemplateType); 
			templates.Sort();
			foreach(TemplateInfo template in templates) {
				if(AcceptItem(template, platform)) {
					result.Add(new GalleryItem(new GalleryItemViewModel(this, template)));
				}
			}
			return result;
		}
		public abstract bool IsMergedCategory { get; }
		public abstract bool ShouldUseFilter { get; }
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#")]
		protected virtual bool AcceptItem(TemplateInfo template, PlatformInfo platform) {
			if (!AcceptItemCore(template, platform))
				return false;
			// The tag filter applies only after the core checks pass. A template matches when any
			// of its tags starts with the filter, ignoring case: for example, filter "gr" matches
			// tag "Grid".
			return string.IsNullOrEmpty(tagFilter) || CheckTagFilter(template, tagFilter);
		}
		protected bool CheckTagFilter(TemplateInfo template, string tagFilter) {
			return Array.Exists(template.GetTags(), tag => tag.StartsWith(tagFilter, StringComparison.OrdinalIgnoreCase));
		}
		protected virtual bool AcceptItemCore(TemplateInfo template, PlatformInfo platform) {
			if(!AcceptVisualStudioVersion(template))
				return false;
			if(!AcceptLanguage(template))
				return false;
			if(Environment.Settings.UsageMode == GalleryUsageMode.Application && template.IsWebTemplate )
				return false;
			if (Environment.Settings.UsageMode == GalleryUsageMode.WebSite && !template.IsWebTemplate)
				return false;
			// For the all-platforms entry, GalleryUtils.ShouldAddItem decides regardless of the
			// template's own platform; otherwise the template's platform must equal the requested
			// one.
			return platform.Equals(ItemRepository.AllPlatforms) ? GalleryUtils.ShouldAddItem(Environment, platform) : platform.Equals(template.Platform);
		}
		protected bool AcceptVisualStudioVersion(TemplateInfo template) {
			// A template with no disable flags is accepted everywhere; otherwise it is rejected
			// when one of its flagged versions matches the running Visual Studio, checked one
			// version at a time.
			if(template.DisableVisualStudioFlags == VisualStudioFlags.None)
				return true;
			if(((template.DisableVisualStudioFlags & VisualStudioFlags.VS2010) > 0) && DTEUtils.IsVS2010(Environment.Dte))
				return false;
			if(((template.DisableVisualStudioFlags & VisualStudioFlags.VS2012) > 0) && DTEUtils.IsVS2012(Environment.Dte))
				return false;
			if(((template.DisableVisualStudioFlags & VisualStudioFlags.VS2013) > 0) && DTEUtils.IsVS2013(Environment.Dte))
				return false;
			if(((template.DisableVisualStudioFlags & VisualStudioFlags.VS2015) > 0) && DTEUtils.IsVS2015(Environment.Dte))
				return false;
			if(((template.DisableVisualStudioFlags & VisualStudioFlags.VS2017) > 0) && DTEUtils.IsVS2017(Environment.Dte))
				return false;
			return true;
		}
		protected bool AcceptLanguage(TemplateInfo template) {
			if(template.DisableLanguageFlags == LanguageFlags.None)
				return true;
			TemplateLanguage? language = GetLanguage(environment);
			// When the current language cannot be determined, the template is accepted rather than
			// hidden.
			if(!language.HasValue)
				return true;
			if(((template.DisableLanguageFlags & LanguageFlags.CSharp) > 0) && language == TemplateLanguage.CSharp)
				return false;
			if(((template.DisableLanguageFlags & LanguageFlags.VisualBasic) > 0) && language == TemplateLanguage.VisualBasic)
				return false;
		  return true;
		}
		internal static TemplateLanguage? GetLanguage(IExtensionEnvironment environment) {
			TemplateLanguage? result = null;
			// Any exception from reading CurrentLanguage is swallowed and reported as null, which
			// AcceptLanguage treats as an unknown language.
			try {
				result = environment.CurrentLanguage;
			}
			catch(Exception) { }
			return result;
		}
		public string GroupCaption { get { 
			string result = GetGroupCaptionCore();
			return GroupCaptionUpperCase ? result.ToUpperInvariant() : result;
		} }
		public abstract string GetGroupCaptionCore();
		public abstract bool GroupCaptionUpperCase { get; }
		public void ResetSelection() {
			foreach(var item in Items) {
				item.ViewModel.ResetSelection();
			}
		}
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		public bool Accept(PlatformInfo platform) {
			// Group-level check used by GalleryViewModel: the all-platforms entry accepts every
			// group; otherwise the category's platform must match.
			if(platform.Equals(ItemRepository.AllPlatforms))
				return true;
			return CategoryInfo.Platform.Equals(platform);
		}
		public abstract CategoryInfo CategoryInfo { get; }
		public GalleryItem GetDefaultItem(CategoryInfo category) {
			TemplateInfo template = category.GetDefaultTemplate(Environment.Settings.TemplateType, Environment.Settings.UsageMode == GalleryUsageMode.WebSite);
			// Matches by reference, so the default template must be the same TemplateInfo instance
			// the item was built from; returns null if the currently filtered Items lack it.
			return System.Linq.Enumerable.FirstOrDefault(Items, item => object.ReferenceEquals(item.GetTemplate(), template));
		}
		public void SetTagFilter(PlatformInfo platform, string filter) {
			tagFilter = PrepareFilter(filter);
			DoFilter(platform);
		}
		protected string PrepareFilter(string filter) {
			return string.IsNullOrEmpty(filter) ? filter : filter.Trim();
		}
		public IExtensionEnvironment Environment { get { return environment; } }
	}
}
