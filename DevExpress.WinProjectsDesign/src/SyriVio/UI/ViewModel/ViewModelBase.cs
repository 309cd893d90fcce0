/*
 * Provides a base for view models that raise PropertyChanged through OnPropertyChanged, with a
 * debug-only check that a property name exists.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel {
    public abstract class ViewModelBase : INotifyPropertyChanged {
        protected virtual void OnPropertyChanged(string propertyName) {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        /// <summary>
        /// Because of Conditional("DEBUG"), calls to this method are dropped from builds that do
        /// not define DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName) {
            // The property is looked up by name on the runtime type of this instance, and the
            // method throws if it is not found.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
                throw new ArgumentException(string.Format("{0} property name is not found", propertyName));
        }
    }
}
