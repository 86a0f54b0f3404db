using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using TCatSysManagerLib;
using PT = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ProfiSafeFParameter.ParameterType;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// PROFIsafe device driven by the logic as PROFIsafe master. Each message holds the safe data
    /// bytes followed by 4 header bytes (status/control byte and CRC2), so a message of n bytes
    /// carries n - 4 data bytes (0 to 12). The F-parameters (with their CRC) are the device's
    /// safety parameters; the watchdog is F_WD_Time and the hardware address F_Dest_Add.
    /// </summary>
    public class ProfiSafeAliasDevice : SafetyAliasDevice, ICustomizableProcessImageAliasDevice
    {
        private const string XML_ROOT = "Messages";
        private const string XML_INPUTMESSAGESIZE = "InputMessageSize";
        private const string XML_OUTPUTMESSAGESIZE = "OutputMessageSize";
        private const int HeaderBytes = 4;
        private const int MaxDataBytes = 12;

        /// <summary>
        /// Sizes 4 to 16 bytes: the 4 header bytes plus 0 to 12 data bytes.
        /// </summary>
        private readonly ReadOnlyCollection<int> mPossibleMessageSizes =
            new ReadOnlyCollection<int>(Enumerable.Range(HeaderBytes, MaxDataBytes + 1).ToList());
        private readonly List<IAliasDeviceChannel> mChannels;
        private List<CustomSafetyAliasDeviceIO> mIOs = new List<CustomSafetyAliasDeviceIO>();
        private ProfiSafeDataType mDataType;

        public ProfiSafeAliasDevice(int subType)
        {
            this.Type = new AliasDeviceType(AliasDeviceTypeEnum.PROFIsafe, subType);
            FParameters = ProfiSafeFParameters.Create();
            mChannels = new List<IAliasDeviceChannel> { new CustomSafetyAliasDeviceChannel(this) };
            // Both directions start with no data bytes, so both message sizes start at 4 and all
            // IOs are header bytes.
            InitializeIO(IoDirection.In, HeaderBytes);
            InitializeIO(IoDirection.Out, HeaderBytes);
        }

        public ProfiSafeFParameters FParameters { get; private set; }

        /// <summary>
        /// The F-parameter block with its current CRC.
        /// </summary>
        public byte[] GetFParameterBytes()
        {
            FParameters.UpdateParCrc();
            return FParameters.GetBytes();
        }

        public ReadOnlyCollection<int> PossibleMessageSizes
        {
            get { return mPossibleMessageSizes; }
        }

        /// <summary>
        /// Message size in bytes (data and header); setting another size rebuilds the data IOs.
        /// </summary>
        public int InputMessageSize
        {
            get { return GetMessageSize(IoDirection.In); }
            set { SetMessageSize(IoDirection.In, value); }
        }

        public int OutputMessageSize
        {
            get { return GetMessageSize(IoDirection.Out); }
            set { SetMessageSize(IoDirection.Out, value); }
        }

        private int GetMessageSize(IoDirection direction)
        {
            // Bits are rounded up to whole bytes. For example, 32 header bits and 3 single data
            // bits give (35 + 7) / 8 = 5 bytes.
            return (mIOs.Where(io => io.Direction == direction).Sum(io => io.BitSize) + 7) / 8;
        }

        private void SetMessageSize(IoDirection direction, int value)
        {
            // Any size outside 4..16 throws. Setting the current size again does nothing, so the
            // existing data IOs are left as they are.
            if (!mPossibleMessageSizes.Contains(value))
                throw new ArgumentException(string.Format("'{0}' is not a valid PROFIsafe message size.", value));
            if (value != GetMessageSize(direction))
                InitializeIO(direction, value);
        }

        #region IOs

        public override List<IAliasDeviceIO> IOs
        {
            // A new list on every call, so adding to or removing from it does not change the
            // device.
            get { return mIOs.Cast<IAliasDeviceIO>().ToList(); }
        }

        public override List<IAliasDeviceChannel> Channels
        {
            get { return mChannels; }
        }

        public override List<IAliasDeviceIO> InternalIOs
        {
            get { return new List<IAliasDeviceIO>(); }
        }

        public override List<IAliasDeviceChannel> InternalChannels
        {
            get { return new List<IAliasDeviceChannel>(); }
        }

        public override bool CanHaveInternalIOs
        {
            get { return false; }
        }

        public override AliasDeviceDataType DataType
        {
            get
            {
                // Created on first use and then reused for the life of the device.
                if (mDataType == null)
                    mDataType = new ProfiSafeDataType(this);
                return mDataType;
            }
        }

        /// <summary>
        /// Rebuilds the IOs of direction for a message of messageSize bytes: data IOs kept where
        /// they still fit, the gaps filled with single bits, then the header bytes.
        /// </summary>
        private void InitializeIO(IoDirection direction, int messageSize)
        {
            // The same filter GetDataIOs uses; the header IOs are not carried over and SetIOs
            // creates them again.
            var kept = mIOs.Where(io => io.Direction == direction && (io.SafetyType & IoSafetyType.SafetyAny) != 0).ToList();
            SetIOs(direction, (messageSize - HeaderBytes) * 8, kept);
        }

        private void SetIOs(IoDirection direction, int nSafeDataBits, IEnumerable<CustomSafetyAliasDeviceIO> dataIOs)
        {
            // IOs of the other direction are kept unchanged.
            var ios = mIOs.Where(io => io.Direction != direction).ToList();
            var given = dataIOs.OrderBy(io => io.BitOffsData).ToList();
            int bitOffsData = 0;
            while (bitOffsData < nSafeDataBits)
            {
                // A given IO is taken only if it starts exactly at the current offset and ends
                // inside the data area. Otherwise that bit becomes a single BIT IO. For example,
                // with 16 data bits a 16-bit IO at offset 8 (8 + 16 > 16) is dropped, and bits 8
                // to 15 become single bits. A given IO that starts inside an earlier one is never
                // reached and is dropped too.
                var io = given.FirstOrDefault(i => i.BitOffsData == bitOffsData && bitOffsData + i.BitSize <= nSafeDataBits);
                if (io == null)
                {
                    // Offset 11 gives "Safe Data Byte 1[3]".
                    var name = string.Format("Safe Data Byte {0}[{1}]", bitOffsData / 8, bitOffsData % 8);
                    // The data offset and the message offset are the same number because the data
                    // comes first in the message.
                    io = new CustomSafetyAliasDeviceIO(this, direction, false, "BIT", 1, bitOffsData, bitOffsData, name);
                }
                ios.Add(io);
                bitOffsData += io.BitSize;
            }
            for (int header = 0; header < HeaderBytes; header++)
            {
                // The header follows the data. With 2 data bytes, header byte 0 is at message bit
                // 16 and header byte 3 at bit 40. A data offset of -1 marks it as not data.
                ios.Add(new CustomSafetyAliasDeviceIO(this, direction, true, "USINT", 8, nSafeDataBits + header * 8, -1,
                    string.Format("PROFIsafe Header Byte {0}", header)));
            }
            // Sorted by direction, then by message offset, so each direction lists its data IOs
            // before its header bytes.
            mIOs = ios.OrderBy(io => io.Direction).ThenBy(io => io.BitOffsMessage).ToList();
        }

        IEnumerable<int> ICustomizableProcessImageAliasDevice.GetPossibleMessageDataSizes(IoDirection direction, bool inBitsInsteadOfBytes)
        {
            // 0 to 12 bytes, or 0 to 96 in steps of 8 when bits are asked for.
            return Enumerable.Range(0, MaxDataBytes + 1).Select(bytes => inBitsInsteadOfBytes ? bytes * 8 : bytes);
        }

        IEnumerable<CustomizeProcessImageDataType> ICustomizableProcessImageAliasDevice.GetPossibleDataTypes(IoDirection direction)
        {
            return new[]
            {
                new CustomizeProcessImageDataType("BIT", 1),
                new CustomizeProcessImageDataType("BYTE", 8),
                new CustomizeProcessImageDataType("UINT", 16),
                new CustomizeProcessImageDataType("INT", 16),
                new CustomizeProcessImageDataType("UDINT", 32),
                new CustomizeProcessImageDataType("DINT", 32),
            };
        }

        /// <summary>
        /// Bits go anywhere, bytes on byte boundaries, 16 and 32 bit values on word boundaries;
        /// -1 when the value would not fit into the largest message.
        /// </summary>
        int ICustomizableProcessImageAliasDevice.GetNextPossibleBitOffsData(IoDirection direction, int bitOffsDataProposal, int bitSize)
        {
            if (bitOffsDataProposal < 0)
                return -1;
            int alignment = AlignmentOf(bitSize);
            // Sizes other than 1, 8, 16 and 32 bits have no placement.
            if (alignment == 0)
                return -1;
            // Rounds up to the alignment. For example, proposal 9 with 16 bits gives (9 + 15) / 16
            // * 16 = 16, and this is accepted because 16 + 16 <= 96.
            int next = (bitOffsDataProposal + alignment - 1) / alignment * alignment;
            return next + bitSize <= MaxDataBytes * 8 ? next : -1;
        }

        int ICustomizableProcessImageAliasDevice.GetPreviousPossibleBitOffsData(IoDirection direction, int bitOffsDataProposal, int bitSize)
        {
            if (bitOffsDataProposal < 0)
                return -1;
            int alignment = AlignmentOf(bitSize);
            if (alignment == 0)
                return -1;
            // First clamps to the last start that still fits, then rounds down. For example,
            // proposal 95 with 16 bits gives min(95, 80) = 80. Proposal 90 with 32 bits gives 64.
            int previous = Math.Min(bitOffsDataProposal, MaxDataBytes * 8 - bitSize) / alignment * alignment;
            return previous >= 0 ? previous : -1;
        }

        private static int AlignmentOf(int bitSize)
        {
            switch (bitSize)
            {
                case 1: return 1;
                case 8: return 8;
                case 16:
                // 32-bit values align on 16 bits, not 32.
                case 32: return 16;
                default: return 0;
            }
        }

        IEnumerable<IAliasDeviceIO> ICustomizableProcessImageAliasDevice.GetDataIOs(IoDirection direction)
        {
            return mIOs.Where(io => io.Direction == direction && (io.SafetyType & IoSafetyType.SafetyAny) != 0);
        }

        public void SetDataIOs(IoDirection direction, int nSafeDataBits, IEnumerable<IAliasDeviceIO> newSafeUserIOs)
        {
            // Only multiples of 8 from 0 to 96 are accepted. Any other count returns without a
            // change or a notification.
            if (!((ICustomizableProcessImageAliasDevice)this).GetPossibleMessageDataSizes(direction, true).Contains(nSafeDataBits))
                return;
            // The given IOs are copied as data IOs owned by this device, using BitOffsData as both
            // the data and the message offset. SetIOs then drops any that do not fit.
            var ios = newSafeUserIOs.Select(io => new CustomSafetyAliasDeviceIO(this, direction, false, io.DataType, io.BitSize,
                io.BitOffsData, io.BitOffsData, io.Name, io.IsSafeTimer)).ToList();
            SetIOs(direction, nSafeDataBits, ios);
            OnHasChanged();
        }

        #endregion

        #region Safety alias device

        public override ReadOnlyCollection<ConnectionTypeAndModeEnum> PossibleConnectionTypeAndModes
        {
            get { return new ReadOnlyCollection<ConnectionTypeAndModeEnum>(new[] { ConnectionTypeAndModeEnum.PROFIsafe_master }); }
        }

        public override bool IsComErrAckSupported
        {
            get { return true; }
        }

        public override bool IsDynamicPortionSafetyAddressSupported
        {
            get { return true; }
        }

        /// <summary>
        /// The watchdog is the F-parameter F_WD_Time (ms).
        /// </summary>
        public override int Watchdog
        {
            // Falls back to the base watchdog only while no F-parameters exist.
            get { return FParameters != null ? (int)FParameters[PT.F_WD_Time].CurrentValue : base.Watchdog; }
            set
            {
                if (FParameters != null)
                    FParameters[PT.F_WD_Time].CurrentValue = (uint)value;
                else
                    base.Watchdog = value;
            }
        }

        /// <summary>
        /// The PROFIsafe destination address F_Dest_Add.
        /// </summary>
        public override bool GetHardwareAddress(out uint hardwareAddress)
        {
            // Always reports that an address exists.
            hardwareAddress = (uint)FParameters[PT.F_Dest_Add].CurrentValue;
            return true;
        }

        /// <summary>
        /// Links the device to the I/O item of producedXml: its ObjectId, and its F-parameters
        /// from the item.
        /// </summary>
        public override bool CreateMappingTo(string producedXml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(producedXml);
            var txt = doc.SelectSingleNode("/TreeItem/ObjectId/text()") as XmlText;
            int objectId;
            // The ObjectId text may be hex or decimal. If it is missing, cannot be parsed, or is
            // 0, the method returns false and leaves ObjectId and F-parameters unchanged.
            // Malformed XML throws from LoadXml here, because it is not caught.
            if (txt == null || !StringParsing.TryParseHexDecValue(txt.Value, out objectId) || objectId == 0)
                return false;
            this.ObjectId = (uint)objectId;
            FParameters.UpdateByTreeItem(doc, doc.CreateNavigator());
            return true;
        }

        /// <summary>
        /// Reads the F-parameters again from the linked I/O item.
        /// </summary>
        public bool TryRefreshFParameterFromIoTreeItem()
        {
            try
            {
                // A device with no linked item (ObjectId 0) or no project returns false without
                // looking anything up.
                if (ObjectId == 0 || AliasDeviceDirectory == null || AliasDeviceDirectory.SafetyProjectNode == null)
                    return false;
                ITcSysManager5 sysMan = AliasDeviceDirectory.SafetyProjectNode.GetSysManagerHierarchy();
                if (sysMan == null)
                    return false;
                var doc = new XmlDocument();
                doc.LoadXml(sysMan.LookupTreeItemById(0, (int)ObjectId).ProduceXml(true));
                bool result = FParameters.UpdateByTreeItem(doc, doc.CreateNavigator());
                // Raised even when UpdateByTreeItem reports false.
                OnHasChanged();
                return result;
            }
            catch (Exception)
            {
                // Any exception, whether from the lookup or from parsing, gives false.
                return false;
            }
        }

        /// <summary>
        /// Writes the current F-parameter values into the linked I/O item: the elements of the
        /// item's XML named like the parameters get the values, and the item takes the XML back.
        /// </summary>
        public bool TryUpdateIoTreeItem()
        {
            try
            {
                ITcSmTreeItem item = GetIoTreeItem();
                if (item == null)
                    return false;
                var doc = new XmlDocument();
                doc.LoadXml(item.ProduceXml(true));
                bool found = false;
                foreach (ProfiSafeFParameter p in FParameters)
                {
                    // Matches by local name anywhere in the document, ignoring namespaces. Only
                    // the first match per parameter is written.
                    var node = doc.SelectSingleNode(string.Format(CultureInfo.InvariantCulture, "//*[local-name()='{0}']", p.Parameter));
                    if (node != null)
                    {
                        // Invariant culture keeps the number text independent of the UI locale.
                        node.InnerText = p.CurrentValue.ToString(CultureInfo.InvariantCulture);
                        found = true;
                    }
                }
                // The item gets the XML back only if at least one parameter matched; otherwise it
                // is not touched.
                if (found)
                    item.ConsumeXml(doc.OuterXml);
                return found;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Takes the message sizes from the variables of the linked I/O item: the bit sizes of its
        /// inputs and of its outputs, in whole bytes; false when the item is missing or a size is no
        /// PROFIsafe message size.
        /// </summary>
        public bool TryRefreshProcessImageFromIoTreeItem()
        {
            try
            {
                ITcSmTreeItem item = GetIoTreeItem();
                if (item == null)
                    return false;
                // inOut 0 is the inputs and 1 the outputs. Bits are rounded up to bytes, so 44
                // bits give 6.
                int inputSize = (GetVarBitSize(item, 0) + 7) / 8;
                int outputSize = (GetVarBitSize(item, 1) + 7) / 8;
                // Both sizes are checked before either is set, so one bad size leaves both message
                // sizes unchanged.
                if (!mPossibleMessageSizes.Contains(inputSize) || !mPossibleMessageSizes.Contains(outputSize))
                    return false;
                // The setters rebuild the data IOs only when a size differs, and keep the data IOs
                // that still fit.
                InputMessageSize = inputSize;
                OutputMessageSize = outputSize;
                OnHasChanged();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private ITcSmTreeItem GetIoTreeItem()
        {
            if (ObjectId == 0 || AliasDeviceDirectory == null || AliasDeviceDirectory.SafetyProjectNode == null)
                return null;
            ITcSysManager5 sysMan = AliasDeviceDirectory.SafetyProjectNode.GetSysManagerHierarchy();
            return sysMan != null ? sysMan.LookupTreeItemById(0, (int)ObjectId) : null;
        }

        private static int GetVarBitSize(ITcSmTreeItem item, int inOut)
        {
            int bits = 0;
            // Variables are numbered from 1 to VarCount.
            for (int n = 1; n <= item.get_VarCount(inOut); n++)
            {
                var doc = new XmlDocument();
                doc.LoadXml(item.get_Var(inOut, n).ProduceXml(false));
                var txt = doc.SelectSingleNode("//VarBitSize/text()") as XmlText;
                // A variable without a VarBitSize adds nothing.
                if (txt != null)
                    bits += XmlConvert.ToInt32(txt.Value);
            }
            return bits;
        }

        #endregion

        #region Alias device

        internal override bool TryCreateTemplate(string templateSearchFolder, out string templateFilename, string vsdirItemName = null, string vsdirItemDescription = null, uint vsdirItemPriority = 99)
        {
            templateFilename = null;
            try
            {
                string path = Path.Combine(templateSearchFolder, "Safety", "PROFIsafe", "PROFIsafe Connection.sds");
                return TryCreateTemplate(path, false, out templateFilename, vsdirItemName, vsdirItemDescription, vsdirItemPriority);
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
            var clone = new ProfiSafeAliasDevice(Type.SubType);
            clone.CopyFrom(this);
            return clone;
        }

        protected override void CopyFrom(AliasDevice copyFrom)
        {
            var other = copyFrom as ProfiSafeAliasDevice;
            if (other == null)
                throw new ArgumentException("\"copyFrom\" has to be ProfiSafeAliasDevice");
            // Takes the result of Clone instead of the source's F-parameter object.
            FParameters = (ProfiSafeFParameters)other.FParameters.Clone();
            base.CopyFrom(copyFrom);
            // The IOs are recreated with this device as their owner.
            mIOs = other.mIOs.Select(io => new CustomSafetyAliasDeviceIO(this, io)).ToList();
        }

        protected override void Load(XmlNode xnode)
        {
            base.Load(xnode);

            // Uses this class's XPath (base path plus "/Messages"), searched from the document
            // root, not relative to xnode.
            XmlNode xRoot = xnode.OwnerDocument.SelectSingleNode(XPath);
            // Without a Messages element, the default F-parameters and the header-only IOs from
            // the constructor stay.
            if (xRoot == null)
                return;
            XmlNode xParams = xRoot.SelectSingleNode(ProfiSafeFParameters.XML_ROOT);
            if (xParams != null)
                FParameters.Load(xParams);

            var loaded = new List<CustomSafetyAliasDeviceIO>();
            foreach (XmlNode node in xRoot.ChildNodes)
            {
                if (node.Name == CustomSafetyAliasDeviceIO.XML_ROOT)
                    loaded.Add(CustomSafetyAliasDeviceIO.FromXml(this, node.OuterXml));
            }
            foreach (IoDirection direction in new[] { IoDirection.In, IoDirection.Out })
            {
                var ios = loaded.Where(io => io.Direction == direction).ToList();
                // The sum includes the header. For example, 32 header bits plus 16 data bits leave
                // 16 data bits, and fewer than 32 bits leave 0.
                int messageBits = ios.Sum(io => io.BitSize);
                int dataBits = Math.Max(0, messageBits - HeaderBytes * 8);
                // Only data IOs are passed; the header bytes are created again by SetIOs.
                SetIOs(direction, dataBits, ios.Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0));
            }
        }

        protected override bool WriteXmlStart(XmlWriter xmlWriter)
        {
            bool ok = base.WriteXmlStart(xmlWriter);
            try
            {
                // Left open here. Anything written between this call and WriteXmlEnd ends up
                // inside Messages.
                xmlWriter.WriteStartElement(XML_ROOT);
                xmlWriter.WriteAttributeString(XML_INPUTMESSAGESIZE, XmlConvert.ToString(InputMessageSize));
                xmlWriter.WriteAttributeString(XML_OUTPUTMESSAGESIZE, XmlConvert.ToString(OutputMessageSize));
                // The CRC is refreshed first so the stored parameters carry a CRC that matches
                // their values.
                FParameters.UpdateParCrc();
                // Once false, ok stays false, but the remaining parts are still written.
                ok &= FParameters.Write(xmlWriter);
                foreach (var io in mIOs)
                    ok &= io.WriteXml(xmlWriter);
            }
            catch
            {
                // After an exception the Messages element may still be open.
                ok = false;
            }
            return ok;
        }

        protected override bool WriteXmlEnd(XmlWriter xmlWriter)
        {
            bool ok = true;
            try
            {
                // Closes the Messages element opened in WriteXmlStart.
                xmlWriter.WriteEndElement();
                ok = base.WriteXmlEnd(xmlWriter);
            }
            catch
            {
                ok = false;
            }
            return ok;
        }

        /// <summary>
        /// Hides the base XPath; only calls made through this class type see the "/Messages" path,
        /// and Load is one of them.
        /// </summary>
        protected new string XPath
        {
            get { return string.Format("{0}/{1}", base.XPath, XML_ROOT); }
        }

        #endregion
    }
}
