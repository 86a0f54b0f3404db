/*
 * Category of a hash value list: none, HW, SW or MS.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    public enum HashValueListCategory
    {
        None = 0,
        HW = 1,
        SW = 2,
        MS = 3,
    }
}
