/*
 * Expands each %NAME% token in the input with the value of the current process's environment
 * variable of that name. Tokens with no such variable stay as written, and null or whitespace
 * input is returned unchanged.
 */
using System;
using System.Text.RegularExpressions;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils
{
    public static class EnvironmentVariableReplacer
    {
        public static string Replace(string input)
        {
            if (string.IsNullOrWhiteSpace(input) == true)
            {
                return input;
            }

            // Matches come from the original input while replacements go into result, so a value
            // that itself contains % is not expanded again. For example, "%TEMP%\a" becomes the
            // TEMP value followed by \a.
            string result = input;

            //Get all occurances of variables between % symbols and replace it
            for (Match match = new Regex(@"\%[^\%]*\%").Match(input); match.Success == true; match = match.NextMatch())
            {
                string name = input.Substring(match.Index, match.Length);
                var environmentVariable = Environment.GetEnvironmentVariable(name.Replace("%", ""));
                if (environmentVariable != null)
                    result = result.Replace(name, environmentVariable);
            }

            return result;

        }
    }
}
