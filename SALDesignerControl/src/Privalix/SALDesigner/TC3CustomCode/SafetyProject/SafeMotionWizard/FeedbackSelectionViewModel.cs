/*
 * Backs a wizard page where a feedback is chosen for each channel of the devices selected in the
 * wizard. When the page becomes current, it rebuilds a flat channel list from the selected
 * devices. It reuses per-channel view models cached by channel, so earlier choices come back. When
 * the page stops being current, the list is emptied and its change handlers are removed. The list
 * is shown through a collection view grouped by SystemManagerKey, then Device. IsValid is
 * recomputed whenever the list is rebuilt or any listed channel view model raises PropertyChanged.
 */
using Properties = Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    class FeedbackSelectionViewModel : HostWizardPageViewModelBase
    {
        private bool mIsValid;

        // direct access to ChannelFeedbackSelectionVms is needed:
        // for storing the selection (before leaving the wizard page during Wizard.Execute)
        // filling Wizard.Channels during execution of the Add Controller Wizard
        Dictionary<Channel, ChannelFeedbackSelectionViewModel> mViewModels;

        // build from mViewModels
        ObservableCollection<ChannelFeedbackSelectionViewModel> mChannels;

        // view and group mChannels by device
        ICollectionView mChannelsCollView;

        public FeedbackSelectionViewModel(SafeMotionWizard wizard)
        {
            DisplayName = Properties.Resources.SafeMotionWizard_SelectFeedbacks;

            Wizard = wizard;

            mViewModels = new Dictionary<Channel, ChannelFeedbackSelectionViewModel>();

            mChannels = new ObservableCollection<ChannelFeedbackSelectionViewModel>();

            // The UI binds to the default view over mChannels. The two group descriptions nest, so
            // channels appear under SystemManagerKey groups, each split by Device.
            Channels = CollectionViewSource.GetDefaultView(mChannels);
            Channels.GroupDescriptions.Add(new PropertyGroupDescription("SystemManagerKey"));

            Channels.GroupDescriptions.Add(new PropertyGroupDescription("Device"));
        }

        private void UpdateChannels()
        {
            ClearChannels();

            // update channels from devices
            foreach (var device in Wizard.Devices.Where(d => d.IsSelected))
            {
                foreach (var channel in device.Channels)
                {
                    ChannelFeedbackSelectionViewModel cfsvm = null;
                    // try to restore selected feedback for channel
                    if(!mViewModels.TryGetValue(channel, out cfsvm))
                    {
                        cfsvm = new ChannelFeedbackSelectionViewModel(device, channel, device.FeedbackChoiceGenerator);

                        mViewModels.Add(channel, cfsvm);
                    }

                    if (cfsvm != null)
                    {
                        // Each listed view model is subscribed here and unsubscribed in
                        // ClearChannels, which runs at the start of every rebuild, so no channel
                        // is subscribed twice.
                        cfsvm.PropertyChanged += ChannelFeedbackSelectionViewModel_PropertyChanged;
                        mChannels.Add(cfsvm);
                    }

                }
            }

            UpdateIsValid();
        }

        private void ChannelFeedbackSelectionViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateIsValid();
        }

        private void ClearChannels()
        {
            foreach (var oldChannel in mChannels)
            {
                oldChannel.PropertyChanged -= ChannelFeedbackSelectionViewModel_PropertyChanged;
            }

            mChannels.Clear();
        }

        private void UpdateIsValid()
        {
            // All is true on an empty list, so with no selected devices or channels the page
            // counts as valid.
            IsValid = (mChannels.All(c => c.SelectedFeedbackViewModel != null));
        }

        #region Properties

        public SafeMotionWizard Wizard { get; private set; }

        public string Description { get { return string.Format(Properties.Resources.SafeMotionWizard_SelectAttachedFeedbackPerChannel, ":"); } }

        public ICollectionView Channels
        {
            get => mChannelsCollView;
            private set
            {
                if (value != mChannelsCollView)
                {
                    mChannelsCollView = value;
                    OnPropertyChanged(nameof(Channels));
                }
            }
        }

        public override bool IsValid
        {
            get => mIsValid;
            set
            {
                if (value != mIsValid)
                {
                    mIsValid = value;
                    OnPropertyChanged(nameof(IsValid));
                }
            }
        }
        #endregion

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // Entering the page rebuilds the list from the current device selection. Leaving it
            // detaches and clears the list, while mViewModels keeps the selections.
            if (propertyName == nameof(IsCurrentPage))
            {
                if (IsCurrentPage)
                {
                    UpdateChannels();
                }
                else
                {
                    ClearChannels();
                }
            }
        }
    }
}
