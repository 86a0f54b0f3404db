using System;
using System.Collections.Generic;
using System.Text;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Text buffer over a list of line elements made from a model (one line per element text), so
    /// the find engine can search a designer document. The text is read-only; a derived buffer
    /// fills the lines in Reload and sets IsDirty on model changes, and the lines are rebuilt on
    /// the next read.
    /// </summary>
    public abstract class SafetyApplicationLanguageTextBufferBase<T> : ISafetyApplicationTextBuffer where T : LineElementBase
    {
        /// <summary>
        /// Line break counted between two lines in positions and in the text of a span.
        /// </summary>
        internal const string LineBreak = "\r\n";

        protected List<T> mLineBuffer = new List<T>();

        private uint mStateFlags = (uint)BUFFERSTATEFLAGS.BSF_USER_READONLY;
        private Guid mLanguageServiceId = Guid.Empty;
        private int mLockCount;

        protected SafetyApplicationLanguageTextBufferBase()
        {
        }

        /// <summary>
        /// True when the model changed since the lines were built.
        /// </summary>
        public bool IsDirty { get; set; }

        public abstract int Reload(int fUndoable);

        public abstract void SubscribeToChangeEvents();

        public abstract void UnsubscribeToChangeEvents();

        /// <summary>
        /// The line element of a buffer line, or null when the line is out of range.
        /// </summary>
        internal T GetLineElementByBufferLine(int line)
        {
            return (line >= 0 && line < mLineBuffer.Count) ? mLineBuffer[line] : null;
        }

        private void RefreshIfDirty()
        {
            if (IsDirty && mLockCount == 0)
            {
                Reload(0);
            }
        }

        private string LineText(int line)
        {
            return mLineBuffer[line].Text ?? string.Empty;
        }

        private bool IsValidLine(int line)
        {
            return line >= 0 && line < mLineBuffer.Count;
        }

        public int GetLineText(int iStartLine, int iStartIndex, int iEndLine, int iEndIndex, out string line)
        {
            line = null;
            if (!IsValidLine(iStartLine) || !IsValidLine(iEndLine) || iEndLine < iStartLine
                || iStartIndex < 0 || iStartIndex > LineText(iStartLine).Length
                || iEndIndex < 0 || iEndIndex > LineText(iEndLine).Length
                || (iStartLine == iEndLine && iEndIndex < iStartIndex))
            {
                return VSConstants.E_INVALIDARG;
            }

            if (iStartLine == iEndLine)
            {
                line = LineText(iStartLine).Substring(iStartIndex, iEndIndex - iStartIndex);
                return VSConstants.S_OK;
            }

            StringBuilder sb = new StringBuilder(LineText(iStartLine).Substring(iStartIndex));
            for (int i = iStartLine + 1; i < iEndLine; i++)
            {
                sb.Append(LineBreak).Append(LineText(i));
            }
            sb.Append(LineBreak).Append(LineText(iEndLine).Substring(0, iEndIndex));
            line = sb.ToString();
            return VSConstants.S_OK;
        }

        #region IVsTextBuffer

        public int LockBuffer()
        {
            mLockCount++;
            return VSConstants.S_OK;
        }

        public int UnlockBuffer()
        {
            if (mLockCount > 0)
            {
                mLockCount--;
            }
            return VSConstants.S_OK;
        }

        public int LockBufferEx(uint dwFlags)
        {
            return LockBuffer();
        }

        public int UnlockBufferEx(uint dwFlags)
        {
            return UnlockBuffer();
        }

        /// <summary>
        /// The lines come from the model only.
        /// </summary>
        public int InitializeContent(string pszText, int iLength)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int GetStateFlags(out uint pdwReadOnlyFlags)
        {
            pdwReadOnlyFlags = mStateFlags;
            return VSConstants.S_OK;
        }

        public int SetStateFlags(uint dwReadOnlyFlags)
        {
            mStateFlags = dwReadOnlyFlags;
            return VSConstants.S_OK;
        }

        public int GetPositionOfLine(int iLine, out int piPosition)
        {
            return GetPositionOfLineIndex(iLine, 0, out piPosition);
        }

        public int GetPositionOfLineIndex(int iLine, int iIndex, out int piPosition)
        {
            piPosition = 0;
            if (!IsValidLine(iLine) || iIndex < 0 || iIndex > LineText(iLine).Length)
            {
                return VSConstants.E_INVALIDARG;
            }
            for (int i = 0; i < iLine; i++)
            {
                piPosition += LineText(i).Length + LineBreak.Length;
            }
            piPosition += iIndex;
            return VSConstants.S_OK;
        }

        public int GetLineIndexOfPosition(int iPosition, out int piLine, out int piColumn)
        {
            piLine = 0;
            piColumn = 0;
            if (iPosition < 0)
            {
                return VSConstants.E_INVALIDARG;
            }
            int start = 0;
            for (int i = 0; i < mLineBuffer.Count; i++)
            {
                int end = start + LineText(i).Length;
                if (iPosition < end + LineBreak.Length)
                {
                    // A position inside the line break counts as the end of the line.
                    piLine = i;
                    piColumn = Math.Min(iPosition, end) - start;
                    return VSConstants.S_OK;
                }
                start = end + LineBreak.Length;
            }
            return VSConstants.E_INVALIDARG;
        }

        public int GetLengthOfLine(int iLine, out int piLength)
        {
            piLength = 0;
            if (!IsValidLine(iLine))
            {
                return VSConstants.E_INVALIDARG;
            }
            piLength = LineText(iLine).Length;
            return VSConstants.S_OK;
        }

        public int GetLineCount(out int piLineCount)
        {
            RefreshIfDirty();
            piLineCount = mLineBuffer.Count;
            return VSConstants.S_OK;
        }

        public int GetSize(out int piLength)
        {
            RefreshIfDirty();
            piLength = 0;
            for (int i = 0; i < mLineBuffer.Count; i++)
            {
                piLength += LineText(i).Length + (i > 0 ? LineBreak.Length : 0);
            }
            return VSConstants.S_OK;
        }

        public int GetLastLineIndex(out int piLine, out int piIndex)
        {
            RefreshIfDirty();
            piLine = Math.Max(0, mLineBuffer.Count - 1);
            piIndex = mLineBuffer.Count > 0 ? LineText(piLine).Length : 0;
            return VSConstants.S_OK;
        }

        public int GetLanguageServiceID(out Guid pguidLangService)
        {
            pguidLangService = mLanguageServiceId;
            return VSConstants.S_OK;
        }

        public int SetLanguageServiceID(ref Guid guidLangService)
        {
            mLanguageServiceId = guidLangService;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Nothing is edited in the buffer, so it has no undo manager.
        /// </summary>
        public int GetUndoManager(out IOleUndoManager ppUndoManager)
        {
            ppUndoManager = null;
            return VSConstants.E_NOTIMPL;
        }

        public int Reserved1() { return VSConstants.E_NOTIMPL; }
        public int Reserved2() { return VSConstants.E_NOTIMPL; }
        public int Reserved3() { return VSConstants.E_NOTIMPL; }
        public int Reserved4() { return VSConstants.E_NOTIMPL; }
        public int Reserved5() { return VSConstants.E_NOTIMPL; }
        public int Reserved6() { return VSConstants.E_NOTIMPL; }
        public int Reserved7() { return VSConstants.E_NOTIMPL; }
        public int Reserved8() { return VSConstants.E_NOTIMPL; }
        public int Reserved9() { return VSConstants.E_NOTIMPL; }
        public int Reserved10() { return VSConstants.E_NOTIMPL; }

        #endregion
    }
}
