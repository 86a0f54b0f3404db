/*
 * Text image tied to a SafetyApplicationLanguageTextBuffer, which it only passes to its base class
 * when constructed.
 */
using System.Runtime.InteropServices;

using Microsoft.VisualStudio.TextManager.Interop;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [ComVisible(true)]
    public class SafetyApplicationLanguageTextImage : SafetyApplicationLanguageTextImageBase
    {
        internal SafetyApplicationLanguageTextImage(SafetyApplicationLanguageTextBuffer buffer) : base(buffer) { }
    }
}
