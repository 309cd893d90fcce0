using System;
using DevExpress.DalratraEditors;
using DevExpress.DalratraEditors.Popup;
using DevExpress.DalratraEditors.Registrator;

namespace DevExpress.Win.Projects.Design.SyriVio {
    /// <summary>
    /// Options for one custom editor. Each generated class name is derived from EditorClassName,
    /// so changing it renames all of them.
    /// </summary>
    public class WinFormsCustomEditOptions : CustomObjectOptions {
        EditorClassInfo editorInfo;
        string editorClassName;

        public WinFormsCustomEditOptions()
            : base() {
            AllowCreateViewInfo = AllowCreatePainter = AllowCreatePopupForm = true;
            editorClassName = string.Empty;
        }
        public EditorClassInfo EditorInfo { get { return editorInfo; } }
        public bool AllowCreateViewInfo { get; set; }
        public bool AllowCreatePainter { get; set; }
        public bool AllowCreatePopupForm { get; set; }
        /// <summary>
        /// An empty name falls back to "Custom" plus the base editor's name, e.g. "CustomBaseEdit".
        /// </summary>
        public string EditorClassName {
            get {
                if(string.IsNullOrEmpty(editorClassName) && EditorInfo != null)
                    return "Custom" + EditorInfo.EditorType.Name;
                return editorClassName;
            }
            set { editorClassName = value; }
        }
        public string RepositoryItemTypeName { get { return "RepositoryItem" + EditorClassName; } }
        public string RegisterCustomEditMethodName { get { return "Register" + EditorClassName; } }
        public string CustomEditPopupFormTypeName { get { return EditorClassName + "PopupForm"; } }
        public bool EditorHasPopupForm { get { return typeof(PopupBaseEdit).IsAssignableFrom(EditorInfo.EditorType); } }
        public bool ShouldCreatePopupForm { get { return EditorHasPopupForm && AllowCreatePopupForm; } }
        /// <summary>
        /// The plain popup form leaves its size and result to the derived form, so those two
        /// members are generated only when the new form derives from it.
        /// </summary>
        public bool ShouldExtendPopupForm { get { return ShouldCreatePopupForm && GetPopupFormType() == DefaultPopupFormType; } }
        public Type DefaultPopupFormType { get { return typeof(PopupBaseForm); } }
        public Type GetPopupFormType() {
            return typeof(PopupContainerEdit).IsAssignableFrom(EditorInfo.EditorType) ? typeof(PopupContainerForm) : DefaultPopupFormType;
        }
        public void SetEditorInfo(EditorClassInfo info) {
            editorInfo = info;
        }
        /// <summary>
        /// The registration code names the generated view info and painter, or the base editor's
        /// own when they are not generated.
        /// </summary>
        public string GetViewInfoTypeName() {
            return AllowCreateViewInfo ? EditorClassName + "ViewInfo" : EditorInfo.ViewInfoType.Name;
        }
        public string GetPainterTypeName() {
            return AllowCreatePainter ? EditorClassName + "Painter" : EditorInfo.Painter.GetType().Name;
        }
        /// <summary>
        /// The drop-down button of a popup editor is drawn by an object painter, which the view
        /// info creates; it is generated only together with the painter.
        /// </summary>
        public bool ShouldCreateObjectPainter() {
            return AllowCreateViewInfo && AllowCreatePainter && EditorHasPopupForm;
        }
        public string GetObjectPainterTypeName() { return EditorClassName + "ButtonObjectPainter"; }
        public string GetObjectPainterBaseTypeName() { return "SkinEditorButtonPainter"; }
        public string GetObjectPainterActivationMethodName() { return "CreateEditorButtonPainter"; }
        public string GetObjectPainterActivationMethodReturnTypeName() { return "EditorButtonPainter"; }
    }
}
