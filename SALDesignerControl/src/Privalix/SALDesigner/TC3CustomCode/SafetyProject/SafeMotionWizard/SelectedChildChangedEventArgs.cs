/*
 * Event data holding the child node that was selected before a change and the one selected after
 * it, both set once in the constructor.
 */
using System;
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    class SelectedChildChangedEventArgs : EventArgs
    {
        public IFeedbackSelectionNodeVm OldSelection { get; private set; }
        public IFeedbackSelectionNodeVm NewSelection { get; private set; }

        public SelectedChildChangedEventArgs(IFeedbackSelectionNodeVm oldSelection, IFeedbackSelectionNodeVm newSelection)
        {
            OldSelection = oldSelection;
            NewSelection = newSelection;
        }
    }
}
