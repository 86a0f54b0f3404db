/*
 * Adapts a designer text buffer to IVsTextImage by passing sizes, offsets, line lengths and span
 * text straight to the buffer's methods. Image offsets and line/column addresses therefore follow
 * the buffer's CRLF counting. Text is copied out as a string, into a ushort array, or into COM
 * task memory that ReleaseLine frees. Replace is refused, event sinks are only stored under
 * cookies, and image locks map one to one onto buffer locks.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.TextManager.Interop;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Text image of a designer text buffer: the find engine reads the buffer's lines through it.
    /// The image is read-only like its buffer.
    /// </summary>
    public abstract class SafetyApplicationLanguageTextImageBase : IVsTextImage
    {
        private readonly ISafetyApplicationTextBuffer mBuffer;
        /// <summary>
        /// Sinks registered through AdviseTextImageEvents, keyed by cookie; nothing in this class
        /// raises events to them.
        /// </summary>
        private readonly Dictionary<uint, IVsTextImageEvents> mSinks = new Dictionary<uint, IVsTextImageEvents>();
        /// <summary>
        /// Cookies start at 1 and count up with each advise.
        /// </summary>
        private uint mNextCookie = 1;

        protected SafetyApplicationLanguageTextImageBase(ISafetyApplicationTextBuffer buffer)
        {
            mBuffer = buffer;
        }

        public int GetCharSize(out int pcch)
        {
            return mBuffer.GetSize(out pcch);
        }

        public int GetLineSize(out int pcLines)
        {
            return mBuffer.GetLineCount(out pcLines);
        }

        public int GetOffsetOfTextAddress(TextAddress ta, out int piOffset)
        {
            return mBuffer.GetPositionOfLineIndex(ta.line, ta.index, out piOffset);
        }

        public int GetTextAddressOfOffset(int iOffset, TextAddress[] pta)
        {
            int line;
            int index;
            int hr = mBuffer.GetLineIndexOfPosition(iOffset, out line, out index);
            // The address is written only on success and when an array is given; the buffer's
            // result is returned either way.
            if (ErrorHandler.Succeeded(hr) && pta != null && pta.Length > 0)
            {
                pta[0].line = line;
                pta[0].index = index;
            }
            return hr;
        }

        /// <summary>
        /// The text comes from the model; it is not replaced through the image.
        /// </summary>
        public int Replace(uint dwFlags, TextSpan[] pts, int cch, string pchText, TextSpan[] ptsChanged)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int GetSpanLength(TextSpan[] pts, out int pcch)
        {
            pcch = 0;
            string text;
            // The length comes from the extracted text, so it includes the CRLF pairs between
            // lines. Example: span (0,1)-(1,1) over "abc", "de" is "bc\r\nd", length 5.
            int hr = GetTextBSTR(pts, out text);
            if (ErrorHandler.Succeeded(hr))
            {
                pcch = text.Length;
            }
            return hr;
        }

        public int GetTextBSTR(TextSpan[] pts, out string pbstrText)
        {
            pbstrText = null;
            if (pts == null || pts.Length == 0)
            {
                return VSConstants.E_INVALIDARG;
            }
            // Only pts[0] is read; any further spans in the array are ignored.
            return mBuffer.GetLineText(pts[0].iStartLine, pts[0].iStartIndex, pts[0].iEndLine, pts[0].iEndIndex, out pbstrText);
        }

        public int GetText(TextSpan[] pts, int cch, ushort[] psz)
        {
            string text;
            int hr = GetTextBSTR(pts, out text);
            if (ErrorHandler.Succeeded(hr) && psz != null)
            {
                // Copies at most cch characters and never more than psz holds; no terminating zero
                // is written.
                int count = Math.Min(Math.Min(cch, text.Length), psz.Length);
                for (int i = 0; i < count; i++)
                {
                    psz[i] = text[i];
                }
            }
            return hr;
        }

        public int GetLineLength(int iLine, out int piLength)
        {
            return mBuffer.GetLengthOfLine(iLine, out piLength);
        }

        /// <summary>
        /// Hands out the text of one line from iStartIndex to iEndIndex in memory that ReleaseLine
        /// frees again.
        /// </summary>
        public int GetLine(uint grfGet, int iLine, int iStartIndex, int iEndIndex, LINEDATAEX[] pLineData)
        {
            if (pLineData == null || pLineData.Length == 0)
            {
                return VSConstants.E_INVALIDARG;
            }
            string text;
            // A same-line span through GetLineText, which checks the line and both columns.
            int hr = mBuffer.GetLineText(iLine, iStartIndex, iLine, iEndIndex, out text);
            if (ErrorHandler.Failed(hr))
            {
                return hr;
            }
            int lineCount;
            mBuffer.GetLineCount(out lineCount);
            pLineData[0].iLength = text.Length;
            // The caller owns this memory until ReleaseLine.
            pLineData[0].pszText = Marshal.StringToCoTaskMemUni(text);
            // Every line but the last ends in CRLF, and the last is marked as end of file.
            pLineData[0].iEolType = iLine < lineCount - 1 ? EOLTYPE.eolCRLF : EOLTYPE.eolEOF;
            pLineData[0].pAttributes = IntPtr.Zero;
            pLineData[0].dwFlags = 0;
            pLineData[0].dwReserved = 0;
            pLineData[0].pAtomicTextChain = IntPtr.Zero;
            return VSConstants.S_OK;
        }

        public int ReleaseLine(LINEDATAEX[] pLineData)
        {
            if (pLineData != null && pLineData.Length > 0 && pLineData[0].pszText != IntPtr.Zero)
            {
                Marshal.FreeCoTaskMem(pLineData[0].pszText);
                pLineData[0].pszText = IntPtr.Zero;
            }
            return VSConstants.S_OK;
        }

        public int AdviseTextImageEvents(IVsTextImageEvents pSink, out uint pCookie)
        {
            pCookie = mNextCookie++;
            mSinks[pCookie] = pSink;
            return VSConstants.S_OK;
        }

        public int UnadviseTextImageEvents(uint Cookie)
        {
            // An unknown or already removed cookie gives E_INVALIDARG.
            return mSinks.Remove(Cookie) ? VSConstants.S_OK : VSConstants.E_INVALIDARG;
        }

        public int LockImage(uint grfLock)
        {
            // grfLock is ignored. Each image lock is one buffer lock, which holds off rebuilding a
            // dirty buffer.
            return mBuffer.LockBuffer();
        }

        public int UnlockImage(uint grfLock)
        {
            return mBuffer.UnlockBuffer();
        }
    }
}
