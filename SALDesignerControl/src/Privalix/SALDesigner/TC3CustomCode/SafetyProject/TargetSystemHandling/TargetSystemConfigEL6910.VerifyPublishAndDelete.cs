/*
 * Runs the EL6910 target system's checks, download wizard, delete wizard, slave CRC publishing and
 * binary project file export. Verify chains verifier steps under one batch query context and
 * reports progress on an optional bar. PublishProject and DeleteProject build a dictionary of
 * wizard pages and show it in a modal dialog, keeping the view model and window in shared fields
 * that the cancel check reads afterwards. CreateBinFileContent turns the stored data set buffers
 * into one byte stream, and SaveBinFile writes that stream to disk and shows a message box if this
 * fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base;
using Microsoft.Internal.VisualStudio.PlatformUI;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// EL6910
    /// </summary>
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
		#region Verifier related members

		/// <summary>
		/// The result starts as Valid and each step's result is combined into it with &amp;=, so a
		/// flag cleared by any step stays cleared for the rest of the run.
		/// </summary>
		protected override VerificationResult Verify(VerificationLevel verificationLevel, bool removeErrMsgs = true, VisualStudioProgressBar vsProgressBar = null)
		{
			var verificationResult = VerificationResult.Valid;

			if (removeErrMsgs)
				RemoveDisplayedErrors();

			if (vsProgressBar != null)
			{
				// 11 steps is the increment right after init plus the ten increments below when
				// every branch runs; if a branch is skipped, the bar stops short of full before
				// Finish or Abort.
				var progressBarSteps = 11u;
				vsProgressBar.ProgressBarInit(Resources.TargetSystemConfig_Verify_ProgressBar, progressBarSteps);
				vsProgressBar.ProgressBarIncreaseValue();
			}

			mDeviceOrModuleTwinSAFELogic = null;
			mDeviceOrModuleTwinSAFELogic = DeviceOrModuleTwinSAFELogic;

            // Every verifier call and the error-list transfer run inside this single batch query
            // context, which is disposed when the block ends.
            using (ApplicationLanguage.GetBatchQueryContext())
            {
                verificationResult &= Verifier.VerifyTargetSystem(verificationLevel);
                if (vsProgressBar != null) vsProgressBar.ProgressBarIncreaseValue();

                verificationResult &= ((VerifierHSafetyPLC)Verifier).VerifyProcessImage(verificationLevel);
                if (vsProgressBar != null) vsProgressBar.ProgressBarIncreaseValue();

                // Passed by ref so VerifyTwinSAFEGroups can set it to false; when it does, the
                // function block, SDS and backup/restore checks below are skipped.
                var tmpGitCreation = true;

                verificationResult &= ((VerifierHSafetyPLC)Verifier).VerifyTwinSAFEGroups(ref tmpGitCreation);
                if (vsProgressBar != null) vsProgressBar.ProgressBarIncreaseValue();

                verificationResult &= ((VerifierHSafetyPLC)Verifier).VerifyGlobalVariables();
                if (vsProgressBar != null) vsProgressBar.ProgressBarIncreaseValue();

                if (tmpGitCreation)
                {
                    verificationResult &= ((VerifierHSafetyPLC)Verifier).VerifyFunctionBlocks(verificationLevel);
                    if (vsProgressBar != null) vsProgressBar.ProgressBarIncreaseValue();

                    verificationResult &= ((VerifierHSafetyPLC)Verifier).VerifySdsConfiguration(verificationLevel);
                    if (vsProgressBar != null) vsProgressBar.ProgressBarIncreaseValue();

                    verificationResult &= ((VerifierHSafetyPLC)Verifier).VerifyBackupAndRestore(verificationLevel);
                    if (vsProgressBar != null) vsProgressBar.ProgressBarIncreaseValue();
                }

                // Equality, not HasFlag: data sets and mapping code size are only checked when the
                // combined result is still exactly Valid after all earlier steps.
                if (VerificationResult.Valid == verificationResult)
                {
                    verificationResult &= ((VerifierEL6910)Verifier).VerifyDataSets();
                    if (vsProgressBar != null) vsProgressBar.ProgressBarIncreaseValue();

                    verificationResult &= ((VerifierEL6910)Verifier).VerifyMappingCodeSize();
                    if (vsProgressBar != null) vsProgressBar.ProgressBarIncreaseValue();
                }

                // Update Error List-Objects, iff possible
                if (mSafetyProjectNode != null && mSafetyProjectNode.ErrorListHandler != null
                    && !mSafetyProjectNode.ErrorListHandler.IsDisposed && ApplicationLanguage != null)
                {
                    // Only error-list entries that are IVsTaskItem are handed to the language
                    // models.
                    IEnumerable<IVsTaskItem> tasks = mSafetyProjectNode.ErrorListHandler.OfType<IVsTaskItem>();
                    ApplicationLanguage.TasksToModels(tasks);
                }

                if (vsProgressBar != null) vsProgressBar.ProgressBarIncreaseValue();
            }

            if (vsProgressBar != null)
			{
				// Finish when the CurrentValid flag survived all steps, Abort otherwise.
				if (verificationResult.HasFlag(VerificationResult.CurrentValid))
					vsProgressBar.ProgressBarFinish();
				else
					vsProgressBar.ProgressBarAbort();
			}

			((VerifierHSafetyPLC)Verifier).Clear();

			// Verifier state has already been cleared by this point, whatever the result was.
			return verificationResult;
		}

		#endregion

        #region Project publishing

        public override bool PublishProject()
        {
            // Reset before the base call, so an early return below reports failure.
            mPublishingSuccessful = false;

            if (!base.PublishProject())
                return mPublishingSuccessful;

            // Each page view model maps to its view and its Next/Back actions; the wizard is built
            // from this dictionary.
            var hostWizardPageViewModelToWizardPage = new Dictionary<HostWizardPageViewModelBase,
                Tuple<UserControl, MoveNextAction, MoveBackAction>>();

            // general download wizard pages
            InitializeGeneralDownloadWizardPages(ref hostWizardPageViewModelToWizardPage);

            // Despite its name, this is true only when the extra download pages were added, and it
            // is only used to set mModifyLastPageText.
            bool skipLogin = false;

            // if no error / warning is catched, initialize and add login and change access code page
            if (!Verifier.ExitsAnySoftwareVersionDependentError)
            {
                // These pages are added only when the verifier reports no
                // software-version-dependent error.
                InitializeDownloadWizardPages(ref hostWizardPageViewModelToWizardPage);
                skipLogin = true;
            }

            // create wizard with the added pages
            mHostWizardViewModel = new HostWizardViewModel(hostWizardPageViewModelToWizardPage);
            mHostWizardViewModel.mModifyLastPageText = skipLogin;

            HostWizardView wizardView = new HostWizardView(mHostWizardViewModel);

            mHostWizardDialogWindow = new HostWizardDialogView(600, 400);

            mHostWizardDialogWindow.MinWidth = 600;
            mHostWizardDialogWindow.MinHeight = 400;

            mHostWizardDialogWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            mHostWizardDialogWindow.ViewModel.WizardTitle = Resources.TargetSystem_Download_DownloadProjectData + " (" +
                                                            TargetSystemObjectName + ")";
            mHostWizardDialogWindow.ViewModel.SetUserControl = wizardView;

            mHostWizardDialogWindow.ResizeMode = ResizeMode.CanResizeWithGrip;

            // Blocks until the dialog closes; the page actions run while it is open.
            WindowHelper.ShowModal(mHostWizardDialogWindow);

            // if wizard cancelled
            if (mHostWizardViewModel.LastButtonActivation != HostWizardViewModel.ButtonText.Finish &&
                mHostWizardDialogWindow.IsClosed)
                mVsProgressBar.ProgressBarClear(string.Empty);

            // Read after the dialog has closed, so it holds whatever was set during the wizard, or
            // false if nothing set it.
            return mPublishingSuccessful;
        }

        #endregion

        /// <summary>
        /// The checks run in order and the first one that fails decides the result code; any
        /// exception becomes UnexpectedException instead of propagating.
        /// </summary>
        internal StoreSlaveBackupRestoreCrcResults PublishSlaveBackupRestoreCrc(int sdsId, ushort crc)
        {
            try
            {
                var aliasDev = SafetyAliasDevices.FirstOrDefault(x => sdsId == x.SdsId);

                if (aliasDev == null)
                    return StoreSlaveBackupRestoreCrcResults.MissingAliasDevice;

                var aliasFsoe = aliasDev as CustomFsoeAliasDevice;

                if (aliasFsoe == null)
                    return StoreSlaveBackupRestoreCrcResults.InvalidAliasDevice;

                if (ConnectionTypeAndModeEnum.FSoE_master != aliasFsoe.ConnectionTypeAndMode)
                    return StoreSlaveBackupRestoreCrcResults.AliasDeviceNotConfiguredAsMaster;

                // A null list counts as not configured; an entry must match the SdsId and have
                // StoreSlaveProjectCrcInMaster set.
                if (SafetyAliasDeviceBackupRestoreObjectList == null || 
                    !SafetyAliasDeviceBackupRestoreObjectList.Any(obj => sdsId == obj.SdsId && obj.StoreSlaveProjectCrcInMaster))
                {
                    return StoreSlaveBackupRestoreCrcResults.MasterNotConfiguredForStoringSlaveCrc;
                }

                // The publisher takes a one-based slave index, so the alias device at list
                // position 0 is sent as 1.
                var slaveIndex = (uint)(SafetyAliasDevices.IndexOf(aliasFsoe) + 1);

                var ret = mPublisherEL6910.PublishSlaveBackupRestoreCrc(slaveIndex, crc);

                // The publisher's bool is mapped to the succeeded or failed result code.
                return ret ? StoreSlaveBackupRestoreCrcResults.PublishingCrcToMasterSucceeded : StoreSlaveBackupRestoreCrcResults.PublishingCrcToMasterFailed;
            }
            catch (Exception)
            {
                return StoreSlaveBackupRestoreCrcResults.UnexpectedException;
            }
        }

        #region Project deleting

		public override void DeleteProject()
		{
			// The base method performs the first progress step, so the bar is re-initialised here
			// and advanced once right away.
			base.DeleteProject();

			// setup progress bar (1st step done by base method)
			var progressBarSteps = 5u;
			mVsProgressBar.ProgressBarInit(Resources.TargetSystem_DeleteProject_ProgressBar, progressBarSteps);
			mVsProgressBar.ProgressBarIncreaseValue();

			// The login page must exist before it is added to the dictionary below.
			InitializeLoginWizardPage(null);

            mAccessRightsPageView = new AccessRightsPageView { ViewModel = { ComboBoxLabel = Resources.GeneralStrings_SelectData } };
			mAccessRightsPageViewModel = mAccessRightsPageView.ViewModel;
			mAccessRightsPageViewModel.DisplayName = Resources.TargetSystemConfigEL6910_DeleteProject_AccessRightsPageView;

			var hostWizardPageViewModelToWizardPage = new Dictionary<HostWizardPageViewModelBase,
				Tuple<UserControl, MoveNextAction, MoveBackAction>>();

			// this pages are needed for the deleting wizard
			InitializeWarningWizardPage(ref hostWizardPageViewModelToWizardPage);

			// Next on the login page runs DelegateLoginUserDelete and Next on the access rights
			// page runs PublishDeletionDataSet; neither page has a Back action.
			hostWizardPageViewModelToWizardPage.Add(mLoginPageViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mLoginPageView, DelegateLoginUserDelete, null));
			hostWizardPageViewModelToWizardPage.Add(mAccessRightsPageViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mAccessRightsPageView, PublishDeletionDataSet, null));

			// create wizard with the added pages
            mHostWizardViewModel = new HostWizardViewModel(hostWizardPageViewModelToWizardPage);

			var wizardView = new HostWizardView(mHostWizardViewModel);

			mHostWizardDialogWindow = new HostWizardDialogView(600, 400)
			{
				WindowStartupLocation = WindowStartupLocation.CenterOwner,
				ViewModel =
				{
					WizardTitle = String.Format(Resources.TargetSystem_DeleteProject, TargetSystemObjectName),
					SetUserControl = wizardView
				}
			};

			// Blocks until the delete wizard closes.
			WindowHelper.ShowModal(mHostWizardDialogWindow);

            // if wizard cancelled
            if (mHostWizardViewModel.LastButtonActivation != HostWizardViewModel.ButtonText.Finish &&
                mHostWizardDialogWindow.IsClosed)
                mVsProgressBar.ProgressBarClear(string.Empty);
        }

		#endregion

		
		/// <summary>
		/// Each buffer becomes one record: a 4-byte little-endian header with the data set ID in
		/// the upper 16 bits and the version in the lower 16, followed by the buffer. Records are
		/// concatenated in the order of the list below.
		/// </summary>
		public List<Byte> CreateBinFileContent()
		{
			var outputBytes = new List<Byte>();

			// Logic, input mapping, output mapping and user parameter data sets all start at
			// version 1.
			var dataSets = new List<Tuple<UInt32, UInt32, List<Byte[]>>>
			{
				Tuple.Create(0xFE10u, 1u, mSafeLogicDataSets),
				Tuple.Create(0xFE11u, 1u, mInputMappingDataSets),
				Tuple.Create(0xFE12u, 1u, mOutputMappingDataSets),
				Tuple.Create(0xFE13u, 1u, mSafeUserParamDataSets)
			};

            // if there is none passivation/decativation, there is no need for a DataSets containing the PassivateValues
            if (ApplicationLanguage.GetAllModels().Where(app => app.PermamentDeactivationAllowed ||
            app.PassificationAllowed || app.TemporaryDeactivationAllowed).Count() > 0)
            {
                // Replacement values and the customize-groups data set are added only when at
                // least one model allows permanent deactivation, passivation or temporary
                // deactivation.
                dataSets.Add(Tuple.Create(0xFE14u, 1u, mReplacementValuesDataSets));
                List<Byte[]> tmpList = new List<byte[]>();
                // Cleared before the customize-groups data set is built from the publisher.
                mCustomizeGroupsViewModel = null;
                tmpList.Add(mPublisherEL6910.BuildCustomizeGroupsDataSet());
                // The customize-groups data set starts at version 0.
                dataSets.Add(Tuple.Create(0xFE20u, 0u, tmpList));
            }

            var listOfInfoDataSets = new List<byte[]>();
			listOfInfoDataSets.Add(mPublisherEL6910.BuildInfoDataSet());
            // The info data set is always added, after the optional ones.
            dataSets.Add(Tuple.Create(0xFE15u, 1u, listOfInfoDataSets));

            var listOfClearingDataSets = new List<byte[]>();
			listOfClearingDataSets.Add(Publisher.BuildClearingDataSet(true));
			// The clearing data set, built with true, is always the last entry and starts at
			// version 0.
			dataSets.Add(Tuple.Create(0xFE01u, 0u, listOfClearingDataSets));

			foreach (var dataset in dataSets)
			{
				var dataSetId = dataset.Item1;
				var dataSetVers = dataset.Item2;

				foreach (byte[] buffer in dataset.Item3)
                {
                    var forvar = new byte[buffer.Length + 4];

                    // Example: ID 0xFE10 with version 1 gives 0xFE100001, which is written as
                    // bytes 01 00 10 FE on a little-endian machine.
                    byte[] idBuffer = BitConverter.GetBytes(dataSetId << 16 | dataSetVers);
                    if (!BitConverter.IsLittleEndian) // Proto uses little-endian byte order -> possibly convert
                        Array.Reverse(idBuffer);

                    Array.Copy(idBuffer, 0, forvar, 0, 4);
                    Array.Copy(buffer, 0, forvar, 4, buffer.Length);

                    outputBytes.AddRange(forvar);

                    // The version counts up per buffer within one data set, so the second 0xFE10
                    // buffer is tagged with version 2.
                    dataSetVers++;
                }
			}

			return outputBytes;
		}


		/// <summary>
		/// Any exception while building or writing the content gives false and shows an error box;
		/// the method does not rethrow.
		/// </summary>
		public override bool SaveBinFile(string fileName)
		{
			bool result = true;

			try
			{
                var outputBytes = new List<byte>();

                // The list created on the line above is replaced by the built content.
                outputBytes = CreateBinFileContent();

				// FileMode.Create overwrites an existing file or creates a new one.
				using (var stream = new System.IO.FileStream(fileName, System.IO.FileMode.Create))
				using (var writer = new System.IO.BinaryWriter(stream))
				{
					writer.Write(outputBytes.ToArray());
				}
			}
			catch
			{
				result = false;
			}

			// display error, if setting binary file failed
			if (!result)
			{
				// Passed as the message box title, which is left empty.
				var str = string.Empty;
                var message = ErrorLists.TargetSystemConfigEL6910_SaveBinFile_CouldNotSaveProjectBinFile;
				var icon = OLEMSGICON.OLEMSGICON_CRITICAL;
				var buttons = OLEMSGBUTTON.OLEMSGBUTTON_OK;
				var defaultButton = OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST;

				// The message box is parented to the safety project node's site.
				Microsoft.VisualStudio.Shell.VsShellUtilities.ShowMessageBox(mSafetyProjectNode.Site, message, str, icon, buttons, defaultButton);
			}

			// return result
			return result;
		}
	}
}
