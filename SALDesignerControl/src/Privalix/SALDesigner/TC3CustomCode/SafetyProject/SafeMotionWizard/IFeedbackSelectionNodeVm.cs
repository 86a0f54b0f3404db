/*
 * A node in the feedback-selection tree, with a selection name, its branch parent and property
 * change notification.
 */
using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    interface IFeedbackSelectionNodeVm : INotifyPropertyChanged
    {
        string SelectionName { get; }

        IFeedbackSelectionBranchVm Parent { get; }
    }
}
