/*
 * Runs the custom editor and custom grid generation strategies against a CodeModelFile wrapped as
 * a ProjectItem, then checks fragments of the rendered code. CreateEditor and CreateGrid build a
 * view model, choose the C# or VB language strategy, call Create, and return the class text with
 * line ends normalised to "\n". Because the fake appends the closing text right after whatever a
 * generator inserts, expected fragments show joins such as ";}\n" in C# or "\nEnd Sub\n" in VB.
 */
using DevExpress.DalratraEditors.Registrator;
using DevExpress.Win.Projects.Design.SyriVio;
using EnvDTE;
using Xunit;

namespace DevExpress.WinProjectsDesign.Tests {
    /// <summary>
    /// 003's custom editor and custom grid generators, run on a sample template class the way the
    /// gallery's extensions run them once the item is added.
    /// </summary>
    public class GeneratorTests {
        /// <summary>
        /// By default this builds a popup-container editor with a painter; the other tests vary the
        /// base editor and the painter flag.
        /// </summary>
        static string CreateEditor(bool vb, string baseEditor = "PopupContainerEdit", bool painter = true) {
            var viewModel = new CustomEditViewModel(new WinFormsCustomEditOptions());
            // Single throws unless the view model offers exactly one editor with this name.
            viewModel.Editor = System.Linq.Enumerable.Single(viewModel.Editors, x => x.Name == baseEditor);
            viewModel.EditorClassName = "MyEdit";
            viewModel.AllowCreatePainter = painter;
            LanguageStrategyBase language = vb ? (LanguageStrategyBase)new WinFormsCustomEditVBLanguageStrategy(viewModel.Options) : new WinFormsCustomEditCSLanguageStrategy(viewModel.Options);
            var file = new CodeModelFile(vb, "MyEdit1");
            // The strategy is given the fake project item; all its code-model calls go through
            // Fake to the CodeModelFile.
            new WinFormsCustomEditGenerationStrategy((IWinFormsCustomEditLanguageStrategy)language).Create(Fake.Of<ProjectItem>(file), viewModel.Options);
            // Exactly one reference must be added: the assembly that defines EditorClassInfo.
            Assert.Equal(typeof(EditorClassInfo).Assembly.FullName, Assert.Single(file.Project.References));
            // Normalising CRLF to "\n" lets the expected strings use "\n" alone, whatever line
            // ends the generator's own text contains.
            return file.ToString().Replace("\r\n", "\n");
        }
        static string CreateGrid(bool vb, bool optionalClasses = true) {
            var viewModel = new CustomGridViewModel(new WinFormsCustomGridOptions());
            // One chained assignment turns the view info, handler and painter classes all on or
            // all off.
            viewModel.AllowCreateViewInfo = viewModel.AllowCreateCustomHandler = viewModel.AllowCreatePainter = optionalClasses;
            viewModel.GridControlClassName = "MyGrid";
            viewModel.GridViewClassName = "MyGridView";
            LanguageStrategyBase language = vb ? (LanguageStrategyBase)new WinFormsCustomGridVBLanguageStrategy(viewModel.Options) : new WinFormsCustomGridCSLanguageStrategy(viewModel.Options);
            var file = new CodeModelFile(vb, "MyGrid1");
            new WinFormsCustomGridGenerationStrategy((IWinFormsCustomGridLanguageStrategy)language).Create(Fake.Of<ProjectItem>(file), viewModel.Options);
            return file.ToString().Replace("\r\n", "\n");
        }
        [Fact]
        public void CustomEditorCSharp() {
            string code = CreateEditor(false);
            // The static constructor registers the editor; "}" follows the call directly because
            // the inserted statement has no trailing line break before the fake's close.
            Assert.Contains("[ToolboxItem(true)]\npublic class MyEdit : PopupContainerEdit\n{\nstatic MyEdit()\n{\nRepositoryItemMyEdit.RegisterMyEdit();}\n", code);
            Assert.Contains("[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]\npublic new RepositoryItemMyEdit Properties\n{\nget\n{\nreturn base.Properties as RepositoryItemMyEdit;}\n}\n", code);
            Assert.Contains("[UserRepositoryItem(\"RegisterMyEdit\")]\npublic class RepositoryItemMyEdit : RepositoryItemPopupContainerEdit\n{\npublic const string CustomEditName = \"MyEdit\";\n", code);
            Assert.Contains("public static void RegisterMyEdit()\n{\nImage img = null;\nEditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(CustomEditName, typeof(MyEdit), typeof(RepositoryItemMyEdit), typeof(MyEditViewInfo), new MyEditPainter(), true, img));}\n", code);
            Assert.Contains("public override void Assign(RepositoryItem item)\n{\nBeginUpdate();\ntry {\nbase.Assign(item);\nRepositoryItemMyEdit source = item as RepositoryItemMyEdit;\n", code);
            // With a popup container editor, the popup form is created only when a popup control
            // is set.
            Assert.Contains("protected override PopupBaseForm CreatePopupForm()\n{\nif(Properties.PopupControl == null) return null;\nreturn new MyEditPopupForm(this);}\n", code);
            Assert.Contains("public override EditorButtonPainter CreateEditorButtonPainter()\n{\nreturn new MyEditButtonObjectPainter(LookAndFeel);}\n", code);
            Assert.Contains("public class MyEditPopupForm : PopupContainerForm\n{\npublic MyEditPopupForm(MyEdit ownerEdit): base(ownerEdit)\n", code);
        }
        [Fact]
        public void CustomEditorVisualBasic() {
            string code = CreateEditor(true);
            // In VB the class header, Inherits and the static constructor ("Shared Sub New")
            // follow the same structure as in C#.
            Assert.Contains("<ToolboxItem(true)>\nPublic Class MyEdit\nInherits PopupContainerEdit\nShared Sub New()\nRepositoryItemMyEdit.RegisterMyEdit()\nEnd Sub\n", code);
            Assert.Contains("Public Shadows ReadOnly Property Properties() As RepositoryItemMyEdit\nGet\nReturn TryCast(MyBase.Properties, RepositoryItemMyEdit)\nEnd Get\n", code);
            Assert.Contains("Public Const CustomEditName As string = \"MyEdit\"\n", code);
            Assert.Contains("Public Shared Sub RegisterMyEdit()\nDim img As Image = Nothing\nEditorRegistrationInfo.Default.Editors.Add(New EditorClassInfo(CustomEditName, GetType(MyEdit), GetType(RepositoryItemMyEdit), GetType(MyEditViewInfo), New MyEditPainter(), True, img))\nEnd Sub\n", code);
            Assert.Contains("Public Overrides Sub Assign(ByVal item As RepositoryItem)\nBeginUpdate()\nTry\n", code);
            // VB spells the same null check as a multi-line If block.
            Assert.Contains("Protected Overrides Function CreatePopupForm() As PopupBaseForm\nIf Properties.PopupControl Is Nothing Then\nReturn Nothing\nEnd If\nReturn New MyEditPopupForm(Me)\nEnd Function\n", code);
            Assert.Contains("Public Class MyEditPopupForm\nInherits PopupContainerForm\nPublic Sub New(ByVal ownerEdit As MyEdit)\nMyBase.New(ownerEdit)\nEnd Sub\n", code);
        }
        [Fact]
        public void CustomEditorWithoutPopupOrPainterNamesTheBaseEditorsPainter() {
            // BaseEdit without a painter: the registration names the base editor's own painter,
            // and no popup code appears anywhere.
            string code = CreateEditor(false, "BaseEdit", false);
            Assert.Contains("typeof(MyEditViewInfo), new BaseEditPainter(), true, img));", code);
            Assert.DoesNotContain("Popup", code);
            Assert.DoesNotContain("class MyEditPainter", code);
        }
        [Fact]
        public void CustomEditorWithViewInfoButNoPainterNamesNoButtonObjectPainter() {
            // A view info class is still generated without a painter, but no button object painter
            // is mentioned.
            string code = CreateEditor(false, "PopupContainerEdit", false);
            Assert.Contains("public class MyEditViewInfo : PopupBaseEditViewInfo\n", code);
            Assert.DoesNotContain("ButtonObjectPainter", code);
        }
        [Fact]
        public void CustomEditorOnPlainPopupEditorExtendsThePopupForm() {
            var editors = EditorRegistrationInfo.Default.Editors;
            // The editor registry is global and outlives a single test, so PopupBaseEdit is added
            // only when it is missing. CreateEditor's Single lookup then finds exactly one entry
            // with that name.
            if(!editors.Exists(x => x.Name == "PopupBaseEdit"))
                editors.Add(new EditorClassInfo("PopupBaseEdit", typeof(DalratraEditors.PopupBaseEdit), typeof(DalratraEditors.Repository.RepositoryItemPopupBase),
                    typeof(DalratraEditors.ViewInfo.PopupBaseEditViewInfo), new DalratraEditors.Drawing.ButtonEditPainter(), true, null));
            string code = CreateEditor(false, "PopupBaseEdit");
            // A plain popup editor has no popup control to check, so CreatePopupForm returns the
            // form unconditionally.
            Assert.Contains("protected override PopupBaseForm CreatePopupForm()\n{\nreturn new MyEditPopupForm(this);}\n", code);
            // Deriving from PopupBaseForm directly, the form gets stubs for the size calculation
            // and the result value that throw NotImplementedException.
            Assert.Contains("public class MyEditPopupForm : PopupBaseForm\n{\npublic MyEditPopupForm(MyEdit ownerEdit): base(ownerEdit)\n{\n}\nprotected override Size CalcFormSizeCore()\n{\nthrow new NotImplementedException();}\npublic override Object ResultValue\n{\nget\n{\nthrow new NotImplementedException();}\n}\n", code);
        }
        [Fact]
        public void CustomGridCSharp() {
            string code = CreateGrid(false);
            // The grid's default view is created by the grid view's name, which comes from
            // GridViewClassName.
            Assert.Contains("[ToolboxItem(true)]\npublic class MyGrid : GridControl\n{\nprotected override BaseView CreateDefaultView()\n{\nreturn CreateView(\"MyGridView\");}\n", code);
            Assert.Contains("protected override void RegisterAvailableViewsCore(InfoCollection collection)\n{\nbase.RegisterAvailableViewsCore(collection);\ncollection.Add(new MyGridViewInfoRegistrator());}\n", code);
            Assert.Contains("public class MyGridViewInfoRegistrator : GridInfoRegistrator\n{\npublic override string ViewName\n{\nget\n{\nreturn \"MyGridView\";}\n}\npublic override BaseView CreateView(GridControl grid)\n{\nreturn new MyGridView(grid);}\n", code);
            Assert.Contains("public override BaseViewHandler CreateHandler(BaseView view)\n{\nreturn new MyGridViewHandler(view as MyGridView);}\n", code);
            // The grid view gets both a parameterless constructor and one taking the grid.
            Assert.Contains("public class MyGridView : DevExpress.DalratraGrid.Views.Grid.GridView\n{\npublic MyGridView()\n{\n}\npublic MyGridView(GridControl grid): base(grid)\n", code);
            Assert.Contains("public class MyGridViewHandler : DevExpress.DalratraGrid.Views.Grid.Handler.GridHandler\n{\npublic MyGridViewHandler(DevExpress.DalratraGrid.Views.Grid.GridView view): base(view)\n", code);
            Assert.Contains("public class MyGridViewPainter : DevExpress.DalratraGrid.Views.Grid.Drawing.GridPainter\n{\npublic MyGridViewPainter(DevExpress.DalratraGrid.Views.Grid.GridView view): base(view)\n", code);
        }
        [Fact]
        public void CustomGridVisualBasic() {
            string code = CreateGrid(true);
            // VB output mirrors the C# grid, with Overrides and MyBase in place of override and
            // base.
            Assert.Contains("<ToolboxItem(true)>\nPublic Class MyGrid\nInherits GridControl\nProtected Overrides Function CreateDefaultView() As BaseView\nReturn CreateView(\"MyGridView\")\nEnd Function\n", code);
            Assert.Contains("Protected Overrides Sub RegisterAvailableViewsCore(ByVal collection As InfoCollection)\nMyBase.RegisterAvailableViewsCore(collection)\ncollection.Add(New MyGridViewInfoRegistrator())\nEnd Sub\n", code);
            Assert.Contains("Public Overrides Function CreateViewInfo(ByVal view As BaseView) As BaseViewInfo\nReturn New MyGridViewInfo(TryCast(view, MyGridView))\nEnd Function\n", code);
            Assert.Contains("Public Class MyGridView\nInherits DevExpress.DalratraGrid.Views.Grid.GridView\nPublic Sub New()\nEnd Sub\nPublic Sub New(ByVal grid As GridControl)\nMyBase.New(grid)\nEnd Sub\n", code);
        }
        [Fact]
        public void CustomGridWithoutOptionalClasses() {
            // With every optional class switched off, only the grid, its view and the registrator
            // remain.
            string code = CreateGrid(false, false);
            Assert.Contains("public class MyGridView : ", code);
            // "ViewInfo(" rather than "ViewInfo", because the registrator class name
            // MyGridViewInfoRegistrator still contains "ViewInfo".
            Assert.DoesNotContain("ViewInfo(", code);
            Assert.DoesNotContain("Handler", code);
            Assert.DoesNotContain("Painter", code);
        }
    }
}
