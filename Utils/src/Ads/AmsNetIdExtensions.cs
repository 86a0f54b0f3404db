using System;
using TCatSysManagerLib;
using TwinCAT.Ads;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads
{
    /// <summary>
    /// An AmsNetId has six bytes. A relative id has its first four bytes zero and carries only the
    /// last two. It is resolved against the target system's id.
    /// </summary>
    public static class AmsNetIdExtensions
    {
        public static bool IsRelative(this AmsNetId amsNetId)
        {
            byte[] netIdBytes = amsNetId.ToBytes();
            // The all-zero id is not relative. Example: 0.0.0.0.2.1 is relative, 0.0.0.0.0.0 is
            // not.
            bool isRelative = ((netIdBytes[0] == 0) &&
                               (netIdBytes[1] == 0) &&
                               (netIdBytes[2] == 0) &&
                               (netIdBytes[3] == 0) &&
                               ((netIdBytes[4] != 0) || (netIdBytes[5] != 0)));
            return (isRelative);
        }

        /// <summary>
        /// Takes the first four bytes from the target and the last two from the relative id.
        /// Example: 0.0.0.0.2.1 against 5.12.34.56.1.1 gives 5.12.34.56.2.1. The target array needs
        /// at least four bytes; further bytes are ignored.
        /// </summary>
        public static AmsNetId ResolveRelative(this AmsNetId relativeAmsNetId, byte[] targetSystemAmsNetId)
        {
            // If the address is not relative we don't need to resolve it.
            if (!relativeAmsNetId.IsRelative())
            {
                // A copy is returned, so the result is never the caller's instance.
                return (new AmsNetId(relativeAmsNetId));
            }

            // Construct an absolute AmsNetId using the relative AmsNetId and the target system AmsNetId
            byte[] relativeAmsNetIdBytes = relativeAmsNetId.ToBytes();
            AmsNetId absoluteAmsNetId = new AmsNetId(new byte[]{
                targetSystemAmsNetId[0],
                targetSystemAmsNetId[1],
                targetSystemAmsNetId[2],
                targetSystemAmsNetId[3],
                relativeAmsNetIdBytes[4],
                relativeAmsNetIdBytes[5]});

            return (absoluteAmsNetId);
        }

        public static AmsNetId ResolveRelative(this AmsNetId relativeAmsNetId, AmsNetId targetSystemAmsNetId)
        {
            // If the address is not relative we don't need to resolve it.
            if (!relativeAmsNetId.IsRelative())
            {
                return (new AmsNetId(relativeAmsNetId));
            }

            byte[] targetSystemAmsNetIdByte = targetSystemAmsNetId.ToBytes();
            return (relativeAmsNetId.ResolveRelative(targetSystemAmsNetIdByte));
        }

        public static AmsNetId ResolveRelative(this AmsNetId relativeAmsNetId, string targetSystemAmsNetId)
        {
            // If the address is not relative we don't need to resolve it.
            if (!relativeAmsNetId.IsRelative())
            {
                return (new AmsNetId(relativeAmsNetId));
            }

            AmsNetId absoluteAmsNetId = new AmsNetId(targetSystemAmsNetId);
            return (relativeAmsNetId.ResolveRelative(absoluteAmsNetId));
        }

        public static AmsNetId ResolveRelative(this AmsNetId relativeAmsNetId, ITcSysManager5 sysMan)
        {
            // If the address is not relative we don't need to resolve it.
            if (!relativeAmsNetId.IsRelative())
            {
                return (new AmsNetId(relativeAmsNetId));
            }

            // Checked only after the relative test, so a non-relative id with a null sysMan
            // returns without throwing.
            if (null == sysMan)
            {
                throw new ArgumentNullException("sysMan");
            }

            string absoluteAmsNetIdString = sysMan.GetTargetNetId();
            AmsNetId absoluteAmsNetId = new AmsNetId(absoluteAmsNetIdString);
            return (relativeAmsNetId.ResolveRelative(absoluteAmsNetId));
        }
    }
}
