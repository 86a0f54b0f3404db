/*
 * Runs two wizard step handlers for deleting and re-downloading data sets on the safety
 * controller. DelegateLoginUserDelete publishes the login from the login page, reads the user's
 * access rights and fills the access-rights page with the data-set combinations the user may
 * delete, each marked with a CRC state image. DelegateSelectAccessRights then takes the chosen
 * combination, builds the download list, starts the matching download (or defers it behind a
 * group-customizing page) and adds the remaining wizard views. Each handler ends by publishing the
 * logout data set and sets the shared mPublishingSuccessful flag to true only when the whole step
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Controls;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using EnvDTE;
using EnvDTE80;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        /// <summary>
        /// Delegate for the closing action of the LoginUserDelete.
        /// </summary>
        /// <returns>true - deletion process succeeded.</returns>
        internal override bool DelegateLoginUserDelete()
        {
            // Clearing the status text and the success flag first means every early return below
            // reports failure, except the cancel path.
            mHostWizardViewModel.StatusMessage = string.Empty;
            mPublishingSuccessful = false;
            // Finish and Next copy the credentials from the login page into the fields used
            // afterwards; any other button value except Cancel skips the copy and goes on with the
            // credentials already stored.
            if (mHostWizardViewModel.LastButtonActivation == HostWizardViewModel.ButtonText.Finish ||
                mHostWizardViewModel.LastButtonActivation == HostWizardViewModel.ButtonText.Next)
            {
                mLoginUserName = mLoginPageViewModel.UserNameTextbox;
                mLoginSerial = mLoginPageViewModel.SerialNumberTextbox;
                mLoginPass = mLoginPageViewModel.Password;
            }
            else if (mHostWizardViewModel.LastButtonActivation == HostWizardViewModel.ButtonText.Cancel)
            {  // abort scenario
                // Cancel clears the progress bar and returns true without logging in or publishing
                // anything.
                mVsProgressBar.ProgressBarClear(string.Empty);
                return true;
            }

            // The progress step is taken before the login and taken back on failure, so a retry on
            // the same page starts from the same progress value.
            mVsProgressBar.ProgressBarIncreaseValue();
            // Any non-zero result counts as a failed login.
            if (Publisher.PublishLoginDataSet() != 0)
            {
                mHostWizardViewModel.StatusMessage = Resources.GeneralStrings_LoginFailed;
                mVsProgressBar.ProgressBarDecreaseValue();
                return false;       // remain at the page, if login failed
            }

            AccessRights possibleAccessRights;
            // Requires AdsCommunicator to be an AdsCommunicatorEL6910, because the cast throws
            // otherwise; a false return means the rights could not be read, which is handled by
            // the else branch at the end.
            if (((AdsCommunicatorEL6910)AdsCommunicator).GetUserAccessRights(mLoginUserName, out possibleAccessRights))
            {
                // Only combinations fully covered by the user's rights are offered, so an empty
                // list means the user may delete nothing.
                var possibleDeleteSets = GetPossibleDeleteAccessRightCombinations(possibleAccessRights).ToList();
                if (possibleDeleteSets != null && possibleDeleteSets.Any())
                {
                    var accessRightsList = new List<UserAdministration.ComboBoxItemWithImage>();
                    // All three CRC results stay false when there is no safety project node, since
                    // the checks below need it.
                    var safeLogicDataCrcCheckResult = false;
                    var mappingDataCrcCheckResult = false;
                    var parameterDataCrcCheckResult = false;

                    // Both images start as the same Unknown image object; freezing makes each WPF
                    // image source read-only so it can be shared by every combo box item.
                    var unknownImage = ImageConverter.GetImageSourceFromDrawingBitmap(Images.ProjectCrcState_Unknown);
                    var errorImage = unknownImage;
                    if (unknownImage.CanFreeze)
                        unknownImage.Freeze();
                    if (errorImage.CanFreeze)
                        errorImage.Freeze();

                    if (this.mSafetyProjectNode != null)
                    {
                        var tmpDownloadInfo = new UserAdministration.DownloadInfo();
                        // Each Display call fills a fresh DownloadInfo, and its DownloadResult is
                        // taken as the CRC check result for that data set.
                        DisplaySafeLogicDataSetsCRCs(ref tmpDownloadInfo, true);
                        safeLogicDataCrcCheckResult = tmpDownloadInfo.DownloadResult;

                        tmpDownloadInfo = new UserAdministration.DownloadInfo();
                        DisplayMappingDataSetsCRCs(ref tmpDownloadInfo, true);
                        mappingDataCrcCheckResult = tmpDownloadInfo.DownloadResult;

                        tmpDownloadInfo = new UserAdministration.DownloadInfo();
                        DisplayParameterDataSetsCRCs(ref tmpDownloadInfo, true);
                        parameterDataCrcCheckResult = tmpDownloadInfo.DownloadResult;

                        tmpDownloadInfo = new UserAdministration.DownloadInfo();
                        DisplayInfoDataSetsCRCs(ref tmpDownloadInfo, true);

                        // With a project node the two image slots are replaced by the False and Ok
                        // state images, and the same two images are handed to every item below.
                        unknownImage = ImageConverter.GetImageSourceFromDrawingBitmap(Images.ProjectCrcState_False);
                        errorImage = ImageConverter.GetImageSourceFromDrawingBitmap(Images.ProjectCrcState_Ok);
                        if (unknownImage.CanFreeze)
                            unknownImage.Freeze();
                        if (errorImage.CanFreeze)
                            errorImage.Freeze();
                    }

                    foreach (var setToDelete in possibleDeleteSets)
                    {
                        var accessRight = new UserAdministration.ComboBoxItemWithImage();
                        // The display name comes from the flag combination, and the raw flags are
                        // kept on the item so DelegateSelectAccessRights can read them back.
                        accessRight.Name = ConvertToDownloadAndDeletionDataSetName(setToDelete);
                        accessRight.AccessRight = setToDelete;

                        switch (setToDelete)
                        {
                            case AccessRights.Mapping:
                                // Single data sets use their own CRC result to pick the item's
                                // image.
                                SetParametersForComboBoxItemWithImage(ref accessRight, mappingDataCrcCheckResult, unknownImage, errorImage);
                                break;
                            case AccessRights.Parameter:
                                SetParametersForComboBoxItemWithImage(ref accessRight, parameterDataCrcCheckResult, unknownImage, errorImage);
                                break;
                            case AccessRights.Parameter | AccessRights.Mapping:
                                // Combined sets count as matching only when every part matches;
                                // for example, mapping true and parameter false give false.
                                SetParametersForComboBoxItemWithImage(ref accessRight, (mappingDataCrcCheckResult && parameterDataCrcCheckResult), unknownImage, errorImage);
                                break;
                            case AccessRights.Parameter | AccessRights.Mapping | AccessRights.Logic:
                                SetParametersForComboBoxItemWithImage(ref accessRight, ((safeLogicDataCrcCheckResult && mappingDataCrcCheckResult) && parameterDataCrcCheckResult), unknownImage, errorImage);
                                break;
                            default:
                                // Any value not listed here is skipped and gets no entry in the
                                // list.
                                continue;
                        }

                        accessRightsList.Add(accessRight);
                    }
                    mAccessRightsPageViewModel.CfgDataList = accessRightsList;
                    // First() cannot throw here, because the list has at least one combination and
                    // each of the four combinations produced by
                    // GetPossibleDeleteAccessRightCombinations adds an item.
                    mAccessRightsPageViewModel.SelectedCfgDataItem = accessRightsList.First();
                }
                else
                {
                    // No deletable combination: undo the progress step and stay on the page with a
                    // message.
                    mVsProgressBar.ProgressBarDecreaseValue();
                    mHostWizardViewModel.StatusMessage = Resources.TargetSystem_NoAccessRightsToDeleteProjectData;
                    return false;
                }
            }
            else
            {
                // Reading the user's rights failed, so the progress step is undone and the wizard
                // stays on the page.
                mVsProgressBar.ProgressBarDecreaseValue();
                mHostWizardViewModel.StatusMessage = Resources.TargetSystem_LoginFailedByFetchingUserAccessRights;
                return false;
            }

            // unlock Logout
            var result = Publisher.PublishLogoutDataSet();
            // Only a positive logout result counts as failure; the error is written to the
            // project's error list, the progress bar is aborted and the dialog is closed.
            if (result > 0)
            { // login failed: Send error message
                this.mVsProgressBar.ProgressBarAbort();
                this.mSafetyProjectNode.ErrorListHandler.AddErrorMessage(ErrorListEntryClass.GetErrorText(result), this.mSafetyProjectNode.ProjectFile, this.mSafetyProjectNode.ProjectFile,
                    0, 0, "error", "downloadProcessFailed");
                this.mHostWizardDialogWindow.Close();
                return false;
            }

            mVsProgressBar.ProgressBarIncreaseValue();
            // Sets the shared flag and returns the same true value.
            return mPublishingSuccessful = true;
        }

        /// <summary>
        /// Keeps each fixed combination whose bits are all set in the user's rights; for example,
        /// rights Mapping|Parameter yield Mapping, Mapping|Parameter and Parameter, but not
        /// Logic|Mapping|Parameter. The list order decides the order of the combo box entries.
        /// </summary>
        private IEnumerable<TargetSystemConfigEL6910.AccessRights> GetPossibleDeleteAccessRightCombinations(TargetSystemConfigEL6910.AccessRights userAccessRights)
        {
            return new List<TargetSystemConfigEL6910.AccessRights>
            {
                AccessRights.Mapping
                , AccessRights.Mapping | AccessRights.Parameter
                , AccessRights.Parameter
                , AccessRights.Logic | AccessRights.Mapping | AccessRights.Parameter
            }.Where(x => userAccessRights.HasFlag(x));
        }
        /// <summary>
        /// Method for Selcting the rights.
        /// </summary>
        private bool DelegateSelectAccessRights()
        {
            // Resetting the status text and the success flag here makes every early exit report
            // failure unless a branch returns otherwise.
            mHostWizardViewModel.StatusMessage = string.Empty;
            mPublishingSuccessful = false;

            // Rejects a selection whose AccessRight is null or of another type, so the cast below
            // cannot fail.
            if (mAccessRightsPageViewModel.SelectedCfgDataItem.AccessRight == null
                || typeof(AccessRights) != mAccessRightsPageViewModel.SelectedCfgDataItem.AccessRight.GetType())
            {
                return false;
            }
            AccessRights downloadDataSets = (AccessRights)mAccessRightsPageViewModel.SelectedCfgDataItem.AccessRight;

            // The download page lists the data sets in the fixed order Logic, Mapping, Parameter,
            // Info; for example, Mapping|Parameter gives two rows, MAPPING_DATA then
            // PARAMETER_DATA.
            var downloadingInfo = new ObservableCollection<UserAdministration.DownloadInfo>();
            if (downloadDataSets.HasFlag(AccessRights.Logic))
            { downloadingInfo.Add(new DownloadInfo() { CfgDataName = SAFELOGIC_DATA }); }

            if (downloadDataSets.HasFlag(AccessRights.Mapping))
            { downloadingInfo.Add(new DownloadInfo() { CfgDataName = MAPPING_DATA }); }

            if (downloadDataSets.HasFlag(AccessRights.Parameter))
            { downloadingInfo.Add(new DownloadInfo() { CfgDataName = PARAMETER_DATA }); }

            if (downloadDataSets.HasFlag(AccessRights.Info))
            { downloadingInfo.Add(new DownloadInfo() { CfgDataName = INFO_DATA }); }

            mDownloadPageViewModel.CfgDownloadCollection = downloadingInfo;

            // The GroupCustomizing flag is kept only when at least one application model allows
            // permanent deactivation or passification. Dropping it changes which switch case is
            // matched below, so the plain, non-customizing path is taken.
            if (    downloadDataSets.HasFlag(AccessRights.GroupCustomizing)
                &&  !ApplicationLanguage.GetAllModels().Any(app => app.PermamentDeactivationAllowed || app.PassificationAllowed))
            {
                // Remove Group Customization flag
                downloadDataSets &= ~AccessRights.GroupCustomizing;
            }

            // True only when the parameter CRCs can be read and the online CRC is neither "0x0000"
            // nor "0x----", compared without regard to case. It is used after a mapping download
            // to decide the third AddViewsToWizard argument.
            System.Func<bool> paraCrcIsNotZero = () =>
            {
                var tmpDownloadInfo = new UserAdministration.DownloadInfo();
                return DisplayParameterDataSetsCRCs(ref tmpDownloadInfo, true)
                    && string.Compare(tmpDownloadInfo.OnlineCRC, "0x0000", true) != 0
                    && string.Compare(tmpDownloadInfo.OnlineCRC, "0x----", true) != 0;
            };

            // The selection must match one case exactly; any combination not listed, such as
            // Logic|Info, returns false.
            switch (downloadDataSets)
            {
                #region Logic
                case AccessRights.Logic:
                    // A logic-only selection still uses the LogicMappingParameterCfgData index.
                    if (!DelegateDownload(CfgDataIndex.LogicMappingParameterCfgData, downloadDataSets))
                        return false;
                    // no parameters at the end
                    AddViewsToWizard(false, true, false);
                    break;
                #endregion
                #region Parameter
                case AccessRights.Parameter:
                    // The verification must pass before any download is started.
                    if (!VerifyParameterInfoDownload())
                        return false;
                    if (!DelegateDownload(CfgDataIndex.ParamCfgData, downloadDataSets))
                    {
                        // On a failed download this path aborts the progress bar, closes the
                        // dialog and returns the current flag value.
                        mVsProgressBar.ProgressBarAbort();
                        mHostWizardDialogWindow.Close();
                        return mPublishingSuccessful;
                    }
                    AddViewsToWizard(false, true, true);
                    break;
                // With group customizing, the download is not run now; it is deferred to the Next
                // action of the customize page that is added here, and AddViewsToWizard gets true
                // as its first argument.
                case AccessRights.Parameter | AccessRights.GroupCustomizing:
                    if (!VerifyParameterInfoDownload())
                        return false;
                    // Customizing group settings
                    if (!SetCustomizeSettings())
                    {
                        // If the customize settings cannot be prepared, no page is added and the
                        // wizard stays where it is.
                        return false;
                    }

                    // add customizing page to dictionary
                    mHostWizardViewModel.Dictionary.Add(mCustomizeGroupsViewModel, Tuple.Create((UserControl)mCustomizeGroupsView, (MoveNextAction)(() =>
                    {
                        // downloadDataSets is captured by the lambda, so the download uses the
                        // flags as they were after the GroupCustomizing check above.
                        return DelegateDownload(CfgDataIndex.ParamCfgData, downloadDataSets);

                    }), (MoveBackAction)null));

                    AddViewsToWizard(true, true, true);
                    break;
                #endregion
                #region Mapping
                case AccessRights.Mapping:
                    // Mapping selections are checked with VerifyMappingDownload instead of the
                    // parameter/info check.
                    if (!VerifyMappingDownload())
                        return false;
                    if (!DelegateDownload(CfgDataIndex.MappingCfgData, downloadDataSets))
                    {
                        return false;
                    }
                    // After a mapping-only download, the last views depend on whether the device
                    // already holds non-zero parameter CRCs.
                    var crcIsNotZero = paraCrcIsNotZero();
                    AddViewsToWizard(false, true, crcIsNotZero);
                    break;
                #endregion
                #region Full download
                case AccessRights.Logic | AccessRights.Mapping | AccessRights.Parameter | AccessRights.Info:
                    // A full download without customizing uses the combined index and closes the
                    // dialog on failure.
                    if (!DelegateDownload(CfgDataIndex.LogicMappingParameterCfgData, downloadDataSets))
                    {
                        mVsProgressBar.ProgressBarAbort();
                        mHostWizardDialogWindow.Close();
                        return mPublishingSuccessful;
                    }

                    AddViewsToWizard(false, true, true);
                    break;
                case AccessRights.Logic | AccessRights.Mapping | AccessRights.Parameter | AccessRights.Info | AccessRights.GroupCustomizing:
                    // The full download with customizing is deferred to the customize page in the
                    // same way as the other customizing cases.
                    var successful = SetCustomizeSettings();
                    if (!successful)
                    {
                        return false;
                    }

                    // Add the customize page to the dictionary
                    mHostWizardViewModel.Dictionary.Add(mCustomizeGroupsViewModel, Tuple.Create((UserControl)mCustomizeGroupsView, (MoveNextAction)(() =>
                    {
                        return DelegateDownload(CfgDataIndex.LogicMappingParameterCfgData, downloadDataSets);
                    }), (MoveBackAction)null));
                    AddViewsToWizard(true, true, true);
                    break;
                #endregion
                #region Modify Info
                case AccessRights.Info:
                    if(!VerifyParameterInfoDownload())
                        return false;
                    // Info alone downloads with CfgDataIndex.None, and all three AddViewsToWizard
                    // flags are false.
                    if (!DelegateDownload(CfgDataIndex.None, downloadDataSets))
                    {
                        return false;
                    }

                    // no parameters at the end
                    AddViewsToWizard(false, false, false);
                    break;
                case AccessRights.Mapping | AccessRights.Info:
                    if (!VerifyMappingDownload())
                        return false;

                    // Mapping|Info uses the mapping index and the same parameter-CRC test for the
                    // last views as mapping alone.
                    if (!DelegateDownload(CfgDataIndex.MappingCfgData, downloadDataSets))
                    {
                        return false;
                    }
                    crcIsNotZero = paraCrcIsNotZero();
                    AddViewsToWizard(false, true, crcIsNotZero);
                    break;

                #endregion
                #region Mapping, Parameter
                case AccessRights.Mapping | AccessRights.Parameter | AccessRights.Info:
                    if (!VerifyMappingDownload())
                        return false;
                    // Mapping together with parameters uses the combined MappingParamCfgData
                    // index.
                    if (!DelegateDownload(CfgDataIndex.MappingParamCfgData, downloadDataSets))
                    {
                        mVsProgressBar.ProgressBarAbort();
                        mHostWizardDialogWindow.Close();
                        return mPublishingSuccessful;
                    }
                    AddViewsToWizard(false, true, true);
                    break;
                case AccessRights.Mapping | AccessRights.Parameter | AccessRights.Info | AccessRights.GroupCustomizing:
                    if (!VerifyMappingDownload())
                        return false;
                    // Customizing group settings
                    if (!SetCustomizeSettings())
                    {
                        return false;
                    }

                    // add customizing page to dictionary
                    mHostWizardViewModel.Dictionary.Add(mCustomizeGroupsViewModel, Tuple.Create((UserControl)mCustomizeGroupsView, (MoveNextAction)(() =>
                    {
                        return DelegateDownload(CfgDataIndex.MappingParamCfgData, downloadDataSets);

                    }), (MoveBackAction)null));

                    AddViewsToWizard(true, true, true);
                    break;
                case AccessRights.Mapping | AccessRights.Parameter:
                    if (!VerifyMappingDownload())
                        return false;
                    // Same handling as the case with Info, but reached when the Info flag is not
                    // selected.
                    if (!DelegateDownload(CfgDataIndex.MappingParamCfgData, downloadDataSets))
                    {
                        mVsProgressBar.ProgressBarAbort();
                        mHostWizardDialogWindow.Close();
                        return mPublishingSuccessful;
                    }
                    AddViewsToWizard(false, true, true);
                    break;
                case AccessRights.Mapping | AccessRights.Parameter | AccessRights.GroupCustomizing:
                    if (!VerifyMappingDownload())
                        return false;
                    // Customizing group settings
                    if (!SetCustomizeSettings())
                    {
                        return false;
                    }

                    // add customizing page to dictionary
                    mHostWizardViewModel.Dictionary.Add(mCustomizeGroupsViewModel, Tuple.Create((UserControl)mCustomizeGroupsView, (MoveNextAction)(() =>
                    {
                        return DelegateDownload(CfgDataIndex.MappingParamCfgData, downloadDataSets);

                    }), (MoveBackAction)null));

                    AddViewsToWizard(true, true, true);
                    break;
                #endregion
                #region Parameter, Info
                case AccessRights.Parameter | AccessRights.Info:
                    if (!VerifyParameterInfoDownload())
                        return false;
                    // Parameter|Info uses the parameter index and, on failure, aborts and closes
                    // like the parameter-only case.
                    if (!DelegateDownload(CfgDataIndex.ParamCfgData, downloadDataSets))
                    {
                        mVsProgressBar.ProgressBarAbort();
                        mHostWizardDialogWindow.Close();
                        return mPublishingSuccessful;
                    }
                    AddViewsToWizard(false, true, true);
                    break;
                case AccessRights.Parameter | AccessRights.Info | AccessRights.GroupCustomizing:
                    if (!VerifyParameterInfoDownload())
                        return false;
                    // Customizing group settings
                    if (!SetCustomizeSettings())
                    {
                        return false;
                    }

                    // add customizing page to dictionary
                    mHostWizardViewModel.Dictionary.Add(mCustomizeGroupsViewModel, Tuple.Create((UserControl)mCustomizeGroupsView, (MoveNextAction)(() =>
                    {
                        return DelegateDownload(CfgDataIndex.ParamCfgData, downloadDataSets);

                    }), (MoveBackAction)null));

                    AddViewsToWizard(true, true, true);
                    break;
                #endregion
                #region Logic, Mapping
                case AccessRights.Logic | AccessRights.Mapping:
                    // Logic|Mapping also uses the combined logic index and ends without the
                    // parameter views.
                    if (!DelegateDownload(CfgDataIndex.LogicMappingParameterCfgData, downloadDataSets))
                        return false;
                    // no parameters at the end
                    AddViewsToWizard(false, true, false);
                    break;
                case AccessRights.Logic | AccessRights.Mapping | AccessRights.Parameter:
                    if (!DelegateDownload(CfgDataIndex.LogicMappingParameterCfgData, downloadDataSets))
                    {
                        mVsProgressBar.ProgressBarAbort();
                        mHostWizardDialogWindow.Close();
                        return mPublishingSuccessful;
                    }

                    AddViewsToWizard(false, true, true);
                    break;
                case AccessRights.Logic | AccessRights.Mapping | AccessRights.Parameter | AccessRights.GroupCustomizing:
                    // Reuses the successful variable declared in the earlier full-download case.
                    successful = SetCustomizeSettings();
                    if (!successful)
                    {
                        return false;
                    }

                    // Add the customize page to the dictionary
                    mHostWizardViewModel.Dictionary.Add(mCustomizeGroupsViewModel, Tuple.Create((UserControl)mCustomizeGroupsView, (MoveNextAction)(() =>
                    {
                        return DelegateDownload(CfgDataIndex.LogicMappingParameterCfgData, downloadDataSets);
                    }), (MoveBackAction)null));
                    AddViewsToWizard(true, true, true);
                    break;
                #endregion
                default:
                    // Unlisted combinations return false, so no download is started and no logout
                    // is published.
                    return false;
            }

            // Reset before the logout, after the download path and the wizard views have been set
            // up.
            mHostWizardViewModel.mModifyLastPageText = false;
            var result = Publisher.PublishLogoutDataSet();
            // Only a positive logout result is treated as an error: the progress bar is aborted,
            // the error text is added to the project's error list and the dialog is closed.
            if (result > 0)
            { // login failed: Send error message
                this.mVsProgressBar.ProgressBarAbort();
                this.mSafetyProjectNode.ErrorListHandler.AddErrorMessage(ErrorListEntryClass.GetErrorText(result), this.mSafetyProjectNode.ProjectFile, this.mSafetyProjectNode.ProjectFile,
                    0, 0, "error", "downloadProcessFailed");
                this.mHostWizardDialogWindow.Close();
                return false;
            }
            // Reached only after a matched case and a logout that returned zero or less; the flag
            // is set to true and returned.
            return mPublishingSuccessful = true;
        }

     }
}
