using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Controls;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.SafetyPlcActivationProcess;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigTSafetyPLC : TargetSystemConfig
    {
        #region Verify
        public override VerificationResult Verify(VerificationLevel verLevel, bool removeErrMsgs = true)
        {
            return Verify(verLevel, removeErrMsgs, mVsProgressBar);
        }

        /// <summary>
        /// Runs the checks of the verifier in a fixed order and combines them with bitwise AND.
        /// Without a progress bar nothing is shown on the status bar.
        /// </summary>
        private VerificationResult Verify(VerificationLevel verLevel, bool removeErrMsgs, VisualStudioProgressBar vsProgressBar)
        {
            VerificationResult result = VerificationResult.Valid;

            if (removeErrMsgs)
            {
                RemoveDisplayedErrors();
            }

            if (vsProgressBar != null)
            {
                vsProgressBar.ProgressBarInit("Verification Process", 6);
                vsProgressBar.ProgressBarIncreaseValue();
            }

            result &= Verifier.VerifyTargetSystem(verLevel);
            StepProgressBar(vsProgressBar);
            result &= Verifier.VerifyTaskId(TaskId);
            StepProgressBar(vsProgressBar);
            result &= Verifier.VerifyProcessImage(verLevel);
            StepProgressBar(vsProgressBar);
            result &= Verifier.VerifyGroupConfiguration();
            StepProgressBar(vsProgressBar);
            result &= Verifier.VerifySdsConfiguration(verLevel);
            StepProgressBar(vsProgressBar);

            if (vsProgressBar != null)
            {
                if (result.HasFlag(VerificationResult.CurrentValid))
                {
                    vsProgressBar.ProgressBarFinish();
                }
                else
                {
                    vsProgressBar.ProgressBarAbort();
                }
            }
            return result;
        }

        private static void StepProgressBar(VisualStudioProgressBar vsProgressBar)
        {
            if (vsProgressBar != null)
            {
                vsProgressBar.ProgressBarIncreaseValue();
            }
        }
        #endregion Verify

        #region CRCs
        /// <summary>
        /// Verifies without messages; a valid project gets the CRC of its process image bytes
        /// (main module, groups, user applications, connections), an invalid one CRC_UNAVAILABLE.
        /// </summary>
        public override void CalculateOfflineProjectCrc()
        {
            if (!mSafetyProjectNode.TargetSystemHandler.ActivateUpdate)
                return;

            bool suppressMessages = mSafetyProjectNode.ErrorListHandler.SuppressMessages;
            mSafetyProjectNode.ErrorListHandler.SuppressMessages = true;
            VerificationResult vr = Verify(VerificationLevel.CompleteLogic, true, null);
            mSafetyProjectNode.ErrorListHandler.SuppressMessages = suppressMessages;

            if (vr == VerificationResult.Invalid)
            {
                mIntOfflineProjectCRC = CRC_UNAVAILABLE;
                return;
            }

            ProcessImageTSafetyPLC processImage = (ProcessImageTSafetyPLC)TargetSystemProcessImage;
            mIntOfflineProjectCRC = (int)new Crc32Q(0u).ComputeChecksum(processImage.GetBytesForProjectCRCCalculation().ToArray());
        }

        /// <summary>
        /// The CRCs of the coded process image bytes of channel 1 and channel 2, computed as the
        /// offline project CRC is.
        /// </summary>
        private Tuple<uint, uint> CalculateOfflineProjectCrcCoded()
        {
            ProcessImageTSafetyPLC processImage = (ProcessImageTSafetyPLC)TargetSystemProcessImage;
            return Tuple.Create(new Crc32Q(0u).ComputeChecksum(processImage.GetBytesForProjectCRCCalculationCoded_CC1().ToArray()),
                                new Crc32Q(0u).ComputeChecksum(processImage.GetBytesForProjectCRCCalculationCoded_CC2().ToArray()));
        }

        /// <summary>
        /// ProjectCrc takes the CRC the controller reports, or -1 when it cannot be read.
        /// </summary>
        internal override void UpdateProjectCRC()
        {
            UpdateOnlineProjectCRC();
            ProjectCrc = (OnlineProjectCRC == CRC_UNAVAILABLE) ? -1 : OnlineProjectCRC;
        }

        internal override void UpdateProjectValues()
        {
            CalculateOfflineProjectCrc();
            UpdateProjectCRC();
        }
        #endregion CRCs

        #region Project LUTS header files
        /// <summary>
        /// Publishes the header file ProjectLUTS.h with the project LUT definitions into each build
        /// group, as PublishHeaderFilesProjectDTS does for the data types.
        /// </summary>
        /// <returns>true if publishing was successful and allowed</returns>
        public bool PublishHeaderFilesProjectLUTS(int projectCRC)
        {
            if (!mSafetyProjectNode.TargetSystemHandler.ActivateUpdate)
            {
                return false;
            }

            SafetyC safetyC = mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage as SafetyC;
            if (safetyC == null)
            {
                throw new NotImplementedException();
            }

            try
            {
                foreach (BuildGroupInfoCollection bgInfo in safetyC.BuildGroupInfoCollection)
                {
                    string headerFilePath = Path.Combine(bgInfo.FolderNode.Url, "Header Files", "ProjectLUTS.h");
                    var projectLUTSHeaderFileNode = bgInfo.FolderNode.FindChild(headerFilePath) as SafetyFileNode;
                    if (projectLUTSHeaderFileNode == null)
                    {
                        if (!File.Exists(headerFilePath))
                        {
                            File.Create(headerFilePath).Close();
                        }
                        mSafetyProjectNode.AddHeaderFileToHierarchy(bgInfo, headerFilePath);
                        projectLUTSHeaderFileNode = bgInfo.FolderNode.FindChild(headerFilePath) as SafetyFileNode;
                    }

                    if (mSafetyProjectNode.CanEditFile(projectLUTSHeaderFileNode.Url))
                    {
                        using (StreamWriter streamWriter = new StreamWriter(projectLUTSHeaderFileNode.GetMkDocument(), false))
                        {
                            BuildProjectLUTSHeaderFileUncoded(bgInfo, streamWriter);
                        }
                    }

                    SafetyPLCIncludedHeaderFileInfo projectLUTSEntry = new SafetyPLCIncludedHeaderFileInfo();
                    projectLUTSEntry.FolderNode = bgInfo.FolderNode;
                    projectLUTSEntry.FileInfo = new FileInfo(headerFilePath);
                    projectLUTSEntry.IncludePath = "ProjectLUTS.h";
                    projectLUTSEntry.CRC = new Crc32().ComputeChecksum(File.ReadAllBytes(headerFilePath));

                    if (!safetyC.CurrentIncludedHeaderFileInfo.ContainsKey(bgInfo.FolderNode))
                    {
                        safetyC.CurrentIncludedHeaderFileInfo.Add(bgInfo.FolderNode, new List<SafetyPLCIncludedHeaderFileInfo>());
                    }
                    safetyC.CurrentIncludedHeaderFileInfo[bgInfo.FolderNode].Add(projectLUTSEntry);
                }
                return true;
            }
            catch (Exception e)
            {
                Trace.WriteLine("Error generating Project LUTS Header File:" + e.Message);
            }
            return false;
        }
        #endregion Project LUTS header files

        #region PublishProject
        /// <summary>
        /// After a valid verification the activation page shows the project CRC read from the
        /// controller; the user confirms it and DelegateActivateProject activates the project.
        /// </summary>
        public override bool PublishProject()
        {
            if (!Verify(VerificationLevel.Complete, true).HasFlag(VerificationResult.CurrentValid))
            {
                return false;
            }

            ReadOnlineProjectCrc();

            mSafetyPlcActivationView = new SafetyPlcActivation();
            mSafetyPlcActivationViewModel = mSafetyPlcActivationView.ViewModel;
            mSafetyPlcActivationViewModel.ProjectCRCOnline = (uint)OnlineProjectCRC;

            // The wizard keeps Finish as last button even when the activation was refused, so the
            // result of the activation itself is returned.
            bool activated = false;
            var pages = new Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>>();
            pages.Add(mSafetyPlcActivationViewModel, Tuple.Create((UserControl)mSafetyPlcActivationView, (MoveNextAction)(() => activated = DelegateActivateProject()), (MoveBackAction)null));
            mHostWizardViewModel = new HostWizardViewModel(pages);

            mHostWizardDialogWindow = new HostWizardDialogView(600, 400);
            mHostWizardDialogWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            mHostWizardDialogWindow.ViewModel.WizardTitle = string.Format("{0} ({1})", Resources.TargetSystem_Download_DownloadProjectData, TargetSystemObjectName);
            mHostWizardDialogWindow.ViewModel.SetUserControl = new HostWizardView(mHostWizardViewModel);

            // DelegateActivateProject steps the bar twice and finishes it.
            mVsProgressBar.ProgressBarInit(Resources.TargetSystem_Download_DownloadProjectData, 3);
            Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(mHostWizardDialogWindow);

            if (!activated)
            {
                mVsProgressBar.ProgressBarClear(string.Empty);
            }
            return activated;
        }
        #endregion PublishProject

        #region Online
        /// <summary>
        /// The software PLC's viewer holds no online data connection (its state texts are not
        /// implemented), so the online view stays off.
        /// </summary>
        public override void StartOnlineView(Action<bool> setInOnlineViewAction)
        {
            setInOnlineViewAction(false);
        }

        public override void StopOnlineView()
        {
        }

        /// <summary>
        /// The software PLC has no debugger (Debugger is null), so the debugger view stays off.
        /// </summary>
        public override void StartDebugger(Action<bool> setInDebuggingAction)
        {
            setInDebuggingAction(false);
        }

        public override void StopDebugger()
        {
        }
        #endregion Online

        #region DeleteProject
        /// <summary>
        /// Clears the displayed errors and reads the project CRC from the controller.
        /// </summary>
        public override void DeleteProject()
        {
            RemoveDisplayedErrors();

            StopOnlineView();

            ReadOnlineProjectCrc();
        }

        /// <summary>
        /// Reads the project CRC from the controller afresh; an unreachable controller is reported
        /// by an exception naming the project file.
        /// </summary>
        private void ReadOnlineProjectCrc()
        {
            OnlineProjectCRC = CRC_UNAVAILABLE;
            UpdateProjectCRC();
            if (OnlineProjectCRC == CRC_UNAVAILABLE)
            {
                throw new InvalidOperationException(String.Format(Resources.ProjectConfigVerification_TargetSystemNotReachable,
                    Path.GetFileNameWithoutExtension(mSafetyProjectNode.ProjectFile)));
            }
        }
        #endregion DeleteProject

        /// <summary>
        /// The software PLC writes no bin file (CanSaveBinFile is false).
        /// </summary>
        public override bool SaveBinFile(string fileName)
        {
            return CanSaveBinFile;
        }

        /// <summary>
        /// No file changes are made here. The result only reports whether the target system can be
        /// customized.
        /// </summary>
        public override bool CustomizeSafetyProject()
        {
            return IsTargetSystemCustomizable;
        }

        /// <summary>
        /// Releases the multi-setting alias lists and the data of the last build.
        /// </summary>
        public override void Dispose()
        {
            if (this.SafetyAliasDevices_MultiSetting != null)
            {
                this.SafetyAliasDevices_MultiSetting.Clear();
                this.SafetyAliasDevices_MultiSetting = null;
            }

            if (this.LocalSafetyAliasDevices_MultiSetting != null)
            {
                this.LocalSafetyAliasDevices_MultiSetting.Clear();
                this.LocalSafetyAliasDevices_MultiSetting = null;
            }

            mLastSafetyProjectBuildProcessExchangeData = null;
        }
    }
}
