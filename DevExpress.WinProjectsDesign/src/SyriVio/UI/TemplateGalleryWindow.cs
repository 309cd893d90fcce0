using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Design.UI;
using DevExpress.Projects.SyriVio;
using DevExpress.Win.Projects.Design.SyriVio.Helpers;
using DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel;

namespace DevExpress.Win.Projects.Design.SyriVio.UI {
    /// <summary>
    /// The template gallery: platform and language buttons on top, the template groups on the
    /// left, the chosen template's description and options on the right, and the generate button
    /// below. Generating hands the name and template to the environment's DTE generator and closes.
    /// </summary>
    [CLSCompliant(false)]
    public class TemplateGalleryWindow : DXDesignWindow, ITemplateWizardDialog, ITopWindow, ITemplateInfoProvider {
        readonly IExtensionEnvironment environment;
        readonly INavigationController controller;
        readonly List<IChildElement> children = new List<IChildElement>();
        readonly GalleryViewModel gallery;
        readonly GalleryOptionsControlViewModel options = new GalleryOptionsControlViewModel();
        readonly TemplateGalleryWindowFooterViewModel footer;
        readonly WrapPanel optionsBar = new WrapPanel();
        readonly StackPanel groupsPanel = new StackPanel();
        readonly ContentControl descriptionHost = new ContentControl();
        readonly Button generateButton = new Button { HorizontalAlignment = HorizontalAlignment.Right, MinWidth = 100 };
        ItemDescriptionControl description;

        public TemplateGalleryWindow(IExtensionEnvironment environment, INavigationController controller) {
            this.environment = environment;
            this.controller = controller;
            gallery = new GalleryViewModel(environment);
            footer = new TemplateGalleryWindowFooterViewModel(this, environment);
            Title = "Template Gallery";
            Width = 900;
            Height = 600;
            DockPanel root = new DockPanel();
            DockPanel.SetDock(optionsBar, Dock.Top);
            DockPanel.SetDock(generateButton, Dock.Bottom);
            ScrollViewer groups = new ScrollViewer { Content = groupsPanel, Width = 320 };
            DockPanel.SetDock(groups, Dock.Left);
            root.Children.Add(optionsBar);
            root.Children.Add(generateButton);
            root.Children.Add(groups);
            root.Children.Add(descriptionHost);
            Content = root;
            generateButton.Click += (s, e) => RequestGenerate(generateButton);
            // Gallery setup waits for Loaded. Before that, the option buttons and groups are
            // empty.
            Loaded += (s, e) => InitializeGallery();
            // A copy is iterated, so a child may remove itself in OnClosed without invalidating
            // the enumeration of children.
            Closed += (s, e) => children.ToList().ForEach(x => x.OnClosed());
        }
        void InitializeGallery() {
            options.Initialize(environment, this);
            // Platform buttons come before language buttons in the bar. Every click is routed
            // through OnCategoryClick.
            foreach(CategoryToggleButton button in options.Platforms.Concat(options.Languages)) {
                button.Click += (s, e) => OnCategoryClick((CategoryToggleButton)s);
                optionsBar.Children.Add(button);
            }
            // The language is handed to the environment before filtering, since AcceptLanguage
            // reads the environment's current language.
            environment.AssignLanguage(options.Language);
            ApplyPlatform(options.Platform);
            // An empty filter string leaves the tag filter unset.
            if(!string.IsNullOrEmpty(options.FilterString))
                gallery.SetTagFilter(options.Platform, options.FilterString);
            // A template passed in by the controller is selected when present.
            if(controller != null && controller.Template != null)
                gallery.SelectTemplate(controller.Template);
            if(gallery.SelectedItem != null)
                SelectItem(gallery.SelectedItem);
            UpdateChildrenState();
        }
        void OnCategoryClick(CategoryToggleButton button) {
            if(button.Category is PlatformInfo) {
                ApplyPlatform((PlatformInfo)button.Category);
                return;
            }
            // Any category that is not a PlatformInfo is unboxed as a TemplateLanguage. Another
            // type throws InvalidCastException.
            options.Language = (TemplateLanguage)button.Category;
            environment.AssignLanguage(options.Language);
            // Re-applying the current platform reloads the groups under the new language.
            ApplyPlatform(options.Platform);
        }
        /// <summary>
        /// Filters the groups by the platform and shows them; a real platform also becomes the
        /// environment's current one.
        /// </summary>
        void ApplyPlatform(PlatformInfo platform) {
            options.Platform = platform;
            if(!platform.Equals(ItemRepository.AllPlatforms))
                environment.AssignPlatform(environment.DataModel.GetKnownPlatformType(platform));
            // A button is checked when it matches either the platform or the language. So one
            // platform and one language button are checked together.
            foreach(CategoryToggleButton button in optionsBar.Children)
                button.IsChecked = button.Category.Equals(platform) || button.Category.Equals(options.Language);
            gallery.DoFilter(platform);
            // The group list is rebuilt from scratch after every filter.
            groupsPanel.Children.Clear();
            foreach(GalleryGroup group in gallery.Groups) {
                groupsPanel.Children.Add(group);
                foreach(GalleryItem item in group.ViewModel.Items) {
                    item.SelectItem += (s, e) => SelectItem(e.Item);
                    item.ItemDoubleClick += (s, e) => RequestGenerate(e.Item);
                }
            }
        }
        void SelectItem(GalleryItem item) {
            // The previous selection is cleared first, so only the new item shows as selected.
            gallery.ResetSelection();
            item.ViewModel.IsSelected = true;
            gallery.SelectedItem = item;
            // A new description control is built for each selection. AllowGenerate stays false
            // until the first one exists.
            description = new ItemDescriptionControl(new ItemDescriptionViewModel(this, item.GetTemplate(), environment));
            descriptionHost.Content = description;
            UpdateChildrenState();
        }
        public Window Window { get { return this; } }
        public TemplateInfo TemplateInfo { get { return gallery.SelectedItem == null ? null : gallery.SelectedItem.GetTemplate(); } }
        public ITemplateInfoProvider TemplateProvider { get { return this; } }
        public List<IChildElement> Children { get { return children; } }
        public IExtensionEnvironment ExtensionEnvironment { get { return environment; } }
        public void AddChild(IChildElement element) {
            children.Add(element);
        }
        public void RemoveChild(IChildElement element) {
            children.Remove(element);
        }
        public bool AllowGenerate {
            // All over an empty children list is true. With no validating children, any selected
            // item allows generation.
            get { return description != null && children.OfType<IAllowGenerateValidationSupports>().All(x => x.AllowGenerate); }
        }
        public void UpdateChildrenState() {
            footer.UpdateBindings();
            generateButton.Content = footer.Text;
            generateButton.IsEnabled = footer.IsEnabled;
        }
        public void RequestGenerate(object sender) {
            if(!AllowGenerate) return;
            // Children are told to prepare before the description's values are read.
            children.ToList().ForEach(x => x.OnPrepareGeneration());
            // description is non-null here, because AllowGenerate checked it.
            ItemDescriptionViewModel item = description.ViewModel;
            environment.DteTemplateGenerator.Generate(item.TargetName, item.ExtFieldValue, environment.CurrentLanguage, item.TemplateInfo);
            // The window closes after one generation.
            Close();
        }
    }
}
