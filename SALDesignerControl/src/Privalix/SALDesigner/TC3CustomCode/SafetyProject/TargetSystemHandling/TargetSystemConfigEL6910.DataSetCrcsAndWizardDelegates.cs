using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Media;
using Microsoft.Win32;
using System.Reflection;
using System.Security.Cryptography;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System.Windows.Media.Effects;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using FenteFen.SALDesigner;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        #region // Internal Functions
        /// <summary>
        /// Uses to display  CRC checksums in the page "Checksum Comparison Project/Module" in the output window.
        /// </summary>
        /// <param name="newDi">Contains the result of the CRC checks of the parameter datasets.</param>
        /// <param name="getOnlineCrc">Activates loading of the CRC checksum from the Safety Controller.</param>
        /// <returns>"false" if an error occurs</returns>
        internal bool DisplayParameterDataSetsCRCs(ref DownloadInfo newDi, bool getOnlineCrc = true)
        {
            if (mSafetyProjectNode == null)
            {
                return false;
            }

            byte[] result = new byte[2];

            newDi.CfgDataName = PARAMETER_DATA;
            // The CRC bytes are read as a signed Int16, but "X4" still prints four hex digits: a
            // negative value shows as its two's-complement pattern, so -1 becomes "0xFFFF". This
            // keeps the text comparable with the online string, which is built the same way.
            newDi.CalculatedCRC = "0x" + BitConverter.ToInt16(((CalculatorProjectCrcEL6910)CalcProjectCrc).GetProjectParameterCRC(), 0).ToString("X4");
            if (getOnlineCrc)
            {
                try
                {
                    // If any application model allows permanent deactivation, passification or
                    // temporary deactivation, the online parameter CRC is put together from the
                    // parameter and replacement data set CRCs. Otherwise the plain parameter data
                    // set CRC is used.
                    if (ApplicationLanguage.GetAllModels().Where(app =>
                        app.PermamentDeactivationAllowed || app.PassificationAllowed || app.TemporaryDeactivationAllowed
                    ).Count() > 0)
                    {
                        Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc.CrcUInt16.CrcUInt16Polynomial polynomial =
                            Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc.CrcUInt16.CrcUInt16Polynomial.CRC_16nuk;
                        Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc.CrcUInt16Accumulator CrcParameterMaster = new CrcUInt16Accumulator(polynomial);
                        // Every online read in this method may return null, meaning the read
                        // failed. Null leads to the "0x----" placeholder further down.
                        result = ((AdsCommunicatorEL6910)AdsCommunicator).GetDataSetsCRC(DataSetIndex.Parameter, ConfigDataSetLength, 1);
                        if (result != null) //if successfull
                        {
                            // The length passed is the data set count times 2 bytes times 8 bits.
                            // For example, 3 parameter data sets give 3 * 2 * 8 = 48.
                            CrcParameterMaster.AddCrc(BitConverter.ToUInt16(result, 0), mSafeUserParamDataSets.Count * 2 * 8, (ushort)polynomial, 0x0000);
                            // The replacement CRC is folded in only when the parameter CRC read
                            // from the device is nonzero. A zero parameter CRC leaves the combined
                            // value built from that one CRC.
                            if (BitConverter.ToUInt16(result, 0) != 0)
                            {
                                result = ((AdsCommunicatorEL6910)AdsCommunicator).GetDataSetsCRC(DataSetIndex.Replacement, ConfigDataSetLength, 1);
                                if (result != null) //if successfull
                                {
                                    CrcParameterMaster.AddCrc(BitConverter.ToUInt16(result, 0), mReplacementValuesDataSets.Count * 2 * 8, (ushort)polynomial, 0x0000);
                                }
                            }
                            // The accumulated CRC replaces the raw read bytes, so the value shown
                            // is the combined CRC and not the last data set CRC.
                            result = CrcParameterMaster.CrcBytes;
                        }
                    }
                    else
                    {
                        result = ((AdsCommunicatorEL6910)AdsCommunicator).GetDataSetsCRC(DataSetIndex.Parameter, ConfigDataSetLength, 1);
                    }
                }
                catch { }

                if (result != null)
                {
                    newDi.OnlineCRC = "0x" + BitConverter.ToInt16(result, 0).ToString("X4");
                }
                else
                {
                    // The placeholder can never equal a calculated "0x" + four hex digits string,
                    // so a failed read always counts as a mismatch.
                    newDi.OnlineCRC = "0x----";
                }
            }

            // When getOnlineCrc is false, OnlineCRC keeps the value the caller passed in. The
            // comparison then runs against that value.
            newDi.DownloadResult = newDi.CalculatedCRC == newDi.OnlineCRC;
            return true;
        }

        internal bool DisplayMappingDataSetsCRCs(ref DownloadInfo newDi, bool getOnlineCrc = true)
        {
            byte[] result = new byte[2];

            newDi.CfgDataName = MAPPING_DATA;
            newDi.CalculatedCRC = "0x" + BitConverter.ToInt16(((CalculatorProjectCrcEL6910)CalcProjectCrc).GetProjectMappingCRC(), 0).ToString("X4");
            if (getOnlineCrc)
            {
                try
                {
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc.CrcUInt16.CrcUInt16Polynomial polynomial =
                        Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc.CrcUInt16.CrcUInt16Polynomial.CRC_16nuk;
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc.CrcUInt16Accumulator CrcMappingMaster = new CrcUInt16Accumulator(polynomial);
                    result = ((AdsCommunicatorEL6910)AdsCommunicator).GetDataSetsCRC(DataSetIndex.InputMapping, ConfigDataSetLength, 1);
                    if (result != null) //if successfull
                    {
                        // Same length rule as for parameters: the input mapping count times 2
                        // bytes times 8 bits. For example, 4 input mapping sets give 64.
                        CrcMappingMaster.AddCrc(BitConverter.ToUInt16(result, 0), mInputMappingDataSets.Count * 2 * 8, (ushort)polynomial, 0x0000);
                        // The output mapping CRC is added only when the input mapping CRC read
                        // from the device is nonzero.
                        if (BitConverter.ToUInt16(result, 0) != 0)
                        {
                            result = ((AdsCommunicatorEL6910)AdsCommunicator).GetDataSetsCRC(DataSetIndex.OutputMapping, ConfigDataSetLength, 1);
                            if (result != null) //if successfull
                            {
                                CrcMappingMaster.AddCrc(BitConverter.ToUInt16(result, 0), mOutputMappingDataSets.Count * 2 * 8, (ushort)polynomial, 0x0000);
                            }
                        }
                        result = CrcMappingMaster.CrcBytes;
                    }
                }
                catch { }

                if (result != null)
                {
                    newDi.OnlineCRC = "0x" + BitConverter.ToInt16(result, 0).ToString("X4");
                }
                else
                {
                    newDi.OnlineCRC = "0x----";
                }
            }

            newDi.DownloadResult = newDi.CalculatedCRC == newDi.OnlineCRC;
            return true;
        }

        internal bool DisplayInfoDataSetsCRCs(ref DownloadInfo newDi, bool getOnlineCrc = true)
        {
            if (mSafetyProjectNode == null)
            {
                return false;
            }

            byte[] result = new byte[2];

            newDi.CfgDataName = INFO_DATA;
            byte[] infoData = ((PublisherEL6910)Publisher).BuildInfoDataSet();
            byte[] crcCheckSum = new byte[2];
            // The info data set carries its CRC in bytes 2040 and 2041, so BuildInfoDataSet must
            // return at least 2042 bytes. Only those two bytes, not the whole set, go into
            // GetCrcCheckSum.
            crcCheckSum[0] = infoData[2040];
            crcCheckSum[1] = infoData[2041];
            crcCheckSum = ((CalculatorProjectCrcEL6910)CalcProjectCrc).GetCrcCheckSum(crcCheckSum, crcCheckSum.Count());
            newDi.CalculatedCRC = "0x" + BitConverter.ToInt16(crcCheckSum, 0).ToString("X4");
            if (getOnlineCrc)
            {
                // This read is not wrapped in a try block, unlike the parameter and mapping reads,
                // so an exception here reaches the caller.
                result = ((AdsCommunicatorEL6910)AdsCommunicator).GetDataSetsCRC(DataSetIndex.Info, ConfigDataSetLength, 1);
                if (result != null)
                {
                    newDi.OnlineCRC = "0x" + BitConverter.ToInt16(result, 0).ToString("X4");
                }
                else
                {
                    newDi.OnlineCRC = "0x----";
                }
            }

            newDi.DownloadResult = newDi.CalculatedCRC == newDi.OnlineCRC;
            return true;
        }
        /// <summary>
        /// Uses to display  CRC checksums in the page "Checksum Comparison Project/Module" in the output window.
        /// </summary>
        /// <param name="newDi">Contains the result of the CRC checks of the customizing datasets.</param>
        /// <param name="getOnlineCrc">Activates loading of the CRC checksum from the Safety Controller.</param>
        /// <returns>"false" if an error occurs</returns>
        internal bool DisplayCustomizingDataSetsCRCs(ref DownloadInfo newDi, bool getOnlineCrc = true)
        {

            if (mSafetyProjectNode == null)
            {
                return false;
            }

            // Without the customize groups view model there is no expected data set to compare
            // against, so nothing is filled in.
            if (mCustomizeGroupsViewModel == null)
            {
                return false;
            }

            // Get the CRC checksum from the offline project logic data
            byte[] offlineDataSet = mCustomizeGroupsViewModel.ExpectedReadBackDataset;

            if (offlineDataSet == null)
            {
                return false;
            }
            // The customizing data set keeps its CRC as a little-endian UInt16 at offset 254. The
            // expected set therefore needs at least 256 bytes.
            ushort projectCrc = BitConverter.ToUInt16(offlineDataSet, 254);
            newDi.CalculatedCRC = "0x" + projectCrc.ToString("X4");

            // Get the CRC checksum from disruptively configurable Customizing data set
            ushort deactivatedGroupCrc = 0x0000;
            byte[] downloadedDataSet = null;
            // With getOnlineCrc false, downloadedDataSet stays null, so OnlineCRC is always
            // overwritten with the placeholder here.
            if (getOnlineCrc)
            {
                downloadedDataSet = ((AdsCommunicatorEL6910)AdsCommunicator).GetDeactivateGroupsDataSetBytes();
            }
            if (downloadedDataSet != null) //if successfull
            {
                // Same offset as the offline set. The device data set must also be at least 256
                // bytes long.
                deactivatedGroupCrc = BitConverter.ToUInt16(downloadedDataSet, 254);
                newDi.OnlineCRC = "0x" + deactivatedGroupCrc.ToString("X4");
            }
            else
            {
                newDi.OnlineCRC = "0x----"; // Cleaning the field
            }
            // Assemble the Customizing data set information
            newDi.CfgDataName = CUSTOMIZING_DATA;
            // Unlike the other data sets, this compares the numbers and not the strings. With no
            // online data set, deactivatedGroupCrc stays 0, so an offline project CRC of 0x0000
            // still counts as a match.
            newDi.DownloadResult = deactivatedGroupCrc == projectCrc;
            return true;
        }

        /// <summary>
        /// Returns the CRCs and Config-IDs from the offline project data sets as a underscore seperated string. Could be used for example for the title of the project compare dialog to identify the second project quickly.
        /// </summary>
        /// <returns>Underscore seperated string with the CRCs of the parameter, mapping and info sets of the safety project</returns>
        internal override string GetOfflineProjectDataSetCrcs()
        {
            // Only the offline values are needed here, so no ADS traffic happens.
            bool getOnlineCrc = false;
            string name = string.Empty;

            DownloadInfo currentSettings = new DownloadInfo();
            // The order logic, mapping, parameter, info is fixed and gives, for example,
            // "0x1A2B_0x3C4D_0x5E6F_0x7081". Changing the order changes the identifying string.
            DisplaySafeLogicDataSetsCRCs(ref currentSettings, getOnlineCrc);
            name += string.Format("{0}_", currentSettings.CalculatedCRC);

            currentSettings = new DownloadInfo();
            DisplayMappingDataSetsCRCs(ref currentSettings, getOnlineCrc);
            name += string.Format("{0}_", currentSettings.CalculatedCRC);

            currentSettings = new DownloadInfo();
            // The bool results are ignored. If a method returns early because no project node
            // exists, its CalculatedCRC keeps the value of a new DownloadInfo.
            DisplayParameterDataSetsCRCs(ref currentSettings, getOnlineCrc);
            name += string.Format("{0}_", currentSettings.CalculatedCRC);

            currentSettings = new DownloadInfo();
            DisplayInfoDataSetsCRCs(ref currentSettings, getOnlineCrc);
            name += string.Format("{0}", currentSettings.CalculatedCRC);

            return name;
        }
        #endregion
        /// <summary>
        /// Creates the displayed "SafeLogicProject", Mapping" "Parameter" and "Info" CRCs in the rich text box and returns them again
        /// </summary>
        /// <returns></returns>
        internal List<DownloadInfo> GetProjectDataSetCrcs()
        {
            // The list order is logic, mapping, parameter, info. Each entry reads its online CRC
            // from the device, so this needs an active ADS connection.
            List<DownloadInfo> ListProjectCRCs= new List<DownloadInfo>();

            // Get the CRC checksum from the safe logic data sets 
            DownloadInfo currentSettings = new DownloadInfo();
            DisplaySafeLogicDataSetsCRCs(ref currentSettings, true);
            ListProjectCRCs.Add(currentSettings);

            // Get the CRC checksum from the safe mapping data sets 
            currentSettings = new DownloadInfo();
            DisplayMappingDataSetsCRCs(ref currentSettings, true);
            ListProjectCRCs.Add(currentSettings);

            // Get the CRC checksum from the parameter data sets 
            currentSettings = new DownloadInfo();
            DisplayParameterDataSetsCRCs(ref currentSettings, true);
            ListProjectCRCs.Add(currentSettings);

            // Get the CRC checksum from the Info data set
            currentSettings = new DownloadInfo();
            DisplayInfoDataSetsCRCs(ref currentSettings, true);
            ListProjectCRCs.Add(currentSettings);

            return ListProjectCRCs;
        }

        /// <summary>
        /// Returns the result of the published crc slave compring to the one from the master in case they have been not the same.
        /// </summary>
        /// <returns></returns>
        internal StoreSlaveBackupRestoreCrcResults GetPublishStoreSlaveBackupRestoreCrcResults()
        {
            StoreSlaveBackupRestoreCrcResults result = StoreSlaveBackupRestoreCrcResults.PublishingCrcNotNeeded;
            if(mPublishBackupRestoreSlaveCrcPageViewModel != null)
            {
                // A result is reported only once a CRC has been set on the page. Until then,
                // PublishingCrcNotNeeded is returned.
                if(mPublishBackupRestoreSlaveCrcPageViewModel.Crc != null)
                {
                    result = mPublishBackupRestoreSlaveCrcPageViewModel.StoreSlaveBackupRestoreCrcResults;
                }
            }
            return result;
        }

        #region // View (Wizard) event delegates
        /// <summary>
        /// Is executed on clicking the "Finish" button on final wizard page.
        /// </summary>
        /// <returns>True if all steps finished successfully</returns>
        private bool DelegateFinalVerification()
        {
            mHostWizardViewModel.StatusMessage = string.Empty;

            mPublishingSuccessful = false;
            mActivationPageViewModel.UserNameTextbox = mLoginUserName;
            mActivationPageViewModel.SerialNumberTextbox = mLoginSerial;
            // The credentials already used for login are shown read-only on the activation page.
            mActivationPageViewModel.IsUserNameTextboxEnabled = false;
            mActivationPageViewModel.IsSerialNumberTextboxEnabled = false;

            if (mHostWizardViewModel.IsOnLastPage)
            {
                mVsProgressBar.ProgressBarFinish();
            }

            // Publishing is marked successful unconditionally once the final page is confirmed.
            mPublishingSuccessful = true;

            return true;
        }

        /// <summary>
        /// Is executed on clicking the "Next" button on the activation page.
        /// </summary>
        /// <returns>True if publishing of the login data sets was successful</returns>
        private bool DelegateActivation()
        {
            mHostWizardViewModel.StatusMessage = string.Empty;

            mPublishingSuccessful = false;
            mHostWizardViewModel.StatusMessage = string.Empty;

            mPublishingSuccessful = false;

            // Handle password
            if (mActivationPageViewModel != null)
            {
                mLoginPass = mActivationPageViewModel.Password;
            }

            // Any nonzero result is treated as a failed login. The wizard stays on the page and
            // the progress bar is moved back one step.
            int publishCrcResult = Publisher.PublishLoginDataSet();
            if (publishCrcResult != 0)
            {
                mHostWizardViewModel.StatusMessage = Resources.GeneralStrings_LoginFailed;
                mVsProgressBar.ProgressBarDecreaseValue(); //we want to step back, because we don't want to start the download at all
                return false;
            }
            else
            {
                // progress 2/12 (delegateActivation)
                mVsProgressBar.ProgressBarIncreaseValue();
            }

            // Here only a positive result counts as failure. The failure is reported in the error
            // list and the progress bar is aborted. The project CRC is still refreshed, and false
            // is returned.
            if (Publisher.PublishClearingDataSet() > 0)
            {
                mVsProgressBar.ProgressBarAbort();
                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(ErrorLists.TargetSystemConfigEL6910_DelegateActivation_FailedClearingDataSetDownloadProcessAborted, "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "downloadProcessFailed");
                UpdateProjectCRC();
                return false;
            }
            else
            {
                // progress 3/12 (clearingDataSetIsTransfered)
                mVsProgressBar.ProgressBarIncreaseValue();
            }

            if (mHostWizardViewModel.IsOnLastPage)
            {
                mVsProgressBar.ProgressBarFinish();
            }

            // The project CRC is refreshed after the clearing data set so that the displayed value
            // reflects the device state.
            UpdateProjectCRC();

            if (SafetyAliasDeviceBackupRestoreObjectList != null &&
                SafetyAliasDeviceBackupRestoreObjectList.Any())
            {
                // Only pages from the current one onward are searched, so a CRC page placed
                // earlier in the wizard is not filled.
                int index = mHostWizardViewModel.Pages.IndexOf(mHostWizardViewModel.CurrentPage);
                PublishBackupRestoreSlaveCrcPageViewModel publishBackupRestoreSlaveCrcPageViewModel = mHostWizardViewModel.Pages.Skip(index).OfType<PublishBackupRestoreSlaveCrcPageViewModel>().FirstOrDefault();
                if (publishBackupRestoreSlaveCrcPageViewModel != null)
                {
                    publishBackupRestoreSlaveCrcPageViewModel.Items.Clear();
                    // The page shows the CRC of the clearing data set just published.
                    // GetPublishStoreSlaveBackupRestoreCrcResults relies on this being non-null.
                    publishBackupRestoreSlaveCrcPageViewModel.Crc = Publisher.LastClearingDatasetCrcChecksum;
                    // Only alias devices flagged to read their project CRC from the master are
                    // listed. A HashSet keeps the per-device lookup cheap and ignores duplicate
                    // SdsIds.
                    HashSet<int> backupRestorableIdsSet = new HashSet<int>(SafetyAliasDeviceBackupRestoreObjectList.Where(x => x.ReadProjectCrcFromMaster == true).Select(x => x.SdsId));

                    foreach (CustomFsoeAliasDevice aliasDevice in SafetyAliasDevices.OfType<CustomFsoeAliasDevice>())
                    {
                        if (backupRestorableIdsSet.Contains(aliasDevice.SdsId))
                        {
                            CustomFsoeAliasDeviceAutoLinkingInfo info = new CustomFsoeAliasDeviceAutoLinkingInfo()
                            {
                                CustomFsoeAliasDevice = aliasDevice,
                                MultiSettingId = MultiSettingId > 0 ? MultiSettingId : 1
                            };
                            publishBackupRestoreSlaveCrcPageViewModel.Items.Add(new PublishBackupRestoreSlaveCrcItemViewModel(info));
                        }
                    }
                }
            }

            InitializeUserLoginCredentialsFromOtherProjectDownload_MultiDownload();

            mPublishingSuccessful = true;

            return mPublishingSuccessful;
        }

        /// <summary>
        /// Delegates to clears the store crc results after the wizard has been finished.
        /// </summary>
        /// <returns>True if all steps finished successfully</returns>
        private bool DelegatePusblishBackupRestoreSlaveCrcFinished()
        {
            mVsProgressBar.ProgressBarIncreaseValue();

            if (mHostWizardViewModel.IsOnLastPage)
            {
                mVsProgressBar.ProgressBarFinish();
            }

            foreach (var publishBackupRestoreSlaveCrcPageViewModel in mHostWizardViewModel.Pages.OfType<PublishBackupRestoreSlaveCrcPageViewModel>())
            {
                // Pages with IntendDisplayName set keep their CRC, while all pages lose their
                // items.
                if(!publishBackupRestoreSlaveCrcPageViewModel.IntendDisplayName)
                {
                    publishBackupRestoreSlaveCrcPageViewModel.Crc = null;
                }
                publishBackupRestoreSlaveCrcPageViewModel.Items.Clear();
            }
            return true;
        }

        /// <summary>
        /// Is executed on clicking the "Next" or "Login" button on the login wizard page to login and change customizing group setting.
        /// </summary>
        /// <returns>True if publishing of the login data sets was successful</returns>
        private bool DelegateLoginUserForCustomization()
        {
            mHostWizardViewModel.StatusMessage = string.Empty;

            mPublishingSuccessful = false;

            // When the user wizard button is "Next" or "Login" the user login process ist started.
            if ((mHostWizardViewModel.LastButtonActivation == HostWizardViewModel.ButtonText.Next) ||
                (mHostWizardViewModel.LastButtonActivation == HostWizardViewModel.ButtonText.Finish))
            {
                mLoginUserName = mLoginPageViewModel.UserNameTextbox;
                mLoginSerial = mLoginPageViewModel.SerialNumberTextbox;
                mLoginPass = mLoginPageViewModel.Password;
            }
            else if (mHostWizardViewModel.LastButtonActivation == HostWizardViewModel.ButtonText.Cancel)
            {
                mVsProgressBar.ProgressBarClear(string.Empty);
                return true;
            }

            // Visual Studio advance progressbar

            // progress 2/9 (delegateLoginUserForCustomization)
            mVsProgressBar.ProgressBarIncreaseValue();

            // Publish login data set
            int publishCrcResult = ((PublisherEL6910)Publisher).PublishCustomizeLoginDataSet();
            if (publishCrcResult != 0)
            {
                mHostWizardViewModel.StatusMessage = Resources.GeneralStrings_LoginFailed;
                mVsProgressBar.ProgressBarDecreaseValue(); //we want to step back, because we don't want to start the download at all
                return false;
            }
            else
            {
                // progress 3/9 (loginCustomizeDataSetIsTransfered)
                mVsProgressBar.ProgressBarIncreaseValue();
            }

            AccessRights accessRights;

            // Access rights are read only if the first call succeeds, due to short-circuiting.
            // Both a failed read and a missing GroupCustomizing flag deny customizing.
            if (!((AdsCommunicatorEL6910)AdsCommunicator).GetUserAccessRights(mLoginUserName, out accessRights) || !accessRights.HasFlag(AccessRights.GroupCustomizing))
            {
                mHostWizardViewModel.StatusMessage = ErrorLists.TargetSystemConfig_NoAccessRightsCustomization;
                mVsProgressBar.ProgressBarDecreaseValue();
                // The session that was just logged in is logged out again before returning. If
                // that logout fails, the dialog is closed.
                int publishLogoutResult3 = Publisher.PublishLogoutDataSet();
                if (publishLogoutResult3 > 0)
                {
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(ErrorListEntryClass.GetErrorText(publishLogoutResult3), mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "downloadProcessFailed");
                    mVsProgressBar.ProgressBarAbort();
                    mHostWizardDialogWindow.Close();
                }
                return false;
            }

            // Publish logout CFG data set to force a read back of the ADS variables
            int publishLogoutResult = Publisher.PublishLogoutDataSet();
            if (publishLogoutResult > 0)
            {
                mVsProgressBar.ProgressBarAbort();
                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(ErrorListEntryClass.GetErrorText(publishLogoutResult), mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "downloadProcessFailed");
                mHostWizardDialogWindow.Close();
                return false;
            }

            // progress 4/9 (clearingCustomizeDataSetIsTransfered)
            mVsProgressBar.ProgressBarIncreaseValue();

            mPublishingSuccessful = true;
            return mPublishingSuccessful;
        }

        /// <summary>
        /// Is executed on clicking the "CustomizeProject" button on the project page.
        /// </summary>
        /// <returns>True if publish of the CFG data was successful</returns>
        private bool DelegateCustomizeProject(VisualStudioProgressBar progressBar)
        {
            int publishLoginResult = ((PublisherEL6910)Publisher).PublishCustomizeLoginDataSet();
            if (publishLoginResult != 0)
            {
                if (progressBar != null) progressBar.ProgressBarAbort();
                mSafetyProjectNode.ErrorListHandler.AddErrorMessage
                (
                    ErrorLists.TargetSystemConfig_DownloadFail_DownloadFailLoginSetDownload,
                    "CustomizeProject",
                    mSafetyProjectNode.ProjectFile,
                    0,
                    0,
                    "error",
                    "downloadProcessFailed"
                );
                return false;
            }

            if (progressBar != null) progressBar.ProgressBarIncreaseValue();

            // If publishing the groups fails, false is returned directly without a logout data set
            // from this method.
            if (!PublishCustomizeGroupsDataSet(progressBar))
            {
                return false;
            }

            DownloadInfo di = new DownloadInfo();
            // DisplayCustomizingDataSetsCRCs is called with its default, so the online data set is
            // read from the device before logout.
            if (mFinalProjectVerificationPageViewModel != null && DisplayCustomizingDataSetsCRCs(ref di))
            {
                ObservableCollection<DownloadInfo> ic = new ObservableCollection<DownloadInfo>();
                ic.Add(di);
                mFinalProjectVerificationPageViewModel.CfgDownloadCollection = ic;
            }

            // Publish logout CFG data set for performing a complete handshake after writes
            int publishLogoutResult = Publisher.PublishLogoutDataSet();
            if (publishLogoutResult > 0)
            {
                if (progressBar != null) progressBar.ProgressBarAbort();
                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(ErrorListEntryClass.GetErrorText(publishLogoutResult), mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "downloadProcessFailed");
                mHostWizardDialogWindow.Close();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Is executed if user wants to customize a debugged target system. There is a special method for debugger.
        /// </summary>
        /// <returns>True if publish of the CFG data is was successful</returns>
        private bool DelegateCustomizeProjectDebugger()
        {
            mVsProgressBar.ProgressBarIncreaseValue();

            return PublishCustomizeGroupsDataSetDebugger();
        }

        /// <summary>
        /// Is executed on clicking the "CustomizeGroupInfo" button on the CustomizeGroupsInfo page.
        /// </summary>
        /// <returns>True if publish of the CFG data is was successful</returns>
        private bool DelegateCustomizeGroupInfo(VisualStudioProgressBar progressBar)
        {
            // The info page is the last step, so the bar is finished instead of advanced.
            if (progressBar != null) progressBar.ProgressBarFinish();

            return true;
        }

        /// <summary>
        /// Is executed on clicking the "Close" button on the final customization wizard page.
        /// </summary>
        /// <returns>True if all steps finished successful</returns>
        private bool DelegateCustomizeFinalVerification(VisualStudioProgressBar progressBar)
        {
            return true;
        }

        /// <summary>
        /// Is executed on clicking the "Next" button after dialog informs about no possible Customizing action for project
        /// </summary>
        /// <returns>True</returns>
        private bool DelegateCustomizeProjectNotPossible(VisualStudioProgressBar progressBar)
        {
            if (progressBar != null) progressBar.ProgressBarClear(null);
            return true;
        }
        #endregion

        internal override bool PublishDeletionDataSet()
        {
            // The selected access right is type-checked before the cast. A null or
            // non-AccessRights value aborts without contacting the device.
            if(mAccessRightsPageViewModel.SelectedCfgDataItem.AccessRight == null ||
                typeof(AccessRights) != mAccessRightsPageViewModel.SelectedCfgDataItem.AccessRight.GetType())
            {
                return false;
            }

            AccessRights selectedAccessRights= (AccessRights) mAccessRightsPageViewModel.SelectedCfgDataItem.AccessRight;

            switch(selectedAccessRights)
            {
                // Only these exact flag combinations map to a deletion target. Any other
                // combination, including Logic alone, returns false.
                case (AccessRights)(AccessRights.Logic | AccessRights.Mapping | AccessRights.Parameter):
                {
                    mSelectedCfgDataIndex = CfgDataIndex.LogicMappingParameterCfgData;
                    break;
                }
                case AccessRights.Mapping:
                {
                    mSelectedCfgDataIndex = CfgDataIndex.MappingCfgData;
                    break;
                }
                case AccessRights.Parameter:
                {
                    mSelectedCfgDataIndex = CfgDataIndex.ParamCfgData;
                    break;
                }
                case (AccessRights)(AccessRights.Mapping | AccessRights.Parameter):
                {
                    mSelectedCfgDataIndex = CfgDataIndex.MappingParamCfgData;
                    break;
                }

                default:
                {
                    return false;
                }
            }

            // A nonzero login result leaves the device untouched and moves the progress bar back
            // one step.
            int publishLoginResult = Publisher.PublishLoginDataSet();
            if (publishLoginResult != 0)
            {
                mHostWizardViewModel.StatusMessage = Resources.GeneralStrings_LoginFailed;
                mVsProgressBar.ProgressBarDecreaseValue(); //we want to step back, because we don't want to start the download at all
                return false;
            }

            int publishDeletionDataSetResult = 0;
            publishDeletionDataSetResult = Publisher.PublishDeletionDataSet();
            // A deletion failure is only logged. Logout still runs below so the session is closed
            // either way.
            if (publishDeletionDataSetResult != 0)
            {
                mVsProgressBar.ProgressBarAbort();
                if (mSafetyProjectNode != null)
                {
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                        ErrorListEntryClass.GetErrorText(publishDeletionDataSetResult),
                        mSafetyProjectNode.ProjectFile,
                        mSafetyProjectNode.ProjectFile,
                        0,
                        0,
                        "error",
                        "deletionProcessFailed"
                        );
                }
            }
            else
            {
                // After a successful deletion, the stored downloaded CRC is reset to two zero
                // bytes before the project CRC is refreshed.
                mDownloadedProjectCRC = new byte[2];
                UpdateProjectCRC();
            }

            int publishLogoutCfgDataResult = Publisher.PublishLogoutDataSet();
            // Only a positive logout result counts as failure, matching the other logout checks.
            if (publishLogoutCfgDataResult > 0)
            {
                mVsProgressBar.ProgressBarAbort();
                if (mSafetyProjectNode != null)
                {
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(ErrorListEntryClass.GetErrorText(publishLogoutCfgDataResult), mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "downloadProcessFailed");
                }
                mHostWizardDialogWindow.Close();
                return false;
            }

            mVsProgressBar.ProgressBarIncreaseValue();

            // Finish follows the increase, so the bar ends complete after a successful deletion.
            mVsProgressBar.ProgressBarFinish();

            return true;
        }

        #region // Private Functions
        /// <summary>
        /// Publishes the Safe logic datasets to the target
        /// </summary>
        /// <returns>False if it fails</returns>
        private bool PublishSafeLogicDataSets()
        {
            // Publish logic data sets
            if (((PublisherEL6910)Publisher).PublishLogicDataSets() > 0)
            {
                mVsProgressBar.ProgressBarAbort();
                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(ErrorLists.TargetSystemConfig_DownloadFail_DownloadFailLogicDataSet, "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "downloadProcessFailed");
                mHostWizardDialogWindow.Close();
                return false;
            }
            else
            {
                // progress 6/12 (safeLogicDataSetForInputsOutputsBusInputsAreTransfered)
                mVsProgressBar.ProgressBarIncreaseValue();
            }

            return true;
        }

        /// <summary>
        /// Publishes the Safety Mapping data sets to the target
        /// </summary>
        /// <returns>False if it fails</returns>
        private bool PublishMappingDataSets()
        {
            // Publish mapping data sets
            if (((PublisherEL6910)Publisher).PublishInputMappingDataSets() > 0)
            {
                mVsProgressBar.ProgressBarAbort();
                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(ErrorLists.TargetSystemConfig_DownloadFail_DownloadFailInputMapping, "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "downloadProcessFailed");
                mHostWizardDialogWindow.Close();
                return false;
            }
            else
            {
                // progress 7/12 (safeInputMappingDataSetForInputsIsTransfered)
                mVsProgressBar.ProgressBarIncreaseValue();
            }

            // Publish mapping data sets
            if (((PublisherEL6910)Publisher).PublishOutputMappingDataSets() > 0)
            {
                mVsProgressBar.ProgressBarAbort();
                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(ErrorLists.TargetSystemConfig_DownloadFail_DownloadFailOutputMapping, "ProjectDownload", mSafetyProjectNode.ProjectFile, 0, 0, "error", "downloadProcessFailed");
                mHostWizardDialogWindow.Close();
                return false;
            }
            else
            {
                // progress 8/12 (safeOutputMappingDataSetForInputsIsTransfered)
                mVsProgressBar.ProgressBarIncreaseValue();
            }

            return true;
        }
        #endregion

    }
}
