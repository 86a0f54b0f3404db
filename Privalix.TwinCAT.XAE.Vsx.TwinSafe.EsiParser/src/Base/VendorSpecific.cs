using System;
using System.Xml;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base
{
    /// <summary>
    /// Reads the TwinSAFELogic, TwinSAFE and Safedrive vendor-specific sections. Values that fail
    /// to parse are skipped, and the property keeps its default.
    /// </summary>
    public class VendorSpecific
    {
        #region XML Constants

        const string XML_TWINSAFELOGIC = "TwinSAFELogic";

        const string XML_TWINSAFE = "TwinSAFE";
        const string XPATH_TWINSAFE_SAFETYSETTINGSINDEX = "SafetySettingsIndex";
        const string XPATH_TWINSAFE_PDOALIGN = "PdoAlign";
        const string XPATH_TWINSAFE_PDOMAPINDEXORDER = "PdoMapIndexOrder";
        const string XPATH_TWINSAFE_MAPMANDATORYOBJECTS = "MapMandatoryObjects";
        const string XPATH_TWINSAFE_TWINSAFELOGICV2 = "TwinSAFELogicV2";
        const string XPATH_TWINSAFE_FSOEPDOOFFSET = "FSoePdoOffset";
        const string XPATH_TWINSAFE_RXPDO = "RxPdo";
        const string XPATH_TWINSAFE_TXPDO = "TxPdo";
        const string XPATH_TWINSAFE_SAFETYPARAMAPPING = "SafetyParaMapping";
        const string XPATH_TWINSAFE_REUSEPDOSASTARGETSETTINGS = "ReusePdosAsTargetSettings";

	    const string XPATH_TWINSAFE_PROFILE = "Profile";

        const string XML_SAFEDRIVE = "Safedrive";

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets the Module to which the Vendor Specific Data makes reference.
        /// </summary>
        public Module Module { get; private set; }

        /// <summary>
        /// Element index in the device description object dictionary used to store the safety parameters (only in FSoE devices)
        /// </summary>
        public uint SafetySettingsIndex { get; private set; }

        /// <summary>
        /// Defines the alignment of the Process Data Objects (PDOs) in the module (only in FSoE devices).
        /// </summary>
        public PdoAlignEnum PdoAlign { get; private set; }

        /// <summary>
        /// Indicates whether the PDO mapping (AssignPdo to SyncManager) is done in ascending ressorted index order. Default is false (survey order).
        /// </summary>
        public bool PdoMapIndexOrder { get; private set; }

        /// <summary>
        /// Indicates whether the mandatory Object Dictionary entries are transferred or not. Default is true (transferred).
        /// </summary>
        public bool MapMandatoryObjects { get; private set; }

        /// <summary>
        /// Indicates a TwinSafe Logic V2 device capable of generating event notifications via TxPDO and TwinSafe connectors declaration via ESc support import.
        /// </summary>
        public bool TwinSafeLogicV2 { get; private set; }

        /// <summary>
        /// Offset in the RxPDO or TxPDO where the FSoE TxPDO or RxPDO can be mapped.
        /// </summary>
        public uint FSoEPdoOffset { get; private set; }

        /// <summary>
        /// Input PDOs
        /// </summary>
        public PdoCollection RxPdos { get; private set; }

        /// <summary>
        /// Output PDOs
        /// </summary>
        public PdoCollection TxPdos { get; private set; }

        /// <summary>
        /// Safety Parameter PDOs
        /// </summary>
        public PdoCollection SafetyParaMappings { get; private set; }

        /// <summary>
        /// Indicator if reused PDOs are used instead of reading the parameter objects.
        /// </summary>
        public bool ReusePdosAsTargetSettings { get; private set; }

        internal Profile Profile { get; private set; }

        internal SafeDrive SafeDrive { get; private set; }

        public TwinSAFELogic TwinSAFELogic { get; private set; }

        #endregion

        #region CTOR

        /// <summary>
        /// Create a new Vendor Specific object.
        /// </summary>
        /// <param name="module">Generating module.</param>
        /// <param name="node">Vendor Specific node.</param>
        public VendorSpecific(Module module, XmlNode node)
        {
            this.Module = module;

            // The collections are created before parsing, so they are never null, even when node
            // is null.
            RxPdos = new Base.PdoCollection();
            TxPdos = new Base.PdoCollection();
            SafetyParaMappings = new Base.PdoCollection();
            ReusePdosAsTargetSettings = false;
            MapMandatoryObjects = true;

            if (node != null)
            {
                var twinsafelogic = node.SelectSingleNode(XML_TWINSAFELOGIC);
                if (twinsafelogic != null && twinsafelogic.HasChildNodes)
                {
                    TwinSAFELogic = new TwinSAFELogic(module, twinsafelogic);
                }

                var twinsafe = node.SelectSingleNode(XML_TWINSAFE);
                if (twinsafe != null && twinsafe.HasChildNodes)
                {
                    // Unknown or unparsable children are ignored. RxPdo, TxPdo and
                    // SafetyParaMapping may repeat and accumulate; for single values the last
                    // valid one wins.
                    foreach (XmlNode child in twinsafe.ChildNodes)
                    {
                        switch (child.Name)
                        {
                            case XPATH_TWINSAFE_SAFETYSETTINGSINDEX:
                                // Each case declares a variable with its own distinct name,
                                // because all cases share one switch scope.
                                uint ssI;
                                if (!child.InnerText.TryParseHexDecValue(out ssI))
                                    break;
                                this.SafetySettingsIndex = ssI;
                                break;
                            case XPATH_TWINSAFE_PDOALIGN:
                                PdoAlignEnum pA;
                                if (!Enum.TryParse(child.InnerText, out pA))
                                    break;
                                this.PdoAlign = pA;
                                break;
                            case XPATH_TWINSAFE_PDOMAPINDEXORDER:
                                bool pMIO;
                                if (!child.InnerText.TryParseBool(out pMIO))
                                    break;
                                this.PdoMapIndexOrder = pMIO;
                                break;
                            case XPATH_TWINSAFE_MAPMANDATORYOBJECTS:
                                bool mMO;
                                if (!child.InnerText.TryParseBool(out mMO))
                                    break;
                                // MapMandatoryObjects is set to true in the constructor, so it
                                // keeps that value unless set here.
                                this.MapMandatoryObjects = mMO;
                                break;
                            case XPATH_TWINSAFE_TWINSAFELOGICV2:
                                bool tSLv2;
                                if (!child.InnerText.TryParseBool(out tSLv2))
                                    break;
                                this.TwinSafeLogicV2 = tSLv2;
                                break;
                            case XPATH_TWINSAFE_FSOEPDOOFFSET:
                                uint fSP;
                                if (!child.InnerText.TryParseHexDecValue(out fSP))
                                    break;
                                this.FSoEPdoOffset = fSP;
                                break;
                            case XPATH_TWINSAFE_RXPDO:
                                Pdo rxp = new Pdo(module, child, Pdo.PdoTypeEnum.LocalRxPdo);
                                RxPdos.Add(rxp);
                                break;
                            case XPATH_TWINSAFE_TXPDO:
                                Pdo txp = new Pdo(module, child, Pdo.PdoTypeEnum.LocalTxPdo);
                                TxPdos.Add(txp);
                                break;
                            case XPATH_TWINSAFE_SAFETYPARAMAPPING:
                                Pdo spm = new Pdo(module, child, Pdo.PdoTypeEnum.LocalSafetyParaMapping);
                                SafetyParaMappings.Add(spm);
                                break;
                            case XPATH_TWINSAFE_REUSEPDOSASTARGETSETTINGS:
                                bool rpatts;
                                if (!child.InnerText.TryParseBool(out rpatts))
                                    break;
                                this.ReusePdosAsTargetSettings = rpatts;
                                break;
                            case XPATH_TWINSAFE_PROFILE:
                                Profile profile = new Profile(module, child);
                                this.Profile = profile;
                                break;
                            default:
                                break;
                        }
                    }
                }

                var safedrive = node.SelectSingleNode(XML_SAFEDRIVE);
                if (safedrive != null && safedrive.HasChildNodes)
                {
                    // SafeDrive gets this object rather than the module, so it can read the
                    // settings parsed above.
                    this.SafeDrive = new SafeDrive(this, safedrive);
                }
            }
            // Explicit Rx or Tx PDOs override ReusePdosAsTargetSettings, even when the XML set it
            // to true.
            if (TxPdos.Count != 0 || RxPdos.Count != 0)
            {
                ReusePdosAsTargetSettings = false;
            }
        }

        #endregion
    }
}
