using System;
using System.ComponentModel;
using System.Windows.Input;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities
{
    /// <summary>
    /// A command that runs the given delegates; without a can-execute predicate it can always execute.
    /// Once disposed it drops its delegates and can no longer execute.
    /// </summary>
    public class DelegateCommand : ICommand, INotifyPropertyChanged, IDisposable
    {
        private Action<object> mExecute;
        private Predicate<object> mCanExecute;

        public event PropertyChangedEventHandler PropertyChanged;

        public DelegateCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public DelegateCommand(Action<object> execute, Predicate<object> canExecute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            mExecute = execute;
            mCanExecute = canExecute;
        }

        /// <summary>
        /// Re-queried by WPF whenever the command manager suggests it.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return mExecute != null && (mCanExecute == null || mCanExecute(parameter));
        }

        public void Execute(object parameter)
        {
            if (mExecute != null)
            {
                mExecute(parameter);
            }
        }

        public void Dispose()
        {
            mExecute = null;
            mCanExecute = null;
        }

        protected virtual void OnPropertyChanged(params string[] propertyNames)
        {
            var handler = PropertyChanged;
            if (handler != null && propertyNames != null)
            {
                foreach (var propertyName in propertyNames)
                    handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
