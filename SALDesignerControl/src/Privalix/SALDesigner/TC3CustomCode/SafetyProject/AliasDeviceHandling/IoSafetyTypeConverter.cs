/*
 * Converts an IoSafetyType to an integer SIL level from 0 to 3.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    using System;

    public static class IoSafetyTypeConverter
    {
        /// <summary>
        /// Standard, custom and protocol-data types all count as level 0. Any other value throws an
        /// ArgumentException, whose message is the parameter name.
        /// </summary>
        public static int ToSilLevel(IoSafetyType ioSafetyType)
        {
            switch (ioSafetyType)
            {
                case IoSafetyType.SafetySil3:
                    return 3;
                case IoSafetyType.SafetySil2:
                    return 2;
                case IoSafetyType.SafetySil1:
                    return 1;
                case IoSafetyType.Standard:
                case IoSafetyType.SafetyCustom:
                case IoSafetyType.ProtocolData:
                    return 0;
                default:
                    throw new ArgumentException("ioSafetyType");
            }
        }
    }
}
