using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads;
using TwinCAT.Ads;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal
{
    internal partial class FwCollection
    {
        private static List<FwInformation> FwInformations;

        internal static FwInformation GetFwInformationForFwUpdate(
            AmsAddress amsAddress,
            IEnumerable<IFwUpdateLogger> loggers,
            IEnumerable<string> hiddenFwUpdatesKeys)
        {
            // Relative NetIds are rejected before any connection is made.
            if (amsAddress.NetId.IsRelative())
            {
                throw new ArgumentException("Relative AmsAddresses are not supported.");
            }
          
            // With no keys this set is empty, so no hidden update can match.
            HashSet<string> keyChecksums = GetSha256Checksums(hiddenFwUpdatesKeys);

            using (var adsClient = new TcAdsClient())
            {
                adsClient.Connect(amsAddress);
                ICoeCommunicator coeCommunicator = new CachingCoeCommunicator(new CoeCommunicator(adsClient));
                ICoeSdoInformation coeSdoInformation = new CoeSdoInformation(adsClient);
                // The first matching entry wins, so list order decides which update is returned.
                foreach (var fw in FwInformations)
                {
                    // An update without hidden keys is always eligible. A hidden one is eligible
                    // only when the SHA-256 of some given key equals one of its HiddenKeys, so
                    // those must hold hashes, not plain keys.
                    if (fw.HiddenKeys == null || !fw.HiddenKeys.Any() || (keyChecksums != null && keyChecksums.Any(k => fw.HiddenKeys.Contains(k))))
                    {
                        if (fw.FwUpdateTargetIdentifier != null && fw.FwUpdateTargetIdentifier.Match(coeCommunicator, coeSdoInformation))
                        {
                            Log(loggers, Severity.Info, string.Format(
                                Resources.FwUpdateFound,
                                amsAddress,
                                fw.FromFwVersion ?? "<unknown>",
                                fw.ToFwVersion ?? "<unknown>",
                                fw.DeviceTypeName ?? "<unknown>"));
                            return fw;
                        }
                    }
                }
            }

            Log(loggers, Severity.Info, string.Format(
                Resources.NoFwUpdateFound,
                amsAddress));
            // Null means no eligible update matched, including when the list is empty.
            return null;
        }

        private static void Log(IEnumerable<IFwUpdateLogger> loggers, Severity severity, string message)
        {
            if (loggers == null) return;

            foreach (var logger in loggers)
            {
                logger?.Log(severity, message);
            }
        }

        private static bool GetSha256Checksum(string key, out string checksum)
        {
            checksum = null;

            if (key == null)
            {
                return true;
            }

            try
            {
                using (SHA256 mySHA256 = SHA256Managed.Create())
                {
                    using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(key)))
                    {
                        byte[] hashValue = mySHA256.ComputeHash(stream);
                        // BitConverter gives "AB-CD-..."; dropping the dashes leaves 64 uppercase
                        // hex characters for the 32-byte hash, the form HiddenKeys entries must
                        // match.
                        checksum = BitConverter.ToString(hashValue).Replace("-", string.Empty);
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static HashSet<string> GetSha256Checksums(IEnumerable<string> keys)
        {
            var checksums = new HashSet<string>();
            if (keys == null)
            {
                return checksums;
            }

            foreach (var key in keys)
            {
                // Null keys and keys whose hashing throws are skipped without notice.
                if (key != null && GetSha256Checksum(key, out string checksum) && checksum != null)
                {
                    checksums.Add(checksum);
                }
            }

            return checksums;
        }
    }
}
