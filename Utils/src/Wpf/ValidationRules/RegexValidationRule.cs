/*
 * Checks bound values against a settable regular expression and puts the pattern into the error
 * text.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Globalization;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.ValidationRules
{
  public class RegexValidationRule : ValidationRule
  {
    #region ValidationRule Members

    /// <summary>
    /// The default pattern matches any string, so an unconfigured rule accepts every string value.
    /// </summary>
    private Regex mRegex = new Regex(@"(?i).*");

    public String Regex
    {
      get
      {
        return mRegex.ToString();
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException();
        }

        if (mRegex.ToString() != value)
        {
          // The Regex is rebuilt only when the pattern text differs. An invalid pattern throws
          // from the Regex constructor, and the previous Regex is kept.
          mRegex = new Regex(value);
        }
      }
    }

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
      if (value != null && value.GetType() == typeof(string))
      {
        string str = value as string;

        // IsMatch is unanchored unless the pattern anchors itself, so "[0-9]" accepts "a1".
        bool isValid = mRegex.IsMatch(str);
        if (isValid)
        {
          return new ValidationResult(isValid, null);
        }
        else
        {
          return new ValidationResult(isValid, String.Format("{0} does not match regular expression {1}", str, mRegex.ToString()));
        }
      }
      return new ValidationResult(false, "value is not a string");
    }
    #endregion ValidationRule Members
  }
}
