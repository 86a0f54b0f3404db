using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{

    /// <summary>Handling of the usage of safety IOs from alias devices in SAL.</summary>
    public class AliasDeviceIoUsageResolver : IAliasDeviceIoUsageResolver, IAliasDeviceIoResolver
    {
        /// <summary>The safety project node.</summary>
        public SafetyProjectNode SafetyProjectNode { get; private set; }

        /// <summary>
        /// Gets the alias device directory.
        /// </summary>
        /// <value>
        /// The alias device directory.
        /// </value>
        protected AliasDeviceDirectory AliasDeviceDirectory
        {
            get
            {
                // A missing project node or directory yields null, and every lookup then returns
                // null instead of throwing.
                if (SafetyProjectNode == null || SafetyProjectNode.AliasDeviceDirectory == null)
                {
                    return null;
                }
                else
                {
                    return SafetyProjectNode.AliasDeviceDirectory;
                }
            }
        }

        /// <summary>Initializes a new instance of the <see cref="AliasDeviceIoUsageResolver"/> class.</summary>
        /// <param name="safetyProjectNode">The safety project node.</param>
        public AliasDeviceIoUsageResolver(SafetyProjectNode safetyProjectNode)
        {
            SafetyProjectNode = safetyProjectNode;
        }

        /// <summary>
        /// Gets the alias device IO defined by stated parameters.
        /// </summary>
        /// <param name="direction">The Direction.</param>
        /// <param name="sdsId">The SDS ID.</param>
        /// <param name="bitOffsData">The bit offset of the data within the process data.</param>
        /// <param name="functionId">The function ID for FSoE data of I/Os.</param>
        /// <returns>Alias device IO.</returns>
        IAliasDeviceIO GetAliasDeviceIO(IoDirection direction, int sdsId, int bitOffsData, int functionId)
        {
            AliasDeviceDirectory aliasDeviceDirectory = AliasDeviceDirectory;
            if (aliasDeviceDirectory == null)
            {
                return null;
            }

            AliasDevice aliasDevice = aliasDeviceDirectory.GetAliasDevice(sdsId);
            if (aliasDevice == null)
            {
                return null;
            }

            Func<IAliasDeviceIO, bool> aliasDeviceIoPredicate = (x) =>
            {
                // Only IOs with the requested direction and a non-blank name and data type can
                // match, so a half-defined IO is never returned even when its offset fits.
                if ((x.Direction == direction) && (!string.IsNullOrWhiteSpace(x.Name)) && (!string.IsNullOrWhiteSpace(x.DataType)))
                {
                    // function ID is 0 if no function ID is explicitly specified, e.g. inside ExpressionRewriter
                    // function ID is also 0 if the parameter 'functionID' is not available
                    if ((functionId == 0) || (functionId == x.FunctionId) || (x.FunctionId == 0))
                    {
                        return (bitOffsData == x.BitOffsData);
                    }
                }
                return false;
            };

            // Regular IOs are searched first, so a regular IO shadows an internal IO with the same
            // direction, offset and function ID.
            IAliasDeviceIO aliasDeviceIO = aliasDevice.IOs.FirstOrDefault(aliasDeviceIoPredicate);
            if (aliasDeviceIO == null)
            {
                // Internal IOs are only consulted when the device allows them and the list exists;
                // otherwise the result stays null.
                if ((aliasDevice.CanHaveInternalIOs) && (aliasDevice.InternalIOs != null))
                {
                    aliasDeviceIO = aliasDevice.InternalIOs.FirstOrDefault(aliasDeviceIoPredicate);
                }
            }

            return aliasDeviceIO;
        }

        /// <summary>Gets the alias device IO by the metadata stored inside the specifier.</summary>
        /// <param name="aliasDeviceIoSpecifier">The alias device IO specifier.</param>
        /// <returns>Alias device IO.</returns>
        IAliasDeviceIO GetAliasDeviceIO(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier)
        {
            if (aliasDeviceIoSpecifier == null)
            {
                return null;
            }

            IoDirection direction;
            if (aliasDeviceIoSpecifier.TargetAssignsValueToVariable)
            {
                direction = IoDirection.In;
            }
            else
            {
                direction = IoDirection.Out;
            }

            // ChannelId is 1-based while BitOffsData is 0-based, so channel 1 matches an IO at bit
            // offset 0 and channel 9 matches bit offset 8. Passing ChannelId unchanged would
            // select the neighbouring IO.
            return GetAliasDeviceIO(direction, aliasDeviceIoSpecifier.SdsId, aliasDeviceIoSpecifier.ChannelId - 1, aliasDeviceIoSpecifier.FunctionId);
        }

        /// <summary>Gets the type of the data.</summary>
        /// <param name="aliasDeviceIoSpecifier">The alias device IO specifier.</param>
        /// <param name="dataType">Type of the data.</param>
        /// <returns>Success of getting value.</returns>
        public bool GetDataType(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier, out TwinSAFEFBPortDataType dataType)
        {
            // The out parameter must be assigned before the call; the overload overwrites it in
            // every case.
            dataType = TwinSAFEFBPortDataType.NONE;

            IAliasDeviceIO aliasDeviceIo = GetAliasDeviceIO(aliasDeviceIoSpecifier);
            return GetDataType(aliasDeviceIo, out dataType);
        }

        /// <summary>Gets the type of the data.</summary>
        /// <param name="aliasDeviceIo">The alias device IO.</param>
        /// <param name="dataType">Type of the data.</param>
        /// <returns>Success of getting value.</returns>
        bool GetDataType(IAliasDeviceIO aliasDeviceIo, out TwinSAFEFBPortDataType dataType)
        {
            // NONE is the fallback reported together with false, both for a missing IO and for an
            // unrecognised data type.
            dataType = TwinSAFEFBPortDataType.NONE;

            if (aliasDeviceIo == null)
            {
                return false;
            }

            switch (aliasDeviceIo.DataType)
            {
                case ("UINT"):
                    dataType = TwinSAFEFBPortDataType.UINT;
                    return true;
                case ("INT"):
                    dataType = TwinSAFEFBPortDataType.INT;
                    return true;
                case ("UDINT"):
                    dataType = TwinSAFEFBPortDataType.UDINT;
                    return true;
                case ("DINT"):
                    dataType = TwinSAFEFBPortDataType.DINT;
                    return true;
                // BIT and BOOL both map to BOOL. Matching is exact and case-sensitive, so any
                // other spelling falls through to the default.
                case ("BIT"):
                case ("BOOL"):
                    dataType = TwinSAFEFBPortDataType.BOOL;
                    return true;
                default:
                    dataType = TwinSAFEFBPortDataType.NONE;
                    return false;
            }
        }

        /// <summary>Gets a value indicating whether the data is resembled by a safe IO.</summary>
        /// <param name="aliasDeviceIoSpecifier">The alias device IO specifier.</param>
        /// <param name="isSafe">if set to <c>true</c> [is safe].</param>
        /// <returns>Success of getting value.</returns>
        public bool GetIsSafeIo(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier, out bool isSafe)
        {
            isSafe = false;

            IAliasDeviceIO aliasDeviceIo = GetAliasDeviceIO(aliasDeviceIoSpecifier);

            // When no IO is found, isSafe stays false and the false return tells the caller the
            // value is not meaningful.
            if (aliasDeviceIo == null)
            {
                return false;
            }

            // Any bit of SafetyAny counts as safe; IOs without one of those bits are reported as
            // non-safe.
            isSafe = ((aliasDeviceIo.SafetyType & IoSafetyType.SafetyAny) != IoSafetyType.Unknown);

            return true;
        }

        /// <summary>Resolves the IAliasDeviceIO.</summary>
        /// <param name="aliasDeviceIoSpecifier">The alias device IO specifier.</param>
        /// <returns>Alias device IO.</returns>
        public object Resolve(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier)
        {
            return GetAliasDeviceIO(aliasDeviceIoSpecifier);
        }

        /// <summary>Resolves the IAliasDeviceIO.</summary>
        /// <typeparam name="T">Type of the Alias Device IO. Must implement <c>IAliasDeviceIO</c>.</typeparam>
        /// <param name="aliasDeviceIoSpecifier">The alias device IO specifier.</param>
        /// <returns>Alias device IO.</returns>
        public T Resolve<T>(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier) where T : class
        {
            // A resolved IO that is not of type T comes back as null, the same as an IO that was
            // not found.
            return Resolve(aliasDeviceIoSpecifier) as T;
        }

        /// <summary>Gets the textual representation.</summary>
        /// <param name="aliasDeviceIoSpecifier">The alias device IO specifier.</param>
        /// <returns>Resulting string.</returns>
        public string ToString(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier)
        {
            return ToString(aliasDeviceIoSpecifier, FormatDefault);
        }

        /// <summary>Gets the textual representation.</summary>
        /// <param name="aliasDeviceIoSpecifier">The alias device IO specifier.</param>
        /// <param name="format">
        /// The formatting string.
        /// Default: "a.i (g)".
        /// </param>
        /// <returns>Resulting string.</returns>
        public string ToString(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier, string format)
        {
            IAliasDeviceIO aliasDeviceIO = GetAliasDeviceIO(aliasDeviceIoSpecifier);
            if (aliasDeviceIO == null)
            {
                return null;
            }
            return ToString(aliasDeviceIO, format);
        }

        /// <summary>Converts the online value to string.</summary>
        /// <param name="aliasDeviceIoSpecifier">The alias device IO specifier.</param>
        /// <param name="value">The value.</param>
        /// <returns>Resulting string.</returns>
        public string ConvertOnlineValueToString(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier, IEnumerable<byte> value)
        {
            IAliasDeviceIO aliasDeviceIO = GetAliasDeviceIO(aliasDeviceIoSpecifier);
            return ConvertOnlineValueToString(aliasDeviceIO, value);
        }

        /// <summary>Resolves the IAliasDeviceIO.</summary>
        /// <param name="direction">The direction.</param>
        /// <param name="sdsId">The SDS ID.</param>
        /// <param name="bitOffsData">The bit offset of the data.</param>
        /// <param name="functionId">The function ID.</param>
        /// <returns>Alias device IO.</returns>
        public IAliasDeviceIO Resolve(IoDirection direction, int sdsId, int bitOffsData, int functionId)
        {
            return GetAliasDeviceIO(direction, sdsId, bitOffsData, functionId);
        }

        /// <summary>Gets the textual representation.</summary>
        /// <param name="io">The alias device IO.</param>
        /// <returns>Resulting string.</returns>
        public string ToString(IAliasDeviceIO io)
        {
            return ToString(io, FormatDefault);
        }

        /// <summary>Gets the textual representation.</summary>
        /// <param name="io">The alias device IO.</param>
        /// <param name="format">
        /// The formatting string.
        /// Default: "a.i (g)".
        /// </param>
        /// <returns>Resulting string.</returns>
        public string ToString(IAliasDeviceIO io, string format)
        {
            if (io == null)
            {
                return null;
            }

            AliasDevice aliasDevice = io.AliasDevice;
            SafetyFolderNode safetyFolderNode = (aliasDevice == null) ? null : aliasDevice.GroupNode;

            string ioName = io.Name;
            // A missing device or group is rendered as "???" so the name can still be formatted.
            string aliasDeviceName = (aliasDevice == null) ? "???" : aliasDevice.Name;
            string aliasDeviceGroupName = (safetyFolderNode == null) ? "???" : safetyFolderNode.Caption;

            // Null falls back to the default format; an empty string is not null and so reaches
            // the zero-replacement check and throws.
            if (format == null)
            {
                format = FormatDefault;
            }

            int actuallyReplaced = 0;
            StringBuilder formatBuilder = new StringBuilder();
            // Each character of the format is mapped independently, so every 'i', 'o', 'a' or 'g'
            // is replaced wherever it appears, including inside words. "a.i (g)" becomes "{1}.{0}
            // ({2})", for example "Dev1.In3 (Group)".
            foreach (char c in format)
            {
                string replacement;
                if ((FormatReplacememts.TryGetValue(c, out replacement)) && (replacement != null))
                {
                    formatBuilder.Append(replacement);
                    actuallyReplaced++;
                }
                else
                {
                    formatBuilder.Append(c);
                }
            }
            // A format containing none of the placeholder characters would render text with no IO
            // information at all, so it is rejected instead of returned.
            if (actuallyReplaced == 0)
            {
                throw new FormatException(ErrorLists.AliasDeviceIoUsageResolver_ToString);
            }

            // Literal braces in the caller's format are passed unescaped to string.Format and can
            // make it throw a FormatException.
            return string.Format(
                formatBuilder.ToString(),
                ioName,
                aliasDeviceName,
                aliasDeviceGroupName
                );
        }

        /// <summary>Converts the online value to string.</summary>
        /// <param name="io">The alias device IO.</param>
        /// <param name="value">The value.</param>
        /// <returns>Resulting string.</returns>
        public string ConvertOnlineValueToString(IAliasDeviceIO io, IEnumerable<byte> value)
        {
            // The byte sequence is enumerated again for each conversion attempt, so it must allow
            // repeated enumeration.
            if (io != null)
            {
                // all FSoE type ios
                if ((io is EsiFsoeAliasDeviceIO) && (((EsiFsoeAliasDeviceIO)io).TryGetDataFormatted(value.ToArray(), out string asString)))
                {
                    return asString;
                }

                // byte format
                if (GetDataType(io, out TwinSAFEFBPortDataType dataType))
                {
                    return dataType.ProduceString(value.ToArray());
                }
            }

            // fallback
            return string.Join(" ", value.Select(b => string.Format("{0:X2}", b)));
        }

        /// <summary>Specifies the format char with another string.</summary>
        static Dictionary<char, string> FormatReplacememts = new Dictionary<char, string>()
        {
            { 'i', "{0}" },
            { 'o', "{0}" },
            { 'a', "{1}" },
            { 'g', "{2}" },
        };

        /// <summary>Specifies the default format.</summary>
        static string FormatDefault = "a.i (g)";
    }
}
