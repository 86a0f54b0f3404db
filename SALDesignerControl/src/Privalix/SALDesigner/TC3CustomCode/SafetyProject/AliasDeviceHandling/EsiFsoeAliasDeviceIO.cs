using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// Wraps a PDO entry from the device description, optionally remapped to another object type,
    /// or stands as a loaded dummy rebuilt from XML with only index, subindex, direction and name.
    /// </summary>
    public class EsiFsoeAliasDeviceIO : IAliasDeviceIO, ISelectableMapInfoDataAliasDeviceIO
    {
        public const string XML_ROOT = "IO";
        private const string XML_NAME = "Name";
        private const string XML_INDEX = "Index";
        private const string XML_SUBINDEX = "SubIndex";
        private const string XML_DIRECTION = "Direction";
        private const string XML_SAFETYTYPE = "SafetyType";
        private const string XML_BITSIZE = "BitSize";
        private const string XML_DATATYPE = "DataType";
        private const string XML_BITOFFSMESSAGE = "BitOffsMessage";
        private const string XML_BITOFFSDATA = "BitOffsData";
        private const string XML_MAPINFODATA = "MapInfoData";

        private EsiFsoeAliasDevice mParent;
        private Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.PdoEntry mPdoEntry;
        private Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.PdoEntry mMergedPdoEntry;
        private Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.ObjectTypeItem mObjectTypeItem;
        private string mUserDefinedName;

        private uint? mIndex = null;
        public uint Index
        {
            // For a loaded dummy mPdoEntry is not set by its constructor, so index comes from the
            // stored value instead.
            get { return IsLoadedDummy ? mIndex.Value : mPdoEntry.Index; }
        }

        private uint? mSubIndex = null;
        public uint SubIndex
        {
            get { return IsLoadedDummy ? mSubIndex.Value : mPdoEntry.SubIndex; }
        }

        private IoDirection? mIoDirection = null;

        public bool IsLoadedDummy
        {
            // A dummy is recognised by all three loaded values being set; only the protected XML
            // constructor sets them.
            get { return mIndex.HasValue && mSubIndex.HasValue && mIoDirection.HasValue; }
        }

        public EsiFsoeAliasDeviceIO(EsiFsoeAliasDevice parent, Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.PdoEntry pdoEntry)
        {
            mParent = parent;
            mPdoEntry = pdoEntry;
        }

        public EsiFsoeAliasDeviceIO(EsiFsoeAliasDevice parent,
                                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.PdoEntry pdoEntry1,
                                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.ObjectTypeItem objectTypeItem,
                                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.PdoEntry pdoEntry2)
            : this(parent, pdoEntry1)
        {
            mObjectTypeItem = objectTypeItem;
            mMergedPdoEntry = pdoEntry2;
        }

        protected EsiFsoeAliasDeviceIO(EsiFsoeAliasDevice parent, string loadedName, uint index, uint subIndex, IoDirection direction, bool mapInfoData)
        {
            mParent = parent;
            mIndex = index;
            mSubIndex = subIndex;
            mUserDefinedName = loadedName;
            mIoDirection = direction;
            mMapInfoData = mapInfoData;
        }

        /// <summary>
        /// Gets name of this IO in pdo.
        /// </summary>
        public string BaseName
        {
            get { return mPdoEntry.Name; }
        }

        /// <summary>
        /// Gets or sets name of this IO based on extended configuration.
        /// </summary>
        public string Name
        {
            get
            {
                // A dummy's name is always its loaded name, even when that is null or empty,
                // because there is no PDO entry to fall back on.
                if (mUserDefinedName != null || IsLoadedDummy) { return mUserDefinedName; }
                string baseName = BaseName;
                string pre;
                // The helper splits a prefix off the PDO name; if it fails, the full PDO name is
                // used unchanged.
                if (!EsiFsoeAliasDeviceITcSmTreeItemXmlHelper.GetPdoEntryPrefixAndName(baseName, out pre, out baseName, EsiFsoeAliasDeviceITcSmTreeItemXmlHelper.PrefixAndNameGetterMode.IncludePrefixSeparatorInPrefix))
                {
                    baseName = BaseName;
                }
                return baseName;
            }
            set
            {
                // Setting the PDO base name clears the user name, so a rename back to the default
                // is not stored as user-defined.
                if (value != BaseName)
                {
                    mUserDefinedName = value;
                }
                else
                {
                    mUserDefinedName = null;
                }
            }
        }

        /// <summary>
        /// Determines if this IO has user defined name.
        /// </summary>
        public bool HasUserDefinedName
        {
            get { return mUserDefinedName != null; }
        }

        /// <summary>
        /// Gets or sets the channel of this IO or null if it does not use channel mapping.
        /// </summary>
        public IAliasDeviceChannel Channel { get; set; }

        /// <summary>
        /// Gets direction of the IO.
        /// </summary>
        public IoDirection Direction
        {
            get
            {
                if (!IsLoadedDummy)
                {
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.PdoTypeEnum pdoType = mPdoEntry.Parent.PdoType;
                    // The direction depends on the PDO type and is resolved by the parent device.
                    return mParent.GetDirection(pdoType);
                }
                return mIoDirection.Value;
            }
        }

        /// <summary>
        /// Gets the safety type (Safe, Std, or Data) for the IO.
        /// </summary>
        public IoSafetyType SafetyType
        {
            get
            {
                // Non-user data is protocol data; user data that is not standard takes the safety
                // type of the alias device.
                if (!mPdoEntry.IsUserData) { return IoSafetyType.ProtocolData; }
                if (!mPdoEntry.IsStandardData) { return this.AliasDevice.SafetyType; }
                return IoSafetyType.Standard;
            }
        }

        /// <summary>
        /// Gets the bit size of the input or output.
        /// </summary>
        public int BitSize
        {
            get
            {
                // A mapped object type overrides the PDO entry's size and data type.
                if (mObjectTypeItem != null) { return mObjectTypeItem.BitSize; }
                return mPdoEntry.BitSize;
            }
        }

        /// <summary>
        /// Gets may the IO be handles as signed IO.
        /// </summary>
        public bool IsSigned
        {
            get { return TcDataTypeConverter.IsSigned(this.DataType); }
        }

        /// <summary>
        /// Gets may the IO be handles as floating point number IO.
        /// </summary>
        public bool IsFloating
        {
            get { return TcDataTypeConverter.IsFloating(this.DataType); }
        }

        /// <summary>
        /// Gets the DataType as string of hte IO.
        /// </summary>
        public string DataType
        {
            get
            {
                if (mObjectTypeItem != null) { return mObjectTypeItem.Type; }

                // BOOL entries are reported as BIT; every other type passes through as written.
                if (!string.IsNullOrWhiteSpace(mPdoEntry.DataType) &&
                    string.Compare(mPdoEntry.DataType, "BOOL") == 0)
                {
                    return "BIT";
                }
                return mPdoEntry.DataType;
            }
        }

        /// <summary>
        /// Gets function id of IO.
        /// </summary>
        public int FunctionId
        {
            // Packs index, subindex and bit size into one int: index 0x6000, subindex 0x01, size 1
            // gives 0x60000101. Subindex and size are not masked, so values over 255 overlap the
            // neighbouring field.
            get { return (int)mPdoEntry.Index << 16 | (int)mPdoEntry.SubIndex << 8 | mPdoEntry.BitSize; }
        }

        /// <summary>
        /// Gets BitOffset of input or output in process data message.
        /// </summary>
        public int BitOffsMessage
        {
            get { return mPdoEntry.BitOffs; }
        }

        /// <summary>
        /// Gets bit offset of input or output in safety data message.
        /// </summary>
        public int BitOffsData
        {
            get { return mPdoEntry.UserDataBit; }
        }

        /// <summary>
        /// Gets parent alias device.
        /// </summary>
        public AliasDevice AliasDevice
        {
            get { return mParent; }
        }

        /// <summary>
        /// Determines if this IO serves as safe timer for the AliasDevice.
        /// </summary>
        public bool IsSafeTimer
        {
            get { return mParent.IsSafeTimer(Index, SubIndex); }
        }

        /// <summary>
        /// Determines if this IO serves as channels module fault bool for the AliasDevice.
        /// </summary>
        public bool IsChannelsModuleFault
        {
            get { return mParent.IsChannelsModuleFault(Index, SubIndex); }
        }

        /// <summary>
        /// Determines if this IO serves as channels error acknowledgeds bool for the AliasDevice.
        /// </summary>
        public bool IsChannelsErrorAck
        {
            get { return mParent.IsChannelsErrorAck(Index, SubIndex); }
        }

        private bool mMapInfoData;
        /// <summary>
        /// Optional info flag set by user, which info data IOs of an alias device may be dropped from alias device.
        /// </summary>
        public bool MapInfoData
        {
            get
            {
                // The flag only applies while this IO is internal to the device or not among its
                // visible IOs; otherwise it reads false and writes are ignored.
                return (mParent.InternalIOs.Contains(this) || !mParent.IOs.Contains(this))
                    ? mMapInfoData
                    : false;
            }
            set
            {
                if (mParent.InternalIOs.Contains(this) || !mParent.IOs.Contains(this))
                {
                    mMapInfoData = value;
                }
            }
        }

        /// <summary>
        /// Gets all possibles mappings of this IO, including data type and size
        /// </summary>
        /// <returns></returns>
        public List<Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.ObjectTypeItem> GetPossibleMappings()
        {
            return mPdoEntry.GetPossibleMappings();
        }

        /// <summary>
        /// Sets an mapping for this IO. Uses tha given mapping object type item
        /// and tries to use its data type (i.e. if a float is mapped).
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool MapTo(Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.ObjectTypeItem item)
        {
            // The channel is captured before mapping so the channel check below compares against
            // the IO's state prior to the change.
            EsiFsoeAliasDeviceChannel curChn = this.Channel as EsiFsoeAliasDeviceChannel;

            // change datatypes
            bool ret = mPdoEntry.MapTo(item);

            // check alias device channels
            if (ret && mPdoEntry.IsUserData && mPdoEntry.UserDataChannel >= 0)
            {
                // After a mapping with a nonzero index, an IO without a channel joins the channel
                // matching its user data channel, created on demand.
                if (mPdoEntry.Index > 0 && curChn == null)
                {
                    EsiFsoeAliasDeviceChannel newChn =
                        this.AliasDevice.Channels
                            .FirstOrDefault(chn => chn.Id == mPdoEntry.UserDataChannel) as EsiFsoeAliasDeviceChannel;
                    if (newChn == null)
                    {
                        newChn = new EsiFsoeAliasDeviceChannel(mParent, mPdoEntry.UserDataChannel);
                        this.AliasDevice.Channels.Add(newChn);
                    }
                    newChn.Add(this);
                }
                else if (mPdoEntry.Index == 0 && curChn != null)
                {
                    curChn.Remove(this);
                }
            }

            return ret;
        }

        /// <summary>
        /// Tries to get data of this IO formatted or null if data is null or an exception occured.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="dataStr"></param>
        /// <returns></returns>
        internal bool TryGetDataFormatted(byte[] data, out string dataStr)
        {
            dataStr = null;
            // Returns false without calling the parent when data or the parent is null; dataStr
            // then stays null.
            return data != null && mParent != null
                && mParent.TryGetDataFormatted(this, data, out dataStr);
        }

        /// <summary>
        /// Gets information about defined meaning of the IO entry if 
        /// profile defines a valid value range or is open.
        /// </summary>
        /// <returns></returns>
        public Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.EsiProfileDefinedMeaningFlag
            GetEsiProfileDefinedMeaningFlag()
        {
            return mParent.GetEsiProfileDefinedMeaningFlag(Index, SubIndex);
        }

        /// <summary>
        /// Writes IO to xml.
        /// </summary>
        /// <param name="xmlWriter"></param>
        /// <returns></returns>
        public bool WriteXml(XmlWriter xmlWriter)
        {
            bool ret = true;
            try
            {
                xmlWriter.WriteStartElement(XML_ROOT);
                xmlWriter.WriteStartElement(XML_NAME);
                // An empty Name element is written for a null or blank name; loading reads it back
                // as an empty string.
                if (!string.IsNullOrWhiteSpace(this.Name))
                {
                    xmlWriter.WriteValue(this.Name);
                }
                xmlWriter.WriteEndElement();
                xmlWriter.WriteElementString(XML_INDEX, System.Xml.XmlConvert.ToString(this.Index));
                xmlWriter.WriteElementString(XML_SUBINDEX, System.Xml.XmlConvert.ToString(this.SubIndex));
                // A loaded dummy has no PDO entry, so only the values it keeps are written.
                if (!IsLoadedDummy) { xmlWriter.WriteElementString(XML_DATATYPE, this.DataType); }
                xmlWriter.WriteElementString(XML_DIRECTION, this.Direction.ToString());
                if (!IsLoadedDummy)
                {
                    xmlWriter.WriteElementString(XML_SAFETYTYPE, this.SafetyType.ToString());
                    xmlWriter.WriteElementString(XML_BITSIZE, System.Xml.XmlConvert.ToString(this.BitSize));
                    xmlWriter.WriteElementString(XML_BITOFFSMESSAGE, System.Xml.XmlConvert.ToString(this.BitOffsMessage));
                    xmlWriter.WriteElementString(XML_BITOFFSDATA, System.Xml.XmlConvert.ToString(this.BitOffsData));
                }
                // MapInfoData is written only when true; on load a missing element means false.
                if (MapInfoData) { xmlWriter.WriteElementString(XML_MAPINFODATA, System.Xml.XmlConvert.ToString(MapInfoData)); }
                xmlWriter.WriteEndElement();
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Creates a new dummy IO from xml node.
        /// </summary>
        /// <param name="aliasDevice"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        public static EsiFsoeAliasDeviceIO FromXml(EsiFsoeAliasDevice aliasDevice, XmlNode node)
        {
            // Throws if the node is not an IO element.
            if (EsiFsoeAliasDeviceIO.XML_ROOT != node.Name)
            {
                throw new System.ArgumentException(
                    string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.EsiFsoeAliasDevice_FromXml_RootElementNotExpect,
                    EsiFsoeAliasDeviceIO.XML_ROOT));
            }

            uint? index = null,
                  subIndex = null;
            string name = null;
            IoDirection? direction = null;
            bool mapInfoData = false;

            // Only name, index, subindex, direction and MapInfoData are read back; data type,
            // sizes and offsets are taken from the device description instead. Unknown elements
            // are ignored and a repeated element keeps its last value.
            foreach (XmlNode child in node.ChildNodes)
            {
                switch (child.Name)
                {
                    case XML_NAME:
                        name = (child is XmlElement && !(child as XmlElement).IsEmpty) ? child.InnerText : string.Empty;
                        break;
                    case XML_INDEX:
                        // Malformed numbers or unknown directions throw here rather than being
                        // skipped.
                        index = XmlConvert.ToUInt32(child.InnerText);
                        break;
                    case XML_SUBINDEX:
                        subIndex = XmlConvert.ToUInt32(child.InnerText);
                        break;
                    case XML_DIRECTION:
                        direction = (IoDirection)System.Enum.Parse(typeof(IoDirection), child.InnerText);
                        break;
                    case XML_MAPINFODATA:
                        mapInfoData = XmlConvert.ToBoolean(child.InnerText);
                        break;
                    default:
                        break;
                }
            }

            EsiFsoeAliasDeviceIO io = null;
            // Returns null when index, subindex or direction is missing, so callers must handle a
            // null IO.
            if (index.HasValue && subIndex.HasValue && direction.HasValue)
            {
                io = new EsiFsoeAliasDeviceIO(aliasDevice, name, index.Value, subIndex.Value, direction.Value, mapInfoData);
            }
            return io;
        }
    }
}
