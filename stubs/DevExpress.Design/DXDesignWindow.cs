// Stands in for DevExpress.Design.UI.DXDesignWindow (DevExpress design-time library): the WPF
// window base of design-time dialogs, shown modally over a Win32 owner such as Visual Studio.
using System;
using System.Windows;
using System.Windows.Interop;

namespace DevExpress.Design.UI {
    public class DXDesignWindow : Window {
        public static bool? ShowModal(DXDesignWindow window, Func<DXDesignWindow, IntPtr> getOwnerHandle) {
            new WindowInteropHelper(window).Owner = getOwnerHandle(window);
            return window.ShowDialog();
        }
    }
}
