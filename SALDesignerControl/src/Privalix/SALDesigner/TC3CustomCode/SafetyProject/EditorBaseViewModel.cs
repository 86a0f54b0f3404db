using System;
using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Base of the view models of the project's group config, data type and lookup table editors:
    /// change notification, the edit permission and change report the document decides, and disposal.
    /// </summary>
    public abstract class EditorBaseViewModel : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// True where the document may be edited now.
        /// </summary>
        public abstract bool CanChange();

        /// <summary>
        /// Reports an edit to the document.
        /// </summary>
        public abstract void OnChanged();

        /// <summary>
        /// Makes every binding read its value again.
        /// </summary>
        public virtual void CompleteRefresh()
        {
            OnPropertyChanged(string.Empty);
        }

        protected void OnPropertyChanged(params string[] propertyNames)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                foreach (string propertyName in propertyNames)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                PropertyChanged = null;
            }
        }
    }
}
