/*
 * Builds the firmware-update wizard page that lists the TwinSAFE logic devices which can be
 * updated, and scans them on a BackgroundWorker started by the constructor. Worker_DoWork first
 * collects every TwinSAFE tree item from each system manager project in the wizard, then probes
 * each enabled device over its resolved AMS address for an updater, serial number, EtherCAT state
 * and login-page model. Each probed device is passed through ReportProgress to
 * Worker_ProgressChanged, which adds it to the wizard and to the grouped Devices view only when it
 * has both an updater and a login model. Worker_RunWorkerCompleted ends loading and releases the
 * worker. IsValid then tracks whether loading is finished and at least one listed device is
 * selected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.ComponentModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using System.Windows;
using System.Windows.Input;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using TCatSysManagerLib;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard;
using TwinCAT.Ads;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard
{
    /// <summary>
    /// Page view model whose device list fills in while the scan runs; CancelCommand stops the scan
    /// between devices.
    /// </summary>
    internal class DeviceSelectionViewModel : HostWizardPageViewModelBase
    {
        #region Constructor

        /// <summary>
        /// hiddenFwUpdatesKey is handed unchanged to the worker and then to FwUpdaterFactory.Create
        /// for every probed device; the default null is passed on as null.
        /// </summary>
        internal DeviceSelectionViewModel(FwUpdateWizard wizard, IEnumerable<string> hiddenFwUpdatesKey = null)
        {
            DisplayName = Resources.FwUpdateWizard_FwUpdateTargetsTitle;

            mWizard = wizard;

            // Set before the worker starts, so that IsValid stays false until
            // Worker_RunWorkerCompleted clears this flag.
            IsLoading = true;
            LoadingPercentage = 0;

            mDevices = new ObservableCollection<DeviceViewModel>();
            // The default view is bound through Devices and reflects every later addition to
            // mDevices, grouped by each item's SystemManagerProject property.
            Devices = CollectionViewSource.GetDefaultView(mDevices);
            Devices.GroupDescriptions.Add(new PropertyGroupDescription("SystemManagerProject"));

            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += new ProgressChangedEventHandler(Worker_ProgressChanged);
            worker.DoWork += new DoWorkEventHandler(Worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted);
            // When the page is built on the WPF UI thread, ProgressChanged and RunWorkerCompleted
            // are posted back to that thread. RunWorkerCompleted therefore cannot clear
            // mScanWorker before the next line sets it.
            worker.RunWorkerAsync(hiddenFwUpdatesKey);
            mScanWorker = worker;

            CancelCommand = new DelegateCommand(
                x => 
                {
                    CancelScan();
                },
                x => 
                {
                    return CanCancelScan();
                });
            
        }
        #endregion

        #region Properties

        /// <summary>
        /// Fixed resource strings exposed for binding; they never change, so they raise no change
        /// notifications.
        /// </summary>
        public string Description
        {
            get
            {
                return Resources.FwUpdateWizard_UpdatableDevicesDescription;
            }
        }

        public string FromFwVersionLabel
        {
            get
            {
                return Resources.FwUpdateWizard_FromLabel;
            }
        }

        public string ToFwVersionLabel
        {
            get
            {
                return Resources.FwUpdateWizard_ToLabel;
            }
        }

        public string SerialNoLabel
        {
            get
            {
                return Resources.FwUpdateWizard_SerialNumberLabel;
            }
        }

        public string EtherCATAddrLabel
        {
            get
            {
                return Resources.FwUpdateWizard_EtherCATAddressLabel;
            }
        }

        /// <summary>
        /// This setter and the ones below raise PropertyChanged only when the stored value actually
        /// changes.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return mIsValid;
            }

            set
            {
                if (value != mIsValid)
                {
                    mIsValid = value;
                    OnPropertyChanged("IsValid");
                }
            }
        }

        public bool IsLoading
        {
            get
            {
                return mIsLoading;
            }

            set
            {
                if (value != mIsLoading)
                {
                    mIsLoading = value;
                    OnPropertyChanged("IsLoading");
                }
            }
        }

        public int LoadingPercentage
        {
            get
            {
                return mLoadingPercentage;
            }

            set
            {
                if (value != mLoadingPercentage)
                {
                    mLoadingPercentage = value;
                    OnPropertyChanged("LoadingPercentage");
                }
            }
        }

        public ICollectionView Devices
        {
            get
            {
                return mDevicesCollView;
            }
            set
            {
                if (mDevicesCollView != value)
                {
                    mDevicesCollView = value;
                    OnPropertyChanged("Devices");
                }
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return mCancelScanCommand;
            }
            private set
            {
                if (mCancelScanCommand != value)
                {
                    mCancelScanCommand = value;
                    OnPropertyChanged("CancelCommand");
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// True only while a scan is running and no cancel has been requested yet. Once
        /// Worker_RunWorkerCompleted sets mScanWorker to null, this returns false for good.
        /// </summary>
        internal bool CanCancelScan()
        {
            return mScanWorker != null && mScanWorker.IsBusy && !mScanWorker.CancellationPending;
        }

        /// <summary>
        /// CancelAsync only sets CancellationPending. Worker_DoWork checks that flag before each
        /// system manager, before each tree item and before each device probe, so a probe already
        /// in progress still finishes.
        /// </summary>
        internal void CancelScan()
        {
            if (CanCancelScan())
            {
                mScanWorker.CancelAsync();
            }
        }

        #endregion

        #region Events & Private Methods

        /// <summary>
        /// Runs on a worker thread and never touches mDevices or the wizard's device list. Each
        /// result goes back to the UI side through ReportProgress.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            IEnumerable<string> hiddenFwUpdatesKey = e.Argument as IEnumerable<string>;
            BackgroundWorker currentWorker = sender as BackgroundWorker;

            try
            {
                // All devices are gathered first so their count is known before probing, which
                // lets progress be reported as a percentage of the whole list.
                List<DeviceModel> allDevices = new List<DeviceModel>();

                foreach (string sysMgrProj in mWizard.SysManagers.Keys)
                {
                    if (currentWorker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    // Null project keys and entries that are not ITcSysManager5 are skipped
                    // silently.
                    if (null != sysMgrProj)
                    {
                        TCatSysManagerLib.ITcSysManager5 sysManager =
                                mWizard.SysManagers[sysMgrProj] as TCatSysManagerLib.ITcSysManager5;

                        if (null != sysManager)
                        {
                            TCatSysManagerLib.ITcSmEnumTreeItem twinSafeDevices =
                                sysManager.QueryTreeItems("TwinSAFELogic");

                            if (null != twinSafeDevices)
                            {
                                ITcSmTreeItem tcDevice;
                                uint fetched;
                                // Items are fetched one at a time, and the loop ends when the
                                // enumerator hands back a null item.
                                twinSafeDevices.Next(1, out tcDevice, out fetched);
                                while (null != tcDevice)
                                {
                                    if (currentWorker.CancellationPending)
                                    {
                                        e.Cancel = true;
                                        return;
                                    }

                                    TcTreeItemXml tcTreeItemXml = new TcTreeItemXml
                                    {
                                        TcTreeItem = tcDevice
                                    };
                                    allDevices.Add(new DeviceModel
                                    {
                                        SystemManagerProject = sysMgrProj,
                                        TcTreeItemXml = tcTreeItemXml,
                                    });
                                    twinSafeDevices.Next(1, out tcDevice, out fetched);
                                }
                            }
                        }
                    }
                }

                if (currentWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                int progress = 0;
                // Every collected device, whether probed, skipped or failed, adds one step of
                // progress, so the last device reports 100.
                foreach (DeviceModel deviceModel in allDevices)
                {
                    if (currentWorker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    try
                    {
                    // Disabled devices, devices without an AMS address and devices whose PhysAddr
                    // is missing or differs from the resolved port are not probed. They are still
                    // reported, but without an updater, so ProgressChanged leaves them out.
                    if (DISABLED_STATE.SMDS_NOT_DISABLED == deviceModel.TcTreeItemXml.TcTreeItem.Disabled)
                    {
                        TCatSysManagerLib.ITcSysManager5 sysManager =
                                mWizard.SysManagers[deviceModel.SystemManagerProject] as TCatSysManagerLib.ITcSysManager5;

                        if (null != deviceModel.TcTreeItemXml.AmsAddress)
                        {
                            // The device's AMS address is resolved against the system manager of
                            // the project the device came from.
                            AmsAddress resolvedAmsAddress = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads.AmsAddressExtensions.ResolveRelative(deviceModel.TcTreeItemXml.AmsAddress, sysManager);
                            deviceModel.AmsAddress = resolvedAmsAddress;

                            if (deviceModel.TcTreeItemXml.PhysAddr.HasValue && deviceModel.TcTreeItemXml.PhysAddr.Value == resolvedAmsAddress.Port)
                            {
                                FwUpdateLogger logger = new FwUpdateLogger(deviceModel);
                                logger.Log(Severity.Info, string.Format(Resources.FwUpdateWizard_LogMessage_CheckingForFwUpdate, deviceModel.TcTreeItemXml.TcTreeItem.Name, resolvedAmsAddress));

                                IFwUpdater maintenance = FwUpdaterFactory.Create(resolvedAmsAddress,
                                                                  new IFwUpdateLogger[] { logger },
                                                                  hiddenFwUpdatesKey);

                                // Stored even when null. A null updater means no update applies,
                                // and ProgressChanged then leaves the device out of the list.
                                deviceModel.FwUpdater = maintenance;
                                if (null != maintenance)
                                {

                                    maintenance.PhysAddr = deviceModel.TcTreeItemXml.PhysAddr.HasValue ?
                                                            deviceModel.TcTreeItemXml.PhysAddr.Value :
                                                            (ushort)resolvedAmsAddress.Port;
                                    maintenance.AutoIncrAddr = deviceModel.TcTreeItemXml.AutoIncrAddr;
                                    deviceModel.Logger = logger;

                                    uint serialNum;
                                    // A failed serial-number read is only logged; the device stays
                                    // a candidate, and SerialNumber keeps whatever value
                                    // DeviceModel gives it.
                                    if (maintenance.GetSerialNumber(out serialNum))
                                    {
                                        logger.Log(Severity.Info, string.Format(Resources.FwUpdateWizard_LogMessage_SerialNumberSucceeded, deviceModel.TcTreeItemXml.TcTreeItem.Name, resolvedAmsAddress, serialNum));
                                        deviceModel.SerialNumber = serialNum;
                                    }
                                    else
                                    {
                                        logger.Log(Severity.Error, string.Format(Resources.FwUpdateWizard_LogMessage_SerialNumberFailed, deviceModel.TcTreeItemXml.TcTreeItem.Name, resolvedAmsAddress));
                                    }

                                    try
                                    {
                                        using (EtherCATSlaveState state = new EtherCATSlaveState(resolvedAmsAddress))
                                        {
                                            ushort stateNr;
                                            if (AdsErrorCode.NoError == state.ReadState(out stateNr))
                                            {
                                                deviceModel.EtherCATState = stateNr;
                                                // Only the low four bits of the state word count.
                                                // For example, stateNr 0x0014 gives reqState 4, so
                                                // the project is included in the backup; 0x0002
                                                // gives 2, so it is not.
                                                ushort reqState = (ushort)(0x000F & stateNr);
                                                logger.Log(Severity.Info, string.Format(Resources.FwUpdateWizard_LogMessage_EtherCATStateSucceeded, deviceModel.TcTreeItemXml.TcTreeItem.Name, resolvedAmsAddress, EtherCATSlaveState.StateToString(reqState)));
                                                deviceModel.IncludeProjectInBackup = (4 == reqState
                                                                                     || 8 == reqState);
                                            }
                                            else
                                            {
                                                // When the state read fails, EtherCATState and
                                                // IncludeProjectInBackup are left unassigned here.
                                                logger.Log(Severity.Error, string.Format(Resources.FwUpdateWizard_LogMessage_EtherCATStateFailed, deviceModel.TcTreeItemXml.TcTreeItem.Name, resolvedAmsAddress));
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        logger.Log(Severity.Error, string.Format(Resources.FwUpdateWizard_LogMessage_EtherCATStateFailed, deviceModel.TcTreeItemXml.TcTreeItem.Name, resolvedAmsAddress));
                                    }

                                    // Get model for login page
                                    try
                                    {
                                        // If this throws, MultiLoginModel is not assigned here,
                                        // and ProgressChanged lists only devices whose
                                        // MultiLoginModel is non-null.
                                        deviceModel.MultiLoginModel = mWizard.GetLoginTargetModel(deviceModel);
                                    }
                                    catch (Exception)
                                    {
                                        logger.Log(Severity.Error, string.Format("Failed to get data for login page.", deviceModel.TcTreeItemXml.TcTreeItem.Name, resolvedAmsAddress));
                                    }

                                }
                            }
                        }

                    }
                    }
                    catch (Exception ex)
                    {
                        // Logged to the trace and to the device's log where it has one; the scan
                        // goes on with the next device.
                        string message = string.Format("Failed to check the device for a firmware update: {0}", ex.Message);
                        System.Diagnostics.Trace.TraceError(message);
                        deviceModel.Logger?.Log(Severity.Error, message);
                    }

                    // The percentage is rounded to the nearest whole number. With 3 devices, the
                    // steps are 33.33+0.5 giving 33, then 66.67+0.5 giving 67, then 100.5 giving
                    // 100, and Math.Min keeps the result at or below 100.
                    currentWorker.ReportProgress(Math.Min(100, (int)(((100.0f * ++progress) / allDevices.Count) + 0.5f)), deviceModel);
                }
            }
            catch (Exception ex) { System.Diagnostics.Trace.TraceError("Device scan failed: {0}", ex); }
        }

        /// <summary>
        /// Runs on the thread that built the page, so it is the one place where mDevices and the
        /// wizard's device list grow.
        /// </summary>
        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            LoadingPercentage = e.ProgressPercentage;
            DeviceModel deviceModel = e.UserState as DeviceModel;

            // A device is listed only when both its updater and its login model exist; every other
            // reported device only moves the percentage.
            if (null != deviceModel && null != deviceModel.FwUpdater && null != deviceModel.MultiLoginModel)
            {
                mWizard.Devices.Add(deviceModel);
                DeviceViewModel newDevice = new DeviceViewModel(deviceModel);
                // Selection changes on any listed device lead back to UpdateIsValid through this
                // handler.
                newDevice.PropertyChanged += new PropertyChangedEventHandler(ViewModel_PropertyChanged);
                mDevices.Add(newDevice);
            }
        }

        /// <summary>
        /// Called once after DoWork ends, whether it finished, was cancelled or stopped on an
        /// exception.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            (sender as BackgroundWorker).DoWork -= new DoWorkEventHandler(Worker_DoWork);
            (sender as BackgroundWorker).RunWorkerCompleted -= new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted);
            (sender as BackgroundWorker).Dispose();
            // Clearing the reference makes CanCancelScan false, so CancelCommand cannot reach a
            // disposed worker.
            mScanWorker = null;

            IsLoading = false;
            // Forced to 100 even after a cancel, or when no device was found and no progress was
            // ever reported.
            LoadingPercentage = 100;

            // Must come after IsLoading is cleared, because IsValid requires loading to be
            // finished.
            UpdateIsValid();
        }

        /// <summary>
        /// Reacts to any property change of any device view model, not only to selection changes.
        /// </summary>
        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateIsValid();
        }

        void UpdateIsValid()
        {
            // Valid only when the scan has ended and at least one listed device is selected; an
            // empty list is never valid.
            IsValid = !IsLoading && mDevices.Any(d => d.IsSelected);
        }

        #endregion

        #region Members
        private bool mIsValid;

        private bool mIsLoading;
        private int mLoadingPercentage;

        private FwUpdateWizard mWizard;
        /// <summary>
        /// Source collection behind Devices, filled only from Worker_ProgressChanged.
        /// </summary>
        private ObservableCollection<DeviceViewModel> mDevices;
        private ICollectionView mDevicesCollView;

        private ICommand mCancelScanCommand;

        /// <summary>
        /// Non-null only from construction until Worker_RunWorkerCompleted runs.
        /// </summary>
        private BackgroundWorker mScanWorker;
        #endregion
    }
}
