using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Facts about a hardware safety logic sub type, given by its name (eTargetSystemSubType_HSafetyPLC):
    /// the known names, the width of the address switches on the device and the device picture of
    /// the target system property page.
    /// </summary>
    public static class TargetSystemSubType
    {
        /// <summary>
        /// Sub types whose configuration allows FSoE addresses up to 1023: ten DIP switches.
        /// </summary>
        private static readonly string[] mHardwareSafeAddress10Bit =
        {
            eTargetSystemSubType_HSafetyPLC.EL6900, eTargetSystemSubType_HSafetyPLC.EL6930,
            eTargetSystemSubType_HSafetyPLC.EL6910, eTargetSystemSubType_HSafetyPLC.EJ6910,
            eTargetSystemSubType_HSafetyPLC.EL1918, eTargetSystemSubType_HSafetyPLC.EL2911
        };

        /// <summary>
        /// The other sub types built on the EK1960 configuration, whose addresses reach 4095: three
        /// rotary switches with 16 positions.
        /// </summary>
        private static readonly string[] mHardwareSafeAddress12Bit =
        {
            eTargetSystemSubType_HSafetyPLC.EK1960, eTargetSystemSubType_HSafetyPLC.EJ1914,
            eTargetSystemSubType_HSafetyPLC.EJ1918, eTargetSystemSubType_HSafetyPLC.EJ1957,
            eTargetSystemSubType_HSafetyPLC.EJ2914, eTargetSystemSubType_HSafetyPLC.EJ2918,
            eTargetSystemSubType_HSafetyPLC.EL2912, eTargetSystemSubType_HSafetyPLC.EP1918,
            eTargetSystemSubType_HSafetyPLC.EP1957, eTargetSystemSubType_HSafetyPLC.EP2918
        };

        /// <summary>
        /// The names of all hardware safety logic sub types.
        /// </summary>
        public static IEnumerable<string> Types()
        {
            return typeof(eTargetSystemSubType_HSafetyPLC).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(f => (string)f.GetRawConstantValue());
        }

        public static bool IsHardwareSafeAddressTyp_10Bit(string subType)
        {
            return mHardwareSafeAddress10Bit.Contains(subType);
        }

        public static bool IsHardwareSafeAddressTyp_12Bit(string subType)
        {
            return mHardwareSafeAddress12Bit.Contains(subType);
        }

        /// <summary>
        /// The device picture "Device_&lt;sub type&gt;" of the image resources, or null when there is
        /// none. The picture fills the area the caller passes in, so offsets and size stay as given.
        /// </summary>
        public static Bitmap TargetSystemSubTypeImagePropertyPage(string subType, ref int offsetW, ref int offsetH, ref int addOnW, ref int addOnH)
        {
            if (string.IsNullOrEmpty(subType))
            {
                return null;
            }
            return Images.ResourceManager.GetObject("Device_" + subType, Images.Culture) as Bitmap;
        }
    }
}
