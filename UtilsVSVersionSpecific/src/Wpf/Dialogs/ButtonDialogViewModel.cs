/*
 * A WPF view model that rebuilds the Windows Forms message-box button sets. The constructor takes
 * a MessageBoxButtons value and a default-button position, then sets a title, builds one command
 * per button and gives Result a starting value chosen per button set. When a command runs, it
 * writes its own DialogResult into Result and then raises RequestClose, so the hosting view can
 * close and read the outcome. The view should call OnClosed afterwards, which disposes any
 * disposable commands and clears Commands. Derived classes can override OnCommandCanExecute to
 * enable or disable buttons by result.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs
{
    using JetBrains.Annotations;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using System.Windows.Input;

    [PublicAPI]
    public class ButtonDialogViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised only from OnCommandExecute, after Result already holds the chosen value, so a
        /// handler that reads Result sees the button that was pressed.
        /// </summary>
        public event EventHandler RequestClose;

        private string mTitle;

        public string Title
        {
            get => mTitle;

            private set
            {
                // Strings are compared by value, so setting the same text again raises no
                // PropertyChanged.
                if (value != mTitle)
                {
                    mTitle = value;
                    OnPropertyChanged(nameof(Title));
                }
            }
        }

        private IEnumerable<ICommand> mCommands;

        public IEnumerable<ICommand> Commands
        {
            get => mCommands;

            private set
            {
                // Compares by reference, so a new sequence holding the same commands still
                // notifies. Clearing to null in DestroyCommands notifies once.
                if (!ReferenceEquals(value, mCommands))
                {
                    mCommands = value;
                    OnPropertyChanged(nameof(Commands));
                }
            }
        }

        private DialogResult mResult;

        public DialogResult Result
        {
            get => mResult;

            private set
            {
                // Setting the value Result already holds raises nothing. For example, OKCancel
                // starts as Cancel, so pressing Cancel changes nothing here, but RequestClose is
                // still raised.
                if (value != mResult)
                {
                    mResult = value;
                    OnPropertyChanged(nameof(Result));
                }
            }
        }

        /// <summary>
        /// The shorter constructors all chain into the four-argument one. A missing title becomes
        /// null, and a missing default button becomes Button1.
        /// </summary>
        protected internal ButtonDialogViewModel(MessageBoxButtons buttons)
            : this(null, buttons)
        {
            // nothing to do here...
        }

        protected internal ButtonDialogViewModel(string dialogTitle, MessageBoxButtons buttons)
            : this(dialogTitle, buttons, MessageBoxDefaultButton.Button1)
        {
            // nothing to do here...
        }

        protected internal ButtonDialogViewModel(MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
            : this(null, buttons, defaultButton)
        {
            // nothing to do here...
        }

        protected internal ButtonDialogViewModel(string dialogTitle, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            // A null, empty or whitespace-only title falls back to the resource default.
            Title = string.IsNullOrWhiteSpace(dialogTitle) ? Resources.DefaultDialogWindowTitle : dialogTitle;
            // Commands are built before Result, so an invalid button set or default combination
            // throws from CreateCommands and the constructor fails before GetInitialDialogResult
            // runs.
            Commands = CreateCommands(buttons, defaultButton);
            Result = GetInitialDialogResult(buttons);
        }

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(params string[] propertyNames)
        {
            // Copying the delegate to a local keeps a handler that unsubscribes between the null
            // check and the call from causing a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
            {
                if (propertyNames != null)
                {
                    foreach (var propertyName in propertyNames)
                        handler(this, new PropertyChangedEventArgs(propertyName));
                }
                else
                {
                    handler(this, new PropertyChangedEventArgs(null));
                }
            }
        }

        #endregion

        /// <summary>
        /// A command for one dialog button. It carries the caption and the default and cancel
        /// flags, and it adapts parameterless callbacks to the object-parameter delegates
        /// DelegateCommand takes.
        /// </summary>
        protected class ButtonDialogCommand : DelegateCommand, INotifyPropertyChanged
        {
            public string Name { get; private set; }
            public bool IsDefault { get; private set; }
            public bool IsCancel { get; private set; }

            public ButtonDialogCommand(string name, bool isDefault, bool isCancel, Action execute, Func<bool> canExecute)
                : base(param => execute(), canExecute == null ? null : new Predicate<object>(param => canExecute()))
            {
                Name      = name;
                IsDefault = isDefault;
                IsCancel  = isCancel;
            }

            #region Implementation of INotifyPropertyChanged

            public new event PropertyChangedEventHandler PropertyChanged;

            [NotifyPropertyChangedInvocator]
            protected new virtual void OnPropertyChanged(params string[] propertyNames)
            {
                var handler = PropertyChanged;
                if (handler != null && propertyNames != null)
                {
                    foreach (var propertyName in propertyNames)
                        handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            #endregion
        }

        /// <summary>
        /// Overrides should call this base version, or the commands are not disposed and Commands
        /// is not cleared.
        /// </summary>
        protected internal virtual void OnClosed()
        {
            DestroyCommands();
        }

        protected void DestroyCommands()
        {
            // The null check makes repeated calls harmless, because the first call leaves Commands
            // null.
            if (Commands != null)
            {
                // Only commands that implement IDisposable are disposed, and all others are simply
                // dropped.
                foreach (var disposable in Commands.OfType<IDisposable>())
                    disposable.Dispose();

                // Setting Commands to null raises PropertyChanged, so a bound view sees the button
                // list go away.
                Commands = null;
            }
        }

        /// <summary>
        /// Commands are returned in button order, and ButtonN marks the Nth command as default. For
        /// example, YesNo with Button2 gives Yes (not default, not cancel) and No (default and
        /// cancel).
        /// </summary>
        private IEnumerable<ICommand> CreateCommands(MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            // A default-button value other than Button1 to Button3 is rejected here with
            // NotSupportedException, even though the message names the buttons.
            switch (defaultButton)
            {
                case MessageBoxDefaultButton.Button1:
                case MessageBoxDefaultButton.Button2:
                case MessageBoxDefaultButton.Button3:
                    switch (buttons)
                    {
                        case MessageBoxButtons.OK:
                            // OK has only one button, so any default other than Button1 is an
                            // invalid combination.
                            if (defaultButton != MessageBoxDefaultButton.Button1)
                                throw new ArgumentException(Resources.InvalidMessageBoxButtonsAndMessageBoxDefaultButtonCombination);

                            // The single OK command is both default and cancel, so the same button
                            // serves both roles.
                            return new[]
                                   {
                                       CreateCommands(DialogResult.OK, Resources.OkHeader, defaultButton == MessageBoxDefaultButton.Button1, true)
                                   };

                        case MessageBoxButtons.OKCancel:
                            switch (defaultButton)
                            {
                                case MessageBoxDefaultButton.Button1:
                                case MessageBoxDefaultButton.Button2:
                                    // In two-button sets only Button1 and Button2 are valid, and
                                    // Cancel is always the cancel command.
                                    return new[]
                                           {
                                               CreateCommands(DialogResult.OK, Resources.OkHeader, defaultButton == MessageBoxDefaultButton.Button1, false),
                                               CreateCommands(DialogResult.Cancel, Resources.CancelHeader, defaultButton == MessageBoxDefaultButton.Button2, true),
                                           };

                                default:
                                    throw new ArgumentException(Resources.InvalidMessageBoxButtonsAndMessageBoxDefaultButtonCombination);
                            }

                        case MessageBoxButtons.AbortRetryIgnore:
                            switch (defaultButton)
                            {
                                case MessageBoxDefaultButton.Button1:
                                case MessageBoxDefaultButton.Button2:
                                case MessageBoxDefaultButton.Button3:
                                    // No command in this set is flagged as cancel.
                                    return new[]
                                           {
                                               CreateCommands(DialogResult.Abort, Resources.AbortHeader, defaultButton == MessageBoxDefaultButton.Button1, false),
                                               CreateCommands(DialogResult.Retry, Resources.RetryHeader, defaultButton == MessageBoxDefaultButton.Button2, false),
                                               CreateCommands(DialogResult.Ignore, Resources.IgnoreHeader, defaultButton == MessageBoxDefaultButton.Button3, false),
                                           };

                                default:
                                    throw new ArgumentException(Resources.InvalidMessageBoxButtonsAndMessageBoxDefaultButtonCombination);
                            }

                        case MessageBoxButtons.YesNoCancel:
                            switch (defaultButton)
                            {
                                case MessageBoxDefaultButton.Button1:
                                case MessageBoxDefaultButton.Button2:
                                case MessageBoxDefaultButton.Button3:
                                    // Cancel, the third button, is the cancel command whichever
                                    // button is default.
                                    return new[]
                                           {
                                               CreateCommands(DialogResult.Yes, Resources.YesHeader, defaultButton == MessageBoxDefaultButton.Button1, false),
                                               CreateCommands(DialogResult.No, Resources.NoHeader, defaultButton == MessageBoxDefaultButton.Button2, false),
                                               CreateCommands(DialogResult.Cancel, Resources.CancelHeader, defaultButton == MessageBoxDefaultButton.Button3, true),
                                           };

                                default:
                                    throw new ArgumentException(Resources.InvalidMessageBoxButtonsAndMessageBoxDefaultButtonCombination);
                            }

                        case MessageBoxButtons.YesNo:
                            switch (defaultButton)
                            {
                                case MessageBoxDefaultButton.Button1:
                                case MessageBoxDefaultButton.Button2:
                                    // With no Cancel button, No acts as the cancel command.
                                    return new[]
                                           {
                                               CreateCommands(DialogResult.Yes, Resources.YesHeader, defaultButton == MessageBoxDefaultButton.Button1, false),
                                               CreateCommands(DialogResult.No, Resources.NoHeader, defaultButton == MessageBoxDefaultButton.Button2, true),
                                           };

                                default:
                                    throw new ArgumentException(Resources.InvalidMessageBoxButtonsAndMessageBoxDefaultButtonCombination);
                            }

                        case MessageBoxButtons.RetryCancel:
                            switch (defaultButton)
                            {
                                case MessageBoxDefaultButton.Button1:
                                case MessageBoxDefaultButton.Button2:
                                    return new[]
                                           {
                                               CreateCommands(DialogResult.Retry, Resources.RetryHeader, defaultButton == MessageBoxDefaultButton.Button1, false),
                                               CreateCommands(DialogResult.Cancel, Resources.CancelHeader, defaultButton == MessageBoxDefaultButton.Button2, true),
                                           };

                                default:
                                    throw new ArgumentException(Resources.InvalidMessageBoxButtonsAndMessageBoxDefaultButtonCombination);
                            }

                        // Any other MessageBoxButtons value is reported as unsupported.
                        default:
                            throw new NotSupportedException(Resources.InvalidMessageBoxButtons);
                    }

                default:
                    throw new NotSupportedException(Resources.InvalidMessageBoxButtons);
            }
        }

        /// <summary>
        /// Each call captures its own result in the closures, so every button reports its own
        /// DialogResult and asks OnCommandCanExecute about that value.
        /// </summary>
        private ICommand CreateCommands(DialogResult result, string name, bool isDefault, bool isCancel)
        {
            var execute   = new Action(() => OnCommandExecute(result));
            var canExecute = new Func<bool>(() => OnCommandCanExecute(result));

            return new ButtonDialogCommand(name, isDefault, isCancel, execute, canExecute);
        }

        /// <summary>
        /// This method is called to determine whether the command is enabled. <br />
        /// Implement it in derived classes to control the commands' enabled status.
        /// </summary>
        protected virtual bool OnCommandCanExecute(DialogResult result)
        {
            // The base version keeps every button enabled.
            return true;
        }

        private void OnCommandExecute(DialogResult result)
        {
            // Result is written before RequestClose is raised, so listeners read the final value.
            Result = result;

            var handler = RequestClose;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gives the value Result holds before any button runs: OK for a lone OK button, Cancel for
        /// sets that contain Cancel, No for YesNo and Ignore for AbortRetryIgnore.
        /// </summary>
        private DialogResult GetInitialDialogResult(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OK:
                    return DialogResult.OK;

                case MessageBoxButtons.OKCancel:
                    return DialogResult.Cancel;

                case MessageBoxButtons.AbortRetryIgnore:
                    return DialogResult.Ignore;

                case MessageBoxButtons.YesNoCancel:
                    return DialogResult.Cancel;

                case MessageBoxButtons.YesNo:
                    return DialogResult.No;

                case MessageBoxButtons.RetryCancel:
                    return DialogResult.Cancel;

                // Unreachable from the constructor for unknown sets, because CreateCommands
                // already throws first.
                default:
                    throw new NotSupportedException(Resources.InvalidMessageBoxButtons);
            }
        }
    }
}
