/*
 * Hosts the tabbed group configuration editor on top of a GroupConfigDocData document. The
 * constructor only subscribes to the document's load and reload events. The first DocumentLoaded
 * that carries a config copies the config, the alias device directory and the handlers from the
 * document. It then builds the general, ports and process image tabs and subscribes to directory,
 * handler and online view changes. Each of those changes triggers CompleteRefresh on every tab,
 * followed by a WPF command requery so CanExecute bindings re-evaluate. Dispose detaches these
 * subscriptions and disposes the tabs.
 */
using System;
using System.Collections.ObjectModel;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.ViewModel
{
    public class GroupConfigViewModel : GroupConfigBaseViewModel
    {
        #region Fields

        /// <summary>
        /// Set by the constructor, which rejects null, and cleared only by Dispose.
        /// </summary>
        private GroupConfigDocData mGroupConfigDocData;
        /// <summary>
        /// Created lazily by Tabs and set back to null by Dispose.
        /// </summary>
        private ObservableCollection<GroupConfigBaseTabViewModel> mTabs;

        /// <summary>
        /// Ensures unsubscription and tab disposal run at most once.
        /// </summary>
        private bool mIsDisposed = false;

        #endregion // Fields

        #region Properties

        /// <summary>
        /// Stays null until the first DocumentLoaded that delivers a config; each reload replaces
        /// it.
        /// </summary>
        protected GroupConfig GroupConfig { get; private set; }

        public AliasDeviceDirectory AliasDeviceDirectory { get; private set; }

        protected GroupConfigHandler GroupConfigHandler { get; private set; }

        protected TargetSystemHandler TargetSystemHandler { get; private set; }

        // Tab
        public ObservableCollection<GroupConfigBaseTabViewModel> Tabs
        {
            get
            {
                if (mTabs == null)
                {
                    mTabs = new ObservableCollection<GroupConfigBaseTabViewModel>();
                }
                return mTabs;
            }
        }

        /// <summary>
        /// True before the document is loaded, when there is no handler yet, and whenever the
        /// target system is not in online view.
        /// </summary>
        public bool AreTabsEnabled
        {
            get
            {
                return TargetSystemHandler == null || !TargetSystemHandler.IsOnlineViewActivated;
            }
        }

        public bool AreTabsReadOnly
        {
            get
            {
                return !AreTabsEnabled;
            }
        }
        #endregion // Properties

        #region Constructor

        /// <summary>
        /// Setup that needs the config waits for DocumentLoaded; here the view model only listens.
        /// </summary>
        public GroupConfigViewModel(GroupConfigDocData model)
        {
            if (model == null) { throw new ArgumentNullException("model"); }

            mGroupConfigDocData = model;

            mGroupConfigDocData.DocumentLoaded += GroupConfigDocData_DocumentLoaded;
            mGroupConfigDocData.DocumentReloaded += GroupConfigDocData_DocumentReloaded;
        }

        #endregion // Constructor

        #region Event Handling

        private void GroupConfigDocData_DocumentLoaded(object sender, EventArgs e)
        {
            // Setup runs once: later loads are ignored while GroupConfig is set. A load without a
            // config leaves everything unset, so a following load can still perform the setup.
            if ((GroupConfig == null) && (mGroupConfigDocData.GroupConfig != null))
            {
                GroupConfig = mGroupConfigDocData.GroupConfig;

                AliasDeviceDirectory = mGroupConfigDocData.AliasDeviceDirectory;

                GroupConfigHandler = mGroupConfigDocData.GroupConfigHandler;
                // Reached through the directory's safety project node, so AliasDeviceDirectory
                // must be assigned before this line.
                TargetSystemHandler = AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler;

                GroupConfigBaseTabViewModel tabViewModel;

                // Tabs are added in creation order: general, ports, then process image. A factory
                // that returns null just omits that tab. The ports tab reads AliasDeviceDirectory
                // from this view model in its constructor, so the directory is assigned before the
                // tabs are created.
                tabViewModel = GroupConfigTabViewModelFactory.CreateGeneralGroupConfigTabViewModel(this, GroupConfig);
                if (tabViewModel != null)
                {
                    Tabs.Add(tabViewModel);
                }

                tabViewModel = GroupConfigTabViewModelFactory.CreateGroupPortsTabViewModel(this, GroupConfig);
                if (tabViewModel != null)
                {
                    Tabs.Add(tabViewModel);
                }

                tabViewModel = GroupConfigTabViewModelFactory.CreateGroupProcessImageTabViewModel(this, GroupConfig);
                if (tabViewModel != null)
                {
                    Tabs.Add(tabViewModel);
                }

                // Subscribing only after the tabs exist means the change handlers always refresh a
                // complete tab list.
                AliasDeviceDirectory.AliasDeviceDirectoryChanged += AliasDeviceDirectory_AliasDeviceDirectoryChanged;
                GroupConfigHandler.GroupConfigHandlerChanged += GroupConfigHandler_GroupConfigHandlerChanged;

                AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler.OnlineViewStateChanged += TargetSystemHandler_OnlineViewStateChanged;
            }
        }

        private void GroupConfigDocData_DocumentReloaded(object sender, EventArgs e)
        {
            // The new config is pushed into each tab before that tab refreshes, so the refresh
            // reads the new config.
            GroupConfig = mGroupConfigDocData.GroupConfig;

            foreach (GroupConfigBaseTabViewModel tabViewModel in Tabs)
            {
                tabViewModel.OnGroupConfigChanged(GroupConfig);

                tabViewModel.CompleteRefresh();
            }

            // Makes WPF re-query CanExecute on commands wired to CommandManager.RequerySuggested,
            // such as the alias port editor command.
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }

        private void AliasDeviceDirectory_AliasDeviceDirectoryChanged(object sender, AliasDeviceDirectoryChangedEventArgs e)
        {
            foreach (GroupConfigBaseTabViewModel tabViewModel in Tabs)
            {
                tabViewModel.CompleteRefresh();
            }

            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }

        private void GroupConfigHandler_GroupConfigHandlerChanged(object sender, GroupConfigHandlerChangedEventArgs e)
        {
            foreach (GroupConfigBaseTabViewModel tabViewModel in Tabs)
            {
                tabViewModel.CompleteRefresh();
            }

            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }

        void TargetSystemHandler_OnlineViewStateChanged(object sender, OnlineViewStateChangedEventArgs e)
        {
            // Both properties derive from the same online state, so they are announced together
            // before the tabs refresh.
            OnPropertyChanged(nameof(AreTabsEnabled), nameof(AreTabsReadOnly));

            foreach (GroupConfigBaseTabViewModel tabViewModel in Tabs)
            {
                tabViewModel.CompleteRefresh();
            }

            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }

        #endregion // Event Handling

        #region Behaviour

        /// <summary>
        /// Returns false after Dispose, because the document reference is cleared there.
        /// </summary>
        public override bool CanChange()
        {
            // There's no mGroupConfigDocData in case of errors in the document
            // (e.g. two hotkeys defined for one group). Prevent editing,
            // because editing does not make any sense anyway.
            if (mGroupConfigDocData == null) { return false; }

            return mGroupConfigDocData.CanEditFile();
        }

        /// <summary>
        /// Forwards change notifications to the document; after Dispose they are ignored.
        /// </summary>
        public override void OnChanged()
        {
            if (mGroupConfigDocData != null)
            {
                mGroupConfigDocData.OnChanged();
            }
        }

        /// <summary>
        /// Unsubscribes and disposes the tabs only once, and only when disposing is true.
        /// base.Dispose runs in finally, so it runs even if one of the steps throws.
        /// </summary>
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
                            // This handler is removed through AliasDeviceDirectory, so this block
                            // must stay ahead of the block that nulls AliasDeviceDirectory.
                            AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler.OnlineViewStateChanged -= TargetSystemHandler_OnlineViewStateChanged;
                            TargetSystemHandler = null;
                        }

                        if (AliasDeviceDirectory != null)
                        {
                            // Unregister event handler
                            AliasDeviceDirectory.AliasDeviceDirectoryChanged -= AliasDeviceDirectory_AliasDeviceDirectoryChanged;
                            AliasDeviceDirectory = null;
                        }

                        if (GroupConfigHandler != null)
                        {
                            // Unregister event handler
                            GroupConfigHandler.GroupConfigHandlerChanged -= GroupConfigHandler_GroupConfigHandlerChanged;
                            GroupConfigHandler = null;
                        }

                        if (mGroupConfigDocData != null)
                        {
                            // Unregister event handler
                            mGroupConfigDocData.DocumentLoaded -= GroupConfigDocData_DocumentLoaded;
                            mGroupConfigDocData.DocumentReloaded -= GroupConfigDocData_DocumentReloaded;
                            mGroupConfigDocData = null;
                        }

                        if (mTabs != null)
                        {
                            // Each tab is disposed before the list reference is dropped.
                            foreach (GroupConfigBaseTabViewModel tabViewModel in mTabs)
                            {
                                tabViewModel.Dispose();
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
        #endregion // Behaviour
    }
}
