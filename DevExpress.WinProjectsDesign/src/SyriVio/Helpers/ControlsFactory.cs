using DevExpress.Projects.SyriVio;
using DevExpress.Win.Projects.Design.SyriVio.UI;

namespace DevExpress.Win.Projects.Design.SyriVio.Helpers {
    public static class ControlsFactory {
        public static CategoryToggleButton CreateButton(PlatformInfo platform, bool isChecked) {
            // The platform's name becomes the caption, and the PlatformInfo becomes the category.
            return new CategoryToggleButton(platform.Platform, platform) { IsChecked = isChecked };
        }
        public static CategoryToggleButton CreateButton(string caption, bool isChecked, TemplateLanguage language) {
            // Language buttons take their caption from the caller and hold the language as
            // category.
            return new CategoryToggleButton(caption, language) { IsChecked = isChecked };
        }
    }
}
