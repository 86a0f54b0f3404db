/*
 * Kinds of change reported for an application language, with initial addition kept separate from
 * an ordinary add.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling
{
    public enum ApplicationLanguageChangedType
    {
        AppLangAdded,
        AppLangInitAdded,
        AppLangRenamed,
        AppLangChanged,
        AppLangRemoved,
    }
}
