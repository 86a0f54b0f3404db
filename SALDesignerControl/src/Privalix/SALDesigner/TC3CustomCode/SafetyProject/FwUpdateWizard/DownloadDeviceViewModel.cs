/*
 * Runs one device's firmware update on a BackgroundWorker and reflects it in bindable state.
 * StartFwUpdate creates the worker; Worker_DoWork runs the phases on the worker thread and reports
 * each new step as the UserState of a progress report, while the updater's own 0–100 progress is
 * scaled into that phase's band. Worker_ProgressChanged turns those reports into InternalState and
 * Progress, each raising its own event. Worker_RunWorkerCompleted detaches and disposes the
 * worker, sets the final state and raises Finished. ExternalState and DownloadSlot are only stored
 * and announced here; other code sets them.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Text;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard
{
    /// <summary>
    /// One device on the download page. Its update runs in the background in three phases: the
    /// preparations (the download history saved, the data backup created), the firmware update,
    /// and the final steps (the backup written back). A failing step ends the run in that step's
    /// failed state.
    /// </summary>
    internal class DownloadDeviceViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Upper ends of the progress bands: history 0–5, backup 5–25, firmware update 25–80, and
        /// restoring the backup 80–100.
        /// </summary>
        private const int HistoryEnd = 5;
        private const int BackupEnd = 25;
        private const int UpdateEnd = 80;

        /// <summary>
        /// Added to the device logger in the constructor, so LogItems shows every message this
        /// device logs, including those logged by Log below.
        /// </summary>
        private readonly BindableLogCollector mLogCollector = new BindableLogCollector();
        private State mExternalState = State.Pending;
        /// <summary>
        /// Set only from worker reports and the completion handler; ExternalState is left to the
        /// download page.
        /// </summary>
        private State mInternalState = State.Pending;
        private uint? mDownloadSlot;
        private int mProgress;
        private BackgroundWorker mWorker;

        public DownloadDeviceViewModel(FwUpdateWizard wizard, DeviceModel device)
        {
            Device = device;
            if ((device != null) && (device.Logger != null))
            {
                device.Logger.AddCollector(mLogCollector);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        public event EventHandler InternalStateChanged;
        public event EventHandler Finished;

        public DeviceModel Device { get; private set; }

        /// <summary>
        /// The messages logged for this device.
        /// </summary>
        public ReadOnlyObservableCollection<LogItem> LogItems
        {
            get { return mLogCollector.LogItems; }
        }

        /// <summary>
        /// The state the download page shows and schedules by.
        /// </summary>
        public State ExternalState
        {
            get { return mExternalState; }
            set
            {
                if (value != mExternalState)
                {
                    mExternalState = value;
                    OnPropertyChanged("ExternalState");
                }
            }
        }

        /// <summary>
        /// The step the running update is in, or the step it failed in.
        /// </summary>
        public State InternalState
        {
            get { return mInternalState; }
            private set
            {
                if (value != mInternalState)
                {
                    mInternalState = value;
                    OnPropertyChanged("InternalState");
                    // Raised after PropertyChanged and only when the step really changes, so
                    // repeated reports of one step notify once.
                    InternalStateChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public uint? DownloadSlot
        {
            get { return mDownloadSlot; }
            set
            {
                if (value != mDownloadSlot)
                {
                    mDownloadSlot = value;
                    OnPropertyChanged("DownloadSlot");
                }
            }
        }

        /// <summary>
        /// Progress of this device's update in percent.
        /// </summary>
        public int Progress
        {
            get { return mProgress; }
            private set
            {
                if (value != mProgress)
                {
                    mProgress = value;
                    OnPropertyChanged("Progress");
                    // Forwards the percentage with no user state.
                    ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(value, null));
                }
            }
        }

        public bool CanStartFwUpdate()
        {
            // mWorker is non-null only while a run is in progress, so a second start during a run
            // is refused.
            return (Device != null) && (Device.FwUpdater != null) && (mWorker == null);
        }

        public void StartFwUpdate()
        {
            if (!CanStartFwUpdate())
            {
                return;
            }
            var worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.DoWork += Worker_DoWork;
            worker.ProgressChanged += Worker_ProgressChanged;
            worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            // Stored before the run starts, so CanStartFwUpdate is already false while the worker
            // runs.
            mWorker = worker;
            Progress = 0;
            worker.RunWorkerAsync();
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            var worker = (BackgroundWorker)sender;
            IFwUpdater updater = Device.FwUpdater;

            // Preparations: history, then backup.
            worker.ReportProgress(0, State.SavingHistory);
            if (!SaveHistory(updater))
            {
                Log(Severity.Error, Resources.FwUpdateWizard_PreparationsFailed);
                e.Result = State.SavingHistoryFailed;
                return;
            }
            worker.ReportProgress(HistoryEnd, State.CreatingProjectBackup);
            // Maps the updater's 0–100 onto 5–25, e.g. 50 % of the backup reports 15. The handler
            // is removed in the finally block, so it is detached even when CreateDataBackup
            // throws.
            EventHandler<ProgressChangedEventArgs> backupProgress = (s, a) => worker.ReportProgress(Scale(a.ProgressPercentage, HistoryEnd, BackupEnd));
            updater.BackupProgressChanged += backupProgress;
            IDataBackup backup;
            try
            {
                backup = updater.CreateDataBackup(Device.IncludeProjectInBackup);
            }
            finally
            {
                updater.BackupProgressChanged -= backupProgress;
            }
            // A missing backup and a backup that could not be written to its file both end the run
            // as CreatingProjectBackupFailed before any firmware is touched.
            if ((backup == null) || !SaveBackup(backup))
            {
                Log(Severity.Error, Resources.FwUpdateWizard_PreparationsFailed);
                e.Result = State.CreatingProjectBackupFailed;
                return;
            }
            // Kept on the device only once it has been created and saved.
            Device.DataBackup = backup;
            Log(Severity.Info, Resources.FwUpdateWizard_PreparationsSucceeded);

            // Firmware update.
            worker.ReportProgress(BackupEnd, State.DownloadingFwUpdate);
            EventHandler<ProgressChangedEventArgs> updateProgress = (s, a) => worker.ReportProgress(Scale(a.ProgressPercentage, BackupEnd, UpdateEnd));
            updater.FwUpdateProgressChanged += updateProgress;
            bool updated;
            try
            {
                updated = updater.Update();
            }
            finally
            {
                updater.FwUpdateProgressChanged -= updateProgress;
            }
            if (!updated)
            {
                Log(Severity.Error, Resources.FwUpdateWizard_FwUpdateFailed);
                e.Result = State.DownloadingFwUpdateFailed;
                return;
            }
            Log(Severity.Info, Resources.FwUpdateWizard_FwUpdateSucceeded);

            // Final steps: the backup written back.
            worker.ReportProgress(UpdateEnd, State.DownloadingProjectBackup);
            EventHandler<ProgressChangedEventArgs> restoreProgress = (s, a) => worker.ReportProgress(Scale(a.ProgressPercentage, UpdateEnd, 100));
            updater.RestoreProgressChanged += restoreProgress;
            bool restored;
            try
            {
                // Writes back the same backup object that was created in the preparations.
                restored = updater.RestoreDataBackup(backup);
            }
            finally
            {
                updater.RestoreProgressChanged -= restoreProgress;
            }
            if (!restored)
            {
                Log(Severity.Error, Resources.FwUpdateWizard_FinalStepsFailed);
                e.Result = State.DownloadingProjectBackupFailed;
                return;
            }
            Log(Severity.Info, Resources.FwUpdateWizard_FinalStepsSucceeded);
            // Carries no State, so InternalState stays DownloadingProjectBackup until the
            // completion handler sets Succeeded.
            worker.ReportProgress(100);
            e.Result = State.Succeeded;
        }

        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Band-scaled reports carry no State; they move only Progress.
            if (e.UserState is State)
            {
                InternalState = (State)e.UserState;
            }
            Progress = e.ProgressPercentage;
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var worker = (BackgroundWorker)sender;
            // Detaching and disposing, then clearing mWorker, lets CanStartFwUpdate return true
            // again, so a finished or failed device can be started once more.
            worker.DoWork -= Worker_DoWork;
            worker.ProgressChanged -= Worker_ProgressChanged;
            worker.RunWorkerCompleted -= Worker_RunWorkerCompleted;
            worker.Dispose();
            mWorker = null;
            // Result may not be read when Error is set, so the final state is taken from the last
            // reported step instead.
            if (e.Error != null)
            {
                Log(Severity.Error, e.Error.Message);
                // A step already marked as failed is kept; otherwise the step that was running is
                // mapped to its failed state.
                InternalState = InternalState.Failed() ? InternalState : FailedStateOf(InternalState);
            }
            else
            {
                InternalState = (State)e.Result;
            }
            if (InternalState == State.Succeeded)
            {
                // Only a successful run is forced to 100 %; a failed one leaves the progress where
                // it stopped.
                Progress = 100;
            }
            // Raised for every outcome, after the final state is set.
            Finished?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Writes the device's download history to its history file, if one is set.
        /// </summary>
        private bool SaveHistory(IFwUpdater updater)
        {
            // No history from the device is a failure; a history with no file path set counts as
            // saved without writing anything.
            DownloadHistory history = updater.GetDownloadHistory();
            if (history == null)
            {
                return false;
            }
            if (string.IsNullOrEmpty(Device.HistoryPath))
            {
                return true;
            }
            try
            {
                const char separator = '\t';
                var builder = new StringBuilder();
                builder.AppendLine(Resources.FwUpdateWizard_HistoryLogHeader);
                builder.Append(Resources.FwUpdateWizard_HistoryLogDateLabel).Append(separator)
                    .Append(Resources.FwUpdateWizard_HistoryLogUserLabel).Append(separator)
                    .Append(Resources.FwUpdateWizard_HistoryLogVersionNoLabel).Append(separator)
                    .AppendLine(Resources.FwUpdateWizard_HistoryLogProjectCrcLabel);
                foreach (DownloadHistoryItem item in history)
                {
                    // One tab-separated row per entry: the time in the universal sortable "u"
                    // format, user, version number, and the CRC cast to ushort, so only its low 16
                    // bits are shown as four hex digits, e.g. 0x3F gives "0x003F".
                    builder.Append(item.DateTime.ToString("u")).Append(separator)
                        .Append(item.UserName).Append(separator)
                        .Append(item.VersionNumber).Append(separator)
                        .AppendLine(string.Format("0x{0:X4}", (ushort)item.ProjectCRC));
                }
                // Overwrites any existing file at that path.
                File.WriteAllText(Device.HistoryPath, builder.ToString(), Encoding.UTF8);
                return true;
            }
            catch (Exception ex)
            {
                // I/O errors are logged and turned into false, so they surface as
                // SavingHistoryFailed rather than as a worker error.
                Log(Severity.Error, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Keeps the backup's data in the device's backup file, if one is set.
        /// </summary>
        private bool SaveBackup(IDataBackup backup)
        {
            if (string.IsNullOrEmpty(Device.DataBackupFile))
            {
                return true;
            }
            try
            {
                // A backup without data still produces a file, an empty one.
                File.WriteAllBytes(Device.DataBackupFile, backup.Data ?? new byte[0]);
                return true;
            }
            catch (Exception ex)
            {
                Log(Severity.Error, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Used only when the worker threw; any other state, Pending and DownloadingFwUpdate
        /// included, maps to DownloadingFwUpdateFailed.
        /// </summary>
        private static State FailedStateOf(State state)
        {
            switch (state)
            {
                case State.SavingHistory:
                    return State.SavingHistoryFailed;
                case State.CreatingProjectBackup:
                    return State.CreatingProjectBackupFailed;
                case State.DownloadingProjectBackup:
                    return State.DownloadingProjectBackupFailed;
                default:
                    return State.DownloadingFwUpdateFailed;
            }
        }

        private static int Scale(int percentage, int from, int to)
        {
            // Clamps the percentage to 0–100, then maps it linearly into the band; e.g. Scale(150,
            // 5, 25) gives 25 and Scale(-10, 5, 25) gives 5.
            return from + ((to - from) * Math.Max(0, Math.Min(100, percentage)) / 100);
        }

        private void Log(Severity severity, string message)
        {
            // Without a logger, messages are dropped rather than causing an error.
            if (Device.Logger != null)
            {
                Device.Logger.Log(severity, message);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
