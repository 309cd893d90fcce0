using System.Text.RegularExpressions;
using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio {
    /// <summary>
    /// Stands for startup text that names no known command: nothing is run and the gallery opens
    /// as usual.
    /// </summary>
    [System.CLSCompliant(false)]
    public class GalleryNullCommand : GalleryCommandBase {
        public GalleryNullCommand(EnvDTE.DTE dte, WizardArgsInfo args) : base(dte, args) { }
        protected override Regex CreateRegexCore() {
            return new Regex(".*");
        }
        public override void Execute(string command) {
            // Unknown text names nothing to run; GetResult lets the gallery open.
        }
        public override GalleryCommandResult GetResult() {
            return GalleryCommandResult.Skipped;
        }
        public override bool IsNull { get { return true; } }
    }
}
