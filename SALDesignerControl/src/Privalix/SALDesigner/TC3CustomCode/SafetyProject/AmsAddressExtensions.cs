using System;
using TwinCAT.Ads;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Extensions for <see cref="AmsAddress"/>.
    /// </summary>
    internal static class AmsAddressExtensions
    {
        /// <summary>
        /// Resolves a relative AMS address using the specified <see cref="SafetyProjectNode"/>.
        /// </summary>
        /// <param name="relativeAmsAddress">Relative AMS address.</param>
        /// <param name="safetyProjectNode">The <see cref="SafetyProjectNode"/>.</param>
        /// <returns>An <see cref="AmsAddress"/> object without any references to "project" or "parent".</returns>
        public static AmsAddress ResolveRelative(this AmsAddress relativeAmsAddress, SafetyProjectNode safetyProjectNode)
        {
            // An absolute address is returned as a new copy and needs no project; a null project
            // fails only for a relative address.
            if (!Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads.AmsAddressExtensions.IsRelative(relativeAmsAddress))
            {
                return new AmsAddress(relativeAmsAddress);
            }

            if (safetyProjectNode == null)
            {
                throw new ArgumentNullException("safetyProjectNode");
            }

            return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads.AmsAddressExtensions.ResolveRelative(relativeAmsAddress, safetyProjectNode.GetSysManagerHierarchy());
        }
    }
}
