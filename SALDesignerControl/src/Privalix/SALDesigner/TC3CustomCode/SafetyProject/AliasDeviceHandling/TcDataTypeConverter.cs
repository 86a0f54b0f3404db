/*
 * Classifies TwinCAT elementary type names by exact, case-sensitive string match; null, empty or
 * whitespace names count as neither signed nor floating.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    internal static class TcDataTypeConverter
    {
        #region <Conversions>

        public static bool IsSigned(string dataType)
        {
            if (string.IsNullOrWhiteSpace(dataType))
                return false;

            // REAL and LREAL count as signed too, so callers need not check floating types
            // separately.
            if (TcDataTypeConverter.IsFloating(dataType))
                return true;

            // Only the listed signed integer names return true; unsigned names such as USINT or
            // UINT, and any unknown name, fall to false.
            switch (dataType)
            {
                case "SINT":
                case "DINT":
                case "LINT":
                case "INT":
                case "INT24":
                case "INT40":
                case "INT48":
                case "INT56":
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        public static bool IsFloating(string dataType)
        {
            if (string.IsNullOrWhiteSpace(dataType))
                return false;

            if ((dataType == "REAL") || (dataType == "LREAL"))
                return true;

            return false;
        }

        #endregion
    }
}
