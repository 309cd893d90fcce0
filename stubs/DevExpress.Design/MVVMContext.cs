// Stands in for DevExpress.Utils.MVVM.MVVMContext and DevExpress.Utils.MVVM.Design.IMVVMContextDesigner
// (DevExpress WinForms MVVM): the component that ties a form to its view model, and its designer.
using System.ComponentModel;

namespace DevExpress.Utils.MVVM {
    public class MVVMContext : Component { }
}
namespace DevExpress.Utils.MVVM.Design {
    public interface IMVVMContextDesigner {
        void AddDefaultViewModel(string viewModelName);
    }
}
