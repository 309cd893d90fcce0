/*
 * A gallery extension that adds a custom grid item to a WinForms project. It keeps a lazily
 * created view model whose class name and default number follow the target item name, and shows a
 * customization control bound to that view model. It picks a C# or Visual Basic language strategy
 * by name. When the item is added, the generation strategy built in Initialize creates its code
 * from the view model's options.
 */
using System;
using System.Linq;
using System.Windows;
using EnvDTE;
using EnvDTE80;

namespace DevExpress.Win.Projects.Design.SyriVio {
    [CLSCompliant(false)]
    public class WinFormsCustomGridExtension : WinFormsExtensionBase {
        CustomGridViewModel viewModel;
        void SetDefaultNumber(string newName) {
            try {
                // Reversing the name makes the first digit run the regex finds the last run in the
                // original name, which is then reversed back. "Grid12.cs" gives 12 and "A1B23"
                // gives 23. A name with no digits, or a number too large for int, fails to parse
                // and sets -1.
                newName = new string(newName.Reverse().ToArray());
                string reversedNumber = System.Text.RegularExpressions.Regex.Match(newName, @"\d+").Value;
                ViewModel.defaultNumber = int.Parse(new string(reversedNumber.Reverse().ToArray()));
            }
            catch {
                ViewModel.defaultNumber = -1;
            }
        }

        protected override CustomObjectGenerationStrategyBase CreateGenerationStrategy(LanguageStrategyBase languageStrategy) {
            // The language strategy must also implement IWinFormsCustomGridLanguageStrategy, or
            // this cast throws.
            return new WinFormsCustomGridGenerationStrategy((IWinFormsCustomGridLanguageStrategy)languageStrategy);
        }
        protected virtual CustomGridViewModel CreateViewModel() {
            return new CustomGridViewModel(new WinFormsCustomGridOptions());
        }
        protected override UIElement DoCreateCustomizationControl() {
            return new CustomGridUserControl(this.ViewModel);
        }
        protected string ExtractClassName(string projectItemName) {
            // Returns the text before the first dot: "MyGrid.cs" gives "MyGrid" and "A.B.cs" gives
            // "A"; a name without dots comes back whole.
            string[] parts = projectItemName.Split('.');
            string result = parts.Length <= 1 ? projectItemName : parts[0];
            return result;
        }
        protected override LanguageStrategyBase GetLanguageStrategy(string language) {
            // Only "vb", in any casing, selects Visual Basic; any other value, including null,
            // falls back to C#.
            if(string.Equals(language, "vb", StringComparison.OrdinalIgnoreCase))
                return new WinFormsCustomGridVBLanguageStrategy(this.ViewModel.Options);
            return new WinFormsCustomGridCSLanguageStrategy(this.ViewModel.Options);
        }
        protected CustomGridViewModel ViewModel {
            get {
                if(viewModel == null)
                    viewModel = CreateViewModel();
                return viewModel;
            }
        }

        public override void InitOptionsPanel(DevExpress.SyriVio.Extensions.IOptionsPanel panelOptions) {
            base.InitOptionsPanel(panelOptions);
            panelOptions.SetPanelMargin(new Thickness(0, 2, 0, 0));
            panelOptions.SetItemNameTextBoxMargin(new Thickness(12, 0, 0, 0));
        }
        public override void OnInitialized(string targetName)
        {
            this.ViewModel.GridControlClassName = this.ExtractClassName(targetName);
            this.SetDefaultNumber(targetName);
        }
        public override void OnTargetNameChanged(string oldName, string newName)
        {
            string newClassName = this.ExtractClassName(newName);
            // An empty class part, as for "" or ".cs", leaves the view model unchanged.
            if (String.IsNullOrEmpty(newClassName))
                return;
            // Names and number are updated only while the old class part equals GridControlClassName.
            if (string.Equals(this.ExtractClassName(oldName), this.ViewModel.GridControlClassName))
            {
                SetDefaultNumber(newName);
                this.ViewModel.GridControlClassName = newClassName;
            }
        }
        public override void ProjectItemAdded(object projectItem) {
            ProjectItem item = (ProjectItem)projectItem;
            // GenerationStrategy is set only by Initialize, so Initialize must run before this.
            this.GenerationStrategy.Create(item, this.ViewModel.Options);
        }
    }
}
