/*
 * Chooses the handler that adds template items: templates with ExtensionSupports go through
 * MUTImpGallery, and all others through MUTImp. Default is a single lazily created MUTImp shared
 * by all callers, and the menu provider uses it to list templates.
 */
using System;
using DevExpress.Projects.SyriVio;
namespace DevExpress.Win.Projects.Design.SyriVio.VSIntegration {
    [System.CLSCompliant(false)]
    public static class MUTFactory {
        static IMUT defaultCore;
        public static IMUT Create(TemplateInfo info) {
            if(info.ExtensionSupports) {
                return new MUTImpGallery();
            }
            return new MUTImp();
        }
        public static IMUT Default {
            get {
                if(defaultCore == null)
                    defaultCore = new MUTImp();
                return defaultCore;
            }
        }
    }
}
