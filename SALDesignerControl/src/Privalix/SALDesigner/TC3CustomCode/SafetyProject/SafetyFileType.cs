/*
 * Kinds of file in a safety project, numbered from None (0) to MultiSetting (15) without gaps, so
 * each value stands for one kind.
 */
using Privalix.TwinCAT.XAE.Vsx;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    internal enum SafetyFileType
    {
        None = 0,
        DeviceStructure = 1,
        ApplicationLanguage = 2,
        CSource = 3,
        CHeader = 4,
        TargetSystemConfig = 5,
        ProjectLUTSConfig = 6,
        ProjectDTSConfig = 7,
        GroupConfig = 8,
        ModuleDB = 9,
        VsProject = 10,
        UserFB = 11,
        DgmlGraph = 12,
        GlobalVariableList = 13,
        HashValueCalculator = 14,
        MultiSetting = 15
    }
}
