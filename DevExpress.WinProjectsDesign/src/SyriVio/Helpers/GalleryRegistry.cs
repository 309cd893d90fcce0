/*
 * Lazily creates one shared registry and caches in it a list of gallery group view models, one per
 * category in the environment's data model. GetGroups builds that list on its first call and
 * returns the same list on later calls. GetItem searches the cached groups for an item, and
 * Destroy drops the list so that the next GetGroups rebuilds it.
 */
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Win.Projects.Design.SyriVio.UI;
using DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel;
using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio.Helpers {
    class GalleryRegistry {
        ObservableCollection<GalleryGroupViewModelBase> groups;
        static GalleryRegistry registry;

        protected GalleryRegistry() {
            this.groups = null;
        }
        private static GalleryRegistry Registry {
            get {
                if (registry == null)
                    registry = new GalleryRegistry();
                return registry;
            }
        }

        /// <summary>
        /// Groups are searched in list order, and the first item whose template info equals the
        /// given template is returned, or null if none matches; this may trigger the first load of
        /// the groups.
        /// </summary>
        public static GalleryItem GetItem(IExtensionEnvironment env, TemplateInfo template) {
            foreach (GalleryGroupViewModelBase group in GetGroups(env)) {
                var items = group.Items;
                var item = items.FirstOrDefault((x) => x.ViewModel.TemplateInfo.Equals(template));
                if (item != null)
                    return item;
            }
            return null;
        }

        public static ObservableCollection<GalleryGroupViewModelBase> GetGroups(IExtensionEnvironment env) {
            // The env argument is used only while no list is cached; once the list exists, it is
            // returned whatever env is passed.
            if (Registry.groups == null)
                Registry.groups = Registry.LoadGroups(env);
            return Registry.groups;
        }
        public static void Destroy() {
            if (registry == null || registry.groups == null)
                return;
            // The registry instance itself is kept; only its list is cleared, so the next
            // GetGroups rebuilds it from the env given then.
            registry.groups = null;
        }

        protected ObservableCollection<GalleryGroupViewModelBase> LoadGroups(IExtensionEnvironment env) {
            var list = new ObservableCollection<GalleryGroupViewModelBase>();
            foreach (CategoryInfo item in env.DataModel.AllCategories) {
                GalleryGroupViewModel viewModel = new GalleryGroupViewModel(env, item);
                // A category whose view model has no items is left out, so the list never holds an
                // empty group.
                if (viewModel.Items.Count > 0)
                    list.Add(viewModel);
            }
            return list;
        }
    }
}
