/*
 * Base for the WinForms gallery extensions. It implements the gallery extension and notification
 * interfaces with empty or default members and leaves three choices to subclasses: the
 * customization control, the language strategy for a language name, and the generation strategy
 * built from it. Initialize combines the last two and keeps the result for later calls.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.SyriVio.Extensions;

namespace DevExpress.Win.Projects.Design.SyriVio {
    [CLSCompliant(false)]
    public abstract class WinFormsExtensionBase : IGalleryExtension, IGalleryNotificationSupports {
        private CustomObjectGenerationStrategyBase generationStrategy;
        public WinFormsExtensionBase() {
            this.generationStrategy = null;
        }
        public virtual void AddItem(IGalleryContext context) {
        }
        public UIElement CreateCustomizationControl() {
            return DoCreateCustomizationControl();
        }
        public virtual IEnumerable<string> GetUsings(GalleryExtensionArgs args) {
            // Returns null, not an empty sequence, unless a subclass overrides it.
            return null;
        }
        public virtual IEnumerable<string> GetXmlns(GalleryExtensionArgs args) {
            return null;
        }
        public virtual void Initialize(GalleryExtensionArgs args, string lang) {
            // GenerationStrategy stays null until this runs; each call replaces it with a strategy
            // built for lang.
            this.generationStrategy = CreateGenerationStrategy(GetLanguageStrategy(lang));
        }
        public virtual string InitializeParam(GalleryExtensionArgs args, string key, string value) {
            return string.Empty;
        }
        public virtual void ProjectItemAdded(object projectItem) {
        }
        public virtual void InitOptionsPanel(IOptionsPanel panelOptions) {
        }
        public int? OptionsAreaWidth {
            // A fixed width of 210 for every subclass, since the property is not virtual.
            get { return 210; }
        }
        public virtual void OnInitialized(string targetName) {
        }
        public virtual void OnTargetNameChanged(string oldName, string newName) {
        }
        protected abstract UIElement DoCreateCustomizationControl();
        protected CustomObjectGenerationStrategyBase GenerationStrategy { get { return generationStrategy; } }
        protected abstract CustomObjectGenerationStrategyBase CreateGenerationStrategy(LanguageStrategyBase languageStrategy);
        protected abstract LanguageStrategyBase GetLanguageStrategy(string language);
    }
}
