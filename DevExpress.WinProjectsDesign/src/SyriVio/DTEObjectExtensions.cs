/*
 * Extension helpers that reach the Visual Studio designer of the active document and mark it as
 * changed. GetItem<T> checks for an active document and passes it to a selector, and
 * GetDesignerHost and GetItem are built on it. SetDirty on a designer host raises a
 * changing/changed pair for the root component through IComponentChangeService. SetDirty on a
 * project item first opens the item in a designer window, and ForceSerialization follows that with
 * a save.
 */
using System.ComponentModel.Design;
using DevExpress.Utils.MVVM.Design;
using DevExpress.Utils.MVVM;
using DevExpress.Utils.Design;
using System;
using DevExpress.Projects.SyriVio;
using System.Runtime.CompilerServices;
using EnvDTE;

namespace DevExpress.Win.Projects.Design.SyriVio {
    static class DTEObjectExtensions {
        /// <summary>
        /// Adds the MVVMContext to the host's container before asking for its designer, because the
        /// designer exists only for sited components. The default view model named MainViewModel is
        /// added only when that designer implements IMVVMContextDesigner.
        /// </summary>
        public static void AddMvvmContext(this IDesignerHost designerHost) {
            MVVMContext context = new MVVMContext();
            designerHost.Container.Add(context);
            IMVVMContextDesigner contextDesigner = designerHost.GetDesigner(context) as IMVVMContextDesigner;
            if (contextDesigner != null)
                contextDesigner.AddDefaultViewModel("MainViewModel");
        }
        public static IDesignerHost GetDesignerHost(this EnvDTE.DTE dte) {
            return dte.GetItem(x => x.ActiveWindow.Object as IDesignerHost);
        }
        public static ProjectItem GetItem(this EnvDTE.DTE dte) {
            return dte.GetItem(x => x.ProjectItem);
        }
        /// <summary>
        /// Returns default(T), which is null for the types used here, when no document is active,
        /// so callers must check the result.
        /// </summary>
        public static T GetItem<T>(this EnvDTE.DTE dte, Func<Document, T> func){
            Document activeDocument = dte.ActiveDocument;
            if (activeDocument != null)
                return func(activeDocument);
            return default(T);
        }
        public static void SetDirty(this ProjectItem item) {
            Window window = null;
            try {
                // Any exception from Open is swallowed and leaves window null, so the method then
                // does nothing.
                window = item.Open("{7651A702-06E5-11D1-8EBD-00A0C90F26EA}");
            } catch {
            }
            if (window != null) {
                IDesignerHost host = window.Object as IDesignerHost;
                if (host != null) {
                    host.SetDirty();
                }
            }
        }
        public static void SetDirty(this IDesignerHost designerHost) {
            IComponentChangeService changeService = designerHost.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            if (changeService != null) {
                // Changing must be raised before Changed; with no member given, the whole root
                // component is reported as modified.
                changeService.OnComponentChanging(designerHost.RootComponent, null);
                changeService.OnComponentChanged(designerHost.RootComponent, null, null, null);
            }
        }
        public static void ForceSerialization(this ProjectItem item) {
            item.SetDirty();
            item.Save(string.Empty);
        }
    }
}
