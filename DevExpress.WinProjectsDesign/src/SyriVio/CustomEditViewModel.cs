/*
 * Exposes a WinFormsCustomEditOptions object to a bound WPF view. Each property reads and writes
 * straight through to the options and raises PropertyChanged so bindings refresh. The editor list
 * is built lazily on its first read from the registered editor classes, wrapped and sorted by
 * name. The constructor selects the entry that matches BaseEdit, which forces that load. Choosing
 * an editor pushes its EditInfo into the options and re-raises the two popup-form properties
 * derived from it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using DevExpress.DalratraEditors;
using DevExpress.DalratraEditors.Registrator;

namespace DevExpress.Win.Projects.Design.SyriVio {
    public class CustomEditViewModel : INotifyPropertyChanged {
        /// <summary>
        /// Stays null until Editors is first read, then is reused for the object's lifetime.
        /// </summary>
        ObservableCollection<EditorClassInfoViewModel> editorsViewModel = null;
        EditorClassInfoViewModel editor;
        WinFormsCustomEditOptions options;
        public CustomEditViewModel(WinFormsCustomEditOptions options) {
            this.options = options;
            // Through GetEditor this reads Editors, so an overriding DoLoadEditors runs here,
            // before any subclass constructor body.
            Editor = GetDefaultEditor();
        }
        protected virtual EditorClassInfoViewModel GetDefaultEditor() {
            return GetEditor(typeof(BaseEdit));
        }
        public ObservableCollection<EditorClassInfoViewModel> Editors {
            get {
                if (editorsViewModel == null) {
                    editorsViewModel = DoLoadEditors();
                }
                return editorsViewModel;
            }
        }
        public EditorClassInfoViewModel Editor {
            get { return editor; }
            set {
                // Reassigning the current item returns early, so the options are not rewritten and
                // no events fire.
                if (Editor == value)
                    return;
                editor = value;
                Options.SetEditorInfo(value.EditInfo);
                // Raised after the options are updated, because both properties read their values
                // from the options.
                RaisePropertyChanged("EditorHasPopupForm");
                RaisePropertyChanged("AllowCreatePopupForm");
            }
        }

        protected virtual ObservableCollection<EditorClassInfoViewModel> DoLoadEditors() {
            List<EditorClassInfoViewModel> result = new List<EditorClassInfoViewModel>();
            foreach(EditorClassInfo info in EditorRegistrationInfo.Default.Editors) {
                result.Add(new EditorClassInfoViewModel(info));
            }
            // Orders the editors by CompareTo on their names, which is a culture-sensitive
            // comparison.
            result.Sort((x, y) => {
                return x.Name.CompareTo(y.Name);
            });
            return new ObservableCollection<EditorClassInfoViewModel>(result);
        }
        public bool? AllowCreatePainter {
            get { return Options.AllowCreatePainter; }
            // A null value makes value.Value throw InvalidOperationException.
            set { Options.AllowCreatePainter = value.Value; }
        }

        public WinFormsCustomEditOptions Options { get { return options; } }
        public bool? AllowCreateViewInfo {
            get { return Options.AllowCreateViewInfo; }
            set { Options.AllowCreateViewInfo = value.Value; }
        }

        public String EditorClassName {
            get { return Options.EditorClassName; }
            set {
                if (Options.EditorClassName == value)
                    return;
                Options.EditorClassName = value;
                RaisePropertyChanged("EditorClassName");
            }
        }

        public Visibility EditorHasPopupForm {
            get {
                // Hidden still reserves layout space, unlike Visibility.Collapsed.
                return Options.EditorHasPopupForm ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public Boolean AllowCreatePopupForm {
            get { return Options.AllowCreatePopupForm; }
            set {
                if(Options.AllowCreatePopupForm == value)
                    return;
                Options.AllowCreatePopupForm = value;
                RaisePropertyChanged("EditorClassName");
            }
        }
        /// <summary>
        /// Returns the first match in name order, or null if no editor matches.
        /// </summary>
        protected EditorClassInfoViewModel GetEditor(Type type) {
            foreach(EditorClassInfoViewModel item in Editors) {
                if(item.IsMatch(type))
                    return item;
            }
            return null;
        }
        protected void RaisePropertyChanged(string propertyName) {
            // The null check skips raising the event when there are no subscribers.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
