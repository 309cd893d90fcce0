/*
 * Wraps one EditorClassInfo for display; Name is read from it on each access.
 */
using System;
using DevExpress.DalratraEditors.Registrator;

namespace DevExpress.Win.Projects.Design.SyriVio {
    /// <summary>
    /// One registered editor in the custom-editor wizard's list.
    /// </summary>
    public class EditorClassInfoViewModel {
        public EditorClassInfoViewModel(EditorClassInfo info) {
            EditInfo = info;
        }
        public EditorClassInfo EditInfo { get; private set; }
        public string Name { get { return EditInfo.Name; } }
        /// <summary>
        /// Exact type identity: a subclass of the editor type does not match.
        /// </summary>
        public bool IsMatch(Type type) {
            return EditInfo.EditorType == type;
        }
    }
}
