using System;
using System.Windows.Input;
using System.Globalization;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands
{
    /// <summary>
    /// Base for commands bound to one object of type U; Init must be called before CanExecute or
    /// Execute use Object or the directory.
    /// </summary>
    internal abstract class CommandBase<U> : ICommand
    {
        public abstract string HeaderName
        {
            get;
        }
        #region Public Properties

        /// <summary>
        /// Gets the object the command works on.
        /// </summary>
        /// <value>The object the command works on.</value>
        public U Object
        {
            get; private set;
        }
        
        /// <summary>
        /// Gets the alias device directory
        /// </summary>
        /// <value>The alias device directory.</value>
        protected AliasDeviceDirectory AliasDeviceDirectory
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the culture info.
        /// </summary>
        /// <value>The culture info.</value>
        public CultureInfo CultureInfo
        {
            get;
            private set;
        }
        #endregion

        /// <summary>
        /// Initializes the command.
        /// </summary>
        /// <param name="obj">The object the command works on.</param>
        /// <param name="aliasDeviceDirectory">The alias device directory.</param>
        /// <param name="cultureInfo">The culture info.</param>
        public void Init(U obj, AliasDeviceDirectory aliasDeviceDirectory, CultureInfo cultureInfo)
        {
            // Init may be called again to rebind the command; all three values are replaced
            // together.
            this.Object = obj;
            this.AliasDeviceDirectory = aliasDeviceDirectory;
            this.CultureInfo = cultureInfo;
        }

        /// <summary>
        /// Occurs when the CanExecute value for the command changes.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // CanExecute state is refreshed through WPF's global requery rather than per-command
            // notification.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Determines whether the specified parameter can be executed.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>
        ///   <c>true</c> if this instance can execute the specified parameter; otherwise, <c>false</c>.
        /// </returns>
        public abstract bool CanExecute(object parameter);

        /// <summary>
        /// Executes the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public abstract void Execute(object parameter);

    }
}
