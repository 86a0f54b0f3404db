/*
 * Handles an EL6910 safety-PLC process image that has two kinds of areas: FSoE connection areas
 * and PROFIsafe areas. For these it resolves, names, link-maps and unlinks the system manager tree
 * items of alias devices, and writes the XML data areas that describe them. PROFIsafe aliases are
 * looked up under the "ProfisafeInputs"/"ProfisafeOutputs" children of TargetSystemObjectNode,
 * with the alias's TxPDO on the input side and its RxPDO on the output side. Other alias types go
 * to the base class or to "ConnectionInputs"/"ConnectionOutputs". Tree lookups are wrapped in
 * try/catch, so a missing node yields false or null; only the XML writer rethrows. A nested
 * updater records the variables under each connection node by position and later restores them,
 * using the outer class's parent-node lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

using TCatSysManagerLib;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Overrides only the PROFIsafe-specific parts of the base process image; every non-PROFIsafe
    /// alias type either falls through to the base implementation or uses the "Connection…" nodes.
    /// </summary>
    internal class ProcessImageHSafetyPlcEL6910 : ProcessImageHSafetyPLC
    {
        /// <summary>
        /// Typed copy of the configuration also given to the base constructor, kept so
        /// WriteSafetyAliasDeviceAreas can read SupportedConnectionTypesAndModes, which decides
        /// whether the PROFIsafe data areas are written at all.
        /// </summary>
        private TargetSystemConfigEL6910 mTscEL6910;


        /// <summary>
        /// Returns a new EL6910 updater on every read, so state recorded by one instance's
        /// AnalyzeCurrentProcessImage is only available to UpdateLinks on that same instance.
        /// </summary>
        protected override ConnectionLinksProcessImageUpdater GetConnectionLinksProcessImageUpdater
        {
            get
            {
                return new ConnectionLinksProcessImageEL6910Updater(this);
            }
        }

        /// <summary>
        /// 6657 is 0x1A01 in hex, the same value written as the AreaNo of the ProfisafeInputs data
        /// area in WriteSafetyAliasDeviceAreas.
        /// </summary>
        protected override int ProfiSafeTxPdoAreaNo
        {
            get
            {
                return 6657;
            }
        }

        /// <summary>
        /// 5633 is 0x1601 in hex, the same value written as the AreaNo of the ProfisafeOutputs data
        /// area in WriteSafetyAliasDeviceAreas.
        /// </summary>
        protected override int ProfiSafeRxPdoAreaNo
        {
            get
            {
                return 5633;
            }
        }


        /// <summary>
        /// Passes the configuration to the base and also keeps it typed here;
        /// TargetSystemObjectNode, read by every lookup below, may still be null after
        /// construction, which is why each method checks it.
        /// </summary>
        public ProcessImageHSafetyPlcEL6910(TargetSystemConfigEL6910 tscEL6910, SafetyProjectNode spn)
            : base(tscEL6910, spn)
        {
            this.mTscEL6910 = tscEL6910;
        }


        #region Change System Manager Behavior

        #region Creators - Device Mapping

        /// <summary>
        /// Yields the tree path of the alias's process-image entry for one direction; path stays
        /// empty whenever false is returned, including for local aliases and unknown types.
        /// </summary>
        public override bool GetPath(AliasDevice alias, IoDirection direction, out string path)
        {
            path = string.Empty;

            if (null == TargetSystemObjectNode) { return false; }
            // Local aliases have no process-image entry on the target, so no path exists for them.
            if (LinkingModeEnum.Local == alias.LinkingMode) { return false; }

            switch (alias.Type.Type)
            {
                // These three types share the base behaviour; only PROFIsafe is resolved
                // differently here.
                case AliasDeviceTypeEnum.Esi:
                case AliasDeviceTypeEnum.LegacyKL:
                case AliasDeviceTypeEnum.CustomFSoE:
                    {
                        return base.GetPath(alias, direction, out path);
                    }

                case AliasDeviceTypeEnum.PROFIsafe:
                    {
                        // Input means the alias's TxPDO under "ProfisafeInputs" and output its
                        // RxPDO under "ProfisafeOutputs"; any other direction value gives false.
                        switch (direction)
                        {
                            case IoDirection.In:
                                {
                                    try
                                    {
                                        // A missing "ProfisafeInputs" node or alias entry throws
                                        // from the lookup chain, and the catch below turns that
                                        // into false.
                                        ITcSmTreeItem prxpdo = TargetSystemObjectNode.LookupChild("ProfisafeInputs").LookupChild(ProcessImageAliasDeviceName(alias) + " TxPDO");
                                        path = prxpdo.PathName;
                                        return true;
                                    }
                                    catch
                                    {
                                        return false;
                                    }
                                }

                            case IoDirection.Out:
                                {
                                    try
                                    {
                                        // Same lookup on the output side: an alias named "A" is
                                        // expected as "A RxPDO" under "ProfisafeOutputs".
                                        ITcSmTreeItem prxpdo = TargetSystemObjectNode.LookupChild("ProfisafeOutputs").LookupChild(ProcessImageAliasDeviceName(alias) + " RxPDO");
                                        path = prxpdo.PathName;
                                        return true;
                                    }
                                    catch
                                    {
                                        return false;
                                    }
                                }

                            default:
                                {
                                    return false;
                                }
                        }
                    }

                default:
                    {
                        return false;
                    }
            }
        }

        #endregion

        #region Observers - Device Mapping

        /// <summary>
        /// Reports the process-image name of an alias; for PROFIsafe connections the name is given
        /// only when both its RxPDO and TxPDO entries exist, otherwise the base decides.
        /// </summary>
        public override bool GetName(AliasDevice ad, out string name)
        {
            name = string.Empty;
            if (null == TargetSystemObjectNode) { return false; }

            try
            {
                // Only SafetyAliasDevice instances carry ConnectionType; any other alias, or a
                // non-PROFIsafe connection, is delegated to the base.
                if ((ad is SafetyAliasDevice)
                    && (((SafetyAliasDevice)ad).ConnectionType == ConnectionTypeEnum.PROFIsafe))
                {
                    string processImageAliasName = ProcessImageAliasDeviceName(ad);

                    // Now check whether we really have a Connection to the Alias
                    ITcSmTreeItem ti1 = TargetSystemObjectNode.LookupChild("ProfisafeOutputs").LookupChild(processImageAliasName + " RxPDO");
                    ITcSmTreeItem ti2 = TargetSystemObjectNode.LookupChild("ProfisafeInputs").LookupChild(processImageAliasName + " TxPDO");

                    // Both lookups must have succeeded and returned the expected names; for alias
                    // "A" that means "A RxPDO" and "A TxPDO", otherwise false is returned with
                    // name left empty.
                    if ((ti1.Name == processImageAliasName + " RxPDO") && (ti2.Name == processImageAliasName + " TxPDO"))
                    {
                        name = processImageAliasName;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return base.GetName(ad, out name);
                }
                return true;
            }
            catch
            {
                // Covers a missing node from either lookup as well as any exception from the base
                // call, so callers only ever see false.
                return false;
            }
        }

        #endregion


        #region Creators - Link Mapping

        /// <summary>
        /// Collects the link targets of an alias's PDO entry: each linked variable's path and the
        /// matching tree item, in link order, so both lists line up by position.
        /// </summary>
        public override bool CreateMapping(AliasDevice alias, IoDirection direction, out List<string> linkTargets, out List<ITcSmTreeItem> treeItems)
        {
            linkTargets = new List<string>();
            treeItems = new List<ITcSmTreeItem>();
            if (null == TargetSystemObjectNode) { return false; }
            // Both output lists are already created before these early returns, so callers get
            // empty lists rather than null on every false result.
            if (LinkingModeEnum.Local == alias.LinkingMode) { return false; }

            switch (alias.Type.Type)
            {
                case AliasDeviceTypeEnum.Esi:
                case AliasDeviceTypeEnum.LegacyKL:
                case AliasDeviceTypeEnum.CustomFSoE:
                    {
                        return base.CreateMapping(alias, direction, out linkTargets, out treeItems);
                    }

                case AliasDeviceTypeEnum.PROFIsafe:
                    {
                        switch (direction)
                        {
                            case IoDirection.In:
                                {
                                    try
                                    {
                                        // The cast assumes the PDO entry is a variable; a failed
                                        // cast or lookup lands in the catch and returns false.
                                        ITcVariable2 pThis = (ITcVariable2)TargetSystemObjectNode.LookupChild("ProfisafeInputs").LookupChild(ProcessImageAliasDeviceName(alias) + " TxPDO");
                                        // Opens the link dialog with an empty argument before the
                                        // links are read, so LinkCount and the linked paths
                                        // reflect whatever the dialog leaves in place.
                                        pThis.OpenLinkToDialog("");
                                        for (int channel = 0; channel < pThis.LinkCount; channel++)
                                        {
                                            linkTargets.Add(pThis.GetPathOfLinkedVariable(channel));
                                            // Each linked path is resolved again through the
                                            // system manager hierarchy; if one resolution throws
                                            // midway, the lists keep the entries added so far but
                                            // false is returned.
                                            treeItems.Add(mSafetyProjectNode.GetSysManagerHierarchy().LookupTreeItem(pThis.GetPathOfLinkedVariable(channel)));
                                        }
                                        return true;
                                    }
                                    catch
                                    {
                                        return false;
                                    }
                                }

                            case IoDirection.Out:
                                {
                                    try
                                    {
                                        // Output-side counterpart of the input case, reading links
                                        // from the alias's RxPDO under "ProfisafeOutputs".
                                        ITcVariable2 pThis = (ITcVariable2)TargetSystemObjectNode.LookupChild("ProfisafeOutputs").LookupChild(ProcessImageAliasDeviceName(alias) + " RxPDO");
                                        pThis.OpenLinkToDialog("");
                                        for (int channel = 0; channel < pThis.LinkCount; channel++)
                                        {
                                            linkTargets.Add(pThis.GetPathOfLinkedVariable(channel));
                                            treeItems.Add(mSafetyProjectNode.GetSysManagerHierarchy().LookupTreeItem(pThis.GetPathOfLinkedVariable(channel)));
                                        }
                                        return true;
                                    }
                                    catch
                                    {
                                        return false;
                                    }
                                }

                            default:
                                {
                                    return false;
                                }
                        }
                    }

                default:
                    {
                        return false;
                    }
            }
        }

        #endregion

        /// <summary>
        /// Drops the links of an alias's process-image entries when the alias changed or was
        /// reloaded and its ObjectId differs between the old and new value.
        /// </summary>
        protected override void LinkRemovals(EventArgs e)
        {
            AliasDeviceDirectoryChangedEventArgs aDeva = e as AliasDeviceDirectoryChangedEventArgs;
            if (null != aDeva)
            {
                if ((aDeva.ChangedType == AliasDeviceDirectoryChangedType.AliasChanged)
                    || (aDeva.ChangedType == AliasDeviceDirectoryChangedType.AliasReloaded))
                {
                    // Both values must be safety aliases; an unchanged ObjectId leaves existing
                    // links untouched.
                    if ((aDeva.NewValue is SafetyAliasDevice)
                        && (aDeva.OldValue is SafetyAliasDevice)
                        && (((SafetyAliasDevice)aDeva.NewValue).ObjectId != ((SafetyAliasDevice)aDeva.OldValue).ObjectId))
                    {
                        // The node names are chosen by the new alias's connection type, and the
                        // entry names are built from the new value, not the old one.
                        Tuple<string, string>[] items = null;

                        // The node names used here are spelled
                        // "ProfisafeInputs"/"ProfisafeOutputs", as in the other lookups.
                        // A lookup that fails is swallowed
                        // by the catch below.
                        if (((SafetyAliasDevice)aDeva.NewValue).ConnectionType != ConnectionTypeEnum.PROFIsafe)
                        {
                            items = new Tuple<string, string>[] {
                    new Tuple<string, string>("ConnectionInputs", ProcessImageAliasDeviceName(aDeva.NewValue) + " TxPDO"),
                    new Tuple<string, string>("ConnectionOutputs", ProcessImageAliasDeviceName(aDeva.NewValue) + " RxPDO")
                };
                        }
                        else
                        {
                            items = new Tuple<string, string>[] {
                    new Tuple<string, string>("ProfisafeInputs", ProcessImageAliasDeviceName(aDeva.NewValue) + " TxPDO"),
                    new Tuple<string, string>("ProfisafeOutputs", ProcessImageAliasDeviceName(aDeva.NewValue) + " RxPDO")
                };
                        }
                        // Each entry is handled in its own try, so a failure on the inputs side
                        // still lets the outputs side be unlinked.
                        foreach (Tuple<string, string> item in items)
                        {
                            try
                            {
                                ITcSmTreeItem pNeighbour = TargetSystemObjectNode.LookupChild(item.Item1);
                                ITcSmTreeItem pRxTx = null;
                                if (pNeighbour != null)
                                {
                                    pRxTx = pNeighbour.LookupChild(item.Item2);
                                }
                                if (pRxTx != null)
                                {
                                    // Removes every link of the entry; the empty second argument
                                    // is passed unchanged to UnlinkVariables.
                                    mSafetyProjectNode.GetSysManagerHierarchy().UnlinkVariables(pRxTx.PathName, "");
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
        }


        #region Public Helper

        /// <summary>
        /// Finds the RxPDO and TxPDO tree items of an alias under the parent nodes chosen by
        /// GetParentConnection…; either out value stays null when it cannot be found.
        /// </summary>
        public override void GetSafetyAliasDeviceCounterParts(SafetyAliasDevice sad, out ITcSmTreeItem rxpdo, out ITcSmTreeItem txpdo)
        {
            // Both outputs are cleared first so every early return below leaves them null.
            rxpdo = txpdo = null;

            if (sad == null) return;
            if (TargetSystemObjectNode == null) return;

            string processImageAliasName = ProcessImageAliasDeviceName(sad);
            if (string.IsNullOrEmpty(processImageAliasName)) return;

            try
            {
                // For a local alias both parent lookups return null, so both outputs stay null
                // without any exception.
                ITcSmTreeItem connectionInputs = GetParentConnectionTxPdoITcSmTreeItem(sad);
                if (connectionInputs != null)
                {
                    txpdo = connectionInputs.LookupChild(processImageAliasName + " TxPDO");
                }
                // If the TxPDO lookup above throws, this step is skipped by the shared catch and
                // rxpdo stays null as well.
                ITcSmTreeItem connectionOutputs = GetParentConnectionRxPdoITcSmTreeItem(sad);
                if (connectionOutputs != null)
                {
                    rxpdo = connectionOutputs.LookupChild(processImageAliasName + " RxPDO");
                }
            }
            catch { }
            return;
        }

        /// <summary>
        /// Picks the input-side parent node: "ProfisafeInputs" for PROFIsafe connections,
        /// "ConnectionInputs" otherwise, or null for local aliases or when the lookup throws.
        /// </summary>
        protected override ITcSmTreeItem GetParentConnectionTxPdoITcSmTreeItem(SafetyAliasDevice sad)
        {
            ITcSmTreeItem pConnectionInputs = null;

            if (sad.LinkingMode == LinkingModeEnum.Local) return pConnectionInputs;

            try
            {
                if (sad.ConnectionType == ConnectionTypeEnum.PROFIsafe)
                {
                    pConnectionInputs = TargetSystemObjectNode.LookupChild("ProfisafeInputs");
                }
                else
                {
                    pConnectionInputs = TargetSystemObjectNode.LookupChild("ConnectionInputs");
                }
            }
            catch
            {
                // Createad - no processImage 
                return pConnectionInputs;
            }

            return pConnectionInputs;
        }

        /// <summary>
        /// Output-side counterpart: "ProfisafeOutputs" for PROFIsafe, "ConnectionOutputs"
        /// otherwise, null for local aliases or a failed lookup.
        /// </summary>
        protected override ITcSmTreeItem GetParentConnectionRxPdoITcSmTreeItem(SafetyAliasDevice sad)
        {
            ITcSmTreeItem pConnectionOutputs = null;

            if (sad.LinkingMode == LinkingModeEnum.Local) return pConnectionOutputs;

            try
            {
                if (sad.ConnectionType == ConnectionTypeEnum.PROFIsafe)
                {
                    pConnectionOutputs = TargetSystemObjectNode.LookupChild("ProfisafeOutputs");
                }
                else
                {
                    pConnectionOutputs = TargetSystemObjectNode.LookupChild("ConnectionOutputs");
                }
            }
            catch
            {
                // Createad - no processImage 
                return pConnectionOutputs;
            }

            return pConnectionOutputs;
        }

        #endregion

        #endregion

        /// <summary>
        /// Writes up to four DataArea elements: ConnectionInputs and ConnectionOutputs when any
        /// FsoeAliasDevice exists, then ProfisafeInputs and ProfisafeOutputs when PROFIsafe is
        /// supported and any ProfiSafeAliasDevice exists. New type declarations are appended to
        /// dataTypes.
        /// </summary>
        protected override void WriteSafetyAliasDeviceAreas(XmlDocument xmlDoc, XmlElement dataTypes, SortedSet<string> dataTypeSet, XmlWriter xw)
        {
            // The query is deferred, so it is re-evaluated against mSafetyAliasDevices by Any()
            // and by each loop below; all passes see the devices in the same order.
            IEnumerable<SafetyAliasDevice> fsoeDevices = from sa in mSafetyAliasDevices
                                                         where
                                                             sa is FsoeAliasDevice
                                                         select sa;

            if (fsoeDevices.Any())
            {
                // Computes each device's process-image name once and reuses it for both the TxPDO
                // and RxPDO symbols.
                Dictionary<SafetyAliasDevice, string> alias2Pi = new Dictionary<SafetyAliasDevice, string>();
                foreach (SafetyAliasDevice sa in fsoeDevices) { alias2Pi.Add(sa, ProcessImageAliasDeviceName(sa)); }

                //******************************* <DataArea>
                xw.WriteStartElement("DataArea");
                //**************** <AreaNo AreaType="InputSrc">
                xw.WriteStartElement("AreaNo");
                xw.WriteAttributeString("AreaType", "InputSrc");
                // The area number is written as literal text; the PROFIsafe areas below use
                // different literals.
                xw.WriteString("#x1A00");
                //**************** </AreaNo>
                xw.WriteEndElement();
                //**************** <Name>ConnectionInputs</Name>
                xw.WriteElementString("Name", "ConnectionInputs");
                foreach (SafetyAliasDevice sa in fsoeDevices)
                {
                    //**************** <Symbol>
                    xw.WriteStartElement("Symbol");
                    //******************** <Name>XYZ TxPDO</Name>
                    string named = alias2Pi[sa] + " TxPDO";
                    xw.WriteElementString("Name", named);
                    //******************** <BaseType>PICO_BOOL</BaseType>
                    try
                    {
                        // Each symbol gets a BaseType only when the data type can give an XML
                        // name; otherwise the Symbol element is written with just its Name.
                        DataTypeConversionTarget conversion = DataTypeConversionTarget.UpdateTcVarInput;
                        var type = sa.DataType;
                        bool dataTypeXmlNameIsDefinedByCallee = type.CanGetXmlName(conversion);
                        if (dataTypeXmlNameIsDefinedByCallee)
                        {
                            var guid = System.Guid.Empty;
                            // With a declaration available, the fragment is appended to dataTypes
                            // only the first time its name is met. dataTypeSet is the shared
                            // record of names already written, so two devices of the same type add
                            // one declaration.
                            var xmlName = ((DataType)type).GetXmlName(conversion, mTcTypeDictionary);
                            bool dataTypeXmlDeclIsDefinedByCallee = type.CanGetXmlDecl(conversion);
                            if (dataTypeXmlDeclIsDefinedByCallee)
                            {
                                XmlDocumentFragment n_frag = xmlDoc.CreateDocumentFragment();

                                n_frag.InnerXml = ((DataType)type).GetXmlDecl(conversion, mTcTypeDictionary);

                                // append any new data types to the main ESM DataTypes
                                if (!dataTypeSet.Contains(xmlName))
                                {
                                    dataTypeSet.Add(xmlName);
                                    dataTypes.AppendChild(n_frag);
                                }
                                xw.WriteElementString("BaseType", xmlName);
                            }
                            else
                            {
                                // Without a declaration, the type is referenced by name plus a
                                // GUID attribute taken from mTcTypeDictionary, starting from
                                // Guid.Empty.
                                mTcTypeDictionary.GetTypeGuid(xmlName, ref guid);

                                xw.WriteStartElement("BaseType");
                                xw.WriteAttributeString("GUID", guid.ToString());
                                xw.WriteString(xmlName);
                                xw.WriteEndElement();
                            }
                        }
                    }
                    catch
                    {
                        // Any failure while resolving the type is replaced by an ArgumentException
                        // naming the area and the device's SdsId; the original exception is not
                        // attached.
                        throw new ArgumentException("ProcessImageHSafetyPlcEL6910 - DataArea - ConnectionInputs - Alias Device - " + sa.SdsId.ToString() + ".");
                    }
                    //**************** </Symbol>
                    xw.WriteEndElement();
                }
                //******************************* </DataArea>
                xw.WriteEndElement();

                //******************************* <DataArea>
                xw.WriteStartElement("DataArea");
                //**************** <AreaNo AreaType="OutputDst">
                xw.WriteStartElement("AreaNo");
                xw.WriteAttributeString("AreaType", "OutputDst");
                xw.WriteString("#x1600");
                //**************** </AreaNo>
                xw.WriteEndElement();
                //**************** <Name>ConnectionOutputs</Name>
                xw.WriteElementString("Name", "ConnectionOutputs");
                foreach (SafetyAliasDevice sa in fsoeDevices)
                {
                    //**************** <Symbol>
                    xw.WriteStartElement("Symbol");
                    //******************** <Name>XYZ RxPDO</Name>
                    string named = alias2Pi[sa] + " RxPDO";
                    xw.WriteElementString("Name", named);
                    //******************** <BaseType>PICO_BOOL</BaseType>
                    try
                    {
                        // Output symbols use the output conversion target, so the same alias data
                        // type can resolve to a different XML name than on the input side.
                        DataTypeConversionTarget conversion = DataTypeConversionTarget.UpdateTcVarOutput;
                        var type = sa.DataType;
                        bool dataTypeXmlNameIsDefinedByCallee = type.CanGetXmlName(conversion);
                        if (dataTypeXmlNameIsDefinedByCallee)
                        {
                            var guid = System.Guid.Empty;
                            var xmlName = ((DataType)type).GetXmlName(conversion, mTcTypeDictionary);
                            bool dataTypeXmlDeclIsDefinedByCallee = type.CanGetXmlDecl(conversion);
                            if (dataTypeXmlDeclIsDefinedByCallee)
                            {
                                XmlDocumentFragment n_frag = xmlDoc.CreateDocumentFragment();

                                n_frag.InnerXml = ((DataType)type).GetXmlDecl(conversion, mTcTypeDictionary);

                                // append any new data types to the main ESM DataTypes
                                if (!dataTypeSet.Contains(xmlName))
                                {
                                    dataTypeSet.Add(xmlName);
                                    dataTypes.AppendChild(n_frag);
                                }
                                xw.WriteElementString("BaseType", xmlName);

                            }
                            else
                            {
                                mTcTypeDictionary.GetTypeGuid(xmlName, ref guid);

                                xw.WriteStartElement("BaseType");
                                xw.WriteAttributeString("GUID", guid.ToString());
                                xw.WriteString(xmlName);
                                xw.WriteEndElement();
                            }
                        }
                    }
                    catch
                    {
                        throw new ArgumentException("ProcessImageHSafetyPlcEL6910- DataArea - ConnectionOutputs - Alias Device - " + sa.SdsId.ToString() + ".");
                    }
                    //**************** </Symbol>
                    xw.WriteEndElement();
                }
                //******************************* </DataArea>
                xw.WriteEndElement();
            }
            // The PROFIsafe areas are written only if the target configuration supports PROFIsafe
            // as master or slave, even when PROFIsafe aliases exist.
            if (mTscEL6910.SupportedConnectionTypesAndModes.Contains(ConnectionTypeAndModeEnum.PROFIsafe_master)
                || mTscEL6910.SupportedConnectionTypesAndModes.Contains(ConnectionTypeAndModeEnum.PROFIsafe_slave))
            {


                // Deferred like the FSoE query; it is also re-enumerated by the Sum in the
                // ByteSize step.
                IEnumerable<SafetyAliasDevice> profisafeDevices = from sa in mSafetyAliasDevices
                                                                  where
                                                                      sa is ProfiSafeAliasDevice
                                                                  select sa;

                if (profisafeDevices.Any())
                {
                    Dictionary<SafetyAliasDevice, string> alias2Pi = new Dictionary<SafetyAliasDevice, string>();
                    foreach (SafetyAliasDevice sa in profisafeDevices) { alias2Pi.Add(sa, ProcessImageAliasDeviceName(sa)); }

                    //******************************* <DataArea>
                    xw.WriteStartElement("DataArea");
                    //**************** <AreaNo AreaType="InputSrc">
                    xw.WriteStartElement("AreaNo");
                    xw.WriteAttributeString("AreaType", "InputSrc");
                    // Unlike the FSoE areas, the PROFIsafe input area also carries a Properties
                    // block after its symbols.
                    xw.WriteString("#x1A01");
                    //**************** </AreaNo>
                    xw.WriteEndElement();
                    //**************** <Name>ProfisafeInputs</Name>
                    xw.WriteElementString("Name", "ProfisafeInputs");
                    foreach (SafetyAliasDevice sa in profisafeDevices)
                    {
                        //**************** <Symbol>
                        xw.WriteStartElement("Symbol");
                        //******************** <Name>XYZ TxPDO</Name>
                        string named = alias2Pi[sa] + " TxPDO";
                        xw.WriteElementString("Name", named);
                        //******************** <BaseType>PICO_BOOL</BaseType>
                        try
                        {
                            DataTypeConversionTarget conversion = DataTypeConversionTarget.UpdateTcVarInput;
                            var type = sa.DataType;
                            bool dataTypeXmlNameIsDefinedByCallee = type.CanGetXmlName(conversion);
                            if (dataTypeXmlNameIsDefinedByCallee)
                            {
                                var guid = System.Guid.Empty;
                                var xmlName = ((DataType)type).GetXmlName(conversion, mTcTypeDictionary);
                                bool dataTypeXmlDeclIsDefinedByCallee = type.CanGetXmlDecl(conversion);
                                if (dataTypeXmlDeclIsDefinedByCallee)
                                {
                                    XmlDocumentFragment n_frag = xmlDoc.CreateDocumentFragment();

                                    n_frag.InnerXml = ((DataType)type).GetXmlDecl(conversion, mTcTypeDictionary);

                                    // append any new data types to the main ESM DataTypes
                                    if (!dataTypeSet.Contains(xmlName))
                                    {
                                        dataTypeSet.Add(xmlName);
                                        dataTypes.AppendChild(n_frag);
                                    }
                                    xw.WriteElementString("BaseType", xmlName);
                                }
                                else
                                {
                                    mTcTypeDictionary.GetTypeGuid(xmlName, ref guid);

                                    xw.WriteStartElement("BaseType");
                                    xw.WriteAttributeString("GUID", guid.ToString());
                                    xw.WriteString(xmlName);
                                    xw.WriteEndElement();
                                }
                            }
                        }
                        catch
                        {
                            throw new ArgumentException("ProcessImageHSafetyPlcLE6910 - DataArea - ProfisafeInputs - Alias Device - " + sa.SdsId.ToString() + ".");
                        }
                        //**************** </Symbol>
                        xw.WriteEndElement();
                    }

                    //**************** <Properties>
                    xw.WriteStartElement("Properties");
                    //**********************<Property>
                    xw.WriteStartElement("Property");
                    // The sync manager value here differs from the one written for
                    // ProfisafeOutputs; both are fixed literals.
                    xw.WriteElementString("Name", "TcECatSyncManager");
                    xw.WriteElementString("Value", "5");
                    xw.WriteEndElement();
                    //**********************</Property>

                    //**********************<Property>
                    xw.WriteStartElement("Property");
                    xw.WriteElementString("Name", "TcECatSyncUnit");
                    xw.WriteElementString("Value", "1");
                    xw.WriteEndElement();
                    //**********************</Property>
                    //**************** </Properties>
                    xw.WriteEndElement();


                    //******************************* </DataArea>
                    xw.WriteEndElement();

                    //******************************* <DataArea>
                    xw.WriteStartElement("DataArea");
                    //**************** <AreaNo AreaType="OutputDst">
                    xw.WriteStartElement("AreaNo");
                    xw.WriteAttributeString("AreaType", "OutputDst");
                    // Only this area gets an explicit ByteSize and per-symbol BitOffs; the other
                    // three areas write neither.
                    xw.WriteString("#x1601");
                    //**************** </AreaNo>
                    xw.WriteEndElement();
                    //**************** <Name>ProfisafeOutputs</Name>
                    xw.WriteElementString("Name", "ProfisafeOutputs");
                    {
                        // Total size in bits of all PROFIsafe aliases under the output conversion,
                        // summed before any symbol is written.
                        uint byteSize = (uint)profisafeDevices.Sum(a => a.DataType.GetBitSize(DataTypeConversionTarget.UpdateTcVarOutput));
                        // Rounds up to whole bytes and adds one more; for sizes of 8, 8 and 1 bits
                        // the sum is 17, (17 + 7) / 8 = 3, plus 1 gives a ByteSize of 4.
                        byteSize = (byteSize + 7) / 8 + 1;
                        //**************** <ByteSize>
                        xw.WriteElementString("ByteSize", byteSize.ToString());
                        {
                            // Running bit offset: each symbol gets the offset reached before it,
                            // so sizes of 8, 8 and 1 give offsets 0, 8 and 16.
                            uint bitOffs = 0;
                            foreach (SafetyAliasDevice sa in profisafeDevices)
                            {
                                //**************** <Symbol>
                                xw.WriteStartElement("Symbol");
                                //******************** <Name>XYZ RxPDO</Name>
                                string named = alias2Pi[sa] + " RxPDO";
                                xw.WriteElementString("Name", named);
                                //******************** <BaseType>PICO_BOOL</BaseType>
                                try
                                {
                                    DataTypeConversionTarget conversion = DataTypeConversionTarget.UpdateTcVarOutput;
                                    var type = sa.DataType;
                                    bool dataTypeXmlNameIsDefinedByCallee = type.CanGetXmlName(conversion);
                                    if (dataTypeXmlNameIsDefinedByCallee)
                                    {
                                        var guid = System.Guid.Empty;
                                        var xmlName = ((DataType)type).GetXmlName(conversion, mTcTypeDictionary);
                                        bool dataTypeXmlDeclIsDefinedByCallee = type.CanGetXmlDecl(conversion);
                                        if (dataTypeXmlDeclIsDefinedByCallee)
                                        {
                                            XmlDocumentFragment n_frag = xmlDoc.CreateDocumentFragment();

                                            n_frag.InnerXml = ((DataType)type).GetXmlDecl(conversion, mTcTypeDictionary);

                                            // append any new data types to the main ESM DataTypes
                                            if (!dataTypeSet.Contains(xmlName))
                                            {
                                                dataTypeSet.Add(xmlName);
                                                dataTypes.AppendChild(n_frag);
                                            }
                                            xw.WriteElementString("BaseType", xmlName);
                                        }
                                        else
                                        {
                                            mTcTypeDictionary.GetTypeGuid(xmlName, ref guid);

                                            xw.WriteStartElement("BaseType");
                                            xw.WriteAttributeString("GUID", guid.ToString());
                                            xw.WriteString(xmlName);
                                            xw.WriteEndElement();
                                        }
                                        //**************** <BitOffs>16</BitOffs>
                                        xw.WriteElementString("BitOffs", bitOffs.ToString());
                                    }
                                    // The offset advances by the type's size even when no BitOffs
                                    // was written for this symbol, so later symbols keep the same
                                    // offsets the ByteSize sum assumed.
                                    bitOffs += (uint)type.GetBitSize(conversion);
                                }
                                catch
                                {
                                    throw new ArgumentException("ProcessImageHSafetyPlcEL6910 - DataArea - ProfisafeOutputs - Alias Device - " + sa.SdsId.ToString() + ".");
                                }
                                //**************** </Symbol>
                                xw.WriteEndElement();
                            }
                            //**************** <Properties>
                            xw.WriteStartElement("Properties");
                            //**********************<Property>
                            xw.WriteStartElement("Property");
                            xw.WriteElementString("Name", "TcECatSyncManager");
                            // The output area ends with its own Properties block; the end of this
                            // DataArea is written inside the inner block, keeping start and end
                            // elements balanced.
                            xw.WriteElementString("Value", "4");
                            xw.WriteEndElement();
                            //**********************</Property>

                            //**********************<Property>
                            xw.WriteStartElement("Property");
                            xw.WriteElementString("Name", "TcECatSyncUnit");
                            xw.WriteElementString("Value", "1");
                            xw.WriteEndElement();
                            //**********************</Property>
                            //**************** </Properties>
                            xw.WriteEndElement();
                            //******************************* </DataArea>
                            xw.WriteEndElement();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Records, before the process image changes, the variable at each alias's position under
        /// its TxPDO and RxPDO parent nodes, and restores them onto the same positions afterwards.
        /// </summary>
        protected class ConnectionLinksProcessImageEL6910Updater : ProcessImageHSafetyPLC.ConnectionLinksProcessImageUpdater
        {
            internal ConnectionLinksProcessImageEL6910Updater(ProcessImageHSafetyPLC processImage) : base(processImage) { }

            /// <summary>
            /// Must run before UpdateLinks: it fills mConnectionTxpdoVars and mConnectionRxpdoVars
            /// keyed by SdsId, and clears mUpdateLinks on any missing parent or exception, which
            /// makes UpdateLinks do nothing.
            /// </summary>
            public override void AnalyzeCurrentProcessImage()
            {
                try
                {
                    // Positions are counted separately per connection type and start at 1;
                    // non-local aliases in order FSoE, PROFIsafe, FSoE get positions 1, 1 and 2
                    // under their respective parents.
                    int fsoeCount = 1;
                    int profisafeCount = 1;
                    int index = 1;
                    // Local aliases have no parent nodes and are skipped without using up a
                    // position.
                    foreach (SafetyAliasDevice sa in from a in mSafetyAliasDevices where !(a.LinkingMode == LinkingModeEnum.Local) select a)
                    {
                        //get target connection system manager Item - TxPDO
                        ITcSmTreeItem pRemoteLink = ((ProcessImageHSafetyPlcEL6910)TargetSystemProcessImage).GetParentConnectionTxPdoITcSmTreeItem(sa);
                        if (null == pRemoteLink)
                        {
                            // A missing parent stops the scan; entries stored for earlier aliases
                            // stay in the dictionaries, but UpdateLinks will not use them.
                            mUpdateLinks = false;
                            return;
                        }
                        if (sa.ConnectionType != ConnectionTypeEnum.PROFIsafe)
                        {
                            index = fsoeCount;
                            fsoeCount++;
                        }
                        else
                        {
                            index = profisafeCount;
                            profisafeCount++;
                        }
                        // store Var backup
                        InitialProcessImageUpdater.VarBackup backup = new InitialProcessImageUpdater.VarBackup(pRemoteLink[index] as ITcVariable2, index);
                        // Add throws if the SdsId is already present; that exception is caught
                        // below and also disables UpdateLinks.
                        mConnectionTxpdoVars.Add(sa.SdsId, backup);

                        //get target connection system manager item - RxPDO
                        ITcSmTreeItem pRemoteLinktx = ((ProcessImageHSafetyPlcEL6910)TargetSystemProcessImage).GetParentConnectionRxPdoITcSmTreeItem(sa);
                        if (null == pRemoteLinktx)
                        {
                            mUpdateLinks = false;
                            return;
                        }
                        // store Var backup
                        backup = new InitialProcessImageUpdater.VarBackup(pRemoteLinktx[index] as ITcVariable2, index);
                        mConnectionRxpdoVars.Add(sa.SdsId, backup);
                    }
                }
                catch
                {
                    mUpdateLinks = false;
                }
            }

            /// <summary>
            /// Reapplies the recorded variables; it recomputes positions exactly as
            /// AnalyzeCurrentProcessImage did, so the alias list and its order must match the one
            /// that was analysed.
            /// </summary>
            public override void UpdateLinks()
            {
                // Set to false by AnalyzeCurrentProcessImage whenever its scan did not complete.
                if (!mUpdateLinks) return;
                try
                {
                    int fsoeCount = 1;
                    int profisafeCount = 1;
                    int index = 1;
                    foreach (SafetyAliasDevice sa in from a in mSafetyAliasDevices where !(a.LinkingMode == LinkingModeEnum.Local) select a)
                    {
                        // restore connection TxPDO
                        ITcSmTreeItem pTarget = ((ProcessImageHSafetyPlcEL6910)TargetSystemProcessImage).GetParentConnectionTxPdoITcSmTreeItem(sa);
                        // A missing parent ends the restore at this alias; aliases handled before
                        // it have already been restored.
                        if (null == pTarget) return;
                        
                        if (sa.ConnectionType != ConnectionTypeEnum.PROFIsafe)
                        {
                            index = fsoeCount;
                            fsoeCount++;
                        }
                        else
                        {
                            index = profisafeCount;
                            profisafeCount++;
                        }

                        // The recorded entry is looked up by SdsId, so restoring works even if
                        // positions shifted, as long as each alias was recorded. Any exception
                        // ends the whole restore silently through the catch below.
                        ITcVariable2 pVar = pTarget[index] as ITcVariable2;
                        (from par in mConnectionTxpdoVars where par.Key == sa.SdsId select par).FirstOrDefault().Value.Restore(pVar);

                        // restore connection RxPDO
                        pTarget = ((ProcessImageHSafetyPlcEL6910)TargetSystemProcessImage).GetParentConnectionRxPdoITcSmTreeItem(sa);
                        if (null == pTarget) return;

                        pVar = pTarget[index] as ITcVariable2;
                        (from par in mConnectionRxpdoVars where par.Key == sa.SdsId select par).FirstOrDefault().Value.Restore(pVar);
                    }
                }
                catch { }
            }
        }
    }
}
