/*
 * Hosts the tabs of one alias device editor window. The constructor only subscribes to the doc
 * data's load, reload and change events. The tab view models are built the first time a loaded
 * document supplies an alias device. After that, each reload, alias device change, directory
 * change or online-view switch becomes a complete refresh of every tab, followed by a command
 * requery. Tabs are enabled only while the target system is not in online view. Edit permission
 * and change notification are passed through to the doc data, and Dispose detaches every handler
 * this class attached and disposes the tabs.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    /// <summary>
    /// Class representing the whole Alias device window. The content of the tabs is
    /// provided by AliasDeviceTabViewModel which is hold in the Tabs list. 
    /// </summary>
    public class AliasDeviceViewModel : AliasDeviceBaseViewModel
    {
        #region Members

        /// <summary>
        /// Reference to the doc data that provides all the infos about the alias device.
        /// </summary>
        private AliasDeviceDocData mAliasDeviceDocData = null;

        /// <summary>
        /// Hold the alias device.
        /// </summary>
        protected AliasDevice AliasDevice { get; private set; }

        /// <summary>
        /// Hold the alias device directory.
        /// </summary>
        protected AliasDeviceDirectory AliasDeviceDirectory { get; private set; }

        /// <summary>
        /// Taken from the safety project node on the first document load and cleared in Dispose;
        /// while it is null, AreTabsEnabled reports the tabs as enabled.
        /// </summary>
        protected TargetSystemHandler TargetSystemHandler { get; private set; }

        /// <summary>
        /// Property defining the side-tab controls (General, Safety Parameter,...)
        /// </summary>
        private ObservableCollection<AliasDeviceTabViewModel> mTabs = null;

        /// <summary>
        /// Indicating whether the object has been disposed. 
        /// </summary>
        private bool mIsDisposed = false;

        #endregion

        #region Properties

        #region ViewModel

        /// <summary>
        /// Created on first read, so callers never see null; the order of the items is the order in
        /// which AliasDeviceDocData_DocumentLoaded adds them, and a read after Dispose yields a
        /// fresh empty collection.
        /// </summary>
        public ObservableCollection<AliasDeviceTabViewModel> Tabs
        {
            get
            {
                if (mTabs == null)
                {
                    mTabs = new ObservableCollection<AliasDeviceTabViewModel>();
                }

                return mTabs;
            }
        }

        #endregion
        #region GUI

        /// <summary>
        /// True before the first load and after Dispose (no handler), or whenever online view is
        /// off; TargetSystemHandler_OnlineViewStateChanged raises it together with AreTabsReadOnly.
        /// </summary>
        public bool AreTabsEnabled
        {
            get
            {
                return (TargetSystemHandler == null || !TargetSystemHandler.IsOnlineViewActivated);
            }
        }

        public bool AreTabsReadOnly
        {
            get
            {
                return !AreTabsEnabled;
            }
        }

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor. 
        /// </summary>
        public AliasDeviceViewModel(AliasDeviceDocData model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            //Initialize alias device over the corresponding doc data.
            mAliasDeviceDocData = model;
            // Until DocumentLoaded fires with a device, AliasDevice, AliasDeviceDirectory and
            // TargetSystemHandler stay null and Tabs stays empty.
            mAliasDeviceDocData.DocumentLoaded += AliasDeviceDocData_DocumentLoaded;
            mAliasDeviceDocData.DocumentReloaded += AliasDeviceDocData_DocumentReloaded;
            mAliasDeviceDocData.AliasDeviceHasChanged += AliasDeviceDocData_AliasDeviceHasChanged;
        }

        #endregion

        #region Event handling 

        /// <summary>
        /// Runs its body only while no alias device has been taken yet and the doc data now has
        /// one; later load events are ignored, and a load without a device leaves initialization
        /// for a following load.
        /// </summary>
        void AliasDeviceDocData_DocumentLoaded(object sender, EventArgs e)
        {
            //Initialize alias device once
            if (this.AliasDevice == null && mAliasDeviceDocData.AliasDevice != null)
            {
                this.AliasDevice = mAliasDeviceDocData.AliasDevice;
                this.AliasDeviceDirectory = mAliasDeviceDocData.AliasDevice.AliasDeviceDirectory;
                this.TargetSystemHandler = this.AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler;
                // Each factory call returns null for device types it has no tab for, hence the
                // checks; for example, a CustomFsoeAliasDevice gets linking, connection and
                // process image tabs but no safety parameters tab, because
                // CreateSafetyParametersTabViewModel has no branch for that type.
                AliasDeviceTabViewModel linkingTabViewModel = AliasDeviceTabViewModelFactory.CreateLinkingTabViewModel(this, this.AliasDevice);
                if (linkingTabViewModel != null)
                {
                    this.Tabs.Add(linkingTabViewModel);
                }
                AliasDeviceTabViewModel connectionTabViewModel = AliasDeviceTabViewModelFactory.CreateConnectionTabViewModel(this, this.AliasDevice);
                if (connectionTabViewModel != null)
                {
                    this.Tabs.Add(connectionTabViewModel);
                }
                AliasDeviceTabViewModel safetyParametersTabViewModel = AliasDeviceTabViewModelFactory.CreateSafetyParametersTabViewModel(this, this.AliasDevice);
                if (safetyParametersTabViewModel != null)
                {
                    this.Tabs.Add(safetyParametersTabViewModel);
                }

                // Only produced when the device's Type is in the AX5805 list and the device is an
                // EsiFsoeAliasDevice, and then it sits between the safety parameters and process
                // image tabs.
                AliasDeviceTabViewModel specialAx5805SafetyParametersTabViewModel = AliasDeviceTabViewModelFactory.CreateSpecialAx5805SafetyParametersTabViewModel(this, this.AliasDevice);
                if (specialAx5805SafetyParametersTabViewModel != null)
                {
                    this.Tabs.Add(specialAx5805SafetyParametersTabViewModel);
                }

                AliasDeviceTabViewModel processImageTabViewModel = AliasDeviceTabViewModelFactory.CreateProcessImageTabViewModel(this, this.AliasDevice);
                if (processImageTabViewModel != null)
                {
                    this.Tabs.Add(processImageTabViewModel);
                }
            
                AliasDeviceTabViewModel localSafetyParametersTabViewModel = AliasDeviceTabViewModelFactory.CreateLocalSafetyParametersTabViewModel(this, this.AliasDevice);
                if (localSafetyParametersTabViewModel != null)
                {
                    this.Tabs.Add(localSafetyParametersTabViewModel);
                }

                // Depends only on CanHaveInternalIOs, not on the concrete device type, unlike the
                // local safety parameters tab above, which also requires an EsiFsoeAliasDevice.
                AliasDeviceTabViewModel localProcessImageTabViewModel = AliasDeviceTabViewModelFactory.CreateLocalProcessImageTabViewModel(this, this.AliasDevice);
                if (localProcessImageTabViewModel != null)
                {
                    this.Tabs.Add(localProcessImageTabViewModel);
                }

                // These two subscriptions are made only on the first load, inside the guarded
                // block, and are undone in Dispose.
                this.AliasDeviceDirectory.AliasDeviceDirectoryChanged += new EventHandler<AliasDeviceDirectoryChangedEventArgs>(AliasDeviceDirectory_AliasDeviceDirectoryChanged);
                this.AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler.OnlineViewStateChanged += TargetSystemHandler_OnlineViewStateChanged;
            }
        }

        /// <summary>
        /// Keeps the existing tab instances and hands each the new device object before refreshing
        /// it; the tab set is not rebuilt, so the reloaded device must keep its concrete type,
        /// since tabs such as the custom FSoE ones throw ArgumentException otherwise.
        /// </summary>
        private void AliasDeviceDocData_DocumentReloaded(object sender, EventArgs e)
        {
            // Update alias reference
            this.AliasDevice = mAliasDeviceDocData.AliasDevice;

            foreach (AliasDeviceTabViewModel tab in this.Tabs)
            {
                tab.OnAliasChanged(this.AliasDevice);
                tab.CompleteRefresh();
            }

            // Makes WPF re-evaluate CanExecute of the commands bound in the tabs, whose
            // availability may have changed with the refreshed state.
            CommandManager.InvalidateRequerySuggested();
        }

        private void AliasDeviceDocData_AliasDeviceHasChanged(object sender, EventArgs e)
        {
            foreach (AliasDeviceTabViewModel tab in this.Tabs)
            {
                tab.CompleteRefresh();
            }

            CommandManager.InvalidateRequerySuggested();
        }

        void AliasDeviceDirectory_AliasDeviceDirectoryChanged(object sender, AliasDeviceDirectoryChangedEventArgs e)
        {
            foreach (AliasDeviceTabViewModel tab in this.Tabs)
            {
                tab.CompleteRefresh();
            }

            CommandManager.InvalidateRequerySuggested();
        }

        void TargetSystemHandler_OnlineViewStateChanged(object sender, OnlineViewStateChangedEventArgs e)
        {
            // Both properties derive from IsOnlineViewActivated, so both are raised so the
            // bindings re-read them.
            OnPropertyChanged("AreTabsEnabled", "AreTabsReadOnly");

            foreach (AliasDeviceTabViewModel tab in this.Tabs)
            {
                tab.CompleteRefresh();
            }

            CommandManager.InvalidateRequerySuggested();
        }

        #endregion

        #region AliasDeviceBaseViewModel methods

        /// <summary>
        /// <see cref="AliasDeviceBaseViewModel.CanChange()"/>.
        /// </summary>
        public override bool CanChange()
        {
            // Without doc data, which is the state after Dispose, nothing may be edited.
            if (mAliasDeviceDocData == null)
            {
                return false;
            }

            return mAliasDeviceDocData.CanEditFile();
        }

        /// <summary>
        /// <see cref="AliasDeviceBaseViewModel.OnChanged()"/>.
        /// </summary>
        public override void OnChanged()
        {
            if (mAliasDeviceDocData != null)
            {
                mAliasDeviceDocData.OnChanged();
            }
        }

        /// <summary>
        /// mIsDisposed makes repeated calls skip the cleanup, and the finally block runs
        /// base.Dispose even if a detach throws.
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
                            // The handler is reached through AliasDeviceDirectory here, so this
                            // block must run before the directory reference is cleared below.
                            this.AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler.OnlineViewStateChanged -= TargetSystemHandler_OnlineViewStateChanged;
                            TargetSystemHandler =  null;
                        }

                        if (this.AliasDeviceDirectory != null)
                        {
                            this.AliasDeviceDirectory.AliasDeviceDirectoryChanged -= AliasDeviceDirectory_AliasDeviceDirectoryChanged;
                            this.AliasDeviceDirectory = null;
                        }

                        if (mAliasDeviceDocData != null)
                        {
                            mAliasDeviceDocData.DocumentLoaded -= AliasDeviceDocData_DocumentLoaded;
                            mAliasDeviceDocData.DocumentReloaded -= AliasDeviceDocData_DocumentReloaded;
                            mAliasDeviceDocData.AliasDeviceHasChanged -= AliasDeviceDocData_AliasDeviceHasChanged;
                            mAliasDeviceDocData = null;
                        }

                        if (mTabs != null)
                        {
                            // Tabs are disposed before the collection is dropped, so a tab's own
                            // cleanup runs while it is still owned by this view model.
                            foreach (AliasDeviceTabViewModel tab in mTabs)
                            {
                                tab.Dispose();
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

        #endregion
    }
}
