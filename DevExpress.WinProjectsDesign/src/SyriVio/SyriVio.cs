/*
 * Visual Studio template wizards that open the template gallery. SyriVio is the project-template
 * entry point. It supplies the gallery dialog factory, a project template generator, a command
 * runner bound to the base class's DTE and wizard arguments, and the startup context from the
 * gallery service. DXItemTemplateGallery reuses all of this but reports the Item template type and
 * uses an item generator.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Projects.SyriVio;
using DevExpress.Win.Projects.Design.SyriVio.UI;
using Microsoft.VisualStudio.TemplateWizard;
using DevExpress.Utils.Design;
using DevExpress.Win.Projects.Design.SyriVio.DTE;
using DevExpress.Utils.About;
namespace DevExpress.Win.Projects.Design.SyriVio {
    [System.CLSCompliant(false)]
    public class SyriVio : TemplateWizardBase {
        /// <summary>
        /// The parameterless constructor passes a null controller, while MUTImpGallery passes a
        /// DefaultNavigationController through the item subclass so the gallery receives a fixed
        /// template.
        /// </summary>
        public SyriVio() : this(null) { }
        public SyriVio(INavigationController controller) : base(controller) { }
        protected override TemplateDialogFactoryBase CreateDialogFactory() {
            return new TemplateGalleryDialogFactory();
        }
        protected override void DoRun(object obj, Dictionary<string, string> replacements, WizardRunKind runKind, object[] customParams) {
            // This runs before the base DoRun, with the product kind cast to a byte and the
            // wizard's custom parameters passed along unchanged.
            UAlgo.Default.DoEventTemplate((byte)ProductKind.DXperienceWin, this, customParams);
            base.DoRun(obj, replacements, runKind, customParams);
        }
        protected override TemplateType TemplateType {
            get {
                return TemplateType.Project;
            }
        }
        protected override object StartupContext {
            get {
                return DXGalleryServiceProvider.Service.GetStartupContext();
            }
        }
        protected override IDTETemplateGenerator CreateDteTemplateGeneratorCore() {
            return new DteProjectTemplateGenerator(this);
        }
        /// <summary>
        /// The runner captures the DteCore and ArgsCore values current at the moment it is created.
        /// </summary>
        protected override IGalleryCommandRunner CreateCommandRunner() {
            return new GalleryCommandRunner(DteCore, ArgsCore);
        }
        /// <summary>
        /// Only a DXDesignWindow can be shown; any other window type, or null, throws
        /// InvalidWindowTypeException before anything is displayed.
        /// </summary>
        protected override void ShowDialogCore(Window window) {
            DevExpress.Design.UI.DXDesignWindow designWindow = window as DevExpress.Design.UI.DXDesignWindow;
            if(designWindow == null) {
                throw new InvalidWindowTypeException();
            }
            // The callback gives ShowModal the handle of the Visual Studio main window.
            DevExpress.Design.UI.DXDesignWindow.ShowModal(designWindow, (disignWindowCore) => {
                return DteCore.MainWindow.HWnd;
            });
        }
    }
    /// <summary>
    /// This is the item-template variant: only TemplateType and the generator differ. The dialog,
    /// command runner, startup context and window display are inherited from SyriVio.
    /// </summary>
    [System.CLSCompliant(false)]
    public class DXItemTemplateGallery : SyriVio {
        public DXItemTemplateGallery() : this(null) { }
        public DXItemTemplateGallery(INavigationController controller) : base(controller) { }
        protected override TemplateType TemplateType {
            get {
                return TemplateType.Item;
            }
        }
        protected override IDTETemplateGenerator CreateDteTemplateGeneratorCore() {
            return new DteItemTemplateGenerator(this);
        }
    }
}
