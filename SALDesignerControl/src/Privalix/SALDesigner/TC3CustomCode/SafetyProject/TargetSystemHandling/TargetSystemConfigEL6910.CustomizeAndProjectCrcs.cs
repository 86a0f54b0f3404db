/*
 * Runs the customization workflow for an EL6910 target system and supplies EL6910-specific answers
 * used elsewhere in the safety project. CustomizeSafetyProject first checks that the online and
 * offline project CRCs match, unless the debugger is running. It then reads the deactivate-group
 * data sets from the device, or from the debugger, and builds the wizard pages from them. The set
 * of pages depends on whether the debugger runs and whether customization is currently changeable,
 * and the method shows them in a modal host wizard dialog. The same class also orders alias
 * devices, reports which connection types support the communication-error fault entry, formats the
 * four project CRCs for display, and loads customized group values from XML.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Xml;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.FinalProjectVerification;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
    using FenteFen.SALDesigner.SafetyApplicationLanguage;

    /// <summary>
    ///     Representing a TargetSystem is a HSafePLC.
    /// </summary>
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        /// <summary>
        /// Returns false only when the CRC check fails or the group data sets are null or empty.
        /// Any exception thrown while building or showing the wizard is written to the error list
        /// and the method still returns true.
        /// </summary>
        public override bool CustomizeSafetyProject()
        {
            // remove existing error messages
            mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("customError");

            if (base.CustomizeSafetyProject() == false)
            {
                return true;
            }

            // A null Debugger counts as not started.
            var debuggerIsStarted = Debugger?.DebuggerIsStarted ?? false;
            // Because of short-circuit evaluation, the device CRC query in CheckOnlineOfflineCrc
            // runs only when the debugger is not started.
            if (debuggerIsStarted == false && CheckOnlineOfflineCrc() == false)
            {
                return false;
            }

            try
            {
                #region Step1: Initialize login page
                // The login page is built on every path but is added to the wizard only when the
                // debugger is not started.
                InitializeLoginWizardPage(null);
                #endregion

                #region Step2: Initialize view - CustomizeGroupsView
                mCustomizeGroupsView = new CustomizeGroupsView();
                mCustomizeGroupsViewModel = mCustomizeGroupsView.ViewModel;
                mCustomizeGroupsViewModel.DisplayName = Resources.TargetSystem_CustomizeTwinSAFEGroups;
                #endregion

                #region Step3: Initialize view - CustomizeGroupsInfoView
                // The view model is obtained with "as", so it is null if the view exposes a
                // different view model type.
                mCustomizeGroupsInfoView = new TextPageView((Brush)Brushes.Black, System.Windows.FontWeights.Normal, 12.0, new CustomizeGroupsInfoViewModel());
                mCustomizeGroupsInfoViewModel = mCustomizeGroupsInfoView.ViewModel as CustomizeGroupsInfoViewModel;
                #endregion

                #region Step4: Initialize view - FinalProjectVerificationView
                mFinalProjectVerificationPageView = new FinalProjectVerificationView();
                mFinalProjectVerificationPageViewModel = mFinalProjectVerificationPageView.ViewModel;
                mFinalProjectVerificationPageViewModel.DisplayName = Resources.Control_FinalVerification_Title;
                mFinalProjectVerificationPageViewModel.IsVisibleCheckBox = System.Windows.Visibility.Collapsed;
                // On this page the verification checkbox is hidden and download results and the
                // manual check are ignored.
                mFinalProjectVerificationPageViewModel.IgnoreDownloadResultsAndManualCheck = true;
                #endregion

                #region Step5: Read deactivate groups - online
                bool isOnline = false;
                string botReason = null;
                if (debuggerIsStarted == false)
                {
                    // Both calls cast AdsCommunicator to AdsCommunicatorEL6910, and a failed cast
                    // ends up in the catch block. GetIsCustomizationChangeable fills isOnline and
                    // botReason, which later set CanChange, CanChangeReason and the choice of
                    // wizard pages.
                    mCustomzeGroupsOnlineCollection = (((AdsCommunicatorEL6910)this.AdsCommunicator).GetDeactivateGroupsDataSet());
                    ((AdsCommunicatorEL6910)this.AdsCommunicator).GetIsCustomizationChangeable(
                        mCustomzeGroupsOnlineCollection,
                        out isOnline,
                        out botReason);
                }
                else
                {
                    // With the debugger running, customization is treated as changeable and
                    // botReason stays null.
                    mCustomzeGroupsOnlineCollection = (((DebuggerEL6910)Debugger).GetDeactivateGroupDataSet());
                    isOnline = true;
                }
                #endregion

                #region Step 6: Stop process, if data sets cannot be read first time
                // A null collection ends the workflow without any message to the user.
                if (mCustomzeGroupsOnlineCollection == null)
                {
                    return false;
                }

                // An empty collection means the safety project has no customization configured, so
                // the user is told before the method returns false.
                if (mCustomzeGroupsOnlineCollection.Count == 0)
                {
                    // Info for customer
                    System.Windows.MessageBox.Show(
                                   Resources.TargetSystem_Customization_SafetyProjectNotConfiguredCustomization,
                                   Resources.GeneralStrings_CustomizeProject,
                                   System.Windows.MessageBoxButton.OK,
                                   System.Windows.MessageBoxImage.Hand);

                    return false;
                }
                #endregion

                #region Step 7: Fill and finish view for - CustomizeGroupsView
                mCustomizeGroupsViewModel.CustomizeGroupsCollection = mCustomzeGroupsOnlineCollection;
                mCustomizeGroupsViewModel.CanChange = isOnline;
                mCustomizeGroupsViewModel.CanChangeReason = botReason;
                #endregion

                #region Step 8: Process host wizard dialog
                // Each entry maps a page view model to its view and its move-next action, and
                // every move-back action here is null.
                var setUserControl = new Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>>();

                // warning page is needed
                this.InitializeWarningWizardPage(ref setUserControl);

                // if debuggin is not started, add some more views
                if (debuggerIsStarted == false)
                {
                    // DelegateLoginUserForCustomization runs when the user leaves the login page.
                    setUserControl.Add(mLoginPageViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mLoginPageView, DelegateLoginUserForCustomization, null));

                    // When customization is not changeable, only the groups page is added after
                    // login, and its move-next action is DelegateCustomizeProjectNotPossible.
                    if (isOnline)
                    {
                        // The lambdas read mVsProgressBar when the page is left, not when the page
                        // is added.
                        setUserControl.Add(mCustomizeGroupsViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mCustomizeGroupsView, () => DelegateCustomizeProject(mVsProgressBar), null));
                        setUserControl.Add(mFinalProjectVerificationPageViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mFinalProjectVerificationPageView, () => DelegateCustomizeFinalVerification(mVsProgressBar), null));
                        setUserControl.Add(mCustomizeGroupsInfoViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mCustomizeGroupsInfoView, () => DelegateCustomizeGroupInfo(mVsProgressBar), null));
                    }
                    else
                    {
                        // not possible to download and cancel
                        setUserControl.Add(mCustomizeGroupsViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mCustomizeGroupsView, () => DelegateCustomizeProjectNotPossible(mVsProgressBar), null));
                    }
                }
                else
                {
                    // The debugger path has no login page and no final verification page, only the
                    // groups page and the info page.
                    setUserControl.Add(mCustomizeGroupsViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mCustomizeGroupsView, DelegateCustomizeProjectDebugger, null));
                    setUserControl.Add(mCustomizeGroupsInfoViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mCustomizeGroupsInfoView, () => DelegateCustomizeGroupInfo(mVsProgressBar), null));
                }

                this.mHostWizardViewModel = new HostWizardViewModel(setUserControl);
                HostWizardView hostWizardView = new HostWizardView(mHostWizardViewModel);

                // The dialog opens at 600 by 400 and cannot be resized below that size.
                this.mHostWizardDialogWindow = new HostWizardDialogView(600, 400)
                {
                    MinWidth = 600,
                    MinHeight = 400,
                    WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
                };
                this.mHostWizardDialogWindow.ViewModel.WizardTitle = (Resources.GeneralStrings_CustomizeProject + " (" + TargetSystemObjectName + ")");
                this.mHostWizardDialogWindow.ViewModel.SetUserControl = hostWizardView;
                this.mHostWizardDialogWindow.ResizeMode = System.Windows.ResizeMode.CanResizeWithGrip;

                //Init progressbar
                mVsProgressBar.ProgressBarInit(Resources.TargetSystem_Customization_Process, 6);
                // The progress bar is set up with 6 steps and advanced once before the dialog
                // opens, and the page actions receive the same progress bar.
                mVsProgressBar.ProgressBarIncreaseValue();

                //Start dialog
                Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(mHostWizardDialogWindow);

                // The progress bar is cleared only if the dialog closed by a button other than
                // Finish.
                if (mHostWizardViewModel.LastButtonActivation != HostWizardViewModel.ButtonText.Finish && this.mHostWizardDialogWindow.IsClosed == true)
                {
                    mVsProgressBar.ProgressBarClear(string.Empty);
                }
                #endregion
            }
            catch (Exception e)
            {
                // The error is reported against the project file at position 0,0 with the
                // "customError" code, so the next call to this method removes it.
                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(
                    e.Message,
                    mSafetyProjectNode.ProjectFile,
                    mSafetyProjectNode.ProjectFile,
                    0,
                    0,
                    "error",
                    "customError");
            }

            return true;
        }

        /// <summary>
        /// Checks that Offline and Online Project CRC with expected value are identical
        /// </summary>
        private bool CheckOnlineOfflineCrc()
        {
            // Reads the current project CRC from the device over the communicator.
            int actualOnlineCrc = this.AdsCommunicator.GetOnlineProjectCRC();

            // CRC_UNAVAILABLE is taken to mean the device could not be reached. The message names
            // the project file without its extension.
            if (actualOnlineCrc == CRC_UNAVAILABLE)
            {
                System.Windows.MessageBox.Show(string.Format(
                                    Resources.ProjectConfigVerification_TargetSystemNotReachable,
                                    Path.GetFileNameWithoutExtension(mSafetyProjectNode.ProjectFile)),
                                Resources.GeneralStrings_CustomizeProject,
                                System.Windows.MessageBoxButton.OK,
                                System.Windows.MessageBoxImage.Hand);
                return false;
            }

            // The online CRC must equal OfflineProjectCRC, otherwise the customization would apply
            // to a different project than the one open.
            if (actualOnlineCrc != OfflineProjectCRC)
            {
                System.Windows.MessageBox.Show(
                               Resources.TargetSystem_ConfiguredCrcDoesNotMatchOnlineProjectCrc,
                               Resources.GeneralStrings_CustomizeProject,
                               System.Windows.MessageBoxButton.OK,
                               System.Windows.MessageBoxImage.Hand);

                return false;
            }

            return true;
        }

        /// <summary>
        ///     Compares the safety alias devices according their FSoE address.
        /// 
        ///     Sorts the safety alias devices in a way that FSoE (with higher address) used before PROFIsafe.
        ///     Specification sorts in opposite order.
        /// </summary>
        public override int CompareSafetyAliasDeviceNodesAccordingProcessImagePosition(SafetyAliasDevice sad1, SafetyAliasDevice sad2)
        {
            // Under the usual comparison convention a positive result places sad1 after sad2.
            int res = 0;
            if (sad1 is FsoeAliasDevice && sad2 is FsoeAliasDevice)
            {
                // This gives descending connection numbers: with sad1 = 3 and sad2 = 7, res = 4,
                // so the device with 7 comes first.
                res = sad2.ConnectionNo - sad1.ConnectionNo;
            }
            else if (sad1 is FsoeAliasDevice && sad2 is ProfiSafeAliasDevice)
            {
                // keep sorting
                res = 1;
            }
            else if (sad1 is ProfiSafeAliasDevice && sad2 is FsoeAliasDevice)
            {
                // fsoe beats profisafe
                res = -1;
            }
            else
            {
                // Every other pairing, including two PROFIsafe devices, is also ordered by
                // descending connection number.
                res = sad2.ConnectionNo - sad1.ConnectionNo;
            }

            return res;
        }

        /// <summary>
        ///     Returns true, if the fault entry for communication window errors is supported
        /// </summary>
        public override bool ConnectionModuleFaultIsComErrSupported(ConnectionTypeAndModeEnum typeMode)
        {
            // All connection types and modes are supported by default, and only the two PROFIsafe
            // modes below are excluded.
            bool isSupported = true;

            // FSoE referesh supported so no more com err mapping is necessary
            switch (typeMode)
            {
                case ConnectionTypeAndModeEnum.PROFIsafe_master:
                case ConnectionTypeAndModeEnum.PROFIsafe_slave:
                    isSupported = false;
                    break;
            }

            return isSupported;
        }

        /// <summary>
        /// Builds four fields separated by " | ": the online CRC, the expected CRC, the offline CRC
        /// and the pure offline CRC. An unavailable value is shown as "0x----", for example "0x1A2B
        /// | 0x---- | 0x1A2B | 0x0F00".
        /// </summary>
        internal override string ProjectCRCs
        {
            get
            {
                string crcs = String.Empty;

                // Online Project CRC
                if (this.OnlineProjectCRC == TargetSystemConfig.CRC_UNAVAILABLE)
                {
                    crcs = "0x---- | ";
                }
                else
                {
                    // Casting to Int16 keeps only the low 16 bits, and X4 prints them as four hex
                    // digits. For example, 0x12345 becomes "2345", and -1 becomes "FFFF".
                    crcs = "0x" + ((Int16)this.OnlineProjectCRC).ToString("X4") + " | ";
                }

                // expected value
                if (this.ProjectCrc == -1)
                {
                    crcs += "0x---- | ";
                }
                else
                {
                    crcs = crcs + "0x" + ((Int16)this.ProjectCrc).ToString("X4") + " | ";
                }

                // Offline Project CRC
                if (this.RestoreUserAdministration && this.Activated)
                {
                    // CRC must be read online, while user administration is customized
                    if (this.OnlineProjectCRC == TargetSystemConfig.CRC_UNAVAILABLE)
                    {
                        crcs += "0x---- | ";
                    }
                    else if (this.OfflineProjectCRC == TargetSystemConfig.CRC_UNAVAILABLE)
                    {
                        crcs += "0x---- | ";
                    }
                    else
                    {
                        crcs = crcs + "0x" + ((Int16)this.OfflineProjectCRC).ToString("X4") + " | ";
                    }
                }
                else
                {
                    // offline CRC is take as offline project is not affected by user administration
                    if (this.OfflineProjectCRC == TargetSystemConfig.CRC_UNAVAILABLE)
                    {
                        crcs += "0x---- | ";
                    }
                    else
                    {
                        crcs = crcs + "0x" + ((Int16)this.OfflineProjectCRC).ToString("X4") + " | ";
                    }
                }

                // take the unaffected project CRC always from the project file
                if (this.PureOfflineProjectCRC == TargetSystemConfig.CRC_UNAVAILABLE)
                {
                    crcs += "0x----";
                }
                else
                {
                    crcs = crcs + "0x" + ((Int16)this.PureOfflineProjectCRC).ToString("X4");
                }

                return crcs;
            }
        }

        internal override string ProjectCRCsTooltip
        {
            get
            {
                return Resources.Command_Tooltip_ProjectCrcDisplay_EL6910;
            }
        }

        #region Serializing

        protected override void Load_1_5(XmlNode targetConfig)
        {
            // The base fields are loaded first, and the customized group values are then added to
            // the same dictionary.
            base.Load_1_5(targetConfig);

            XmlNode customizing = targetConfig.SelectSingleNode("Customizing");
            if (customizing != null)
            {
                foreach (XmlNode cc in customizing.ChildNodes)
                {
                    // Each child of "Customizing" must carry an Id attribute holding a Guid and a
                    // Value attribute holding an integer. A missing attribute or a bad format
                    // throws here, and a repeated Id overwrites the earlier value.
                    Guid id = Guid.Parse(cc.Attributes["Id"].Value);
                    int value = int.Parse(cc.Attributes["Value"].Value);

                    this.CustomizedGroups[id] = value;
                }
            }

            // make sure all applications are, from now, contained in the dictionary
            foreach (var app in ApplicationLanguage.GetAllModels())
            {
                // Every application model not already present in the file gets the value 0, and
                // values that were read from the file are kept.
                if (this.CustomizedGroups.ContainsKey(app.Id) == false)
                {
                    this.CustomizedGroups[app.Id] = (int)0;
                }
            }
        }

        #endregion
    }
}
