/*
 * Exposes a read-only TemplateInfo from DevExpress.Projects.SyriVio to callers.
 */
using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio {
    public interface ITemplateInfoProvider {
        TemplateInfo TemplateInfo {
            get;
        }
    }
}
