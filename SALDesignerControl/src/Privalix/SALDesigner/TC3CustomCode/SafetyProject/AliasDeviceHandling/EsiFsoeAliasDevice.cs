using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using TCatSysManagerLib;
using EsiModule = Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Module;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// FSoE alias device described by a module of an ESI file: its IOs are the entries of the
    /// module's safety PDOs (the slave's TxPdo is the input, its RxPdo the output message), its
    /// channels come from the user data channels of the entries, and its safety parameters are
    /// the module's safety parameter objects. A module with local PDOs (a logic's own device)
    /// also has internal IOs and internal safety parameters.
    /// </summary>
    public class EsiFsoeAliasDevice : FsoeAliasDevice
    {
        private const string XML_ROOT = "Params";
        private const string XML_PARAMETER = "Param";
        private const string XML_PARAMETERINDEX = "Index";
        private const string XML_PARAMETERSUBINDEX = "SubIndex";
        private const string XML_MESSAGES = "Messages";

        private readonly EsiModule mModule;
        private List<EsiFsoeAliasDeviceIO> mIOs;
        private List<EsiFsoeAliasDeviceIO> mInternalIOs;
        private List<IAliasDeviceChannel> mChannels;
        private List<IAliasDeviceChannel> mInternalChannels;

        /// <summary>The internal IOs' direct mappings of a project from before the variable usages; null when it had none.</summary>
        public List<InternalIODirectMappings> InternalDirectMappings { get; set; }

        public EsiFsoeAliasDevice(EsiModule module)
        {
            if (module == null)
                throw new ArgumentNullException("module");
            mModule = module;
            this.Type = new AliasDeviceType(AliasDeviceTypeEnum.Esi, module.ModuleIdent, (uint)module.VendorId);
            int defaultWatchdog;
            if (module.GetDefaultWatchdogTime(out defaultWatchdog))
                this.DefaultWatchdog = defaultWatchdog;
            BuildIOs();
        }

        #region ESI module

        public uint Crc32 { get { return mModule.Crc32; } }

        public bool Crc32Specified { get { return mModule.Crc32Specified; } }

        public bool Crc32IsValid { get { return mModule.Crc32IsValid; } }

        public string VendorName { get { return mModule.VendorName; } }

        public TwinSAFELogic TwinSAFELogic
        {
            get { return mModule.VendorSpecific != null ? mModule.VendorSpecific.TwinSAFELogic : null; }
        }

        /// <summary>
        /// The application parameters of the module's safety parameter set.
        /// </summary>
        public List<ObjectTypeItem> SafetyUserParameters
        {
            get { return mModule.SafetyParameters != null ? mModule.SafetyParameters.Items : new List<ObjectTypeItem>(); }
        }

        /// <summary>
        /// The application parameters of the module's local safety parameter set.
        /// </summary>
        public List<ObjectTypeItem> InternalSafetyUserParameters
        {
            get { return mModule.LocalSafetyParameters != null ? mModule.LocalSafetyParameters.Items : new List<ObjectTypeItem>(); }
        }

        /// <summary>
        /// The item of the module's object dictionary at index/subindex, or null.
        /// </summary>
        public ObjectTypeItem GetObjectTypeItem(uint index, uint subIndex)
        {
            if (!mModule.Objects.Contains(index) || !mModule.Objects[index].Items.Contains(subIndex))
                return null;
            return mModule.Objects[index].Items[subIndex];
        }

        /// <summary>
        /// Applies the rules of the safety parameters after item changed; returns the items whose
        /// values changed with it.
        /// </summary>
        public List<ObjectTypeItem> UpdateDependend(ObjectTypeItem item)
        {
            var result = mModule.SafetyParameters.UpdateDependend(item);
            OnHasChanged();
            return result;
        }

        public bool GetPdos(out IEnumerable<Pdo> txPdos, out IEnumerable<Pdo> rxPdos)
        {
            txPdos = mModule.TxPdos;
            rxPdos = mModule.RxPdos;
            return txPdos != null && rxPdos != null;
        }

        public int GetFsoeSlaveSafetyParametersByteCount()
        {
            return GetNonSraParameterBytes().Length;
        }

        #endregion

        #region IOs and channels

        /// <summary>
        /// The slave sends its inputs in its TxPdo and receives its outputs in its RxPdo.
        /// </summary>
        internal IoDirection GetDirection(PdoTypeEnum pdoType)
        {
            switch (pdoType)
            {
                case PdoTypeEnum.TxPdo:
                case PdoTypeEnum.LocalTxPdo:
                    return IoDirection.In;
                case PdoTypeEnum.RxPdo:
                case PdoTypeEnum.LocalRxPdo:
                    return IoDirection.Out;
                default:
                    throw new ArgumentException(string.Format("'{0}' has no IO direction", pdoType), "pdoType");
            }
        }

        internal bool IsSafeTimer(uint index, uint subIndex)
        {
            return mModule.Profile != null && mModule.Profile.IsSafeTimer(index, subIndex);
        }

        internal bool IsChannelsModuleFault(uint index, uint subIndex)
        {
            return mModule.Profile != null && mModule.Profile.IsChannelsModuleFault(index, subIndex);
        }

        internal bool IsChannelsErrorAck(uint index, uint subIndex)
        {
            return mModule.Profile != null && mModule.Profile.IsChannelsErrorAck(index, subIndex);
        }

        internal EsiProfileDefinedMeaningFlag GetEsiProfileDefinedMeaningFlag(uint index, uint subIndex)
        {
            return mModule.Profile != null ? mModule.Profile.GetEsiProfileDefinedMeaningFlag(index, subIndex) : default(EsiProfileDefinedMeaningFlag);
        }

        /// <summary>
        /// Formats an online value of io by the object it is mapped to.
        /// </summary>
        internal bool TryGetDataFormatted(EsiFsoeAliasDeviceIO io, byte[] data, out string dataStr)
        {
            dataStr = null;
            try
            {
                ObjectTypeItem item = GetObjectTypeItem(io.Index, io.SubIndex);
                if (item != null)
                    dataStr = item.GetDataString(data);
            }
            catch
            {
                dataStr = null;
            }
            return dataStr != null;
        }

        public override List<IAliasDeviceIO> IOs
        {
            get { return mIOs.Cast<IAliasDeviceIO>().ToList(); }
        }

        /// <summary>
        /// The list itself: an IO mapped to a new channel adds it here.
        /// </summary>
        public override List<IAliasDeviceChannel> Channels
        {
            get { return mChannels; }
        }

        public override List<IAliasDeviceIO> InternalIOs
        {
            get { return mInternalIOs.Cast<IAliasDeviceIO>().ToList(); }
        }

        public override List<IAliasDeviceChannel> InternalChannels
        {
            get { return mInternalChannels; }
        }

        public override bool CanHaveInternalIOs
        {
            get { return mModule.LocalTxPdo != null || mModule.LocalRxPdo != null; }
        }

        /// <summary>
        /// The PDO of direction and the items that can be mapped into it.
        /// </summary>
        public bool GetMappableItems(IoDirection direction, bool isInitialLoad, out Pdo mappablePdo, out IEnumerable<ObjectTypeItem> mappableItems)
        {
            mappablePdo = direction == IoDirection.In ? mModule.TxPdo : mModule.RxPdo;
            mappableItems = mappablePdo != null ? mappablePdo.GetMappableItems(isInitialLoad) : null;
            return mappablePdo != null && mappableItems != null;
        }

        /// <summary>
        /// Maps the entries (name, index &lt;&lt; 16 | subindex &lt;&lt; 8 | bit size) into the PDO of
        /// direction and gives the new IOs the names of the entries.
        /// </summary>
        public bool SetMappings(IoDirection direction, List<Tuple<string, uint>> entries)
        {
            Pdo pdo = direction == IoDirection.In ? mModule.TxPdo : mModule.RxPdo;
            if (pdo == null || !pdo.SetMappings(entries.Select(e => e.Item2)))
                return false;

            var names = GetNames();
            BuildIOs();
            ApplyNames(names);
            foreach (var entry in entries)
            {
                var io = mIOs.FirstOrDefault(i => i.Direction == direction && (uint)i.FunctionId == entry.Item2);
                if (io != null && !string.IsNullOrEmpty(entry.Item1))
                    io.Name = entry.Item1;
            }
            OnHasChanged();
            return true;
        }

        private void BuildIOs()
        {
            mIOs = new List<EsiFsoeAliasDeviceIO>();
            mChannels = new List<IAliasDeviceChannel>();
            AddIOs(mModule.TxPdo, mIOs, mChannels);
            AddIOs(mModule.RxPdo, mIOs, mChannels);

            mInternalIOs = new List<EsiFsoeAliasDeviceIO>();
            mInternalChannels = new List<IAliasDeviceChannel>();
            AddIOs(mModule.LocalTxPdo, mInternalIOs, mInternalChannels);
            AddIOs(mModule.LocalRxPdo, mInternalIOs, mInternalChannels);
        }

        /// <summary>
        /// One IO per mapped entry (index 0 is an empty entry); user data joins the channel of its
        /// user data channel number.
        /// </summary>
        private void AddIOs(Pdo pdo, List<EsiFsoeAliasDeviceIO> ios, List<IAliasDeviceChannel> channels)
        {
            if (pdo == null)
                return;
            foreach (PdoEntry entry in pdo.PdoEntries.Where(e => e.Index != 0))
            {
                var io = new EsiFsoeAliasDeviceIO(this, entry);
                ios.Add(io);
                if (entry.IsUserData && entry.UserDataChannel >= 0)
                {
                    var channel = channels.OfType<EsiFsoeAliasDeviceChannel>().FirstOrDefault(c => c.Id == entry.UserDataChannel);
                    if (channel == null)
                    {
                        channel = new EsiFsoeAliasDeviceChannel(this, entry.UserDataChannel);
                        channels.Add(channel);
                    }
                    channel.Add(io);
                }
            }
        }

        private List<EsiFsoeAliasDeviceIO> GetNames()
        {
            return mIOs.Concat(mInternalIOs).ToList();
        }

        /// <summary>
        /// Takes the user names and info data flags of the given IOs over to the IOs of the same
        /// index, subindex and direction.
        /// </summary>
        private void ApplyNames(IEnumerable<EsiFsoeAliasDeviceIO> from)
        {
            foreach (var old in from)
            {
                var io = mIOs.Concat(mInternalIOs).FirstOrDefault(i => i.Index == old.Index && i.SubIndex == old.SubIndex && i.Direction == old.Direction);
                if (io == null)
                    continue;
                if (old.HasUserDefinedName)
                    io.Name = old.Name;
                io.MapInfoData = old.MapInfoData;
            }
        }

        #endregion

        #region Safety alias device

        public override bool IsTwinSafeScConnection
        {
            get { return mModule.IsTwinSafeScConnectionModule; }
        }

        /// <summary>
        /// An FSoE slave is always driven by the logic as FSoE master; a TwinSAFE SC module takes
        /// any of the SC CRCs.
        /// </summary>
        public override ReadOnlyCollection<ConnectionTypeAndModeEnum> PossibleConnectionTypeAndModes
        {
            get
            {
                if (IsTwinSafeScConnection)
                {
                    return new ReadOnlyCollection<ConnectionTypeAndModeEnum>(new[]
                    {
                        ConnectionTypeAndModeEnum.TwinSafeScCrc1_master, ConnectionTypeAndModeEnum.TwinSafeScCrc2_master,
                        ConnectionTypeAndModeEnum.TwinSafeScCrc3_master, ConnectionTypeAndModeEnum.TwinSafeScCrc4_master,
                        ConnectionTypeAndModeEnum.TwinSafeScCrc5_master, ConnectionTypeAndModeEnum.TwinSafeScCrc6_master,
                        ConnectionTypeAndModeEnum.TwinSafeScCrc7_master, ConnectionTypeAndModeEnum.TwinSafeScCrc8_master,
                        ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master,
                    });
                }
                return new ReadOnlyCollection<ConnectionTypeAndModeEnum>(new[] { ConnectionTypeAndModeEnum.FSoE_master });
            }
        }

        public override bool IsComErrAckSupported
        {
            get { return true; }
        }

        public override bool IsDynamicPortionSafetyAddressSupported
        {
            get { return false; }
        }

        /// <summary>
        /// The watchdog is the module's watchdog parameter.
        /// </summary>
        public override int Watchdog
        {
            get
            {
                int watchdog;
                return mModule.GetWatchdogTime(out watchdog) ? watchdog : base.Watchdog;
            }
            set
            {
                if (!mModule.SetWatchdogTime(value))
                    base.Watchdog = value;
            }
        }

        public override ushort GeneratorPolynomial
        {
            get
            {
                ushort polynomial;
                if (mModule.SafetySettingsObject == null || !mModule.SafetySettingsObject.GetGeneratorPolynomial(out polynomial))
                    throw new NotSupportedException();
                return polynomial;
            }
        }

        public override ushort CustomGeneratorPolynomial
        {
            get { return GeneratorPolynomial; }
            set
            {
                if (mModule.SafetySettingsObject == null || !mModule.SafetySettingsObject.SetGeneratorPolynomial(value))
                    throw new NotSupportedException();
            }
        }

        public ushort CustomGeneratorPolynomialType
        {
            get
            {
                ushort type;
                if (mModule.SafetySettingsObject == null || !mModule.SafetySettingsObject.GetGeneratorPolynomialType(out type))
                    throw new NotSupportedException();
                return type;
            }
            set
            {
                if (mModule.SafetySettingsObject == null || !mModule.SafetySettingsObject.SetGeneratorPolynomialType(value))
                    throw new NotSupportedException();
            }
        }

        public override byte[] GetNonSraParameterBytes()
        {
            byte[] result;
            if (mModule.SafetyParameters == null || !mModule.SafetyParameters.GetNonSraParameterBytes(out result))
                return new byte[0];
            return result;
        }

        public override byte[] GetSafeUserParameterBytes()
        {
            byte[] result;
            if (mModule.SafetyParameters == null || !mModule.SafetyParameters.GetSafeUserParameterBytes(out result))
                return new byte[0];
            return result;
        }

        public override bool CanGetLocalSafeParameterBytes()
        {
            return mModule.LocalSafetyParameters != null;
        }

        public override byte[] GetLocalSafeParameterBytes()
        {
            byte[] result;
            if (mModule.LocalSafetyParameters == null || !mModule.LocalSafetyParameters.GetSafeUserParameterBytes(out result))
                return new byte[0];
            return result;
        }

        /// <summary>
        /// Links the device to the module item of producedXml: its ObjectId, after the module
        /// ident of the item was checked against this device.
        /// </summary>
        public override bool CreateMappingTo(string producedXml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(producedXml);
            var txt = doc.SelectSingleNode("/TreeItem/ObjectId/text()") as XmlText;
            int objectId;
            if (txt == null || !StringParsing.TryParseHexDecValue(txt.Value, out objectId) || objectId == 0)
                return false;

            ITcSysManager5 sysMan = GetSystemManager();
            if (sysMan != null)
            {
                ITcSmTreeItem moduleItem = sysMan.LookupTreeItemById(0, objectId);
                if (!new EsiFsoeAliasDeviceITcSmTreeItemXmlHelper(this, mModule).CheckModuleIdent(moduleItem))
                    return false;
            }
            this.ObjectId = (uint)objectId;
            return true;
        }

        public override bool GetHardwareAddress(out uint hardwareAddress)
        {
            hardwareAddress = 0;
            return false;
        }

        public override bool CanUpdateITcSmTreeItem()
        {
            return this.ObjectId != 0 && GetSystemManager() != null;
        }

        /// <summary>
        /// Writes the parameters of this device into its module item of the I/O tree.
        /// </summary>
        public override bool UpdateITcSmTreeItem()
        {
            return new EsiFsoeAliasDeviceITcSmTreeItemXmlHelper(this, mModule).Update();
        }

        private ITcSysManager5 GetSystemManager()
        {
            if (AliasDeviceDirectory == null || AliasDeviceDirectory.SafetyProjectNode == null)
                return null;
            return AliasDeviceDirectory.SafetyProjectNode.GetSysManagerHierarchy();
        }

        #endregion

        #region Alias device

        /// <summary>
        /// The template is made in Safety/EtherCAT/&lt;vendor id&gt; under templateSearchFolder, named
        /// after the module.
        /// </summary>
        internal override bool TryCreateTemplate(string templateSearchFolder, out string templateFilename, string vsdirItemName = null, string vsdirItemDescription = null, uint vsdirItemPriority = 99)
        {
            templateFilename = null;
            try
            {
                string name = StringValidation.MakeValidFilePart(mModule.Name, "_", true);
                string path = Path.Combine(templateSearchFolder, "Safety", "EtherCAT", Type.VendorId.ToString(), name + ".sds");
                return TryCreateTemplate(path, true, out templateFilename, vsdirItemName, vsdirItemDescription, vsdirItemPriority);
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected override void Initialize()
        {
        }

        public override object Clone()
        {
            var clone = new EsiFsoeAliasDevice((EsiModule)mModule.Clone());
            clone.CopyFrom(this);
            return clone;
        }

        protected override void CopyFrom(AliasDevice copyFrom)
        {
            var other = copyFrom as EsiFsoeAliasDevice;
            if (other == null)
                throw new ArgumentException("\"copyFrom\" has to be EsiFsoeAliasDevice");
            base.CopyFrom(copyFrom);
            ApplyNames(other.GetNames());
        }

        protected override void Load(XmlNode xnode)
        {
            base.Load(xnode);

            XmlNode xnodePar = xnode.OwnerDocument.SelectSingleNode(XPath);
            if (xnodePar == null)
                return;
            foreach (XmlNode xChild in xnodePar.ChildNodes)
            {
                if (xChild.Name != XML_PARAMETER)
                    continue;
                uint index, subIndex;
                var xIndex = xChild.Attributes.GetNamedItem(XML_PARAMETERINDEX) as XmlAttribute;
                var xSubIndex = xChild.Attributes.GetNamedItem(XML_PARAMETERSUBINDEX) as XmlAttribute;
                byte[] data;
                if (xIndex != null && xSubIndex != null && uint.TryParse(xIndex.Value, out index) && uint.TryParse(xSubIndex.Value, out subIndex) &&
                    StringParsing.TryParseHexBinary(xChild.InnerText, out data))
                {
                    ObjectTypeItem item = GetObjectTypeItem(index, subIndex);
                    if (item != null)
                        item.Data = data;
                }
            }

            var loaded = new List<EsiFsoeAliasDeviceIO>();
            XmlNode xnodeMessages = xnodePar.SelectSingleNode(XML_MESSAGES);
            if (xnodeMessages != null)
            {
                foreach (XmlNode xIo in xnodeMessages.ChildNodes)
                {
                    if (xIo.Name != EsiFsoeAliasDeviceIO.XML_ROOT)
                        continue;
                    var io = EsiFsoeAliasDeviceIO.FromXml(this, xIo);
                    if (io != null)
                        loaded.Add(io);
                }
            }
            RemapLoaded(loaded, IoDirection.In);
            RemapLoaded(loaded, IoDirection.Out);
            ApplyNames(loaded);
        }

        /// <summary>
        /// A variable PDO saved with another mapping than the module's gets the saved entries
        /// mapped again (bit sizes from the object dictionary).
        /// </summary>
        private void RemapLoaded(List<EsiFsoeAliasDeviceIO> loaded, IoDirection direction)
        {
            Pdo pdo;
            IEnumerable<ObjectTypeItem> mappable;
            if (!GetMappableItems(direction, true, out pdo, out mappable) || pdo.IsFixed)
                return;
            var saved = loaded.Where(io => io.Direction == direction).ToList();
            var current = mIOs.Where(io => io.Direction == direction).ToList();
            if (saved.Count == 0 || saved.Select(io => Tuple.Create(io.Index, io.SubIndex)).SequenceEqual(current.Select(io => Tuple.Create(io.Index, io.SubIndex))))
                return;

            var frameIndex = pdo.PdoEntries[0].Index;
            var items = new List<uint>();
            foreach (var io in saved.Where(io => io.Index != frameIndex))
            {
                ObjectTypeItem item = GetObjectTypeItem(io.Index, io.SubIndex);
                if (item == null)
                    return;
                items.Add(io.Index << 16 | io.SubIndex << 8 | (uint)item.BitSize);
            }
            if (pdo.SetMappings(items))
                BuildIOs();
        }

        protected override bool WriteXmlStart(XmlWriter xmlWriter)
        {
            bool ok = base.WriteXmlStart(xmlWriter);
            try
            {
                xmlWriter.WriteStartElement(XML_ROOT);
                foreach (ObjectTypeItem item in SafetyUserParameters.Concat(InternalSafetyUserParameters))
                {
                    if (item.Index == 0 || item.Data == null)
                        continue;
                    xmlWriter.WriteStartElement(XML_PARAMETER);
                    xmlWriter.WriteAttributeString(XML_PARAMETERINDEX, item.Index.ToString());
                    xmlWriter.WriteAttributeString(XML_PARAMETERSUBINDEX, item.SubIndex.ToString());
                    xmlWriter.WriteBinHex(item.Data, 0, item.Data.Length);
                    xmlWriter.WriteEndElement();
                }

                xmlWriter.WriteStartElement(XML_MESSAGES);
                foreach (var io in mIOs.Concat(mInternalIOs))
                {
                    ok &= io.WriteXml(xmlWriter);
                }
                xmlWriter.WriteEndElement();
            }
            catch
            {
                ok = false;
            }
            return ok;
        }

        protected override bool WriteXmlEnd(XmlWriter xmlWriter)
        {
            bool ok = true;
            try
            {
                // Closes the Params element opened in WriteXmlStart.
                xmlWriter.WriteEndElement();
                ok = base.WriteXmlEnd(xmlWriter);
            }
            catch
            {
                ok = false;
            }
            return ok;
        }

        protected new string XPath
        {
            get { return string.Format("{0}/{1}", base.XPath, XML_ROOT); }
        }

        #endregion
    }
}
