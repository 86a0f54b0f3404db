/*
 * Top-level view model for the LUTS configuration editor, bound to one ProjectLUTSConfigDocData.
 * It stays empty until the document raises DocumentLoaded. Then it takes the configuration, alias
 * device directory, handler and target system handler from the document, creates the general tab
 * and subscribes to their change events. Reloads, directory changes, handler changes and
 * online-view switches each end in a CompleteRefresh of every tab and a requery of WPF commands.
 * Edit rights and change notices pass through to the document, and Dispose detaches each handler
 * it attached.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling.UInt32BasedSerialization;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.LUTHandling;
using EnvDTE80;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling.ViewModel
{
    using ODC = TargetSystemHandling.LUTSHandling.ViewModel;
    public class ProjectLUTSConfigViewModel : ODC.ProjectLUTSConfigBaseViewModel
    {
        #region Attributes

        /// <summary>
        /// Source of all other state; it is null after Dispose, which makes CanChange return false
        /// and OnChanged do nothing.
        /// </summary>
        ProjectLUTSConfigDocData mProjectLUTSConfigDocData;

        /// <summary>
        /// Created lazily by Tabs and set to null by Dispose, so a later Tabs read yields a new
        /// empty collection.
        /// </summary>
        ObservableCollection<ODC.ProjectLUTSConfigBaseTabViewModel> mTabs;

        /// <summary>
        /// Makes Dispose detach handlers and dispose tabs only once.
        /// </summary>
        bool mIsDisposed;

        #endregion


        #region Properties

        protected ProjectLUTSConfig ProjectLUTSConfig
        {
            get;
            private set;
        }

        public AliasDeviceDirectory AliasDeviceDirectory
        {
            get;
            private set;
        }

        protected ProjectLUTSConfigHandler ProjectLUTSConfigHandler
        {
            get;
            private set;
        }

        protected TargetSystemHandler TargetSystemHandler
        {
            get;
            private set;
        }

        public ObservableCollection<ODC.ProjectLUTSConfigBaseTabViewModel> Tabs
        {
            get
            {
                if (mTabs == null)
                {
                    mTabs = new ObservableCollection<ODC.ProjectLUTSConfigBaseTabViewModel>();
                }
                return mTabs;
            }
        }

        /// <summary>
        /// Editing is allowed before the document loads, while TargetSystemHandler is still null,
        /// and after that only while the online view is off.
        /// </summary>
        public bool AreTabsEnabled
        {
            get { return TargetSystemHandler == null || !TargetSystemHandler.IsOnlineViewActivated; }
        }

        public bool AreTabsReadOnly
        {
            get { return !AreTabsEnabled; }
        }

        #endregion


        #region Constructors

        public ProjectLUTSConfigViewModel(ProjectLUTSConfigDocData model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            mProjectLUTSConfigDocData = model;
            // All further state is taken from the document in the DocumentLoaded handler, not
            // here.
            mProjectLUTSConfigDocData.DocumentLoaded += ProjectLUTSConfigDocData_DocumentLoaded;
            mProjectLUTSConfigDocData.DocumentReloaded += ProjectLUTSConfigDocData_DocumentReloaded;
        }

        private void ProjectLUTSConfigDocData_DocumentLoaded(object sender, EventArgs e)
        {
            // Skipped once ProjectLUTSConfig is set, so a second DocumentLoaded adds no second tab
            // and no duplicate subscriptions.
            if ((ProjectLUTSConfig == null && mProjectLUTSConfigDocData.ProjectLUTSConfig != null))
            {
                ProjectLUTSConfig = mProjectLUTSConfigDocData.ProjectLUTSConfig;
                AliasDeviceDirectory = mProjectLUTSConfigDocData.AliasDeviceDirectory;
                ProjectLUTSConfigHandler = mProjectLUTSConfigDocData.ProjectLUTSConfigHandler;
                // Dereferences AliasDeviceDirectory and its SafetyProjectNode without checks, so
                // the document must provide both at this point.
                TargetSystemHandler = AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler;

                ODC.ProjectLUTSConfigBaseTabViewModel tabViewModel = ProjectLUTSConfigTabViewModelFactory.CreateGeneralProjectLUTSConfigTabViewModel(this, ProjectLUTSConfig);
                if (tabViewModel != null)
                {
                    Tabs.Add(tabViewModel);
                }


                AliasDeviceDirectory.AliasDeviceDirectoryChanged += AliasDeviceDirectory_AliasDeviceDirectoryChanged;
                ProjectLUTSConfigHandler.ProjectLUTSConfigHandlerChanged += ProjectLUTSConfigHandler_ProjectLUTSConfigHandlerChanged;

                // Subscribed through the same chain that Dispose uses to unsubscribe.
                AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler.OnlineViewStateChanged += TargetSystemHandler_OnlineViewStateChanged;

            }
        }

        /// <summary>
        /// Only the configuration reference is renewed; the directory, handler and target system
        /// handler keep the references and subscriptions from the first load.
        /// </summary>
        private void ProjectLUTSConfigDocData_DocumentReloaded(object sender, EventArgs e)
        {

            //At first we will refresh the objects themselves since they might have been changed completely,
            //if for example another xti file was loaded
            ProjectLUTSConfig = mProjectLUTSConfigDocData.ProjectLUTSConfig;

            //Afterwards refresh all viewmodels...
            foreach (var viewModel in Tabs)
            {
                // Each tab receives the new configuration reference before its CompleteRefresh
                // call.
                viewModel.OnProjectLUTSConfigChanged(ProjectLUTSConfig);
                viewModel.CompleteRefresh();
            }

            // Makes WPF re-evaluate CanExecute on all commands, since the configuration behind
            // them may have changed.
            CommandManager.InvalidateRequerySuggested();
        }

        void AliasDeviceDirectory_AliasDeviceDirectoryChanged(object sender, AliasDeviceDirectoryChangedEventArgs e)
        {
            foreach (ODC.ProjectLUTSConfigBaseTabViewModel viewModel in Tabs)
            {
                viewModel.CompleteRefresh();
            }

            CommandManager.InvalidateRequerySuggested();
        }

        private void ProjectLUTSConfigHandler_ProjectLUTSConfigHandlerChanged(object sender, ProjectLUTSConfigHandlerChangedEventArgs e)
        {
            foreach (ODC.ProjectLUTSConfigBaseTabViewModel viewModel in Tabs)
            {
                viewModel.CompleteRefresh();
            }

            CommandManager.InvalidateRequerySuggested();
        }

        void TargetSystemHandler_OnlineViewStateChanged(object sender, OnlineViewStateChangedEventArgs e)
        {
            // Both properties derive from the online view state, so both are announced together.
            OnPropertyChanged("AreTabsEnabled", "AreTabsReadOnly");

            foreach (ODC.ProjectLUTSConfigBaseTabViewModel viewModel in Tabs)
            {
                viewModel.CompleteRefresh();
            }

            CommandManager.InvalidateRequerySuggested();
        }
        #endregion


        #region Overrides / New Methods

        /// <summary>
        /// Returns true, if ViewModel is allowed to execute changes on it directly.
        /// Returns false, if the ViewModel is not allowed to execute changes on it directly.
        /// In case the ViewModel cannot be changed directly this function calls the Parent-ViewModel
        /// method CreateChild() of the ViewModel, to create a modifyable ViewModel.
        /// </summary>
        public override bool CanChange()
        {
            if (mProjectLUTSConfigDocData == null)
                return false;

            return mProjectLUTSConfigDocData.CanEditFile();
        }

        /// <summary>
        /// Oveload of OnChange, to inform the System, that changes were made.
        /// </summary>
        public override void OnChanged()
        {
            if (mProjectLUTSConfigDocData != null)
                mProjectLUTSConfigDocData.OnChanged();
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (!mIsDisposed)
                {
                    if (disposing)
                    {
                        if (TargetSystemHandler != null)
                        {
                            // Unsubscribes through AliasDeviceDirectory, which is still set
                            // because it is cleared only in the next block.
                            AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler.OnlineViewStateChanged -= TargetSystemHandler_OnlineViewStateChanged;
                            TargetSystemHandler = null;
                        }

                        if (AliasDeviceDirectory != null)
                        {
                            AliasDeviceDirectory.AliasDeviceDirectoryChanged -= AliasDeviceDirectory_AliasDeviceDirectoryChanged;
                            AliasDeviceDirectory = null;
                        }

                        if (ProjectLUTSConfigHandler != null)
                        {
                            ProjectLUTSConfigHandler.ProjectLUTSConfigHandlerChanged -= ProjectLUTSConfigHandler_ProjectLUTSConfigHandlerChanged;
                            ProjectLUTSConfigHandler = null;
                        }

                        // Each detach here mirrors a subscription made in the constructor or in
                        // DocumentLoaded.
                        if (mProjectLUTSConfigDocData != null)
                        {
                            mProjectLUTSConfigDocData.DocumentLoaded -= ProjectLUTSConfigDocData_DocumentLoaded;
                            mProjectLUTSConfigDocData.DocumentReloaded -= ProjectLUTSConfigDocData_DocumentReloaded;
                            mProjectLUTSConfigDocData = null;
                        }

                        if (mTabs != null)
                        {
                            foreach (ODC.ProjectLUTSConfigBaseTabViewModel tabViewModel in mTabs)
                            {
                                // Disposes the tabs created in DocumentLoaded.
                                tabViewModel.Dispose();
                            }
                            mTabs = null;
                        }
                    }

                    // Set even when disposing is false, so any later call does nothing.
                    mIsDisposed = true;
                }
            }
            finally
            {
                // Runs in finally, so the base cleanup happens even if a detach throws.
                base.Dispose(disposing);
            }
        }

        #endregion

    }
}
