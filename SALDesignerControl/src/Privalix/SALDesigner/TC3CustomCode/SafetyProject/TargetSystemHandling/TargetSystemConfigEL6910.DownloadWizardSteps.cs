/*
 * Adds the EL6910 download steps to a hosted Visual Studio wizard and performs the download
 * itself. AddViewsToWizard inserts the group-customizing, download, final-verification, activation
 * and backup/restore CRC pages after the current page, registering each page's view and move-next
 * delegate. SetCustomizeSettings fills the customizing page from the applications that allow
 * passivation or permanent deactivation. DelegateDownload logs in, optionally deletes data,
 * publishes the selected data sets in a fixed order and records each outcome in the download
 * page's rows. The other members compare or check data-set CRCs read from the device for the
 * verification and display steps.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Properties = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using FenteFen.SALDesigner;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        /// <summary>
        /// Builds a copy of the page list and assigns it back at the end, so the wizard sees one
        /// complete change. The download page is always added, and the other pages depend on the
        /// flags and the project state. Pages keep the order in which they are inserted here.
        /// </summary>
        private void AddViewsToWizard(bool includeGroupCustomizingStep, bool includeFinalVerification, bool includeActivationStep)
        {
            // New pages start right after the current page. For example, if the current page is at
            // index 2, the first inserted page goes to index 3, and offset++ pushes each later
            // page one place further.
            int offset = mHostWizardViewModel.Pages.IndexOf(mHostWizardViewModel.CurrentPage) + 1;
            Collection<HostWizardPageViewModelBase> collection = 
                new Collection<HostWizardPageViewModelBase>(mHostWizardViewModel.Pages);

            // The customizing step is only offered when at least one application allows
            // passivation or permanent deactivation, which matches the filter used by
            // SetCustomizeSettings.
            if (includeGroupCustomizingStep && 
                ApplicationLanguage.GetAllModels().Any(app => app.PermamentDeactivationAllowed || app.PassificationAllowed))
            {
                // This page is inserted without a Dictionary entry, unlike the pages below, so no
                // move-next delegate is registered for it here.
                collection.Insert(offset++, mCustomizeGroupsViewModel);
                if (mCustomizeGroupsViewModel.CanChange)
                {
                    // Adds a row for the customizing data to the download list only when the
                    // device accepts changes, so DelegateDownload has a row to report into.
                    mDownloadPageViewModel.CfgDownloadCollection.Add(new DownloadInfo() { CfgDataName = CUSTOMIZING_DATA });
                }
            }
            // Each Dictionary entry pairs a page with its view and the delegate run when moving
            // forward from that page. None of the pages has a move-back action.
            mHostWizardViewModel.Dictionary.Add(mDownloadPageViewModel, Tuple.Create(mDownloadPageView as UserControl, 
                new MoveNextAction(DelegateDisplayDownloadedDataSets), null as MoveBackAction));
            collection.Insert(offset++, mDownloadPageViewModel);
            if (includeFinalVerification)
            {
                // Without an activation step, the verification page ignores download results and
                // the manual check, and its checkbox is hidden.
                mFinalProjectVerificationPageViewModel.IgnoreDownloadResultsAndManualCheck = !includeActivationStep;
                mFinalProjectVerificationPageViewModel.IsVisibleCheckBox = includeActivationStep ? Visibility.Visible : Visibility.Collapsed;
                mHostWizardViewModel.Dictionary.Add(mFinalProjectVerificationPageViewModel, Tuple.Create(mFinalProjectVerificationPageView as UserControl,
                    new MoveNextAction(DelegateFinalVerification), null as MoveBackAction));
                collection.Insert(offset++, mFinalProjectVerificationPageViewModel);
                if (includeActivationStep)
                {
                    mHostWizardViewModel.Dictionary.Add(mActivationPageViewModel, Tuple.Create(mActivationPageView as UserControl,
                        new MoveNextAction(DelegateActivation), null as MoveBackAction));
                    collection.Insert(offset++, mActivationPageViewModel);
                    // The backup/restore CRC page is only added for an activated configuration
                    // with at least one alias device that reads the project CRC from the master. A
                    // null list skips it.
                    if (Activated &&
                        SafetyAliasDeviceBackupRestoreObjectList != null &&
                        SafetyAliasDeviceBackupRestoreObjectList.Any(x => x.ReadProjectCrcFromMaster))
                    {
                        mHostWizardViewModel.Dictionary.Add(mPublishBackupRestoreSlaveCrcPageViewModel,
                            Tuple.Create(mPublishBackupRestoreSlaveCrcPageView as UserControl, 
                            new MoveNextAction(DelegatePusblishBackupRestoreSlaveCrcFinished), null as MoveBackAction));
                        collection.Insert(offset++, mPublishBackupRestoreSlaveCrcPageViewModel);
                    }
                }
            }
            mHostWizardViewModel.Pages = collection;
        }


        /// <summary>
        /// Returns false when no application is customizable, after putting an error into the
        /// wizard status message. The view model is updated before that check, so the page shows
        /// the empty list either way.
        /// </summary>
        private bool SetCustomizeSettings()
        {
            ObservableCollection<CustomizeGroups> customizedCollection = new ObservableCollection<CustomizeGroups>();
            // Index counts every application, including skipped ones, so a row's Index is the
            // application's position among all models. For example, with applications A (not
            // customizable) and B (customizable), B's row gets Index 2.
            int index = 1;

            foreach (SafetyApplication app in ApplicationLanguage.GetAllModels())
            {
                if (app.PermamentDeactivationAllowed || app.PassificationAllowed)
                {
                    CustomizeGroups customizedLine = new CustomizeGroups();
                    customizedLine.TwinSAFEGroupName = ApplicationLanguage.GetModelName(app);
                    customizedLine.TwinSAFEGroupId = app.Id;
                    customizedLine.Index = index;
                    // Each row starts as activated. Temporary deactivation is never enabled here,
                    // and the other options follow what the application allows.
                    customizedLine.Activate = true;
                    customizedLine.IsEnabledActivate = true;
                    customizedLine.IsEnabledPassivate = app.PassificationAllowed;
                    customizedLine.IsEnabledDeactivateTemporarily = false;
                    customizedLine.IsEnabledDeactivatePermanently = app.PermamentDeactivationAllowed;
                    customizedLine.AreSettingFromProjectDownload = false;
                    // Records these defaults as the current state of the row.
                    customizedLine.MarkAsCurrentState();
                    customizedCollection.Add(customizedLine);
                }
                index++;
            }

            mCustomzeGroupsOnlineCollection = customizedCollection;

            bool getAreCustomizedSettingChangeable = false;
            string afterSetValueMsg = null;
            ((TargetSystemConfigEL6910.AdsCommunicatorEL6910)AdsCommunicator).
                GetIsCustomizationChangeable(mCustomzeGroupsOnlineCollection, out getAreCustomizedSettingChangeable,
                out afterSetValueMsg);

            mCustomizeGroupsViewModel.CustomizeGroupsCollection = mCustomzeGroupsOnlineCollection;
            mCustomizeGroupsViewModel.CanChange = getAreCustomizedSettingChangeable;
            mCustomizeGroupsViewModel.CanChangeReason = afterSetValueMsg;
            // Clears any expected read-back dataset left from an earlier pass.
            mCustomizeGroupsViewModel.SetExpectedReadBackDataset(null);

            if (mCustomzeGroupsOnlineCollection == null)
            {
                return false;
            }
            if (mCustomzeGroupsOnlineCollection.Count == 0)
            {
                mHostWizardViewModel.StatusMessage = Properties.ErrorLists.TargetSystemConfigEL6910_SetCustomizeSettings_ProjectNotConfigureForCustomizationSetting;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Logs in and then publishes the deletion for the given data index. A nonzero result from
        /// either step aborts the progress bar and closes the wizard, but only a deletion failure
        /// is written to the error list.
        /// </summary>
        private bool DataLoginDelete(CfgDataIndex cfgDataIndex)
        {
            int result = Publisher.PublishLoginDataSet();
            if (result != 0)
            {
                mVsProgressBar.ProgressBarAbort();
                mHostWizardDialogWindow.Close();
                return false;
            }
            // Stores the selected index before publishing the deletion dataset.
            mSelectedCfgDataIndex = cfgDataIndex;

            result = Publisher.PublishDeletionDataSet();

            if (result != 0)
            {
                mVsProgressBar.ProgressBarAbort();
                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                    ErrorListEntryClass.GetErrorText(result), mSafetyProjectNode.ProjectFile,
                     mSafetyProjectNode.ProjectFile, 0, 0, "error", "downloadProcessFailed");
                mHostWizardDialogWindow.Close();
                return false;
            }
            // Advances the progress bar only after a successful deletion.
            mVsProgressBar.ProgressBarIncreaseValue();

            return true;
        }

        /// <summary>
        /// Fails when the logic data set's CRC on the device is missing or zero. A zero CRC is
        /// treated as meaning no safe logic has been downloaded yet.
        /// </summary>
        private bool VerifyMappingDownload()
        {
            byte[] projectCRC = ((TargetSystemConfigEL6910.AdsCommunicatorEL6910)AdsCommunicator).
                                                                    GetDataSetsCRC(DataSetIndex.Logic,
                                                                                   ConfigDataSetLength, 1);
            int receivedCrc = 0;

            if (projectCRC != null)
            {
                // Only the first two bytes are used, read as a 16-bit value in machine byte order.
                receivedCrc = BitConverter.ToInt16(projectCRC, 0);
            }

            if (receivedCrc == 0)
            {
                mHostWizardViewModel.StatusMessage = Properties.ErrorLists.TargetSystemConfigEL6910_VerifyMappingDownload_SafeLogicDataHasToBeDownloaded;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Both the input and output mapping CRCs must be present and nonzero. The first one that
        /// fails sets the status message and stops the check.
        /// </summary>
        private bool VerifyParameterInfoDownload()
        {
            byte[] projectCRC = null;

            projectCRC = ((TargetSystemConfigEL6910.AdsCommunicatorEL6910)AdsCommunicator).
                                                                        GetDataSetsCRC(DataSetIndex.InputMapping,
                                                                                       ConfigDataSetLength, 1);
            if (projectCRC == null || BitConverter.ToInt16(projectCRC, 0) == 0)
            {
                mHostWizardViewModel.StatusMessage = Properties.ErrorLists.TargetSystemConfigEL6910_VerifyParameterInfoDownload_MappingDataHasToBeDownloaded;
                return false;
            }

            projectCRC = ((TargetSystemConfigEL6910.AdsCommunicatorEL6910)AdsCommunicator).
                                                                        GetDataSetsCRC(DataSetIndex.OutputMapping,
                                                                                       ConfigDataSetLength, 1);
            if (projectCRC == null || BitConverter.ToInt16(projectCRC, 0) == 0)
            {
                mHostWizardViewModel.StatusMessage = Properties.ErrorLists.TargetSystemConfigEL6910_VerifyParameterInfoDownload_MappingDataHasToBeDownloaded;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Publishes the requested data sets in a fixed order: login, optional deletion, logic and
        /// mapping, parameters, customizing, info, optional logout. It stops at the first failing
        /// data set and returns false. mPublishingSuccessful is true only once every requested data
        /// set has been published.
        /// </summary>
        private bool DelegateDownload(CfgDataIndex deletionSelection, AccessRights dataSetsToDownload, bool logOut = false)
        {
            AccessRights availableDataSetsToDownload = 
                AccessRights.Logic | AccessRights.Mapping | AccessRights.Parameter | AccessRights.Info
                | AccessRights.GroupCustomizing;

            // Drops any requested flags this download cannot handle.
            dataSetsToDownload &= availableDataSetsToDownload;

            mHostWizardViewModel.StatusMessage = string.Empty;
            mPublishingSuccessful = false;

            // A failed login closes the wizard without an error-list entry.
            if (Publisher.PublishLoginDataSet() != 0)
            {
                mVsProgressBar.ProgressBarAbort();
                mHostWizardDialogWindow.Close();
                return false;
            }

            // CfgDataIndex.NONE skips the deletion step entirely.
            if (deletionSelection != CfgDataIndex.NONE)
            {
                mSelectedCfgDataIndex = deletionSelection;
                int result = Publisher.PublishDeletionDataSet();
                if (result != 0)
                {
                    mVsProgressBar.ProgressBarAbort();
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                        ErrorListEntryClass.GetErrorText(result), mSafetyProjectNode.ProjectFile,
                         mSafetyProjectNode.ProjectFile, 0, 0, "error", "downloadProcessFailed");
                    mHostWizardDialogWindow.Close();
                    return false;
                }
                mVsProgressBar.ProgressBarIncreaseValue();
            }

            // True when any application allows any kind of deactivation or passivation. This
            // decides whether substitute values and customizing data are published.
            bool withTemporaryPassivation = (ApplicationLanguage.GetAllModels().Where(app =>
                app.PermamentDeactivationAllowed || app.PassificationAllowed || app.TemporaryDeactivationAllowed).Any());

            // Download safe logic and mapping
            if (dataSetsToDownload.HasFlag(AccessRights.Logic) ||
                dataSetsToDownload.HasFlag(AccessRights.Mapping))
            {
                bool? publishLogicResult = null;
                bool? publishMappingResult = null;

                // HasFlag with the combined value is only true when both Logic and Mapping are
                // requested.
                if (dataSetsToDownload.HasFlag(AccessRights.Logic | AccessRights.Mapping))
                {
                    bool safeLogicResult, safeMappingResult;
                    PublishSafeLogicAndMappingDataSets(out safeLogicResult, out safeMappingResult);
                    publishLogicResult = safeLogicResult;
                    publishMappingResult = safeMappingResult;
                }
                else if (dataSetsToDownload.HasFlag(AccessRights.Logic))
                {
                    publishLogicResult = PublishSafeLogicDataSets();
                }
                else if (dataSetsToDownload.HasFlag(AccessRights.Mapping))
                {
                    publishMappingResult = PublishMappingDataSets();
                }

                // A null result means that data set was not requested. Otherwise the result is
                // written to the matching row, if there is one, before a failure ends the
                // download.
                if (publishLogicResult != null)
                {
                    DownloadInfo df = mDownloadPageViewModel.CfgDownloadCollection.FirstOrDefault(c => c.CfgDataName == SAFELOGIC_DATA);
                    if (df != null)
                    {
                        df.DownloadResult = publishLogicResult.Value;
                    }
                    if (!publishLogicResult.Value)
                    {
                        return false;
                    }
                }
                if (publishMappingResult != null)
                {
                    DownloadInfo df = mDownloadPageViewModel.CfgDownloadCollection.FirstOrDefault(c => c.CfgDataName == MAPPING_DATA);
                    if (df != null)
                    {
                        df.DownloadResult = publishMappingResult.Value;
                    }
                    if (!publishMappingResult.Value)
                    {
                        return false;
                    }
                }
            }

            // Download parameter
            if (dataSetsToDownload.HasFlag(AccessRights.Parameter))
            {
                // Substitute values are only published when parameters succeed, because of the
                // short-circuit, and only when some application allows deactivation.
                bool publishResult = PublishSafeParameterDataSets() &&
                    (!withTemporaryPassivation || PublishSubstituteValuesDataSet());
                DownloadInfo df = mDownloadPageViewModel.CfgDownloadCollection.FirstOrDefault(c => c.CfgDataName == PARAMETER_DATA);
                if (df != null)
                {
                    df.DownloadResult = publishResult;
                }
                if (!publishResult)
                {
                    return false;
                }
            }

            // Download customizing settings.
            if (dataSetsToDownload.HasFlag(AccessRights.GroupCustomizing) && withTemporaryPassivation)
            {
                bool publishResult = true;
                // When customizing cannot be changed or the page view model is null, this step
                // counts as successful and no row is updated.
                if (mCustomizeGroupsViewModel != null && mCustomizeGroupsViewModel.CanChange)
                {
                    publishResult = PublishCustomizeGroupsDataSet(mVsProgressBar);
                    DownloadInfo df = mDownloadPageViewModel.CfgDownloadCollection.FirstOrDefault(c => c.CfgDataName == CUSTOMIZING_DATA);
                    if (df != null)
                    {
                        df.DownloadResult = publishResult;
                    }
                } 
                if (!publishResult)
                {
                    return false;
                }
            }

            // Download info data.
            if (dataSetsToDownload.HasFlag(AccessRights.Info))
            {
                bool publishResult = PublishInfoDataSet();
                DownloadInfo df = mDownloadPageViewModel.CfgDownloadCollection.FirstOrDefault(c => c.CfgDataName == INFO_DATA);
                if (df != null)
                {
                    df.DownloadResult = publishResult;
                }
                if (!publishResult)
                {
                    return false;
                }
            }

            // Success is set before logout, so a failed logout still leaves mPublishingSuccessful
            // true.
            mPublishingSuccessful = true;
            if (logOut)
            {
                int result = Publisher.PublishLogoutDataSet();

                // Only a positive logout result is treated as an error.
                if (result > 0)
                {
                    mVsProgressBar.ProgressBarAbort();
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                        ErrorListEntryClass.GetErrorText(result), mSafetyProjectNode.ProjectFile,
                         mSafetyProjectNode.ProjectFile, 0, 0, "error", "downloadProcessFailed");
                    mHostWizardDialogWindow.Close();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Publishes mapping only after the logic data sets succeed. Both out values start as
        /// false, so mapping stays false when logic fails. The method is virtual so a derived class
        /// can change this sequence.
        /// </summary>
        protected virtual void PublishSafeLogicAndMappingDataSets(out bool logicResult, out bool mappingResult)
        {
            logicResult = false;
            mappingResult = false;
            if (!PublishSafeLogicDataSets())
            {
                logicResult = false;
                return;
            }

            logicResult = true;

            if (!PublishMappingDataSets())
            {
                mappingResult = false;
                return;
            }

            mappingResult = true;
        }


        /// <summary>
        /// Move-next delegate of the download page. For logic, mapping, parameter or
        /// complete-project selections, it fills the list shown on the verification page. For info
        /// data, it sets up login credentials instead.
        /// </summary>
        private bool DelegateDisplayDownloadedDataSets()
        {
            mHostWizardViewModel.StatusMessage = string.Empty;
            // Reset to false so that an early return reports failure unless
            // DisplayDownloadDataSets sets it.
            mPublishingSuccessful = false;
            ObservableCollection<DownloadInfo> df = new ObservableCollection<DownloadInfo>();

            switch (mAccessRightsPageViewModel.SelectedCfgDataItem.Name)
            {
                case TargetSystemConfigEL6910.SAFELOGIC_DATA:
                case TargetSystemConfigEL6910.MAPPING_DATA:
                case TargetSystemConfigEL6910.MAPPING_INFO_DATA:
                case TargetSystemConfigEL6910.COMPLETE_PROJECT_DATA:
                case TargetSystemConfigEL6910.PARAMETER_DATA:
                case TargetSystemConfigEL6910.PARAMETER_INFO_DATA:
                case TargetSystemConfigEL6910.MAPPING_PARAMETER_DATA:
                case TargetSystemConfigEL6910.MAPPING_PARAMETER_INFO_DATA:
                case TargetSystemConfigEL6910.SAFELOGIC_MAPIING_DATA:
                case TargetSystemConfigEL6910.SAFELOGIC_MAPPING_PARAMETER_DATA:
                {
                    if (!DisplayDownloadDataSets(ref df))
                    {
                        return mPublishingSuccessful;
                    }
                }
                break;

                case TargetSystemConfigEL6910.INFO_DATA:
                {
                    InitializeUserLoginCredentialsFromOtherProjectDownload_MultiDownload();
                    // The progress bar is only finished here when no page follows.
                    if (mHostWizardViewModel.IsOnLastPage)
                    {
                        mVsProgressBar.ProgressBarFinish();
                    }
                }
                break;

                default:
                {
                    break;
                }
            }

            // Any other selection leaves this list empty. The online project CRC is refreshed
            // before the step reports success.
            mFinalProjectVerificationPageViewModel.CfgDownloadCollection = df;
            OnlineProjectCRC = this.AdsCommunicator.GetOnlineProjectCRC();
            return mPublishingSuccessful = true;
        }

        /// <summary>
        /// Fills a row with the calculated and online safe-logic CRCs, and marks it successful only
        /// when the two strings are equal. It always returns true.
        /// </summary>
        internal bool DisplaySafeLogicDataSetsCRCs(ref DownloadInfo newDi, bool getOnlineCrc = true)
        {
            byte[] onlineCrc = new byte[2];
            newDi.CfgDataName = TargetSystemConfigEL6910.SAFELOGIC_DATA;
            // For example, two CRC bytes 0x34 and 0x12 read on a little-endian machine give
            // 0x1234, shown as "0x1234". Because the value is 16 bits, X4 always gives four hex
            // digits, even for negative values.
            newDi.CalculatedCRC = "0x" + BitConverter.ToInt16(((CalculatorProjectCrcEL6910)CalcProjectCrc).
                GetProjectLogicCRC(), 0).ToString("X4");
            // When getOnlineCrc is false, OnlineCRC keeps whatever value the caller passed in, and
            // the comparison uses that value.
            if (getOnlineCrc)
            {
                onlineCrc = ((TargetSystemConfigEL6910.AdsCommunicatorEL6910)AdsCommunicator).
                    GetDataSetsCRC(DataSetIndex.Logic, ConfigDataSetLength, 1);
                if (onlineCrc != null)
                {
                    newDi.OnlineCRC = "0x" + BitConverter.ToInt16(onlineCrc, 0).ToString("X4");
                }
                else
                {
                    // This placeholder never equals a hex string, so a missing online CRC always
                    // marks the row as failed.
                    newDi.OnlineCRC = "0x----";  
                }
            }
            if (newDi.CalculatedCRC == newDi.OnlineCRC)
            {
                newDi.DownloadResult = true;
            }
            else
            {
                newDi.DownloadResult = false;
            }
            return true;
        }
    }
}
