namespace DevExpress.Win.Projects.Design.SyriVio.VS {
    /// <summary>
    /// The wizard a .vstemplate names in its WizardExtension element, if any.
    /// </summary>
    public class VsTemplateFileInfo {
        public VsTemplateFileInfo(string assembly, string typeName) {
            Assembly = assembly;
            TypeName = typeName;
        }
        public string Assembly { get; private set; }
        public string TypeName { get; private set; }
        public bool HasWizardExtensions { get { return !string.IsNullOrEmpty(Assembly) && !string.IsNullOrEmpty(TypeName); } }
    }
}
