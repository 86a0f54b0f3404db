/*
 * Describes one IO of a device: its direction, data type, bit size, bit offsets in the message and
 * in the data, and an optional user name that overrides a base name. The safety type comes from
 * the owning device, except that protocol data reports ProtocolData. WriteXml stores these values
 * as child elements of an "IO" element. FromXml rebuilds an entry from such an element and marks
 * it as a loaded dummy, so its Name comes only from the stored name. The copy constructor carries
 * the dummy flag and the user name over to an IO of another device.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using System;
using System.Linq.Expressions;
using System.Xml;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public class LegacyKlFsoeAliasDeviceIO : IAliasDeviceIO
    {
        public const string XML_ROOT = "IO";
        private const string XML_NAME = "Name";
        private const string XML_DIRECTION = "Direction";
        private const string XML_SAFETYTYPE = "SafetyType";
        private const string XML_BITSIZE = "BitSize";
        private const string XML_DATATYPE = "DataType";
        private const string XML_BITOFFSMESSAGE = "BitOffsMessage";
        private const string XML_BITOFFSDATA = "BitOffsData";

        private string mBaseName;
        private string mUserDefinedName;
        private IoDirection mDirection;
        private int mBitSize;
        private string mDataType;
        private int mBitOffsMessage;
        private int mBitOffsData;
        private LegacyKlFsoeAliasDevice mAliasDevice;

        /// <summary>
        /// Decides whether SafetyType reports ProtocolData instead of the device's type. FromXml
        /// sets it by comparing the stored SafetyType text with ProtocolData.
        /// </summary>
        private bool IsProtocolData { get; set; }
        /// <summary>
        /// True for entries built by FromXml and for copies of them. It makes Name return the
        /// stored user name even when that name is null, instead of falling back to BaseName.
        /// </summary>
        public bool IsLoadedDummy { get; private set; }

        #region Constructors

        /// <summary>
        /// Leaves the base name, data type, sizes and offsets at their defaults. FromXml uses this
        /// constructor and then fills the fields from the XML children that are present.
        /// </summary>
        protected LegacyKlFsoeAliasDeviceIO(LegacyKlFsoeAliasDevice aliasDevice)
        {
            LegacyKlFsoeAliasDevice = aliasDevice;
            mUserDefinedName = null;
        }

        public LegacyKlFsoeAliasDeviceIO(LegacyKlFsoeAliasDevice aliasDevice, IoDirection direction, bool isProtocolData, string dataType, int bitSize, int bitOffsMessage, int bitOffsData)
            : this(aliasDevice)
        {
            // BaseName starts empty rather than null, so Name gives "" until a name is set.
            mBaseName = string.Empty;
            DataType = dataType;
            Direction = direction;
            IsProtocolData = isProtocolData;
            BitSize = bitSize;
            BitOffsMessage = bitOffsMessage;
            BitOffsData = bitOffsData;
        }

        public LegacyKlFsoeAliasDeviceIO(LegacyKlFsoeAliasDevice aliasDevice, IoDirection direction, bool keepOldNameIfCompatible, string dataType, int bitSize, int bitOffsMessage, int bitOffsData, string name)
            : this(aliasDevice, direction, keepOldNameIfCompatible, dataType, bitSize, bitOffsMessage, bitOffsData)
        {
            // The other constructor has already set the base name to empty; this replaces it with
            // the given name.
            mBaseName = name;
        }

        /// <summary>
        /// The copy belongs to the device passed in, not to toCopy's device, so its SafetyType and
        /// Channel are resolved against the new device.
        /// </summary>
        public LegacyKlFsoeAliasDeviceIO(LegacyKlFsoeAliasDevice aliasDevice, LegacyKlFsoeAliasDeviceIO toCopy)
            : this(aliasDevice, toCopy.Direction, toCopy.IsProtocolData, toCopy.DataType, toCopy.BitSize, toCopy.BitOffsMessage, toCopy.BitOffsData, toCopy.BaseName)
        {
            IsLoadedDummy = toCopy.IsLoadedDummy;
            // The raw field is copied rather than Name, so a null name on a loaded dummy stays
            // null instead of becoming the base name.
            mUserDefinedName = toCopy.mUserDefinedName;
        }
        #endregion

        #region Properties
        public string BaseName
        {
            get
            {
                return mBaseName;
            }
            protected set
            {
                mBaseName = value;
            }
        }

        public string Name
        {
            get
            {
                // A user name wins when one is set. For a loaded dummy the user name is returned
                // even when it is null, for example for a stored empty <Name/> element.
                if ((null != mUserDefinedName) || IsLoadedDummy)
                {
                    return mUserDefinedName;
                }

                return BaseName;
            }
            set
            {
                // Assigning the base name itself clears the override. With BaseName "X", setting
                // "X" makes HasUserDefinedName false, and setting "Y" makes it true.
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

        public bool HasUserDefinedName
        {
            get { return mUserDefinedName != null; }
        }

        public IAliasDeviceChannel Channel
        {
            get
            {
                // The device's first channel is returned only for a safety IO that has a non-blank
                // name and a non-blank data type; any other IO gets null.
                if ((0 != (SafetyType & IoSafetyType.SafetyAny)) && !string.IsNullOrWhiteSpace(Name) && !string.IsNullOrWhiteSpace(DataType))
                {
                    return mAliasDevice.Channels[0];
                }

                return null;
            }
            // The channel is derived from the IO's state, so assignments are ignored.
            set
            {

            }
        }

        public IoDirection Direction
        {
            get
            {
                return mDirection;
            }
            protected set
            {
                mDirection = value;
            }
        }

        public IoSafetyType SafetyType
        {
            get
            {
                if (IsProtocolData)
                {
                    return IoSafetyType.ProtocolData;
                }

                return mAliasDevice.SafetyType;
            }
        }

        public int BitSize
        {
            get
            {
                return mBitSize;
            }
            protected set
            {
                mBitSize = value;
            }
        }

        public bool IsSigned
        {
            get
            {
                return TcDataTypeConverter.IsSigned(DataType);
            }
        }

        public bool IsFloating
        {
            get
            {
                return TcDataTypeConverter.IsFloating(DataType);
            }
        }

        public string DataType
        {
            get
            {
                return mDataType;
            }
            protected set
            {
                mDataType = value;
            }
        }

        public int FunctionId
        {
            get
            {
                // This is the direction's hash code, combined below with the size and offset.
                var directionId = Direction.GetHashCode();
                // The shift binds tighter than the OR, so the bit size fills the upper 16 bits and
                // the message offset the lower ones. For example, BitSize 1 and BitOffsMessage 8
                // give 0x10008. An offset of 65536 or more would overlap the size bits.
                var typeId = BitSize << 16 | BitOffsMessage;

                return directionId ^ typeId;
            }
        }

        public int BitOffsMessage
        {
            get
            {
                return mBitOffsMessage;
            }
            protected set
            {
                mBitOffsMessage = value;
            }
        }

        public int BitOffsData
        {
            get
            {
                return mBitOffsData;
            }
            protected set
            {
                mBitOffsData = value;
            }
        }

        public AliasDevice AliasDevice
        {
            get { return this.LegacyKlFsoeAliasDevice; }
        }

        public bool IsSafeTimer
        {
            get { return false; }
        }

        public bool IsChannelsModuleFault
        {
            get { return false; }
        }

        public bool IsChannelsErrorAck
        {
            get { return false; }
        }

        public LegacyKlFsoeAliasDevice LegacyKlFsoeAliasDevice
        {
            get
            {
                return mAliasDevice;
            }
            protected set
            {
                mAliasDevice = value;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Any exception is swallowed and reported as false. In that case the writer may be left
        /// with a partly written IO element.
        /// </summary>
        public bool WriteXml(XmlWriter xmlWriter)
        {
            bool returnCode = true;

            try
            {
                xmlWriter.WriteStartElement(XML_ROOT);
                
                // When the name is blank, an empty Name element is written. FromXml reads an empty
                // element back as a null user name.
                xmlWriter.WriteStartElement(XML_NAME);

                if (!string.IsNullOrWhiteSpace(Name))
                {
                    xmlWriter.WriteValue(Name);
                }

                xmlWriter.WriteEndElement();

                xmlWriter.WriteElementString(XML_DATATYPE, DataType);

                xmlWriter.WriteElementString(XML_DIRECTION, Direction.ToString());

                // The computed safety type is stored. On load it only serves to tell whether the
                // IO is protocol data, because otherwise the type comes from the device.
                xmlWriter.WriteElementString(XML_SAFETYTYPE, SafetyType.ToString());

                xmlWriter.WriteElementString(XML_BITSIZE, XmlConvert.ToString(BitSize));
                
                xmlWriter.WriteElementString(XML_BITOFFSMESSAGE, XmlConvert.ToString(BitOffsMessage));
                
                xmlWriter.WriteElementString(XML_BITOFFSDATA, XmlConvert.ToString(BitOffsData));

                xmlWriter.WriteEndElement();
            }
            catch
            {
                returnCode = false;
            }

            return returnCode;
        }

        /// <summary>
        /// Throws ArgumentException if the node is not an "IO" element. Unknown children are
        /// skipped, and missing ones leave defaults (null strings, zero sizes and offsets).
        /// Enum.Parse throws on an unknown direction or safety type name, and XmlConvert.ToInt32
        /// throws FormatException on a malformed number.
        /// </summary>
        public static LegacyKlFsoeAliasDeviceIO FromXml(LegacyKlFsoeAliasDevice aliasDevice, XmlNode node)
        {
            if (XML_ROOT != node.Name)
            {
                throw new ArgumentException(string.Format(ErrorLists.LegacyKlFsoeAliasDevice_FromXml_RootElementNotExpect, XML_ROOT));
            }

            LegacyKlFsoeAliasDeviceIO result = new LegacyKlFsoeAliasDeviceIO(aliasDevice);

            // The dummy flag is set before the children are read, so Name uses only the stored
            // name and never BaseName, which stays null here.
            result.IsLoadedDummy = true;

            foreach (XmlNode childNode in node.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case XML_NAME:
                        string newName = null;

                        // A self-closing or empty <Name/> element leaves the name null; otherwise
                        // its inner text becomes the user name.
                        if ((childNode is XmlElement) && !((childNode as XmlElement).IsEmpty))
                        {
                            newName = childNode.InnerText;
                        }

                        result.mUserDefinedName = newName;
                        break;
                    case XML_DATATYPE:
                        result.DataType = childNode.InnerXml;
                        break;
                    case XML_DIRECTION:
                        result.Direction = (IoDirection)Enum.Parse(typeof(IoDirection), childNode.InnerText);
                        break;
                    case XML_SAFETYTYPE:
                        // The parameter "IsProtocolData" is used to control the value of "SafetyType", that is read-only.
                        result.IsProtocolData = Enum.Parse(typeof(IoSafetyType), childNode.InnerText).Equals(IoSafetyType.ProtocolData);
                        break;
                    case XML_BITSIZE:
                        result.BitSize = XmlConvert.ToInt32(childNode.InnerText);
                        break;
                    case XML_BITOFFSMESSAGE:
                        result.BitOffsMessage = XmlConvert.ToInt32(childNode.InnerText);
                        break;
                    case XML_BITOFFSDATA:
                        result.BitOffsData = XmlConvert.ToInt32(childNode.InnerText);
                        break;
                    default:
                        break;
                }
            }

            return result;
        }
        #endregion
    }
}
