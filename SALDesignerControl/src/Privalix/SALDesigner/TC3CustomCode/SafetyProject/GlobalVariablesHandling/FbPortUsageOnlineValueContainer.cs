/*
 * Wraps the raw online bytes of one function block port so they can be shown as text. The
 * constructor rejects null arguments and keeps the port. It then builds an OnlineValue whose
 * analog flag comes from the port's data type. Converting the value to a string is handed back to
 * that port.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling
{
    public class FbPortUsageOnlineValueContainer : IOnlineValueContainer
    {
        public FunctionBlockPort FbPort { get; private set; }

        public FbPortUsageOnlineValueContainer(IEnumerable<byte> onlineValue, FunctionBlockPort fbPort)
        {
            if (onlineValue == null)
            {
                throw new ArgumentNullException("onlineValue");
            }

            if (fbPort == null)
            {
                throw new ArgumentNullException("fbPort");
            }

            this.FbPort = fbPort;
            // The cast throws InvalidCastException if the port's PortDataType is not a
            // TwinSAFEFBPortDataType. Its IsAnalogValue result is passed into the OnlineValue as a
            // flag.
            this.OnlineValue = new OnlineValue(this, onlineValue, ((TwinSAFEFBPortDataType)fbPort.PortDataType).IsAnalogValue());
        }

        public OnlineValue OnlineValue { get; private set; }


        public string ConvertOnlineValueToString(OnlineValue value)
        {
            // The one-argument form always asks for the hex-and-decimal format.
            return ConvertOnlineValueToString(value, OnlineValueDesiredTextFormat.HexAndDecimalRepresentation);
        }

        public string ConvertOnlineValueToString(OnlineValue value, OnlineValueDesiredTextFormat desiredFormat)
        {
            string retVal = string.Empty;

            var port = this.FbPort;

            if (null != port)
            {
                // The port does the conversion itself, and desiredFormat is not passed on to it.
                retVal = port.ConvertOnlineValueToString(value);
            }
            else
            {
                retVal = string.Join(" ", value.Select(b => string.Format("{0:X2}", b)));
            }

            return retVal;
        }
    }
}
