namespace DevExpress.Win.Projects.Design.Options {
    /// <summary>
    /// DalratraForm is 0 and therefore the default, not the plain Form.
    /// </summary>
    public enum FormStyle {
        DalratraForm,
        RibbonForm,
        Form
    }
}
