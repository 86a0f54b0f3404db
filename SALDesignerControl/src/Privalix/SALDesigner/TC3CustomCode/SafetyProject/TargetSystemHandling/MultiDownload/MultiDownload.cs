using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualStudio.Shell.Interop;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.MultiDownload
{
    /// <summary>
    /// Downloads the opened safety projects on safety logics in one wizard: the complete download
    /// with the credentials of the general settings page, customizing, final verification of the
    /// results and activation of the downloaded projects.
    /// </summary>
    public class MultiDownload
    {
        private SafetyApplicationLanguagePackage mPackage;
        private List<SafetyProjectNode> mProjects;
        private ObservableCollection<ProjectModel> mProjectCollection;
        private VisualStudioProgressBar mVsProgressBar;

        private GeneralSettingsView mGeneralSettingsView;
        private ActivationView mActivationView;

        private HostWizardViewModel mHostWizardViewModel;
        private HostWizardDialogView mHostWizardDialogWindow;

        internal MultiDownload(SafetyApplicationLanguagePackage package, List<SafetyProjectNode> projects)
        {
            mPackage = package;
            mProjects = projects;
            mVsProgressBar = new VisualStudioProgressBar((IVsStatusbar)((System.IServiceProvider)mPackage).GetService(typeof(SVsStatusbar)));
        }

        /// <summary>
        /// The title of the wizard; the login pages of the projects add the device name to it.
        /// </summary>
        public static string WizardTitle
        {
            get { return Resources.MultiDownload_Title; }
        }

        /// <summary>
        /// Shows the wizard for the projects on a safety logic; each is ticked for download and
        /// activation at first.
        /// </summary>
        public void MultiDownloadProjects()
        {
            mProjectCollection = new ObservableCollection<ProjectModel>();
            foreach (SafetyProjectNode project in mProjects)
            {
                var pm = new ProjectModel(project, project.GetSysManagerHierarchy());
                pm.Download = pm.Valid;
                pm.Activate = pm.Valid;
                mProjectCollection.Add(pm);
            }

            var dict = new Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>>();

            var selectProjectsView = new SelectProjectsView();
            selectProjectsView.ViewModel.ProjectCollection = mProjectCollection;
            selectProjectsView.ViewModel.DisplayName = Resources.TargetSystem_Download_SelectValidProjects;
            dict.Add(selectProjectsView.ViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(selectProjectsView, this.DelegateVerifySelection, null));

            mGeneralSettingsView = new GeneralSettingsView();
            mGeneralSettingsView.ViewModel.ProjectCollection = mProjectCollection;
            mGeneralSettingsView.ViewModel.CompleteDownloadVisibility = Visibility.Visible;
            mGeneralSettingsView.ViewModel.DisplayName = Resources.TargetSystem_Download_GeneralDownloadSettings;
            dict.Add(mGeneralSettingsView.ViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mGeneralSettingsView, this.DelegateDownload, null));

            var customizeProjectsView = new CustomizeProjectsView();
            customizeProjectsView.ViewModel.ProjectCollection = mProjectCollection;
            customizeProjectsView.ViewModel.DisplayName = Resources.GeneralStrings_CustomizeProject;
            dict.Add(customizeProjectsView.ViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(customizeProjectsView, this.DelegateNextPage, null));

            var finalVerificationView = new FinalVerificationView();
            finalVerificationView.ViewModel.ProjectCollection = mProjectCollection;
            finalVerificationView.ViewModel.DisplayName = Resources.TargetSystem_Download_MultiDownloadResult;
            dict.Add(finalVerificationView.ViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(finalVerificationView, this.DelegateNextPage, null));

            mActivationView = new ActivationView();
            mActivationView.ViewModel.ProjectCollection = mProjectCollection;
            mActivationView.ViewModel.DisplayName = Resources.TargetSystem_Activation;
            dict.Add(mActivationView.ViewModel, Tuple.Create<UserControl, MoveNextAction, MoveBackAction>(mActivationView, this.DelegateActivate, null));

            mHostWizardViewModel = new HostWizardViewModel(dict);
            HostWizardView hostWizardView = new HostWizardView(mHostWizardViewModel);
            mHostWizardDialogWindow = new HostWizardDialogView(600, 400);
            mHostWizardDialogWindow.MinWidth = 600;
            mHostWizardDialogWindow.MinHeight = 400;
            mHostWizardDialogWindow.ResizeMode = ResizeMode.CanResizeWithGrip;
            mHostWizardDialogWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            mHostWizardDialogWindow.ViewModel.WizardTitle = WizardTitle;
            mHostWizardDialogWindow.ViewModel.SetUserControl = hostWizardView;

            mVsProgressBar.ProgressBarInit(WizardTitle, (uint)mProjectCollection.Count * 2);
            Microsoft.Internal.VisualStudio.PlatformUI.WindowHelper.ShowModal(mHostWizardDialogWindow);
            if (mHostWizardViewModel.LastButtonActivation != HostWizardViewModel.ButtonText.Finish && mHostWizardDialogWindow.IsClosed)
            {
                mVsProgressBar.ProgressBarClear(string.Empty);
            }
        }

        /// <summary>
        /// Each ticked project must pass its complete verification without a firmware-version
        /// dependent error before anything is downloaded; the first that fails keeps the wizard on
        /// the selection page.
        /// </summary>
        private bool DelegateVerifySelection()
        {
            mHostWizardViewModel.StatusMessage = string.Empty;
            foreach (ProjectModel pm in mProjectCollection.Where(p => p.Valid && p.Download))
            {
                bool existAnyFirmwareVersionDependentError;
                if (!pm.TargetSystemConfig.VerifyComplete(out existAnyFirmwareVersionDependentError) || existAnyFirmwareVersionDependentError)
                {
                    mHostWizardViewModel.StatusMessage = pm.ProjectName + ": " + Resources.TargetSystem_Download_SelectValidProjects;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Downloads every selected project with the credentials of the general settings page and
        /// the serial number of its device; the wizard moves on when at least one download worked.
        /// </summary>
        private bool DelegateDownload()
        {
            GeneralSettingsViewModel settings = mGeneralSettingsView.ViewModel;
            foreach (ProjectModel pm in mProjectCollection.Where(p => p.Valid && p.Download))
            {
                pm.TargetSystemConfig.SetWizardAndVsProgressBar_MultiDownload(mHostWizardViewModel, mHostWizardDialogWindow, mVsProgressBar);
                pm.TargetSystemConfig.SetLogincredentialsForComplete_MultiDwonload(settings.UserNameTextbox, settings.Password, pm.TargetSystemConfig.SerialNumber.ToString());
                pm.DownloadResultOk = pm.TargetSystemConfig.PublishCompleteProject_MultiDownload();
                mVsProgressBar.ProgressBarIncreaseValue();
            }
            return mProjectCollection.Any(p => p.DownloadResultOk);
        }

        /// <summary>
        /// The customize and result pages act on their own controls (customizing per project, the
        /// verification box), so Next only moves on.
        /// </summary>
        private bool DelegateNextPage()
        {
            mHostWizardViewModel.StatusMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Activates the downloaded projects that are ticked for activation with the activation
        /// page's credentials.
        /// </summary>
        private bool DelegateActivate()
        {
            ActivationViewModel activation = mActivationView.ViewModel;
            bool result = true;
            foreach (ProjectModel pm in mProjectCollection.Where(p => p.Activate && p.DownloadResultOk))
            {
                pm.TargetSystemConfig.SetLogincredentialsForComplete_MultiDwonload(activation.UserNameTextbox, activation.Password, pm.TargetSystemConfig.SerialNumber.ToString());
                result &= pm.TargetSystemConfig.ActivateDownloadedProject_MultiDownload();
                mVsProgressBar.ProgressBarIncreaseValue();
            }

            if (result)
            {
                mVsProgressBar.ProgressBarFinish();
            }
            else
            {
                mVsProgressBar.ProgressBarAbort();
            }
            return result;
        }
    }
}
