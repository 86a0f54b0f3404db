using System;
using System.Text.RegularExpressions;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils
{
    public static class StringValidation
    {
        /// <summary>
        /// Reserved device names are matched as whole words anywhere, case-insensitively, so "my
        /// con file" also has "con" replaced.
        /// </summary>
        private static string ReservedNames = @"(\b(nul|con|aux|prn|clock\$)\b)|(\b((com|lpt)[0-9])\b)";
        /// <summary>
        /// Checked separately because the trailing $ is not a word character, so the word boundary
        /// after it in the pattern cannot match at the end of a name.
        /// </summary>
        private static string ReservedNameAddition = @"CLOCK$";
        private static string InvalidChars = @"([/?:\\*<>|#%""])";
        private static string InvalidCharsAndAmpersand = @"([/?:&\\*<>|#%""])";

        private static Regex RegexReservedNames = new Regex(ReservedNames, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private static Regex RegexInvalidChars = new Regex(InvalidChars, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
        private static Regex RegexInvalidCharsAndAmpersand = new Regex(InvalidCharsAndAmpersand, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        // C compliant name for identifier
        // [_a-zA-Z][_a-zA-Z0-9]* <-- cannot use ", therefore, ^$ instead
        private static Regex RegexCCompliancy = new Regex(@"^[a-zA-Z_][a-zA-Z0-9_]*$", RegexOptions.Compiled);

        public static bool IsCCompliant(this string str)

        {
            return RegexCCompliancy.IsMatch(str);
        }

        public static bool IsCCompliantComment(string str)
        {
            if (str == null)
            {
                return true;
            }

            if (str.Contains("*/") || str.Contains("/*"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Spaces become underscores and other invalid characters are dropped; a leading digit or
        /// empty result gets a "_" prefix. "1 a-b" gives "_1_ab". Null is returned unchanged.
        /// </summary>
        public static string MakeCCompliant(string str)
        {
            string result = str;

            if (str != null && !IsCCompliant(str))
            {
                result = Regex.Replace(result, @"\s+", "_");
                result = Regex.Replace(result, @"[^_0-9a-zA-Z]+", "");

                if (result.Length == 0 || !RegexCCompliancy.IsMatch(result))
                {
                    result = "_" + result;
                }
            }

            return result;
        }

        /// <summary>
        /// Make a valid filePart (e.g. for file names or variable aliases) from the input string.
        /// </summary>
        /// <param name="filePart">input string</param>
        /// <returns>valid filePart</returns>
        public static string MakeValidFilePart(string filePart)
        {
            return MakeValidFilePart(filePart, "_");
        }

        /// <summary>
        /// Make a valid filePart (e.g. for file names or variable aliases) from the input string, ampersand replacement default.
        /// </summary>
        /// <param name="filePart">input string</param>
        /// <param name="replacement">replacement filePart</param>
        /// <returns>valid filePart</returns>
        public static string MakeValidFilePart(string filePart, string replacement)
        {
            return MakeValidFilePart(filePart, replacement, false);
        }

        /// <summary>
        /// Make a valid filePart (e.g. for file names or variable aliases) from the input string.
        /// </summary>
        /// <seealso cref="http://msdn.microsoft.com/en-us/library/aa365247%28VS.85%29.aspx" />
        /// <param name="filePart">input string</param>
        /// <param name="replacement">replacement filePart</param>
        /// <param name="treatAmpersandAsInvalidChar">special case in TSM(!), variable aliases are invalid when containing '&', but they are valid file names, SHOULD ONLY BE USED FOR ALIAS NAMES ATM</param>
        /// <returns>valid filePart</returns>
        public static string MakeValidFilePart(string filePart, string replacement, bool treatAmpersandAsInvalidChar)
        {
            Regex regexInvalidChars;
            if (treatAmpersandAsInvalidChar)
            {
                regexInvalidChars = RegexInvalidCharsAndAmpersand;
            }
            else
            {
                regexInvalidChars = RegexInvalidChars;
            }

            // The replacement is itself validated, so replacing can never bring in a reserved name
            // or invalid character.
            if (replacement == null ||
                RegexReservedNames.IsMatch(replacement) ||
                String.Compare(replacement, ReservedNameAddition, StringComparison.OrdinalIgnoreCase) == 0 ||
                regexInvalidChars.IsMatch(replacement))
            {
                throw new System.ArgumentException(String.Format("The value to use for replacements is not valid itself."));
            }

            if (String.IsNullOrWhiteSpace(filePart))
            {
                // Empty input becomes the replacement, or "_" when the replacement is blank.
                return string.IsNullOrWhiteSpace(replacement) ? "_" : replacement;
            }

            if (RegexReservedNames.IsMatch(filePart))
            {
                filePart = RegexReservedNames.Replace(filePart, replacement);
            }

            if (String.Compare(filePart, ReservedNameAddition, StringComparison.OrdinalIgnoreCase) == 0)
            {
                filePart = replacement;
            }

            if (regexInvalidChars.IsMatch(filePart))
            {
                filePart = regexInvalidChars.Replace(filePart, replacement);
            }

            // Counts only leading dots, so the check below catches names made entirely of dots
            // such as "..".
            int amountDots = 0;
            for (int i = 0; i < filePart.Length; i++)
            {
                if (filePart[i] == '.')
                {
                    amountDots++;
                }
                else
                {
                    break;
                }
            }

            if (amountDots == filePart.Length || String.IsNullOrWhiteSpace(filePart))
            {
                // A lone "." replacement is rejected here because it would rebuild a dot-only
                // name.
                filePart = String.IsNullOrWhiteSpace(replacement) || replacement == "." ? "_" : replacement;
            }

            return filePart;
        }

        /// <summary>
        /// Trims the alias so that the full path fits within 260 characters, with a margin of 5.
        /// Path 280 with alias 30 gives 30-20-5 = 5 characters. If the alias is not longer than the
        /// overflow plus the margin, the fixed name "VarName" is used.
        /// </summary>
        public static string ShortenFileName(string aliasName, int abssolutePathLength)
        {
            const int MAX_FILE_PATH_LENGTH = 260;
            const int MARGIN = 5;

            int overhead = abssolutePathLength - MAX_FILE_PATH_LENGTH;
            int resolutionLength = aliasName.Length;
            string finalResolution = string.Empty;

            if (resolutionLength > overhead + MARGIN)
            {
                // The kept length never exceeds the alias length, so a short path keeps the alias
                // whole.
                finalResolution = aliasName.Substring(0, Math.Min(resolutionLength, resolutionLength - overhead - MARGIN));
            }
            else
            {
                finalResolution = "VarName";
            }

            return finalResolution;
        }

    }
}
