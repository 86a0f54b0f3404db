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

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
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
