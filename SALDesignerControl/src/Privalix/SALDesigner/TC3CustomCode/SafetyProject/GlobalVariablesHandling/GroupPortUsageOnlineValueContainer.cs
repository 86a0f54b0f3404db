/*
 * Wraps raw online bytes for a group port usage, which has no port attached. The bytes are always
 * rendered through the BOOL entry of TwinSAFEFBPortDataType. The one-argument conversion uses that
 * type's default output. The two-argument form picks a format template from the desired text
 * format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling
{
    public class GroupPortUsageOnlineValueContainer : IOnlineValueContainer
    {
        public GroupPortUsageOnlineValueContainer(IEnumerable<byte> onlineValue)
        {
            if (onlineValue == null)
            {
                throw new ArgumentNullException("onlineValue");
            }

            this.OnlineValue = new OnlineValue(this, onlineValue);
        }

        public OnlineValue OnlineValue { get; private set; }

        public string ConvertOnlineValueToString(OnlineValue value)
        {
            return TwinSAFEFBPortDataType.BOOL.ProduceString(value.ToArray());
        }

        public string ConvertOnlineValueToString(OnlineValue value, OnlineValueDesiredTextFormat desiredFormat)
        {
            string retVal = string.Empty;

            // A null value gives an empty string.
            if (null != value)
            {
                // The braces are doubled, and {0} is left open for the hex width, so each template
                // stays a format string after string.Format. For example, the combined template
                // becomes "0x{{0:X{0}}} ({{0}})", which ProduceString receives unchanged.
                string hexStringOutputFormat = "0x{{0:X{0}}}";
                string decimalStringOutputFormat = "{{0}}";
                string hexAndDecimalStringOutputFormat = string.Format("{0} ({1})", hexStringOutputFormat, decimalStringOutputFormat);
                // SelectFormatAutomatically gives hex only, and DecimalRepresentation gives
                // decimal only. HexAndDecimalRepresentation and any other value keep the combined
                // template.
                switch (desiredFormat)
                {
                    case OnlineValueDesiredTextFormat.SelectFormatAutomatically:
                        hexAndDecimalStringOutputFormat = hexStringOutputFormat;
                        break;
                    case OnlineValueDesiredTextFormat.DecimalRepresentation:
                        hexAndDecimalStringOutputFormat = decimalStringOutputFormat;
                        break;
                    case OnlineValueDesiredTextFormat.HexAndDecimalRepresentation:
                    default:
                        break;
                }
                retVal = TwinSAFEFBPortDataType.BOOL.ProduceString(value.ToArray(), hexAndDecimalStringOutputFormat);
            }

            return retVal;
        }
    }
}
