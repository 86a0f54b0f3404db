/*
 * The two kinds of application language: the graphical editor or SafetyC.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling
{
    public enum ApplicationLanguageEnum
    {
        GraphicalEditor,
        SafetyC,
    }
}
