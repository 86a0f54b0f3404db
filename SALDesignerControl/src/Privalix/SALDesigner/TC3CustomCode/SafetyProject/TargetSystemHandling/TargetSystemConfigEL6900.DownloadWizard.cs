/*
 * Drives the EL6900 download, activation and user-deletion wizards over ADS. Each wizard page is
 * paired with a private delegate that runs one device step, and these delegates share credential,
 * progress-bar and dialog fields on the partial class. A download first runs
 * DelegateLoginDeleteUser (login, logout, login, delete), then pushes the output mapping, group,
 * connection and function block data sets. For software version 5 and up, DisplayDownloadDataSets
 * then compares offline and device CRCs for the final verification page. DelegateActivation then
 * logs in, logs out, logs in again and sends the clearing data set. The nested
 * AdsCommunicatorEL6900 reads raw device memory through TcAdsClient to fetch per-data-set CRCs, a
 * version control number and user names.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.FinalProjectVerification;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using EnvDTE;
using Microsoft.VisualStudio.Shell.Interop;
using TwinCAT.Ads;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using XmlNode = System.Xml.XmlNode;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6900 : TargetSystemConfigHSafetyPLC
    {
        #region protected implementation

        /// <summary>
        /// Builds one DownloadInfo per entry of the download page's CfgDownloadCollection. Each
        /// pairs the CRC computed offline by CalcProjectCrc with the CRC read back from the device
        /// for the same kind of data set. Both are rendered as "0x" plus four hex digits of the
        /// first two bytes read as Int16; bytes 0x34,0x12 on a little-endian machine give "0x1234".
        /// The strings are compared, so both sides must be formatted the same way.
        /// </summary>
        internal override Boolean DisplayDownloadDataSets(ref ObservableCollection<DownloadInfo> dict)
        {
            // Returns false for software versions below 5; DelegateDisplayDownloadDataSets checks
            // the same bound before calling.
            if (SoftwareVersionAsInt < 5)
            {
                return false;
            }

            // Holds the last device CRC read; an entry whose name matches none of the four
            // constants keeps the value from the previous entry, or this zeroed array for the
            // first entry.
            Byte[] crc = new Byte[2];
            foreach (DownloadInfo item in mDownloadPageViewModel.CfgDownloadCollection)
            {
                DownloadInfo downloadInfo = new DownloadInfo();
                if (item.CfgDataName == OUTPUTMAPPINGDATASET_NAME)
                {
                    downloadInfo.CfgDataName = OUTPUTMAPPINGDATASET_NAME;
                    downloadInfo.CalculatedCRC =
                        "0x" +
                        BitConverter.ToInt16(
                            ((CalculatorProjectCrcEL6900)CalcProjectCrc).GetOutputMappingDataSetsCRC(), 0).ToString(
                                "X4");
                    // The output mapping read uses a fixed length of 128 bytes while the other
                    // three kinds use ConfigDataSetLength; GetDataSetsCRC takes each CRC from the
                    // last two bytes of a read, so this length decides where that CRC is found.
                    crc = ((AdsCommunicatorEL6900)AdsCommunicator).GetDataSetsCRC(DataSetIndex.OutputMapping, 128, 1,
                        mOutputMappings);
                }
                else if (item.CfgDataName == GROUPDATASET_NAME)
                {
                    downloadInfo.CfgDataName = GROUPDATASET_NAME;
                    downloadInfo.CalculatedCRC =
                        "0x" +
                        BitConverter.ToInt16(
                            ((CalculatorProjectCrcEL6900)CalcProjectCrc).GetGroupDataSetsCRC(), 0).ToString("X4");
                    crc = ((AdsCommunicatorEL6900)AdsCommunicator).GetDataSetsCRC(DataSetIndex.Group,
                        ConfigDataSetLength, 1, mGroupDataSets);
                }
                else if (item.CfgDataName == TWINSAFECONNECTIONDATASET_NAME)
                {
                    downloadInfo.CfgDataName = TWINSAFECONNECTIONDATASET_NAME;
                    downloadInfo.CalculatedCRC =
                        "0x" +
                        BitConverter.ToInt16(
                            ((CalculatorProjectCrcEL6900)CalcProjectCrc).GetTwinSAFEConnectionDataSetsCRC(),
                            0).ToString("X4");
                    crc = ((AdsCommunicatorEL6900)AdsCommunicator).GetDataSetsCRC(DataSetIndex.Connection,
                        ConfigDataSetLength, 1, mTsConnDataSets);
                }
                else if (item.CfgDataName == FUNCTIONBLOCKDATASET_NAME)
                {
                    downloadInfo.CfgDataName = FUNCTIONBLOCKDATASET_NAME;
                    downloadInfo.CalculatedCRC =
                        "0x" +
                        BitConverter.ToInt16(((CalculatorProjectCrcEL6900)CalcProjectCrc).GetFBsDataSetsCRC(),
                            0).ToString("X4");
                    crc = ((AdsCommunicatorEL6900)AdsCommunicator).GetDataSetsCRC(DataSetIndex.FunctionBlock,
                        ConfigDataSetLength, 1, mFBDataSets);
                }

                // ADS error? Abort
                if (crc == null)
                {
                    // GetDataSetsCRC returns null when the net id cannot be resolved or a read
                    // fails; the dialog is closed and mPublishingSuccessful is returned, which
                    // DelegateDisplayDownloadDataSets has just set to false.
                    mVsProgressBar.ProgressBarAbort();
                    mHostWizardDialogWindow.Close();
                    return mPublishingSuccessful;
                }

                downloadInfo.OnlineCRC = "0x" + BitConverter.ToInt16(crc, 0).ToString("X4");

                if (downloadInfo.CalculatedCRC == downloadInfo.OnlineCRC)
                {
                    downloadInfo.DownloadResult = true;
                }
                else
                {
                    // On a mismatch only the progress bar is aborted; the entry is still added
                    // with DownloadResult left unset, and the method still returns true.
                    mVsProgressBar.ProgressBarAbort();
                }
                dict.Add(downloadInfo);
            }
            return true;
        }

        /// <summary>
        /// Adds the download wizard's pages in the order login, download, final verification and
        /// activation, each paired with its view and the delegate that runs its device step; no
        /// page gets a back action.
        /// </summary>
        internal override void InitializeDownloadWizardPages(
            ref Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>> dict)
        {
            // The login and download page views and view models added to dict below must exist
            // once these two calls return.
            InitializeLoginWizardPage(null);

            InitializeDownloadResultWizardPage();

            mFinalProjectVerificationPageView = new FinalProjectVerificationView();
            mFinalProjectVerificationPageViewModel = mFinalProjectVerificationPageView.ViewModel;
            mFinalProjectVerificationPageViewModel.DisplayName = Resources.Properties.Resources.Control_FinalVerification_Title;

            // The activation page reuses the login view with user name and serial number locked.
            // DelegateDisplayDownloadDataSets (below version 5) or DelegateFinalVerification
            // (version 5 and up) copies those values from the login step, so only the password is
            // typed here.
            mActivationPageView = new LoginPageView();
            mActivationPageViewModel = mActivationPageView.ViewModel;
            mActivationPageViewModel.IsUserNameTextboxEnabled = false;
            mActivationPageViewModel.IsSerialNumberTextboxEnabled = false;
            mActivationPageViewModel.DisplayName = Resources.Properties.Resources.TargetSystem_Activation;

            dict.Add(mLoginPageViewModel,
                Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mLoginPageView, DelegateLoginDownloadProject,
                    null));
            dict.Add(mDownloadPageViewModel,
                Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mDownloadPageView,
                    DelegateDisplayDownloadDataSets, null));
            // The final verification page is added only for software version 5 and up, matching
            // the CRC comparison in DisplayDownloadDataSets; below that the list holds only login,
            // download and activation.
            if (SoftwareVersionAsInt >= 5)
            {
                dict.Add(mFinalProjectVerificationPageViewModel,
                    Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mFinalProjectVerificationPageView,
                        DelegateFinalVerification, null));
            }
            dict.Add(mActivationPageViewModel,
                Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mActivationPageView, DelegateActivation,
                    null));
        }

        /// <summary>
        /// Runs the base multi-download step, whose result is not used, then the same login, delete
        /// and data set download chain as the wizard's login page, returning that chain's outcome.
        /// </summary>
        internal override Boolean PublishCompleteProject_MultiDownload()
        {
            base.PublishCompleteProject_MultiDownload();
            return DelegateLoginDownloadProject();
        }

        /// <summary>
        /// Multi-download activation reuses the wizard's activation step, including its read of the
        /// password from mActivationPageViewModel when that is set.
        /// </summary>
        internal override Boolean ActivateDownloadedProject_MultiDownload()
        {
            return DelegateActivation();
        }

        #region private MultiWizard methods

        /// <summary>
        /// Logs into the device, logs out, logs in again and sends the deletion data set, stepping
        /// the progress bar once per stage (five increments on success). Credentials come from the
        /// login page only when the wizard moved forward; on Previous it clears the progress bar
        /// and returns true with no device traffic. Returns true only after every stage reports 0,
        /// and sets mPublishingSuccessful to match.
        /// </summary>
        private Boolean DelegateLoginDeleteUser()
        {
            mHostWizardViewModel.StatusMessage = String.Empty;
            mPublishingSuccessful = false;

            #region get user credentials

            // Any other button value falls through with the credentials already held in
            // mLoginUserName, mLoginSerial and mLoginPass.
            if (mHostWizardViewModel.LastButtonActivation == HostWizardViewModel.ButtonText.Next ||
                mHostWizardViewModel.LastButtonActivation == HostWizardViewModel.ButtonText.Finish)
            {
                if (mLoginPageViewModel != null)
                {
                    mLoginUserName = mLoginPageViewModel.UserNameTextbox;
                    mLoginSerial = mLoginPageViewModel.SerialNumberTextbox;
                    mLoginPass = mLoginPageViewModel.Password;
                }
            }
            else if (mHostWizardViewModel.LastButtonActivation == HostWizardViewModel.ButtonText.Previous)
            {
                mVsProgressBar.ProgressBarClear(String.Empty);
                return true;
            }

            #endregion

            #region handle returned values

            mVsProgressBar.ProgressBarIncreaseValue();

            Int32 retVal = 0;
            // 2) Download of Login data set
            retVal = Publisher.PublishLoginDataSet();
            // A failed first login takes back the increment made above and leaves the dialog open
            // with a status message, while the later stages abort the progress bar.
            if (retVal != 0)
            {
                mHostWizardViewModel.StatusMessage = Resources.Properties.Resources.GeneralStrings_LoginFailed;
                mVsProgressBar.ProgressBarDecreaseValue();
                return false;
            }
            mVsProgressBar.ProgressBarIncreaseValue();

            // 3) Logout
            retVal = ((PublisherEL6900)Publisher).PublishLogoutDataSet();
            if (retVal != 0)
            {
                mVsProgressBar.ProgressBarAbort();
                if (mSafetyProjectNode != null)
                {
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                        ErrorListEntryClass.GetErrorText(retVal),
                        mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error",
                        "deletionProcessFailed");
                }
                // A failed logout or second login is reported to the error list and returns
                // false, so the caller stops.
                return false;
            }
            mVsProgressBar.ProgressBarIncreaseValue();

            // 4) Download of Login data set
            retVal = Publisher.PublishLoginDataSet();
            if (retVal != 0)
            {
                mVsProgressBar.ProgressBarAbort();
                if (mSafetyProjectNode != null)
                {
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                        ErrorListEntryClass.GetErrorText(retVal),
                        mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error",
                        "deletionProcessFailed");
                }
                return false;
            }
            mVsProgressBar.ProgressBarIncreaseValue();

            // 5) perform deletion when device has logged in user
            Int32 deletionErrorRetVal = Publisher.PublishDeletionDataSet();
            // Deletion failures are the only ones in this method that also put the error text into
            // the wizard status and close the dialog, with the window checked for null first.
            if (deletionErrorRetVal != 0)
            {
                mVsProgressBar.ProgressBarAbort();
                if (mSafetyProjectNode != null)
                {
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                        ErrorListEntryClass.GetErrorText(deletionErrorRetVal),
                        mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error",
                        "deletionProcessFailed");
                }
                mHostWizardViewModel.StatusMessage = ErrorListEntryClass.GetErrorText(deletionErrorRetVal);
                if (mHostWizardDialogWindow != null)
                {
                    mHostWizardDialogWindow.Close();
                }
                return false;
            }
            mVsProgressBar.ProgressBarIncreaseValue();
            return mPublishingSuccessful = true;

            #endregion
        }

        /// <summary>
        /// Runs the download page's device work: login and delete through DelegateLoginDeleteUser,
        /// then the output mapping, group, connection and function block data sets in that fixed
        /// order. A stage that reports a positive error code aborts the progress bar, adds a fixed
        /// message to the error list, closes the dialog and returns false, so no later stage runs.
        /// Each success marks the matching CfgDownloadCollection row as downloaded.
        /// </summary>
        private Boolean DelegateLoginDownloadProject()
        {
            mHostWizardViewModel.StatusMessage = String.Empty;
            mPublishingSuccessful = false;

            #region Login and Delete current user

            // A failure here was already reported by DelegateLoginDeleteUser through the status
            // message or the error list, so nothing more is logged.
            if (!DelegateLoginDeleteUser())
            {
                return false;
            }

            #endregion

            // The cast requires Publisher to be a PublisherEL6900; any other type throws
            // InvalidCastException here.
            PublisherEL6900 publisherManagingCrc = (PublisherEL6900)(this.Publisher);

            #region Download, OutputMapping

            Int32 downloadErrorRetVal;
            downloadErrorRetVal = publisherManagingCrc.PublishOutputMappingDataSets();
            // Only positive codes count as failures, so 0 and any negative value go on to the next
            // data set.
            if (downloadErrorRetVal > 0)
            {
                mVsProgressBar.ProgressBarAbort();
                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                    "Download Process aborted due to a failed output mapping data set download", "ProjectDownload",
                    mSafetyProjectNode.ProjectFile, 0, 0, "error", "downloadProcessFailed");
                mHostWizardDialogWindow.Close();
                return mPublishingSuccessful;
            }
            // The collection must hold a row named OUTPUTMAPPINGDATASET_NAME; otherwise
            // FirstOrDefault yields null and the assignment throws NullReferenceException. The
            // same holds for the three rows below.
            mDownloadPageViewModel.CfgDownloadCollection.FirstOrDefault(
                c => c.CfgDataName == OUTPUTMAPPINGDATASET_NAME).DownloadResult = true;
            mVsProgressBar.ProgressBarIncreaseValue();

            #endregion

            #region Download, TwinSAFEGroup

            downloadErrorRetVal = publisherManagingCrc.PublishGroupDataSets();
            if (downloadErrorRetVal > 0)
            {
                mVsProgressBar.ProgressBarAbort();
                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                    "Download Process aborted due to a failed TwinSAFE group data set download",
                    "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "downloadProcessFailed");
                mHostWizardDialogWindow.Close();
                return mPublishingSuccessful;
            }
            mDownloadPageViewModel.CfgDownloadCollection.FirstOrDefault(
                c => c.CfgDataName == GROUPDATASET_NAME).DownloadResult = true;
            mVsProgressBar.ProgressBarIncreaseValue();

            #endregion

            #region Download, TwinSAFEConnection

            downloadErrorRetVal = publisherManagingCrc.PublishTsConnDataSets();
            if (downloadErrorRetVal > 0)
            {
                mVsProgressBar.ProgressBarAbort();
                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                    "Download Process aborted due to a failed TwinSAFE connection data set download",
                    "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "downloadProcessFailed");
                mHostWizardDialogWindow.Close();
                return mPublishingSuccessful;
            }
            mDownloadPageViewModel.CfgDownloadCollection.FirstOrDefault(
                c => c.CfgDataName == TWINSAFECONNECTIONDATASET_NAME).DownloadResult = true;
            mVsProgressBar.ProgressBarIncreaseValue();

            #endregion

            #region Download, FunctionBlock

            downloadErrorRetVal = publisherManagingCrc.PublishFunctionBlockDataSets();
            if (downloadErrorRetVal > 0)
            {
                mVsProgressBar.ProgressBarAbort();
                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                    "Download Process aborted due to a failed function block data set download", "ProjectDownload",
                    mSafetyProjectNode.ProjectFile, 0, 0, "error", "downloadProcessFailed");
                mHostWizardDialogWindow.Close();
                return mPublishingSuccessful;
            }
            mDownloadPageViewModel.CfgDownloadCollection.FirstOrDefault(c => c.CfgDataName == FUNCTIONBLOCKDATASET_NAME).
                DownloadResult = true;
            mVsProgressBar.ProgressBarIncreaseValue();

            #endregion

            return mPublishingSuccessful = true;
        }

        /// <summary>
        /// Next action of the download page. For version 5 and up it builds the CRC comparison list
        /// for the final verification page and returns false if DisplayDownloadDataSets did. Older
        /// versions have no verification page, so the login user name and serial go straight into
        /// the locked activation fields.
        /// </summary>
        private Boolean DelegateDisplayDownloadDataSets()
        {
            mHostWizardViewModel.StatusMessage = String.Empty;
            mPublishingSuccessful = false;

            if (SoftwareVersionAsInt >= 5)
            {
                ObservableCollection<DownloadInfo> downloadDataSetsList = new ObservableCollection<DownloadInfo>();

                if (!DisplayDownloadDataSets(ref downloadDataSetsList))
                {
                    return mPublishingSuccessful;
                }
                // The verification page's collection is replaced only after every row was built,
                // so a list cut short by a failed read is never assigned.
                mFinalProjectVerificationPageViewModel.CfgDownloadCollection = downloadDataSetsList;
            }
            else
            {
                mActivationPageViewModel.UserNameTextbox = mLoginUserName;
                mActivationPageViewModel.SerialNumberTextbox = mLoginSerial;
            }

            return mPublishingSuccessful = true;
        }

        /// <summary>
        /// Enable activation of the project
        /// </summary>
        private Boolean DelegateFinalVerification()
        {
            // Sends nothing to the device; it only fills the locked activation fields from the
            // credentials stored during the login step.
            mHostWizardViewModel.StatusMessage = String.Empty;
            mPublishingSuccessful = false;

            mActivationPageViewModel.UserNameTextbox = mLoginUserName;
            mActivationPageViewModel.SerialNumberTextbox = mLoginSerial;

            return mPublishingSuccessful = true;
        }

        /// <summary>
        /// Activates the downloaded project through login, logout, a second login and the clearing
        /// data set, each stage needing success before the next runs (clearing fails only on a
        /// positive code). On success it finishes the progress bar only on the wizard's last page,
        /// refreshes the project CRC and prepares credentials for the next project in a
        /// multi-download.
        /// </summary>
        private Boolean DelegateActivation()
        {
            mHostWizardViewModel.StatusMessage = String.Empty;
            mPublishingSuccessful = false;

            #region get password

            // Takes the password typed on the activation page; when mActivationPageViewModel is
            // null the previously stored mLoginPass is kept.
            if (mActivationPageViewModel != null)
            {
                mLoginPass = mActivationPageViewModel.Password;
            }

            #endregion

            #region handle returned values

            Int32 retVal = 0;
            // 2) Download of Login data set
            retVal = Publisher.PublishLoginDataSet();
            // A failed first login here does not abort the progress bar, unlike the later stages;
            // it only sets the status message.
            if (retVal != 0)
            {
                mHostWizardViewModel.StatusMessage = Resources.Properties.Resources.GeneralStrings_LoginFailed;
                return false;
            }
            mVsProgressBar.ProgressBarIncreaseValue();

            // 3) Logout
            retVal = ((PublisherEL6900)Publisher).PublishLogoutDataSet();
            if (retVal != 0)
            {
                mVsProgressBar.ProgressBarAbort();
                // mSafetyProjectNode is used here without a null check, so it must be set before
                // activation runs.
                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                    ErrorListEntryClass.GetErrorText(retVal),
                    mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error",
                    "downloadProcessFailed");
                return false;
            }
            mVsProgressBar.ProgressBarIncreaseValue();

            // 4) Login with new password
            if (mActivationPageViewModel != null)
            {
                mLoginPass = mActivationPageViewModel.Password;
            }
            retVal = Publisher.PublishLoginDataSet();
            if (retVal != 0)
            {
                mVsProgressBar.ProgressBarAbort();
                mHostWizardViewModel.StatusMessage = Resources.Properties.Resources.GeneralStrings_LoginFailed;
                return false;
            }
            mVsProgressBar.ProgressBarIncreaseValue();

            // 5) perform clearing data set when device has logged in user
            Int32 clearingErrorRetVal = Publisher.PublishClearingDataSet();
            if (clearingErrorRetVal > 0)
            {
                mVsProgressBar.ProgressBarAbort();
                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                    "Download Process aborted due to a failed clearing data set download", "ProjectDownload",
                    mSafetyProjectNode.ProjectFile, 0, 0, "error", "downloadProcessFailed");
                return false;
            }
            mVsProgressBar.ProgressBarIncreaseValue();

            // When more wizard pages follow, the progress bar is left as it is rather than
            // finished.
            if (mHostWizardViewModel.IsOnLastPage)
            {
                mVsProgressBar.ProgressBarFinish();
            }

            #endregion

            // The project CRC is updated only after every activation stage succeeded; any failure
            // above returns before this line.
            UpdateProjectCRC();

            // subsequent Downloads, so we have user credentials ready
            InitializeUserLoginCredentialsFromOtherProjectDownload_MultiDownload();

            return mPublishingSuccessful = true;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Deletion path: runs the login, logout, login and delete chain, finishes the progress bar
        /// and replaces mDownloadedProjectCRC with a new two-byte array before UpdateProjectCRC. If
        /// any stage failed it returns false and leaves the CRC untouched.
        /// </summary>
        private Boolean LoginDeleteUpDateCRC()
        {
            if (!DelegateLoginDeleteUser())
            {
                return false;
            }
            
            mVsProgressBar.ProgressBarFinish();

            mDownloadedProjectCRC = new Byte[2];
            UpdateProjectCRC();

            return true;
        }

        /// <summary>
        /// Logs in with the credentials given by the user administration page, logs out, then logs
        /// in again through the parameterless BuildLoginDataSet, all at
        /// SafeLoginRequest_DeviceAddress (third argument 1 for logins, 2 for logout). Only a
        /// result of 1 stops the sequence early; any other value goes on, and the caller gets the
        /// final login's result.
        /// </summary>
        public override Int32 DoLoginOnUserAdminPage(String loginUserName, String loginPass, String loginSerial)
        {
            Int32 retVal = AdsCommunicator.DownloadDataSet(
                Publisher.BuildLoginDataSet(loginUserName, loginPass, loginSerial),
                SafeLoginRequest_DeviceAddress, 1);
            if (retVal == 1)
            {
                return retVal;
            }

            PublisherEL6900 publisherManagingCrc = (PublisherEL6900)(this.Publisher);

            retVal = AdsCommunicator.DownloadDataSet(publisherManagingCrc.BuildLogoutDataSet(),
                SafeLoginRequest_DeviceAddress, 2);
            if (retVal == 1)
            {
                return retVal;
            }
            retVal = AdsCommunicator.DownloadDataSet(Publisher.BuildLoginDataSet(), SafeLoginRequest_DeviceAddress, 1);

            return retVal;
        }

        #endregion
        
        internal override Boolean DelegateLoginUserDelete()
        {
            return DelegateLoginDeleteUser();
        }

        /// <summary>
        /// Prepares this config for the delete flow without the download wizard. It stores the host
        /// wizard and progress bar, pairs a fresh LoginPageView with the caller's view model so
        /// DelegateLoginDeleteUser reads the caller's credentials, and sets the ADS target. Always
        /// returns true.
        /// </summary>
        internal override Boolean InitializeDelete(HostWizardViewModel hostWizardViewModel,
            VisualStudioProgressBar vsProgressBar, AmsNetId amsNetId, Int32 amsPort, Int32 fsoeAddress,
            LoginPageViewModel viewModel, AccessRightsPageViewModel accessRightsPageViewModel)
        {
            mHostWizardViewModel = hostWizardViewModel;
            mVsProgressBar = vsProgressBar;

            mLoginPageView = new LoginPageView();
            mLoginPageViewModel = viewModel;

            AmsNetId = amsNetId;
            AmsPort = amsPort;
            FsoeAddress = fsoeAddress;
            return true;
        }

        /// <summary>
        /// Deletion from outside the wizard goes through LoginDeleteUpDateCRC, so a successful
        /// delete also refreshes the project CRC.
        /// </summary>
        internal override Boolean PublishDeletionDataSet()
        {
            return LoginDeleteUpDateCRC();
        }

        internal override string GetOfflineProjectDataSetCrcs()
        {
            // Formats OfflineProjectCRC as "0x" followed by at least four upper-case hex digits,
            // e.g. 4660 gives "0x1234", the same shape as the CRC strings built in
            // DisplayDownloadDataSets.
            return String.Format("0x{0}", OfflineProjectCRC.ToString("X4"));
        }

        #endregion

        #region AdsCommunicatorEL6900

        protected partial class AdsCommunicatorEL6900 : AdsCommunicatorHSafetyPLC
        {
            /// <summary>
            /// Typed reference to the owning config. It supplies AmsPort, AdsMasterGroupIndex,
            /// ConfigDataSetLength, UserManager_DeviceAddress and CalcProjectCrc, and receives
            /// mCurrentVersionControlNumber.
            /// </summary>
            private TargetSystemConfigEL6900 mTscEL6900;

            public AdsCommunicatorEL6900(SafetyProjectNode spn, TargetSystemConfigEL6900 tscEL6900)
                : base(spn, tscEL6900)
            {
                mTscEL6900 = tscEL6900;
            }
            
            /// <summary>
            /// Reads one ConfigDataSetLength block from AdsMasterGroupIndex at a fixed offset,
            /// takes the Int16 at byte 58 and stores it plus one in mCurrentVersionControlNumber.
            /// Stored bytes 0x05,0x00 on a little-endian machine give 6, and 32767 wraps to -32768
            /// in unchecked arithmetic. Returns 0 on success and 3 when the net id cannot be
            /// resolved or the read fails, leaving the field unchanged. ConfigDataSetLength must be
            /// at least 60 for the copy.
            /// </summary>
            public virtual int GetVersionControlNumber()
            {
                using (TcAdsClient adsClient = new TcAdsClient())
                {
                    AmsNetId netID;
                    if (!TryToGetAbsoluteAmsNetId(out netID))
                    {
                        return 3;
                    }

                    adsClient.Connect(netID, mTscEL6900.AmsPort);
                    using (AdsStream dataStream = new AdsStream(mTscEL6900.ConfigDataSetLength))
                    {
                        Int32 bytesRead;
                        AdsErrorCode response = adsClient.TryRead(mTscEL6900.AdsMasterGroupIndex, 536870912, dataStream,
                            out bytesRead);
                        if (response == AdsErrorCode.NoError)
                        {
                            Byte[] streamMemory = dataStream.ToArray();
                            Byte[] vchn = new Byte[sizeof (UInt16)];
                            Array.Copy(streamMemory, 58, vchn, 0, 2);
                            Int16 vchnVal = BitConverter.ToInt16(vchn, 0);
                            vchnVal++;
                            mTscEL6900.mCurrentVersionControlNumber = vchnVal;
                        }
                        else
                        {
                            return 3;
                        }
                    }
                }
                return 0;
            }

            /// <summary>
            /// Returns the name of the user at a slot index, and slot 0 is answered locally as
            /// "Administrator" with no device read. Other slots are read at
            /// UserManager_DeviceAddress plus index, and the first 16 bytes are decoded as UTF-8.
            /// Returns null when the net id cannot be resolved (without logging) or when the read
            /// fails (logged when mSafetyProjectNode is set). ConfigDataSetLength must be at least
            /// 16 for the copy.
            /// </summary>
            protected String GetUserNameByIndex(Int32 index)
            {
                if (index == 0)
                {
                    return "Administrator";
                }

                var userNameAddress = mTscEL6900.UserManager_DeviceAddress + (UInt32) index;
                String userName = null;
                using (TcAdsClient adsClient = new TcAdsClient())
                {
                    AmsNetId netID;
                    if (!TryToGetAbsoluteAmsNetId(out netID))
                    {
                        return userName;
                    }

                    adsClient.Connect(netID, mTscEL6900.AmsPort);
                    using (AdsStream dataStream = new AdsStream(mTscEL6900.ConfigDataSetLength))
                    {
                        Int32 bytesRead;
                        AdsErrorCode response = adsClient.TryRead(mTscEL6900.AdsMasterGroupIndex,
                            userNameAddress, dataStream,
                            out bytesRead);
                        if (response == AdsErrorCode.NoError)
                        {
                            Byte[] streamMemory = dataStream.ToArray();
                            Byte[] fromDevice = new byte[16];
                            Array.Copy(streamMemory, 0, fromDevice, 0, 16);
                            // first value in byte array
                            userName = Encoding.UTF8.GetString(fromDevice);
                            // Zero bytes after a shorter name decode to NUL characters, so "Op"
                            // followed by 14 zero bytes becomes "Op" here.
                            userName = userName.Replace("\0", "");
                            userName = userName.Trim();
                        }
                        else
                        {
                            if (mSafetyProjectNode != null)
                            {
                                String errorMessage = response.GetErrorCodeText();
                                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorMessage,
                                    mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error",
                                    "versionHistoryUpdate");
                            }
                        }
                    }
                }
                return userName;
            }

            #region GetCrcs

            /// <summary>
            /// Reads sub-indices startSubIndex through dataSets.Count of one data set kind and
            /// copies the last two bytes of each dataSetLength-byte read into consecutive pairs of
            /// a buffer. It then reduces that buffer to one CRC with GetCrcCheckSumForProjectCrc.
            /// Only the count of dataSets is used. Returns null when the net id cannot be resolved
            /// or any read fails; a failed read is also logged as an ADS error.
            /// </summary>
            public Byte[] GetDataSetsCRC(DataSetIndex index, Int32 dataSetLength, UInt32 startSubIndex,
                List<Byte[]> dataSets)
            {
                UInt32 register = 0;
                // Two bytes per data set: with startSubIndex 1 and three data sets, sub-indices 1,
                // 2 and 3 fill bytes[0..1], [2..3] and [4..5]. With no data sets the loop is
                // skipped and an empty buffer is passed on.
                Byte[] bytes = new Byte[2*dataSets.Count];
                Int32 cnt = 0;

                using (TcAdsClient adsClient = new TcAdsClient())
                {
                    AmsNetId netID;
                    if (!TryToGetAbsoluteAmsNetId(out netID))
                    {
                        return null;
                    }

                    adsClient.Connect(netID, mTscEL6900.AmsPort);
                    for (UInt32 i = startSubIndex; i <= dataSets.Count; cnt += 2, i++)
                    {
                        using (AdsStream dataStream = new AdsStream(dataSetLength))
                        {
                            // The data set kind goes in the high 16 bits and the sub-index in the
                            // low 16, e.g. a kind value of 3 with sub-index 2 gives 0x00030002.
                            register = ((uint) index << 16) | i;
                            Int32 bytesRead;
                            AdsErrorCode response = adsClient.TryRead(mTscEL6900.AdsMasterGroupIndex, register,
                                dataStream,
                                out bytesRead);
                            if (response == AdsErrorCode.NoError)
                            {
                                Byte[] streamMemory = dataStream.ToArray();
                                // dataSetLength must be at least 2 for this copy to find the
                                // trailing pair.
                                Array.Copy(dataStream.ToArray(), (dataSetLength - 2), bytes, cnt, 2);
                            }
                            else
                            {
                                if (mSafetyProjectNode != null)
                                {
                                    String errorMessage = response.GetErrorCodeText();
                                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorMessage,
                                        mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error",
                                        "adsError");
                                }
                                return null;
                            }
                        }
                    }
                    return ((CalculatorProjectCrcEL6900)mTscEL6900.CalcProjectCrc).GetCrcCheckSumForProjectCrc(bytes, bytes.Count());
                }
            }

            #endregion
        }

        #endregion
    }
}
