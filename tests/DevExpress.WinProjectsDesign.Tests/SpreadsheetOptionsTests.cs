using DevExpress.DalratraBars.Ribbon;
using DevExpress.Win.Projects.Design.Options;
using Xunit;

namespace DevExpress.WinProjectsDesign.Tests {
    public class SpreadsheetOptionsTests {
        /// <summary>
        /// The page starts on the formula-bar template; checking "Simple" in its gallery switches
        /// the style, the template file and the control name.
        /// </summary>
        [Fact]
        public void CheckingSimpleSwitchesTemplate() {
            using(var page = new SpreadsheetOptions()) {
                Assert.Equal("spreadsheetFormulaBarPanel", page.ControlName);
                GalleryItem simple = ((GalleryControl)page.Controls[0]).Gallery.Groups[0].Items[1];
                simple.Checked = true;
                Assert.Equal(SpreadsheetStyle.Simple, page.SpreadsheetStyle);
                Assert.Equal("Spreadsheet.SpreadsheetControl_Bars", page.TemplateFileName);
                Assert.Equal(new[] { "spreadsheetControl" }, page.ControlNamesAll);
            }
        }
    }
}
