/*
 * Inner node of the feedback selection tree. It holds observable child nodes and one selected
 * child, raises SelectedChildChanged when that child changes, and offers a method to reset the
 * selection.
 */
using System;
using System.Collections.ObjectModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    internal interface IFeedbackSelectionBranchVm : IFeedbackSelectionNodeVm
    {
        event EventHandler<SelectedChildChangedEventArgs> SelectedChildChanged;
        IFeedbackSelectionNodeVm SelectedChild { get; set; }
        ObservableCollection<IFeedbackSelectionNodeVm> Children { get; }
        void ResetSelection();
    }
}
