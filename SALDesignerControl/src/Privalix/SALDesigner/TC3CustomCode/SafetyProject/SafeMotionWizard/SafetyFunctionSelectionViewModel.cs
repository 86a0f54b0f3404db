/*
 * Turns the wizard's device list into rows for this page: every device with IsSelected set is
 * walked channel by channel, and each SafetyFunction of a channel is wrapped in a
 * SafetyFunctionViewModel that also carries the channel and device names. The grouped
 * SafetyFunctions view is built once over the same collection, so clearing and refilling that
 * collection is all it takes to show new rows. The refill is driven from OnPropertyChanged, so it
 * needs no call from outside.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// Wizard page where the safety functions of every channel of the selected devices are ticked,
    /// grouped by device and channel. The list is rebuilt each time the page becomes current.
    /// </summary>
    class SafetyFunctionSelectionViewModel : HostWizardPageViewModelBase
    {
        /// <summary>
        /// Starts true, so the page counts as valid until IsValid is set otherwise.
        /// </summary>
        private bool mIsValid = true;
        private readonly ObservableCollection<SafetyFunctionViewModel> mSafetyFunctions;

        public SafeMotionWizard Wizard { get; private set; }

        public string Description { get { return string.Format(Resources.SafeMotionWizard_SafetyFunction, ":"); } }

        public ICollectionView SafetyFunctions { get; private set; }

        public override bool IsValid
        {
            get { return mIsValid; }
            set
            {
                if (value != mIsValid)
                {
                    mIsValid = value;
                    OnPropertyChanged("IsValid");
                }
            }
        }

        public SafetyFunctionSelectionViewModel(SafeMotionWizard wizard)
        {
            DisplayName = Resources.SafeMotionWizard_SelectSafetyFunctionDisplayName;
            Wizard = wizard;
            mSafetyFunctions = new ObservableCollection<SafetyFunctionViewModel>();
            SafetyFunctions = CollectionViewSource.GetDefaultView(mSafetyFunctions);
            // Rows are grouped by DeviceName and, inside each device, by ChannelName; the order of
            // these two adds gives that nesting.
            SafetyFunctions.GroupDescriptions.Add(new PropertyGroupDescription("DeviceName"));
            SafetyFunctions.GroupDescriptions.Add(new PropertyGroupDescription("ChannelName"));
        }

        private void UpdateSafetyFunctions()
        {
            // Clearing first keeps rows from an earlier visit from being listed twice.
            mSafetyFunctions.Clear();
            foreach (DeviceModel device in Wizard.Devices.Where(d => d.IsSelected))
            {
                // A device with no channel list adds no rows instead of failing in the loop below.
                if (device.Channels == null)
                {
                    continue;
                }
                foreach (Channel channel in device.Channels)
                {
                    foreach (SafetyFunction safetyFunction in channel.SafetyFunctions)
                    {
                        // The row carries the channel and device names because the two group
                        // descriptions read them from the row.
                        mSafetyFunctions.Add(new SafetyFunctionViewModel(safetyFunction, channel.Name, device.Name));
                    }
                }
            }
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            // The base handling runs first; the list is rebuilt only when the page becomes
            // current, not when it is left.
            base.OnPropertyChanged(propertyName);
            if (propertyName == "IsCurrentPage" && IsCurrentPage)
            {
                UpdateSafetyFunctions();
            }
        }
    }
}
