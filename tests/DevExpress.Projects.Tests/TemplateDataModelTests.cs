using System.IO;
using System.Linq;
using DevExpress.Projects.SyriVio;
using DevExpress.Utils.Zip;
using Xunit;

namespace DevExpress.Projects.Tests {
    public class TemplateDataModelTests {
        /// <summary>
        /// The shipped catalogue loads; its item template's zip gives the .vstemplate whose
        /// DefaultName names the new item, as the gallery reads it for a project of either language.
        /// </summary>
        [Fact]
        public void CatalogueLoadsItsWinFormsItemTemplate() {
            TemplateDataModel model = TemplateDataModelCache.DataModel;
            Assert.Equal(PlatformType.WinForms, Assert.Single(model.AllPlatforms).PlatformTypeCore);
            TemplateInfo template = Assert.Single(Assert.Single(model.AllCategories).ItemTemplates);
            Assert.Same(template, model.FindItemTemplateByStrongName(template.StrongName));
            foreach(var language in new[] { TemplateLanguage.CSharp, TemplateLanguage.VisualBasic }) {
                string file = Path.GetTempFileName();
                InternalZipFileCollection zip = InternalZipArchive.Open(new MemoryStream(template.GetData(language).Data));
                using(Stream s = File.Create(file)) zip.Single(x => x.FileName.EndsWith(".vstemplate")).FileDataStream.CopyTo(s);
                string item = NameGenerationHelper.GetItemName(file);
                Assert.Equal(language == TemplateLanguage.CSharp ? "Form.cs" : "Form.vb", item);
                Assert.Equal(new[] { item }, zip.Select(x => x.FileName).Where(x => !x.EndsWith(".vstemplate")));
            }
        }
    }
}
