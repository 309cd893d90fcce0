using System.Windows.Controls.Primitives;

namespace DevExpress.Win.Projects.Design.SyriVio.UI {
    /// <summary>
    /// A platform or language choice of the gallery's options bar; Category is what it stands for.
    /// </summary>
    public class CategoryToggleButton : ToggleButton {
        public CategoryToggleButton(string caption, object category) {
            Content = caption;
            Category = category;
        }
        public object Category { get; private set; }
    }
}
