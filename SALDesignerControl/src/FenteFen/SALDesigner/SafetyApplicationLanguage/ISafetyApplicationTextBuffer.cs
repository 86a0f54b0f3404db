/*
 * Extends the Visual Studio text buffer with reading text over a start and end line-and-index
 * range, and with switching change-event subscription on and off.
 */
using Microsoft.VisualStudio.TextManager.Interop;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public interface ISafetyApplicationTextBuffer : IVsTextBuffer
    {
        int GetLineText(int iStartLine, int iStartIndex, int iEndLine, int iEndIndex, out string line);
        void SubscribeToChangeEvents();
        void UnsubscribeToChangeEvents();
    }
}
