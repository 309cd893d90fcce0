/*
 * Validation rule for the new item name typed in a dialog. Until Initialize supplies the project
 * and default name, every value fails with "Error". After that, the input is first passed through
 * ElementNameChecker.Check together with the default name. The result must then start with a
 * letter, contain only letters, digits or AcceptableChars, and not already exist at the project's
 * selected location.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Globalization;
using EnvDTE;
using DevExpress.Projects.SyriVio;
using DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel;
namespace DevExpress.Win.Projects.Design.SyriVio.VSIntegration {
    [System.CLSCompliant(false)]
    public class ItemNameDialogValidationRule : NewItemNameValidationRuleBase {
        bool initialized;
        string defaultName;
        Project project;
        public ItemNameDialogValidationRule() {
            this.project = null;
            this.initialized = false;
        }
        public override ValidationResult Validate(object value, CultureInfo cultureInfo) {
            // The name is derived before the Initialized check; when the rule is uninitialized,
            // the value is taken as a plain string and then discarded by the early return.
            string itemName = GetItemName(value);
            if(!Initialized)
                return new ValidationResult(false, "Error");
            // For example, "1Form" fails here on its first character.
            if(string.IsNullOrEmpty(itemName) || itemName.Length == 0 || !char.IsLetter(itemName.First())) {
                return new ValidationResult(false, CommonErrMsg);
            }
            for(int i = 0; i < itemName.Length; i++) {
                // Any character that is not a letter, not a digit and not in AcceptableChars
                // fails, with the same message as a bad first character.
                if(!char.IsLetterOrDigit(itemName[i]) && !(AcceptableChars.Contains(itemName[i]))) {
                    return new ValidationResult(false, CommonErrMsg);
                }
            }
            // When no location is selected, the duplicate check is skipped and the name passes.
            ProjectItems projectItem = DTEUtils.GetSelectedItem(project);
            if(projectItem != null && DTEUtils.IsProjectItemExistCore(projectItem, itemName)) {
                return new ValidationResult(false, string.Format("Item {0} already exists", itemName));
            }
            return ValidationResult.ValidResult;
        }
        public void Initialize(Project project, string defaultName) {
            this.project = project;
            this.defaultName = defaultName;
            this.initialized = true;
        }
        protected string GetItemName(object value) {
            if (!Initialized) {
                return value as string;
            }
            // The cast is direct, so once the rule is initialized a non-string value throws
            // InvalidCastException.
            return ElementNameChecker.Check((string)value, defaultName, false);
        }
        public bool Initialized {
            get {
                return initialized;
            }
        }
    }
}
