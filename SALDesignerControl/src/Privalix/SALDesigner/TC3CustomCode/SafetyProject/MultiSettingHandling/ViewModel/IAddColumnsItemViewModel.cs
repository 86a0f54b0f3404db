/*
 * Check box state for an add-columns item; only IsChecked is writable, while enabled and visible
 * are read-only.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel
{
    public interface IAddColumnsItemViewModel
    {
        bool IsChecked { get; set; }
        bool IsCheckboxEnabled { get; }
        bool IsCheckboxVisible { get; }
    }
}
