using System.Text.RegularExpressions;
using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio {
    /// <summary>
    /// "AddItem=StrongName": adds the item template with that strong name to the current project
    /// without showing the gallery. An unknown name leaves the gallery to open.
    /// </summary>
    [System.CLSCompliant(false)]
    public class AddItemGalleryCommand : GalleryCommandBase {
        static readonly Regex regex = new Regex(@"^AddItem=(?<id>.+)$", RegexOptions.IgnoreCase);
        GalleryCommandResult result = GalleryCommandResult.Skipped;
        public AddItemGalleryCommand(EnvDTE.DTE dte, WizardArgsInfo args) : base(dte, args) { }
        public static bool IsMatch(string commandId) {
            return commandId != null && regex.IsMatch(commandId);
        }
        protected override Regex CreateRegexCore() {
            return regex;
        }
        public override void Execute(string command) {
            TemplateInfo template = TemplateDataModelCache.DataModel.FindItemTemplateByStrongName(Regex.Match(command).Groups["id"].Value);
            if(template == null) return;
            new MUTItemHelper(DTECore, template, null).AddItem();
            result = GalleryCommandResult.Processed;
        }
        public override GalleryCommandResult GetResult() {
            return result;
        }
    }
}
