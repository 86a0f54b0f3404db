/*
 * Measures text widths with PdfSharp's XGraphics.MeasureString, caches them, and uses them to wrap
 * text to a maximum width. GetTextSize and the three split methods all get their sizes through
 * GetStringToStringSizeInfo. For six regular sizes and three bold sizes it fills a per-size
 * dictionary on a miss and returns that whole dictionary, which the caller then indexes by text;
 * any other size and weight is measured on every call. Each split method first subtracts the width
 * of "..." from the allowed width, wraps words greedily and breaks a word that does not fit into
 * character chunks. SplitByDynamicLength also caps output at twenty lines, counting the caller's
 * lineCount, and returns the remainder as one overflow string.
 */
using PdfSharp.Drawing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// Provides XFont to Size infos to be used for the PdfSharp XGraphics MeasureString method,
    /// that may block the UI and let the App looks hanging!
    /// </summary>
    public class PdfStringInfos
    {
        /// <summary>
        /// Creates a new instance of the <see cref="PdfStringInfos"/> class.
        /// </summary>
        public PdfStringInfos()
        {
            this.Clear();
            // Each cache starts empty here and lasts as long as the instance. Clear is private and
            // only called from this constructor, so entries are only ever added in the shown code.
            this.mXFontToStringSizeInfo = new Dictionary<XFont, Dictionary<string, XSize>>();
            this.mStringToStringSize5Info = new Dictionary<string, XSize>();
            this.mStringToStringSize8Info = new Dictionary<string, XSize>();
            this.mStringToStringSize10Info = new Dictionary<string, XSize>();
            this.mStringToStringSize12Info = new Dictionary<string, XSize>();
            this.mStringToStringSize16Info = new Dictionary<string, XSize>();
            this.mStringToStringSize20Info = new Dictionary<string, XSize>();
            this.mStringToStringSize10BoldInfo = new Dictionary<string, XSize>();
            this.mStringToStringSize16BoldInfo = new Dictionary<string, XSize>();
            this.mStringToStringSize20BoldInfo = new Dictionary<string, XSize>();
        }

        #region Fields
        /// <summary>
        /// A dictionary holding the XFont and XSize information.
        /// </summary>
        private Dictionary<XFont, Dictionary<string, XSize>> mXFontToStringSizeInfo;

        /// <summary>
        /// A dictionary with infos for the font size 5.
        /// </summary>
        private Dictionary<string, XSize> mStringToStringSize5Info;

        /// <summary>
        /// A dictionary with infos for the font size 8.
        /// </summary>
        private Dictionary<string, XSize> mStringToStringSize8Info;

        /// <summary>
        /// A dictionary with infos for the font size 10.
        /// </summary>
        private Dictionary<string, XSize> mStringToStringSize10Info;

        /// <summary>
        /// A dictionary with infos for the font size 12.
        /// </summary>
        private Dictionary<string, XSize> mStringToStringSize12Info;

        /// <summary>
        /// A dictionary with infos for the font size 16.
        /// </summary>
        private Dictionary<string, XSize> mStringToStringSize16Info;

        /// <summary>
        /// A dictionary with infos for the font size 20.
        /// </summary>
        private Dictionary<string, XSize> mStringToStringSize20Info;

        /// <summary>
        /// A dictionary with infos for the font size 10 and is bold.
        /// </summary>
        private Dictionary<string, XSize> mStringToStringSize10BoldInfo;

        /// <summary>
        /// A dictionary with infos for the font size 16 and is bold.
        /// </summary>
        private Dictionary<string, XSize> mStringToStringSize16BoldInfo;

        /// <summary>
        /// A dictionary with infos for the font size 20 and is bold.
        /// </summary>
        private Dictionary<string, XSize> mStringToStringSize20BoldInfo;
        #endregion

        #region Clear
        /// <summary>
        /// Clears the <see cref="PdfStringInfos"/> instance.
        /// </summary>
        private void Clear()
        {
            // Every dictionary is emptied and then set to null. After Clear, any lookup in the
            // other methods would throw until the fields are assigned again, which is why the
            // constructor reassigns all ten right after the call.
            if (this.mXFontToStringSizeInfo != null)
            {
                this.mXFontToStringSizeInfo.Clear();
                this.mXFontToStringSizeInfo = null;
            }

            if (this.mStringToStringSize5Info != null)
            {
                this.mStringToStringSize5Info.Clear();
                this.mStringToStringSize5Info = null;
            }

            if (this.mStringToStringSize8Info != null)
            {
                this.mStringToStringSize8Info.Clear();
                this.mStringToStringSize8Info = null;
            }

            if (this.mStringToStringSize10Info != null)
            {
                this.mStringToStringSize10Info.Clear();
                this.mStringToStringSize10Info = null;
            }

            if (this.mStringToStringSize12Info != null)
            {
                this.mStringToStringSize12Info.Clear();
                this.mStringToStringSize12Info = null;
            }

            if (this.mStringToStringSize16Info != null)
            {
                this.mStringToStringSize16Info.Clear();
                this.mStringToStringSize16Info = null;
            }

            if (this.mStringToStringSize20Info != null)
            {
                this.mStringToStringSize20Info.Clear();
                this.mStringToStringSize20Info = null;
            }

            if (this.mStringToStringSize10BoldInfo != null)
            {
                this.mStringToStringSize10BoldInfo.Clear();
                this.mStringToStringSize10BoldInfo = null;
            }

            if (this.mStringToStringSize16BoldInfo != null)
            {
                this.mStringToStringSize16BoldInfo.Clear();
                this.mStringToStringSize16BoldInfo = null;
            }

            if (this.mStringToStringSize20BoldInfo != null)
            {
                this.mStringToStringSize20BoldInfo.Clear();
                this.mStringToStringSize20BoldInfo = null;
            }
        }
        #endregion

        #region GetTextSize
        /// <summary>
        /// Gets the text size from <see cref="PdfStringInfos"/>.
        /// </summary>
        /// <param name="font">XFont to use in given XGraphics.</param>
        /// <param name="gfx">XGraphics to measure the string with the given Font.</param>
        /// <param name="text">Text to measure the size.</param>
        /// <returns>XSize for the given text.</returns>
        public XSize GetTextSize(XFont font, XGraphics gfx, string text)
        {
            // The helper does the measuring and returns the whole shared cache for the font's size
            // and bold state rather than a single value, so the text is looked up again in it
            // here.
            Dictionary<string, XSize> d = GetStringToStringSizeInfo(font, gfx, text);
            // A font size without a cache here, for example size 14 or bold 12, gets a one-entry
            // dictionary holding a direct measurement of the text.
            if (d != null && d.Count > 0)
            {
                // For a cached size the helper stored this text before returning, so the indexer
                // finds it. For any other size the one-entry dictionary holds exactly this text.
                return d[text];
            }
            else
            {
                // Reached only when the helper returned null or an empty dictionary. Callers then
                // read the Width of XSize.Empty as if it were a measured size.
                return XSize.Empty;
            }
        }
        #endregion

        #region SplitByDynamicLength
        /// <summary>
        /// Splits the text by dynamic length.
        /// </summary>
        /// <param name="xFont">XFont to use in given XGraphics.</param>
        /// <param name="gfx">XGraphics to measure the string with the given Font.</param>
        /// <param name="text">Text to measure the size.</param>
        /// <param name="width">Maximum width of text.</param>
        /// <param name="lineCount">Already how many lines are present?</param>
        /// <returns>An IList string with splitted lines and one string with multiline information that are not to be seen.</returns>
        public Tuple<IList<string>, string> SplitByDynamicLength(XFont xFont, XGraphics gfx, string text, double width, int lineCount)
        {
            // The width of "..." is taken off the limit before any wrapping, so every produced
            // line leaves room for an ellipsis after it. Example: width 120 with dots 9 wide
            // leaves 111 for text.
            string tmpDots = "...";
            XSize tmpDotsSize = this.GetTextSize(xFont, gfx, tmpDots);
            width = width - tmpDotsSize.Width;
            string space = " ";
            // Measured once and added after every word that fits, so the running width already
            // includes the gap before the next word.
            XSize spaceSize = this.GetTextSize(xFont, gfx, space);

            // Lines are split only on Environment.NewLine. On Windows a lone \n therefore stays
            // inside a line, and the whitespace split below treats it as a word separator.
            IList<string> tmpSplitTextLines = text.Split(new[] { Environment.NewLine }, StringSplitOptions.None).ToList();

            IList<string> tmpResult = new List<string>();
            string tmpSingleLine = string.Empty;
            string tmpOtherLines = string.Empty;

            // Counting starts from the lines the caller already has, so the limit applies to the
            // caller's total and not just to this text.
            int tmpNewLineCount = lineCount;
            // A line is kept while the count is at most 19. Example: lineCount 17 lets counts 17,
            // 18 and 19 through, which is three lines, and every later line goes to the overflow
            // string.
            int tmpMaxNewLineCount = 19;

            // Split always returns at least one element, so ElementAt(0) is valid. A leading empty
            // element comes from text that starts with a newline, or from empty text, which then
            // yields an empty list and an empty overflow string.
            if (string.IsNullOrEmpty(tmpSplitTextLines.ElementAt(0)))
            {
                tmpSplitTextLines.RemoveAt(0);
            }

            foreach (string tmpTextLine in tmpSplitTextLines)
            {
                // Once the limit is passed, the remaining source lines are copied to the overflow
                // whole and unwrapped.
                if (tmpNewLineCount > tmpMaxNewLineCount)
                {
                    StringBuilder tmpStringBuilder = new StringBuilder();
                    tmpStringBuilder.Append(tmpTextLine);
                    // Overflow lines are separated by \r\n regardless of Environment.NewLine. The
                    // last separator is trimmed on return.
                    tmpStringBuilder.Append("\r\n");
                    tmpOtherLines += tmpStringBuilder.ToString();
                    continue;
                }

                double tmpCurrentWidth = 0;
                // Split(null) splits on any whitespace character. Consecutive whitespace yields
                // empty words, which are kept, so joining with single spaces preserves runs of
                // spaces but turns tabs into spaces.
                string[] tmpSplitWords = tmpTextLine.Split(null);
                IList<string> tmpSplitWordLines = new List<string>();
                string tmpCharString = string.Empty;
                foreach (string tmpWord in tmpSplitWords)
                {
                    // Each word goes through the shared cache, so for cached sizes a word repeated
                    // across a long text costs one MeasureString call per size and weight.
                    Dictionary<string, XSize> tmpTextInfo = this.GetStringToStringSizeInfo(xFont, gfx, tmpWord);
                    XSize tmpWordSize = XSize.Empty;
                    // For a font size not cached in GetStringToStringSizeInfo, the dictionary holds
                    // only this word's direct measurement.
                    tmpTextInfo.TryGetValue(tmpWord, out tmpWordSize);

                    // Greedy fit example: with width 100 and a space width of 3, two words of
                    // width 40 bring the running width to 43 and then 86. A third word of 20 fails
                    // because 86 + 20 exceeds 100.
                    if (tmpCurrentWidth + tmpWordSize.Width <= width)
                    {
                        tmpSplitWordLines.Add(tmpWord);
                        tmpCurrentWidth += tmpWordSize.Width;
                        tmpCurrentWidth += spaceSize.Width;

                        continue;
                    }
                    else
                    {
                        // The words gathered so far become a finished line before the word that
                        // did not fit is handled. When nothing has been gathered yet, no blank
                        // line is emitted.
                        if (tmpSplitWordLines.Count > 0)
                        {
                            tmpSingleLine = string.Join(" ", tmpSplitWordLines);
                            // The limit is checked again because one long source line can cross it
                            // while being wrapped. Its remaining pieces then go to the overflow
                            // already wrapped.
                            if (tmpNewLineCount > tmpMaxNewLineCount)
                            {
                                StringBuilder tmpStringBuilder = new StringBuilder();
                                tmpStringBuilder.Append(tmpSingleLine);
                                tmpStringBuilder.Append("\r\n");
                                tmpOtherLines += tmpStringBuilder.ToString();
                            }
                            else
                            {
                                tmpResult.Add(tmpSingleLine);
                            }
                            // The counter rises for every emitted line, whether it went to the
                            // result or to the overflow.
                            tmpNewLineCount++;
                            tmpCurrentWidth = 0;
                            tmpSplitWordLines.Clear();
                        }

                        // The word that did not fit is then placed character by character, each
                        // character measured and cached as its own string. If the word fits on the
                        // fresh line, every character passes and the word is rebuilt whole.
                        List<string> tmpCharWordArray = tmpWord.Select(x => x.ToString()).ToList();
                        IList<string> tmpCharWordLines = new List<string>();
                        foreach (string tmpCharWord in tmpCharWordArray)
                        {
                            Dictionary<string, XSize> tmpCharTextInfo = this.GetStringToStringSizeInfo(xFont, gfx, tmpCharWord);
                            XSize tmpCharSize = XSize.Empty;
                            tmpCharTextInfo.TryGetValue(tmpCharWord, out tmpCharSize);

                            if (tmpCurrentWidth + tmpCharSize.Width <= width)
                            {
                                tmpCharWordLines.Add(tmpCharWord);
                                tmpCurrentWidth += tmpCharSize.Width;

                                continue;
                            }
                            else
                            {
                                // When a character no longer fits, the characters gathered so far
                                // plus a hyphen end the line. The hyphen's width is not counted
                                // against the width.
                                tmpCharString = string.Join(string.Empty, tmpCharWordLines);
                                tmpCharString = tmpCharString + "-";
                                tmpSplitWordLines.Add(tmpCharString);
                                // tmpSplitWordLines is empty at this point, because it was cleared
                                // by the flush above or by an earlier break. The emitted line is
                                // therefore only the hyphenated piece.
                                tmpSingleLine = string.Join(" ", tmpSplitWordLines);
                                if (tmpNewLineCount > tmpMaxNewLineCount)
                                {
                                    StringBuilder tmpStringBuilder = new StringBuilder();
                                    tmpStringBuilder.Append(tmpSingleLine);
                                    tmpStringBuilder.Append("\r\n");
                                    tmpOtherLines += tmpStringBuilder.ToString();
                                }
                                else
                                {
                                    tmpResult.Add(tmpSingleLine);
                                }
                                tmpNewLineCount++;
                                tmpSplitWordLines.Clear();
                                tmpCurrentWidth = 0;

                                tmpCharWordLines.Clear();
                                tmpCharWordLines.Add(tmpCharWord);
                                // The character that did not fit opens the next piece, so the
                                // running width restarts at that character's width.
                                tmpCurrentWidth += tmpCharSize.Width;
                            }
                        }

                        // The last piece of the split word stays open in tmpSplitWordLines, so
                        // later words can continue on its line. No space width is added after it.
                        if (tmpCharWordLines.Count > 0)
                        {
                            tmpCharString = string.Join(string.Empty, tmpCharWordLines);
                            tmpSplitWordLines.Add(tmpCharString);
                        }
                        continue;
                    }
                }
                // The words still open, including the last piece of a split word, form the final
                // line of this source line and count toward the limit like any other.
                tmpSingleLine = string.Join(" ", tmpSplitWordLines);
                if (tmpNewLineCount > tmpMaxNewLineCount)
                {
                    StringBuilder tmpStringBuilder = new StringBuilder();
                    tmpStringBuilder.Append(tmpSingleLine);
                    tmpStringBuilder.Append("\r\n");
                    tmpOtherLines += tmpStringBuilder.ToString();
                }
                else
                {
                    tmpResult.Add(tmpSingleLine);
                }
                tmpNewLineCount++;
                continue;
            }

            // TrimEnd drops the \r\n after the last overflow line, together with any trailing
            // whitespace of that line, so the overflow string is empty or ends in text.
            return new Tuple<IList<string>, string>(tmpResult, tmpOtherLines.TrimEnd());
        }

        /// <summary>
        /// Splits the variables by dynamic length.
        /// </summary>
        /// <param name="xFont">XFont to use in given XGraphics.</param>
        /// <param name="gfx">XGraphics to measure the string with the given Font.</param>
        /// <param name="word">First word in String representation of a variable that are used in a rung.</param>
        /// <param name="width">Maximum width of text.</param>
        /// <returns>An IList string with splitted lines.</returns>
        public IList<string> SplitVariableByLength(XFont xFont, XGraphics gfx, string word, double width)
        {
            // The same ellipsis reserve as in the other split methods, taken before the whole-word
            // check.
            string tmpDots = "...";
            XSize tmpDotsSize = this.GetTextSize(xFont, gfx, tmpDots);
            width = width - tmpDotsSize.Width;

            double tmpCurrentWidth = 0;

            IList<string> tmpResult = new List<string>();
            string tmpCharString = string.Empty;

            Dictionary<string, XSize> tmpWordInfo = this.GetStringToStringSizeInfo(xFont, gfx, word);
            XSize tmpWordSize = XSize.Empty;
            tmpWordInfo.TryGetValue(word, out tmpWordSize);

            // The running width is still 0, so this only tests whether the whole variable name
            // fits. If it does, the result is a single entry holding the name unchanged.
            if (tmpCurrentWidth + tmpWordSize.Width <= width)
            {
                tmpResult.Add(word);

                return tmpResult;
            }

            // Otherwise the name is cut into character chunks with no hyphen. Example: width 50
            // after the reserve and five characters of width 12 give "abcd" at 48, then "e" in a
            // second entry.
            List<string> tmpCharWordArray = word.Select(x => x.ToString()).ToList();
            IList<string> tmpCharWordLines = new List<string>();
            foreach (string tmpCharWord in tmpCharWordArray)
            {
                Dictionary<string, XSize> tmpTextInfo = this.GetStringToStringSizeInfo(xFont, gfx, tmpCharWord);
                XSize tmpCharSize = XSize.Empty;
                tmpTextInfo.TryGetValue(tmpCharWord, out tmpCharSize);

                if (tmpCurrentWidth + tmpCharSize.Width <= width)
                {
                    tmpCharWordLines.Add(tmpCharWord);
                    tmpCurrentWidth += tmpCharSize.Width;

                    continue;
                }
                else
                {
                    tmpCharString = string.Join(string.Empty, tmpCharWordLines);
                    tmpResult.Add(tmpCharString);
                    tmpCurrentWidth = 0;

                    tmpCharWordLines.Clear();
                    tmpCharWordLines.Add(tmpCharWord);
                    tmpCurrentWidth += tmpCharSize.Width;
                }
            }

            // For a name with at least one character this list is never empty here, because each
            // failed fit leaves the failing character in it.
            if (tmpCharWordLines.Count > 0)
            {
                tmpCharString = string.Join(string.Empty, tmpCharWordLines);
                tmpResult.Add(tmpCharString);
            }

            return tmpResult;
        }
        #endregion

        #region SplitByLength
        /// <summary>
        /// Splits the text by length.
        /// </summary>
        /// <param name="xFont">XFont to use in given XGraphics.</param>
        /// <param name="gfx">XGraphics to measure the string with the given Font.</param>
        /// <param name="text">Text to measure the size.</param>
        /// <param name="width">Maximum width of text.</param>
        /// <returns>An IList string with splitted lines.</returns>
        public IList<string> SplitByLength(XFont xFont, XGraphics gfx, string text, double width)
        {
            // Wraps like SplitByDynamicLength, but with no line limit, no overflow string and no
            // dropping of a leading empty line.
            string tmpDots = "...";
            XSize tmpDotsSize = this.GetTextSize(xFont, gfx, tmpDots);
            width = width - tmpDotsSize.Width;
            string space = " ";
            XSize spaceSize = this.GetTextSize(xFont, gfx, space);

            // Each source line is wrapped on its own and contributes at least one entry to the
            // result.
            string[] tmpSplitTextLines = text.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            IList<string> tmpResult = new List<string>();
            string tmpSingleLine = string.Empty;
            foreach (string tmpTextLine in tmpSplitTextLines)
            {
                double currentWidth = 0;
                string[] tmpSplitWords = tmpTextLine.Split(null);
                IList<string> tmpSplitWordLines = new List<string>();
                string tmpCharString = string.Empty;
                foreach (string tmpWord in tmpSplitWords)
                {
                    Dictionary<string, XSize> tmpTextInfo = this.GetStringToStringSizeInfo(xFont, gfx, tmpWord);
                    XSize tmpWordSize = XSize.Empty;
                    tmpTextInfo.TryGetValue(tmpWord, out tmpWordSize);

                    if (currentWidth + tmpWordSize.Width <= width)
                    {
                        tmpSplitWordLines.Add(tmpWord);
                        currentWidth += tmpWordSize.Width;
                        currentWidth += spaceSize.Width;

                        continue;
                    }
                    else
                    {
                        if (tmpSplitWordLines.Count > 0)
                        {
                            tmpSingleLine = string.Join(" ", tmpSplitWordLines);
                            tmpResult.Add(tmpSingleLine);
                            currentWidth = 0;
                            tmpSplitWordLines.Clear();
                        }

                        // As in SplitByDynamicLength, chunks that end a line get an unmeasured
                        // hyphen, and the word's last chunk stays open for the following words.
                        List<string> tmpCharWordArray = tmpWord.Select(x => x.ToString()).ToList();
                        IList<string> tmpCharWordLines = new List<string>();
                        foreach (string tmpCharWord in tmpCharWordArray)
                        {
                            Dictionary<string, XSize> tmpCharTextInfo = this.GetStringToStringSizeInfo(xFont, gfx, tmpCharWord);
                            XSize tmpCharSize = XSize.Empty;
                            tmpCharTextInfo.TryGetValue(tmpCharWord, out tmpCharSize);

                            if (currentWidth + tmpCharSize.Width <= width)
                            {
                                tmpCharWordLines.Add(tmpCharWord);
                                currentWidth += tmpCharSize.Width;

                                continue;
                            }
                            else
                            {
                                tmpCharString = string.Join(string.Empty, tmpCharWordLines);
                                tmpCharString = tmpCharString + "-";
                                tmpSplitWordLines.Add(tmpCharString);
                                tmpSingleLine = string.Join(" ", tmpSplitWordLines);
                                tmpResult.Add(tmpSingleLine);
                                tmpSplitWordLines.Clear();
                                currentWidth = 0;

                                tmpCharWordLines.Clear();
                                tmpCharWordLines.Add(tmpCharWord);
                                currentWidth += tmpCharSize.Width;
                            }
                        }

                        if (tmpCharWordLines.Count > 0)
                        {
                            tmpCharString = string.Join(string.Empty, tmpCharWordLines);
                            tmpSplitWordLines.Add(tmpCharString);
                        }
                        continue;
                    }
                }
                // Each source line closes here with exactly one more entry, after any entries the
                // word loop already emitted for it.
                tmpSingleLine = string.Join(" ", tmpSplitWordLines);
                tmpResult.Add(tmpSingleLine);
                continue;
            }

            return tmpResult;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Gets the text size from dictionary.
        /// In the case, when no Dictionary exist, create and add one and the use it.
        /// </summary>
        /// <param name="xFont">XFont to use in given XGraphics.</param>
        /// <param name="gfx">XGraphics to measure the string with the given Font.</param>
        /// <param name="text">Text to measure the size.</param>
        /// <returns>XSize in the dictionary for the given text.</returns>
        private Dictionary<string, XSize> GetStringToStringSizeInfo(XFont xFont, XGraphics gfx, string text)
        {
            // Only these size and weight combinations are cached. Sizes are compared exactly, so
            // 10.5 or bold 12 is measured without a cache.
            if (xFont.Bold)
            {
                // The cache is chosen by size and bold flag only. Font family, italic style and
                // the XGraphics are not part of the key, so a text measured once in one 10-point
                // bold font returns that size for any other 10-point bold font.
                if (xFont.Size == 10)
                {
                    Dictionary<string, XSize> tmpTextInfo = new Dictionary<string, XSize>();
                    // A dictionary registered in mXFontToStringSizeInfo for this exact font takes
                    // precedence and is returned as it is, with no measuring or adding. The
                    // caller's lookup of the text then depends on that dictionary already holding
                    // it.
                    if (!this.mXFontToStringSizeInfo.TryGetValue(xFont, out tmpTextInfo))
                    {
                        XSize tmpTextSize = XSize.Empty;
                        // On a miss the text is measured once with the caller's XGraphics and
                        // stored, so later calls with the same size, weight and text skip
                        // MeasureString.
                        if (!this.mStringToStringSize10BoldInfo.TryGetValue(text, out tmpTextSize))
                        {
                            tmpTextSize = gfx.MeasureString(text, xFont);
                            this.mStringToStringSize10BoldInfo.Add(text, tmpTextSize);
                        }
                        // The live cache is returned, not a copy. The shown callers only read from
                        // it, and any change made through it would affect every later lookup.
                        return this.mStringToStringSize10BoldInfo;
                    }
                    return tmpTextInfo;
                }
                else if (xFont.Size == 16)
                {
                    Dictionary<string, XSize> tmpTextInfo = new Dictionary<string, XSize>();
                    if (!this.mXFontToStringSizeInfo.TryGetValue(xFont, out tmpTextInfo))
                    {
                        XSize tmpTextSize = XSize.Empty;
                        if (!this.mStringToStringSize16BoldInfo.TryGetValue(text, out tmpTextSize))
                        {
                            tmpTextSize = gfx.MeasureString(text, xFont);
                            this.mStringToStringSize16BoldInfo.Add(text, tmpTextSize);
                        }
                        return this.mStringToStringSize16BoldInfo;
                    }
                    return tmpTextInfo;
                }
                else if (xFont.Size == 20)
                {
                    Dictionary<string, XSize> tmpTextInfo = new Dictionary<string, XSize>();
                    if (!this.mXFontToStringSizeInfo.TryGetValue(xFont, out tmpTextInfo))
                    {
                        XSize tmpTextSize = XSize.Empty;
                        if (!this.mStringToStringSize20BoldInfo.TryGetValue(text, out tmpTextSize))
                        {
                            tmpTextSize = gfx.MeasureString(text, xFont);
                            this.mStringToStringSize20BoldInfo.Add(text, tmpTextSize);
                        }
                        return this.mStringToStringSize20BoldInfo;
                    }
                    return tmpTextInfo;
                }
            }
            else
            {
                // Regular weights follow the same pattern for sizes 5, 8, 10, 12, 16 and 20. Keys
                // use the default ordinal string comparison, so texts that differ only in case are
                // measured and stored separately.
                if (xFont.Size == 5)
                {
                    Dictionary<string, XSize> tmpTextInfo = new Dictionary<string, XSize>();
                    if (!this.mXFontToStringSizeInfo.TryGetValue(xFont, out tmpTextInfo))
                    {
                        XSize tmpTextSize = XSize.Empty;
                        // The text must not be null here, because Dictionary.TryGetValue throws
                        // ArgumentNullException for a null key.
                        if (!this.mStringToStringSize5Info.TryGetValue(text, out tmpTextSize))
                        {
                            tmpTextSize = gfx.MeasureString(text, xFont);
                            this.mStringToStringSize5Info.Add(text, tmpTextSize);
                        }
                        return this.mStringToStringSize5Info;
                    }
                    return tmpTextInfo;
                }
                else if (xFont.Size == 8)
                {
                    Dictionary<string, XSize> tmpTextInfo = new Dictionary<string, XSize>();
                    if (!this.mXFontToStringSizeInfo.TryGetValue(xFont, out tmpTextInfo))
                    {
                        XSize tmpTextSize = XSize.Empty;
                        if (!this.mStringToStringSize8Info.TryGetValue(text, out tmpTextSize))
                        {
                            tmpTextSize = gfx.MeasureString(text, xFont);
                            this.mStringToStringSize8Info.Add(text, tmpTextSize);
                        }
                        return this.mStringToStringSize8Info;
                    }
                    return tmpTextInfo;
                }
                else if (xFont.Size == 10)
                {
                    Dictionary<string, XSize> tmpTextInfo = new Dictionary<string, XSize>();
                    if (!this.mXFontToStringSizeInfo.TryGetValue(xFont, out tmpTextInfo))
                    {
                        XSize tmpTextSize = XSize.Empty;
                        if (!this.mStringToStringSize10Info.TryGetValue(text, out tmpTextSize))
                        {
                            tmpTextSize = gfx.MeasureString(text, xFont);
                            this.mStringToStringSize10Info.Add(text, tmpTextSize);
                        }
                        return this.mStringToStringSize10Info;
                    }
                    return tmpTextInfo;
                }
                else if (xFont.Size == 12)
                {
                    Dictionary<string, XSize> tmpTextInfo = new Dictionary<string, XSize>();
                    if (!this.mXFontToStringSizeInfo.TryGetValue(xFont, out tmpTextInfo))
                    {
                        XSize tmpTextSize = XSize.Empty;
                        if (!this.mStringToStringSize12Info.TryGetValue(text, out tmpTextSize))
                        {
                            tmpTextSize = gfx.MeasureString(text, xFont);
                            this.mStringToStringSize12Info.Add(text, tmpTextSize);
                        }
                        return this.mStringToStringSize12Info;
                    }
                    return tmpTextInfo;
                }
                else if (xFont.Size == 16)
                {
                    Dictionary<string, XSize> tmpTextInfo = new Dictionary<string, XSize>();
                    if (!this.mXFontToStringSizeInfo.TryGetValue(xFont, out tmpTextInfo))
                    {
                        XSize tmpTextSize = XSize.Empty;
                        if (!this.mStringToStringSize16Info.TryGetValue(text, out tmpTextSize))
                        {
                            tmpTextSize = gfx.MeasureString(text, xFont);
                            this.mStringToStringSize16Info.Add(text, tmpTextSize);
                        }
                        return this.mStringToStringSize16Info;
                    }
                    return tmpTextInfo;
                }
                else if (xFont.Size == 20)
                {
                    Dictionary<string, XSize> tmpTextInfo = new Dictionary<string, XSize>();
                    if (!this.mXFontToStringSizeInfo.TryGetValue(xFont, out tmpTextInfo))
                    {
                        XSize tmpTextSize = XSize.Empty;
                        if (!this.mStringToStringSize20Info.TryGetValue(text, out tmpTextSize))
                        {
                            tmpTextSize = gfx.MeasureString(text, xFont);
                            this.mStringToStringSize20Info.Add(text, tmpTextSize);
                        }
                        return this.mStringToStringSize20Info;
                    }
                    return tmpTextInfo;
                }
            }

            // Other-size fonts end here; the text is measured directly and returned in a
            // one-entry dictionary that is not cached.
            return new Dictionary<string, XSize> { { text, gfx.MeasureString(text, xFont) } };
        }
        #endregion
    }
}
