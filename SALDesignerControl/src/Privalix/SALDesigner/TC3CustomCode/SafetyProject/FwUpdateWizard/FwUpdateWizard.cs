using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

using TCatSysManagerLib;

using Microsoft.Internal.VisualStudio.PlatformUI;

using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using GeneralResources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard
{
    /// <summary>
    /// Drives the firmware update wizard: the first page finds the safety logics with an update,
    /// the user logs in on the chosen ones, the logins are tested, and the download page runs the
    /// updates through each device's updater. The keys of hidden updates are handed to the
    /// updater factory as the user typed them.
    /// </summary>
    internal class FwUpdateWizard
    {
        #region fields

        private HostWizardViewModel mHostWizardViewModel;

        private DeleteProjectDataViewModel mLoginViewModel;

        private TestingLoginsViewModel mTestingLoginsViewModel;

        private BackgroundWorker mLoginWorker;

        private FileLogCollector mFileLogCollector;

        #endregion fields

        #region properties

        internal SafetyApplicationLanguagePackage Package { get; private set; }

        /// <summary>
        /// Keyed by the system manager project names the device selection page groups by.
        /// </summary>
        internal Dictionary<string, ITcSysManager4> SysManagers { get; private set; }

        /// <summary>
        /// The devices with an update the device selection page found, in the order found.
        /// </summary>
        internal List<DeviceModel> Devices { get; private set; }

        /// <summary>
        /// The file all device logs are written to; null until the download page is reached or
        /// when it could not be created.
        /// </summary>
        internal string LogPath { get; private set; }

        /// <summary>
        /// The updates run one after the other.
        /// </summary>
        internal uint MaxDownloadSlots
        {
            get { return 1; }
        }

        private IEnumerable<DeviceModel> SelectedDevices
        {
            get { return this.Devices.Where(d => d.IsSelected && (d.FwUpdater != null)); }
        }

        #endregion properties

        #region constructors

        internal FwUpdateWizard(SafetyApplicationLanguagePackage package, Dictionary<string, ITcSysManager4> sysManagers)
        {
            this.Package = package;
            this.SysManagers = sysManagers;
            this.Devices = new List<DeviceModel>();
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// Builds the pages in order and shows them modally.
        /// </summary>
        internal void Run(IEnumerable<string> hiddenFwUpdatesKey)
        {
            var pages = new Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>>();

            DeviceSelectionViewModel deviceSelectionViewModel = new DeviceSelectionViewModel(this, hiddenFwUpdatesKey);
            pages.Add(deviceSelectionViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(new DeviceSelectionView { DataContext = deviceSelectionViewModel }, this.OnDevicesSelected, null));

            DeleteProjectDataView loginView = new DeleteProjectDataView();
            this.mLoginViewModel = loginView.ViewModel;
            this.mLoginViewModel.DisplayName = GeneralResources.GeneralStrings_Login;
            pages.Add(this.mLoginViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(loginView, this.OnLoginEntered, null));

            this.mTestingLoginsViewModel = new TestingLoginsViewModel { DisplayName = Resources.FwUpdateWizard_StatusMessage_LoginInProgress };
            pages.Add(this.mTestingLoginsViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(new TestingLoginsView { DataContext = this.mTestingLoginsViewModel }, this.OnLoginsTested, this.OnLoginsTestingLeft));

            DownloadViewModel downloadViewModel = new DownloadViewModel(this);
            // Once updates ran there is no way back.
            pages.Add(downloadViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(new DownloadView { DataContext = downloadViewModel }, () => true, () => false));

            this.mHostWizardViewModel = new HostWizardViewModel(pages);
            this.mHostWizardViewModel.IsVisiblePreviousButton = Visibility.Visible;
            HostWizardView hostWizardView = new HostWizardView(this.mHostWizardViewModel, System.Windows.HorizontalAlignment.Stretch);

            WindowHelper.ShowModal(new HostWizardDialogView(800, 600)
            {
                MinWidth = 600,
                MinHeight = 400,
                ResizeMode = ResizeMode.CanResizeWithGrip,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ViewModel =
                {
                    WizardTitle = Resources.FwUpdateWizard_WizardTitle,
                    SetUserControl = hostWizardView,
                },
            });

            deviceSelectionViewModel.CancelScan();
        }

        /// <summary>
        /// The model the login page shows for a device: a target configuration of the device's
        /// logic type at its AMS address. Null where the device is of no known logic type.
        /// </summary>
        internal TargetModel GetLoginTargetModel(DeviceModel device)
        {
            XmlDocument producedXml = device.TcTreeItemXml.ProducedXml;
            XmlText vendorIdText = producedXml.SelectSingleNode("/TreeItem/EtherCAT/Slave/Info/VendorId/text()") as XmlText;
            XmlText productCodeText = producedXml.SelectSingleNode("/TreeItem/EtherCAT/Slave/Info/ProductCode/text()") as XmlText;
            int vendorId;
            int productCode;
            if ((vendorIdText == null) || (productCodeText == null) ||
                !StringParsing.TryParseHexDecValue(vendorIdText.Value, out vendorId) ||
                !StringParsing.TryParseHexDecValue(productCodeText.Value, out productCode))
            {
                return null;
            }

            var subType = this.Package.TargetSystemTemplateSettings.GetHSafetyPLCTargetSystemSubType(vendorId, productCode);
            if (subType == null)
            {
                return null;
            }

            var targetSystemConfig = new TargetSystemHandler().CreateTargetSystemConfigIndepedentFromFile(TargetSystemTypeEnum.HSafetyPLC, subType.Type) as TargetSystemConfigHSafetyPLC;
            targetSystemConfig.AmsNetId = device.AmsAddress.NetId;
            targetSystemConfig.AmsPort = device.AmsAddress.Port;
            targetSystemConfig.TargetSystemObjectName = device.TcTreeItemXml.Name;
            targetSystemConfig.SerialNumber = (int)device.SerialNumber;
            targetSystemConfig.AdsCommunicator.SysManager = this.SysManagers[device.SystemManagerProject] as ITcSysManager5;

            return new TargetModel(targetSystemConfig);
        }

        #endregion methods

        #region page actions

        private bool OnDevicesSelected()
        {
            // Rebuilt on every visit, so going back and choosing again lists no device twice.
            this.mLoginViewModel.TargetCollection.Clear();
            foreach (DeviceModel device in this.SelectedDevices)
            {
                device.MultiLoginModel.CheckSerialNumber = false;
                this.mLoginViewModel.TargetCollection.Add(device.MultiLoginModel);
            }
            this.mLoginViewModel.IsValid = true;
            return true;
        }

        /// <summary>
        /// Hands the login to each chosen device's updater and tests it in the background; the
        /// testing page becomes valid when every login passed.
        /// </summary>
        private bool OnLoginEntered()
        {
            if (this.mLoginWorker != null)
            {
                return false;
            }

            string user = this.mLoginViewModel.UserNameTextbox;
            string password = this.mLoginViewModel.Password;
            List<DeviceModel> devices = this.SelectedDevices.ToList();

            this.mHostWizardViewModel.StatusMessage = string.Empty;
            this.mTestingLoginsViewModel.IsValid = false;
            this.mTestingLoginsViewModel.ProgressPercentage = 0;

            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.DoWork += (sender, e) =>
            {
                bool allLoggedIn = true;
                for (int i = 0; i < devices.Count; i++)
                {
                    DeviceModel device = devices[i];
                    bool loggedIn = device.FwUpdater.SetLogin(user, password, device.SerialNumber) && device.FwUpdater.TestLogin();
                    if (!loggedIn)
                    {
                        allLoggedIn = false;
                        if (device.Logger != null)
                        {
                            device.Logger.Log(Severity.Error, GeneralResources.GeneralStrings_LoginFailed);
                        }
                    }
                    worker.ReportProgress((100 * (i + 1)) / devices.Count);
                }
                e.Result = allLoggedIn;
            };
            worker.ProgressChanged += (sender, e) => this.mTestingLoginsViewModel.ProgressPercentage = e.ProgressPercentage;
            worker.RunWorkerCompleted += (sender, e) =>
            {
                this.mLoginWorker = null;
                worker.Dispose();
                bool allLoggedIn = (e.Error == null) && (bool)e.Result;
                if (!allLoggedIn)
                {
                    this.mHostWizardViewModel.StatusMessage = GeneralResources.GeneralStrings_LoginFailed;
                }
                this.mTestingLoginsViewModel.ProgressPercentage = 100;
                this.mTestingLoginsViewModel.IsValid = allLoggedIn;
            };
            this.mLoginWorker = worker;
            worker.RunWorkerAsync();

            return true;
        }

        private bool OnLoginsTestingLeft()
        {
            if (this.mLoginWorker != null)
            {
                return false;
            }
            this.mHostWizardViewModel.StatusMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Opens the log file all chosen devices write to, with each device's history and backup
        /// files beside it, before the download page starts the updates.
        /// </summary>
        private bool OnLoginsTested()
        {
            if (this.mFileLogCollector == null)
            {
                string logPath = Path.Combine(Path.GetTempPath(), string.Format("FwUpdate_{0:yyyyMMdd_HHmmss}.log", DateTime.Now));
                try
                {
                    File.WriteAllText(logPath, string.Empty);
                    this.LogPath = logPath;
                    this.mFileLogCollector = new FileLogCollector(logPath);
                }
                catch (Exception)
                {
                    this.mHostWizardViewModel.StatusMessage = Resources.FwUpdateWizard_StatusMessage_FailedToCreateLogFile;
                }
            }

            foreach (DeviceModel device in this.SelectedDevices)
            {
                if (this.LogPath != null)
                {
                    string fileBase = Path.Combine(Path.GetDirectoryName(this.LogPath), string.Format("{0}_{1}", Path.GetFileNameWithoutExtension(this.LogPath), device.SerialNumber));
                    device.LogPath = this.LogPath;
                    device.HistoryPath = fileBase + "_History.txt";
                    device.DataBackupFile = fileBase + "_Backup.bin";
                }
                if ((device.Logger != null) && (this.mFileLogCollector != null))
                {
                    device.Logger.AddCollector(this.mFileLogCollector);
                }
            }
            return true;
        }

        #endregion page actions
    }
}
