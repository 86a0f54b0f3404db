/*
 * Abstract base that ties a safety project's alias devices to the TwinCAT System Manager tree. It
 * looks up tree items by object id, reads the link targets of process image variables, lets the
 * user pick a physical safety module, and builds TMI data-area symbol link XML for automatically
 * linked safety alias devices. UpdateProcessImage is the entry point: CanUpdateProcessImage first
 * rebuilds a per-SdsId cache of auto-link check results and may show a warning dialog, and only
 * then does the derived UpdateProcessImageImpl run. GetCheckAutoLinkTargetResult reads that cache
 * when it has an entry and otherwise checks the device directly. Resolving alias device paths and
 * creating mappings is left to derived classes through the abstract members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using TCatSysManagerLib;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Holds the project node, the alias device lists and the auto-link check cache that the
    /// members below share. Derived classes supply path resolution, mapping creation and the actual
    /// process image update.
    /// </summary>
    public abstract class TargetSystemProcessImage : ITargetSystemProcessImage
    {
        #region Nested classes

        /// <summary>
        /// Cache entry for one automatically linked safety alias device. It keeps the check result
        /// and the Tx/Rx auto-link infos captured when the cache was built, so later lookups by
        /// SdsId do not repeat CheckAutoLinkedTarget.
        /// </summary>
        private class ProcessImageCheckAutoLinkedTargetResult
        {
            public Int32 SdsId { get; set; }

            /// <summary>
            /// Used only as the text listed under a warning section in the auto-link dialog.
            /// </summary>
            public String AliasDeviceName { get; set; }

            public CheckAutoLinkTargetResult CheckAutoLinkTargetResult { get; set; }

            public IEnumerable<AliasDeviceAutoLinkInfo> TxPdoAutoLinkInfos { get; set; }

            public IEnumerable<AliasDeviceAutoLinkInfo> RxPdoAutoLinkInfos { get; set; }
        }

        #endregion

        #region Members

        /// <summary>
        /// Null when the one-argument constructor was used. CanUpdateProcessImage and the private
        /// GetLinkedTo helpers test for that and return false.
        /// </summary>
        protected readonly SafetyProjectNode mSafetyProjectNode;
        /// <summary>
        /// Source for building the auto-link check cache. Only these devices, not the local ones,
        /// get cache entries.
        /// </summary>
        protected readonly List<SafetyAliasDevice> mSafetyAliasDevices;
        /// <summary>
        /// Set only by the full constructor, from the target system config.
        /// </summary>
        protected readonly List<SafetyAliasDevice> mLocalSafetyAliasDevices;
        /// <summary>
        /// Set only by the full constructor, from the project's alias device directory.
        /// </summary>
        protected readonly List<StandardAliasDevice> mStandardAliasDevices;
        /// <summary>
        /// Keyed by SdsId. Null until InitProcessImageCheckAutoLinkedTargetResults first succeeds,
        /// and replaced as a whole by each later successful rebuild.
        /// </summary>
        private Dictionary<Int32, ProcessImageCheckAutoLinkedTargetResult> mProcessImageCheckAutoLinkedTargetResultDictionary;
        private readonly TargetSystemConfig mTsc;

        #endregion

        #region Properties, Indexers

        /// <summary>
        /// Resolves the configured target system object id to its tree item, or null. Any lookup
        /// failure is swallowed into null, including the case where the project node is null inside
        /// the try.
        /// </summary>
        internal ITcSmTreeItem TargetSystemObjectNode
        {
            get
            {
                // -1 marks a config with no target system object assigned, so no lookup is
                // attempted.
                if (mTsc.TargetSystemObjectId == -1)
                {
                    return null;
                }

                try
                {
                    return mSafetyProjectNode.GetSysManagerHierarchy().LookupTreeItemById(0, mTsc.TargetSystemObjectId);
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Rebuilds the TwinSAFE logic description on every read by serializing the target system
        /// subtree to XML and parsing it, so callers should cache the result if they need it more
        /// than once. Returns null when no target node resolves.
        /// </summary>
        internal virtual DeviceTwinSAFELogic DeviceTwinSAFELogic
        {
            get
            {
                DeviceTwinSAFELogic deviceTwinSAFELogic = null;
                if (TargetSystemObjectNode != null)
                {
                    var xmlDoc = new XmlDocument();
                    // bRecursive makes the XML include all child items of the node, which
                    // DeviceTwinSAFELogicHandler then reads.
                    xmlDoc.LoadXml(TargetSystemObjectNode.ProduceXml(bRecursive: true));
                    var helper = new DeviceTwinSAFELogicHandler(xmlDoc);
                    deviceTwinSAFELogic = helper.TwinSAFELogic;
                }
                return deviceTwinSAFELogic;
            }
        }

        /// <summary>
        /// The working TcTypeDictionary instance
        /// </summary>
        protected readonly TcTypeDictionary mTcTypeDictionary;

        /// <summary>
        /// Area number written as AreaNo for the TxPDO side of ESI and LegacyKL devices. Derived
        /// classes may override it. Write emits it as four hex digits, so 0x1A00 becomes "#x1A00".
        /// </summary>
        protected virtual Int32 FsoeTxPdoAreaNo
        {
            get { return 0x1A00; }
        }

        /// <summary>
        /// Area number for the RxPDO side of ESI and LegacyKL devices. It defaults to 0x1600,
        /// written as "#x1600".
        /// </summary>
        protected virtual Int32 FsoeRxPdoAreaNo
        {
            get { return 0x1600; }
        }

        /// <summary>
        /// PROFIsafe counterpart of FsoeTxPdoAreaNo. It has the same default and is kept separate
        /// so a derived class can override the two independently.
        /// </summary>
        protected virtual Int32 ProfiSafeTxPdoAreaNo
        {
            get { return 0x1A00; }
        }

        /// <summary>
        /// PROFIsafe counterpart of FsoeRxPdoAreaNo, with the same default of 0x1600.
        /// </summary>
        protected virtual Int32 ProfiSafeRxPdoAreaNo
        {
            get { return 0x1600; }
        }

        #endregion

        #region C'tor/D'tor

        /// <summary>
        /// Builds the type dictionary from the System Manager hierarchy, so the project node must
        /// already be able to supply that hierarchy.
        /// </summary>
        public TargetSystemProcessImage(TargetSystemConfig tsc, SafetyProjectNode spn)
        {
            mTsc = tsc;
            mSafetyProjectNode = spn;
            mTcTypeDictionary = new TcTypeDictionary(mSafetyProjectNode.GetSysManagerHierarchy());
            mSafetyAliasDevices = tsc.SafetyAliasDevices;
            mStandardAliasDevices = mSafetyProjectNode.AliasDeviceDirectory.StandardAliasDevices;
            mLocalSafetyAliasDevices = tsc.LocalSafetyAliasDevices;
        }

        /// <summary>
        /// Sets only the config. The project node, the alias device lists and the type dictionary
        /// stay null, so members that reach the System Manager through the project node cannot do
        /// their work.
        /// </summary>
        public TargetSystemProcessImage(TargetSystemConfig tsc)
        {
            mTsc = tsc;
        }

        #endregion

        #region Methods

        /// <summary>
        /// CanUpdateProcessImage has side effects: it rebuilds the auto-link cache and may show a
        /// modal warning dialog. Those happen even when the update itself is then skipped.
        /// </summary>
        public void UpdateProcessImage(EventArgs e)
        {
            if (CanUpdateProcessImage())
            {
                UpdateProcessImageImpl(e);
            }
        }

        /// <summary>
        /// Returns false only when the lookup throws. Callers cannot treat true as proof that the
        /// item exists and must also test item for null.
        /// </summary>
        public bool GetItem(UInt32 objectId, out ITcSmTreeItem item)
        {
            item = null;
            // This call sits outside the try, so a null project node is not turned into a false
            // result here.
            var sysMan = mSafetyProjectNode.GetSysManagerHierarchy();
            try
            {
                // Why LookupTreeItemBy could theoretically return null?
                // Not found - that's what we chose to call "valid"
                item = sysMan.LookupTreeItemById(0, (Int32)objectId);
                if (item != null)
                {
                    return true;
                }
            }
            catch
            {
                // Means exception, invalid
                return false;
            }
            // ... "valid"
            return true;
        }

        /// <summary>
        /// Returns true with the item's full tree path. It returns false with an empty path when
        /// the lookup throws or yields null.
        /// </summary>
        public bool GetPath(UInt32 objectId, out String path)
        {
            path = String.Empty;
            ITcSysManager5 sysMan = mSafetyProjectNode.GetSysManagerHierarchy();
            ITcSmTreeItem item = null;
            try
            {
                item = sysMan.LookupTreeItemById(0, (Int32)objectId);
            }
            catch
            {
                return false;
            }

            if (item != null)
            {
                path = item.PathName;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Object id 0 is treated as "no object" and returns false without asking the System
        /// Manager. Otherwise it behaves like GetPath but returns the item's short Name.
        /// </summary>
        public bool GetName(UInt32 objectId, out String name)
        {
            name = String.Empty;
            if (objectId != 0)
            {
                ITcSysManager5 sysMan = mSafetyProjectNode.GetSysManagerHierarchy();
                ITcSmTreeItem item = null;
                try
                {
                    item = sysMan.LookupTreeItemById(0, (Int32)objectId);
                }
                catch
                {
                    return false;
                }

                if (item != null)
                {
                    name = item.Name;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Resolves the alias device's process image variable for one direction through the derived
        /// GetPath. A failed or whitespace-only path counts as failure before any link lookup is
        /// made.
        /// </summary>
        public bool GetLinkedToPaths(AliasDevice alias, IoDirection direction, out List<String> paths)
        {
            paths = new List<string>();

            string path;
            if (!GetPath(alias, direction, out path) || string.IsNullOrWhiteSpace(path))
            {
                return false;
            }

            return GetLinkedToPaths(path, out paths);
        }

        /// <summary>
        /// Same as the direction overload, but it resolves the path from a single alias device IO.
        /// </summary>
        public bool GetLinkedToPaths(IAliasDeviceIO io, out List<String> paths)
        {
            paths = new List<string>();

            string path;
            if (!GetPath(io, out path) || string.IsNullOrWhiteSpace(path))
            {
                return false;
            }

            return GetLinkedToPaths(path, out paths);
        }

        /// <summary>
        /// Resolves the IO's variable path, then returns the Name of each variable linked to it, in
        /// link order.
        /// </summary>
        public bool GetLinkedToNames(IAliasDeviceIO io, out List<String> names)
        {
            names = new List<string>();

            string path;
            if (!GetPath(io, out path) || string.IsNullOrWhiteSpace(path))
            {
                return false;
            }

            return GetLinkedToNames(path, out names);
        }

        /// <summary>
        /// Resolves the IO's variable path, then returns the linked tree items themselves rather
        /// than their paths or names.
        /// </summary>
        public bool GetLinkedToVariables(IAliasDeviceIO io, out List<ITcSmTreeItem> variables)
        {
            variables = new List<ITcSmTreeItem>();

            string path;
            if (!GetPath(io, out path) || string.IsNullOrWhiteSpace(path))
            {
                return false;
            }

            return GetLinkedToVariables(path, out variables);
        }

        /// <summary>
        /// Opens the System Manager selection dialog for a physical safety module matching the
        /// alias device and returns the chosen item's object id. It returns true only when an item
        /// was chosen and its XML held an ObjectId. It returns false without a dialog for
        /// connection modes outside the switch.
        /// </summary>
        public bool SelectTargetHardware(SafetyAliasDevice alias, out UInt32 objectId, out ITcSmTreeItem treeItem)
        {
            objectId = 0;
            treeItem = null;

            var sysMan = mSafetyProjectNode.GetSysManagerHierarchy();
            var sysMan11 = sysMan as ITcSysManager11;
            String title = Resources.TargetSystemProcessImage_SelectTargetHardware_ChoosePhysicalChannel;

            // The code comments name the three device type values. All FSoE and TwinSAFE SC master
            // and slave modes share 0.
            uint deviceType = 0;
            switch (alias.ConnectionTypeAndMode)
            {
                case ConnectionTypeAndModeEnum.FSoE_master:
                case ConnectionTypeAndModeEnum.FSoE_slave:
                case ConnectionTypeAndModeEnum.TwinSafeScCrc1_master:
                case ConnectionTypeAndModeEnum.TwinSafeScCrc2_master:
                case ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master:
                case ConnectionTypeAndModeEnum.TwinSafeScCrc3_master:
                case ConnectionTypeAndModeEnum.TwinSafeScCrc4_master:
                case ConnectionTypeAndModeEnum.TwinSafeScCrc5_master:
                case ConnectionTypeAndModeEnum.TwinSafeScCrc6_master:
                case ConnectionTypeAndModeEnum.TwinSafeScCrc7_master:
                case ConnectionTypeAndModeEnum.TwinSafeScCrc8_master:
                {
                    deviceType = 0; // FSoE
                    break;
                }
                case ConnectionTypeAndModeEnum.PROFIsafe_master:
                {
                    deviceType = 1; // ProfiSAFE Logic Device
                    break;
                }
                case ConnectionTypeAndModeEnum.PROFIsafe_slave:
                {
                    deviceType = 2; // ProfiSAFE IO Device
                    break;
                }
                default:
                {
                    return false;
                }
            }

            // Starts from the alias type's VendorId. For LegacyKL types with SubType 19 or 29 it
            // is replaced by 2 before the value is passed as the product code.
            var productCode = alias.Type.VendorId;

            if (alias.Type.Type == AliasDeviceTypeEnum.LegacyKL)
            {
                if (alias.Type.SubType == 19 || alias.Type.SubType == 29)
                {
                    productCode = 2;
                }
            }
            // The ITcSysManager11 selector takes the device type and product code. The older
            // fallback selects by SubType alone, so deviceType and productCode are ignored on that
            // path.
            if (sysMan11 != null)
            {
                // alias.ObjectId is passed along so the dialog can start from the current
                // assignment.
                treeItem = sysMan11.SelectSafetyModuleByIdent(deviceType, productCode, (uint)alias.Type.SubType, title, alias.ObjectId);
            }
            else if (sysMan != null)
            {
                treeItem = sysMan.SelectECatModuleByIdent((uint)alias.Type.SubType, title, alias.ObjectId);
            }
            // Covers XML loading, the node lookups and the hex/decimal parse. A missing TreeItem
            // root throws inside the try, and any failure returns false with objectId left at 0.
            try
            {
                if (treeItem != null)
                {
                    var xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(treeItem.ProduceXml(bRecursive: true));
                    var xmlNode
                        = xmlDoc.SelectSingleNode("TreeItem")
                            .SelectSingleNode("ObjectId");
                    if (xmlNode != null)
                    {
                        // ParseHexDecValue accepts the id in hex or decimal notation, and the
                        // result is cast to UInt32.
                        objectId = (UInt32)StringParsing.ParseHexDecValue(xmlNode.InnerText);
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
            // The info box appears only when nothing was chosen and the alias had no previous
            // object id (below 1). Cancelling for an already bound alias returns false silently.
            if (treeItem == null && alias.ObjectId < 1)
            {
                MessageBoxHelper.ShowMessageBox(
                    mSafetyProjectNode.Site, Resources.TargetSystemProcessImage_SelectTargetHardware_NoPhysicalDeviceChosen,
                    String.Empty, OLEMSGICON.OLEMSGICON_INFO, OLEMSGBUTTON.OLEMSGBUTTON_OK, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST);
            }
            return false;
        }

        /// <summary>
        /// Needs ITcSysManager11 for TryLookupTreeItem and an ITcVariable2 variable. Without them
        /// it returns false with an empty list.
        /// </summary>
        private bool GetLinkedToPaths(String path, out List<String> paths)
        {
            paths = new List<string>();
            try
            {
                if (mSafetyProjectNode == null)
                {
                    return false;
                }

                ITcSysManager11 sysMan = mSafetyProjectNode.GetSysManagerHierarchy() as ITcSysManager11;
                if (sysMan == null)
                {
                    return false;
                }

                ITcSmTreeItem variable = null;
                if (!sysMan.TryLookupTreeItem(path, out variable))
                {
                    return false;
                }

                ITcVariable2 var2 = variable as ITcVariable2;
                if (var2 == null)
                {
                    return false;
                }

                // A variable with LinkCount 0 yields an empty list and true, so an empty list does
                // not mean failure.
                for (Int32 i = 0; i < var2.LinkCount; i++)
                {
                    paths.Add(var2.GetPathOfLinkedVariable(i));
                }
                return true;
            }
            catch
            {
                // Clears any paths gathered before an exception, so a false result never carries a
                // partial list.
                paths.Clear();
                return false;
            }
        }

        /// <summary>
        /// Follows the same lookup steps as the path variant but collects the Name of each linked
        /// variable.
        /// </summary>
        private bool GetLinkedToNames(String path, out List<String> names)
        {
            names = new List<string>();
            try
            {
                if (mSafetyProjectNode == null)
                {
                    return false;
                }

                ITcSysManager11 sysMan = mSafetyProjectNode.GetSysManagerHierarchy() as ITcSysManager11;
                if (sysMan == null)
                {
                    return false;
                }

                ITcSmTreeItem variable = null;
                if (!sysMan.TryLookupTreeItem(path, out variable))
                {
                    return false;
                }

                ITcVariable2 var2 = variable as ITcVariable2;
                if (var2 == null)
                {
                    return false;
                }

                for (Int32 i = 0; i < var2.LinkCount; i++)
                {
                    names.Add(var2.GetLinkedVariable(i).Name);
                }
                return true;
            }
            catch
            {
                // Clears partially collected names, so a failed call always returns an empty list.
                names.Clear();
                return false;
            }
        }

        /// <summary>
        /// Follows the same lookup steps as the path variant but returns the linked tree items.
        /// </summary>
        private bool GetLinkedToVariables(String path, out List<ITcSmTreeItem> variables)
        {
            variables = new List<ITcSmTreeItem>();
            try
            {
                if (mSafetyProjectNode == null)
                {
                    return false;
                }

                ITcSysManager11 sysMan = mSafetyProjectNode.GetSysManagerHierarchy() as ITcSysManager11;
                if (sysMan == null)
                {
                    return false;
                }

                ITcSmTreeItem variable = null;
                if (!sysMan.TryLookupTreeItem(path, out variable))
                {
                    return false;
                }

                ITcVariable2 var2 = variable as ITcVariable2;
                if (var2 == null)
                {
                    return false;
                }

                for (Int32 i = 0; i < var2.LinkCount; i++)
                {
                    variables.Add(var2.GetLinkedVariable(i));
                }
                return true;
            }
            catch
            {
                // Clears partially collected items, so a failed call always returns an empty list.
                variables.Clear();
                return false;
            }
        }

        /// <summary>
        /// Writes one "Value" element per writable TMI symbol link of an automatically linked
        /// safety alias device into the caller's writer. Nothing is written for null arguments,
        /// non-automatic linking, ObjectId 0, a non-Valid check result, or a failed conversion.
        /// </summary>
        protected void CreateTmiString_AddDataAreaSymbolLinkValue(SafetyAliasDevice safetyAliasDevice, XmlWriter xmlWriter)
        {
            if (safetyAliasDevice == null)
            {
                return;
            }

            if (xmlWriter == null)
            {
                return;
            }

            if (safetyAliasDevice.LinkingMode == LinkingModeEnum.Automatic
                && safetyAliasDevice.ObjectId != 0)
            {
                IEnumerable<AliasDeviceAutoLinkInfo> txpdoAliasDeviceAutoLinkInfos;
                IEnumerable<AliasDeviceAutoLinkInfo> rxpdoAliasDeviceAutoLinkInfos;
                CheckAutoLinkTargetResult checkAutoLinkTargetResult;
                // Uses the cached check result when the cache holds this SdsId. Otherwise the
                // device is checked again here.
                if (GetCheckAutoLinkTargetResult(safetyAliasDevice, out checkAutoLinkTargetResult,
                        out txpdoAliasDeviceAutoLinkInfos, out rxpdoAliasDeviceAutoLinkInfos) &&
                    checkAutoLinkTargetResult == CheckAutoLinkTargetResult.Valid)
                {
                    IEnumerable<TmiDataAreaSymbolLink> dataAreaSymbolLinks;
                    // Conversion returns false if any auto-link info entry was null. In that case
                    // no link is written, even though the other links were built.
                    if (TryConvertToTmiDataAreaSymbolLinks(safetyAliasDevice, txpdoAliasDeviceAutoLinkInfos, rxpdoAliasDeviceAutoLinkInfos, out dataAreaSymbolLinks) &&
                        (dataAreaSymbolLinks != null))
                    {
                        foreach (TmiDataAreaSymbolLink dataAreaSymbolLink in dataAreaSymbolLinks)
                        {
                            // Links missing a mandatory field are skipped silently instead of
                            // letting Write throw.
                            if (dataAreaSymbolLink != null &&
                                dataAreaSymbolLink.CanBeWritten())
                            {
                                dataAreaSymbolLink.Write(xmlWriter, "Value");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determines the bit positions within the process image.
        /// </summary>
        protected bool TryConvertToTmiDataAreaSymbolLinks(
            SafetyAliasDevice safetyAliasDevice,
            IEnumerable<AliasDeviceAutoLinkInfo> txpdoAliasDeviceAutoLinkInfos, IEnumerable<AliasDeviceAutoLinkInfo> rxpdoAliasDeviceAutoLinkInfos,
            out IEnumerable<TmiDataAreaSymbolLink> dataAreaSymbolLinks)
        {
            // Stays null on every early false return, so callers must handle a null collection.
            dataAreaSymbolLinks = null;
            if (safetyAliasDevice == null)
            {
                return false;
            }

            // Both directions must have at least one auto-link info. A device with links in only
            // one direction produces no links at all.
            if (txpdoAliasDeviceAutoLinkInfos == null ||
                txpdoAliasDeviceAutoLinkInfos.Any() == false)
            {
                return false;
            }

            if (rxpdoAliasDeviceAutoLinkInfos == null ||
                rxpdoAliasDeviceAutoLinkInfos.Any() == false)
            {
                return false;
            }

            Int32 rxPdoAreaNo = 0;
            Int32 txPdoAreaNo = 0;

            // The alias device type decides which area number properties apply. Any type other
            // than ESI, LegacyKL or PROFIsafe returns false.
            switch (safetyAliasDevice.Type.Type)
            {
                case AliasDeviceTypeEnum.Esi:
                case AliasDeviceTypeEnum.LegacyKL:
                {
                    rxPdoAreaNo = FsoeRxPdoAreaNo;
                    txPdoAreaNo = FsoeTxPdoAreaNo;
                    break;
                }
                case AliasDeviceTypeEnum.PROFIsafe:
                {
                    rxPdoAreaNo = ProfiSafeRxPdoAreaNo;
                    txPdoAreaNo = ProfiSafeTxPdoAreaNo;
                    break;
                }
                default:
                {
                    return false;
                }
            }

            // Can throw if the device cannot be named. For a safety alias device with SdsId 7 the
            // symbols become "Message_7 RxPDO" and "Message_7 TxPDO".
            String safetyAliasDeviceName = ProcessImageAliasDeviceName(safetyAliasDevice);
            var rxPdoSymbolName = String.Format("{0} RxPDO", safetyAliasDeviceName);
            var txPdoSymbolName = String.Format("{0} TxPDO", safetyAliasDeviceName);

            IList<TmiDataAreaSymbolLink> tmpDataAreaSymbolLinks = new List<TmiDataAreaSymbolLink>();

            Boolean bSuccess = true;
            // The RxPDO area and symbol are paired with the TxPDO auto-link infos, and the TxPDO
            // area and symbol with the RxPDO infos. Using &= rather than && runs both conversions
            // even if the first reports a null entry.
            bSuccess &= TryConvertToTmiDataAreaSymbolLinks(rxPdoAreaNo, rxPdoSymbolName, txpdoAliasDeviceAutoLinkInfos, ref tmpDataAreaSymbolLinks);
            bSuccess &= TryConvertToTmiDataAreaSymbolLinks(txPdoAreaNo, txPdoSymbolName, rxpdoAliasDeviceAutoLinkInfos, ref tmpDataAreaSymbolLinks);

            // The collected links are handed out even when bSuccess is false, so the out value can
            // be non-null on a false result.
            dataAreaSymbolLinks = tmpDataAreaSymbolLinks;
            return bSuccess;
        }

        /// <summary>
        /// Appends one link per non-null auto-link info, using the fixed area number and symbol
        /// name of this process image side. The link-side fields and bit offset and size come from
        /// the info.
        /// </summary>
        private bool TryConvertToTmiDataAreaSymbolLinks(
            Int32 areaNo, String symbolName,
            IEnumerable<AliasDeviceAutoLinkInfo> aliasDeviceAutoLinkInfos,
            ref IList<TmiDataAreaSymbolLink> dataAreaSymbolLinks)
        {
            if (aliasDeviceAutoLinkInfos == null)
            {
                return false;
            }

            if (dataAreaSymbolLinks == null)
            {
                return false;
            }

            Boolean bSuccess = true;

            foreach (AliasDeviceAutoLinkInfo aliasDeviceAutoLinkInfo in aliasDeviceAutoLinkInfos)
            {
                if (aliasDeviceAutoLinkInfo != null)
                {
                    // BitOffs for this side is not set, so Write emits no BitOffs element for
                    // links created here. LinkBitOffs and BitSize are written only if the info
                    // supplies them.
                    var dataAreaSymbolLink = new TmiDataAreaSymbolLink
                    {
                        AreaNo = areaNo,
                        SymbolName = symbolName,

                        LinkOTCID = aliasDeviceAutoLinkInfo.LinkOTCID,
                        LinkAreaNo = aliasDeviceAutoLinkInfo.LinkAreaNo,
                        LinkSymbolName = aliasDeviceAutoLinkInfo.LinkSymbolName,
                        LinkBitOffs = aliasDeviceAutoLinkInfo.LinkBitOffs,
                        BitSize = aliasDeviceAutoLinkInfo.BitSize
                    };

                    dataAreaSymbolLinks.Add(dataAreaSymbolLink);
                }
                else
                {
                    // A null entry is skipped but marks the whole conversion as unsuccessful,
                    // while the remaining entries are still converted.
                    bSuccess = false;
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// Determines the alias device name within the target system process image.
        /// </summary>
        public virtual String ProcessImageAliasDeviceName(AliasDevice ad)
        {
            String adName = String.Empty;
            if (ad as SafetyAliasDevice != null)
            {
                adName = "Message_" + ad.SdsId.ToString();
            }
            else if (ad as StandardAliasDevice != null && ad.IOs.Count == 1)
            {
                if (ad.IOs.First().Direction == IoDirection.In)
                {
                    adName = "Standard In Var " + ad.SdsId.ToString();
                }
                else if (ad.IOs.First().Direction == IoDirection.Out)
                {
                    adName = "Standard Out Var " + ad.SdsId.ToString();
                }
            }
            // Any other case throws, for example a standard device with two IOs, or an IO whose
            // direction is neither In nor Out.
            if (String.IsNullOrEmpty(adName))
            {
                throw new Exception(Resources.ProcessImage_AliasDeviceNamingFailed);
            }
            return adName;
        }

        /// <summary>
        /// Returns false without a project node or target system handler.
        /// </summary>
        protected bool CanUpdateProcessImage()
        {
            if (mSafetyProjectNode == null)
            {
                return false;
            }

            if (mSafetyProjectNode.TargetSystemHandler == null)
            {
                return false;
            }
            // Short-circuit order matters: the auto-link cache rebuild and the possible warning
            // dialog run only when updates are activated, the online view is off and the
            // target-dependent check passes.
            return mSafetyProjectNode.TargetSystemHandler.ActivateUpdate && !mSafetyProjectNode.TargetSystemHandler.IsOnlineViewActivated &&
                CanUpdateProcessImageTargetSystemDependent() &&
                CanUpdateProcessImageAutoLinkCreation();
        }

        /// <summary>
        /// Hook for derived classes to block updates for target-specific reasons. The base allows
        /// them.
        /// </summary>
        protected virtual Boolean CanUpdateProcessImageTargetSystemDependent()
        {
            return true;
        }

        /// <summary>
        /// Returns false only for a null device or one not in automatic linking mode, with the
        /// reason in checkAutoLinkTargetResult. Otherwise it returns true whether the check result
        /// is Valid or not, so callers must inspect the result.
        /// </summary>
        protected bool GetCheckAutoLinkTargetResult(SafetyAliasDevice safetyAliasDevice,
            out CheckAutoLinkTargetResult checkAutoLinkTargetResult,
            out IEnumerable<AliasDeviceAutoLinkInfo> txPdoAutoLinkInfos,
            out IEnumerable<AliasDeviceAutoLinkInfo> rxPdoAutoLinkInfos)
        {
            txPdoAutoLinkInfos = null;
            rxPdoAutoLinkInfos = null;

            if (safetyAliasDevice == null)
            {
                checkAutoLinkTargetResult = CheckAutoLinkTargetResult.Error_Exception;
                return false;
            }

            if (safetyAliasDevice.LinkingMode != LinkingModeEnum.Automatic)
            {
                checkAutoLinkTargetResult = CheckAutoLinkTargetResult.InvalidLinkingMode;
                return false;
            }

            // As a little performance tweak, hit the check target result cache first
            ProcessImageCheckAutoLinkedTargetResult cacheEntry;
            // Cache entries exist only for non-null automatic devices from mSafetyAliasDevices as
            // of the last successful rebuild.
            if (mProcessImageCheckAutoLinkedTargetResultDictionary != null &&
               mProcessImageCheckAutoLinkedTargetResultDictionary.TryGetValue(safetyAliasDevice.SdsId, out cacheEntry) && cacheEntry != null)
            {
                checkAutoLinkTargetResult = cacheEntry.CheckAutoLinkTargetResult;
                txPdoAutoLinkInfos = cacheEntry.TxPdoAutoLinkInfos;
                rxPdoAutoLinkInfos = cacheEntry.RxPdoAutoLinkInfos;
                return true;
            }
            else
            {
                // A cache miss runs the check directly and does not add the result to the cache.
                checkAutoLinkTargetResult = safetyAliasDevice.CheckAutoLinkedTarget(
                    out txPdoAutoLinkInfos,
                    out rxPdoAutoLinkInfos);
                return true;
            }
        }

        /// <summary>
        /// Rebuilds the auto-link cache and summarizes the failures in one modal dialog. Warnings
        /// never block the update: it returns true after showing them, after skipping them, or when
        /// there are none. It returns false only if the cache cannot be built or the four message
        /// lists end up with different lengths.
        /// </summary>
        private bool CanUpdateProcessImageAutoLinkCreation()
        {
            // used to write the link attributes - use alias devices being contained by SafetyProject only
            if (!InitProcessImageCheckAutoLinkedTargetResults())
            {
                return false;
            }

            if (mProcessImageCheckAutoLinkedTargetResultDictionary == null)
            {
                return false;
            }

            List<String> warningMsgMainTitleList = new List<string>();
            List<String> warningMsgMainList = new List<string>();
            List<Boolean> warningMsgIsCollapsedList = new List<Boolean>();
            List<MessageBoxIcon> warningMsgIconList = new List<MessageBoxIcon>();

            // condense per check auto link target error type over all instances
            var groupedCacheEntries = mProcessImageCheckAutoLinkedTargetResultDictionary.Values
                .GroupBy(cacheEntry => cacheEntry.CheckAutoLinkTargetResult)
                .OrderBy(grp => grp.Key);
            foreach (var groupedCacheEntry in groupedCacheEntries)
            {
                String warningMsgMainTitle = null;
                switch (groupedCacheEntry.Key)
                {
                    // Valid, InvalidLinkingMode and UnsetObjectId get no title, so those devices
                    // never appear in the dialog.
                    case CheckAutoLinkTargetResult.Valid:
                        {
                            break;
                        }
                    case CheckAutoLinkTargetResult.InvalidLinkingMode:
                        {
                            break;
                        }
                    case CheckAutoLinkTargetResult.UnsetObjectId:
                        {
                            break;
                        }
                    case CheckAutoLinkTargetResult.InvalidObjectId:
                        {
                            warningMsgMainTitle = Resources.TargetSystemProcessImageUpdate_Dialog_Warning_AliasDeviceMappingFailure_TitleInvalidObjectId;
                            break;
                        }
                    case CheckAutoLinkTargetResult.InvalidTarget:
                        {
                            warningMsgMainTitle = Resources.TargetSystemProcessImageUpdate_Dialog_Warning_AliasDeviceMappingFailure_TitleInvalidTarget;
                            break;
                        }
                    case CheckAutoLinkTargetResult.Error_Exception:
                        {
                            warningMsgMainTitle = Resources.TargetSystemProcessImageUpdate_Dialog_Warning_AliasDeviceMappingFailure_TitleException;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
                if (!String.IsNullOrWhiteSpace(warningMsgMainTitle))
                {
                    var warningMsgMainStringBuilder = new StringBuilder();
                    foreach (var cacheEntry in groupedCacheEntry)
                    {
                        // Each affected device name goes on its own line, indented three spaces.
                        // TrimEnd drops the trailing newline after the last name.
                        warningMsgMainStringBuilder.AppendLine(String.Format("   {0}", cacheEntry.AliasDeviceName));
                    }
                    var warningMsgMainString = warningMsgMainStringBuilder.ToString().TrimEnd();

                    warningMsgMainTitleList.Add(warningMsgMainTitle);
                    warningMsgMainList.Add(warningMsgMainString);
                    warningMsgIsCollapsedList.Add(false);
                    warningMsgIconList.Add(MessageBoxIcon.None);
                }
            }

            // With no warnings the session's "do not show again" choice is reset, so the next real
            // problem shows the dialog again.
            if (warningMsgMainTitleList.Count == 0)
            {
                mSafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Link_Warning = false;
                return true;
            }
            else
            {
                // The user suppressed this dialog earlier in the session, so the update goes ahead
                // without showing it.
                if (mSafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Link_Warning)
                {
                    return true;
                }
                else
                {
                    if (warningMsgMainTitleList.Count == warningMsgMainList.Count &&
                        warningMsgMainTitleList.Count == warningMsgIsCollapsedList.Count &&
                        warningMsgMainTitleList.Count == warningMsgIconList.Count)
                    {
                        // Index 0 becomes a header entry with an exclamation icon and an empty
                        // body. For example, two InvalidTarget devices and one exception give
                        // three dialog entries: the header, one section with two names and one
                        // section with one name.
                        warningMsgMainTitleList.Insert(0, Resources.TargetSystemProcessImageUpdate_Dialog_Warning_AliasDeviceMappingFailure_TitleMain);
                        warningMsgMainList.Insert(0, string.Empty);
                        warningMsgIsCollapsedList.Insert(0, false);
                        warningMsgIconList.Insert(0, MessageBoxIcon.Exclamation);

                        Boolean doNotShowAgain = mSafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Link_Warning;
                        MultiMessageDialog.ShowModal(
                            Resources.TargetSystemProcessImageUpdate_Dialog_WindowTitle,
                            warningMsgMainTitleList.Count, warningMsgMainList.ToArray(), warningMsgMainTitleList.ToArray(), warningMsgIconList.ToArray(),
                            warningMsgIsCollapsedList.ToArray(), MessageBoxButtons.OK, MessageBoxDefaultButton.Button1,
                            Resources.Dialog_CheckboxText_DoNotShowAgain, ref doNotShowAgain);
                        // Stores the checkbox state, so ticking it suppresses the dialog until a
                        // run with no warnings resets it.
                        mSafetyProjectNode.DoNotShowAgainMessageInThisSession_ProcessImage_Link_Warning = doNotShowAgain;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds a new dictionary keyed by SdsId and swaps it in only after all devices were
        /// checked. Any exception returns false and leaves the previous cache unchanged, for
        /// example a null device list or a second device with the same SdsId, because Add throws on
        /// a duplicate key.
        /// </summary>
        private bool InitProcessImageCheckAutoLinkedTargetResults()
        {
            try
            {
                var procImgCheckAutoLinkedTargetResultDict = new Dictionary<Int32, ProcessImageCheckAutoLinkedTargetResult>();
                foreach (SafetyAliasDevice safetyAliasDevice in mSafetyAliasDevices)
                {
                    if (safetyAliasDevice != null &&
                        safetyAliasDevice.LinkingMode == LinkingModeEnum.Automatic)
                    {
                        IEnumerable<AliasDeviceAutoLinkInfo> txpdoAliasDeviceAutoLinkInfos;
                        IEnumerable<AliasDeviceAutoLinkInfo> rxpdoAliasDeviceAutoLinkInfos;
                        // Runs the full auto-link check for every automatic device on each
                        // rebuild. That is the cost the cache lookup in
                        // GetCheckAutoLinkTargetResult later avoids.
                        var checkAutoLinkTargetResult = safetyAliasDevice.CheckAutoLinkedTarget(out txpdoAliasDeviceAutoLinkInfos, out rxpdoAliasDeviceAutoLinkInfos);

                        procImgCheckAutoLinkedTargetResultDict.Add(safetyAliasDevice.SdsId,
                            new ProcessImageCheckAutoLinkedTargetResult
                            {
                                SdsId = safetyAliasDevice.SdsId,
                                AliasDeviceName = safetyAliasDevice.Name,
                                CheckAutoLinkTargetResult = checkAutoLinkTargetResult,
                                TxPdoAutoLinkInfos = txpdoAliasDeviceAutoLinkInfos,
                                RxPdoAutoLinkInfos = rxpdoAliasDeviceAutoLinkInfos
                            });
                    }
                }
                mProcessImageCheckAutoLinkedTargetResultDictionary = procImgCheckAutoLinkedTargetResultDict;

                return mProcessImageCheckAutoLinkedTargetResultDictionary != null;
            }
            catch
            {
                // ignore
            }
            return false;
        }

        #endregion

        #region Abstract methods

        /// <summary>
        /// One TMI link entry from a process image symbol to a linked symbol. AreaNo, LinkOTCID and
        /// LinkAreaNo use nullable fields so CanBeWritten can tell "unset" from a real 0. Their
        /// getters still return 0 when unset.
        /// </summary>
        protected sealed class TmiDataAreaSymbolLink
        {
            #region Members

            private const String XML_AREANO = "AreaNo";
            private const String XML_SYMBOLNAME = "SymbolName";
            private const String XML_LINKOTCID = "LinkOTCID";
            private const String XML_LINKAREANO = "LinkAreaNo";
            private const String XML_LINKSYMBOLNAME = "LinkSymbolName";
            private const String XML_BITOFFS = "BitOffs";
            private const String XML_LINKBITOFFS = "LinkBitOffs";
            private const String XML_BITSIZE = "BitSize";

            private Int32? mAreaNo;
            private Int32? mLinkOTCID;
            private Int32? mLinkAreaNo;

            #endregion

            #region Properties, Indexers

            public Int32 AreaNo
            {
                get { return mAreaNo.GetValueOrDefault(); }
                set { mAreaNo = value; }
            }

            public String SymbolName { get; set; }

            public Int32 LinkOTCID
            {
                get { return mLinkOTCID.GetValueOrDefault(); }
                set { mLinkOTCID = value; }
            }

            public Int32 LinkAreaNo
            {
                get { return mLinkAreaNo.GetValueOrDefault(); }
                set { mLinkAreaNo = value; }
            }

            public String LinkSymbolName { get; set; }

            public Int32? BitOffs { get; set; }

            public Int32? LinkBitOffs { get; set; }

            public Int32? BitSize { get; set; }

            #endregion

            #region Methods

            /// <summary>
            /// The area numbers, the OTCID and both symbol names are mandatory. The bit offsets and
            /// bit size are optional and do not affect the result.
            /// </summary>
            public bool CanBeWritten()
            {
                return mAreaNo.HasValue &&
                       !string.IsNullOrWhiteSpace(SymbolName) &&
                       mLinkOTCID.HasValue &&
                       mLinkAreaNo.HasValue &&
                       !string.IsNullOrWhiteSpace(LinkSymbolName);
            }

            /// <summary>
            /// Throws on a null writer or element name, or when mandatory fields are missing.
            /// VerifyName throws if elementName is not a valid XML name.
            /// </summary>
            public void Write(XmlWriter writer, String elementName = "Value")
            {
                if (writer == null)
                {
                    throw new ArgumentNullException("writer");
                }
                if (elementName == null)
                {
                    throw new ArgumentNullException("elementName");
                }
                if (!CanBeWritten())
                {
                    throw new InvalidOperationException("Not all mandatory properties are set to write the Xml.");
                }

                writer.WriteStartElement(XmlConvert.VerifyName(elementName));

                // Area numbers are written as "#x" plus four upper-case hex digits, and LinkOTCID
                // with eight. For example, LinkOTCID 255 becomes "#x000000FF".
                writer.WriteElementString(XML_AREANO, String.Format("#x{0:X4}", AreaNo));
                writer.WriteElementString(XML_SYMBOLNAME, SymbolName);
                writer.WriteElementString(XML_LINKOTCID, String.Format("#x{0:X8}", LinkOTCID));
                writer.WriteElementString(XML_LINKAREANO, String.Format("#x{0:X4}", LinkAreaNo));
                writer.WriteElementString(XML_LINKSYMBOLNAME, LinkSymbolName);

                // Optional values are written in decimal via XmlConvert and only when set. For
                // example, BitSize 8 becomes "8", and an unset value produces no element at all.
                if (BitOffs.HasValue)
                {
                    writer.WriteElementString(XML_BITOFFS, XmlConvert.ToString(BitOffs.Value));
                }

                if (LinkBitOffs.HasValue)
                {
                    writer.WriteElementString(XML_LINKBITOFFS, XmlConvert.ToString(LinkBitOffs.Value));
                }

                if (BitSize.HasValue)
                {
                    writer.WriteElementString(XML_BITSIZE, XmlConvert.ToString(BitSize.Value));
                }

                writer.WriteEndElement();
            }

            #endregion
        }

        /// <summary>
        /// Update the process image.
        /// </summary>
        protected abstract void UpdateProcessImageImpl(EventArgs e);

        /// <summary>
        /// Used by the GetLinkedTo members, which treat a false result or a whitespace path as
        /// failure.
        /// </summary>
        public abstract bool GetPath(AliasDevice alias, IoDirection direction, out string path);

        public abstract bool GetPath(IAliasDeviceIO io, out string path);

        public abstract bool GetName(AliasDevice ad, out string name);

        /// <summary>
        /// Implementations report whether a mapping for the alias device in the given direction can
        /// be created.
        /// </summary>
        public abstract bool CanCreateMapping(AliasDevice alias, IoDirection direction);

        public abstract bool CanCreateMapping(IAliasDeviceIO io);

        /// <summary>
        /// Implementations return the created link targets and the related tree items through the
        /// out lists.
        /// </summary>
        public abstract bool CreateMapping(AliasDevice alias, IoDirection direction, out List<string> linkTargets, out List<ITcSmTreeItem> treeItems);

        public abstract bool CreateMapping(IAliasDeviceIO io, out List<string> linkTargets, out List<ITcSmTreeItem> treeItems);

        /// <summary>
        /// Implementations create the mapping toward the given, already known link targets.
        /// </summary>
        public abstract bool CreateMapping(IAliasDeviceIO io, List<string> linkTargets);

        /// <summary>
        /// Implementations return the RxPDO and TxPDO tree items that belong to the safety alias
        /// device.
        /// </summary>
        public abstract void GetSafetyAliasDeviceCounterParts(SafetyAliasDevice sad, out ITcSmTreeItem rxpdo, out ITcSmTreeItem txpdo);

        protected abstract void LinkRemovals(EventArgs e);

        #endregion
    }
}
