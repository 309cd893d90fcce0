/*
 * Abstract view-model base whose DataModel property reads the shared model from
 * TemplateDataModelCache on every access.
 */
using System.Windows;
using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel {
    public abstract class SyriVioViewModelBase : ViewModelBase {
        public SyriVioViewModelBase() : base() {

        }
        public TemplateDataModel DataModel { get { return TemplateDataModelCache.DataModel; } }
    }
}
