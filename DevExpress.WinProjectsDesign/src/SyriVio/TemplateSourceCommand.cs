using System;
using System.Text.RegularExpressions;
using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio {
    /// <summary>
    /// "TemplateSource=Source": adds the item template bound to that source (its BindTo name)
    /// without showing the gallery. An unknown source leaves the gallery to open.
    /// </summary>
    [System.CLSCompliant(false)]
    public class TemplateSourceCommand : GalleryCommandBase {
        /// <summary>
        /// Case is ignored, and everything after '=' is the source. Example: "templatesource=Grid"
        /// gives Grid.
        /// </summary>
        static readonly Regex regex = new Regex(@"^TemplateSource=(?<source>.+)$", RegexOptions.IgnoreCase);
        GalleryCommandResult result = GalleryCommandResult.Skipped;
        public TemplateSourceCommand(EnvDTE.DTE dte, WizardArgsInfo args) : base(dte, args) { }
        public static bool IsMatch(string commandId) {
            // Null text never matches.
            return commandId != null && regex.IsMatch(commandId);
        }
        protected override Regex CreateRegexCore() {
            return regex;
        }
        public override void Execute(string command) {
            string source = Regex.Match(command).Groups["source"].Value;
            foreach(TemplateInfo template in TemplateDataModelCache.DataModel.AllItemTemplates) {
                // Only the first template with a matching source is added; the rest are skipped.
                if(!string.Equals(template.TemplateSource, source, StringComparison.OrdinalIgnoreCase)) continue;
                // A null name makes MUTItemHelper use the template's default name.
                new MUTItemHelper(DTECore, template, null).AddItem();
                result = GalleryCommandResult.Processed;
                return;
            }
        }
        public override GalleryCommandResult GetResult() {
            return result;
        }
    }
}
