// Stand-in for Visual Studio's status bar service (SVsStatusbar) that the safety project asks its
// package for: the verification's progress bar (003's VisualStudioProgressBar) runs its progress on
// it. Keeps the text and the progress shown; nothing is drawn. Written from the callers.
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace Host
{
    public class StatusBar : IVsStatusbar
    {
        private uint lastCookie;

        /// <summary>The text shown, and the progress's label, step and steps (0 once cleared).</summary>
        public string Text { get; private set; }
        public string ProgressLabel { get; private set; }
        public uint ProgressStep { get; private set; }
        public uint ProgressSteps { get; private set; }

        public int Progress(ref uint pdwCookie, int fInProgress, string pwszLabel, uint nComplete, uint nTotal)
        {
            if (pdwCookie == 0) pdwCookie = ++lastCookie;
            ProgressLabel = fInProgress != 0 ? pwszLabel : null;
            ProgressStep = fInProgress != 0 ? nComplete : 0;
            ProgressSteps = fInProgress != 0 ? nTotal : 0;
            return VSConstants.S_OK;
        }

        public int SetText(string pszText) { Text = pszText; return VSConstants.S_OK; }
        public int GetText(out string pszText) { pszText = Text; return VSConstants.S_OK; }
        public int Clear() { Text = null; return VSConstants.S_OK; }
        public int SetColorText(string pszText, uint crForeColor, uint crBackColor) { return SetText(pszText); }
        public int Animation(int fOnOff, ref object pvIcon) { return VSConstants.S_OK; }
        public int SetInsMode(ref object pvInsMode) { return VSConstants.S_OK; }
        public int SetLineChar(ref object pvLine, ref object pvChar) { return VSConstants.S_OK; }
        public int SetLineColChar(ref object pvLine, ref object pvCol, ref object pvChar) { return VSConstants.S_OK; }
        public int SetSelMode(ref object pvSelMode) { return VSConstants.S_OK; }
        public int SetXYWH(ref object pvX, ref object pvY, ref object pvW, ref object pvH) { return VSConstants.S_OK; }
        public int FreezeOutput(int fFreeze) { return VSConstants.S_OK; }
        public int IsFrozen(out int pfFrozen) { pfFrozen = 0; return VSConstants.S_OK; }
        public int GetFreezeCount(out int plCount) { plCount = 0; return VSConstants.S_OK; }
        public int IsCurrentUser(IVsStatusbarUser pUser, ref int pfCurrent) { pfCurrent = 0; return VSConstants.S_OK; }
    }
}
