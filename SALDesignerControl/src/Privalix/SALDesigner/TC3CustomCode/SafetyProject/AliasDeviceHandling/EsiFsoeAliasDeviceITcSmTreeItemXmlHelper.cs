/*
 * Rewrites the TwinCAT tree XML of an EtherCAT slave so that one module slot matches an alias
 * device described by an ESI module, and reads link, AMS address and object address data from the
 * same XML. The public Update methods look up the module tree item, read its SlotNo, load the
 * parent slave device XML and check that the slot's ModuleIdent and the device VendorId match the
 * alias type. They then build a separate partial document, which the slave item consumes. That
 * document receives regenerated CoE startup commands first and rewritten RxPdo and TxPdo entries
 * second, both under the same TreeItem/EtherCAT/Slave chain. The Module and AliasDevice given to
 * the constructor are read by nearly every method, a per-slot IncrementSettings instance shifts
 * object and PDO indexes by slot number and slot group, and InitCmd tracks changed fields so that
 * untouched startup commands are copied back as they were.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using TCatSysManagerLib;
    using global::TwinCAT.Ads;
    using StringParsing = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing;

    /// <summary>
    /// Each instance is bound to one alias device and one ESI module, since both are assigned only
    /// in the constructor. The tree-item methods produce the device and module documents themselves
    /// through ProduceXml, while the XML-based methods take those documents as arguments.
    /// </summary>
    internal class EsiFsoeAliasDeviceITcSmTreeItemXmlHelper
    {
        /// <summary>
        /// These values are compared with the ItemType and ItemSubType of tree items, both as read
        /// from the COM objects and as parsed from the ItemType and ItemSubType elements of
        /// produced XML.
        /// </summary>
        private const int TreeItemTypeDeviceModule = 60;
        private const int TreeItemTypeSlaveDevice = 5;
        private const int ItemSubTypeSlave = 9099;

        /// <summary>
        /// ESI description read throughout: SafetyParameters feed the startup commands, RxPdo and
        /// TxPdo drive the PDO rewrite and the link lookup, and Profile and Objects serve the
        /// address lookup.
        /// </summary>
        private Module Module { get; set; }
        /// <summary>
        /// Supplies the tree item ObjectId used by Update, the Type.SubType and Type.VendorId
        /// matched against the slot, and the directory chain that leads to the system manager.
        /// </summary>
        private EsiFsoeAliasDevice AliasDevice { get; set; }

        /// <summary>
        /// Walks AliasDevice, its directory and the project node, and yields null as soon as one of
        /// them is missing instead of throwing. It is recomputed on every access, so Update always
        /// asks the current project node for its hierarchy.
        /// </summary>
        private ITcSysManager5 SystemManager
        {
            get
            {
                ITcSysManager5 sysMan = null;

                if (AliasDevice != null
                    && AliasDevice.AliasDeviceDirectory != null
                    && AliasDevice.AliasDeviceDirectory.SafetyProjectNode != null)
                {
                    sysMan = AliasDevice.AliasDeviceDirectory.SafetyProjectNode.GetSysManagerHierarchy();
                }

                return sysMan;
            }
        }

        #region CONSTRUCTOR
        /// <summary>
        /// Both references are stored as given, without checks, and are read later by almost every
        /// method of the class.
        /// </summary>
        public EsiFsoeAliasDeviceITcSmTreeItemXmlHelper(
            EsiFsoeAliasDevice aliasDevice,
            Module module)
        {
            AliasDevice = aliasDevice;
            Module = module;
        }
        #endregion

        /// <summary>
        /// Updates the TwinCAT Tree Item of the Alias Device
        /// </summary>
        public bool Update()
        {
            // The system manager and a non-zero alias ObjectId are both required before the tree
            // lookup; if either is missing the update reports false and nothing in the tree is
            // changed.
            ITcSysManager5 sysMan = SystemManager;
            if (sysMan == null)
            {
                return false;
            }
            if (AliasDevice == null || AliasDevice.ObjectId == 0)
            {
                return false;
            }
            // Only a module item (type 60) is accepted. Its parent slave device is what gets
            // rewritten.
            ITcSmTreeItem deviceTreeItem = sysMan.LookupTreeItemById(0, (int)AliasDevice.ObjectId);
            if (deviceTreeItem.ItemType != TreeItemTypeDeviceModule)
            {
                return false;
            }
            // Delegates to the overload that builds and applies the partial XML, so the result
            // here is exactly whether that XML was built and consumed.
            bool result = Update(deviceTreeItem);
            return result;
        }

        /// <summary>
        /// Updates the TwinCAT Tree Item of the Alias Device
        /// </summary>
        public bool Update(
            ITcSmTreeItem moduleTreeItem)
        {
            // Building and applying are split: the out overload below returns the target item and
            // the XML without touching the tree, and only this overload calls ConsumeXml.
            ITcSmTreeItem treeItemToUpdate = null;
            XmlDocument xmlUpdate = null;
            bool hr = Update(moduleTreeItem,
                out treeItemToUpdate, out xmlUpdate);
            // An empty adapted document is rejected here. That happens when no SRA parameter is
            // left after filtering and both PDOs are fixed, since then neither AdaptInitCmds nor
            // AdaptModulePdos writes anything, so that case also returns false.
            if (!hr || treeItemToUpdate == null
                    || xmlUpdate == null || xmlUpdate.DocumentElement == null)
            {
                return false;
            }

            // The XML goes to the slave device item handed back by the builder, not to the module
            // item passed in. Any exception from ConsumeXml is swallowed and reported as false.
            try
            {
                // ConsumeXml applies only the partial XML that was built, never the full device
                // document.
                treeItemToUpdate.ConsumeXml(xmlUpdate.OuterXml);
            }
            catch
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Updates the TwinCAT Tree Item of the Alias Device
        /// </summary>
        public bool Update(
            ITcSmTreeItem moduleTreeItem,
            out ITcSmTreeItem updateTreeItem,
            out XmlDocument updateXml)
        {
            // Both outputs start as null. updateTreeItem is set only on success, whereas updateXml
            // can come back non-null together with false once the slot was found and adaptation
            // started.
            updateTreeItem = null;
            updateXml = null;

            try
            {
                XmlDocument xmlModule = new XmlDocument();
                // Every step from here, including a malformed document or a missing SlotNo element
                // whose null XmlText makes .Value throw, ends in the catch below and returns
                // false.
                xmlModule.LoadXml(moduleTreeItem.ProduceXml(true));

                // SlotNo may be hex or decimal. A negative value is rejected before the cast to
                // uint.
                int slotNo;
                if (false == StringParsing.TryParseHexDecValue(
                    (xmlModule.SelectSingleNode("/TreeItem/EtherCAT/Module/SlotNo/text()") as XmlText).Value,
                    out slotNo)
                    || slotNo < 0)
                {
                    return false;
                }

                // The slot data lives in the parent slave device XML, not in the module XML.
                ITcSmTreeItem deviceTreeItem = moduleTreeItem.Parent;

                // The parent must be a slave device item; a module below any other parent type is
                // not adapted.
                if (deviceTreeItem.ItemType != TreeItemTypeSlaveDevice)
                {
                    return false;
                }

                XmlDocument xDevice = new XmlDocument();
                // The device XML is produced fresh from the tree item, so the adaptation starts
                // from the item's current state and not from any earlier copy.
                xDevice.LoadXml(deviceTreeItem.ProduceXml(true));

                // slotNo was checked to be non-negative, so the uint cast keeps its value. The
                // adapted document is written straight into updateXml through the out parameter.
                if (false == Update(xDevice, (uint)slotNo, out updateXml))
                {
                    return false;
                }

                updateTreeItem = deviceTreeItem;
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Builds the partial device document for one slot. The order matters: the slot must exist
        /// and pass the ident check before increments are loaded from its attributes, and those
        /// increments then shift every index written by the two adapt steps.
        /// </summary>
        private bool Update(
            XmlDocument xToAdapt,
            uint slotNo,
            out XmlDocument xAdapted)
        {
            xAdapted = null;

            XmlNode slotNode = GetSlotNode(xToAdapt, slotNo);
            if (slotNode == null)
            {
                return false;
            }
            if (false == this.CheckModuleIdent(
                xToAdapt, 
                slotNode))
            {
                return false;
            }

            // Increments start from slotNo and are completed from the slot's SlotGroup and
            // increment attributes. An unparsable attribute stops here, before xAdapted is
            // created, so the out value stays null in that case.
            IncrementSettings incrementSettings = new IncrementSettings(slotNo);
            if (false == incrementSettings.LoadSlotNode(slotNode))
            {
                return false;
            }

            // A new, empty document is used, so only the elements created by the two adapt steps
            // end up in the XML later given to ConsumeXml.
            xAdapted = new XmlDocument();

            bool result = true;
            // Both steps run even if the first fails, so the adapted document may be partly filled
            // whenever false is returned.
            result = AdaptInitCmds(xToAdapt, xAdapted, incrementSettings) && result;
            result = AdaptModulePdos(xToAdapt, xAdapted, incrementSettings) && result;
            
            return result;
        }

        /// <summary>
        /// Takes the slot number from an IncrementSettings, for the removal and PDO steps that
        /// already hold one.
        /// </summary>
        private XmlNode GetSlotNode(
            XmlDocument xmlDoc,
            IncrementSettings incrementSettings)
        {
            return GetSlotNode(
                xmlDoc, 
                incrementSettings.SlotNo);
        }
        /// <summary>
        /// Slot numbers are positions in document order of the Slot elements under the slave.
        /// Example: with Slot elements A, B and C, slot number 1 selects B. Nodes other than Slot
        /// elements do not count.
        /// </summary>
        private XmlNode GetSlotNode(
            XmlDocument xmlDoc,
            uint slotNo)
        {
            // slotNo is a zero-based position among the device's Slot nodes.
            XmlNodeList slotNodes = xmlDoc.SelectNodes("/TreeItem/EtherCAT/Slave/Slot");

            if (slotNodes == null || slotNodes.Count < slotNo)
            {
                return null;
            }

            return slotNodes[(int)slotNo];
        }

        /// <summary>
        /// Runs the same module-to-parent resolution as Update, but only checks whether the slot's
        /// module matches the alias type and changes nothing. It has no try block, so an XML load
        /// error or a missing SlotNo element throws to the caller instead of returning false.
        /// </summary>
        public bool CheckModuleIdent(
            ITcSmTreeItem moduleTreeItem)
        {
            if (moduleTreeItem == null)
            {
                return false;
            }

            XmlDocument xmlModule = new XmlDocument();
            xmlModule.LoadXml(moduleTreeItem.ProduceXml(true));
            int slotNo;
            if (false == StringParsing.TryParseHexDecValue(
                (xmlModule.SelectSingleNode("/TreeItem/EtherCAT/Module/SlotNo/text()") as XmlText).Value,
                out slotNo)
                || slotNo < 0)
            {
                return false;
            }

            ITcSmTreeItem deviceTreeItem = moduleTreeItem.Parent;

            if(deviceTreeItem.ItemType != TreeItemTypeSlaveDevice)
            {
                return false;
            }

            XmlDocument xDevice = new XmlDocument();
            xDevice.LoadXml(deviceTreeItem.ProduceXml(true));
            // Uses the same position-based slot lookup as the adaptation, so both agree on which
            // Slot element belongs to the module.
            XmlNode slotNode = GetSlotNode(xDevice, (uint)slotNo);
            if (slotNode == null)
            {
                return false;
            }

            bool result = this.CheckModuleIdent(xDevice, slotNode);

            return result;
        }

        /// <summary>
        /// The item type checks can be skipped for callers whose XML lacks ItemType. The slot
        /// lookup and ident match always run.
        /// </summary>
        public bool CheckModuleIdent(
            XmlDocument deviceXml,
            XmlDocument moduleXml,
            bool skipXmlBasedTreeItemTypeSubTypeCheck = false)
        {
            // Both documents come from the caller instead of from tree items. The SlotNo parse
            // below sits outside any try block, so a module document without SlotNo throws here as
            // well.
            if (moduleXml == null)
            {
                return false;
            }
            if (deviceXml == null)
            {
                return false;
            }

            int slotNo = 0;
            XmlNode slotNode = null;

            if (false == skipXmlBasedTreeItemTypeSubTypeCheck)
            {
                // The module document's ItemType must parse and equal the module constant; a
                // missing ItemType element counts as a mismatch.
                int itemTypeXml = 0;
                XmlText itemTypeText = moduleXml.SelectSingleNode("/TreeItem/ItemType/text()") as XmlText;
                if (itemTypeText == null
                    || false == StringParsing.TryParseHexDecValue(itemTypeText.Value, out itemTypeXml))
                {
                    return false;
                }

                if (TreeItemTypeDeviceModule != itemTypeXml)
                {
                    return false;
                }
            }


            if (false == StringParsing.TryParseHexDecValue(
                (moduleXml.SelectSingleNode("/TreeItem/EtherCAT/Module/SlotNo/text()") as XmlText).Value,
                out slotNo)
                || slotNo < 0)
            {
                return false;
            }

            if (false == skipXmlBasedTreeItemTypeSubTypeCheck)
            {
                // The device document must carry the slave ItemType and the slave ItemSubType;
                // each missing or unparsable value fails the check.
                int itemTypeXml = 0;
                XmlText itemTypeText = deviceXml.SelectSingleNode("/TreeItem/ItemType/text()") as XmlText;
                if (itemTypeText == null
                    || false == StringParsing.TryParseHexDecValue(itemTypeText.Value, out itemTypeXml))
                {
                    return false;
                }

                if (TreeItemTypeSlaveDevice != itemTypeXml)
                {
                    return false;
                }

                int itemSubTypeXml = 0;
                XmlText itemSubTypeText = deviceXml.SelectSingleNode("/TreeItem/ItemSubType/text()") as XmlText;
                if (itemSubTypeText == null
                    || false == StringParsing.TryParseHexDecValue(itemSubTypeText.Value, out itemSubTypeXml))
                {
                    return false;
                }

                if (ItemSubTypeSlave != itemSubTypeXml)
                {
                    return false;
                }
            }

            // From here on the path equals the tree-item overload: slot lookup by SlotNo, then the
            // ModuleIdent and VendorId comparison.
            slotNode = GetSlotNode(deviceXml, (uint)slotNo);
            if (slotNode == null)
            {
                return false;
            }

            bool result = this.CheckModuleIdent(deviceXml, slotNode);

            return result;
        }

        /// <summary>
        /// Resolves the slot from an IncrementSettings; a slot that cannot be found reaches the
        /// node overload as null and yields false.
        /// </summary>
        private bool CheckModuleIdent(
            XmlDocument deviceXmlDoc,
            IncrementSettings incrementSettings)
        {
            return CheckModuleIdent(
                deviceXmlDoc,
                incrementSettings.SlotNo);
        }
        /// <summary>
        /// A slot number beyond the available Slot elements resolves to null, which the node
        /// overload turns into false.
        /// </summary>
        private bool CheckModuleIdent(
            XmlDocument deviceXmlDoc,
            uint slotNo)
        {
            XmlNode slotNode = GetSlotNode(
                deviceXmlDoc,
                slotNo);
            
            bool result = CheckModuleIdent(deviceXmlDoc, slotNode);

            return result;
        }
        /// <summary>
        /// The module matches when its ModuleIdent equals the alias type's SubType and the device
        /// VendorId equals the alias VendorId. The vendor is compared after truncation to uint.
        /// </summary>
        private bool CheckModuleIdent(
            XmlDocument deviceXmlDoc,
            XmlNode slotNode)
        {
            if (deviceXmlDoc == null)
            {
                return false;
            }
            if (slotNode == null)
            {
                return false;
            }

            // ModuleIdent is looked up relative to the slot, so only the Module child of this Slot
            // element is considered.
            XmlNode moduleIdent = slotNode.SelectSingleNode("Module/ModuleIdent");

            if (moduleIdent == null)
            {
                return false;
            }
            int subType;
            // The parsed ident must equal AliasDevice.Type.SubType exactly; a ModuleIdent element
            // with unparsable text fails in the same way as a missing one.
            if (false == StringParsing.TryParseHexDecValue(moduleIdent.InnerText, out subType))
            {
                return false;
            }
            if (subType != AliasDevice.Type.SubType)
            {
                return false;
            }

            // The vendor comes from the slave's Info element, which all slots share, so the vendor
            // part of the check gives the same answer for every slot of one device.
            XmlNode vendorIdText = deviceXmlDoc.SelectSingleNode("/TreeItem/EtherCAT/Slave/Info/VendorId/text()");
            if (vendorIdText == null)
            {
                return false;
            }
            long vendorId;
            // VendorId is parsed as long so that values above the int range still parse. Example:
            // a parsed value of 0x100000002 becomes 2 after the cast and is compared as 2.
            if (false == StringParsing.TryParseHexDecValue(vendorIdText.Value, out vendorId))
            {
                return false;
            }
            if ((uint)vendorId != AliasDevice.Type.VendorId)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// This walks or creates each path step under the document root. Missing steps are created,
        /// with attributes copied from the single matching element in copyAttributesFrom. It throws
        /// when a step matches more than one node or a non-element, or when a name is blank.
        /// </summary>
        private XmlElement CreateIfNeededAndSelectSingleElement(
            XmlDocument xdoc,
            string[] xPathElements,
            XmlDocument copyAttributesFrom)
        {
            if (xdoc == null)
            {
                throw new ArgumentNullException("xdoc");
            }
            if (xPathElements == null)
            {
                throw new ArgumentNullException("xPathElements");
            }
            if (xPathElements.Length == 0)
            {
                throw new ArgumentException(ErrorLists.EsiFsoeAliasDevice_CreateIfNeededAndSelectSingleElement_XPathElementMustHaveAtLeast1Element);
            }

            // xPath grows by one step per iteration and is always absolute: for TreeItem, EtherCAT
            // and Slave the queries are /TreeItem, /TreeItem/EtherCAT and
            // /TreeItem/EtherCAT/Slave.
            string xPath = string.Empty;
            XmlNode parentNode = xdoc;
            for (int index = 0; index < xPathElements.Length; index++)
            {
                string element = xPathElements[index];

                if (string.IsNullOrWhiteSpace(element))
                {
                    throw new ArgumentException(ErrorLists.EsiFsoeAliasDevice_CreateIfNeededAndSelectSingleElement_XPathElementMustContainValidName);
                }

                xPath = string.Format("{0}/{1}", xPath, element);
                // Because the query starts at the document root, a match is found wherever the
                // same path already exists, and the rule of a single match is what ties it to the
                // parent chosen in the previous step.
                XmlNodeList foundElements = xdoc.SelectNodes(xPath);
                if (foundElements.Count == 0)
                {
                    #region fall thru - element does not exist so create the element

                    // The new element is appended to parentNode, which is the document itself on
                    // the first step, so a missing first step becomes the document element.
                    XmlElement newElement = xdoc.CreateElement(element);

                    if (copyAttributesFrom != null)
                    {
                        #region get the attributes from the other document - let's fall thru, if we can't find something or see other problems

                        // Attributes are copied only when the same absolute path matches exactly
                        // one element in the other document; zero or several matches create the
                        // element without attributes and without an error.
                        foundElements = copyAttributesFrom.SelectNodes(xPath);
                        if (foundElements.Count == 1)
                        {
                            XmlElement elementFromOther = foundElements[0] as XmlElement;
                            if (elementFromOther != null)
                            {
                                foreach (XmlAttribute attribute in elementFromOther.Attributes)
                                {
                                    newElement.SetAttribute(attribute.Name, attribute.Value);
                                }
                            }
                        }

                        #endregion
                    }

                    parentNode.AppendChild(newElement);
                    parentNode = newElement;

                    #endregion
                }
                else if (foundElements.Count == 1 && foundElements[0] is XmlElement)
                {
                    parentNode = foundElements[0];
                }
                else
                {
                    throw new Exception(string.Format(ErrorLists.EsiFsoeAliasDevice_CreateIfNeededAndSelectSingleElement_ExistMoreThanOneElementName, element, xPath));
                }
            }

            // Every accepted step leaves an XmlElement in parentNode, and the loop runs at least
            // once, so the caller receives the element of the last path step.
            return parentNode as XmlElement;
        }
        /// <summary>
        /// Commands are built into xAdapted, reusing the element path and attributes of xToAdapt.
        /// The source document is only read. Returns true without touching anything when there are
        /// no custom objects and both PDOs are fixed.
        /// </summary>
        private bool AdaptInitCmds(
            XmlDocument xToAdapt,
            XmlDocument xAdapted,
            IncrementSettings increments)
        {
            if (xToAdapt == null)
            {
                return false;
            }
            if (xAdapted == null)
            {
                return false;
            }
            if (increments == null)
            {
                return false;
            }

            bool result = true;

            // get the objects of the loaded esi
            List<ObjectTypeItem> esiFileObjItems = new List<ObjectTypeItem>(
                (from p in this.Module.SafetyParameters.SraParameter
                 where p != null
                    && (p.Index != 0) // ignore complete access addresses
                    && (this.Module.RxPdo.Index != p.Index) // ignore addresses in PDOs (later uploaded to PDO settings)
                    && (this.Module.TxPdo.Index != p.Index)
                 select p));

            // esiFileObjItems keeps the SRA parameter order, and AddInitCmd relies on it: under
            // complete access only adjacent items with the same index are merged into one command.
            bool deviceHasCustomObjects = esiFileObjItems.Count > 0;
            // This is true when at least one of the PDOs is not fixed, that is, when its mapping
            // is rewritten and its commands must be refreshed.
            bool deviceHasFixedPdoMappings = !Module.TxPdo.IsFixed || !Module.RxPdo.IsFixed;

            if (!deviceHasCustomObjects && !deviceHasFixedPdoMappings)
            {
                // the device contains no custom objects and uses no PDOs that need to be changed
                // so we do not have to change or add any initcmd at all
                return result;
            }


            // determine the TwinCAT TreeItem XML-Path to the InitCmds
            // - Mailbox und CoE sichtbar machen, falls sie das nicht schon sind
            string[] initCmdsPathArray = new string[]
            {
                "TreeItem",
                "EtherCAT",
                "Slave",
                "Mailbox",
                "CoE",
                "InitCmds"
            };
            // The InitCmds chain is created in xAdapted with the attributes of the matching source
            // elements, so the partial document mirrors the source path from TreeItem down. Any
            // exception while building it turns into false.
            XmlNode xmlInitCmds = null;
            try
            {
                xmlInitCmds = CreateIfNeededAndSelectSingleElement(
                    xAdapted,
                    initCmdsPathArray,
                    xToAdapt);
            }
            catch
            {
                result = false;
            }
            if (false == result || xmlInitCmds == null)
            {
                return false;
            }

            // read all initCmds again from the xml
            string pathXml = string.Empty;
            // Rebuilds the same path as an absolute XPath and adds the command step, giving
            // /TreeItem/EtherCAT/Slave/Mailbox/CoE/InitCmds/InitCmd.
            foreach (string path in initCmdsPathArray)
            {
                pathXml = string.Format("{0}/{1}", pathXml, path);
            }
            pathXml = string.Format("{0}/{1}", pathXml, "InitCmd");
            // The commands are read from the source document, because the InitCmds element just
            // created in xAdapted is still empty.
            XmlNodeList xmlInitCmdsToAdapt = xToAdapt.SelectNodes(pathXml);

            List<InitCmd> initCmds = new List<InitCmd>();

            // Every existing command is parsed even if one fails, and any failure aborts before
            // the list is changed.
            foreach (XmlNode xmlInitCmdToAdapt in xmlInitCmdsToAdapt)
            {
                // A command that fails to parse is still added, but result is false by then, and
                // the method returns before any command is written.
                InitCmd initCmd = new InitCmd();
                result = initCmd.LoadFrom(xmlInitCmdToAdapt) && result;

                initCmds.Add(initCmd);
            }
            if (false == result)
            {
                return false;
            }

            // The device default is read once and passed both to the removal and to the creation
            // of commands, so both resolve each parameter's access mode in the same way.
            SdoAccessEnum defaultSdoAccess = GetDefaultDeviceSdoAccessSetting(xToAdapt);

            // Existing commands for the slot's PDO indexes and for every SRA parameter are dropped
            // first. The parameters are then regenerated, so each one appears once. The SRA
            // removal must see the full esiFileObjItems list before AddInitCmd consumes it.
            RemovePdoMappingInitCmds(xToAdapt, xAdapted, increments, ref initCmds);
            RemoveSraParamInitCmds(xToAdapt, xAdapted, increments, ref initCmds, esiFileObjItems, defaultSdoAccess);
            if (deviceHasCustomObjects)
            {
                // Example: if the removals leave commands A and B and three generated commands P1,
                // P2 and P3 are added, the list becomes P1, P2, P3, A, B.
                int initcmdPos = 0;
                // This loop ends only because every successful AddInitCmd removes items from the
                // list. A failure returns immediately instead of looping again.
                while (esiFileObjItems.Any())
                {
                    result = AddInitCmd(ref initCmds, ref esiFileObjItems, increments, defaultSdoAccess, initcmdPos) && result;
                    if (!result)
                    {
                        return false;
                    }
                    initcmdPos++;
                }
            }

            // and write everything back to the new
            foreach (InitCmd initCmd in initCmds)
            {
                // The InitCmds element in xAdapted is filled only from this list, so removed
                // commands are absent from the partial document. A command that writes nothing
                // makes the result false, while the remaining commands are still written.
                result = initCmd.WriteTo(xmlInitCmds) && result;
            }

            return result;
        }
        /// <summary>
        /// The command is inserted at initCmdPos, so generated commands keep ESI order and precede
        /// every command kept from the device XML. Each call consumes one or more items from the
        /// head of objItems, which is what ends the caller's loop.
        /// </summary>
        private bool AddInitCmd(
            ref List<InitCmd> initCmds,
            ref List<ObjectTypeItem> objItems,
            IncrementSettings increments,
            SdoAccessEnum defaultSdoAccess,
            int initCmdPos)
        {
            try
            {
                if (objItems.Count == 0)
                {
                    return false;
                }
                ObjectTypeItem firstObjItem = objItems[0];
                if (firstObjItem == null)
                {
                    return false;
                }
                // ignore pdo-dependency, as objItems can contain pdo addess
                uint firstObjItemIndex = firstObjItem.Index;
                // The shifted index is computed here only as a check: if the increments cannot be
                // applied, nothing is consumed and the caller stops, and CreateInitCmdCommon
                // repeats the same computation for the command itself.
                if (false == increments.ApplyIndexIncrements(
                    firstObjItemIndex,
                    out firstObjItemIndex,
                    firstObjItem.IndexDependsOnSlot,
                    firstObjItem.IndexDependsOnSlotGroup))
                {
                    return false;
                }

                // Only the first item decides the access mode, so under complete access the
                // following items with the same index are merged even if their own flags ask for
                // subindex access.
                SdoAccessEnum sdoAccess = GetEffectiveSdoAccess(defaultSdoAccess, firstObjItem);

                InitCmd initCmd = null;
                bool result = false;

                // Default and any other value fall to subindex access, which matches the device
                // fallback in GetDefaultDeviceSdoAccessSetting.
                switch (sdoAccess)
                {
                    case SdoAccessEnum.CompleteAccess:
                        result = CreateInitCmdCompleteAccess(
                            ref objItems,
                            increments,
                            out initCmd);
                        break;

                    default:
                    case SdoAccessEnum.SubIndexAccess:
                        result = CreateInitCmdSubIndexAccess(
                            ref objItems,
                            increments,
                            out initCmd);
                        break;
                }
                if (!result || initCmd == null)
                {
                    return false;
                }
                // initCmdPos grows by one per inserted command, so it never exceeds the list
                // length and Insert stays in range; any exception from the helpers is still caught
                // and reported as false.
                initCmds.Insert(initCmdPos, initCmd);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// This takes the leading run of items sharing the first item's index. Only contiguous
        /// items count, because of TakeWhile, and the same count is then removed from the head of
        /// the list. Data comes from the parent object when any item in the run has one. Otherwise
        /// the payload is assembled bit by bit in subindex order from each item's BitOffs and
        /// BitSize.
        /// </summary>
        private bool CreateInitCmdCompleteAccess(
            ref List<ObjectTypeItem> objItems,
            IncrementSettings increments,
            out InitCmd initCmd)
        {
            initCmd = null;
            try
            {
                ObjectTypeItem firstObjectItem = objItems[0];
                List<ObjectTypeItem> foundObjectItems = new List<ObjectTypeItem>();
                foundObjectItems.AddRange(
                    objItems.TakeWhile(oi => oi.Index == firstObjectItem.Index));

                // The command fields come from the first item, and the index shift uses that
                // item's slot and group dependency flags for the whole merged run.
                if (false == CreateInitCmdCommon(
                    firstObjectItem,
                    increments,
                    out initCmd)
                    || initCmd == null)
                {
                    return false;
                }

                // Complete access always writes from subindex 0, so the subindexes of the run only
                // serve below to order the assembled bits.
                initCmd.CompleteAccess = true;
                initCmd.SubIndex = 0;

                byte[] parentData = null;

                // Parent data, when present, replaces the assembly from the items entirely, even
                // if other items in the run hold data of their own.
                ObjectTypeItem parentOfFirstObjectItem = foundObjectItems.FirstOrDefault(oi => oi.Parent != null);
                if (parentOfFirstObjectItem != null)
                {
                    parentData = parentOfFirstObjectItem.Parent.GetBytes();
                }
                else
                {
                    parentData = new byte[0];

                    foreach (ObjectTypeItem objectTypeItem in foundObjectItems.OrderBy(oi => oi.SubIndex))
                    {
                        parentData = ByteArrayHelper.InsertBits(parentData, objectTypeItem.BitOffs, objectTypeItem.Data, 0, objectTypeItem.BitSize);
                    }
                }
                // A null payload fails before any item is removed, so the caller's loop ends
                // through its failure return.
                if (parentData == null)
                {
                    return false;
                }
                initCmd.Data = parentData;
                objItems.RemoveRange(0, foundObjectItems.Count);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// This consumes exactly one item. Its data is packed from bit 0 with the item's BitSize.
        /// </summary>
        private bool CreateInitCmdSubIndexAccess(
            ref List<ObjectTypeItem> objItems,
            IncrementSettings increments,
            out InitCmd initCmd)
        {
            initCmd = null;
            try
            {
                ObjectTypeItem objItem = objItems[0];

                if (false == CreateInitCmdCommon(
                    objItem,
                    increments,
                    out initCmd)
                    || initCmd == null)
                {
                    return false;
                }

                initCmd.CompleteAccess = false;
                // The item's own subindex is written, whereas complete access forces 0.
                initCmd.SubIndex = objItem.SubIndex;

                byte[] tmp = new byte[0];
                tmp = ByteArrayHelper.InsertBits(tmp, 0, objItem.Data, 0, objItem.BitSize);
                initCmd.Data = tmp;
                // Exactly one item is removed, so a run of items with the same index yields one
                // command per subindex.
                objItems.RemoveRange(0, 1);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// These are the fields shared by every generated command. It is fixed and not
        /// user-changeable, downloads on the PS transition with Ccs 1 and timeout 0, and uses the
        /// index shifted by the slot and group increments.
        /// </summary>
        private bool CreateInitCmdCommon(
            ObjectTypeItem objectItem,
            IncrementSettings increments,
            out InitCmd initCmd)
        {
            initCmd = null;
            try
            {
                if (objectItem == null)
                {
                    return false;
                }
                if (increments == null)
                {
                    return false;
                }
                // ignore pdo-dependency, as objItems can contain pdo addess
                uint objectItemIndex = objectItem.Index;
                // Example: index 0x8000 with IndexDependsOnSlot, SlotNo 2 and the default index
                // increment 0x10 becomes 0x8020; without the dependency flag it stays 0x8000.
                if (false == increments.ApplyIndexIncrements(
                    objectItemIndex,
                    out objectItemIndex,
                    objectItem.IndexDependsOnSlot,
                    objectItem.IndexDependsOnSlotGroup))
                {
                    return false;
                }

                // Each assignment changes a field that starts as null, so every one marks its
                // dirty flag and WriteTo builds all these elements into a fresh InitCmd element.
                initCmd = new InitCmd();
                initCmd.Index = objectItemIndex;
                initCmd.NotChangeable = true;
                // WriteTo sets this text through InnerXml, so the CDATA markup becomes a CDATA
                // section rather than escaped text.
                initCmd.Comment = "<![CDATA[download Safe Parameter]]>";
                initCmd.Timeout = 0;
                initCmd.Ccs = 1;
                initCmd.AddTransition(Transition.PS);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Holds the slot number, the position within the slot group and the increments read from
        /// one Slot element. ApplyIndexIncrements shifts CoE object indexes and ApplyPdoIncrements
        /// shifts PDO indexes, each with its own pair of increments.
        /// </summary>
        private class IncrementSettings
        {
            public uint SlotNo { get; set; }
            /// <summary>
            /// Starts equal to SlotNo and is replaced by the in-group position only when the slot
            /// has a non-zero SlotGroup that LoadModulePosition can count.
            /// </summary>
            public uint ModulePosition { get; set; }
            /// <summary>
            /// The nullable values stay null when the slot omits the attribute, and ApplyIncrements
            /// treats a null increment as a failure where a 0 increment simply adds nothing.
            /// </summary>
            public uint? SlotGroup { get; set; }
            public uint? SlotPdoIncrement { get; set; }
            public uint? SlotGroupPdoIncrement { get; set; }
            public uint? SlotIndexIncrement { get; set; }
            public uint? SlotGroupIndexIncrement { get; set; }

            public IncrementSettings(uint slotNo)
            {
                SlotNo = slotNo;
                ModulePosition = slotNo;
            }

            public bool LoadSlotNode(
                XmlNode slotNode)
            {
                bool result = true;

                // These defaults apply when the slot node omits the attributes. The group
                // increments stay null, so a group-dependent index with a non-zero group fails in
                // ApplyIncrements unless the slot supplies them.
                SlotIndexIncrement = 0x10;
                SlotPdoIncrement = 1;

                try
                {
                    XmlAttribute attribute;
                    // An attribute that is present but unparsable sets result to false, yet the
                    // remaining attributes are still read, so later values are loaded even when
                    // the method reports failure.
                    attribute = slotNode.Attributes.GetNamedItem("SlotGroup") as XmlAttribute;
                    if (attribute != null)
                    {
                        uint slotGroup;
                        if (StringParsing.TryParseHexDecValue(attribute.Value, out slotGroup))
                        {
                            SlotGroup = slotGroup;
                            // result is still true when SlotGroup is handled, since it is the
                            // first attribute read, so LoadModulePosition always runs for a
                            // parsable group.
                            result = result && LoadModulePosition(slotNode, slotGroup);
                        }
                        else
                        {
                            result = false;
                        }
                    }

                    attribute = slotNode.Attributes.GetNamedItem("SlotPdoIncrement") as XmlAttribute;
                    if (attribute != null)
                    {
                        uint increment;
                        if (StringParsing.TryParseHexDecValue(attribute.Value, out increment))
                        {
                            SlotPdoIncrement = increment;
                        }
                        else
                        {
                            result = false;
                        }
                    }

                    attribute = slotNode.Attributes.GetNamedItem("SlotGroupPdoIncrement") as XmlAttribute;
                    if (attribute != null)
                    {
                        uint increment;
                        if (StringParsing.TryParseHexDecValue(attribute.Value, out increment))
                        {
                            SlotGroupPdoIncrement = increment;
                        }
                        else
                        {
                            result = false;
                        }
                    }

                    attribute = slotNode.Attributes.GetNamedItem("SlotIndexIncrement") as XmlAttribute;
                    if (attribute != null)
                    {
                        uint increment;
                        if (StringParsing.TryParseHexDecValue(attribute.Value, out increment))
                        {
                            SlotIndexIncrement = increment;
                        }
                        else
                        {
                            result = false;
                        }
                    }

                    attribute = slotNode.Attributes.GetNamedItem("SlotGroupIndexIncrement") as XmlAttribute;
                    if (attribute != null)
                    {
                        uint increment;
                        if (StringParsing.TryParseHexDecValue(attribute.Value, out increment))
                        {
                            SlotGroupIndexIncrement = increment;
                        }
                        else
                        {
                            result = false;
                        }
                    }
                }
                catch
                {
                    result = false;
                }

                return result;
            }

            /// <summary>
            /// ModulePosition is the count of Slot siblings directly before this one that share the
            /// same SlotGroup. Counting stops at the first non-Slot sibling. Example: preceding
            /// slots with groups 1, 2, 1 and this slot in group 1 give position 2. Group 0 keeps
            /// the default position, which equals SlotNo. A preceding slot without the attribute
            /// counts as group 0.
            /// </summary>
            private bool LoadModulePosition(
                XmlNode slotNode,
                uint slotGroup)
            {
                bool result = true;

                try
                {
                    if (slotGroup != 0)
                    {
                        uint position = 0;
                        // The walk goes backwards from the slot's previous sibling and stops at
                        // the first sibling that is not a Slot element, such as a comment node or
                        // an element of another name.
                        for (XmlNode precedingNode = slotNode.PreviousSibling;
                            result && precedingNode != null && precedingNode.LocalName == "Slot";
                            precedingNode = precedingNode.PreviousSibling)
                        {
                            uint precedingSlotGroup = 0;
                            XmlAttribute attribute = precedingNode.Attributes.GetNamedItem("SlotGroup") as XmlAttribute;
                            if (attribute != null)
                            {
                                // An unparsable preceding SlotGroup ends the walk and returns
                                // false, leaving ModulePosition at SlotNo.
                                result = StringParsing.TryParseHexDecValue(attribute.Value, out precedingSlotGroup);

                                if (!result)
                                {
                                    //parsing of slotgroup failed
                                    break;
                                }
                            }

                            if (result && precedingSlotGroup == slotGroup)
                            {
                                position++;
                            }
                        }

                        if (result)
                        {
                            ModulePosition = position;
                        }
                    }
                }
                catch (Exception)
                {
                    result = false;
                }

                return result;
            }

            /// <summary>
            /// PDO indexes use the PDO increments, whose slot default is 1. Example: a
            /// slot-dependent 0x1A00 at SlotNo 3 gives 0x1A03.
            /// </summary>
            public bool ApplyPdoIncrements(
                uint index,
                out uint adaptedIndex,
                bool dependOnSlot,
                bool dependOnSlotGroup)
            {
                return ApplyIncrements(
                    index,
                    out adaptedIndex,

                    dependOnSlot,
                    SlotPdoIncrement,

                    dependOnSlotGroup,
                    SlotGroupPdoIncrement);
            }
            /// <summary>
            /// Object indexes use the index increments, whose slot default is 0x10. Example: a
            /// slot-dependent 0x6000 at SlotNo 3 gives 0x6030.
            /// </summary>
            public bool ApplyIndexIncrements(
                uint index,
                out uint adaptedIndex,
                bool dependOnSlot,
                bool dependOnSlotGroup)
            {
                return ApplyIncrements(
                index,
                out adaptedIndex,

                dependOnSlot,
                SlotIndexIncrement,

                dependOnSlotGroup,
                SlotGroupIndexIncrement);
            }
            /// <summary>
            /// Slot offset = slot number × slot increment, where the slot number is ModulePosition
            /// when the index also depends on the slot group, and SlotNo otherwise. Group offset =
            /// SlotGroup × group increment. Example: index 0x6000, SlotNo 2, increment 0x10 gives
            /// 0x6020; with SlotGroup 1 and a group increment of 0x100 as well, the result is
            /// 0x6120. A zero slot number or group adds nothing and never fails. A needed but
            /// missing increment returns false, and the arithmetic wraps in uint.
            /// </summary>
            private bool ApplyIncrements(
                uint index,
                out uint adaptedIndex,

                bool dependOnSlot,
                uint? slotIncrement,

                bool dependOnSlotGroup,
                uint? slotGroupIncrement)
            {
                // adaptedIndex is set before any check, so a false return still carries a value:
                // the untouched index when the slot increment is missing, or the slot-shifted
                // index when the group increment is missing.
                adaptedIndex = index;

                if (dependOnSlot)
                {
                    uint slotIndex = dependOnSlotGroup ? ModulePosition : SlotNo;
                    if (slotIndex != 0)
                    {
                        if (slotIncrement != null)
                        {
                            adaptedIndex += (uint)(slotIndex * slotIncrement.Value);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                if (dependOnSlotGroup)
                {
                    // A null SlotGroup is not equal to 0 here, so a group-dependent index with no
                    // SlotGroup attribute reaches the else branch and fails.
                    if (SlotGroup != 0)
                    {
                        if (SlotGroup != null && slotGroupIncrement != null)
                        {
                            adaptedIndex += (uint)(SlotGroup.Value * slotGroupIncrement.Value);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
        }
        /// <summary>
        /// This removes every command whose index equals an RxPdo or TxPdo index listed in the
        /// slot. Unparsable indexes are ignored.
        /// </summary>
        private bool RemovePdoMappingInitCmds(
            XmlDocument xToAdapt,
            XmlDocument xAdapted,
            IncrementSettings increments,
            ref List<InitCmd> initCmds)
        {
            // The slot is read from the source document, and its PDO indexes are used exactly as
            // written there, without applying increments.
            XmlNode xmlNode = GetSlotNode(xToAdapt, increments);
            if (xmlNode == null)
            {
                return false;
            }

            // The union selects both the RxPdo and the TxPdo children of the slot's Module in one
            // query.
            string pdoXPath = "Module/RxPdo|Module/TxPdo";
            XmlNodeList pdoNodes = xmlNode.SelectNodes(pdoXPath);

            List<uint> pdoIndexes = new List<uint>();
            foreach (XmlNode pdoNode in pdoNodes)
            {
                XmlText indexText = pdoNode.SelectSingleNode("Index/text()") as XmlText;
                uint index;
                if (indexText != null
                    && StringParsing.TryParseHexDecValue(indexText.InnerText, out index))
                {
                    pdoIndexes.Add(index);
                }
            }

            foreach (uint pdoIndex in pdoIndexes)
            {
                // ToList takes a snapshot of the matches, so removing from initCmds does not
                // disturb the enumeration.
                foreach (InitCmd pdoInitCmd in initCmds.Where(ic => ic.Index == pdoIndex).ToList())
                {
                    initCmds.Remove(pdoInitCmd);
                }
            }

            return true;
        }
        /// <summary>
        /// This matches by index only under complete access, and by index and subindex under
        /// subindex access. It mirrors how the commands are created so that the old entries are
        /// found. Indexes are shifted by the same slot increments.
        /// </summary>
        private bool RemoveSraParamInitCmds(
            XmlDocument xToAdapt,
            XmlDocument xAdapted,
            IncrementSettings increments,
            ref List<InitCmd> initCmds,
            List<ObjectTypeItem> objItems,
            SdoAccessEnum defaultSdoAccess)
        {
            // Runs over the full, not yet consumed list; a null item stops the loop with false and
            // keeps the removals already made.
            for (int objIndex = 0; objIndex < objItems.Count; objIndex++)
            {
                ObjectTypeItem objItem = objItems[objIndex];
                if (objItem == null)
                {
                    return false;
                }

                SdoAccessEnum sdoAccess = GetEffectiveSdoAccess(defaultSdoAccess, objItem);

                // ignore pdo-dependency, as objItems can contain pdo addess
                uint objItemIndex = objItem.Index;
                if (false == increments.ApplyIndexIncrements(
                    objItemIndex,
                    out objItemIndex,
                    objItem.IndexDependsOnSlot,
                    objItem.IndexDependsOnSlotGroup))
                {
                    return false;
                }

                List<InitCmd> matchingInitCmds = new List<InitCmd>();

                switch (sdoAccess)
                {
                    case SdoAccessEnum.CompleteAccess:
                        // ic.Index is nullable, and a null index never equals objItemIndex, so
                        // commands without an Index are never removed here.
                        matchingInitCmds = (from ic in initCmds
                                            where ic.Index == objItemIndex
                                            select ic).ToList();
                        break;

                    default:
                    case SdoAccessEnum.SubIndexAccess:
                        // Example: an item at 0x8000 subindex 2 removes only commands with both
                        // values, leaving a command at 0x8000 subindex 1 in place.
                        matchingInitCmds = (from ic in initCmds
                                            where (ic.Index == objItemIndex
                                                && ic.SubIndex == objItem.SubIndex)
                                            select ic).ToList();
                        break;
                }

                foreach (InitCmd initCmd in matchingInitCmds)
                {
                    initCmds.Remove(initCmd);
                }
            }

            return true;
        }
        /// <summary>
        /// Reads the device-wide default access mode from the CoE CanOpenType value of the source
        /// document.
        /// </summary>
        private SdoAccessEnum GetDefaultDeviceSdoAccessSetting(
            XmlDocument xToAdapt)
        {
            SdoAccessEnum result = SdoAccessEnum.Default;

            string cpathXml = "/TreeItem/EtherCAT/Slave/Mailbox/CoE/CanOpenType/text()";
            XmlNodeList cTypes = xToAdapt.SelectNodes(cpathXml);
            int cType;

            // Only the first CanOpenType text node is used. Example: a value of 0x23 has bit 0x20
            // set and gives complete access, while 0x03 gives subindex access.
            if (cTypes.Count > 0
                && StringParsing.TryParseHexDecValue((cTypes[0] as XmlText).Value, out cType))
            {
                // Bit 0x20 of CanOpenType selects complete access as the device default. A missing
                // or unparsable value falls back to subindex access.
                result = ((cType & 0x20) == 0)
                    ? SdoAccessEnum.SubIndexAccess
                    : SdoAccessEnum.CompleteAccess;
            }

            // Because of this step the method never returns Default.
            if (result == SdoAccessEnum.Default)
            {
                result = SdoAccessEnum.SubIndexAccess;
            }

            return result;
        }

        /// <summary>
        /// A per-object SdoAccess flag overrides the device default, but only when it is specified
        /// and not Undefined.
        /// </summary>
        private static SdoAccessEnum GetEffectiveSdoAccess(
            SdoAccessEnum defaultSdoAccess,
            ObjectTypeItem objectTypeItem)
        {
            SdoAccessEnum result = defaultSdoAccess;
            if (objectTypeItem != null
                && objectTypeItem.Flags != null
                && objectTypeItem.Flags.SdoAccessSpecified
                && objectTypeItem.Flags.SdoAccess != SdoAccessEnum.Default)
            {
                result = objectTypeItem.Flags.SdoAccess;
            }

            return result;
        }
        /// <summary>
        /// Copies every source Slot into the partial document and then rewrites the entries of the
        /// non-fixed Rx and Tx PDOs inside the copy of the target slot.
        /// </summary>
        private bool AdaptModulePdos(XmlDocument xToAdapt, XmlDocument xAdapted, IncrementSettings increments)
        {
            bool result = false;
            // With both PDOs fixed nothing is copied, so no Slot element reaches the partial
            // document.
            if (Module.RxPdo.IsFixed && Module.TxPdo.IsFixed)
                return true;
            try
            {
                // copy Slot nodes
                string[] slotPathArray = new string[]
                {
                    "TreeItem",
                    "EtherCAT",
                    "Slave",
                };
                // Yields /TreeItem/EtherCAT/Slave/Slot, the same list that GetSlotNode indexes.
                string xPathSlot = string.Empty;
                foreach (string path in slotPathArray)
                {
                    xPathSlot = string.Format("{0}/{1}", xPathSlot, path);
                }
                xPathSlot = string.Format("{0}/Slot", xPathSlot);
                // Every Slot of the source device is copied into xAdapted, so that AdaptModulePdo
                // can find and rewrite the target slot's PDO nodes there.
                foreach (XmlNode sourceNode in xToAdapt.SelectNodes(xPathSlot))
                {
                    // ImportNode with deep set to true copies the Slot and its whole subtree into
                    // xAdapted and leaves the source unchanged.
                    XmlNode destNode = xAdapted.ImportNode(sourceNode, true);

                    // The Slave element is found or created on each pass. It may already exist
                    // from AdaptInitCmds, in which case the slots are appended after its Mailbox
                    // child.
                    XmlElement slotNode = CreateIfNeededAndSelectSingleElement(xAdapted, slotPathArray, xToAdapt);
                    if (slotNode == null)
                        return false;
                    // Appending in source order keeps each Slot at the same position, so
                    // GetSlotNode on xAdapted later finds the slot under the same number.
                    slotNode.AppendChild(destNode);
                }

                // Fixed PDOs count as success and are left as copied.
                result = (Module.RxPdo.IsFixed || this.AdaptModulePdo(xToAdapt, xAdapted, increments, Module.RxPdo));
                // &= evaluates its right side even when the Rx step failed, so the Tx PDO is still
                // rewritten and the earlier failure is kept in result.
                result &= (Module.TxPdo.IsFixed || this.AdaptModulePdo(xToAdapt, xAdapted, increments, Module.TxPdo));
            }
            catch 
            {
                result = false;
            }
     
            return result;
        }
        /// <summary>
        /// Locates the target PDO element in the copied slot and hands the entry rewrite to the
        /// element overload.
        /// </summary>
        private bool AdaptModulePdo(
            XmlDocument xToAdapt,
            XmlDocument xAdapted,
            IncrementSettings increments,
            Pdo pdo)
        {
            // The slot is taken from xAdapted, so the rewrite edits the copied slot and the source
            // stays as read; a missing slot makes GetPdoNode throw, which AdaptModulePdos turns
            // into false.
            XmlNode slotNode = GetSlotNode(xAdapted, increments);
            XmlElement pdoNode;
            if (false == this.GetPdoNode(slotNode, increments, pdo, out pdoNode))
            {
                return false;
            }
            if (pdoNode == null)
            {
                return false;
            }

            return AdaptModulePdo(
                pdoNode,
                increments,
                pdo);
        }
        /// <summary>
        /// This finds the first RxPdo or TxPdo node of the slot whose index equals pdo.Index
        /// shifted by the PDO increments. The PDO increment is 1 by default, so slot 3 turns 0x1600
        /// into 0x1603.
        /// </summary>
        private bool GetPdoNode(
            XmlNode slotNode,
            IncrementSettings increments,
            Pdo pdo,
            out XmlElement pdoNode)
        {
            pdoNode = null;

            // (ignore PDO-Dependency-Attribute on PDO index  ...(PdoInfo.IndexDependOnSlot / PdoInfo.IndexDependOnSlotGroup)...)
            uint pdoIndex = pdo.Index;
            // The shift uses the PDO's own slot and slot group flags together with the PDO
            // increments.
            if (false == increments.ApplyPdoIncrements(pdoIndex, out pdoIndex, pdo.IndexDependOnSlot, pdo.IndexDependOnSlotGroup))
            {
                return false;
            }

            string xPathBase = "Module/";
            // Only the RxPdo and TxPdo types select a node list; any other type returns false with
            // pdoNode left null.
            switch (pdo.PdoType)
            {
                case PdoTypeEnum.RxPdo:
                    xPathBase += "RxPdo";
                    break;

                case PdoTypeEnum.TxPdo:
                    xPathBase += "TxPdo";
                    break;

                default:
                    return false;
            }
            XmlNodeList pdoNodes = slotNode.SelectNodes(xPathBase);
            // The first matching node wins, and nodes without a parsable Index are passed over.
            foreach (XmlNode tmpPdoNode in pdoNodes)
            {
                XmlText pdoIndexText = tmpPdoNode.SelectSingleNode("Index/text()") as XmlText;
                uint xmlPdoIndex;
                if (pdoIndexText != null
                    && StringParsing.TryParseHexDecValue(pdoIndexText.InnerText, out xmlPdoIndex)
                    && xmlPdoIndex == pdoIndex)
                {
                    pdoNode = tmpPdoNode as XmlElement;
                    break;
                }
            }

            return pdoNode != null;
        }
        /// <summary>
        /// All entries are removed and rebuilt from the description. Entries with BitSize 0 are
        /// skipped. DownloadAnyway is set when an SRA parameter shares the PDO index.
        /// </summary>
        private bool AdaptModulePdo(
            XmlElement pdoNode,
            IncrementSettings increments,
            Pdo pdo)
        {
            bool result = true;
            // Delete all existing entries
            foreach (XmlNode entryNode in pdoNode.SelectNodes("Entry"))
            {
                pdoNode.RemoveChild(entryNode);
            }

            // set download anyway property if any attribute was found in the SRA parameters
            if(pdo.Parent != null
                && pdo.Parent.SafetyParameters != null
                && pdo.Parent.SafetyParameters.SraParameter != null
                && pdo.Parent.SafetyParameters.SraParameter.Any(i => i.Index == pdo.Index))

            {
                // The match compares the unshifted pdo.Index with the SRA parameter indexes, and
                // the attribute holds the XmlConvert text for true.
                pdoNode.SetAttribute("DownloadAnyway", XmlConvert.ToString(true));
            }

            string prefix = null;
            // The prefix is computed once from the ESI entries, so all rebuilt entries share it
            // regardless of the prefixes of their own names.
            if(false == this.GetPdoEntryPrefix(pdo, out prefix))
            {
                return false;
            }

            // Entries are appended in the order of pdo.PdoEntries; a failing entry makes the
            // result false while the following entries are still added.
            foreach (PdoEntry peInfo in pdo.PdoEntries)
            {
                if (peInfo.BitSize > 0)
                {
                    // Add the Entry
                    result = AddModulePdoEntry(
                        pdoNode,
                        increments,
                        peInfo,
                        prefix) && result;
                }
            }

            return result;
        }
        /// <summary>
        /// Padding entries (index 0) get only Index and BitLen. Named entries get the common PDO
        /// prefix plus their own name with its prefix removed. Example: prefix "FSOE__" and entry
        /// "X__Speed" give "FSOE__Speed". The result of the increment step is not checked here.
        /// </summary>
        private bool AddModulePdoEntry(
            XmlElement pdoNode,
            IncrementSettings increments,
            PdoEntry entry,
            string prefix)
        {
            bool result = true;
            try
            {
                XmlDocument doc = pdoNode.OwnerDocument;

                XmlElement entryNode = doc.CreateElement("Entry");

                // adapt index
                uint index = entry.Index;
                increments.ApplyIndexIncrements(
                    index,
                    out index,
                    entry.IndexDependOnSlot,
                    entry.IndexDependOnSlotGroup);

                // <Index DependOnSlot="1" DependOnSlotGroup="1">#x7064</Index>
                XmlElement indexNode = doc.CreateElement("Index");

                if (entry.IndexDependOnSlot)
                {
                    indexNode.SetAttribute(
                        "DependOnSlot",
                        XmlConvert.ToString(1));
                }
                if (entry.IndexDependOnSlotGroup)
                {
                    indexNode.SetAttribute(
                        "DependOnSlotGroup",
                        XmlConvert.ToString(1));
                }

                // The index is written as lowercase hex after the #x marker. Example: 0x1A00
                // becomes #x1a00.
                indexNode.InnerText = string.Format("#x{0:x}", index);

                entryNode.AppendChild(indexNode);

                // missing for padding bits
                if (entry.Index != 0)
                {
                    // <SubIndex>10</SubIndex>
                    XmlElement subIndexNode = doc.CreateElement("SubIndex");
                    // SubIndex and BitLen are written as plain decimal text. Example: subindex 16
                    // is written as 16.
                    subIndexNode.InnerText = string.Format("{0}", entry.SubIndex);

                    entryNode.AppendChild(subIndexNode);
                }

                // <BitLen>16</BitLen>
                XmlElement bitLenNode = doc.CreateElement("BitLen");
                bitLenNode.InnerText = string.Format("{0}", entry.BitSize);

                entryNode.AppendChild(bitLenNode);

                // missing for padding bits
                if (entry.Index != 0)
                {
                    // <Name>ST__ActualValue</Name>
                    XmlElement nameNode = doc.CreateElement("Name");
                    string tmpPrefix = null;
                    string tmpName = null;
                    // Only the name part is kept, and a name without a double underscore is used
                    // whole, so Speed with prefix FSOE__ becomes FSOE__Speed. A null name makes
                    // the split report false, and the entry is then left out.
                    if (false == GetPdoEntryPrefixAndName(
                        entry.Name,
                        out tmpPrefix,
                        out tmpName,
                        PrefixAndNameGetterMode.IncludePrefixSeparatorInPrefix))
                    {
                        return false;
                    }
                    nameNode.InnerText = string.Format("{0}{1}", prefix, tmpName);

                    entryNode.AppendChild(nameNode);
                }

                // missing for padding bits
                if (entry.Index != 0)
                {
                    // <DataType>BOOL</DataType>
                    XmlElement dataTypeNode = doc.CreateElement("DataType");
                    // The ESI data type name goes through GetPdoEntryDataTypeName, so a DINT entry
                    // is written as INT.
                    dataTypeNode.InnerText = GetPdoEntryDataTypeName(entry.DataType);
                    entryNode.AppendChild(dataTypeNode);
                }

                pdoNode.AppendChild(entryNode);
                result = true;
            }
            catch
            {
                result = false;
            }

            return result;
        }
        /// <summary>
        /// The data type name is mapped for the PDO entry: UDINT→UINT, DINT→INT, BOOL→BIT. Every
        /// other name passes through unchanged.
        /// </summary>
        internal static string GetPdoEntryDataTypeName(
            string dataType)
        {
            switch (dataType)
            {
                case "UDINT":
                    return "UINT";
                case "DINT":
                    return "INT";
                case "BOOL":
                    return "BIT";
                default:
                    return dataType;
            }
        }
        /// <summary>
        /// The prefix comes from the first non-padding entry whose name holds "__". It falls back
        /// to "TSC__" or "FSOE__" depending on the module kind.
        /// </summary>
        private bool GetPdoEntryPrefix(
            Pdo pdo,
            out string prefix)
        {
            bool result = true;
            prefix = null;
            try
            {
                // The loop ends at the first prefix found. Since the mode keeps the separator, a
                // found prefix ends with the double underscore, just like the fallbacks.
                for (int index = 0; string.IsNullOrWhiteSpace(prefix) && index < pdo.PdoEntries.Count; index++)
                {
                    PdoEntry pdoEntry = pdo.PdoEntries[index];
                    if (pdoEntry.Index != 0)
                    {
                        string tmpPrefix = null;
                        string tmpName = null;
                        if (GetPdoEntryPrefixAndName(
                            pdoEntry.Name,
                            out tmpPrefix,
                            out tmpName,
                            PrefixAndNameGetterMode.IncludePrefixSeparatorInPrefix))
                        {
                            prefix = tmpPrefix;
                        }
                    }
                }

                // default - if no __-seperator was used in entries
                if (string.IsNullOrWhiteSpace(prefix))
                {
                    prefix = Module.IsTwinSafeScConnectionModule
                        ? "TSC__"
                        : "FSOE__";
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// The modes differ only in which side keeps the double underscore: AddModulePdoEntry and
        /// GetPdoEntryPrefix use IncludePrefixSeparatorInPrefix to build names, and
        /// TryGetLinkToTarget uses ExcludePrefixSeparator to compare bare prefixes.
        /// </summary>
        internal enum PrefixAndNameGetterMode
        {
            /// <summary>
            /// FSOE__N_Err_Enc1
            /// => prefix: FSOE
            /// => name: N_Err_Enc1
            /// </summary>
            ExcludePrefixSeparator,
            /// <summary>
            /// FSOE__N_Err_Enc1
            /// => prefix: FSOE__
            /// => name: N_Err_Enc1
            /// </summary>
            IncludePrefixSeparatorInPrefix,
            /// <summary>
            /// FSOE__N_Err_Enc1
            /// => prefix: FSOE
            /// => name: __N_Err_Enc1
            /// </summary>
            IncludePrefixSeparatorInName
        }
        /// <summary>
        /// This splits at the first "__". Example: "FSOE__N_Err" has the separator at position 4,
        /// so the prefix is "FSOE__" or "FSOE" depending on mode, and the name is "N_Err" or
        /// "__N_Err". With no separator, or with it at position 0, the prefix stays null and the
        /// name is the whole input. Throws only on null input, which is reported as false.
        /// </summary>
        internal static bool GetPdoEntryPrefixAndName(
            string prefixAndNameCombined,
            out string prefix,
            out string name,
            PrefixAndNameGetterMode mode)
        {
            bool result = true;
            prefix = null;
            name = prefixAndNameCombined;
            try
            {
                // Only the first occurrence counts. Example: A__B__C splits into A and B__C, with
                // the separator placed according to the mode.
                int prefixPos = prefixAndNameCombined.IndexOf("__");

                if (prefixPos > 0)
                {
                    int prefixLength;
                    int namePos;

                    switch (mode)
                    {
                        case PrefixAndNameGetterMode.IncludePrefixSeparatorInPrefix:
                            // FSOE__N_Err_Enc1
                            // => prefix: FSOE__
                            // => name: N_Err_Enc1
                            namePos = prefixPos + 2;
                            prefixLength = prefixPos + 2;
                            break;
                        case PrefixAndNameGetterMode.IncludePrefixSeparatorInName:
                            // FSOE__N_Err_Enc1
                            // => prefix: FSOE
                            // => name: __N_Err_Enc1        
                            namePos = prefixPos;
                            prefixLength = prefixPos;
                            break;
                        case PrefixAndNameGetterMode.ExcludePrefixSeparator:
                        default:
                            // FSOE__N_Err_Enc1
                            // => prefix: FSOE
                            // => name: N_Err_Enc1
                            namePos = prefixPos + 2;
                            prefixLength = prefixPos;
                            break;
                    }

                    prefix = prefixAndNameCombined.Substring(0, prefixLength);
                    name = prefixAndNameCombined.Substring(
                        namePos,
                        prefixAndNameCombined.Length - namePos);
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Both the Rx and Tx sides must resolve to a non-zero area and a symbol. Otherwise no link
        /// infos are produced at all.
        /// </summary>
        internal bool TryGetLinkToTargets(
            XmlDocument deviceXml,
            XmlDocument moduleXml,
            out IEnumerable<AliasDeviceAutoLinkInfo> txPdoAutoLinkInfos,
            out IEnumerable<AliasDeviceAutoLinkInfo> rxPdoAutoLinkInfos,
            bool skipXmlBasedModuleIdentCheck = false)
        {
            txPdoAutoLinkInfos = null;
            rxPdoAutoLinkInfos = null;
            if (deviceXml == null)
            {
                return false;
            }
            if (moduleXml == null)
            {
                return false;
            }

            // The skip flag bypasses the item type and subtype checks, but GetPdoNodes still
            // compares ModuleIdent and VendorId for the slot.
            if (false == skipXmlBasedModuleIdentCheck && false == CheckModuleIdent(
                deviceXml,
                moduleXml))
            {
                return false;
            }

            try
            {
                int deviceObjectId = 0;
                int pdoRxAreaNumber = 0;
                int pdoTxAreaNumber = 0;
                string pdoRxLinkSymbolName = null;
                string pdoTxLinkSymbolName = null;
                string pdoRxLinkFullPath = null;
                string pdoTxLinkFullPath = null;

                XmlElement txpdoNode;
                XmlElement rxpdoNode;

                if (false == GetPdoNodes(deviceXml, moduleXml, out txpdoNode, out rxpdoNode, out deviceObjectId))
                {
                    return false;
                }
                if(rxpdoNode == null)
                {
                    return false;
                }
                if (txpdoNode == null)
                {
                    return false;
                }
                // ObjectId 0 is rejected, so every produced link info carries a non-zero
                // LinkOTCID.
                if (deviceObjectId == 0)
                {
                    return false;
                }
                // The Rx side is resolved before the Tx side, and a failure on either side leaves
                // both outputs null.
                if (false == TryGetLinkToTarget(rxpdoNode, out pdoRxAreaNumber, out pdoRxLinkSymbolName) || pdoRxAreaNumber == 0 || string.IsNullOrEmpty(pdoRxLinkSymbolName))
                {
                    return false;
                }
                if (false == TryGetLinkToTarget(txpdoNode, out pdoTxAreaNumber, out pdoTxLinkSymbolName) || pdoTxAreaNumber == 0 || string.IsNullOrEmpty(pdoTxLinkSymbolName))
                {
                    return false;
                }

                string XmlNodeNameText = "Name/text()";

                // The PDO's Name element becomes the middle part of the link path.
                XmlText pdoRxLinkNodeText = rxpdoNode.SelectSingleNode(XmlNodeNameText) as XmlText;
                if (pdoRxLinkNodeText == null || string.IsNullOrEmpty(pdoRxLinkNodeText.Value))
                {
                    return false;
                }

                XmlText pdoTxLinkNodeText = txpdoNode.SelectSingleNode(XmlNodeNameText) as XmlText;
                if (pdoTxLinkNodeText == null || string.IsNullOrEmpty(pdoTxLinkNodeText.Value))
                {
                    return false;
                }

                string devicePathName = null;
                // PathName is read from the module document, not the device document, so the link
                // path starts with the module's path.
                XmlText devicePathNameText = moduleXml.SelectSingleNode("/TreeItem/PathName/text()") as XmlText;
                if (devicePathNameText == null || string.IsNullOrEmpty(devicePathNameText.Value))
                {
                    return false;
                }
                devicePathName = devicePathNameText.Value;

                // Example: "Dev^Pdo^FSOE" joins the module path, the PDO name and the symbol name.
                string linkPathFormat = "{0}^{1}^{2}";


                pdoRxLinkFullPath = string.Format(linkPathFormat, devicePathName, pdoRxLinkNodeText.Value, pdoRxLinkSymbolName);
                pdoTxLinkFullPath = string.Format(linkPathFormat, devicePathName, pdoTxLinkNodeText.Value, pdoTxLinkSymbolName);

                // create twincat targets settings info
                rxPdoAutoLinkInfos = new AliasDeviceAutoLinkInfo[]
                    {
                        new AliasDeviceAutoLinkInfo
                        {
                            LinkOTCID = deviceObjectId,
                            LinkAreaNo = pdoRxAreaNumber,
                            LinkSymbolName = pdoRxLinkSymbolName,
                            LinkFullPath = pdoRxLinkFullPath
                        }
                    };
                txPdoAutoLinkInfos = new AliasDeviceAutoLinkInfo[]
                    {
                        new AliasDeviceAutoLinkInfo
                        {
                            LinkOTCID = deviceObjectId,
                            LinkAreaNo = pdoTxAreaNumber,
                            LinkSymbolName = pdoTxLinkSymbolName,
                            LinkFullPath = pdoTxLinkFullPath
                        }
                    };

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The device ObjectId must appear exactly once, and the slot must hold exactly one Module.
        /// PDO nodes are matched by their slot-shifted index.
        /// </summary>
        private bool GetPdoNodes(XmlDocument deviceXml, XmlDocument moduleXml, out XmlElement txpdoNode, out XmlElement rxpdoNode, out int deviceObjectId)
        {
            txpdoNode = null;
            rxpdoNode = null;
            deviceObjectId = 0;

            // ObjectId must be a direct child of TreeItem and appear exactly once; its parsed
            // value is what later becomes LinkOTCID.
            XmlNodeList deviceObjectIds = deviceXml.SelectNodes("/TreeItem/ObjectId");
            if (deviceObjectIds.Count != 1)
            {
                return false;
            }
            // Device -> Object ID
            int tmpDeviceOTCId;
            if (false == StringParsing.TryParseHexDecValue(deviceObjectIds[0].InnerText, out tmpDeviceOTCId))
            {
                return false;
            }
            deviceObjectId = tmpDeviceOTCId;

            int slotNo;
            // No try block wraps this parse, but TryGetLinkToTargets calls this method inside its
            // own, so a missing SlotNo ends as false there.
            if (false == StringParsing.TryParseHexDecValue(
                (moduleXml.SelectSingleNode("/TreeItem/EtherCAT/Module/SlotNo/text()") as XmlText).Value,
                out slotNo)
                || slotNo < 0)
            {
                return false;
            }
            XmlNode slotNode = GetSlotNode(deviceXml, (uint)slotNo);
            if (slotNode == null)
            {
                return false;
            }
            if (false == CheckModuleIdent(deviceXml, slotNode))
            {
                return false;
            }

            // Terminal - Slot
            IncrementSettings increments = new IncrementSettings((uint)(slotNo));
            // The increments come from the device XML's slot, so the PDO indexes are shifted in
            // the same way as during the rewrite.
            if (false == increments.LoadSlotNode(slotNode))
            {
                return false;
            }

            XmlNodeList moduleNodes = slotNode.SelectNodes("Module");
            if (moduleNodes.Count != 1)
            {
                return false;
            }
            XmlNode moduleNode = moduleNodes[0];

            // The ESI Rx and Tx descriptions are matched against the device's slot by shifted
            // index, so both PDOs must already exist in the device XML.
            if (false == GetPdoNode(slotNode, increments, Module.RxPdo, out rxpdoNode))
            {
                return false;
            }
            if (false == GetPdoNode(slotNode, increments, Module.TxPdo, out txpdoNode))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The PDO index is used as the link area number. Every named entry must share one prefix,
        /// and that prefix becomes the link symbol name. Mixed prefixes, or no prefix at all,
        /// return false.
        /// </summary>
        private bool TryGetLinkToTarget(XmlNode pdoNode, out int pdoLinkAreaNumber, out string pdoLinkSymbolName)
        {
            pdoLinkAreaNumber = 0;
            pdoLinkSymbolName = null;

            XmlText pdoLinkNodeText = pdoNode.SelectSingleNode("Index/text()") as XmlText;

            // The Index text is parsed into an int, so a PDO whose Index element is missing or
            // unparsable yields no link.
            if (pdoLinkNodeText == null
                || false == StringParsing.TryParseHexDecValue(pdoLinkNodeText.Value, out pdoLinkAreaNumber))
            {
                return false;
            }

            string tmpName = null;

            // 1. check all the names
            foreach (XmlText pdoEntryName in pdoNode.SelectNodes("Entry/Name/text()"))
            {
                string tmpPrefix = null;
                string tmpLinkName = null;
                if (GetPdoEntryPrefixAndName(
                        pdoEntryName.Value,
                        out tmpPrefix,
                        out tmpLinkName,
                        PrefixAndNameGetterMode.ExcludePrefixSeparator)
                    && !string.IsNullOrWhiteSpace(tmpPrefix))
                {
                    if (tmpName == null)
                    {
                        tmpName = tmpPrefix;
                    }
                    else if (tmpPrefix != tmpName)
                    {
                        // differ - not so usefull
                        return false;
                    }
                }
            }

            if (string.IsNullOrWhiteSpace(tmpName))
            {
                return false;
            }

            pdoLinkSymbolName = tmpName;

            return true;
        }

        /// <summary>
        /// A disabled item, an unparsable Disabled flag, or duplicated nodes yield false. Missing
        /// Disabled counts as enabled.
        /// </summary>
        public bool TryGetAmsAddress(
            XmlDocument xdoc,
            out AmsAddress amsAddress)
        {
            bool result = false;
            amsAddress = null;

            try
            {
                // More than one Disabled text node fails. A single one must parse as a bool and be
                // false, and no Disabled text at all passes.
                XmlNodeList xnl = xdoc.SelectNodes("/TreeItem/Disabled/text()");
                if (xnl.Count > 1)
                {
                    return result;
                }
                bool disabled;
                if (1 == xnl.Count && xnl[0] is XmlText &&
                    (false == StringParsing.TryParseBool(((XmlText)xnl[0]).Value, out disabled) || disabled))
                {
                    return result;
                }

                // Exactly one AmsAddress element is needed, and its AmsNetId and AmsPort must each
                // hold exactly one text node.
                xnl = xdoc.SelectNodes("/TreeItem/EtherCAT/AmsAddress");
                if (xnl.Count != 1)
                {
                    return result;
                }
                XmlNode xn = xnl[0];

                xnl = xn.SelectNodes("AmsNetId/text()");
                if (xnl.Count != 1 || !(xnl[0] is XmlText))
                {
                    return result;
                }
                // An exception from building the AmsNetId or the AmsAddress, as from any other
                // step, is caught and returns false with a null address.
                AmsNetId amsNetId = new AmsNetId(((XmlText)xnl[0]).Value);
                xnl = xn.SelectNodes("AmsPort/text()");
                if (xnl.Count != 1 || !(xnl[0] is XmlText))
                {
                    return result;
                }
                int amsPort;
                if (false == StringParsing.TryParseHexDecValue(((XmlText)xnl[0]).Value, out amsPort))
                {
                    return result;
                }

                amsAddress = new AmsAddress(amsNetId, amsPort);
                result = true;
            }
            catch (Exception)
            {
                amsAddress = null;
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Finds the object named by Module.Profile.GetDefaultSafeAddressObject in the module's
        /// object dictionary, shifted for this slot, and returns its index and subindex. The slot
        /// is located and checked like in the other XML readers, and then up to eight combinations
        /// of slot increment, slot dependency and group dependency are tried in order until one
        /// resolves to an existing object item.
        /// </summary>
        internal bool TryGetSafeAddressIndexSubIndex(
            XmlDocument deviceXml,
            XmlDocument moduleXml,
            out uint index,
            out uint subIndex)
        {
            index = 0;
            subIndex = 0;
            try
            {
                int slotNo;
                // A missing SlotNo element makes .Value throw inside the try, so the method
                // returns false.
                if (false == StringParsing.TryParseHexDecValue(
                    (moduleXml.SelectSingleNode("/TreeItem/EtherCAT/Module/SlotNo/text()") as XmlText).Value,
                    out slotNo)
                    || slotNo < 0)
                {
                    return false;
                }
                XmlNode slotNode = GetSlotNode(deviceXml, (uint)slotNo);
                if (slotNode == null)
                {
                    return false;
                }
                if (false == CheckModuleIdent(deviceXml, slotNode))
                {
                    return false;
                }
                IncrementSettings increments = new IncrementSettings((uint)(slotNo));
                if (false == increments.LoadSlotNode(slotNode))
                {
                    return false;
                }

                uint objectIndex;
                uint objectSubIndex;

                // The profile supplies the unshifted index and subindex; a false return from it
                // skips the search, and the method returns false.
                bool result = Module.Profile.GetDefaultSafeAddressObject(
                    out objectIndex,
                    out objectSubIndex);

                if (result)
                {
                    uint? tmpObjSlotIncr = increments.SlotIndexIncrement;
                    uint defSlotIncr = 0;
                    // Each list holds the variants to try, and the nested loops below walk them in
                    // order, so the configured values are always tried first. A second
                    // slot-increment variant exists only when the configured increment is 0 and
                    // the profile supplies a positive default. For example, an increment of 0 with
                    // a default of 0x10 also tries slot-dependent indexes with 0x10.
                    List<bool> adaptedSlotIncrErrorRetryConditions = new List<bool>()
                    {
                        false // first try with slot index increment from configuration
                    };
                    if (increments.SlotIndexIncrement != null)
                    {
                        if (increments.SlotIndexIncrement.Value == 0 && Module.Profile.GetDefaultSlotIndexIncrement(out defSlotIncr) && defSlotIncr > 0)
                        {
                            adaptedSlotIncrErrorRetryConditions.Add(true); // second try with (0,defSlotIncr)
                        }
                    }
                    // After LoadSlotNode the slot index increment is never null, since it defaults
                    // to 0x10, so a forced slot dependency is always tried as a second variant.
                    List<bool> adaptedSlotDepErrorRetryConditions = new List<bool>()
                    {
                        false // first try with slot dependency from configuration
                    };
                    if (increments.SlotIndexIncrement != null)
                    {
                        adaptedSlotDepErrorRetryConditions.Add(true);
                    }
                    List<bool> adaptedSlotGroupDepErrorRetryConditions = new List<bool>()
                    {
                        false // first try with slot group dependency from configuration
                    };
                    // The forced group variant exists only when the slot supplied a
                    // SlotGroupIndexIncrement, since without one a group shift with a non-zero
                    // SlotGroup fails.
                    if (increments.SlotGroupIndexIncrement != null)
                    {
                        adaptedSlotGroupDepErrorRetryConditions.Add(true);
                    }
                    foreach (bool adaptedSlotIncrErrorRetryCondition in adaptedSlotIncrErrorRetryConditions)
                    {
                        // This restores the configured increment on the first pass, or swaps in
                        // the profile default on the retry pass. The shared IncrementSettings
                        // instance is changed in place.
                        increments.SlotIndexIncrement = adaptedSlotIncrErrorRetryCondition ? defSlotIncr : tmpObjSlotIncr;
                        
                        foreach (bool adaptedSlotDepErrorRetryCondition in adaptedSlotDepErrorRetryConditions)
                        {
                            foreach (bool adaptedSlotGroupDepErrorRetryCondition in adaptedSlotGroupDepErrorRetryConditions)
                            {
                                uint adaptedObjectIndex = 0;
                                // This first shift only locates an object, so it uses the flags of
                                // the current variant and not the object's own flags, which are
                                // not known yet.
                                if (increments.ApplyIndexIncrements(
                                        objectIndex,
                                        out adaptedObjectIndex,
                                        adaptedSlotDepErrorRetryCondition,
                                        adaptedSlotGroupDepErrorRetryCondition)
                                    && Module.Objects.Contains(adaptedObjectIndex)
                                    && Module.Objects[adaptedObjectIndex].Items.Contains(objectSubIndex))
                                {
                                    ObjectTypeItem objectDesc = Module.Objects[adaptedObjectIndex].Items[objectSubIndex];

                                    // A forced dependency variant counts as a hit only if the
                                    // found object does not itself declare that dependency.
                                    // Otherwise the forced lookup would just repeat the configured
                                    // one.
                                    bool slotDepOk = !adaptedSlotDepErrorRetryCondition || !objectDesc.IndexDependsOnSlot;
                                    bool slotGroupDepOk = !adaptedSlotGroupDepErrorRetryCondition || !objectDesc.IndexDependsOnSlotGroup;
                                    if (slotDepOk && slotGroupDepOk)
                                    {
                                        // Example: index 0x8000, subindex 1, SlotNo 2 and
                                        // increment 0x10 on the first variant look up 0x8000; if
                                        // that object declares a slot dependency, the final shift
                                        // gives 0x8020, otherwise the result stays 0x8000.
                                        uint adaptedObjectIndexApplied;

                                        // if there is no dependency on slot and/or group we enforce it temporarily to apply index adaption as there might be settings-based ones
                                        if (increments.ApplyIndexIncrements(
                                                objectIndex,
                                                out adaptedObjectIndexApplied,
                                                adaptedSlotDepErrorRetryCondition || objectDesc.IndexDependsOnSlot,
                                                adaptedSlotGroupDepErrorRetryCondition || objectDesc.IndexDependsOnSlotGroup))
                                        {
                                            index = adaptedObjectIndexApplied;
                                            subIndex = objectSubIndex;
                                            // The applied index must lie between 1 and 0xFFFF and
                                            // the subindex must be at most 0xFFFF; a value out of
                                            // range returns false at once, without trying further
                                            // variants.
                                            result = ((index > 0 && index <= 0xffff)
                                                && (subIndex >= 0 && subIndex <= 0xffff));

                                            return result;
                                        }
                                    }
                                }
                            } 
                        }
                    }
                    // No variant located an object item, so the lookup fails.
                    result = false;
                }
                return result;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Holds one startup command. Each field tracks a dirty flag, so that WriteTo can rewrite
        /// only the fields that changed and keep any other markup of the loaded node.
        /// </summary>
        private class InitCmd
        {
            #region NAMES FOR XML ELEMENTS AND ATTRIBUTES
            private const string XML_NOTCHANGEABLE = "NotChangeable";

            private const string XML_COMPLETEACCESS = "CompleteAccess";

            private const string XML_TRANSITION = "Transition";

            private const string XML_COMMENT = "Comment";

            private const string XML_TIMEOUT = "Timeout";

            private const string XML_CCS = "Ccs";

            private const string XML_INDEX = "Index";

            private const string XML_SUBINDEX = "SubIndex";

            private const string XML_DATA = "Data";
            #endregion

            #region DATA
            /// <summary>
            /// Each nullable field stays null while its value is absent, so WriteTo can remove the
            /// matching attribute or element when a changed field is null.
            /// </summary>
            private bool? mNotChangeable;

            private bool? mCompleteAccess;

            private List<Transition> mTransitions;

            private string mComment;

            private int? mTimeout;

            private int? mCcs;

            private uint? mIndex;

            private uint? mSubIndex;

            private byte[] mData;
            #endregion

            #region PROPERTIES
            /// <summary>
            /// LoadedNode lives in its own XmlDocument, so WriteTo must import it when the target
            /// parent belongs to another document.
            /// </summary>
            public XmlNode LoadedNode { get; private set; }

            /// <summary>
            /// A single changed field makes the command dirty, which switches WriteTo from a plain
            /// copy to a field-by-field update.
            /// </summary>
            public bool IsDirty
            {
                get
                {
                    return IsNotChangeableDirty ||
                        IsCompleteAccessDirty ||
                        IsTransitionsDirty ||
                        IsCommentDirty ||
                        IsTimeoutDirty ||
                        IsCcsDirty ||
                        IsIndexDirty ||
                        IsSubIndexDirty ||
                        IsDataDirty;
                }
            }

            public bool? NotChangeable
            {
                get { return mNotChangeable; }
                // The setter compares with the stored value, so assigning the current value leaves
                // the dirty flag as it was; the scalar properties below follow the same pattern.
                set
                {
                    if (value != mNotChangeable)
                    {
                        mNotChangeable = value;
                        IsNotChangeableDirty = true;
                    }
                }
            }

            public bool? CompleteAccess
            {
                get { return mCompleteAccess; }
                set
                {
                    if (value != mCompleteAccess)
                    {
                        mCompleteAccess = value;
                        IsCompleteAccessDirty = true;
                    }
                }
            }

            public IEnumerable<Transition> Transitions
            {
                get { return mTransitions; }
                // Only references are compared here, so any other sequence instance marks the list
                // dirty even with equal content, and the sequence is copied into a new list.
                set
                {
                    if (value != mTransitions)
                    {
                        mTransitions = new List<Transition>(value);
                        IsTransitionsDirty = true;
                    }
                }
            }

            public string Comment
            {
                get { return mComment; }
                set
                {
                    if (value != mComment)
                    {
                        mComment = value;
                        IsCommentDirty = true;
                    }
                }
            }

            public int? Timeout
            {
                get { return mTimeout; }
                set
                {
                    if (value != mTimeout)
                    {
                        mTimeout = value;
                        IsTimeoutDirty = true;
                    }
                }
            }

            public int? Ccs
            {
                get { return mCcs; }
                set
                {
                    if (value != mCcs)
                    {
                        mCcs = value;
                        IsCcsDirty = true;
                    }
                }
            }

            public uint? Index
            {
                get { return mIndex; }
                set
                {
                    if (value != mIndex)
                    {
                        mIndex = value;
                        IsIndexDirty = true;
                    }
                }
            }

            public uint? SubIndex
            {
                get { return mSubIndex; }
                set
                {
                    if (value != mSubIndex)
                    {
                        mSubIndex = value;
                        IsSubIndexDirty = true;
                    }
                }
            }

            public byte[] Data
            {
                get { return mData; }
                set
                {
                    if (value != mData)
                    {
                        // Reassigning equal bytes does not mark the data dirty.
                        if (mData == null || value == null || !value.SequenceEqual(mData))
                        {
                            mData = value;
                            IsDataDirty = true;
                        }
                    }
                }
            }

            private bool IsNotChangeableDirty { get; set; }

            private bool IsCompleteAccessDirty { get; set; }

            private bool IsTransitionsDirty { get; set; }

            private bool IsCommentDirty { get; set; }

            private bool IsTimeoutDirty { get; set; }

            private bool IsCcsDirty { get; set; }

            private bool IsIndexDirty { get; set; }

            private bool IsSubIndexDirty { get; set; }

            private bool IsDataDirty { get; set; }
            #endregion

            #region CONSTRUCTOR
            public InitCmd()
            {
                Initialize();
            }
            #endregion

            /// <summary>
            /// Resets to an empty command without dirty flags; the transition list starts empty
            /// rather than null.
            /// </summary>
            private void Initialize()
            {
                LoadedNode = null;

                mNotChangeable = null;
                mCompleteAccess = null;

                mTransitions = new List<Transition>();

                mComment = null;

                mTimeout = null;
                mCcs = null;

                mIndex = null;
                mSubIndex = null;

                mData = null;

                ResetDirtyFlags();
            }

            private void ResetDirtyFlags()
            {
                IsNotChangeableDirty = false;
                IsCompleteAccessDirty = false;
                IsTransitionsDirty = false;
                IsCommentDirty = false;
                IsTimeoutDirty = false;
                IsCcsDirty = false;
                IsIndexDirty = false;
                IsSubIndexDirty = false;
                IsDataDirty = false;
            }

            /// <summary>
            /// A transition already present is ignored, so adding PS twice keeps one entry and does
            /// not mark the list dirty again.
            /// </summary>
            public void AddTransition(
                Transition transition)
            {
                if (mTransitions == null)
                {
                    mTransitions = new List<Transition>();
                    IsTransitionsDirty = true;
                }
                if (!mTransitions.Contains(transition))
                {
                    mTransitions.Add(transition);
                    IsTransitionsDirty = true;
                }
            }

            public void RemoveTransition(
                Transition transition)
            {
                if (mTransitions == null)
                {
                    mTransitions = new List<Transition>();
                    IsTransitionsDirty = true;
                }
                if (mTransitions.Contains(transition))
                {
                    mTransitions.Remove(transition);
                    IsTransitionsDirty = true;
                }
            }

            /// <summary>
            /// Requires Index, SubIndex, Data and at least one Transition. The node is copied into
            /// a private document, so later edits of the source do not affect it.
            /// </summary>
            public bool LoadFrom(XmlNode xmlNode)
            {
                try
                {
                    // Initialize runs first, so values from an earlier load do not survive, and
                    // the freshly loaded command starts with no dirty flags.
                    Initialize();

                    bool result = true;
                    XmlAttribute attribute;
                    // An unparsable attribute or element marks the load as failed, but parsing
                    // goes on, so every field that can be read is still filled.
                    attribute = xmlNode.Attributes.GetNamedItem(XML_NOTCHANGEABLE) as XmlAttribute;
                    if (attribute != null)
                    {
                        bool value;
                        if (StringParsing.TryParseBool(attribute.Value, out value))
                        {
                            mNotChangeable = value;
                        }
                        else
                        {
                            result = false;
                        }
                    }

                    attribute = xmlNode.Attributes.GetNamedItem(XML_COMPLETEACCESS) as XmlAttribute;
                    if (attribute != null)
                    {
                        bool value;
                        if (StringParsing.TryParseBool(attribute.Value, out value))
                        {
                            mCompleteAccess = value;
                        }
                        else
                        {
                            result = false;
                        }
                    }

                    foreach (XmlNode transitionNode in xmlNode.SelectNodes(XML_TRANSITION))
                    {
                        Transition transition;
                        // Transition text must parse as an enum member; one bad Transition element
                        // fails the load while the others are kept.
                        if (Enum.TryParse<Transition>(transitionNode.InnerText, out transition))
                        {
                            mTransitions.Add(transition);
                        }
                        else
                        {
                            result = false;
                        }
                    }

                    XmlNode commentNode = xmlNode.SelectSingleNode(XML_COMMENT);
                    if (commentNode != null)
                    {
                        // InnerText yields plain text, so a CDATA section in the source becomes
                        // the bare comment text.
                        mComment = commentNode.InnerText;
                    }
                    else
                    {
                        mComment = null;
                    }

                    XmlNode timeoutNode = xmlNode.SelectSingleNode(XML_TIMEOUT);
                    if (timeoutNode != null)
                    {
                        int value;
                        if (StringParsing.TryParseHexDecValue(timeoutNode.InnerText, out value))
                        {
                            mTimeout = value;
                        }
                        else
                        {
                            result = false;
                        }
                    }

                    XmlNode ccsNode = xmlNode.SelectSingleNode(XML_CCS);
                    if (ccsNode != null)
                    {
                        int value;
                        if (StringParsing.TryParseHexDecValue(ccsNode.InnerText, out value))
                        {
                            mCcs = value;
                        }
                        else
                        {
                            result = false;
                        }
                    }

                    XmlNode indexNode = xmlNode.SelectSingleNode(XML_INDEX);
                    if (indexNode != null)
                    {
                        uint value;
                        if (StringParsing.TryParseHexDecValue(indexNode.InnerText, out value))
                        {
                            mIndex = value;
                        }
                        else
                        {
                            result = false;
                        }
                    }

                    XmlNode subindexNode = xmlNode.SelectSingleNode(XML_SUBINDEX);
                    if (subindexNode != null)
                    {
                        uint value;
                        if (StringParsing.TryParseHexDecValue(subindexNode.InnerText, out value))
                        {
                            mSubIndex = value;
                        }
                        else
                        {
                            result = false;
                        }
                    }

                    XmlNode dataNode = xmlNode.SelectSingleNode(XML_DATA);
                    if (dataNode != null)
                    {
                        byte[] value;
                        if (StringParsing.TryParseHexBinary(dataNode.InnerText, out value))
                        {
                            mData = value;
                        }
                        else
                        {
                            result = false;
                        }
                    }

                    if (mIndex == null || mSubIndex == null || mData == null || mTransitions.Count == 0)
                    {
                        result = false;
                    }

                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(xmlNode.OuterXml);
                    LoadedNode = doc.DocumentElement;

                    return result;
                }
                catch
                {
                    return false;
                }
            }

            /// <summary>
            /// An unchanged loaded command is copied verbatim. A new command with no fields set
            /// writes nothing and returns false. After writing, the written XML becomes the new
            /// baseline and the flags are cleared.
            /// </summary>
            public bool WriteTo(XmlNode parent)
            {
                if (parent == null)
                {
                    return false;
                }

                XmlDocument doc = parent.OwnerDocument;
                XmlElement newInitCmd = null;
                if (LoadedNode != null)
                {
                    bool deep = true;
                    // A node from another document must be imported, while a node of the target
                    // document is cloned; either way the stored LoadedNode itself is never
                    // appended.
                    if (LoadedNode.OwnerDocument != doc)
                    {
                        # region import node from other owner document to the new parent document
                        newInitCmd = doc.ImportNode(LoadedNode, deep) as XmlElement;
                        #endregion
                    }
                    else
                    {
                        # region clone node from same document
                        newInitCmd = LoadedNode.CloneNode(deep) as XmlElement;
                        #endregion
                    }

                    // An unchanged loaded command is appended as copied, so any extra markup it
                    // carried, including elements this class does not model, is kept.
                    if (!IsDirty)
                    {
                        parent.AppendChild(newInitCmd);
                        return true;
                    }
                }
                else
                {
                    newInitCmd = doc.CreateElement("InitCmd");

                    if (!IsDirty)
                    {
                        return false;
                    }
                }

                // Only dirty fields are touched, so other attributes and elements of a loaded
                // command stay as they were.
                if(IsNotChangeableDirty)
                {
                    UpdateAttribute(newInitCmd, XML_NOTCHANGEABLE, NotChangeable != null ? XmlConvert.ToString(NotChangeable.Value) : null);
                }
                if(IsCompleteAccessDirty)
                {
                    UpdateAttribute(newInitCmd, XML_COMPLETEACCESS, CompleteAccess != null ? XmlConvert.ToString(CompleteAccess.Value) : null);
                }
                // For a new command the Transition elements are appended first, followed by
                // Comment, Timeout, Ccs, Index, SubIndex and Data in that order, since each is
                // missing and UpdateElement appends at the end.
                if(IsTransitionsDirty)
                {
                    List<string> textsToApply = new List<string>();

                    if (Transitions != null)
                    {
                        textsToApply.AddRange(Transitions.Select(t => t.ToString()));
                    }
                    UpdateElements(newInitCmd, XML_TRANSITION, textsToApply);
                }
                if(IsCommentDirty)
                {
                    UpdateElement(newInitCmd, XML_COMMENT, Comment);
                }
                if(IsTimeoutDirty)
                {
                    UpdateElement(newInitCmd, XML_TIMEOUT, Timeout != null ? XmlConvert.ToString(Timeout.Value) : null);
                }
                if(IsCcsDirty)
                {
                    UpdateElement(newInitCmd, XML_CCS, Ccs != null ? XmlConvert.ToString(Ccs.Value) : null);
                }
                if(IsIndexDirty)
                {
                    // XmlConvert writes integers in decimal. Example: index 0x8020 is written as
                    // 32800.
                    UpdateElement(newInitCmd, XML_INDEX, Index != null ? XmlConvert.ToString(Index.Value) : null);
                }
                if(IsSubIndexDirty)
                {
                    UpdateElement(newInitCmd, XML_SUBINDEX, SubIndex != null ? XmlConvert.ToString(SubIndex.Value) : null);
                }
                if(IsDataDirty)
                {
                    // Data is written through ByteArrayHelper.ToHexBinaryString, and null data
                    // removes the element.
                    UpdateElement(newInitCmd, XML_DATA, Data != null ? ByteArrayHelper.ToHexBinaryString(Data) : null);
                }

                parent.AppendChild(newInitCmd);

                // The appended element is copied into a private document and becomes LoadedNode,
                // so a later WriteTo with no further changes copies exactly what was just written.
                XmlDocument copiedDoc = new XmlDocument();
                copiedDoc.LoadXml(newInitCmd.OuterXml);
                LoadedNode = copiedDoc.DocumentElement;
                ResetDirtyFlags();

                return true;
            }

            /// <summary>
            /// A null value removes the attribute instead of writing an empty one, so clearing a
            /// field drops it from the XML.
            /// </summary>
            private void UpdateAttribute(
                XmlElement element,
                string attributeName,
                string value)
            {
                if (value != null)
                {
                    element.SetAttribute(attributeName, value);
                }
                else
                {
                    if (element.HasAttribute(attributeName))
                    {
                        element.RemoveAttribute(attributeName);
                    }
                }
            }
            /// <summary>
            /// Existing elements are reused in order, extra ones are removed, and missing ones are
            /// added after the last reused one. Null values are ignored, so an all-null list
            /// removes every element.
            /// </summary>
            private void UpdateElements(
                XmlNode parentNode,
                string elementName,
                IEnumerable<string> values)
            {
                XmlNodeList oldNodes = parentNode.SelectNodes(elementName);

                var nonNullValues = values.Where(v => v != null);
                if (nonNullValues.Count() == 0)
                {
                    #region remove all nodes if values are null
                    foreach (XmlNode node in oldNodes)
                    {
                        parentNode.RemoveChild(node);
                    }
                    #endregion
                }
                else
                {
                    XmlNode lastNodeVisited = null;
                    int nodePos = 0;

                    #region preserve common nodes/values
                    // Example: with two old Transition elements and two values, both elements are
                    // rewritten in place and nothing is added or removed.
                    while (nodePos < oldNodes.Count && nodePos < nonNullValues.Count())
                    {
                        oldNodes[nodePos].InnerText = nonNullValues.ElementAt(nodePos);
                        lastNodeVisited = oldNodes[nodePos];
                        nodePos++;
                    }
                    #endregion

                    #region remove remaining old nodes
                    // more old nodes than new values?
                    while (nodePos < oldNodes.Count)
                    {
                        parentNode.RemoveChild(oldNodes[nodePos]);
                        nodePos++;
                    }
                    #endregion

                    #region append remaining values
                    // more new values than existing nodes?
                    while (nodePos < nonNullValues.Count())
                    {
                        XmlElement newNode = parentNode.OwnerDocument.CreateElement(elementName);
                        newNode.InnerText = nonNullValues.ElementAt(nodePos);

                        if (lastNodeVisited != null)
                        {
                            parentNode.InsertAfter(newNode, lastNodeVisited);
                        }
                        else
                        {
                            parentNode.AppendChild(newNode);
                        }

                        nodePos++;
                    }
                    #endregion
                }
            }
            /// <summary>
            /// Only the first element with the name is updated. When none exists a new one is
            /// appended as the last child, and a null value removes the first match.
            /// </summary>
            private void UpdateElement(
                XmlNode parentNode,
                string elementName,
                string value)
            {
                XmlElement element = parentNode.SelectSingleNode(elementName) as XmlElement;

                if (value != null)
                {
                    if (element == null)
                    {
                        element = parentNode.OwnerDocument.CreateElement(elementName);

                        parentNode.AppendChild(element);
                    }

                    // InnerXml parses the value as markup, so text with '<' or '&' must already be
                    // valid XML.
                    element.InnerXml = value;
                }
                else
                {
                    if (element != null)
                    {
                        parentNode.RemoveChild(element);
                    }
                }
            }
        }
    }
}
