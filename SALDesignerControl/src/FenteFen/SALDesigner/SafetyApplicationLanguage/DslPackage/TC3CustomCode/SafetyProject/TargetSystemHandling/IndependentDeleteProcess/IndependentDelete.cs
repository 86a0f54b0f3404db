/*
 * Runs a modal wizard that deletes the project data held on a safety target system, while
 * advancing a Visual Studio status-bar progress bar. DeleteIndependentProject builds the
 * select-target and verify-target pages, keyed by their view models and paired with next/back
 * delegates, then shows the dialog. The delegates run while the dialog is open and share the
 * fields set here. DelegateTargetSystemSelected must run first because it fills
 * mTargetSystemConfig, which login and delete rely on. For an EL6910 target an extra access-rights
 * page is inserted before deletion, and it is removed again when going back to the selection page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using TCatSysManagerLib;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.IndependentDeleteProcess
{
	internal class IndependentDelete
	{
		#region Private Fields

		/// <summary>
		/// Maps each key to its TwinCAT system manager; passed unchanged to the terminal selection
		/// page.
		/// </summary>
		private Dictionary<string, ITcSysManager4> mSysManHierarchyDict;
		private SafetyApplicationLanguagePackage mPackage;
		private SelectPhysicalTerminalPageView mSelectPhysicalTerminalPageView;
		private SelectPhysicalTerminalPageViewModel mSelectPhysicalTerminalPageViewModel;

		private DeleteProjectDataView mVerifyTargetView;
		private DeleteProjectDataViewModel mVerifyTargetViewModel;

		/// <summary>
		/// Built in DeleteIndependentProject but added to the wizard only by AddViewToWizard, for
		/// EL6910 targets.
		/// </summary>
		private Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration.AccessRightsPageView mAccessRightsPageView;
		private Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration.AccessRightsPageViewModel mAccessRightsPageViewModel;

		/// <summary>
		/// Wizard pages keyed by view model, each with its view, next action and back action; a
		/// null back action means no back step.
		/// </summary>
		private Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>> dict;
		/// <summary>
		/// Set by DelegateTargetSystemSelected through an out parameter; null until a target has
		/// been chosen.
		/// </summary>
		private TargetSystemConfigHSafetyPLC mTargetSystemConfig;
		private VisualStudioProgressBar mVsProgressBar;

		private HostWizardViewModel mHostWizardViewModel;
		private HostWizardDialogView mHostWizardDialogWindow;
		
		private SafetyProjectNode mSafetyProjectNode;
		#endregion

		#region Constructor

		public IndependentDelete(Dictionary<string, ITcSysManager4> sysManagers, SafetyApplicationLanguagePackage package, SafetyProjectNode spn)
		{
			mSysManHierarchyDict = sysManagers;
			mPackage = package;
			// Gets the status bar service by casting the package to IServiceProvider, so progress
			// appears in the Visual Studio status bar.
			mVsProgressBar = new VisualStudioProgressBar((IVsStatusbar)((System.IServiceProvider)mPackage).GetService(typeof(SVsStatusbar)));
			mSafetyProjectNode = spn;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns false only when there is neither a device nor a selected node to delete from; a
		/// cancelled or failed wizard still returns true.
		/// </summary>
		internal bool DeleteIndependentProject()
		{
			uint totalIterationSteps = 11 + 4; //+4 Online delete only
			mVsProgressBar.ProgressBarInit(Resources.IndependentDeletion_Header, totalIterationSteps);
			mVsProgressBar.ProgressBarIncreaseValue();

			dict = new Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>>();
			InitializeWarningWizardPage(ref dict);

			mSelectPhysicalTerminalPageView = new SelectPhysicalTerminalPageView(mSysManHierarchyDict, mPackage, mSafetyProjectNode);
			mSelectPhysicalTerminalPageViewModel = mSelectPhysicalTerminalPageView.ViewModel;

			// Aborts only when both conditions hold; the message depends on whether the wizard was
			// opened for a specific safety project node.
			if (!mSelectPhysicalTerminalPageViewModel.DevicesExist && !mSelectPhysicalTerminalPageViewModel.IsNodeSelected)
			{
				mVsProgressBar.ProgressBarAbort();
				string errorMessage = Resources.IndependentDeletion_NoTargetSystemExistingNoSafetyNodeSelected;
				if (mSafetyProjectNode != null)
				{
					errorMessage = Resources.IndependentDeletion_NoTargetSystemExistingNoSafetyNodeTargetSystem;
				}
				MessageBox.Show(errorMessage, Resources.IndependentDeletion_Header, MessageBoxButton.OK, MessageBoxImage.Hand);
				return false;
			}

			mSelectPhysicalTerminalPageViewModel.DisplayName = Resources.IndependentDeletion_ChooseSafetyDevice;
			// The first page has no back action; its next action resolves the chosen target.
			dict.Add(mSelectPhysicalTerminalPageViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mSelectPhysicalTerminalPageView, this.DelegateTargetSystemSelected, null));

			mVerifyTargetView = new DeleteProjectDataView();
			mVerifyTargetViewModel = mVerifyTargetView.ViewModel;
			mVerifyTargetViewModel.DisplayName = Resources.IndependentDeletion_VerifyTargetDisplayName;
			// Next performs the login (and, for non-EL6910 targets, the delete); back undoes the
			// target-specific setup.
			dict.Add(mVerifyTargetViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mVerifyTargetView, this.DelegateVerifyTarget, this.DelegateBackToSelect));


			// The label and display name are set now, so the page is ready if a later EL6910
			// selection adds it.
			mAccessRightsPageView = new Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration.AccessRightsPageView();
			mAccessRightsPageView.ViewModel.ComboBoxLabel = Resources.GeneralStrings_SelectData;
			mAccessRightsPageViewModel = mAccessRightsPageView.ViewModel;
			mAccessRightsPageViewModel.DisplayName = Resources.IndependentDeletion_DeleteDataDisplayName;





			mHostWizardViewModel = new HostWizardViewModel(dict);
			HostWizardView hostWizardView = new HostWizardView(mHostWizardViewModel);
			mHostWizardDialogWindow = new HostWizardDialogView(600, 400);

			mHostWizardDialogWindow.MinWidth = 600;
			mHostWizardDialogWindow.MinHeight = 400;
			mHostWizardDialogWindow.ResizeMode = ResizeMode.CanResizeWithGrip;
			mHostWizardDialogWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			mHostWizardDialogWindow.ViewModel.WizardTitle = string.Format(Resources.IndependentDeletion_Header);
			mHostWizardDialogWindow.ViewModel.SetUserControl = hostWizardView;

			// Blocks until the dialog closes; all page delegates run during this call.
			Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(mHostWizardDialogWindow);
			// The progress bar is cleared only when the dialog closed without the Cancel button; a
			// cancel leaves clearing to the code that aborted.
			if (mHostWizardViewModel.LastButtonActivation != HostWizardViewModel.ButtonText.Cancel && mHostWizardDialogWindow.IsClosed)
			{
				mVsProgressBar.ProgressBarClear(string.Empty);
			}
			return true;
		}

		internal void InitializeWarningWizardPage(ref Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>> dict)
		{

		}

		protected bool DelegateUserInfoText()
		{
			mHostWizardViewModel.StatusMessage = string.Empty;



			return true;
		}


		/// <summary>
		/// Reverses DelegateTargetSystemSelected: drops the extra EL6910 page, clears the entered
		/// password in both the view model and the PasswordBox, and removes the target name from
		/// the title.
		/// </summary>
		private bool DelegateBackToSelect()
		{
			mHostWizardViewModel.StatusMessage = string.Empty;
			mVsProgressBar.ProgressBarDecreaseValue();
			RemoveAdditionalWizardPage();
			mVerifyTargetViewModel.Password = string.Empty;
			mVerifyTargetView.LoginPassword.Password = string.Empty;
			mHostWizardDialogWindow.ViewModel.WizardTitle = string.Format("{0}", Resources.IndependentDeletion_Header);
			// Hidden because the selection page is the first page and has nothing to go back to.
			mHostWizardViewModel.IsVisiblePreviousButton = Visibility.Hidden;
			return true;
		}

		private bool DelegateBackToVerifyTarget()
		{
			mHostWizardViewModel.StatusMessage = string.Empty;
			mVsProgressBar.ProgressBarDecreaseValue();
			return true;
		}

		/// <summary>
		/// Returns false when login fails. After a successful login an EL6910 target stops here,
		/// and the delete runs later as the access-rights page's next action. Any other target is
		/// deleted right away.
		/// </summary>
		private bool DelegateVerifyTarget()
		{
			if (mTargetSystemConfig.DelegateLoginUserDelete())
			{
				mVsProgressBar.ProgressBarIncreaseValue();
				if (mTargetSystemConfig is TargetSystemConfigEL6910)
				{
					return true;
				}
				return DelegateDelete();
			}
			return false;
		}

		/// <summary>
		/// The result is the outcome of publishing the deletion data set; the online-view handling
		/// after it does not change the return value.
		/// </summary>
		private bool DelegateDelete()
		{
			mVsProgressBar.ProgressBarIncreaseValue();
			bool returnValue = mTargetSystemConfig.PublishDeletionDataSet();

			// Only the first project whose active online view shows this same target object is
			// checked. Its view is stopped when the recomputed online CRC no longer matches the
			// project CRC, for example after the target's data has been deleted.
			foreach (var safetyProject in mPackage.Projects)
			{
				if ((safetyProject.TargetSystemHandler.IsOnlineViewActivated) && (safetyProject.TargetSystemHandler.ActiveTargetSystemConfig != null) && (safetyProject.TargetSystemHandler.ActiveTargetSystemConfig.TargetSystemObjectId == mTargetSystemConfig.TargetSystemObjectId))
				{
					mTargetSystemConfig.UpdateProjectCRC();
					if (mTargetSystemConfig.OnlineProjectCRC != mTargetSystemConfig.ProjectCrc)
					{
						safetyProject.TargetSystemHandler.StopOnlineView();
					}
					break;
				}
			}
			return returnValue;
		}

		private bool DelegateTargetSystemSelected()
		{
			ITcSysManager5 sysManager;
			// GetTargetSystem writes the chosen configuration into mTargetSystemConfig; a false
			// result means the target could not be reached.
			bool targetSystemNotExisting = !mSelectPhysicalTerminalPageViewModel.GetTargetSystem(out mTargetSystemConfig, out sysManager);
			if (targetSystemNotExisting)
			{
				// The dialog is closed before the message box, so the wizard ends without moving
				// on.
				mHostWizardDialogWindow.Close();
				mVsProgressBar.ProgressBarAbort();
				string message = Resources.IndependentDeletion_TargetSystemNotReachable;
				if (mSelectPhysicalTerminalPageViewModel.IsCheckBoxTargetSystemMarked)
				{
					// When the target was picked via its checkbox, the message names the project
					// file without its extension.
					message = string.Format(Resources.ProjectConfigVerification_TargetSystemNotReachable, Path.GetFileNameWithoutExtension(mSafetyProjectNode.ProjectFile));
				}
				MessageBox.Show(message, Resources.IndependentDeletion_Header, MessageBoxButton.OK, MessageBoxImage.Hand);
				return false;
			}
			if (mTargetSystemConfig is TargetSystemConfigEL6910)
			{
				// Adds the access-rights page for EL6910 targets only. DelegateBackToSelect
				// removes it first, so a second selection does not add a duplicate key.
				AddViewToWizard();
			}

			mHostWizardDialogWindow.ViewModel.WizardTitle = String.Format("{0} ({1})", Resources.IndependentDeletion_Header, mTargetSystemConfig.TargetSystemObjectName);
			mVerifyTargetViewModel.SerialNumberTextbox = mTargetSystemConfig.SerialNumber.ToString();
			// Cleared first, so repeated selections leave exactly one target entry.
			mVerifyTargetViewModel.TargetCollection.Clear();
			mVerifyTargetViewModel.TargetCollection.Add(new TargetModel(mSafetyProjectNode, mTargetSystemConfig));
			mTargetSystemConfig.InitializeDelete(mHostWizardViewModel, mVsProgressBar, mTargetSystemConfig.AmsNetId, mTargetSystemConfig.AmsPort, mTargetSystemConfig.FsoeAddress , mVerifyTargetViewModel, mAccessRightsPageViewModel);


			mVsProgressBar.ProgressBarIncreaseValue();
			mHostWizardViewModel.IsVisiblePreviousButton = Visibility.Visible;
			return true;
		}
		
		/// <summary>
		/// Restores the verify page's display name, which RemoveAdditionalWizardPage may have
		/// changed, and registers the access-rights page with DelegateDelete as its next action.
		/// </summary>
		private void AddViewToWizard()
		{
			mVerifyTargetViewModel.DisplayName = Resources.IndependentDeletion_VerifyTargetDisplayName;
			mAccessRightsPageViewModel.DisplayName = Resources.IndependentDeletion_DeleteDataDisplayName;
			mHostWizardViewModel.Dictionary.Add(mAccessRightsPageViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mAccessRightsPageView, this.DelegateDelete, this.DelegateBackToVerifyTarget));
			// On the last page the page list is rebuilt from the dictionary keys; otherwise the
			// current list is copied and the new page is appended. Either way Pages gets a new
			// collection object.
			if (mHostWizardViewModel.Pages.IndexOf(mHostWizardViewModel.CurrentPage) == mHostWizardViewModel.Pages.Count - 1)
			{
				mHostWizardViewModel.Pages = new System.Collections.ObjectModel.Collection<HostWizardPageViewModelBase>(mHostWizardViewModel.Dictionary.Keys.ToList<HostWizardPageViewModelBase>());
			}
			else
			{
				System.Collections.ObjectModel.Collection<HostWizardPageViewModelBase> newPagesList = new System.Collections.ObjectModel.Collection<HostWizardPageViewModelBase>(mHostWizardViewModel.Pages);
				newPagesList.Add(mAccessRightsPageViewModel);
				mHostWizardViewModel.Pages = newPagesList;
			}
		}

		/// <summary>
		/// Does nothing unless the access-rights page was registered; the verify page then becomes
		/// the last page and takes the delete-data display name.
		/// </summary>
		private void RemoveAdditionalWizardPage()
		{
			if (mHostWizardViewModel.Dictionary.Remove(mAccessRightsPageViewModel))
			{
				mVerifyTargetViewModel.DisplayName = Resources.IndependentDeletion_DeleteDataDisplayName;
				System.Collections.ObjectModel.Collection<HostWizardPageViewModelBase> newPagesList = new System.Collections.ObjectModel.Collection<HostWizardPageViewModelBase>(mHostWizardViewModel.Pages);
				newPagesList.Remove(mAccessRightsPageViewModel);
				mHostWizardViewModel.Pages = newPagesList;
			}
		}


		#endregion
	}
}
