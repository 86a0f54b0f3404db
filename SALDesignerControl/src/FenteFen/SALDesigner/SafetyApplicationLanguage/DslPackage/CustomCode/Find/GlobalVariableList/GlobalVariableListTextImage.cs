/*
 * Text image over a global variable list buffer; all of its behaviour comes from
 * SafetyApplicationLanguageTextImageBase, and this type only fixes which buffer type it takes.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.Find.GlobalVariableList
{
    using Microsoft.VisualStudio.TextManager.Interop;

    public class GlobalVariableListTextImage : SafetyApplicationLanguageTextImageBase
    {
        internal GlobalVariableListTextImage(GlobalVariableListTextBuffer buffer) : base(buffer)
        {
        }
    }
}
