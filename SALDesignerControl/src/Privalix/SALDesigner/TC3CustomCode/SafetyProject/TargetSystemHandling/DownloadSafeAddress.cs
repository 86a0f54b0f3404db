/*
 * Runs a modal Visual Studio wizard that writes an entered safe address to the selected safety
 * target systems and then shows the value read back from each one. DownloadSafeAddressOnDevice
 * builds five pages in order: terminal selection, safe address entry, download, final verification
 * and info. Each page is paired with move-next and move-back delegates that the host wizard calls,
 * and a false return from a next delegate keeps the wizard on its page. The delegates share state
 * through fields: DelegateTargetSystemSelected fills mTargetSystemConfigs and the device view,
 * DelegateSetSafeAddress copies the entered addresses into those configs, and
 * DelegateDownloadSafeAddress sends a patched clearing data set to each target and fills the
 * verification page. A status-bar progress bar is advanced by the next delegates and stepped back
 * by the back delegates, while SafeAddressesSelectionViewModel marks the address page valid only
 * when no listed device has address zero.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Data;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    class DownloadSafeAddress
    {
        #region private members

        private string mWizardTitle;
        /// <summary>
        /// Connected system managers, passed unchanged to the terminal selection view so it can
        /// build its device tree.
        /// </summary>
        private Dictionary<string, TCatSysManagerLib.ITcSysManager4> mSysManHierarchyDict;
        private SafetyApplicationLanguagePackage mPackage;

        private FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess.SelectPhysicalTerminalPageView mSelectPhysicalTerminalPageView;
        private FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess.SelectPhysicalTerminalPageViewModel mSelectPhysicalTerminalPageViewModel;

        private SafeAddressesSelectionViewModel mSafeAddressesSelectionViewModel;

        private FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess.DeleteProjectDataView mDownloadSafeAddressView;
        private FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess.DeleteProjectDataViewModel mDownloadSafeAddressViewModel;

        private Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.FinalProjectVerification.FinalProjectVerificationView mFinalProjectVerificationView;
        private Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.FinalProjectVerification.FinalProjectVerificationViewModel mFinalProjectVerificationViewModel;

        /// <summary>
        /// Maps each page's view model to its view, its move-next delegate and its move-back
        /// delegate; entries are added in the order the pages are shown.
        /// </summary>
        private Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>> mWizardPages;

        private HostWizardViewModel mHostWizardViewModel;
        private HostWizardDialogView mHostWizardDialogWindow;

        private VisualStudioProgressBar mVsProgressBar;
        /// <summary>
        /// Built in DelegateTargetSystemSelected and keyed by the tree item the user picked.
        /// DelegateSetSafeAddress and DelegateDownloadSafeAddress read it, and
        /// DelegatBackSetSafeAddress sets it to null.
        /// </summary>
        private Dictionary<TargetItemViewModel, TargetSystemConfigHSafetyPLC> mTargetSystemConfigs;

        #endregion

        #region Constructor

        public DownloadSafeAddress(Dictionary<string, TCatSysManagerLib.ITcSysManager4> sysManagers,
                                            SafetyApplicationLanguagePackage package)
        {
            mSysManHierarchyDict = sysManagers;
            mPackage = package;
            // Takes the Visual Studio status bar service from the package, used as an
            // IServiceProvider, and wraps it as the progress bar shared by every delegate.
            mVsProgressBar = new VisualStudioProgressBar((Microsoft.VisualStudio.Shell.Interop.IVsStatusbar)((System.IServiceProvider)mPackage).GetService(typeof(Microsoft.VisualStudio.Shell.Interop.SVsStatusbar)));
            mWizardTitle = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.DownloadSafeAddressWizard_Title;
        }

        #endregion

        #region public methods

        internal bool DownloadSafeAddressOnDevice(AliasDeviceHandling.SafetyAliasDevice sad = null)
        {
            // Progress steps for the whole run. With one device and full success the increments
            // total 14: 1 here, 2 on selection, 2 on address entry, 1 at download start, 7 for the
            // device and 1 on verification. DelegateInfo then finishes the bar.
            uint totalWaitTime = 17;
            mVsProgressBar.ProgressBarInit(mWizardTitle, totalWaitTime);
            mVsProgressBar.ProgressBarIncreaseValue();

            mWizardPages = new Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>>();
            InitializeWarningWizardPage(ref mWizardPages);

            #region SelectPhysicalTerminalPageViewModel

            SelectTreeFilter selTreeFilter = new FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess.SelectTreeFilter(mPackage.TargetSystemTemplateSettings.GetHSafetyPLCTargetSystemSubTypes());
            selTreeFilter.AllowViewDevicesWithDipSwitch = false;
            // The filter is narrowed only when a device is passed in and its ObjectId is not zero.
            // If it is null or zero, ObjectId stays unset.
            if (sad != null && sad.ObjectId != 0)
            {
                selTreeFilter.ObjectId = sad.ObjectId;
            }
            mSelectPhysicalTerminalPageView = new FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess.SelectPhysicalTerminalPageView(mSysManHierarchyDict, mPackage, selTreeFilter);
            mSelectPhysicalTerminalPageViewModel = mSelectPhysicalTerminalPageView.ViewModel;

            mSelectPhysicalTerminalPageViewModel.DisplayName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.IndependentDeletion_ChooseSafetyDevice;
            // The first page has no back action.
            mWizardPages.Add(mSelectPhysicalTerminalPageViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mSelectPhysicalTerminalPageView, DelegateTargetSystemSelected, null));

            #endregion

            #region SetSafeAddressPageViewModel

            mSafeAddressesSelectionViewModel = new SafeAddressesSelectionViewModel();
            SafeAddressesSelectionView setSafeAddressView = new SafeAddressesSelectionView();
            mSafeAddressesSelectionViewModel.DisplayName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.DownloadSafeAddressWizard_SetSafeAddress;
            setSafeAddressView.DataContext = mSafeAddressesSelectionViewModel;
            // The back action here undoes the selection step, so it must match the increments made
            // in DelegateTargetSystemSelected.
            mWizardPages.Add(mSafeAddressesSelectionViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(setSafeAddressView, DelegateSetSafeAddress, DelegatBackSetSafeAddress));

            #endregion

            #region DownloadSafeAddressViewModel

            // The delete-project-data view is reused as the download page. DelegateSetSafeAddress
            // fills its TargetCollection before the download runs.
            mDownloadSafeAddressView = new FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess.DeleteProjectDataView();
            mDownloadSafeAddressViewModel = mDownloadSafeAddressView.ViewModel;

            mDownloadSafeAddressViewModel.DisplayName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.DownloadSafeAddressWizard_DownloadSafeAddress;
            mWizardPages.Add(mDownloadSafeAddressViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mDownloadSafeAddressView, DelegateDownloadSafeAddress, DelegateBackDownloadSafeAddress));

            #endregion

            #region FinalVerificationPageViewModel

            // Header strings for the verification page: the target system label, then two two-line
            // labels with Online or Offline above Safe Address.
            mFinalProjectVerificationView = new Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.FinalProjectVerification.FinalProjectVerificationView(
                new Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.FinalProjectVerification.FinalProjectVerificationViewModel(
                   Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_TargetSystem,
                   string.Format("{0}{1}{2}",Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_Online,Environment.NewLine, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_SafeAddress),
                   string.Format("{0}{1}{2}",Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_Offline,Environment.NewLine,Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_SafeAddress)));
            mFinalProjectVerificationViewModel = mFinalProjectVerificationView.ViewModel;


            mFinalProjectVerificationViewModel.DisplayName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Control_FinalVerification_Title;
            mFinalProjectVerificationViewModel.IgnoreDownloadResultsAndManualCheck = true;
            mFinalProjectVerificationViewModel.IsVisibleCheckBox = Visibility.Collapsed;

            // No back action is set, and DelegateDownloadSafeAddress hides the Previous button, so
            // a finished download cannot be stepped back into.
            mWizardPages.Add(mFinalProjectVerificationViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mFinalProjectVerificationView, DelegateFinalVerification, null));

            #endregion

            #region DownloadInfoPageViewModel
            Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration.TextPageView textPageView = new Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration.TextPageView(
                Brushes.Black,
                FontWeights.Normal,
                12,
                 new Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration.DownloadSafeAddressInfoViewModel());

            // The last page. Its next delegate, DelegateInfo, finishes the progress bar when
            // Finish is pressed.
            mWizardPages.Add(textPageView.ViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(textPageView, DelegateInfo, null));

            #endregion

            #region HostWizard

            mHostWizardViewModel = new HostWizardViewModel(mWizardPages);
            HostWizardView hostWizardView = new HostWizardView(mHostWizardViewModel);
            // The same 600 by 400 size is set as the minimum, so the resizable window can grow but
            // never shrink below its starting size.
            mHostWizardDialogWindow = new HostWizardDialogView(600, 400);
            mHostWizardDialogWindow.MinWidth = 600;
            mHostWizardDialogWindow.MinHeight = 400;
            mHostWizardDialogWindow.ResizeMode = ResizeMode.CanResizeWithGrip;
            mHostWizardDialogWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            mHostWizardDialogWindow.ViewModel.WizardTitle = mWizardTitle;
            mHostWizardDialogWindow.ViewModel.SetUserControl = hostWizardView;

            // Blocks until the dialog closes. Every page delegate below runs during this call.
            Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(mHostWizardDialogWindow);

            // Clears progress when the dialog was closed by any means other than the Finish button,
            // such as cancel or the window frame. A normal finish is handled by DelegateInfo.
            if (mHostWizardViewModel.LastButtonActivation != HostWizardViewModel.ButtonText.Finish && mHostWizardDialogWindow.IsClosed == true)
            {
                mVsProgressBar.ProgressBarClear(string.Empty);
            }
            #endregion

            // Returns true however the wizard ended. Per-device results appear only on the
            // verification page.
            return true;
        }

        #endregion

        #region helper

        internal void InitializeWarningWizardPage(ref Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>> dict)
        {
        }

        #region ValidationPage delegate

        protected bool DelegateUserInfoText()
        {
            mHostWizardViewModel.StatusMessage = string.Empty;
            return true;
        }

        #endregion

        #region set safety system delegate

        /// <summary>
        /// Move-next for the terminal selection page. It resolves a target system config for every
        /// item in the selected projects, and any item that cannot be resolved blocks the move to
        /// the next page.
        /// </summary>
        private bool DelegateTargetSystemSelected()
        {
            mHostWizardViewModel.StatusMessage = string.Empty;

            //Get devices
            List<TargetItemViewModel> treeObjects = new List<TargetItemViewModel>();

            // Each top-level child is cast to ProjectTargetItemViewModel. Its result collection
            // gives the devices chosen under that project.
            foreach (ProjectTargetItemViewModel project in mSelectPhysicalTerminalPageViewModel.Children)
            {
                treeObjects.AddRange(project.GetResultCollection());
            }

            bool targetSystemSel = true;
            mTargetSystemConfigs = new Dictionary<TargetItemViewModel, TargetSystemConfigHSafetyPLC>();
            foreach (TargetItemViewModel vm in treeObjects)
            {
                TargetSystemConfigHSafetyPLC targetSystemConfig;
                TCatSysManagerLib.ITcSysManager5 sysMan;
                // Every item is tried, even after a failure, so that all unreachable devices are
                // marked red at the same time instead of only the first.
                if (mSelectPhysicalTerminalPageViewModel.GetTargetSystem(vm, out targetSystemConfig, out sysMan) == true)
                {
                    mTargetSystemConfigs.Add(vm, targetSystemConfig);
                    vm.NameColor = SystemColors.WindowTextBrush;
                }
                else
                {
                    targetSystemSel = false;
                    vm.NameColor = Brushes.Red;
                }
            }
            // One unreachable device is enough to block the move. mTargetSystemConfigs still holds
            // the reachable ones until this delegate runs again.
            if (targetSystemSel == false)
            {
                mHostWizardViewModel.StatusMessage = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.IndependentDeletion_TargetSystemNotReachable;
                return false;
            }
            // The two increments here are undone by the two decrements in
            // DelegatBackSetSafeAddress.
            mVsProgressBar.ProgressBarIncreaseValue();

            // Setting Devices does not subscribe to device changes. That happens only when the
            // address page's IsCurrentPage changes to true. DelegateSetSafeAddress looks these
            // items up in mTargetSystemConfigs, so each one must be a key added above.
            mSafeAddressesSelectionViewModel.Devices = System.Windows.Data.CollectionViewSource.GetDefaultView(mSelectPhysicalTerminalPageViewModel.GetSelectedDevices(null));
            mHostWizardViewModel.IsVisiblePreviousButton = Visibility.Visible;
            mVsProgressBar.ProgressBarIncreaseValue();
            return true;
        }
        #endregion

        #region set safe address delegate

        /// <summary>
        /// Move-next for the address page. It copies each device's entered IntSafeAddress into its
        /// config's FsoeAddress and lists that config on the download page.
        /// </summary>
        private bool DelegateSetSafeAddress()
        {
            mHostWizardViewModel.StatusMessage = string.Empty;
            mVsProgressBar.ProgressBarIncreaseValue();
            // The list is cleared first, so going back and forward again does not add targets
            // twice.
            mDownloadSafeAddressViewModel.TargetCollection.Clear();
            foreach (TargetItemViewModel vm in mSafeAddressesSelectionViewModel.Devices)
            {
                TargetSystemConfigHSafetyPLC targetSystemConfig = mTargetSystemConfigs[vm];
                // Devices whose stored config is null are left off the download list.
                if (targetSystemConfig != null)
                {
                    targetSystemConfig.FsoeAddress = vm.IntSafeAddress;
                    mDownloadSafeAddressViewModel.TargetCollection.Add(new TargetModel(targetSystemConfig));
                }
            }

            mVsProgressBar.ProgressBarIncreaseValue();
            return true;
        }

        /// <summary>
        /// Move-back from the address page. It discards the resolved configs, which
        /// DelegateTargetSystemSelected rebuilds on the next forward move, and hides Previous again
        /// as on the first page.
        /// </summary>
        private bool DelegatBackSetSafeAddress()
        {
            mTargetSystemConfigs = null;
            mHostWizardViewModel.StatusMessage = string.Empty;
            mVsProgressBar.ProgressBarDecreaseValue();
            mVsProgressBar.ProgressBarDecreaseValue();
            mHostWizardViewModel.IsVisiblePreviousButton = Visibility.Hidden;
            return true;
        }
        #endregion

        #region DownloadSafeAddress delegate

        /// <summary>
        /// Move-next for the download page. It runs the write sequence for each config in
        /// mTargetSystemConfigs and records success per device. A device counts as written only if
        /// every step succeeds: the first logout returns 0, a clearing data set is obtained, the
        /// user logs in, the download returns 0 and the final logout returns 0.
        /// </summary>
        private bool DelegateDownloadSafeAddress()
        {
            bool resultCheck = true;
            mVsProgressBar.ProgressBarIncreaseValue();

            Dictionary<TargetSystemConfigHSafetyPLC, bool> results = new Dictionary<TargetSystemConfigHSafetyPLC, bool>();
            foreach (TargetSystemConfigHSafetyPLC targetSystemConfig in mTargetSystemConfigs.Values)
            {
                bool safeAddressWritten = false;
                try
                {
                    mDownloadSafeAddressViewModel.SerialNumberTextbox = targetSystemConfig.SerialNumber.ToString();
                    // Sets up the config with the wizard, the progress bar and the address entered
                    // on the previous page, before any cast or communication below.
                    targetSystemConfig.InitializeDelete(mHostWizardViewModel, mVsProgressBar, targetSystemConfig.AmsNetId, targetSystemConfig.AmsPort, targetSystemConfig.FsoeAddress, mDownloadSafeAddressViewModel, null);

                    TargetSystemConfigEL6910 targetSystemConfigEL6910 = targetSystemConfig as TargetSystemConfigEL6910;
                    TargetSystemConfigEL6910.PublisherEL6910 publisherEL6910 = targetSystemConfig.Publisher as TargetSystemConfigEL6910.PublisherEL6910;

                    // Short-circuit order matters. Configs that are not TargetSystemConfigEL6910,
                    // or have no such publisher, skip the block and are recorded as not written,
                    // without a verification row.
                    if (targetSystemConfigEL6910 != null && publisherEL6910 != null && publisherEL6910.PublishLogoutDataSet() == 0)
                    {
                        mVsProgressBar.ProgressBarIncreaseValue();

                        // A communicator of another type makes the cast throw, and the catch then
                        // records the device as not written.
                        byte[] clearingDataSet = ((TargetSystemConfigEL6910.AdsCommunicatorEL6910)targetSystemConfig.AdsCommunicator)?.GetClearingDataSet();

                        if (clearingDataSet != null)
                        {
                            mVsProgressBar.ProgressBarIncreaseValue();

                            // Only the first two bytes of the address go to offsets 20 and 21. For
                            // example, an address of 0x0102 on a little-endian machine writes 0x02
                            // then 0x01.
                            Array.Copy(BitConverter.GetBytes(targetSystemConfig.FsoeAddress), 0, clearingDataSet, 20, 2);

                            // The remaining patches write 8 bytes of date and time at offset 12,
                            // 16 bytes of user name at offset 26 and the value 0x01 at offset 42.
                            // The source arrays must be at least that long, or Array.Copy throws.
                            Array.Copy(publisherEL6910.GetDataTime(), 0, clearingDataSet, 12, 8);
                            Array.Copy(publisherEL6910.GetUserName(), 0, clearingDataSet, 26, 16);
                            clearingDataSet[42] = 0x01;

                            // The array returned by BuildControlInfo replaces the patched one, and
                            // that returned array is what gets downloaded.
                            clearingDataSet = publisherEL6910.BuildControlInfo(clearingDataSet);

                            mVsProgressBar.ProgressBarIncreaseValue();

                            if (targetSystemConfigEL6910.DelegateLoginUser() == true)
                            {
                                mVsProgressBar.ProgressBarIncreaseValue();

                                // A return value of 0 is treated as success. Any other value
                                // leaves safeAddressWritten false but still produces a
                                // verification row below.
                                int error = targetSystemConfig.AdsCommunicator.DownloadDataSet(clearingDataSet, targetSystemConfig.ClearingDataSet_DeviceAddress, 0x01);
                                if (error == 0)
                                {
                                    mVsProgressBar.ProgressBarIncreaseValue();

                                    if (publisherEL6910.PublishLogoutDataSet() == 0)
                                    {
                                        mVsProgressBar.ProgressBarIncreaseValue();
                                        safeAddressWritten = true;
                                    }
                                }
                            }

                            // A verification row is built whenever a clearing data set was
                            // obtained, even if login or download failed, so the row reflects what
                            // was read back and not whether the write steps succeeded.
                            UserAdministration.DownloadInfo downloadInfo = new UserAdministration.DownloadInfo();
                            downloadInfo.CfgDataName = string.Format("{0} {1}{2}{3} {4}", Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_Name_Colon, targetSystemConfig.TargetSystemObjectName, Environment.NewLine, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_SerialNumber_Colon, targetSystemConfig.SerialNumber);

                            // The expected value is the address as a decimal string, to be
                            // compared as text with the value read back.
                            downloadInfo.CalculatedCRC = targetSystemConfig.FsoeAddress.ToString();

                            byte[] readCRC;
                            // Reads 4 bytes at 0x0814 and takes bytes 2 and 3 as a UInt16. For
                            // example, bytes {?, ?, 0x05, 0x00} give "5", which matches an
                            // expected address of 5.
                            if (((TargetSystemConfigEL6910.AdsCommunicatorEL6910)targetSystemConfig.AdsCommunicator).GetFramData(0x0814, 4, out readCRC) == true)
                            {
                                downloadInfo.OnlineCRC = BitConverter.ToUInt16(readCRC, 2).ToString();
                            }
                            else
                            {
                                // This placeholder can never equal a decimal address string, so a
                                // failed read always gives a failed DownloadResult.
                                downloadInfo.OnlineCRC = string.Format("0x----");
                            }

                            downloadInfo.DownloadResult = downloadInfo.CalculatedCRC == downloadInfo.OnlineCRC;

                            mFinalProjectVerificationViewModel.CfgDownloadCollection.Add(downloadInfo);

                            mVsProgressBar.ProgressBarIncreaseValue();
                        }
                    }
                }
                catch
                {
                    // Any exception in the sequence marks only this device as failed. The loop
                    // then continues with the next config.
                    safeAddressWritten = false;
                }

                results.Add(targetSystemConfig, safeAddressWritten);
            }

            // The results are combined with AND. One failed device clears the progress bar, and an
            // empty set counts as success.
            foreach (KeyValuePair<TargetSystemConfigHSafetyPLC, bool> kvp in results)
            {
                resultCheck &= kvp.Value;
            }

            if (resultCheck == false)
            {
                mVsProgressBar.ProgressBarClear(string.Empty);
            }
            mHostWizardViewModel.IsVisiblePreviousButton = Visibility.Hidden;
            // Always returns true, so the wizard moves on to verification even after failures.
            return true;
        }

        /// <summary>
        /// Move-back from the download page. The password is cleared both in the view model and in
        /// the view's password box, so no typed password remains when the page is shown again.
        /// </summary>
        private bool DelegateBackDownloadSafeAddress()
        {
            mHostWizardViewModel.StatusMessage = string.Empty;
            mDownloadSafeAddressViewModel.Password = string.Empty;
            mDownloadSafeAddressView.LoginPassword.Password = string.Empty;
            // Restores the title set in the constructor.
            mHostWizardDialogWindow.ViewModel.WizardTitle = mWizardTitle;
            mVsProgressBar.ProgressBarDecreaseValue();
            return true;
        }

        #endregion

        #region FinalVerification delegate

        private bool DelegateFinalVerification()
        {
            mVsProgressBar.ProgressBarIncreaseValue();

            return true;
        }

        #endregion

        #region Info delegate


        private bool DelegateInfo()
        {
            // Next actions on earlier pages do not reach here. The bar is finished only when the
            // info page is the last page, and the Finish case also skips the clearing done after
            // ShowModal.
            if (mHostWizardViewModel.IsOnLastPage == true)
            {
                mVsProgressBar.ProgressBarFinish();
            }
            return true;
        }
        #endregion
        #endregion
    }

    #region validation classes

    /// <summary>
    /// View model for the address entry page. It tracks whether every listed device has a non-zero
    /// safe address and listens to device changes only while the page is current.
    /// </summary>
    public class SafeAddressesSelectionViewModel : Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards.HostWizardPageViewModelBase
    {
        private bool mIsValid;
        private ICollectionView mDevicesCollView;

        public override bool IsValid
        {
            get { return this.mIsValid; }
            set
            {
                // PropertyChanged is raised only on a real change, so repeated validation with the
                // same outcome is silent.
                if (value != this.mIsValid)
                {
                    this.mIsValid = value;
                    this.OnPropertyChanged("IsValid");
                }
            }
        }

        public ICollectionView Devices
        {
            get { return this.mDevicesCollView; }
          set
            {
                // Replacing the view does not move any event subscriptions. They follow
                // IsCurrentPage changes only.
                if (value != this.mDevicesCollView)
                {
                    this.mDevicesCollView = value;
                    this.OnPropertyChanged("Devices");
                }
            }
        }

        public string Description
        {
            get { return string.Format("Safe Address:"); }
        }


        /// <summary>
        /// IsValid is first set to true, but UpdateDevices then finds no device view and sets it to
        /// false. A new instance therefore starts out invalid.
        /// </summary>
        public SafeAddressesSelectionViewModel() : base()
        {
            IsValid = true;
            UpdateDevices();
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // Entering the page subscribes to each device's PropertyChanged. Leaving the page
            // unsubscribes, so the page stops reacting to edits made elsewhere.
            if (propertyName == "IsCurrentPage")
            {
                if (IsCurrentPage == true)
                {
                    UpdateDevices();
                }
                else
                {
                    ClearDevices();
                }
            }
        }

        private void UpdateDevices()
        {
            // Removing the handlers before adding them again keeps each device at one subscription
            // when the page is entered repeatedly.
            ClearDevices();
            ReinitDevices();
        }

        private void ReinitDevices()
        {
            if (this.mDevicesCollView != null)
            {
                foreach (TargetItemViewModel device in this.Devices)
                {
                    device.PropertyChanged += DeviceViewModel_PropertyChanged;
                }
            }
            UpdateIsValid();
        }

        private void ClearDevices()
        {
            if (this.mDevicesCollView != null)
            {
                foreach (TargetItemViewModel device in this.Devices)
                {
                    device.PropertyChanged -= DeviceViewModel_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Any property change on a device, not only its safe address, triggers a full
        /// revalidation.
        /// </summary>
        private void DeviceViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateIsValid();
        }

        /// <summary>
        /// A null view is invalid, and an empty view is valid. Otherwise the first device with
        /// address 0 makes the page invalid; for example, addresses 3 and 0 give false, and 3 and 7
        /// give true.
        /// </summary>
        private void UpdateIsValid()
        {
            if (this.Devices != null)
            {
                foreach (TargetItemViewModel deviceViewModel in this.Devices)
                {
                    if (deviceViewModel.IntSafeAddress == 0)
                    {
                        this.IsValid = false;
                        return;
                    }
                }
                this.IsValid = true;
            }
            else
            {
                this.IsValid = false;
            }
        }
    }
    #endregion
}
