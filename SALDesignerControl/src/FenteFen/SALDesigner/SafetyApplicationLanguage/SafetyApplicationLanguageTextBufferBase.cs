/*
 * Exposes a list of line elements as a read-only IVsTextLines buffer. Line n is the Text of
 * element n, with null read as empty, and every position or span counts a two-character CRLF
 * between lines. The abstract Reload rebuilds the lines when IsDirty is set and no lock is held;
 * the line count, size, last-line and line-data queries trigger this check. Span, position and
 * line reads check line and column bounds and return E_INVALIDARG instead of throwing. Editing
 * returns E_ACCESSDENIED, and markers, undo and events return E_NOTIMPL. Line data handed out
 * lives in COM task memory that the matching release call frees.
 */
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
    public abstract class SafetyApplicationLanguageTextBufferBase<T> : ISafetyApplicationTextBuffer, IVsTextLines where T : LineElementBase
    {
        /// <summary>
        /// Line break counted between two lines in positions and in the text of a span.
        /// </summary>
        internal const string LineBreak = "\r\n";

        /// <summary>
        /// Index i holds buffer line i; Reload in a derived buffer fills it, and every read in this
        /// class goes through this list.
        /// </summary>
        protected List<T> mLineBuffer = new List<T>();

        /// <summary>
        /// Starts as user read-only. SetStateFlags overwrites all bits, but the editing methods
        /// return E_ACCESSDENIED whatever the flags say.
        /// </summary>
        private uint mStateFlags = (uint)BUFFERSTATEFLAGS.BSF_USER_READONLY;
        private Guid mLanguageServiceId = Guid.Empty;
        /// <summary>
        /// Number of outstanding LockBuffer calls. While it is above zero a dirty buffer is not
        /// rebuilt, so a caller holding the lock keeps reading the same lines.
        /// </summary>
        private int mLockCount;

        protected SafetyApplicationLanguageTextBufferBase()
        {
        }

        /// <summary>
        /// True when the model changed since the lines were built.
        /// </summary>
        public bool IsDirty { get; set; }

        /// <summary>
        /// Rebuilds mLineBuffer from the model; RefreshIfDirty calls it with fUndoable 0.
        /// </summary>
        public abstract int Reload(int fUndoable);

        public abstract void SubscribeToChangeEvents();

        public abstract void UnsubscribeToChangeEvents();

        /// <summary>
        /// The line element of a buffer line, or null when the line is out of range.
        /// </summary>
        internal T GetLineElementByBufferLine(int line)
        {
            // An out-of-range line gives null here instead of the exception that indexing in
            // LineText would raise.
            return (line >= 0 && line < mLineBuffer.Count) ? mLineBuffer[line] : null;
        }

        /// <summary>
        /// A rebuild is deferred while locked: a dirty buffer read under a lock returns the old
        /// lines until the last UnlockBuffer and the next refreshing query.
        /// </summary>
        private void RefreshIfDirty()
        {
            if (IsDirty && mLockCount == 0)
            {
                Reload(0);
            }
        }

        private string LineText(int line)
        {
            // Callers check the range first, since this indexes the list directly; a null element
            // text counts as zero characters in every length, position and span.
            return mLineBuffer[line].Text ?? string.Empty;
        }

        private bool IsValidLine(int line)
        {
            return line >= 0 && line < mLineBuffer.Count;
        }

        public int GetLineText(int iStartLine, int iStartIndex, int iEndLine, int iEndIndex, out string line)
        {
            line = null;
            // Everything is checked before any Substring: both lines in range, the end line not
            // before the start line, both columns within 0 to the line's length (the length itself
            // means end of line), and on one line the end column not before the start.
            if (!IsValidLine(iStartLine) || !IsValidLine(iEndLine) || iEndLine < iStartLine
                || iStartIndex < 0 || iStartIndex > LineText(iStartLine).Length
                || iEndIndex < 0 || iEndIndex > LineText(iEndLine).Length
                || (iStartLine == iEndLine && iEndIndex < iStartIndex))
            {
                return VSConstants.E_INVALIDARG;
            }

            if (iStartLine == iEndLine)
            {
                // Example: line "abcd" with columns 1 to 3 gives "bc"; equal columns give an empty
                // string.
                line = LineText(iStartLine).Substring(iStartIndex, iEndIndex - iStartIndex);
                return VSConstants.S_OK;
            }

            // A multi-line span is the tail of the start line, each whole middle line, then the
            // head of the end line, joined with CRLF. Example: lines "ab", "cd", "ef" and span
            // (0,1)-(2,1) give "b\r\ncd\r\ne".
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
            // Locks nest, and each one needs its own UnlockBuffer.
            mLockCount++;
            return VSConstants.S_OK;
        }

        public int UnlockBuffer()
        {
            // Extra unlocks are ignored, so the count never goes below zero.
            if (mLockCount > 0)
            {
                mLockCount--;
            }
            return VSConstants.S_OK;
        }

        public int LockBufferEx(uint dwFlags)
        {
            // The flags are ignored; the extended lock is the same counted lock.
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
            // Uses the same column rule as GetLineText: iIndex may equal the line's length.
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
                    // The last line also accepts the two positions after its end, and both map to
                    // its last column.
                    piColumn = Math.Min(iPosition, end) - start;
                    return VSConstants.S_OK;
                }
                start = end + LineBreak.Length;
            }
            // Reached for positions past the last line's break, and for every position when there
            // are no lines.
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
            // The count is taken after a pending rebuild, so it matches the lines that later reads
            // see.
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
                // Breaks count only between lines, so lines "abc", "de" give 3 + 2 + 2 = 7, and an
                // empty buffer gives 0.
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

        #region IVsTextLines

        /// <summary>
        /// The line's text in memory the caller frees with ReleaseLineData.
        /// </summary>
        public int GetLineData(int iLine, LINEDATA[] pLineData, MARKERDATA[] pMarkerData)
        {
            // The rebuild comes before the range check, so iLine is checked against the fresh
            // lines.
            RefreshIfDirty();
            if (!IsValidLine(iLine) || pLineData == null || pLineData.Length == 0)
            {
                return VSConstants.E_INVALIDARG;
            }
            // The string is copied into COM task memory that the caller owns until it calls
            // ReleaseLineData.
            pLineData[0].pszText = System.Runtime.InteropServices.Marshal.StringToCoTaskMemUni(LineText(iLine));
            pLineData[0].iLength = LineText(iLine).Length;
            // Every line but the last ends in CRLF, matching the break counted in positions and
            // sizes.
            pLineData[0].iEolType = iLine < mLineBuffer.Count - 1 ? EOLTYPE.eolCRLF : EOLTYPE.eolNONE;
            return VSConstants.S_OK;
        }

        public int ReleaseLineData(LINEDATA[] pLineData)
        {
            // Frees the memory once and clears the pointer, so a second release of the same data
            // frees nothing.
            if (pLineData != null && pLineData.Length > 0 && pLineData[0].pszText != IntPtr.Zero)
            {
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pLineData[0].pszText);
                pLineData[0].pszText = IntPtr.Zero;
            }
            return VSConstants.S_OK;
        }

        public int GetLineDataEx(uint dwFlags, int iLine, int iStartIndex, int iEndIndex, LINEDATAEX[] pLineData, MARKERDATA[] pMarkerData)
        {
            RefreshIfDirty();
            // These are the one-line rules of GetLineText: the columns lie within the line and the
            // end column is not before the start.
            if (!IsValidLine(iLine) || pLineData == null || pLineData.Length == 0
                || iStartIndex < 0 || iEndIndex < iStartIndex || iEndIndex > LineText(iLine).Length)
            {
                return VSConstants.E_INVALIDARG;
            }
            // Only the requested part of the line is copied, not the whole line.
            string text = LineText(iLine).Substring(iStartIndex, iEndIndex - iStartIndex);
            pLineData[0].pszText = System.Runtime.InteropServices.Marshal.StringToCoTaskMemUni(text);
            pLineData[0].iLength = text.Length;
            pLineData[0].iEolType = iLine < mLineBuffer.Count - 1 ? EOLTYPE.eolCRLF : EOLTYPE.eolNONE;
            return VSConstants.S_OK;
        }

        public int ReleaseLineDataEx(LINEDATAEX[] pLineData)
        {
            // Same release rule as ReleaseLineData.
            if (pLineData != null && pLineData.Length > 0 && pLineData[0].pszText != IntPtr.Zero)
            {
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pLineData[0].pszText);
                pLineData[0].pszText = IntPtr.Zero;
            }
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Copies the span's text into the buffer of pcchBuf characters when one is given (as much
        /// as fits); pcchBuf returns the span's length.
        /// </summary>
        public int CopyLineText(int iStartLine, int iStartIndex, int iEndLine, int iEndIndex, IntPtr pszBuf, ref int pcchBuf)
        {
            string text;
            // Bounds checking and joining come from GetLineText, and its error code is returned
            // unchanged.
            int hr = GetLineText(iStartLine, iStartIndex, iEndLine, iEndIndex, out text);
            if (hr != VSConstants.S_OK)
            {
                return hr;
            }
            if (pszBuf != IntPtr.Zero)
            {
                // At most pcchBuf characters are copied, none when it is zero or negative, and no
                // terminating null is written.
                System.Runtime.InteropServices.Marshal.Copy(text.ToCharArray(), 0, pszBuf, Math.Min(text.Length, Math.Max(0, pcchBuf)));
            }
            // Always the full span length, so a caller passing IntPtr.Zero learns how many
            // characters to allocate.
            pcchBuf = text.Length;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// The text is read-only: it is rebuilt from the model, never edited through the buffer.
        /// </summary>
        public int CanReplaceLines(int iStartLine, int iStartIndex, int iEndLine, int iEndIndex, int iNewLen)
        {
            return VSConstants.E_ACCESSDENIED;
        }

        public int ReplaceLines(int iStartLine, int iStartIndex, int iEndLine, int iEndIndex, IntPtr pszText, int iNewLen, TextSpan[] pChangedSpan)
        {
            // Every form of replacement is refused, just like CanReplaceLines.
            return VSConstants.E_ACCESSDENIED;
        }

        public int ReplaceLinesEx(uint dwFlags, int iStartLine, int iStartIndex, int iEndLine, int iEndIndex, IntPtr pszText, int iNewLen, TextSpan[] pChangedSpan)
        {
            return VSConstants.E_ACCESSDENIED;
        }

        public int ReloadLines(int iStartLine, int iStartIndex, int iEndLine, int iEndIndex, IntPtr pszText, int iNewLen, TextSpan[] pChangedSpan)
        {
            return VSConstants.E_ACCESSDENIED;
        }

        /// <summary>
        /// The buffer carries no markers, edit points or events of its own.
        /// </summary>
        public int CreateLineMarker(int iMarkerType, int iStartLine, int iStartIndex, int iEndLine, int iEndIndex, IVsTextMarkerClient pClient, IVsTextLineMarker[] ppMarker) { return VSConstants.E_NOTIMPL; }
        public int EnumMarkers(int iStartLine, int iStartIndex, int iEndLine, int iEndIndex, int iMarkerType, uint dwFlags, out IVsEnumLineMarkers ppEnum) { ppEnum = null; return VSConstants.E_NOTIMPL; }
        public int FindMarkerByLineIndex(int iMarkerType, int iStartingLine, int iStartingIndex, uint dwFlags, out IVsTextLineMarker ppMarker) { ppMarker = null; return VSConstants.E_NOTIMPL; }
        public int GetMarkerData(int iTopLine, int iBottomLine, MARKERDATA[] pMarkerData) { return VSConstants.E_NOTIMPL; }
        public int ReleaseMarkerData(MARKERDATA[] pMarkerData) { return VSConstants.E_NOTIMPL; }
        public int GetPairExtents(TextSpan[] pSpanIn, TextSpan[] pSpanOut) { return VSConstants.E_NOTIMPL; }
        public int CreateEditPoint(int iLine, int iIndex, out object ppEditPoint) { ppEditPoint = null; return VSConstants.E_NOTIMPL; }
        public int CreateTextPoint(int iLine, int iIndex, out object ppTextPoint) { ppTextPoint = null; return VSConstants.E_NOTIMPL; }
        public int AdviseTextLinesEvents(IVsTextLinesEvents pSink, out uint pdwCookie) { pdwCookie = 0; return VSConstants.E_NOTIMPL; }
        public int UnadviseTextLinesEvents(uint dwCookie) { return VSConstants.E_NOTIMPL; }
        public int IVsTextLinesReserved1(int iLine, LINEDATA[] pLineData, int fAttributes) { return VSConstants.E_NOTIMPL; }

        #endregion
    }
}
