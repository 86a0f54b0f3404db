/*
 * Numbers the printed report's chapters as unsigned values, from Title at 1 to UserFBs at 7.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public enum Chapter : uint
    {
        Title = 1,
        OverviewContent = 2,
        TargetSystem = 3,
        AliasDevices = 4,
        Variables = 5,
        FunctionBlocks = 6,
        UserFBs = 7
    }
}
