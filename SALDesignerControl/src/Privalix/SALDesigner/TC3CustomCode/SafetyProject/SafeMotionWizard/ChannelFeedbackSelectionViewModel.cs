/*
 * Ties one channel of a device to a tree of feedback options. The constructor has the generator
 * build the tree, subscribes to every branch in it, and then derives the selected leaf. Whenever
 * any branch changes its selected child, the path from the root is walked again. The leaf at its
 * end is written into the channel as its feedback, or null when the path ends without a leaf.
 */
using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// The feedback choice of one channel of a device. The choice is a tree of branches; the leaf
    /// reached by following the selected child of each branch is the channel's feedback.
    /// </summary>
    public class ChannelFeedbackSelectionViewModel : INotifyPropertyChanged
    {
        private readonly DeviceModel mDevice;
        private readonly Channel mChannel;
        private IFeedbackSelectionLeafVm mSelectedFeedbackViewModel;

        public event PropertyChangedEventHandler PropertyChanged;

        public string SystemManagerKey { get { return mDevice.SystemManagerKey; } }

        public string Device { get { return mDevice.Name; } }

        public string ChannelName { get { return mChannel.Name; } }

        public IFeedbackSelectionNodeVm Choice { get; private set; }

        public IFeedbackSelectionLeafVm SelectedFeedbackViewModel
        {
            get { return mSelectedFeedbackViewModel; }
            private set
            {
                if (value != mSelectedFeedbackViewModel)
                {
                    mSelectedFeedbackViewModel = value;
                    // The channel is written only when the leaf really changes; a path that ends
                    // without a leaf clears the channel's feedback.
                    mChannel.Feedback = value != null ? value.Feedback : null;
                    OnPropertyChanged("SelectedFeedbackViewModel");
                }
            }
        }

        internal ChannelFeedbackSelectionViewModel(DeviceModel device, Channel channel, IFeedbackChoiceVmGenerator feedbackChoiceGenerator)
        {
            mDevice = device;
            mChannel = channel;
            Choice = feedbackChoiceGenerator.CreateChoice(device, channel);
            // Subscribes before the first update. That update then sets the channel's feedback
            // from whatever selection the generator left in the tree.
            Subscribe(Choice);
            UpdateSelectedFeedback();
        }

        /// <summary>
        /// Recurses only through branches; a leaf ends the recursion. Only the children present at
        /// this call are subscribed.
        /// </summary>
        private void Subscribe(IFeedbackSelectionNodeVm node)
        {
            IFeedbackSelectionBranchVm branch = node as IFeedbackSelectionBranchVm;
            if (branch == null)
            {
                return;
            }
            branch.SelectedChildChanged += Branch_SelectedChildChanged;
            foreach (IFeedbackSelectionNodeVm child in branch.Children)
            {
                Subscribe(child);
            }
        }

        /// <summary>
        /// Fires for a change in any branch, including one off the selected path. In that case the
        /// walk finds the same leaf, and the setter raises nothing.
        /// </summary>
        private void Branch_SelectedChildChanged(object sender, SelectedChildChangedEventArgs e)
        {
            UpdateSelectedFeedback();
        }

        private void UpdateSelectedFeedback()
        {
            IFeedbackSelectionNodeVm node = Choice;
            // Example: the root selects branch B and B selects leaf L, so the loop stops at L. A
            // branch with no selected child yields null and also ends the loop.
            while (node is IFeedbackSelectionBranchVm)
            {
                node = ((IFeedbackSelectionBranchVm)node).SelectedChild;
            }
            SelectedFeedbackViewModel = node as IFeedbackSelectionLeafVm;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
