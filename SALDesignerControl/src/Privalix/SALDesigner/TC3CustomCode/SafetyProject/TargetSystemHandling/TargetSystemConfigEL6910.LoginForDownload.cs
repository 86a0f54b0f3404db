/*
 * Lets a user adjust TwinSAFE group customization after a multi-download, saves the customized
 * group values to project XML, and runs the login step of the download wizard.
 * CustomizeProjectAfterMultiDownload first checks the CRCs, then reads the group data set from the
 * device and builds a modal wizard whose pages depend on whether the customization can be changed.
 * DelegateLoginUser takes the credentials from the login page, publishes the login data set and
 * reads the user's access rights. It then turns those rights into download combinations via
 * GetPossibleDownloadAccessRightCombinations and fills the access-rights page with one entry per
 * combination, each marked by whether its online and offline CRCs match. The login methods share
 * the wizard view model, the progress bar and mPublishingSuccessful, and
 * DelegateLoginUserWithLogout runs the login step before publishing a logout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.FinalProjectVerification;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using Microsoft.Internal.VisualStudio.PlatformUI;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Support for TwinSAFE L logic devices.
    /// </summary>
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        /// <summary>
        /// Returns false when the CRC check fails or the device gives a null or empty group set.
        /// Otherwise it shows the wizard modally and returns true. An exception is written to the
        /// error list, and the method still ends by returning true.
        /// </summary>
        internal override bool CustomizeProjectAfterMultiDownload()
        {
            // Nothing is built or shown unless the online and offline CRCs pass this check.
            if (!CheckOnlineOfflineCrc())
                return false;

            try
            {
                // A new view and view model are created on each call and stored in fields,
                // replacing those from any earlier call.
                mCustomizeGroupsView = new CustomizeGroupsView();
                mCustomizeGroupsViewModel = mCustomizeGroupsView.ViewModel;
                mCustomizeGroupsViewModel.DisplayName = Resources.TargetSystem_CustomizeTwinSAFEGroups;

                mCustomizeGroupsInfoView = new TextPageView(Brushes.Black, FontWeights.Normal, 12, new CustomizeGroupsInfoViewModel());
                mCustomizeGroupsInfoViewModel = mCustomizeGroupsInfoView.ViewModel as CustomizeGroupsInfoViewModel;

                mFinalProjectVerificationPageView = new FinalProjectVerificationView();
                mFinalProjectVerificationPageViewModel = mFinalProjectVerificationPageView.ViewModel;
                mFinalProjectVerificationPageViewModel.DisplayName = Resources.Control_FinalVerification_Title;
                mFinalProjectVerificationPageViewModel.IsVisibleCheckBox = Visibility.Collapsed;
                // On this page the checkbox is hidden and download results and the manual check
                // are ignored.
                mFinalProjectVerificationPageViewModel.IgnoreDownloadResultsAndManualCheck = true;

                // The communicator is cast to the EL6910 type; if it is another type, the
                // InvalidCastException is caught below and logged.
                mCustomzeGroupsOnlineCollection = ((AdsCommunicatorEL6910) AdsCommunicator).GetDeactivateGroupsDataSet();

                // A null set ends the method with false and no message, unlike the empty case
                // below.
                if (mCustomzeGroupsOnlineCollection == null)
                    return false;

                // An empty set means there is nothing to customize, so the user is told and the
                // method returns false.
                if (mCustomzeGroupsOnlineCollection.Count == 0)
                {
                    MessageBox.Show(Resources.TargetSystem_Customization_SafetyProjectNotConfiguredCustomization,
                                    Resources.GeneralStrings_CustomizeProject, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }

                // GetIsCustomizationChangeable fills these two values; canChange then selects the
                // pages, and both go to the groups page so it can show the reason.
                bool canChange;
                string canChageReason;

                ((AdsCommunicatorEL6910) AdsCommunicator).GetIsCustomizationChangeable(mCustomzeGroupsOnlineCollection, out canChange, out canChageReason);
                mCustomizeGroupsViewModel.CustomizeGroupsCollection = mCustomzeGroupsOnlineCollection;
                mCustomizeGroupsViewModel.CanChange = canChange;
                mCustomizeGroupsViewModel.CanChangeReason = canChageReason;

                // Each page is keyed by its view model, and the value holds the view, the Next
                // action and the Back action; every page here gets a null Back action.
                Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>> pageViews =
                    new Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>>();

                // A changeable customization gets three pages, added as groups, final
                // verification, then info, each with its own Next action.
                if (canChange)
                {
                    pageViews.Add(mCustomizeGroupsViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mCustomizeGroupsView,
                                                                          (MoveNextAction) (() => DelegateCustomizeProject(null)),
                                                                          null));
                    pageViews.Add(mFinalProjectVerificationPageViewModel,
                                  Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mFinalProjectVerificationPageView,
                                               (MoveNextAction) (() => DelegateCustomizeFinalVerification(null)), null));
                    pageViews.Add(mCustomizeGroupsInfoViewModel,
                                  Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mCustomizeGroupsInfoView,
                                               (MoveNextAction) (() => DelegateCustomizeGroupInfo(null)), null));
                }
                else
                {
                    // Otherwise only the groups page is added, and its Next action is the
                    // not-possible handler.
                    pageViews.Add(mCustomizeGroupsViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mCustomizeGroupsView,
                                                                          (MoveNextAction)
                                                                          (() => DelegateCustomizeProjectNotPossible(null)),
                                                                          null));
                }

                mHostWizardViewModel = new HostWizardViewModel(pageViews);
                var hostWizardView = new HostWizardView(mHostWizardViewModel);

                // The minimum size matches the initial 600 by 400, so the window can grow with the
                // grip but not shrink below its starting size.
                mHostWizardDialogWindow = new HostWizardDialogView(600, 400);

                mHostWizardDialogWindow.MinWidth = 600;
                mHostWizardDialogWindow.MinHeight = 400;
                mHostWizardDialogWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // The title is the customize-project resource text followed by the target object
                // name in parentheses.
                mHostWizardDialogWindow.ViewModel.WizardTitle = Resources.GeneralStrings_CustomizeProject + " (" + TargetSystemObjectName + ")";
                mHostWizardDialogWindow.ViewModel.SetUserControl = hostWizardView;
                mHostWizardDialogWindow.ResizeMode = ResizeMode.CanResizeWithGrip;

                // This blocks until the dialog closes, and true is returned whatever the user did
                // in the wizard.
                WindowHelper.ShowModal(mHostWizardDialogWindow);
                return true;
            }
            catch (Exception ex)
            {
                // The exception message goes to the error list against the project file, with line
                // and column 0.
                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(ex.Message, mSafetyProjectNode.ProjectFile,
                                                                    mSafetyProjectNode.ProjectFile, 0, 0, "error",
                                                                    "customError");
            }
            return true;
        }

        #region Xml

        /// <summary>
        /// Writes the base content first, then adds a Customizing element holding only groups whose
        /// value is neither 0 nor 16. For example, {A:0, B:16, C:3} writes one Group with Id A's
        /// Guid... rather, with C's Guid and Value 3. An exception returns false, but whatever was
        /// already written stays in the writer.
        /// </summary>
        protected override bool WriteXmlStart(XmlWriter xmlWriter)
        {
            bool result = base.WriteXmlStart(xmlWriter);
            try
            {
                // This test skips the Customizing element entirely when no group has a value to
                // store, so no empty element is written.
                if (CustomizedGroups.Any(k => k.Value != 0 && 16 != k.Value))
                {
                    xmlWriter.WriteStartElement("Customizing");
                    foreach (KeyValuePair<Guid, int> keyValuePair in CustomizedGroups)
                    {
                        // The loop repeats the same filter, so values 0 and 16 are left out here
                        // as well.
                        if (keyValuePair.Value != 0 && 16 != keyValuePair.Value)
                        {
                            xmlWriter.WriteStartElement("Group");
                            xmlWriter.WriteAttributeString("Id", keyValuePair.Key.ToString());
                            xmlWriter.WriteAttributeString("Value", keyValuePair.Value.ToString());
                            xmlWriter.WriteEndElement();
                        }
                    }
                    xmlWriter.WriteEndElement();
                }
            }
            catch
            {
                return false;
            }
            return result;
        }

        #endregion
        
        #region Utilities

        /// <summary>
        /// On Next or Finish, stores the credentials from the login page and publishes the login
        /// data set. It then reads the user's rights and fills the access-rights page. Cancel
        /// clears the progress bar and returns true without publishing. For any other button,
        /// credentials stored by an earlier call are reused. Each failure sets a status message,
        /// steps the progress bar back and returns false.
        /// </summary>
        internal bool DelegateLoginUser()
        {
            mHostWizardViewModel.StatusMessage = string.Empty;
            mPublishingSuccessful = false;
            if (mHostWizardViewModel.LastButtonActivation == HostWizardViewModel.ButtonText.Next ||
                mHostWizardViewModel.LastButtonActivation == HostWizardViewModel.ButtonText.Finish)
            {
                // If there is no login page view model, the stored credentials stay as they were.
                if (mLoginPageViewModel != null)
                {
                    mLoginUserName = mLoginPageViewModel.UserNameTextbox;
                    mLoginSerial = mLoginPageViewModel.SerialNumberTextbox;
                    mLoginPass = mLoginPageViewModel.Password;
                }
            }
            else if (mHostWizardViewModel.LastButtonActivation == HostWizardViewModel.ButtonText.Cancel)
            {
                mVsProgressBar.ProgressBarClear(string.Empty);
                return true;
            }

            // This step is undone on each failure path below, so the bar only moves forward on
            // success.
            mVsProgressBar.ProgressBarIncreaseValue();

            // Any non-zero result from publishing the login data set counts as a failed login.
            if (Publisher.PublishLoginDataSet() != 0)
            {
                mHostWizardViewModel.StatusMessage = Resources.GeneralStrings_LoginFailed;
                mVsProgressBar.ProgressBarDecreaseValue();
                return false;
            }

            AccessRights userRights = AccessRights.None;
            // Rights are looked up for the stored user name; a false return means the lookup
            // failed, which is reported separately from having no download rights.
            if (((AdsCommunicatorEL6910) AdsCommunicator).GetUserAccessRights(mLoginUserName, out userRights))
            {
                var downloadPossibilities = GetPossibleDownloadAccessRightCombinations(userRights).ToList();
                // An empty list means the user holds none of the download combinations, so the
                // login is rejected.
                if (downloadPossibilities != null && downloadPossibilities.Any())
                {
                    // Without an access-rights page view model, the list is not built but the
                    // login still succeeds.
                    if (mAccessRightsPageViewModel != null)
                    {    
                        List<ComboBoxItemWithImage> items = new List<ComboBoxItemWithImage>();

                        // Each Display call fills a DownloadInfo for one kind of data set, and its
                        // DownloadResult is used as that kind's "CRCs equal" flag in the item
                        // images below.
                        DownloadInfo downloadInfoSafeLogicRaw = new DownloadInfo(); 
                        DisplaySafeLogicDataSetsCRCs(ref downloadInfoSafeLogicRaw, true);
                        bool logicDownloadPossible = downloadInfoSafeLogicRaw.DownloadResult;

                        DownloadInfo downloadInfoMappingRaw = new DownloadInfo(); 
                        DisplayMappingDataSetsCRCs(ref downloadInfoMappingRaw, true);
                        bool mappingDownloadPossible = downloadInfoMappingRaw.DownloadResult;

                        DownloadInfo downloadInfoParameterRaw = new DownloadInfo(); 
                        DisplayParameterDataSetsCRCs(ref downloadInfoParameterRaw, true);
                        bool parameterDownloadPossible = downloadInfoParameterRaw.DownloadResult;

                        DownloadInfo downloadInfoInfoRaw = new DownloadInfo(); 
                        DisplayInfoDataSetsCRCs(ref downloadInfoInfoRaw, true);
                        bool infoDownloadPossible = downloadInfoInfoRaw.DownloadResult;

                        // The two images are created once and shared by every item; freezing makes
                        // them read-only, and the CanFreeze checks avoid the exception Freeze
                        // throws on a freezable that cannot be frozen.
                        ImageSource imageFalse = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images.ImageConverter.GetImageSourceFromDrawingBitmap(Images.ProjectCrcState_False);
                        ImageSource imageOk = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images.ImageConverter.GetImageSourceFromDrawingBitmap(Images.ProjectCrcState_Ok);

                        if (imageFalse.CanFreeze)
                            imageFalse.Freeze();
                        if(imageOk.CanFreeze)
                            imageOk.Freeze();

                        // An item's status is the AND of the flags of every data set in its
                        // combination. For example, Mapping | Parameter with mapping true and
                        // parameter false gets the false image.
                        foreach (AccessRights downloadpossib in downloadPossibilities)
                        {
                            ComboBoxItemWithImage cItem = new ComboBoxItemWithImage();
                            cItem.Name = ConvertToDownloadAndDeletionDataSetName(downloadpossib);
                            cItem.AccessRight = downloadpossib;

                            switch (downloadpossib)
                            {
                                case AccessRights.Logic:
                                    SetParametersForComboBoxItemWithImage(ref cItem, logicDownloadPossible, imageFalse, imageOk);
                                    break;
                                case AccessRights.Mapping:
                                    // Mapping combinations without Logic are skipped while mapping
                                    // data is hidden; combinations that include Logic are listed
                                    // regardless, matching the filter in
                                    // GetPossibleDownloadAccessRightCombinations.
                                    if(CanShowMappingData == false)
                                        continue;
                                    SetParametersForComboBoxItemWithImage(ref cItem, mappingDownloadPossible, imageFalse, imageOk);
                                    break;
                                case (AccessRights.Mapping | AccessRights.Info):
                                    if(CanShowMappingData == false)
                                        continue;
                                    SetParametersForComboBoxItemWithImage(ref cItem, mappingDownloadPossible && infoDownloadPossible, imageFalse, imageOk);
                                    break;
                                case AccessRights.Parameter:
                                // The GroupCustomizing variant shares its case with the plain
                                // combination, so that flag never changes the CRC status shown.
                                case (AccessRights.Parameter | AccessRights.GroupCustomizing):
                                    SetParametersForComboBoxItemWithImage(ref cItem, parameterDownloadPossible, imageFalse, imageOk);
                                    break;
                                case (AccessRights.Parameter | AccessRights.Info):
                                case (AccessRights.Parameter | AccessRights.Info | AccessRights.GroupCustomizing):
                                    SetParametersForComboBoxItemWithImage(ref cItem, parameterDownloadPossible && infoDownloadPossible, imageFalse, imageOk);
                                    break;
                                case (AccessRights.Mapping | AccessRights.Parameter):
                                case (AccessRights.Mapping | AccessRights.Parameter | AccessRights.GroupCustomizing):
                                    if(CanShowMappingData == false)
                                        continue;
                                    SetParametersForComboBoxItemWithImage(ref cItem, mappingDownloadPossible && parameterDownloadPossible, imageFalse, imageOk);
                                    break;
                                case (AccessRights.Mapping | AccessRights.Parameter | AccessRights.Info):
                                case (AccessRights.Mapping | AccessRights.Parameter | AccessRights.Info | AccessRights.GroupCustomizing):
                                    if(CanShowMappingData == false)
                                        continue;
                                    SetParametersForComboBoxItemWithImage(ref cItem, mappingDownloadPossible && parameterDownloadPossible && infoDownloadPossible, imageFalse, imageOk);
                                    break;
                                case (AccessRights.Logic | AccessRights.Mapping):
                                    SetParametersForComboBoxItemWithImage(ref cItem, logicDownloadPossible && mappingDownloadPossible, imageFalse, imageOk);
                                    break;
                                case (AccessRights.Logic | AccessRights.Mapping | AccessRights.Parameter | AccessRights.Info):
                                case (AccessRights.Logic | AccessRights.Mapping | AccessRights.Parameter | AccessRights.Info | AccessRights.GroupCustomizing):
                                    SetParametersForComboBoxItemWithImage(ref cItem, logicDownloadPossible && mappingDownloadPossible && parameterDownloadPossible && infoDownloadPossible, imageFalse, imageOk);
                                    break;
                                case (AccessRights.Logic | AccessRights.Mapping | AccessRights.Parameter):
                                case (AccessRights.Logic | AccessRights.Mapping | AccessRights.Parameter | AccessRights.GroupCustomizing):
                                    SetParametersForComboBoxItemWithImage(ref cItem, logicDownloadPossible && mappingDownloadPossible && parameterDownloadPossible,
                                                                          imageFalse, imageOk);
                                    break;
                                case AccessRights.Info:
                                    SetParametersForComboBoxItemWithImage(ref cItem, infoDownloadPossible, imageFalse, imageOk);
                                    break;
                                // Any combination not listed above is left out of the item list.
                                default:
                                    continue;
                            }
                            items.Add(cItem);
                        }

                        // The first item, or null when the list is empty, becomes the preselected
                        // entry.
                        mAccessRightsPageViewModel.CfgDataList = items;
                        mAccessRightsPageViewModel.SelectedCfgDataItem = items.FirstOrDefault();
                    }
                }
                else
                {
                    mVsProgressBar.ProgressBarDecreaseValue();
                    mHostWizardViewModel.StatusMessage = Resources.TargetSystem_NoAccessRightsToDownloadProjectData;
                    return false;
                }
            }
            else
            {
                mVsProgressBar.ProgressBarDecreaseValue();
                mHostWizardViewModel.StatusMessage = Resources.TargetSystem_LoginFailedByFetchingUserAccessRights;
                return false;
            }
            
            // A second step on the bar marks a completed login, and mPublishingSuccessful is set
            // only on this path.
            mVsProgressBar.ProgressBarIncreaseValue();

            return mPublishingSuccessful = true;
        }

        /// <summary>
        /// Tries a fixed sequence of candidate combinations and keeps those whose every flag the
        /// user holds, so the result, and the order of the combo box items, follow the call order
        /// below. For example, user rights Logic | Mapping | Info give Info, Mapping | Info,
        /// Mapping, Logic | Mapping, Logic. When mapping data is hidden, the same rights give Info,
        /// Logic | Mapping, Logic.
        /// </summary>
        private IEnumerable<AccessRights> GetPossibleDownloadAccessRightCombinations(AccessRights userAccessRights)
        {
            List<AccessRights> possibleDownloadAccessRights = new List<AccessRights>();
            Action<AccessRights> checkAndAdd = (toCheckAndAdd) =>
                {
                    // A candidate with Mapping but not Logic is dropped while mapping data cannot
                    // be shown.
                    if (toCheckAndAdd.HasFlag(AccessRights.Mapping) && !toCheckAndAdd.HasFlag(AccessRights.Logic) && !CanShowMappingData)
                        return;

                    // Adding GroupCustomizing before the rights check makes a parameter download
                    // carry that right whenever the user holds it.
                    if (toCheckAndAdd.HasFlag(AccessRights.Parameter) && userAccessRights.HasFlag(AccessRights.GroupCustomizing))
                    {
                        //user has the GroupCustomizing right, download with it. Else you could not get this feature back
                        toCheckAndAdd |= AccessRights.GroupCustomizing;
                    }
                    // HasFlag is true only when the user's rights contain every bit of the
                    // candidate, including any GroupCustomizing added above.
                    if (userAccessRights.HasFlag(toCheckAndAdd))
                        possibleDownloadAccessRights.Add(toCheckAndAdd);
                };

            checkAndAdd(AccessRights.Logic | AccessRights.Mapping | AccessRights.Parameter | AccessRights.Info);
            checkAndAdd(AccessRights.Info);
            checkAndAdd(AccessRights.Mapping | AccessRights.Info);
            checkAndAdd(AccessRights.Mapping | AccessRights.Parameter);
            checkAndAdd(AccessRights.Mapping);
            checkAndAdd(AccessRights.Mapping | AccessRights.Parameter | AccessRights.Info);
            checkAndAdd(AccessRights.Parameter | AccessRights.Info);
            checkAndAdd(AccessRights.Parameter);
            checkAndAdd(AccessRights.Logic | AccessRights.Mapping);
            checkAndAdd(AccessRights.Logic);
            checkAndAdd(AccessRights.Logic | AccessRights.Mapping | AccessRights.Parameter);
            return possibleDownloadAccessRights;
        }

        /// <summary>
        /// Runs the login step, then publishes the logout data set. Because DelegateLoginUser
        /// returns true on Cancel, the logout is also published after a cancelled login.
        /// </summary>
        private bool DelegateLoginUserWithLogout()
        {
            if (DelegateLoginUser() == false)
                return false;
            var result = Publisher.PublishLogoutDataSet();
            // Only a positive result counts as failure here. It aborts the progress bar, logs the
            // error text for that result and closes the wizard dialog.
            if (result > 0)
            {
                mVsProgressBar.ProgressBarAbort();
                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(ErrorListEntryClass.GetErrorText(result),
                                                                    mSafetyProjectNode.ProjectFile,
                                                                    mSafetyProjectNode.ProjectFile, 0, 0, "error",
                                                                    "downloadProcessFailed");
                mHostWizardDialogWindow.Close();
                return false;
            }
            // This third step on the bar follows the two made by DelegateLoginUser on success.
            mVsProgressBar.ProgressBarIncreaseValue();
            return mPublishingSuccessful = true;
        }

        /// <summary>
        /// A true flag gives the item the OK image and the "equal" tooltip, and false gives the
        /// other image and the "NOT equal" tooltip. The tooltip texts are fixed English strings
        /// rather than resources.
        /// </summary>
        private void SetParametersForComboBoxItemWithImage(ref ComboBoxItemWithImage cItem, bool param, ImageSource imageFalse, ImageSource imageOk)
        {
            string toolTipTextTrue = "Online and offline CRCs are equal";
            string toolTipTextFalse = "Online and offline CRCs are NOT equal";
            if (param)
            {
                cItem.Image = imageOk;
                cItem.ToolTipText = toolTipTextTrue;
            }
            else
            {
                cItem.Image = imageFalse;
                cItem.ToolTipText = toolTipTextFalse;
            }
        }

        #endregion
    }
}
