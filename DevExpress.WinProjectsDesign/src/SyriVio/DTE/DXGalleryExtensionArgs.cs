/*
 * Gallery extension arguments that add the template language, which is read through a callback.
 */
using System;
using DevExpress.SyriVio.Extensions;
using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio.DTE {
    internal class DXGalleryExtensionArgs : GalleryExtensionArgs {
        private Func<TemplateLanguage> getLanguage;
        public DXGalleryExtensionArgs(object dte, Func<TemplateLanguage> getLanguage)
            : base(dte) {
            this.getLanguage = getLanguage;
        }
        public bool IsLanguageCSharp { get { return Language == TemplateLanguage.CSharp; } }
        /// <summary>
        /// The callback runs on every read, so Language and IsLanguageCSharp reflect its current
        /// result, not a value fixed at construction.
        /// </summary>
        public TemplateLanguage Language { get { return this.getLanguage(); } }
    }
}
