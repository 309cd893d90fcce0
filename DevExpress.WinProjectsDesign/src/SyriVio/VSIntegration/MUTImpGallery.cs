/*
 * Gallery-based variant of adding items. Instead of showing a name dialog, it runs a
 * DXItemTemplateGallery wizard whose DefaultNavigationController always returns the chosen
 * template. It also turns off the session-settings sync that MUTImp performs.
 */
using System;
using DevExpress.Projects.SyriVio;
using EnvDTE;
namespace DevExpress.Win.Projects.Design.SyriVio.VSIntegration {
    [System.CLSCompliant(false)]
    public class MUTImpGallery : MUTImp {
        protected override void AddItemCore(EnvDTE.DTE dte, Project project, TemplateInfo templateInfo) {
            TemplateWizardBase wiz = CreateItemTemplateWizardCore(templateInfo);
            RunWizardCore(dte, wiz);
        }
        protected virtual TemplateWizardBase CreateItemTemplateWizardCore(TemplateInfo templateInfo) {
            return new DXItemTemplateGallery(new DefaultNavigationController(templateInfo));
        }
        /// <summary>
        /// With this set to false, IMUT.AddItem neither loads nor saves session settings for
        /// gallery templates.
        /// </summary>
        protected override bool ProcessSettings {
            get {
                return false;
            }
        }
    }
    public class DefaultNavigationController : INavigationController {
        TemplateInfo templateInfo;
        public DefaultNavigationController(TemplateInfo templateInfo) {
            this.templateInfo = templateInfo;
        }
        TemplateInfo INavigationController.Template {
            get {
                return templateInfo;
            }
        }
    }
}
