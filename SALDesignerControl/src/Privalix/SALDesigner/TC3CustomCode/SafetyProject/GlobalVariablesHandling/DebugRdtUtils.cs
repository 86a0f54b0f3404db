/*
 * Declares a static ShowRdt method that takes a message, a running document table and an optional
 * document cookie, and does nothing with them.
 */
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling
{
    internal static class DebugRdtUtils
    {
        public static void ShowRdt(string msg,
            IVsRunningDocumentTable rdt,
            uint markDocCookie = 0)
        {
        }
    }
}
