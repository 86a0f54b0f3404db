/*
 * Selects what to print: All is 1, and single sections follow from 2 to 5.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public enum Content : uint
    {
        All = 1,
        AliasDevices = 2,
        Variables = 3,
        FunctionBlocks = 4,
        UserFBs = 5,
    }
}
