// Device stand-in: the in-process ADS router. Devices are registered under a NetId and port by
// whoever runs the code (a test, the host example); TcAdsClient reaches them only through here.
using System.Collections.Generic;
using TwinCAT.Ads;

namespace Ads.StandIn
{
    public static class AdsRouter
    {
        private static readonly object sLock = new object();
        private static readonly Dictionary<AmsAddress, AdsDevice> sDevices = new Dictionary<AmsAddress, AdsDevice>();

        /// <summary>The NetId a client connecting by port alone reaches.</summary>
        public static AmsNetId LocalNetId { get; set; } = AmsNetId.Local;

        public static void Register(AmsAddress address, AdsDevice device)
        {
            lock (sLock)
            {
                sDevices[new AmsAddress(address)] = device;
            }
        }

        public static void Unregister(AmsAddress address)
        {
            lock (sLock)
            {
                sDevices.Remove(address);
            }
        }

        /// <summary>Removes every device registered under netId.</summary>
        public static void Unregister(AmsNetId netId)
        {
            lock (sLock)
            {
                List<AmsAddress> addresses = new List<AmsAddress>();
                foreach (AmsAddress address in sDevices.Keys)
                {
                    if (address.NetId == netId)
                    {
                        addresses.Add(address);
                    }
                }
                addresses.ForEach(a => sDevices.Remove(a));
            }
        }

        internal static AdsErrorCode Find(AmsAddress address, out AdsDevice device)
        {
            lock (sLock)
            {
                if (sDevices.TryGetValue(address, out device))
                {
                    return AdsErrorCode.NoError;
                }
                foreach (AmsAddress known in sDevices.Keys)
                {
                    if (known.NetId == address.NetId)
                    {
                        return AdsErrorCode.TargetPortNotFound;
                    }
                }
                return AdsErrorCode.TargetMachineNotFound;
            }
        }
    }
}
