/*
 * Holds one level of a channel's feedback choice. Its children are further branches or leaves, and
 * SelectedChild holds at most one node. Changing the selection first raises PropertyChanged for
 * bindings, then SelectedChildChanged with the old and new child. The channel's view model listens
 * for SelectedChildChanged to walk the tree again.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// A choice between feedback options (branches or leaves) of a channel; one child is selected.
    /// </summary>
    class FeedbackSelectionBranchVm : IFeedbackSelectionBranchVm, INotifyPropertyChanged
    {
        private IFeedbackSelectionNodeVm mSelectedChild;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<SelectedChildChangedEventArgs> SelectedChildChanged;

        public string SelectionName { get; set; }

        public string Description { get; set; }

        public string SharedSizeGroup { get; set; }

        public ObservableCollection<IFeedbackSelectionNodeVm> Children { get; private set; }

        public IFeedbackSelectionNodeVm SelectedChild
        {
            get { return mSelectedChild; }
            set
            {
                // Reassigning the current child raises neither event.
                if (value != mSelectedChild)
                {
                    IFeedbackSelectionNodeVm oldSelection = mSelectedChild;
                    mSelectedChild = value;
                    // Bindings are told first, so they already show the new child when listeners
                    // of SelectedChildChanged run.
                    OnPropertyChanged("SelectedChild");
                    EventHandler<SelectedChildChangedEventArgs> handler = SelectedChildChanged;
                    if (handler != null)
                    {
                        handler(this, new SelectedChildChangedEventArgs(oldSelection, value));
                    }
                }
            }
        }

        public FeedbackSelectionBranchVm()
        {
            Children = new ObservableCollection<IFeedbackSelectionNodeVm>();
        }

        /// <summary>
        /// Selects the first child.
        /// </summary>
        public void ResetSelection()
        {
            // An empty branch ends up with no selection. If the first child is already selected,
            // nothing is raised.
            SelectedChild = Children.FirstOrDefault();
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
