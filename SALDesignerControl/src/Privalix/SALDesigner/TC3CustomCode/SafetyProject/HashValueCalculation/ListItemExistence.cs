/*
 * Whether a list item is present normally, newly added, or missing.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    public enum ListItemExistence
    {
        Normal,
        New,
        Missing
    }
}
