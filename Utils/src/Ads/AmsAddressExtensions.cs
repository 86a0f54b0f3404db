using System;
using TCatSysManagerLib;
using TwinCAT.Ads;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads
{
    /// <summary>
    /// Relativity is decided by the NetId alone. The port is carried over unchanged when resolving.
    /// </summary>
    public static class AmsAddressExtensions
    {
        public static bool IsRelative(this AmsAddress amsAddress)
        {
            return (amsAddress.NetId.IsRelative());
        }

        public static AmsAddress ResolveRelative(this AmsAddress relativeAmsAddress, byte[] targetSystemAmsNetId)
        {
            // If the address is not relative we don't need to resolve it.
            if (!relativeAmsAddress.IsRelative())
            {
                // A copy is returned even when nothing needs resolving.
                return (new AmsAddress(relativeAmsAddress));
            }

            // Construct an absolute AmsNetId using the relative AmsNetId and the target system AmsNetId
            AmsAddress absoluteAmsAddress = new AmsAddress(relativeAmsAddress.NetId.ResolveRelative(targetSystemAmsNetId), relativeAmsAddress.Port);
            return (absoluteAmsAddress);
        }

        public static AmsAddress ResolveRelative(this AmsAddress relativeAmsAddress, AmsNetId targetSystemAmsNetId)
        {
            // If the address is not relative we don't need to resolve it.
            if (!relativeAmsAddress.IsRelative())
            {
                return (new AmsAddress(relativeAmsAddress));
            }

            byte[] targetSystemAmsNetIdByte = targetSystemAmsNetId.ToBytes();
            return (relativeAmsAddress.ResolveRelative(targetSystemAmsNetIdByte));
        }

        public static AmsAddress ResolveRelative(this AmsAddress relativeAmsAddress, string targetSystemAmsNetId)
        {
            // If the address is not relative we don't need to resolve it.
            if (!relativeAmsAddress.IsRelative())
            {
                return (new AmsAddress(relativeAmsAddress));
            }

            AmsNetId absoluteAmsNetId = new AmsNetId(targetSystemAmsNetId);
            return (relativeAmsAddress.ResolveRelative(absoluteAmsNetId));
        }

        public static AmsAddress ResolveRelative(this AmsAddress relativeAmsAddress, ITcSysManager5 sysMan)
        {
            // If the address is not relative we don't need to resolve it.
            if (!relativeAmsAddress.IsRelative())
            {
                return (new AmsAddress(relativeAmsAddress));
            }

            // Checked only after the relative test, so a non-relative address with a null sysMan
            // returns without throwing.
            if (null == sysMan)
            {
                throw new ArgumentNullException("sysMan");
            }

            string absoluteAmsNetIdString = sysMan.GetTargetNetId();
            return (relativeAmsAddress.ResolveRelative(absoluteAmsNetIdString));
        }
    }
}
