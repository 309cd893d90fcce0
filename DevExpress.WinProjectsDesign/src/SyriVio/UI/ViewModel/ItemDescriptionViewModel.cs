/*
 * Backs the description pane of a template gallery for one selected template. It derives the
 * proposed item or project name, the optional secondary field and the image from the template and
 * the extension environment. Setting TemplateInfo, which the constructor does, initializes the
 * template's gallery extension, builds its customization control, computes the names and sends the
 * extension an "Init" notice. Later edits to TargetName are forwarded to the same extension.
 * Before generation, OnPrepareGeneration normalizes the name through ElementNameChecker, which
 * trims it and, for items, adds the default name's extension.
 */
using System;
using System.Windows;
using DevExpress.Projects.SyriVio;
using DevExpress.SyriVio.Extensions;
using DevExpress.Win.Projects.Design.SyriVio.DTE;

using IGalleryExtension = DevExpress.SyriVio.Extensions.IGalleryExtension;
using GalleryExtensionArgs = DevExpress.SyriVio.Extensions.GalleryExtensionArgs;

namespace DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel {
    [System.CLSCompliant(false)]
    public class ItemDescriptionViewModel : ViewModelBase, ITargetNameHolder {
        /// <summary>
        /// These default names are used only by IsCsDefaultName and IsVbDefaultName. They detect a
        /// name from settings that is merely some language's default and so should not be carried
        /// over.
        /// </summary>
        static string CsDefaultItemName = "DXItem1.cs";
        static string VbDefaultItemName = "DXItem1.vb";
        static string CommonDefaultItemName = "DXItem.cs";

        /// <summary>
        /// Holds the secondary name computed at init, or the user's own text once ExtFieldValue has
        /// been set.
        /// </summary>
        private string extFieldValue = string.Empty;
        /// <summary>
        /// Used by OptionsAreaWidth when the extension gives no width of its own.
        /// </summary>
        readonly static int DefaultOptionsAreaWidth = 200;

        private string targetName;
        private string defaultName;
        readonly ITopWindow topWindow;
        readonly IExtensionEnvironment environment;
        /// <summary>
        /// Set for good by the ExtFieldValue setter, after which the secondary field stops
        /// following TargetName.
        /// </summary>
        bool extFieldModifiedByUser;
        object imageCore;
        TemplateInfo templateInfo;

        public ItemDescriptionViewModel(ITopWindow topWindow, TemplateInfo templateInfo, IExtensionEnvironment environment) {
            this.topWindow = topWindow;
            this.environment = environment;
            // Must come after the two fields above, because the TemplateInfo setter runs
            // OnTemplateInfoChanged, which reads Environment.
            this.TemplateInfo = templateInfo;
        }
        /// <summary>
        /// Runs only when TemplateInfo changes to a different reference. A null template leaves
        /// names, control and listener untouched.
        /// </summary>
        void OnTemplateInfoChanged() {
            if (this.TemplateInfo == null) return;

            var extObj = GetExtensionObj();
            if (extObj != null) {
                // The language passed here is fixed at this moment, while the delegate lets the
                // extension read environment.CurrentLanguage again later.
                extObj.Initialize(new DXGalleryExtensionArgs(Environment.Dte, () => environment.CurrentLanguage),
                    GetCurrentLanguage());

                this.ExtensionControl = extObj.CreateCustomizationControl();
            }

            // Both fields start equal, so DefaultName remembers the proposal even after the user
            // edits TargetName.
            targetName = defaultName = CreateTargetName();
            if (IsExtendedFieldSupports) {
                // The secondary name is then aligned with the primary one so their numeric
                // suffixes agree.
                extFieldValue = CreateExtFieldName();
                CorrectExtendedFieldName();
            }

            // The empty old value is ignored, since the "Init" branch of DoNotifyListener reads
            // only the new value.
            DoNotifyListener("Init", string.Empty, this.TargetName);
        }
        /// <summary>
        /// Converts the environment language to the short code handed to the extension. A language
        /// other than C# or Visual Basic throws ArgumentException and stops initialization.
        /// </summary>
        string GetCurrentLanguage() {
            switch (Environment.CurrentLanguage) {
                case TemplateLanguage.CSharp:
                    return "cs";
                case TemplateLanguage.VisualBasic:
                    return "vb";
                default:
                    throw new ArgumentException("Unknown Language");
            }
        }
        /// <summary>
        /// Aligns the numeric suffix of the primary name and the secondary name. After both are
        /// adjusted for the project, their digits are read, and if they differ both are set to the
        /// larger. For example, digits 3 and 1 make both names use 3. An empty digit string counts
        /// as -1, while a non-numeric one becomes 0 because TryParse writes 0 on failure.
        /// </summary>
        void CorrectExtendedFieldName() {
            var correctedPrimaryName = defaultName;
            var correctedExtFieldName = extFieldValue;

            correctedPrimaryName = NameGenerationHelper.CorrectItemNameDigit(this.Environment.Project, correctedPrimaryName);
            correctedExtFieldName = NameGenerationHelper.CorrectItemNameDigit(this.Environment.Project, correctedExtFieldName);

            string primaryPath, primaryExt;
            StringHelper.ParseDefaultItemName(correctedPrimaryName, out primaryPath, out primaryExt);
            string extFieldPath, extFieldExt;
            StringHelper.ParseDefaultItemName(correctedExtFieldName, out extFieldPath, out extFieldExt);

            string primaryNumberStr = NameGenerationHelper.GetItemNameDigit(primaryPath);
            string extFieldNumberStr = NameGenerationHelper.GetItemNameDigit(extFieldPath);
            int primaryIndex = -1;
            if (!string.IsNullOrEmpty(primaryNumberStr))
                int.TryParse(primaryNumberStr, out primaryIndex);
            int extFieldIndex = -1;
            if (!string.IsNullOrEmpty(extFieldNumberStr))
                int.TryParse(extFieldNumberStr, out extFieldIndex);

            // When the indexes already match, the names are stored exactly as CorrectItemNameDigit
            // returned them.
            if (primaryIndex != extFieldIndex) {
                var maxIndex = Math.Max(primaryIndex, extFieldIndex);

                primaryPath = NameGenerationHelper.SetItemNameDigit(primaryPath, maxIndex);
                extFieldPath = NameGenerationHelper.SetItemNameDigit(extFieldPath, maxIndex);

                correctedPrimaryName = string.Format("{0}{1}",
                    primaryPath, primaryExt);
                correctedExtFieldName = string.Format("{0}{1}",
                    extFieldPath, extFieldExt);
            }

            // TargetName is assigned through its field, so no property change or listener notice
            // fires here. The "Init" notice in OnTemplateInfoChanged follows afterwards.
            this.targetName = this.defaultName = correctedPrimaryName;
            this.extFieldValue = correctedExtFieldName;

            // The recursion ends only once a pass sees equal indexes, so it depends on
            // CorrectItemNameDigit settling on a name.
            if (primaryIndex != extFieldIndex) {
                CorrectExtendedFieldName(); // do check again in case both of names are exists
            }
        }

        /// <summary>
        /// Comparisons ignore case, and the common default name counts for both languages.
        /// </summary>
        public static bool IsCsDefaultName(string itemName) {
            return string.Equals(itemName, CsDefaultItemName, StringComparison.OrdinalIgnoreCase)
                || string.Equals(itemName, CommonDefaultItemName, StringComparison.OrdinalIgnoreCase);
        }
        public static bool IsVbDefaultName(string itemName) {
            return string.Equals(itemName, VbDefaultItemName, StringComparison.OrdinalIgnoreCase)
                || string.Equals(itemName, CommonDefaultItemName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Precedence is as follows. A project uses the stored name for the current platform. An
        /// extension with an extended field supplies its own primary name. Otherwise the name from
        /// settings is kept with the current language's extension. For example, "Report.cs" in a VB
        /// project whose template name is "DalratraReport1.vb" gives "Report.vb".
        /// </summary>
        protected string CreateTargetName() {
            if (Environment.Settings.TemplateType == TemplateType.Project) return Environment.ProjectNameStorage[Environment.CurrentPlatform];
            if (this.IsExtendedFieldSupports) return GetExtendedFieldObj().DefaultPrimaryItemName;

            var templateName = Environment.Settings.ItemName;
            var language = Environment.GetCurrentProjectLanguage();
            string templateNameFromTemplateData = GetDefaultTemplateName(language);

            // When the settings name has no dot, or the template's default name has none, the code
            // falls through to the template default.
            if (!string.IsNullOrEmpty(templateName)) {
                string path = GetBasePartTemplateName(templateName);

                string ext = GetExtensionPartTemplateName(templateNameFromTemplateData);
                if (path != null && ext != null) {
                    string pathExtName = path + ext;

                    // Special case: NOTE
                    // Normaly, we want to maintain customized item name in new item dialog box
                    // But when we switched project language from CS to VB (or VB to CS),
                    // new item location dialog won't re-initialize.
                    // To prevent 'past user issue', we need to return default name if it's
                    // equal to name from old language.

                    // NOTE: IsCs/VbDefaultName will prevent language-assembly issue when we
                    // change language (deep under the hood), or user open new item dialog box
                    // from item project and press OK directly.

                    if (language == TemplateLanguage.CSharp && !IsCsDefaultName(templateName))
                        return pathExtName;
                    if (language == TemplateLanguage.VisualBasic && !IsVbDefaultName(templateName))
                        return pathExtName;
                }
            }
            // Reached when settings hold no name, when either name lacks a dot, when the language
            // is neither C# nor Visual Basic, or when the settings name is a default name.
            return templateNameFromTemplateData;
        }
        /// <summary>
        /// Returns empty when no extended field is supported, so callers may use the result without
        /// a check.
        /// </summary>
        protected string CreateExtFieldName() {
            if (!this.IsExtendedFieldSupports) return string.Empty;

            return GetExtendedFieldObj().DefaultSecondaryItemName;
        }
        protected string GetDefaultTemplateName(TemplateLanguage language) {
            var templateData = TemplateInfo.GetData(language);
            return TemplateExtractor.GetDefaultName(Environment.Project, templateData);
        }

        internal static string GetBasePartTemplateName(string templateName) {
            string basePart, extensions;
            if (!SplitTemplateName(templateName, out basePart, out extensions))
                return null;

            return basePart;
        }
        internal static string GetExtensionPartTemplateName(string templateName) {
            string basePart, extensions;
            if (!SplitTemplateName(templateName, out basePart, out extensions))
                return null;

            return extensions;
        }
        /// <summary>
        /// Splits at the first dot, so everything after it counts as the extension. For example,
        /// "My.Form.cs" gives "My" and ".Form.cs". A name without a dot yields two nulls and false.
        /// </summary>
        internal static bool SplitTemplateName(string templateName, out string basePart, out string extensions) {
            basePart = extensions = null;

            var index = templateName.IndexOf('.');
            if (index == -1) return false;

            basePart = templateName.Substring(0, index);
            extensions = templateName.Substring(index, templateName.Length - index);
            return true;
        }

        public string Name {
            get { return TemplateInfo.Name; }
        }
        public string Description {
            get { return TemplateInfo.Description; }
        }
        public string TargetNameLabel {
            get { return IsExtendedFieldSupports ? GetExtendedFieldObj().PrimaryFieldLabel : GetTargetNameLabelCore(); }
        }
        /// <summary>
        /// Hidden rather than Collapsed, so the secondary field keeps its layout space.
        /// </summary>
        public Visibility ExtFieldVisibility {
            get {
                if (!TemplateInfo.ExtensionSupports) return Visibility.Hidden;
                if (!IsExtendedFieldSupports) return Visibility.Hidden;

                return Visibility.Visible;
            }
        }
        public string ExtFieldLabel {
            get { return IsExtendedFieldSupports ? GetExtendedFieldObj().SecondaryFieldLabel : string.Empty; }
        }
        public int OptionsAreaWidth {
            get {
                var extensionObj = GetExtensionObj();
                if (extensionObj != null) {
                    if (extensionObj.OptionsAreaWidth != null)
                        return extensionObj.OptionsAreaWidth.Value;
                }
                return DefaultOptionsAreaWidth;
            }
        }
        /// <summary>
        /// Until the user types into it, the value is recomputed from the current TargetName by the
        /// extension on every read, and the cached extFieldValue is ignored. Without an extended
        /// field it is always empty, even after a set.
        /// </summary>
        public string ExtFieldValue {
            get {
                if (!IsExtendedFieldSupports) return string.Empty;

                if (extFieldModifiedByUser) return extFieldValue;

                var egalleryExt = GetExtendedFieldObj();
                return egalleryExt.GetSecondaryFieldTextOnPrimaryFieldChanged(TargetName);
            }
            // No change notification is raised here.
            set {
                extFieldValue = value;
                extFieldModifiedByUser = true;
            }
        }
        public string TargetName {
            get { return targetName; }
            set {
                // Skipping equal values avoids redundant property-change events and listener
                // calls.
                if (TargetName == value) return;
                var oldValue = TargetName;
                targetName = value;
                OnPropertyChanged("TargetName");
                // Because ExtFieldValue is derived from TargetName, a binding must be told to
                // re-read it whenever TargetName changes.
                if (IsExtendedFieldSupports)
                    OnPropertyChanged("ExtFieldValue");

                DoNotifyListener("TargetName", oldValue, value);
            }
        }
        /// <summary>
        /// Loaded on the first read and cached. Changing TemplateInfo later does not reset it.
        /// </summary>
        public object Image {
            get {
                if (imageCore == null)
                    imageCore = LoadImage();
                return imageCore;
            }
        }
        public Visibility RenameBoxVisibility {
            get { return TemplateInfo.DisableRenaming ? Visibility.Hidden : Visibility.Visible; }
        }
        public Visibility ExtensionControlVisibility {
            get { return TemplateInfo.ExtensionSupports ? Visibility.Visible : Visibility.Collapsed; }
        }

        #region Options
        public virtual void DoInitOptionsPanel(IOptionsPanel panelOptions) {
            var extObj = GetExtensionObj();
            if (extObj == null) return;
            extObj.InitOptionsPanel(panelOptions);
        }
        public object ExtensionControl { get; private set; }
        /// <summary>
        /// Returns the AllowGenerate value of the extension control when that control implements
        /// the validation interface. Otherwise it returns false.
        /// </summary>
        public bool HasError() {
            if (!TemplateInfo.ExtensionSupports) return false;

            var validateObj = this.ExtensionControl as IAllowGenerateValidationSupports;
            if (validateObj == null) return false;

            return validateObj.AllowGenerate;
        }
        #endregion

        /// <summary>
        /// Only "TargetName" and "Init" are dispatched. Any other property name, or an extension
        /// without the notification interface, is ignored.
        /// </summary>
        protected virtual void DoNotifyListener(string propertyName, object oldValue, object newValue) {
            var listener = GetExtensionObj() as IGalleryNotificationSupports;
            if (listener == null) return;

            if (string.Equals(propertyName, "TargetName", System.StringComparison.Ordinal)) {
                listener.OnTargetNameChanged((string)oldValue, (string)newValue);
            }
            if (string.Equals(propertyName, "Init", System.StringComparison.Ordinal)) {
                listener.OnInitialized((string)newValue);
            }
        }
        /// <summary>
        /// Returns null when the template has no extension support. If the loaded extension object
        /// does not implement IGalleryExtension, it throws InvalidGalleryExtensionException.
        /// </summary>
        protected IGalleryExtension GetExtensionObj() {
            if (!TemplateInfo.ExtensionSupports) return null;

            TemplateInfo.EnsureExtensionType();
            var result = TemplateInfo.ExtensionObj as IGalleryExtension;
            if (result == null) throw new InvalidGalleryExtensionException();

            return result;
        }
        /// <summary>
        /// Returns null in two cases: the template has no extension, or the extension lacks
        /// extended-field support.
        /// </summary>
        protected IGalleryExtededFieldSupports GetExtendedFieldObj() {
            var ext = GetExtensionObj();
            if (ext == null) return null;

            var result = ext as IGalleryExtededFieldSupports;
            if (result == null) return null;

            return result;
        }
        /// <summary>
        /// Re-evaluated on every read through GetExtensionObj, so it can throw the same exception
        /// when the extension object is invalid.
        /// </summary>
        protected bool IsExtendedFieldSupports {
            get { return GetExtendedFieldObj() != null; }
        }

        /// <summary>
        /// Without a large image in the template, the value is a URI to the default image rather
        /// than a bitmap.
        /// </summary>
        protected virtual object LoadImage() {
            return TemplateInfo.LargeImage == null
                ? (object)new Uri(TemplateGalleryConstants.DefaultLargeImageUri, UriKind.Absolute)
                : FileHelper.CreateBitmapFromRawImage(TemplateInfo.LargeImage);
        }

        protected virtual string GetTargetNameLabelCore() {
            return IsProject ? "Project Name:" : "Item Name:";
        }
        protected internal virtual void OnPrepareGeneration() {
            CheckNameCore();
        }
        /// <summary>
        /// Goes through the TargetName setter, so a changed name raises change events and notifies
        /// the extension.
        /// </summary>
        protected virtual void CheckNameCore() {
            TargetName = ElementNameChecker.Check(TargetName, DefaultName, IsProject);
        }
        protected bool IsProject { get { return Environment.Settings.TemplateType == TemplateType.Project; } }
        public ITopWindow TopWindow { get { return this.topWindow; } }
        public string DefaultName {
            get { return defaultName; }
        }
        public TemplateInfo TemplateInfo {
            get { return templateInfo; }
            private set {
                if (templateInfo == value) return;
                templateInfo = value;
                OnTemplateInfoChanged();
            }
        }
        /// <summary>
        /// Releases the extension held by TemplateInfo. Any ExtensionControl built from it is not
        /// cleared here.
        /// </summary>
        public void Clear() {
            TemplateInfo.ReleaseExtension();
        }
        public IExtensionEnvironment Environment { get { return environment; } }
    }

    public static class ElementNameChecker {
        /// <summary>
        /// Project names are only trimmed. For items, the extension after the last dot of
        /// defaultName is appended unless already present. For example, with default "DXItem1.cs",
        /// "Report" and "Report." both give "Report.cs". A default name without a dot leaves the
        /// trimmed name unchanged.
        /// </summary>
        public static string Check(string sourceName, string defaultName, bool isProject) {
            string result = sourceName.Trim();
            if (isProject)
                return result;

            string targetExtension = GetDefaultExtension(defaultName);
            if (string.IsNullOrEmpty(targetExtension)) return result; // no check
            if (sourceName.EndsWith(targetExtension)) return result;

            if (result.Length > 0 && result.EndsWith("."))
                result = result.Remove(result.Length - 1); // don't append additional '.'

            return result + targetExtension;
        }
        static string GetDefaultExtension(string defaultName) {
            int index = defaultName.LastIndexOf('.');
            if (index == -1) return null;

            return defaultName.Substring(index);
        }
    }
}
