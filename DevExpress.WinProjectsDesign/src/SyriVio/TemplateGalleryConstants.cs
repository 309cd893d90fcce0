namespace DevExpress.Win.Projects.Design.SyriVio {
    /// <summary>
    /// Images shown for a template that brings none of its own (blank placeholders).
    /// </summary>
    public static class TemplateGalleryConstants {
        public const string DefaultSmallImageUri = "pack://application:,,,/DevExpress.Win.Projects.v16.2.Design;component/Images/DefaultSmall.png";
        public const string DefaultLargeImageUri = "pack://application:,,,/DevExpress.Win.Projects.v16.2.Design;component/Images/DefaultLarge.png";
    }
}
