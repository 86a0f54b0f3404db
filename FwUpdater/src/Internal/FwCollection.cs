/*
 * Picks the firmware update that applies to a device at an ADS address. On first use it parses an
 * XML list from the Firmwares resources into FwInformation entries and keeps them in a static
 * field for later calls; each entry holds an updater type, versions, a step graph, CoE conditions
 * and hidden key hashes. Each call hashes the caller's keys with SHA-256 and connects to the
 * device. It then returns the first entry that is either not hidden or unlocked by a key, and
 * whose target conditions match over CoE. Found and not-found results, and updater types that
 * cannot be resolved, are reported to every non-null logger.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal.GeneratedCode;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads;
using TwinCAT.Ads;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal
{
    internal partial class FwCollection
    {
        /// <summary>Resource in Firmwares that lists the updates; the firmware files beside it are named by the steps.</summary>
        private const string CollectionResourceName = "FwCollection";

        /// <summary>
        /// Null until the first successful read, then shared by all later calls, so loggers passed
        /// on later calls never see parse messages.
        /// </summary>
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

            // An empty list is cached as well, so a missing resource is not looked up again; a
            // parse exception leaves the field null and the next call retries.
            if (FwInformations == null)
            {
                FwInformations = ReadFwInformations(loggers);
            }

            using (var adsClient = new TcAdsClient())
            {
                // The client is disposed when the using block ends, including on the early return
                // of a match.
                adsClient.Connect(amsAddress);
                // Every entry's conditions in this call are checked through this one communicator
                // instance.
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
                        // Entries built by ReadFwInformations always carry an identifier, so the
                        // null check only filters entries added by other means.
                        if (fw.FwUpdateTargetIdentifier != null && fw.FwUpdateTargetIdentifier.Match(coeCommunicator, coeSdoInformation))
                        {
                            // Missing version or device attributes are shown as "<unknown>" rather
                            // than failing the format.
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

        /// <summary>
        /// Reads the update list from the Firmwares resources. Each FwInformation element names the
        /// updater type of this namespace, the versions, the hidden keys (SHA-256 hex), the CoE
        /// conditions that identify the target and those a restore checks, and the step graph.
        /// Without the resource the list is empty.
        /// </summary>
        private static List<FwInformation> ReadFwInformations(IEnumerable<IFwUpdateLogger> loggers)
        {
            var fwInformations = new List<FwInformation>();
            string collection;
            try
            {
                // A missing resource and one that is only whitespace both lead to the empty list
                // below.
                collection = Firmwares.ResourceManager.GetString(CollectionResourceName, Firmwares.Culture);
            }
            catch (System.Resources.MissingManifestResourceException)
            {
                collection = null;
            }
            if (string.IsNullOrWhiteSpace(collection))
            {
                return fwInformations;
            }

            // XDocument.Parse throws on malformed XML; nothing here catches it, so the exception
            // reaches the caller of GetFwInformationForFwUpdate.
            foreach (XElement fw in XDocument.Parse(collection).Root.Elements("FwInformation"))
            {
                var graph = new EfwFilesGraph();
                XElement graphElement = fw.Element("EfwFilesGraph");
                if (graphElement != null)
                {
                    foreach (XElement step in graphElement.Elements("EfwStep"))
                    {
                        // Missing AutoRetries reads as 0 and missing UpdateAsicEeprom as false; an
                        // UpdateAsicEeprom value that is not a valid boolean makes the cast throw.
                        graph.Add(new EfwStep((string)step.Attribute("Name"))
                        {
                            DisplayName = (string)step.Attribute("DisplayName"),
                            ResourceName = (string)step.Attribute("ResourceName"),
                            AutoRetries = (ushort)ReadNumber(step.Attribute("AutoRetries")),
                            UpdateAsicEeprom = ((bool?)step.Attribute("UpdateAsicEeprom")) ?? false,
                            SuccessAction = ReadAction(step.Attribute("SuccessAction")),
                            SuccessNextStep = (string)step.Attribute("SuccessNextStep"),
                            FailureAction = ReadAction(step.Attribute("FailureAction")),
                            FailureNextStep = (string)step.Attribute("FailureNextStep"),
                        });
                    }
                    // Without an EfwFilesGraph element the entry gets an empty graph whose
                    // StartStep is left unset.
                    graph.StartStep = (string)graphElement.Attribute("StartStep");
                }

                string updaterType = (string)fw.Attribute("UpdaterType");
                // The type is looked up only in this assembly and namespace, for example "X"
                // becomes this namespace plus ".X".
                Type type = updaterType == null ? null : typeof(FwCollection).Assembly.GetType(typeof(FwCollection).Namespace + "." + updaterType);
                // An unresolved type is logged but the entry is still added, with a null
                // FwUpdaterType.
                if (type == null)
                {
                    Log(loggers, Severity.Error, string.Format(Resources.FactoryFailedToCreateInstance, updaterType ?? "<null>"));
                }
                fwInformations.Add(new FwInformation()
                {
                    FwUpdaterType = type,
                    DeviceTypeName = (string)fw.Attribute("DeviceTypeName"),
                    FromFwVersion = (string)fw.Attribute("FromFwVersion"),
                    ToFwVersion = (string)fw.Attribute("ToFwVersion"),
                    EfwFilesGraph = graph,
                    FwUpdateTargetIdentifier = new TargetIdentifier() { TargetIdentificationConditions = ReadConditions(fw.Element("TargetIdentification")) },
                    ProjectRestoreConditions = ReadConditions(fw.Element("ProjectRestoreConditions")),
                    HiddenKeys = new HashSet<string>(fw.Elements("HiddenKey").Select(k => k.Value.Trim().ToUpperInvariant())),
                });
            }
            return fwInformations;
        }

        private static List<CoeCondition> ReadConditions(XElement conditions)
        {
            var result = new List<CoeCondition>();
            if (conditions == null)
            {
                return result;
            }
            foreach (XElement c in conditions.Elements("CoeCondition"))
            {
                // Spaces are stripped, so "01 0A" becomes "010A" and then the bytes 0x01 and 0x0A;
                // with an odd number of characters the last one is dropped, and a non-hex pair
                // throws FormatException.
                string hex = ((string)c.Attribute("Data") ?? string.Empty).Replace(" ", string.Empty);
                var condition = new CoeCondition()
                {
                    CoeIndex = ReadNumber(c.Attribute("Index")),
                    CoeSubIndex = ReadNumber(c.Attribute("SubIndex")),
                    Data = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray(),
                    CompareIndex = ReadNumber(c.Attribute("CompareIndex")),
                };
                // Without a Length attribute the length is the byte count, 2 for "01 0A".
                condition.DataLength = c.Attribute("Length") != null ? ReadNumber(c.Attribute("Length")) : (uint)condition.Data.Length;
                // Without CompareLength the property keeps whatever value CoeCondition gives it by
                // default.
                if (c.Attribute("CompareLength") != null)
                {
                    condition.CompareLength = ReadNumber(c.Attribute("CompareLength"));
                }
                result.Add(condition);
            }
            return result;
        }

        /// <summary>Decimal, or hexadecimal with 0x; a missing attribute gives 0.</summary>
        private static uint ReadNumber(XAttribute attribute)
        {
            // "0x1A00" is read as hex, giving 6656, while "6656" is read as decimal; an attribute
            // that is present but empty throws, because uint.Parse rejects "".
            string text = ((string)attribute ?? "0").Trim();
            return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? Convert.ToUInt32(text.Substring(2), 16) : uint.Parse(text);
        }

        private static EfwStepAction ReadAction(XAttribute attribute)
        {
            EfwStepAction action;
            // A null or unrecognized name gives Unknown; Enum.TryParse matches names
            // case-sensitively and also accepts numeric strings.
            return Enum.TryParse((string)attribute, out action) ? action : EfwStepAction.Unknown;
        }

        private static void Log(IEnumerable<IFwUpdateLogger> loggers, Severity severity, string message)
        {
            // Null loggers and null entries in the sequence are skipped, so logging never throws
            // on them.
            if (loggers == null) return;

            foreach (var logger in loggers)
            {
                logger?.Log(severity, message);
            }
        }

        /// <summary>
        /// Returns true with a null checksum for a null key, and false when hashing throws; the
        /// caller adds only non-null checksums.
        /// </summary>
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
            // An empty set is returned rather than null, both for null input and when no key
            // hashes.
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
                    // Duplicate keys give equal hashes, which the set stores once.
                    checksums.Add(checksum);
                }
            }

            return checksums;
        }
    }
}
