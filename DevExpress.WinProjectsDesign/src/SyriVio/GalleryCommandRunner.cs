/*
 * Turns the gallery's startup context into a command and runs it. GalleryCommandRunner reads the
 * context's Parameters string and hands it to GalleryCommandBase.CreateCommand, which asks each
 * candidate type's IsMatch in turn and falls back to GalleryNullCommand. It then calls Execute
 * with the same string and returns the command's GetResult. Subclasses supply their pattern
 * through CreateRegexCore, and the Regex property builds it on first use.
 */
using System;
using System.Collections.Generic;
using DevExpress.Projects.SyriVio;
using DevExpress.Utils.Design;
namespace DevExpress.Win.Projects.Design.SyriVio {
    [System.CLSCompliant(false)]
    public class GalleryCommandRunner : IGalleryCommandRunner {
        EnvDTE.DTE dte;
        WizardArgsInfo args;
        public GalleryCommandRunner(EnvDTE.DTE dte, WizardArgsInfo args) {
            this.dte = dte;
            this.args = args;
        }
        /// <summary>
        /// The replacements dictionary is not read here; the command sees only the context's
        /// parameter string.
        /// </summary>
        GalleryCommandResult IGalleryCommandRunner.RunCommand(Dictionary<string, string> replacements) {
            DevExpress.Utils.Design.GalleryStartupContext context = DevExpress.Utils.Design.DXGalleryServiceProvider.Service.GetStartupContext();
            // Without a startup context no command is created, and the wizard gets Skipped.
            if(context.IsNull)
                return GalleryCommandResult.Skipped;
            string data = context.Parameters;
            GalleryCommandBase command = GalleryCommandBase.CreateCommand(data, dte, args);
            command.Execute(data);
            return command.GetResult();
        }
    }
    [System.CLSCompliant(false)]
    public abstract class GalleryCommandBase {
        EnvDTE.DTE dte;
        WizardArgsInfo args;
        System.Text.RegularExpressions.Regex regexCore;
        public abstract void Execute(string command);
        public abstract GalleryCommandResult GetResult();
        public static GalleryCommandBase CreateCommand(string commandId, EnvDTE.DTE dte, WizardArgsInfo args) {
            // The order of checks matters: a string accepted by both patterns becomes an
            // AddItemGalleryCommand, and a string neither accepts gets the null command rather
            // than a null reference.
            if(AddItemGalleryCommand.IsMatch(commandId))
                return new AddItemGalleryCommand(dte, args);
            if(TemplateSourceCommand.IsMatch(commandId))
                return new TemplateSourceCommand(dte, args);
            return new GalleryNullCommand(dte, args);
        }
        public GalleryCommandBase(EnvDTE.DTE dte, WizardArgsInfo args) {
            this.dte = dte;
            this.args = args;
        }
        protected abstract System.Text.RegularExpressions.Regex CreateRegexCore();
        public System.Text.RegularExpressions.Regex Regex {
            get {
                // CreateRegexCore runs once per instance, on the first read, unless it returns
                // null.
                if(regexCore == null)
                    regexCore = CreateRegexCore();
                return regexCore;
            }
        }
        public EnvDTE.DTE DTECore {
            get {
                return dte;
            }
        }
        public WizardArgsInfo Args {
            get {
                return args;
            }
        }
        public virtual bool IsNull {
            get {
                return false;
            }
        }
    }
}
