/*
 * Base of every link kind; it supplies only text for display.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    public interface ILink
    {
        string DisplayText { get; }
    }
}
