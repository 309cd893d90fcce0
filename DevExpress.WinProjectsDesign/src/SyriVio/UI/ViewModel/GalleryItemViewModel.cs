/*
 * Wraps one template for display in a gallery group, exposing its name, platform hint, image and
 * wizard sign, plus a selection flag with change notification.
 */
using System;
using System.Windows;
using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel {
  [CLSCompliant(false)]
  public class GalleryItemViewModel : SyriVioViewModelBase {
    private GalleryGroupViewModelBase groupViewModel;
    private bool isSelected;
    private TemplateInfo templateInfo;
    private object imageCore;
    public GalleryItemViewModel(GalleryGroupViewModelBase groupViewModel, TemplateInfo templateInfo) {
      isSelected = false;
      this.templateInfo = templateInfo;
      this.groupViewModel = groupViewModel;
    }
    public string Name { get { return TemplateInfo.Name; } }
    public bool IsSelected {
      get { return isSelected; }
      set {
        // Raises IsSelected only on an actual change, so ResetSelection on an unselected item
        // stays silent.
        if(IsSelected == value) return;
        isSelected = value;
        OnPropertyChanged("IsSelected");
      }
    }
    public string PlatformHint { get { return TemplateInfo.Platform.Platform; } }
    public object Image { get {
        // The image is resolved once and cached; a null SmallImage falls back to an absolute Uri
        // built from the default image constant, which is then cached as well.
        if(imageCore == null)
          imageCore = LoadImageCore();
        return imageCore;
    } }
    public Visibility ItemWizardSignVisibility { get { return GetItemWizardSignVisibilityCore(); } }
    protected virtual object LoadImageCore() {
      var array = TemplateInfo.SmallImage;
      return array != null
        ? (object)array
        : new Uri(TemplateGalleryConstants.DefaultSmallImageUri, UriKind.Absolute);
    }
    protected virtual Visibility GetItemWizardSignVisibilityCore() { 
      // The sign shows for Item wizards and for Project wizards on the Asp platform; every other
      // case returns Hidden rather than Collapsed, so the sign keeps its layout space.
      if(!TemplateInfo.IsWizard)
        return Visibility.Hidden;
      TemplateType templateType = DataModel.GetTemplateType(TemplateInfo);
      if(templateType == TemplateType.Item)
        return Visibility.Visible;
      PlatformType platformType = DataModel.GetKnownPlatformType(TemplateInfo.Platform);
      if(templateType == TemplateType.Project && platformType == PlatformType.Asp)
        return Visibility.Visible;
      return Visibility.Hidden;
    }
    public void ResetSelection() {
      IsSelected = false;
    }
    public TemplateInfo TemplateInfo { get { return templateInfo; } }
  }
}
