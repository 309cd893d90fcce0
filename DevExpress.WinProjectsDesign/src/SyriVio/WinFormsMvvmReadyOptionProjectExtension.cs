/*
 * Project extension with a single option, UseMvvm, which the user sets through a control bound to
 * a small view model. The view model writes straight through to the extension's Options object, so
 * DoWork sees the user's choice. When the option is on, InitializeParam names the main form
 * MainView. DoWork then adds an MVVMContext to the active designer, saves the project and renames
 * the designer item to MainView, and on the next designer load completion it forces the item to
 * serialize.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using DevExpress.SyriVio.Extensions;
using EnvDTE;
using System.ComponentModel.Design;
using DevExpress.Utils.MVVM.Design;
using DevExpress.Utils.MVVM;
using DevExpress.Utils.Design;

namespace DevExpress.Win.Projects.Design.SyriVio
{
	[CLSCompliant(false)]
	public class WinFormsMvvmReadyOptionProjectExtension : WinFormsProjectExtensionBase
	{
		private class Options {
            public Options(bool useMvvm) {
                this.UseMvvm = useMvvm;
            }
            public bool UseMvvm { get; set; }
		}
        /// <summary>
        /// Wraps the shared Options instance rather than copying it, so binding changes reach
        /// DoWork and InitializeParam.
        /// </summary>
        private class ViewModel {
            Options options;
            public ViewModel(Options options) {
                this.options = options;
            }
            public bool UseMvvm {
                get { return options.UseMvvm; }
                set { options.UseMvvm = value; }
            }
        }
		private static readonly string MvvmFriendlyItemName = "MainView";
		Options options;
		public WinFormsMvvmReadyOptionProjectExtension()
		{
			// MVVM stays off until the user turns it on.
			options = new Options(false);
		}
        public override void AddItem(IGalleryContext context) { }
        public override UIElement CreateControlCore()
		{
            return new WinFormsMvvmReadyOptionProjectExtensionControl() { DataContext = new ViewModel(options) }; 
		}
        protected override void DoWork(object dte, object solution, string projectName)
        {
            base.DoWork(dte, solution, projectName);
            if (options.UseMvvm)
                ApplyMvvmExtensions((EnvDTE.DTE)dte);
        }
        protected override void PreProcessTemplate(string dir)
        {
        }
        public override string InitializeParam(GalleryExtensionArgs args, string key, string value)
        {
            // Only the main form class name parameter is replaced, and only when MVVM is on; every
            // other key keeps its incoming value.
            if (key == "$MainFormClassName$" && options.UseMvvm)
                return MvvmFriendlyItemName;
            return value;
        }
        protected virtual void ApplyMvvmExtensions(EnvDTE.DTE dte) {
            IDesignerHost designerHost = dte.GetDesignerHost();
            if (designerHost == null)
                return;
            ProjectItem designerItem = dte.GetItem();
            designerHost.AddMvvmContext();
            designerItem.Document.Activate();
            designerItem.ContainingProject.Save(string.Empty);
            // Declared before it is assigned so that the lambda can unsubscribe itself; it
            // therefore runs once, on the first LoadComplete after subscription.
            EventHandler handler = null;
            handler = (ss, ee) => {
                designerHost.LoadComplete -= handler;
                designerItem.ForceSerialization();
            };
            // Subscribed before RenameItem runs, so a load that completes during the rename still
            // triggers the forced serialization.
            designerHost.LoadComplete += handler;
            RenameItem(designerItem, MvvmFriendlyItemName);
        }
	}
}
