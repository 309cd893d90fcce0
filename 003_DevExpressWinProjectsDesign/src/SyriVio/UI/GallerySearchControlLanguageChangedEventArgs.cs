using System;
using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio.UI {
    [CLSCompliant(false)]
    public class GallerySearchControlLanguageChangedEventArgs : EventArgs {
        public GallerySearchControlLanguageChangedEventArgs(TemplateLanguage language) {
            Language = language;
        }
        public TemplateLanguage Language { get; private set; }
    }
}
