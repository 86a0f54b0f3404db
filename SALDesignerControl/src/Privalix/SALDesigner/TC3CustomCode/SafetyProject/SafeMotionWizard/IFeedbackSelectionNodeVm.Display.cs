/*
 * Display texts shared by every feedback selection node, plus a shared size group name for
 * aligning columns.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    public interface IFeedbackSelectionNodeVm
    {
        string Description { get; }
        string SelectionName { get; }
        string SharedSizeGroup { get; }
    }
}
