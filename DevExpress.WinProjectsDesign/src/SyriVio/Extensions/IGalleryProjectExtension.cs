namespace DevExpress.SyriVio.Extensions {
    /// <summary>
    /// An extension of a project template: it may change the extracted template and works on the
    /// solution once the project exists.
    /// </summary>
    [System.CLSCompliant(false)]
    public interface IGalleryProjectExtension : IGalleryExtension {
        void DoWork(object dte, object solution, string projectName);
        void PreProcessTemplate(string dir);
    }
}
