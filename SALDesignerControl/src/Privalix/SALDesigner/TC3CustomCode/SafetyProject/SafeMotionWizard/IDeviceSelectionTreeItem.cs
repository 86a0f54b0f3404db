/*
 * Tree node that recomputes its IsVisible from a filter predicate.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    internal interface IDeviceSelectionTreeItem
    {
        bool IsVisible { get; }
        void UpdateVisibility(System.Predicate<object> filter);
    }
}
