/*
 * Provides a string type converter for ConnectionTypeEnum and maps each connection type to the
 * IoSafetyType used for I/O safety classification.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    using System;
    using FenteFen.SALDesigner.SafetyApplicationLanguage;

    /// <summary>
    /// All conversion behaviour is inherited from DslEnumTypeConverter, because the class body is
    /// empty.
    /// </summary>
    [CLSCompliant(false)]
    public class ConnectionTypeToStringTypeConverter : DslEnumTypeConverter<ConnectionTypeEnum>
    {
    }

    public static class ConnectionTypeEnumConverter
    {
        /// <summary>
        /// FSoE and PROFIsafe map to SIL3, the eight SC CRC types map to SIL2, and the custom CRC
        /// type maps to SafetyCustom.
        /// </summary>
        public static IoSafetyType ToIoSafetyType(ConnectionTypeEnum type)
        {
            switch (type)
            {
                case ConnectionTypeEnum.FSoE:
                case ConnectionTypeEnum.PROFIsafe:
                    return IoSafetyType.SafetySil3;
                case ConnectionTypeEnum.TwinSafeScCrc1:
                case ConnectionTypeEnum.TwinSafeScCrc2:
                case ConnectionTypeEnum.TwinSafeScCrc3:
                case ConnectionTypeEnum.TwinSafeScCrc4:
                case ConnectionTypeEnum.TwinSafeScCrc5:
                case ConnectionTypeEnum.TwinSafeScCrc6:
                case ConnectionTypeEnum.TwinSafeScCrc7:
                case ConnectionTypeEnum.TwinSafeScCrc8:
                    return IoSafetyType.SafetySil2;
                case ConnectionTypeEnum.TwinSafeScCustomCrc:
                    return IoSafetyType.SafetyCustom;
                // The mask value is rejected as an invalid argument. Any unlisted type instead
                // raises NotImplementedException, so new enum members fail loudly until this
                // method handles them.
                case ConnectionTypeEnum.mask:
                    throw new System.ArgumentException(string.Format("'{0}' cannot be converted to an IoSafetyType", type), "type");
                default:
                    throw new NotImplementedException(string.Format("Conversion of '{0}' to an IoSafetyType is not implemented.", type));
            }
        }
    }
}
