// Stands in for the DevExpress WinForms editors library (DevExpress.XtraEditors) as part 003's
// custom-editor wizard uses it: the editor base classes it derives from by name, and the editor
// registry it lists editors from.
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.DalratraEditors.Drawing;
using DevExpress.DalratraEditors.Registrator;
using DevExpress.DalratraEditors.Repository;
using DevExpress.DalratraEditors.ViewInfo;

namespace DevExpress.DalratraEditors {
    public class BaseEdit : System.Windows.Forms.Control { }
    public class PopupBaseEdit : BaseEdit { }
    public class PopupContainerEdit : PopupBaseEdit { }
    public static class DalratraMessageBox {
        public static System.Windows.Forms.DialogResult Show(string text) {
            // Shows a plain WinForms message box, without the library's skinning.
            return System.Windows.Forms.MessageBox.Show(text);
        }
    }
}
namespace DevExpress.DalratraEditors.Repository {
    public class RepositoryItem : System.ComponentModel.Component { }
    public class RepositoryItemPopupBase : RepositoryItem { }
    public class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase { }
}
namespace DevExpress.DalratraEditors.ViewInfo {
    public class BaseEditViewInfo { }
    public class PopupBaseEditViewInfo : BaseEditViewInfo { }
}
namespace DevExpress.DalratraEditors.Drawing {
    public class BaseEditPainter { }
    public class ButtonEditPainter : BaseEditPainter { }
}
namespace DevExpress.DalratraEditors.Popup {
    public class PopupBaseForm : System.Windows.Forms.Form { }
    public class PopupContainerForm : PopupBaseForm { }
}
namespace DevExpress.Skins {
    public interface ISkinProvider { string SkinName { get; } }
}
namespace DevExpress.DalratraEditors.Registrator {
    /// <summary>One registered editor: its name, its classes and a painter instance.</summary>
    public class EditorClassInfo {
        public EditorClassInfo(string name, Type editorType, Type repositoryType, Type viewInfoType, BaseEditPainter painter, bool designTimeVisible, Image image) {
            Name = name;
            EditorType = editorType;
            RepositoryType = repositoryType;
            ViewInfoType = viewInfoType;
            Painter = painter;
        }
        public string Name { get; private set; }
        public Type EditorType { get; private set; }
        public Type RepositoryType { get; private set; }
        public Type ViewInfoType { get; private set; }
        public BaseEditPainter Painter { get; private set; }
    }
    /// <summary>The editors known to the designer; the library's own ones are registered first.</summary>
    public class EditorRegistrationInfo {
        static EditorRegistrationInfo defaultInfo;
        public static EditorRegistrationInfo Default {
            get {
                if(defaultInfo == null) {
                    defaultInfo = new EditorRegistrationInfo();
                    // Only these two are registered, while the library's Default registry lists
                    // all of its editors, such as text and button edits.
                    defaultInfo.Editors.Add(new EditorClassInfo("BaseEdit", typeof(BaseEdit), typeof(RepositoryItem), typeof(BaseEditViewInfo), new BaseEditPainter(), false, null));
                    defaultInfo.Editors.Add(new EditorClassInfo("PopupContainerEdit", typeof(PopupContainerEdit), typeof(RepositoryItemPopupContainerEdit), typeof(PopupBaseEditViewInfo), new ButtonEditPainter(), true, null));
                }
                return defaultInfo;
            }
        }
        public List<EditorClassInfo> Editors { get; } = new List<EditorClassInfo>();
    }
}
