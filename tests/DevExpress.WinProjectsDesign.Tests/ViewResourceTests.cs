using System.Collections;
using System.Linq;
using System.Resources;
using DevExpress.Win.Projects.Design.SyriVio;
using Xunit;

namespace DevExpress.WinProjectsDesign.Tests {
    public class ViewResourceTests {
        /// <summary>
        /// The hand-kept itemdescriptioncontrol.g.cs and itemnamedialog.g.cs load their views from
        /// these BAML resources (WPF does not run here, so the resources are read, not loaded).
        /// </summary>
        [Fact]
        public void ItemViewsHaveTheirBaml() {
            var assembly = typeof(WinFormsCustomEditOptions).Assembly;
            using(var reader = new ResourceReader(assembly.GetManifestResourceStream(assembly.GetName().Name + ".g.resources"))) {
                var names = reader.Cast<DictionaryEntry>().Select(x => (string)x.Key).ToList();
                Assert.Contains("syrivio/ui/itemdescriptioncontrol.baml", names);
                Assert.Contains("syrivio/vsintegration/itemnamedialog.baml", names);
            }
        }
    }
}
