/*
 * Holds the gallery's groups and its selected item. Groups come from GalleryRegistry, keeping only
 * those whose category platform is available, and are then narrowed by platform. DoFilter rebuilds
 * the groups and refilters the items of every registered group. Tag filtering and selection reset
 * go to all registered groups, not only the visible ones.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DevExpress.Projects.SyriVio;
using DevExpress.Win.Projects.Design.SyriVio.Helpers;

namespace DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel {
	[CLSCompliant(false)]
	public class GalleryViewModel : SyriVioViewModelBase {
		private IExtensionEnvironment environment;
		private GalleryItem selectedItem;
		private ObservableCollection<GalleryGroup> groups;
		public GalleryViewModel(IExtensionEnvironment environment) {
			this.environment = environment;
		}
		public GalleryItem SelectedItem {
			get {
				return selectedItem;
			}
			set {
				// The equality check runs only when a selection exists, so assigning null over
				// null still raises a notification.
				if(SelectedItem != null && SelectedItem.Equals(value)) return;
				selectedItem = value;
				OnPropertyChanged("SelectedItem");
			}
		}
		public ObservableCollection<GalleryGroup> Groups {
			get {
				if(groups == null) {
					groups = LoadGroups();
				}
				return groups;
			}
		}
		protected virtual ObservableCollection<GalleryGroup> LoadGroups() { return LoadGroups(ItemRepository.AllPlatforms); }
		protected virtual ObservableCollection<GalleryGroup> LoadGroups(PlatformInfo platform) {
			ObservableCollection<GalleryGroup> result = new ObservableCollection<GalleryGroup>();
			foreach(GalleryGroup item in GetAvailableGroups()) {
				if(AcceptGroup(item, platform))
					result.Add(item);
			}
			return result;
		}
		protected virtual bool AcceptGroup(GalleryGroup group, PlatformInfo platform) {
			return group.ViewModel.Accept(platform);
		}
		protected virtual IEnumerable<GalleryGroup> GetAvailableGroups() {
			foreach(GalleryGroupViewModelBase groupViewModel in GalleryRegistry.GetGroups(Environment)) {
				if(GalleryUtils.IsPlatformAvailable(Environment, groupViewModel.CategoryInfo.Platform)) {
					// Creates a new GalleryGroup wrapper on each enumeration around the view model
					// taken from the registry.
					yield return new GalleryGroup(groupViewModel);
				}
			}
		}
		public void DoFilter(PlatformInfo platform) {
			groups = LoadGroups(platform);
			// Groups are rebuilt, then the items of every registered group are refiltered, and
			// Groups is announced only after both steps.
			ForEachGroup(groupVM => groupVM.DoFilter(platform));
			OnPropertyChanged("Groups");
			// For a concrete platform, the first visible group's default item is selected; with
			// all platforms, the current selection is kept.
			if(!platform.Equals(ItemRepository.AllPlatforms)) {
				GalleryGroup group = Groups.FirstOrDefault();
				if(group != null) {
					GalleryItem item = group.GetDefaultItem(group.ViewModel.CategoryInfo);
					if(item != null) {
						SelectedItem = item;
					}
				}
			}
		}
		public void ResetSelection() {
			foreach(var groupViewModel in GalleryRegistry.GetGroups(Environment)) {
				groupViewModel.ResetSelection();
			}
		}
		public void SetTagFilter(PlatformInfo platform, string filter) {
			ForEachGroup(groupVM => groupVM.SetTagFilter(platform, filter));
		}
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		public void SelectTemplate(TemplateInfo template) {
			GalleryItem item = GalleryRegistry.GetItem(Environment, template);
			// A template with no matching registry item leaves the selection unchanged.
			if(item != null) {
				SelectedItem = item;
			}
		}
		protected void ForEachGroup(Action<GalleryGroupViewModelBase> handler) {
			foreach(var groupVM in GalleryRegistry.GetGroups(Environment)) {
				handler(groupVM);
			}
		}
		public IExtensionEnvironment Environment { get { return environment; } }
	}
}
