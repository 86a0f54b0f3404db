/*
 * Kinds of folder in a safety project, numbered from Normal (0) to GlobalVariableLists (10)
 * without gaps.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    public enum FolderType
    {
        Normal = 0,
        TwinSafeGroup = 1,
        FSOEDevices = 2,
        GeneratedCode = 3,
        Header = 4,
        Source = 5,
        FSOEDevicesSubFolder = 6,
        Test = 7,
        Analysis = 8,
        UserFBs = 9,
        GlobalVariableLists = 10
    }
}
