/*
 * Top-level view model of the data type configuration editor, holding the document data and the
 * tabs shown for it. The constructor only subscribes to document events. The first DocumentLoaded
 * that carries a configuration pulls the configuration, alias device directory, handler and target
 * system handler from the document, creates the general tab and subscribes to their change events.
 * Later reloads, directory or handler changes and online view switches each refresh every tab and
 * make WPF requery command states. Tabs route change permission and notifications back here, and
 * from here on to the document.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling.ViewModel
{
    #region ProjectDTSConfigViewModel

    public class ProjectDTSConfigViewModel : ProjectDTSConfigBaseViewModel
    {        
        #region constructors

        /// <summary>
        /// Throws for a null model. Otherwise it only subscribes, so the view model stays empty
        /// until the document reports a load.
        /// </summary>
        public ProjectDTSConfigViewModel(ProjectDTSConfigDocData model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }
            mProjectDTSConfigDocData = model;
            mProjectDTSConfigDocData.DocumentLoaded += ProjectDTSConfigDocData_DocumentLoaded;
            mProjectDTSConfigDocData.DocumentReloaded += ProjectDTSConfigDocData_DocumentReloaded;
        }

        private void ProjectDTSConfigDocData_DocumentLoaded(object sender, EventArgs e)
        {
            // The null check makes initialization run once, and later DocumentLoaded events are
            // ignored. A load without a configuration leaves the view model empty, so a later load
            // can still initialize it.
            if (ProjectDTSConfig == null)
            {
                if (mProjectDTSConfigDocData.ProjectDTSConfig != null)
                {
                    ProjectDTSConfig = mProjectDTSConfigDocData.ProjectDTSConfig;
                    AliasDeviceDirectory = mProjectDTSConfigDocData.AliasDeviceDirectory;
                    ProjectDTSConfigHandler = mProjectDTSConfigDocData.ProjectDTSConfigHandler;

                    // Requires the alias device directory and its safety project node to be set,
                    // because both are dereferenced here and again below.
                    TargetSystemHandler = AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler;

                    ProjectDTSConfigBaseTabViewModel dtOverviewTabViewModel = ProjectDTSConfigTabViewModelFactory.CreateGeneralProjectDTSConfigTabViewModel(this, ProjectDTSConfig);
                    if (dtOverviewTabViewModel != null)
                    {
                        // Add the General tab now
                        Tabs.Add(dtOverviewTabViewModel);
                    }

                    AliasDeviceDirectory.AliasDeviceDirectoryChanged += AliasDeviceDirectory_AliasDeviceDirectoryChanged;
                    ProjectDTSConfigHandler.ProjectDTSConfigHandlerChanged += ProjectDTSConfigHandler_ProjectDTSConfigHandlerChanged;
                    AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler.OnlineViewStateChanged +=
                        TargetSystemHandler_OnlineViewStateChanged;
                }
            }
        }

        private void ProjectDTSConfigDocData_DocumentReloaded(object sender, EventArgs e)
        {
            // Each tab moves its subscription to the new configuration before refreshing, so the
            // refresh reads the new data.
            ProjectDTSConfig = mProjectDTSConfigDocData.ProjectDTSConfig;
            // Set a new projectDTSConfig and refill all corresponding data structures
            foreach (ProjectDTSConfigBaseTabViewModel t in Tabs)
            {
                t.OnProjectDTSConfigChanged(ProjectDTSConfig);
                t.CompleteRefresh();
            }
            // Makes WPF re-evaluate CanExecute for all commands, such as Edit and Remove, whose
            // answers depend on the refreshed data.
            CommandManager.InvalidateRequerySuggested();
        }

        private void AliasDeviceDirectory_AliasDeviceDirectoryChanged(object sender, AliasDeviceDirectoryChangedEventArgs e)
        {
            // Load available data types and update data type view
            foreach (ProjectDTSConfigBaseTabViewModel t in Tabs)
            {
                t.CompleteRefresh();
            }
            CommandManager.InvalidateRequerySuggested();
        }

        private void ProjectDTSConfigHandler_ProjectDTSConfigHandlerChanged(object sender, ProjectDTSConfigHandlerChangedEventArgs e)
        {
            // Update data type views
            foreach (ProjectDTSConfigBaseTabViewModel t in Tabs)
            {
                t.CompleteRefresh();
            }
            CommandManager.InvalidateRequerySuggested();
        }

        private void TargetSystemHandler_OnlineViewStateChanged(object sender, OnlineViewStateChangedEventArgs e)
        {
            // Both properties are raised because AreTabsReadOnly is derived from AreTabsEnabled,
            // and bindings would not otherwise see it change.
            OnPropertyChanged(nameof(AreTabsEnabled), nameof(AreTabsReadOnly));
            // Update data type views
            foreach (ProjectDTSConfigBaseTabViewModel t in Tabs)
            {
                t.CompleteRefresh();
            }
            CommandManager.InvalidateRequerySuggested();
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// Editing is allowed only while the document data is present and reports the file as
        /// editable. After disposal this returns false.
        /// </summary>
        public override bool CanChange()
        {
            if (mProjectDTSConfigDocData == null)
            {
                return false;
            }
            return mProjectDTSConfigDocData.CanEditFile();
        }

        public override void OnChanged()
        {
            mProjectDTSConfigDocData?.OnChanged();
        }

        #endregion methods

        #region properties
        
        private ProjectDTSConfigDocData mProjectDTSConfigDocData;
        protected ProjectDTSConfig ProjectDTSConfig { get; private set; }
        public AliasDeviceDirectory AliasDeviceDirectory { get; private set; }
        protected ProjectDTSConfigHandler ProjectDTSConfigHandler { get; private set; }
        protected TargetSystemHandler TargetSystemHandler { get; private set; }

        private ObservableCollection<ProjectDTSConfigBaseTabViewModel> mTabs;

        /// <summary>
        /// Created lazily, so reading Tabs before the document loads returns an empty collection
        /// rather than null. After disposal a read creates a new empty one.
        /// </summary>
        public ObservableCollection<ProjectDTSConfigBaseTabViewModel> Tabs
        {
            get
            {
                if (mTabs == null)
                {
                    mTabs = new ObservableCollection<ProjectDTSConfigBaseTabViewModel>();
                }
                return mTabs;
            }
        }

        /// <summary>
        /// Enabled when no target system handler is known yet or its online view is off. Example:
        /// an active online view gives AreTabsEnabled false and AreTabsReadOnly true.
        /// </summary>
        public bool AreTabsEnabled => this.TargetSystemHandler == null || !TargetSystemHandler.IsOnlineViewActivated;

        public bool AreTabsReadOnly => !AreTabsEnabled;

        #endregion properties

        #region IDispose member
        private bool mIsDisposed;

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
                            // Unsubscribes through the same path used when subscribing, so this
                            // must run before AliasDeviceDirectory is cleared just below.
                            AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler.OnlineViewStateChanged -=
                            TargetSystemHandler_OnlineViewStateChanged;
                            TargetSystemHandler = null;
                        }

                        if (AliasDeviceDirectory != null)
                        {
                            AliasDeviceDirectory.AliasDeviceDirectoryChanged -= AliasDeviceDirectory_AliasDeviceDirectoryChanged;
                            AliasDeviceDirectory = null;
                        }

                        if (ProjectDTSConfigHandler != null)
                        {
                            ProjectDTSConfigHandler.ProjectDTSConfigHandlerChanged -= ProjectDTSConfigHandler_ProjectDTSConfigHandlerChanged;
                            ProjectDTSConfigHandler = null;
                        }

                        // Detaching from the document stops a late load or reload from reaching
                        // this disposed instance.
                        if (mProjectDTSConfigDocData != null)
                        {
                            mProjectDTSConfigDocData.DocumentLoaded -= ProjectDTSConfigDocData_DocumentLoaded;
                            mProjectDTSConfigDocData.DocumentReloaded -= ProjectDTSConfigDocData_DocumentReloaded;
                            mProjectDTSConfigDocData = null;
                        }

                        if (mTabs != null)
                        {
                            // The tabs are owned here and disposed with the parent, and each tab's
                            // disposal clears its back-reference to this instance.
                            foreach (ProjectDTSConfigBaseTabViewModel t in mTabs)
                            {
                                t.Dispose();
                            }
                            mTabs = null;
                        }
                    }
                    mIsDisposed = true;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        #endregion IDispose member
    }
    #endregion ProjectDTSConfigViewModel
}
