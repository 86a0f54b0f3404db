using System;
using TwinCAT.Ads;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Extensions for <see cref="AmsNetId"/>.
    /// </summary>
    internal static class AmsNetIdExtensions
    {
        /// <summary>
        /// Resolves a relative AMS NetId using the specified <see cref="SafetyProjectNode"/>.
        /// </summary>
        /// <param name="relativeAmsNetId">Relative AMS NetId.</param>
        /// <param name="safetyProjectNode">The <see cref="SafetyProjectNode"/>.</param>
        /// <returns>A <see cref="AmsNetId"/> object without any references to "project" or "parent".</returns>
        public static AmsNetId ResolveRelative(this AmsNetId relativeAmsNetId, SafetyProjectNode safetyProjectNode)
        {
            // An absolute id is returned as a new copy, so the project may be null in that case.
            if (!Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads.AmsNetIdExtensions.IsRelative(relativeAmsNetId))
            {
                return new AmsNetId(relativeAmsNetId);
            }

            // The project is required only when the id is relative, since it supplies the system
            // manager hierarchy used for resolving.
            if (safetyProjectNode == null)
            {
                throw new ArgumentNullException("safetyProjectNode");
            }

            return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads.AmsNetIdExtensions.ResolveRelative(relativeAmsNetId, safetyProjectNode.GetSysManagerHierarchy());
        }
    }
}
