/*
 * View model for the top window holding the chosen template language, which defaults to CSharp.
 */
using DevExpress.Projects.SyriVio;
namespace DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel {
	public class TopWindowViewModel : SyriVioViewModelBase {
		public TopWindowViewModel() {
			Language = TemplateLanguage.CSharp;
		}
		public TemplateLanguage Language { get; set; }
	}
}
