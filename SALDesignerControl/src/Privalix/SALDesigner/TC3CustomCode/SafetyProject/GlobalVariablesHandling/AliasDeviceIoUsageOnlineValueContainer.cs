/*
 * Wraps the raw bytes read for one alias device IO so the designer can show them as text. The
 * constructor rejects null arguments, keeps the IO and its resolver, and builds an OnlineValue
 * that points back to this container. Formatting is handed to the resolver, which receives both
 * the IO and the value, with a hex byte dump as the fallback.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling
{
    public class AliasDeviceIoUsageOnlineValueContainer : IOnlineValueContainer
    {
        public IAliasDeviceIO IO { get; private set; }
        public IAliasDeviceIoResolver IoResolver { get; private set; }
        public OnlineValue OnlineValue { get; private set; }

        public AliasDeviceIoUsageOnlineValueContainer(IEnumerable<byte> onlineValue, IAliasDeviceIO io, IAliasDeviceIoResolver ioResolver)
        {
            if (onlineValue == null)
                throw new ArgumentNullException("onlineValue");

            if (io == null)
                throw new ArgumentNullException("io");

            if (ioResolver == null)
                throw new ArgumentNullException("ioResolver");

            IO = io;
            IoResolver = ioResolver;
            // The flag is true only for IOs wider than one bit: BitSize 8 gives true, BitSize 1
            // gives false.
            OnlineValue = new OnlineValue(this, onlineValue, io.BitSize > 1);
        }

        public string ConvertOnlineValueToString(OnlineValue value)
        {
            string stringValue = string.Empty;

            // The resolver is read once into a local, so the null check and the call use the same
            // instance.
            IAliasDeviceIoResolver aliasDeviceIoResolver = IoResolver;
            if (aliasDeviceIoResolver != null)
            {
                // Passing IO lets the resolver format the bytes according to that IO's own
                // description.
                stringValue = aliasDeviceIoResolver.ConvertOnlineValueToString(IO, value);
            }
            else
            {
                //Fallback
                stringValue = string.Join(" ", value.Select(b => string.Format("{0:X2}", b)));
            }


            return stringValue;
        }

        public string ConvertOnlineValueToString(OnlineValue value, OnlineValueDesiredTextFormat desiredFormat)
        {
            // The desired format is ignored, so this returns the same text as the one-argument
            // overload.
            return ConvertOnlineValueToString(value);
        }
    }
}
