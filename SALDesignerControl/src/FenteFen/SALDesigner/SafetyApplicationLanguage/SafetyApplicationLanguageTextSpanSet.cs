/*
 * Keeps a list of TextSpan values for IVsTextSpanSet. The set starts with one span covering the
 * whole image or with one given span, and grows through the Add methods. Spans are stored as
 * given, without checks against the image, and the tracking calls do nothing. Sort orders the
 * spans by start line, then start column, and reverses them for the descending option.
 */
using System.Collections.Generic;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.TextManager.Interop;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// The spans of a text image the find engine searches: the whole text, or the lines of the
    /// selected shapes. The image is read-only, so the spans need no tracking of edits.
    /// </summary>
    internal class SafetyApplicationLanguageTextSpanSet : IVsTextSpanSet
    {
        /// <summary>
        /// Sort option bit asking for descending order (ascending without it).
        /// </summary>
        private const uint SortDescending = 1;

        private IVsTextImage mImage;
        private readonly List<TextSpan> mSpans = new List<TextSpan>();

        /// <summary>
        /// A set holding one span over the whole text of the image.
        /// </summary>
        public SafetyApplicationLanguageTextSpanSet(IVsTextImage image)
        {
            mImage = image;
            int lineCount;
            // No image, a failed line count or an image without lines leaves the set empty. For
            // lines "abc", "de" the span is (0,0)-(1,2).
            if (image != null && ErrorHandler.Succeeded(image.GetLineSize(out lineCount)) && lineCount > 0)
            {
                int lastLength;
                image.GetLineLength(lineCount - 1, out lastLength);
                TextSpan whole = new TextSpan();
                whole.iStartLine = 0;
                whole.iStartIndex = 0;
                whole.iEndLine = lineCount - 1;
                whole.iEndIndex = lastLength;
                mSpans.Add(whole);
            }
        }

        public SafetyApplicationLanguageTextSpanSet(IVsTextImage image, TextSpan span)
        {
            mImage = image;
            mSpans.Add(span);
        }

        public void Add(TextSpan span)
        {
            mSpans.Add(span);
        }

        public int Add(int cEl, TextSpan[] pSpan)
        {
            // cEl may be 0, which adds nothing, but it may not exceed the array's length.
            if (pSpan == null || cEl < 0 || cEl > pSpan.Length)
            {
                return VSConstants.E_INVALIDARG;
            }
            for (int i = 0; i < cEl; i++)
            {
                mSpans.Add(pSpan[i]);
            }
            return VSConstants.S_OK;
        }

        public int AddFromEnum(IVsEnumTextSpans pEnum)
        {
            if (pEnum == null)
            {
                return VSConstants.E_INVALIDARG;
            }
            TextSpan[] span = new TextSpan[1];
            uint fetched;
            // Fetches one span at a time until the enumerator fails or returns none; the result is
            // S_OK either way.
            while (ErrorHandler.Succeeded(pEnum.Next(1, span, out fetched)) && fetched == 1)
            {
                mSpans.Add(span[0]);
            }
            return VSConstants.S_OK;
        }

        public int AttachTextImage(object pText)
        {
            mImage = pText as IVsTextImage;
            // Anything that is not a text image clears the image and is rejected.
            return mImage != null ? VSConstants.S_OK : VSConstants.E_INVALIDARG;
        }

        public int Detach()
        {
            mImage = null;
            return VSConstants.S_OK;
        }

        public int GetAt(int iEl, TextSpan[] pSpan)
        {
            if (iEl < 0 || iEl >= mSpans.Count || pSpan == null || pSpan.Length == 0)
            {
                return VSConstants.E_INVALIDARG;
            }
            pSpan[0] = mSpans[iEl];
            return VSConstants.S_OK;
        }

        public int GetCount(out int pcel)
        {
            pcel = mSpans.Count;
            return VSConstants.S_OK;
        }

        public int RemoveAll()
        {
            mSpans.Clear();
            return VSConstants.S_OK;
        }

        public int ResumeTracking()
        {
            return VSConstants.S_OK;
        }

        public int SuspendTracking()
        {
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Orders the spans by their start (line, then column).
        /// </summary>
        public int Sort(uint SortOptions)
        {
            // Only starts are compared, never ends. Example: starts (2,0), (0,5), (0,1) sort to
            // (0,1), (0,5), (2,0); with the descending bit the list is then reversed.
            mSpans.Sort((a, b) => a.iStartLine != b.iStartLine ? a.iStartLine.CompareTo(b.iStartLine) : a.iStartIndex.CompareTo(b.iStartIndex));
            if ((SortOptions & SortDescending) != 0)
            {
                mSpans.Reverse();
            }
            return VSConstants.S_OK;
        }
    }
}
