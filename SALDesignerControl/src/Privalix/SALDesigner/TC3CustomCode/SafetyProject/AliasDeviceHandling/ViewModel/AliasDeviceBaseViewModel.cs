using System;
using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    /// <summary>
    /// Base of the alias device editor's view models: property change notification, whether the
    /// device may be changed now and the report of a change (both given by the editor's view
    /// model), and disposal.
    /// </summary>
    public abstract class AliasDeviceBaseViewModel : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public abstract bool CanChange();

        public abstract void OnChanged();

        /// <summary>
        /// Makes every binding read its value again.
        /// </summary>
        internal virtual void CompleteRefresh()
        {
            OnPropertyChanged(string.Empty);
        }

        protected internal void OnPropertyChanged(params string[] propertyNames)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                foreach (string propertyName in propertyNames)
                    handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
