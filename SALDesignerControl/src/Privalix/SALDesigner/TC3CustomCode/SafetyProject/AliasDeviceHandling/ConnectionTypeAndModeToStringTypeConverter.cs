/*
 * Supplies a string type converter for the combined connection type-and-mode enum and two helpers
 * that work on its values. GetCounterPartTypeAndMode splits a value into a connection-type part
 * (upper 24 bits) and a mode part (low byte). It swaps master and slave, then recombines the two
 * parts and returns the result only if it is a declared enum member. GetGeneratorPolynomial is a
 * plain lookup that maps each of the eight TwinSafe SC CRC master values to a fixed 16-bit
 * constant.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    using System;
    using FenteFen.SALDesigner.SafetyApplicationLanguage;

    /// <summary>
    /// The class body is empty, so all string conversion comes from DslEnumTypeConverter for
    /// ConnectionTypeAndModeEnum.
    /// </summary>
    [CLSCompliant(false)]
    public class ConnectionTypeAndModeToStringTypeConverter : DslEnumTypeConverter<ConnectionTypeAndModeEnum>
    {}

    public static class ConnectionTypeAndModeEnumExtensions
    {
        /// <summary>
        /// Return the 'inverse' state of the SafetyControllerConnectionTypeAndMode. ProtokollX_Slave would be converted to ProtokollX_Master and back.
        /// TypeMask and ModeMask are returned unchanged.
        /// </summary>
        /// <param name="connectionTypeAndMode">The SafetyControllerConnectionTypeAndMode</param>
        public static ConnectionTypeAndModeEnum GetCounterPartTypeAndMode(this ConnectionTypeAndModeEnum connectionTypeAndMode)
        {
            // The two mask members are returned unchanged because splitting them would not give a
            // master or slave mode to swap.
            if (connectionTypeAndMode == ConnectionTypeAndModeEnum.TypeMask || connectionTypeAndMode == ConnectionTypeAndModeEnum.ModeMask)
            {
                return connectionTypeAndMode;
            }

            // The type part keeps the upper 24 bits and the mode part keeps the low byte. For a
            // raw value of 0x00000301, type becomes 0x00000300 and mode becomes 0x01.
            ConnectionTypeEnum type = (ConnectionTypeEnum)((uint)connectionTypeAndMode & 0xFFFFFF00);
            ConnectionModeEnum mode = (ConnectionModeEnum)((uint)connectionTypeAndMode & 0xFF);
            switch (mode)
            {
                case ConnectionModeEnum.master:
                    mode = ConnectionModeEnum.slave;
                    break;
                case ConnectionModeEnum.slave:
                    mode = ConnectionModeEnum.master;
                    break;
                default:
                    // Any mode byte other than master or slave throws here, before the recombined
                    // value is checked.
                    throw new NotImplementedException(mode.ToString());
            }
            // The recombined value is only valid if the swapped pair exists as a member of
            // ConnectionTypeAndModeEnum; a type without it (e.g. the SC CRC masters) has no
            // counterpart.
            ConnectionTypeAndModeEnum counterPart = (ConnectionTypeAndModeEnum)((uint)type | (uint)mode);
            if (!Enum.IsDefined(typeof(ConnectionTypeAndModeEnum), counterPart))
            {
                throw new NotImplementedException(connectionTypeAndMode.ToString());
            }
            return counterPart;
        }

        /// <summary>
        /// This is not an extension method and must be called statically. Every value not listed,
        /// including slaves, masks and the custom CRC type, leaves the result at 0.
        /// </summary>
        public static ushort GetGeneratorPolynomial(ConnectionTypeAndModeEnum ctm)
        {
            ushort generatorPolynomial = 0;
            switch (ctm)
            {
                case ConnectionTypeAndModeEnum.TwinSafeScCrc1_master:
                    generatorPolynomial = 0x7B0F;
                    break;

                case ConnectionTypeAndModeEnum.TwinSafeScCrc2_master:
                    generatorPolynomial = 0x571F;
                    break;

                case ConnectionTypeAndModeEnum.TwinSafeScCrc3_master:
                    generatorPolynomial = 0x1F95;
                    break;

                case ConnectionTypeAndModeEnum.TwinSafeScCrc4_master:
                    generatorPolynomial = 0x53F1;
                    break;

                case ConnectionTypeAndModeEnum.TwinSafeScCrc5_master:
                    generatorPolynomial = 0xF1D5;
                    break;

                case ConnectionTypeAndModeEnum.TwinSafeScCrc6_master:
                    generatorPolynomial = 0x663B;
                    break;

                case ConnectionTypeAndModeEnum.TwinSafeScCrc7_master:
                    generatorPolynomial = 0xB8CD;
                    break;

                case ConnectionTypeAndModeEnum.TwinSafeScCrc8_master:
                    generatorPolynomial = 0xE1BD;
                    break;
            }
            return generatorPolynomial;
        }
    }
}
