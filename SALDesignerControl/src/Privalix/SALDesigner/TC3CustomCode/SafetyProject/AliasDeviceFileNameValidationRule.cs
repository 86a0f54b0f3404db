/*
 * Checks a bound value as a bare file name for WPF data binding. The checks run in order: empty,
 * then invalid file-name characters or any dot, then leading whitespace. The first failing check
 * decides the error message; a value that passes all three is valid.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.IO;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    public class AliasDeviceFileNameValidationRule : System.Windows.Controls.ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // A non-string value becomes null here and is reported as empty.
            string standardVariableName = value as string;
            char[] invalidCharList = Path.GetInvalidFileNameChars();

            if (string.IsNullOrWhiteSpace(standardVariableName))
            {
                return new ValidationResult(false,
                    "Standard variable name is not allowed to be empty");
            }

            if (standardVariableName.IndexOfAny(invalidCharList) != -1 || standardVariableName.Contains('.'))
            {
                return new ValidationResult(false,
                    "Standard variable name has to be a valid filename but without extension and without any '.'");
            }

            // Only text with at least one non-whitespace character gets here, so " A" fails while
            // "A " passes, because trailing spaces are not checked.
            if (standardVariableName.TrimStart() != standardVariableName)
            {
                return new ValidationResult(false,
                    "Standard variable name is not allowed to have leading whitespaces");
            }

            return new ValidationResult(true, null);
        }
    }
}
