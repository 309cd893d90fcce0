/*
 * Holds the gallery option bar state: the selected platform, language and filter string, plus
 * toggle buttons for choosing platforms and languages. Initialize must run before other members,
 * because Environment stays null until then. Initialize checks that the data model has platforms,
 * loads the saved filter string, and picks the default platform and language. The button lists are
 * built lazily on first read. The three selections raise property change notifications only when
 * they actually change.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Projects.SyriVio;
using DevExpress.Projects.SyriVio.Extensions;
using DevExpress.Win.Projects.Design.SyriVio.Helpers;

namespace DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel {
  [CLSCompliant(false)]
  public class GalleryOptionsControlViewModel : ViewModelBase {
    private IExtensionEnvironment environment;
    private ITopWindow topWindow;
    private PlatformInfo platform;
    private ObservableCollection<CategoryToggleButton> platforms;
    private ObservableCollection<CategoryToggleButton> languages;
    private TemplateLanguage language;
    private string filterString;
    public GalleryOptionsControlViewModel() { }
    public virtual void Initialize(IExtensionEnvironment environment, ITopWindow topWindow) {
      this.environment = environment;
      this.topWindow = topWindow;
      // Runs first, so an empty platform list fails with InvalidDataModelStateException instead of
      // later during default platform selection.
      VerifyPlatforms();
      filterString = CreateInitialFilterString();
      Platform = GetDefaultPlatform(Environment);
      Language = GetDefaultLanguage();
    }
    private static PlatformInfo GetDefaultPlatform(IExtensionEnvironment env) {
      PlatformInfo result = ProjectHeuristicHelper.GetDefaultPlatformInfo(env);
      if(!GalleryUtils.IsPlatformAvailable(env, result))
        result = LoadPlatformCore(env).First(x => GalleryUtils.IsPlatformAvailable(env, x));
      return result;
    }
    static ObservableCollection<PlatformInfo> LoadPlatformCore(IExtensionEnvironment env) {
      ObservableCollection<PlatformInfo> result = new ObservableCollection<PlatformInfo>();
      foreach(var platform in env.DataModel.AllPlatforms) {
        if(GalleryUtils.ShouldAddItem(env, platform))
          result.Add(platform);
      }
      return result;
    }
    protected virtual string CreateInitialFilterString() {
      var settings = Environment.Settings;
      return settings.IsFilterStringExists ? settings.FilterString : string.Empty;
    }
    public PlatformInfo Platform {
      get { return platform; }
      set {
        // The first assignment always stores the value because platform starts null; later
        // assignments of an equal platform raise no notification.
        if(Platform != null && Platform.Equals(value)) return;
        platform = value;
        OnPropertyChanged("Platform");
      }
    }
    public ObservableCollection<CategoryToggleButton> Platforms {
      get {
        if(platforms == null) {
          platforms = LoadPlatforms();
        }
        return platforms;
      }
    }
    protected virtual ObservableCollection<CategoryToggleButton> LoadPlatforms() {
      ObservableCollection<CategoryToggleButton> result = new ObservableCollection<CategoryToggleButton>();
      // The all-platforms button always comes first, ahead of the platforms that pass
      // GalleryUtils.ShouldAddItem.
      result.Add(ControlsFactory.CreateButton(ItemRepository.AllPlatforms, false));
      foreach(var platform in LoadPlatformCore(Environment))
        result.Add(ControlsFactory.CreateButton(platform, false));
      return result;
    }
    protected void VerifyPlatforms() {
      if(Environment.DataModel.AllPlatforms.Count == 0)
        throw new InvalidDataModelStateException();
    }
    public ObservableCollection<CategoryToggleButton> Languages {
      get {
        if(languages == null) {
          languages = LoadLanguages();
        }
        return languages;
      }
    }
    public bool IsEnabled { get { return Environment.Settings.TemplateType == TemplateType.Project; } }
    public TemplateLanguage Language {
      get { return language; }
      // Compares with the current value, which starts as the enum default, so assigning that same
      // value raises no notification.
      set { if(Language.Equals(value)) return;
      language = value;
      OnPropertyChanged("Language");
      }
    }
    protected virtual ObservableCollection<CategoryToggleButton> LoadLanguages() {
      ObservableCollection<CategoryToggleButton> result = new ObservableCollection<CategoryToggleButton>();
      // Creates one button per TemplateLanguage value, in the order Enum.GetValues returns them,
      // which is ascending by underlying value.
      foreach(TemplateLanguage language in Enum.GetValues(typeof(TemplateLanguage)))
        result.Add(ControlsFactory.CreateButton(language.LanguageToString(), false, language));
      return result;
    }
    protected TemplateLanguage GetDefaultLanguage() {
      TemplateLanguage result = TemplateLanguage.CSharp;
      // For project galleries the saved language setting wins; otherwise the current project's
      // language is used, falling back to CSharp when the environment throws
      // CannotAcceptProjectLanguage.
      if(Environment.Settings.TemplateType == TemplateType.Project) {
        return Environment.Settings.Language.Value;
      }
      try {
        result = Environment.GetCurrentProjectLanguage();
      }
      catch(CannotAcceptProjectLanguage) { }
      return result;
    }
    public string FilterString {
      get { return filterString; }
      set {
        if(FilterString == value) return;
        filterString = value;
        OnPropertyChanged("FilterString");
      }
    }
    public IExtensionEnvironment Environment { get { return environment; } }
  }
}
