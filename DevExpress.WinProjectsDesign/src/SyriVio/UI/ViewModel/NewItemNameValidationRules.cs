/*
 * Provides WPF validation rules for names typed into the template gallery.
 * IdentifierValidationRule rejects an empty value or one starting with a digit.
 * ElementNameValidationRule requires a leading letter, then letters, digits or a small shared set
 * of extra characters. It can also reject a project name whose folder already exists. That folder
 * check runs only when its Param object, a DependencyObject whose EnvironmentCore is set by
 * binding, is ready, the deployment type is default, and the wizard is not adding a new item.
 */
using System;

namespace DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel
{
    using System.Globalization;
    using System.Windows.Controls;
    using System.Collections.Generic;
    using DevExpress.Projects.SyriVio;
    using Microsoft.VisualStudio.TemplateWizard;
    using System.IO;

    #region ValidationRules
    public abstract class NewItemNameValidationRuleBase : ValidationRule {
        protected readonly string CommonErrMsg = "You have entered invalid name";

        #region AcceptableChars Property
        /// <summary>
        /// A single list shared by every rule instance, created on first access.
        /// </summary>
        static List<char> acceptableChars;
        public static List<char> AcceptableChars {
            get {
                if (acceptableChars == null)
                    acceptableChars = CreateAcceptableCharsList();
                return acceptableChars;
            }
        }

        static List<char> CreateAcceptableCharsList() {
            return new List<char> { ' ', '.', '_', '-' };
        }
        #endregion
    }

    public class IdentifierValidationRule : ValidationRule {
        public override ValidationResult Validate(Object value, CultureInfo cultureInfo) {
            // A value that is not a string becomes null and fails as empty.
            string name = value as string;
            if (string.IsNullOrEmpty(name)) {
                return new ValidationResult(false, "This field shouldn't be empty");
            }
            if (Char.IsDigit(name[0])) {
                return new ValidationResult(false, "Invalid Identifier");
            }
            return ValidationResult.ValidResult;
        }
    }

    class ElementNameValidationRule : NewItemNameValidationRuleBase {

        public static readonly string FolderExistsMsg = "The project with this name cannot be created because another project already exists in the folder '{0}'";

        public override ValidationResult Validate(Object value, CultureInfo cultureInfo) {
            // The direct cast throws InvalidCastException for a value that is neither a string nor
            // null.
            var name = (string)value;

            string result;
            if (!IsElementNameValid(name, out result)) 
                return new ValidationResult(false, result);

            return ValidationResult.ValidResult;
        }
        public ElementNameValidationParameter Param { get; set; }

        protected internal virtual bool IsElementNameValid(string name, out string err) {
            err = string.Empty;

            if (string.IsNullOrEmpty(name)) {
                err = CommonErrMsg;
                return false;
            }

            if (name.Length == 0)
            {
                err = CommonErrMsg;
                return false;
            }

            // For example, "2Form" and "_Form" fail here, while "My Form-1.cs" passes every
            // character check.
            if (!Char.IsLetter(name[0]))
            {
                err = CommonErrMsg;
                return false;
            }

            for (int i = 0; i < name.Length; i++)
            {
                var c = name[i];

                if (!Char.IsLetterOrDigit(c) && !AcceptableChars.Contains(c))
                {
                    err = CommonErrMsg;
                    return false;
                }
            }

            string fullPath;
            // The folder check runs only after every character check has passed, so a name that is
            // invalid and also taken reports the generic message.
            if (ShouldCheckProjectExistance && IsProjectExists(name, out fullPath)) {
                err = string.Format(FolderExistsMsg, fullPath);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Without a ready Param the folder check is skipped, so the rule then checks characters
        /// only.
        /// </summary>
        protected bool ShouldCheckProjectExistance {
            get {
                if (Param == null || !Param.IsReady) return false;
                if (Param.EnvironmentCore.Settings.DeploymentType != DeploymentType.Default) return false;

                var wizardArgs = Param.EnvironmentCore.WizardArgsInfo;
                return wizardArgs.RunKind != WizardRunKind.AsNewItem;
            }
        }
        protected bool IsProjectExists(string name, out string path) {
            path = string.Empty;
            var env = Param.EnvironmentCore;
            // The project's own current name is never reported as taken. The comparison is
            // ordinal, so it is case-sensitive.
            if (string.Equals(name, env.Settings.ProjectName, StringComparison.Ordinal)) return false;

            var baseDir = env.Settings.BaseFolder;
            if (string.IsNullOrEmpty(baseDir)) return false;

            // For example, base folder "C:\Work" and name "App1" probe "C:\Work\App1". The error
            // message shows that combined path.
            path = Path.Combine(baseDir, name);
            return Directory.Exists(path);
        }
    }
    #endregion

    #region GalleryValidationParameterBase
    abstract class GalleryValidationParameterBase : System.Windows.DependencyObject {
        public static readonly System.Windows.DependencyProperty EnvironmentCoreProperty =
        System.Windows.DependencyProperty.Register("EnvironmentCore",
            typeof(IExtensionEnvironment), typeof(GalleryValidationParameterBase),
            new System.Windows.UIPropertyMetadata(null));

        /// <summary>
        /// Stays false until EnvironmentCore is bound, since the property's default value is null.
        /// </summary>
        public virtual bool IsReady { get { return EnvironmentCore != null; } }

        public IExtensionEnvironment EnvironmentCore
        {
            get { return (IExtensionEnvironment)GetValue(EnvironmentCoreProperty); }
            set { SetValue(EnvironmentCoreProperty, value); }
        }
    }
    class ElementNameValidationParameter : GalleryValidationParameterBase {
        /// <summary>
        /// Reads RootFolder, not the BaseFolder that IsProjectExists uses, and throws if
        /// EnvironmentCore is null.
        /// </summary>
        public string BaseDir { get { return EnvironmentCore.Settings.RootFolder; } }
    }
    #endregion
}
