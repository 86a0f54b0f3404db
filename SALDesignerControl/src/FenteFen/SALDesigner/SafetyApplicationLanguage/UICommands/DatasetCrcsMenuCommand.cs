/*
 * Adds a command to a selected safety project that lists the dataset CRCs of its configuration in
 * a modal dialog. QueryStatus shows and enables it only when the active target system is an
 * HSafetyPLC whose config supports user access rights. Invoke runs a complete-logic verification
 * of the active EL6910 config, loads the project's dataset CRCs into the final project
 * verification view and hides that view's checkbox. When the verification does not return Valid,
 * every calculated CRC in the list shows dashes instead of its value. The view is then hosted in
 * the CRC dialog, centred on its owner.
 */
using System;
using System.Windows.Forms;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DisplayDataSetCrcsDialog;
using System.Windows;
using Microsoft.Internal.VisualStudio.PlatformUI;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.FinalProjectVerification;
using System.Collections.ObjectModel;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
using TcDependingSafetyProject = Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using TargetSystemHandling = Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.UICommands
{
    internal class DatasetCrcsMenuCommand : TcSelectionDependingOleMenuCommand
    {
        public DatasetCrcsMenuCommand(SafetyApplicationLanguagePackage package)
            : base(package, Constants.DatasetCrcsCmdId)
        {
        }

        /// <summary>
        /// Shown only for an HSafetyPLC target that supports user access rights.
        /// </summary>
        protected override void QueryStatus()
        {
            // Both flags start false, so any check below that fails leaves the command hidden and
            // disabled, for example for a project whose target type is not HSafetyPLC.
            Enabled = false;
            Visible = false;
            TcDependingSafetyProject.SafetyProjectNode selected = GetSelectedSafetyProject(true);

            if (selected != null)
            {
                TargetSystemHandling.TargetSystemConfig activeTargetSystemConfig = selected.TargetSystemHandler.ActiveTargetSystemConfig;
                if (activeTargetSystemConfig.TargetSystemType == TargetSystemHandling.TargetSystemTypeEnum.HSafetyPLC)
                {
                    TargetSystemHandling.TargetSystemConfigHSafetyPLC targetSystemConfigHSafetyPLC = (TargetSystemHandling.TargetSystemConfigHSafetyPLC)activeTargetSystemConfig;

                    if (targetSystemConfigHSafetyPLC.IsSupportedUserAccessRight)
                    {
                        Enabled = selected != null;
                        Visible = true;
                    }
                }
            }
        }

        protected override void QueryText()
        {
            Text = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Command_Text_DatasetsCrcs;
        }

        protected override void Invoke(EventArgs e)
        {
            // Locate the selected item - it must be the SafetyProject node.
            TcDependingSafetyProject.SafetyProjectNode selected = GetSelectedSafetyProject(true);
            if (selected == null)
            {
                System.Windows.Forms.MessageBox.Show(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Error_NoSafetyProjectSelected_Message);
                return;
            }

            // The as-cast gives null for any config that is not a TargetSystemConfigEL6910, and
            // the command then returns with neither a message nor a dialog.
            TargetSystemConfigEL6910 targetSystemConfigEL6910 = selected.TargetSystemHandler.ActiveTargetSystemConfig as TargetSystemConfigEL6910;

            if (targetSystemConfigEL6910 == null)
            {
                return;
            }

            bool isSlvInCfg = false;

            // A verification that does not pass completely sets the flag, which replaces every
            // calculated CRC with dashes.
            VerificationResult verifyProjectWithoutSuccess = targetSystemConfigEL6910.VerifyProjectWithoutProgressBar(TargetSystemHandling.VerificationLevel.CompleteLogic);

            // Any result other than Valid sets the flag, not only an outright failure.
            if (verifyProjectWithoutSuccess != VerificationResult.Valid)
            {
                isSlvInCfg = true;
            }

            FinalProjectVerificationView finalProjectVerificationView = new FinalProjectVerificationView();
            FinalProjectVerificationViewModel viewModel = finalProjectVerificationView.ViewModel;

            // The final verification view is reused without its checkbox to list the dataset CRCs
            // only.
            viewModel.DisplayName = "Configuration Datasets CRCs";

            viewModel.IsVisibleCheckBox = Visibility.Hidden;

            ObservableCollection<DownloadInfo> itemsObs = new ObservableCollection<DownloadInfo>(targetSystemConfigEL6910.GetProjectDataSetCrcs());

            viewModel.CfgDownloadCollection = itemsObs;

            // The dashes are written after the collection is assigned to the view model, into the
            // items that collection holds.
            if (isSlvInCfg)
            {
                foreach (DownloadInfo downloadInfo in itemsObs)
                {
                    downloadInfo.CalculatedCRC = "0x----";
                }
            }

            // The nested initializer sets UserControl on the dialog's existing ViewModel rather
            // than assigning a new view model.
            DisplayDataCrcsDialogView displayDataCrcsDialogView = new DisplayDataCrcsDialogView()
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ViewModel =
                {
                    UserControl = finalProjectVerificationView
                }
            };

            WindowHelper.ShowModal(displayDataCrcsDialogView);
        }
    }
}
