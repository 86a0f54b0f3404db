using System;
using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.ViewModel
{
    /// <summary>
    /// Base of the group config editor view models: change notification, the edit gate
    /// (CanChange/OnChanged) the tabs forward to the editor, and disposal.
    /// </summary>
    public abstract class GroupConfigBaseViewModel : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public abstract bool CanChange();

        public abstract void OnChanged();

        /// <summary>
        /// Tells the view that every property may have changed.
        /// </summary>
        public void CompleteRefresh()
        {
            OnPropertyChanged(string.Empty);
        }

        protected void OnPropertyChanged(params string[] propertyNames)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                foreach (string propertyName in propertyNames)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                PropertyChanged = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
