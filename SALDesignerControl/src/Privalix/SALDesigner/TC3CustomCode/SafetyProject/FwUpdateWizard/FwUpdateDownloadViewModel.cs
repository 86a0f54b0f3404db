/*
 * Runs the download step of the firmware update wizard. When the page becomes current, each
 * selected device that has an updater is wrapped in a DownloadDeviceViewModel, and one shared log
 * collector is attached to their loggers. Updates then start in up to MaxDownloadSlots parallel
 * slots. Each finished device hands its slot index to the next pending device, and once nothing
 * was started and nothing is in progress, IsValid becomes true and the overall message is set.
 * Device events feed the averaged progress and the user-interaction flag, and leaving the page
 * unsubscribes them and detaches the collector. StateExtension maps each State to a failure flag,
 * an icon and a message.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard
{
    internal static class StateExtension
    {
        /// <summary>
        /// The four *Failed states return true explicitly; any State value not listed also falls to
        /// the default and counts as failed.
        /// </summary>
        public static bool Failed(this State state)
        {
            switch (state)
            {
                case State.InProgress:
                case State.Pending:
                case State.Canceled:
                case State.Succeeded:
                case State.DownloadingFwUpdate:
                case State.DownloadingProjectBackup:
                case State.SavingHistory:
                case State.CreatingProjectBackup:
                    return false;
                case State.DownloadingFwUpdateFailed:
                case State.DownloadingProjectBackupFailed:
                case State.SavingHistoryFailed:
                case State.CreatingProjectBackupFailed:
                    return true;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Unlike Failed, an unlisted State gets Icon.None here rather than an error icon.
        /// </summary>
        public static Icon ToIcon(this State state)
        {
            switch (state)
            {
                case State.InProgress:
                case State.Pending:
                case State.Canceled:
                case State.DownloadingFwUpdate:
                case State.DownloadingProjectBackup:
                case State.SavingHistory:
                case State.CreatingProjectBackup:
                    return Icon.Info;
                case State.Succeeded:
                    return Icon.Ok;
                case State.DownloadingFwUpdateFailed:
                case State.DownloadingProjectBackupFailed:
                case State.SavingHistoryFailed:
                case State.CreatingProjectBackupFailed:
                    return Icon.Error;
                default:
                    return Icon.None;
            }
        }

        /// <summary>
        /// Both preparation failures share one message, the running sub-states map to three
        /// progress texts, and any unlisted State yields an empty string.
        /// </summary>
        public static string ToText(this State state)
        {
            switch (state)
            {
                case State.SavingHistoryFailed:
                case State.CreatingProjectBackupFailed:
                    return Resources.FwUpdateWizard_SuccessMessage_PreparationsFailed;
                case State.DownloadingFwUpdateFailed:
                    return Resources.FwUpdateWizard_SuccessMessage_FwUpdateFailed;
                case State.DownloadingProjectBackupFailed:
                    return Resources.FwUpdateWizard_SuccessMessage_FinalStepsFailed;
                case State.Pending:
                    return Resources.FwUpdateWizard_SuccessMessage_Pending;
                case State.InProgress:
                    return Resources.FwUpdateWizard_ProgressMessage_InProgress;
                case State.Succeeded:
                    return Resources.FwUpdateWizard_SuccessMessage_Succeeded;
                case State.Canceled:
                    return Resources.FwUpdateWizard_SuccessMessage_Canceled;
                case State.SavingHistory:
                case State.CreatingProjectBackup:
                    return Resources.FwUpdateWizard_ProgressMessage_Preparing;
                case State.DownloadingFwUpdate:
                    return Resources.FwUpdateWizard_ProgressMessage_Downloading;
                case State.DownloadingProjectBackup:
                    return Resources.FwUpdateWizard_ProgressMessage_Finalizing;
                default:
                    return string.Empty;
            }
        }
    }

    internal class DownloadViewModel : HostWizardPageViewModelBase
    {
        #region Fields

        /// <summary>
        /// Becomes true only when no download was started or remains in progress; CanOpenLogFile
        /// depends on it.
        /// </summary>
        private bool mIsValid;
        private FwUpdateWizard mWizard;
        private ObservableCollection<DownloadDeviceViewModel> mDevices;
        private string mMessage;
        private ICommand mCancelCommand;
        private ICommand mOpenLogFileCommand;
        private int mProgressPercentage;
        /// <summary>
        /// Single collector shared by the loggers of all devices while the page is current;
        /// LogItems exposes its read-only view.
        /// </summary>
        private BindableLogCollector mLogItemCollector;
        /// <summary>
        /// Set by UpdateIsUserInteractionNeeded; see there for the condition.
        /// </summary>
        private bool mIsUserInteractionNeeded;

        #endregion Fields

        #region Properties

        public ICommand CancelCommand
        {
            get { return this.mCancelCommand; }
            private set
            {
                if (value != this.mCancelCommand)
                {
                    this.mCancelCommand = value;
                    OnPropertyChanged("CancelCommand");
                }
            }
        }

        public ObservableCollection<DownloadDeviceViewModel> Devices
        {
            get { return this.mDevices; }
            set
            {
                if (value != this.mDevices)
                {
                    this.mDevices = value;
                    OnPropertyChanged("Devices");
                }
            }
        }

        /// <summary>
        /// Derived from LogFile with no backing field, so the Wizard setter and page activation
        /// raise its change notification explicitly.
        /// </summary>
        public bool IsLogFileVisible
        {
            get { return !string.IsNullOrWhiteSpace(this.LogFile); }
        }

        public bool IsUserInteractionNeeded
        {
            get { return this.mIsUserInteractionNeeded; }
            private set
            {
                if (value != this.mIsUserInteractionNeeded)
                {
                    this.mIsUserInteractionNeeded = value;
                    OnPropertyChanged("IsUserInteractionNeeded");
                }
            }
        }

        public override bool IsValid
        {
            get { return this.mIsValid; }
            set
            {
                if (value != this.mIsValid)
                {
                    this.mIsValid = value;
                    OnPropertyChanged("IsValid");

                    // Makes WPF re-query CanExecute, so commands that depend on IsValid, such as
                    // OpenLogFileCommand, refresh at once.
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        public string LogFile
        {
            get
            {
                return (this.Wizard != null) ? this.Wizard.LogPath : null;
            }
        }

        public ReadOnlyObservableCollection<LogItem> LogItems
        {
            get { return this.mLogItemCollector.LogItems; }
        }

        public uint MaxDownloadSlots
        {
            get
            {
                // Never below 1: with no wizard, or a wizard reporting 0, the result is 1.
                uint result = Math.Max(1, (uint)((this.mWizard != null) ? this.mWizard.MaxDownloadSlots : 1));

                return result;
            }
        }

        public string Message
        {
            get { return this.mMessage; }
            set
            {
                if ((value != this.mMessage) && (value != this.mMessage))
                {
                    this.mMessage = value;
                    OnPropertyChanged("Message");
                }
            }
        }

        public ICommand OpenLogFileCommand
        {
            get { return this.mOpenLogFileCommand; }
            private set
            {
                if (value != this.mOpenLogFileCommand)
                {
                    this.mOpenLogFileCommand = value;
                    OnPropertyChanged("OpenLogFileCommand");
                }
            }
        }

        public int ProgressPercentage
        {
            get { return this.mProgressPercentage; }
            set
            {
                if (value != this.mProgressPercentage)
                {
                    this.mProgressPercentage = value;
                    OnPropertyChanged("ProgressPercentage");
                }
            }
        }

        public FwUpdateWizard Wizard
        {
            get { return this.mWizard; }
            private set
            {
                if (value != this.mWizard)
                {
                    this.mWizard = value;
                    OnPropertyChanged("Wizard");

                    // Both are computed from Wizard.LogPath, so replacing the wizard must notify
                    // them too.
                    OnPropertyChanged("LogFile");
                    OnPropertyChanged("IsLogFileVisible");
                }
            }
        }

        #endregion Properties

        #region Construction

        public DownloadViewModel(FwUpdateWizard wizard)
        {
            // Created before any property is assigned, because the setters raise PropertyChanged
            // and the LogItems getter reads this field without a null check.
            this.mLogItemCollector = new BindableLogCollector();

            this.DisplayName = Resources.FwUpdateWizard_DownloadTitle;

            this.Wizard = wizard;
            // Stays false until StartFwUpdateProcess or Device_Finished decides that everything is
            // done.
            this.IsValid = false;

            this.CancelCommand = new DelegateCommand(x => Cancel(), x => CanCancel());
            this.OpenLogFileCommand = new DelegateCommand(x => OpenLogFile(), x => CanOpenLogFile());
        }

        #endregion Construction

        #region Overrides

        /// <summary>
        /// Watches the base class's IsCurrentPage notification after forwarding it, to set up the
        /// page on entry and tear it down on exit.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == "IsCurrentPage")
            {
                if (this.IsCurrentPage)
                {
                    // Fresh device view models are built on every entry, so returning to this page
                    // starts the update run again for the selected devices.
                    this.Devices = new ObservableCollection<DownloadDeviceViewModel>(
                        this.Wizard.Devices.Where(d => (d != null) && d.IsSelected && (d.FwUpdater != null)).Select(x => new DownloadDeviceViewModel(this.Wizard, x))
                        );
                    // Cleared before reattaching, so entries from an earlier visit to the page do
                    // not remain.
                    this.mLogItemCollector.Clear();
                    foreach (var device in this.Devices)
                    {
                        if ((device != null) && (device.Device != null) && (device.Device.Logger != null))
                        {
                            device.Device.Logger.AddCollector(this.mLogItemCollector);
                        }
                    }

                    // LogFile reads Wizard.LogPath, which raises no change notification in this
                    // class, so it is announced again on each entry.
                    OnPropertyChanged("LogFile");
                    OnPropertyChanged("IsLogFileVisible");

                    StartFwUpdateProcess(MaxDownloadSlots);
                }
                else
                {
                    // Unsubscribing means devices that finish after the page is left no longer
                    // start further pending devices or change this page's state.
                    foreach (var device in this.Devices)
                    {
                        if (device != null)
                        {
                            device.ProgressChanged -= Device_ProgressChanged;
                            device.Finished -= Device_Finished;
                            device.InternalStateChanged -= Device_InternalStateChanged;
                        }

                        if ((device != null) && (device.Device != null) && (device.Device.Logger != null))
                        {
                            device.Device.Logger.RemoveCollector(this.mLogItemCollector);
                        }
                    }

                    this.Devices = null;
                }
            }
        }

        #endregion Overrides

        #region Command Helpers

        /// <summary>
        /// Only devices still waiting count; running downloads are never stopped by Cancel.
        /// </summary>
        private bool CanCancel()
        {
            var result = (this.Devices != null) && this.Devices.Any(x => (x != null) && (State.Pending == x.ExternalState));

            return result;
        }

        private void Cancel()
        {
            if (CanCancel())
            {
                foreach (var device in this.Devices)
                {
                    if ((device != null) && (State.Pending == device.ExternalState))
                    {
                        // StartNextPending starts only Pending devices, so a canceled one is never
                        // started, and Device_Finished later reports the overall canceled message.
                        device.ExternalState = State.Canceled;

                        if ((device.Device != null) && (device.Device.Logger != null))
                        {
                            device.Device.Logger.Log(Severity.Info, Resources.FwUpdateWizard_SuccessMessage_Canceled);
                        }
                    }
                }

                this.Message = Resources.FwUpdateWizard_StatusMessage_CanceledPendingFwUpdates;

                // With no pending devices left, the cancel command can now report that it cannot
                // execute.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        private bool CanOpenLogFile()
        {
            return this.IsValid && this.IsLogFileVisible;
        }

        private void OpenLogFile()
        {
            if (CanOpenLogFile())
            {
                Process.Start(this.LogFile);
            }
        }

        #endregion Command Helpers

        #region Helpers

        /// <summary>
        /// Fills the slots: with five startable devices and maxDownloadSlots 2, devices 0 and 1
        /// start in slots 0 and 1 and the loop stops; the rest wait for Device_Finished.
        /// </summary>
        private void StartFwUpdateProcess(uint maxDownloadSlots)
        {
            this.IsValid = false;

            maxDownloadSlots = Math.Max(1, maxDownloadSlots);
            uint startedDownloads = 0;

            // Each iteration starts at most one device, and StartNextPending rescans from index 0,
            // finding the first still-Pending device because started ones are now InProgress.
            for (int i = 0; i < Devices.Count; i++)
            {
                // The running count doubles as the slot index, so slots are numbered 0, 1, and so
                // on.
                if (StartNextPending(startedDownloads))
                {
                    startedDownloads++;

                    if (startedDownloads >= maxDownloadSlots)
                    {
                        break;
                    }
                }
            }

            // If no device could be started, the run is already complete, e.g. all devices were
            // refused, and the overall finished message is shown.
            this.IsValid = (startedDownloads == 0);

            this.Message = IsValid
                ? Resources.FwUpdateWizard_SuccessMessage_OverallFinished
                : Resources.FwUpdateWizard_ProgressMessage_InProgress;
        }

        /// <summary>
        /// Starts the first device in list order that is Pending and accepts a start, giving it the
        /// passed slot index; returns false when there is none.
        /// </summary>
        private bool StartNextPending(uint downloadSlot)
        {
            if (this.Devices != null)
            {
                for (int i = 0; i < Devices.Count; i++)
                {
                    if (StartFwUpdateProcess(Devices[i], downloadSlot))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool StartFwUpdateProcess(DownloadDeviceViewModel device, uint downloadSlot)
        {
            if ((device != null) && (State.Pending == device.ExternalState))
            {
                // The device is marked InProgress before CanStartFwUpdate is asked; a refusal puts
                // it back to Pending so later scans can retry it and Cancel can still cancel it.
                device.ExternalState = State.InProgress;

                if (device.CanStartFwUpdate())
                {
                    device.DownloadSlot = downloadSlot;

                    // Subscribed before StartFwUpdate, so events raised while the update starts
                    // are already received.
                    device.ProgressChanged += Device_ProgressChanged;
                    device.Finished += Device_Finished;

                    device.InternalStateChanged += Device_InternalStateChanged;

                    device.StartFwUpdate();

                    return true;
                }
                else
                {
                    device.ExternalState = State.Pending;
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        #endregion Helpers

        #region Event handler

        private void Device_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Averages Progress over the whole list and rounds half up, e.g. 100 and 33 give 133 /
            // 2 = 66.5, plus 0.5, truncated to 67.
            this.ProgressPercentage = (int)((Devices.Where(x => x != null).Sum(x => x.Progress) * 1.0f / Devices.Count) + 0.5);
        }

        private void Device_Finished(object sender, EventArgs e)
        {
            var device = sender as DownloadDeviceViewModel;
            if (device != null)
            {
                // The slot is read before it is cleared so it can be reused below; a device
                // without a slot yields 0.
                var downloadSlot = device.DownloadSlot.GetValueOrDefault();
                device.DownloadSlot = (uint?)null;

                device.ProgressChanged -= Device_ProgressChanged;
                device.Finished -= Device_Finished;

                device.InternalStateChanged -= Device_InternalStateChanged;

                // A failed internal state such as DownloadingFwUpdateFailed is kept; every other
                // internal state becomes Succeeded.
                device.ExternalState = device.InternalState.Failed() ? device.InternalState : State.Succeeded;

                UpdateIsUserInteractionNeeded();

                // The freed slot index goes to the next pending device, e.g. when slots 0 and 1
                // run and slot 1 finishes, the next device gets slot 1.
                bool startedNextDevice = StartNextPending(downloadSlot);

                // Valid only if no replacement started and no device is still InProgress.
                this.IsValid = !startedNextDevice && !this.Devices.Any(x => (x != null) && (x.ExternalState == State.InProgress));

                if (IsValid)
                {
                    if (this.Devices.Any(x => (x != null) && (State.Canceled == x.ExternalState)))
                    {
                        this.Message = Resources.FwUpdateWizard_SuccessMessage_OverallCanceled;
                    }
                    else
                    {
                        this.Message = Resources.FwUpdateWizard_SuccessMessage_OverallFinished;
                    }
                }

                CommandManager.InvalidateRequerySuggested();
            }
        }

        private void Device_InternalStateChanged(object sender, EventArgs e)
        {
            UpdateIsUserInteractionNeeded();
        }

        /// <summary>
        /// True while any device is still running as far as this page is concerned but its internal
        /// state already reports a failure.
        /// </summary>
        private void UpdateIsUserInteractionNeeded()
        {
            IsUserInteractionNeeded = Devices.Any(x => (x.ExternalState == State.InProgress) && x.InternalState.Failed());
        }

        #endregion Event handler
    }
}
