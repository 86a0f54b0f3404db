using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    partial class SafeMotionProjectFilesGenerator : ProjectFilesGeneratorBase
    {
    }
}
