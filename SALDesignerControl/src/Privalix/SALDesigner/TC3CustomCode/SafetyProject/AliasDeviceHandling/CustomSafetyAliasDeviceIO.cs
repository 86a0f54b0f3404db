/*
 * Models one user-defined IO of a safety alias device and converts it to and from an XML "IO"
 * element. Most values are plain fields filled by the constructor chain, by FromXml or by
 * CopyFrom, while the safety type and channel are derived from the parent device unless the IO is
 * protocol data. FunctionId combines cached x86 hash codes of the name and data type with the bit
 * size and an offset. The BaseName and DataType setters clear those caches whenever the value
 * changes, so the id follows edits. WriteXml and FromXml share the same element names, and FromXml
 * starts from the bare protected constructor and fills only the elements it finds.
 */
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public class CustomSafetyAliasDeviceIO : IAliasDeviceIO
    {

        public const string XML_ROOT = "IO";
        private const string XML_NAME = "Name";
        private const string XML_DIRECTION = "Direction";
        private const string XML_SAFETYTYPE = "SafetyType";
        private const string XML_BITSIZE = "BitSize";
        private const string XML_DATATYPE = "DataType";
        private const string XML_BITOFFSMESSAGE = "BitOffsMessage";
        private const string XML_BITOFFSDATA = "BitOffsData";
        private const string XML_ISSAFETIMER = "IsSafeTimer";

        

        //members that can not be calculated out of members above without 
        // a complete detour.
        private string mBaseName;
        /// <summary>
        /// Cached hash of mBaseName, where null means not yet computed or cleared by the BaseName
        /// setter.
        /// </summary>
        private int? mBaseNameX86HashCode;
        private IoDirection mIoDirection;
        private int mBitSize;
        private string mDataType;
        /// <summary>
        /// Cached hash of mDataType, where null means not yet computed or cleared by the DataType
        /// setter.
        /// </summary>
        private int? mDataTypeX86HashCode;
        private int mBitOffsMessage;
        private int mBitOffsData;

        // a reference to the parent alias device 
        private SafetyAliasDevice mAliasDevice;


        private bool mIsSafeTimer;
        /// <summary>
        /// When true, SafetyType reports ProtocolData instead of the parent device's type, which in
        /// turn decides whether Channel returns a channel.
        /// </summary>
        private bool IsProtocolData { get; set; }


        #region IAliasDeviceIO

        public string BaseName
        {
            get
            {
                return mBaseName;
            }
            set
            {
                // Only a real change clears the cached hash, so assigning the same name again
                // keeps it, and FunctionId recomputes it lazily on its next read.
                if (value != mBaseName)
                {
                    mBaseName = value;
                    mBaseNameX86HashCode=null;
                }
            }
        }


        /// <summary>
        /// Name is only an alias of BaseName, so setting either one clears the same hash cache.
        /// </summary>
        public string Name {
            get
            {
                return BaseName;
            }
            set
            {
                BaseName= value;
            }
        }

        public bool HasUserDefinedName
        {
            get
            {
                return true;
            }
        }

        
        public IAliasDeviceChannel Channel
        {
            // An IO whose safety type has no SafetyAny bit belongs to no channel, and every other
            // IO maps to index 0 of the parent's channel list, which must then hold at least one
            // entry.
            get { return ((SafetyType & IoSafetyType.SafetyAny)==0)? null : mAliasDevice.Channels[0];  /*return always the one and only channel*/ }
            // Assignments are ignored, because the channel is always derived from the safety type.
            set { } // it does not make sense to set the channel after construction, cause we have not to much freedom
        }

        public IoDirection Direction
        {
            get { return mIoDirection; }
            set { mIoDirection = value; }
        }

        public IoSafetyType SafetyType
        {   // if this is no protocol data, than it is the safety type of the whole alias device 
            get { return IsProtocolData ? IoSafetyType.ProtocolData : mAliasDevice.SafetyType; }
        }

        public int BitSize
        {
            get { return mBitSize; }
            set { mBitSize = value; }
        }

        public bool IsSigned
        {
            // IsSigned and IsFloating are both derived from the DataType string on each read.
            get { return TcDataTypeConverter.IsSigned(DataType); }
        }

        public bool IsFloating
        {
            get { return TcDataTypeConverter.IsFloating(DataType); }
        }

        public string DataType
        {
            get { return mDataType; }
            set {
                if (value != mDataType)
                {
                    mDataType = value;
                    mDataTypeX86HashCode = null;
                }
            }
        }
        public int FunctionId
        {
            get {

                // initializer are calculated at demand.
                // so this leads to create some instances just to get the hash from functionid calculation helper...
                try
                {
                    // Each hash is computed on first use and then kept until the matching setter
                    // changes its string.
                    if (!mBaseNameX86HashCode.HasValue)
                    {
                        mBaseNameX86HashCode = FunctionIdCalculationHelper.Instance.GetX86HashCodeOf(mBaseName);
                    }
                    if (!mDataTypeX86HashCode.HasValue)
                    {
                        mDataTypeX86HashCode = FunctionIdCalculationHelper.Instance.GetX86HashCodeOf(mDataType);
                    }
                }
                catch (System.Exception e)
                {        
                    throw e;
                }

                int hashCodeOfBaseName = mBaseNameX86HashCode.Value;
                int hashCodeOfDataType = mDataTypeX86HashCode.Value;
                // The bit size is shifted into the upper 16 bits, so it mixes with different bits
                // than small offsets do; for example, 16 bits becomes 0x100000.
                int sizeInBit = mBitSize << 16;
                // A non-negative data offset is used as it is; otherwise the bitwise complement of
                // the message offset is used, so message offset 0 gives -1 and 8 gives -9, which
                // keeps these values apart from data offsets.
                int Offset = mBitOffsData >= 0 ? mBitOffsData : ~mBitOffsMessage;
                // The four parts are XORed, so the order of the parts does not matter, and
                // different combinations can yield the same id.
                return hashCodeOfBaseName ^ hashCodeOfDataType ^ sizeInBit ^ Offset;

            }
        }

        public int BitOffsMessage
        {
            get { return mBitOffsMessage; }
            set { mBitOffsMessage = value; }
        }

        public int BitOffsData
        {
            get { return mBitOffsData; }
            set { mBitOffsData = value; }
        }

        public AliasDevice AliasDevice
        {
            get { return mAliasDevice; }
        }



        public bool IsSafeTimer
        {
            get { return mIsSafeTimer; }
            set { mIsSafeTimer = value; }
        }

        public bool IsChannelsModuleFault
        {
            get { return false; }
        }

        public bool IsChannelsErrorAck
        {
            get { return false; }
        }

        #endregion

#region own implementation details

        /// <summary>
        /// Constructor, that not a makes sense.
        /// We construct a new io correctly with a given direction, data type etc.
        /// We do not create a incomplete useless object...
        /// </summary>
        protected CustomSafetyAliasDeviceIO(SafetyAliasDevice safetyAliasDevice )
        {
            mAliasDevice = safetyAliasDevice;
        
        }

        /// <summary>
        /// The constructors chain from most to fewest arguments: the seven-argument form sets all
        /// values with an empty name and no timer flag, and the longer forms then overwrite the
        /// name and the timer flag.
        /// </summary>
        public CustomSafetyAliasDeviceIO(SafetyAliasDevice safetyAliasDevice, 
            IoDirection direction, bool isProtocolData, string dataType, 
            int bitSize, int bitOffsMessage, int bitOffsData, string name, bool isSafeTimer)
            : this(safetyAliasDevice, direction, isProtocolData, dataType, bitSize, bitOffsMessage, bitOffsData, name)
        {
            mIsSafeTimer = isSafeTimer;
        }

        public CustomSafetyAliasDeviceIO(SafetyAliasDevice safetyAliasDevice, 
            IoDirection direction, bool isProtocolData, string dataType, 
            int bitSize, int bitOffsMessage, int bitOffsData, string name)
            : this(safetyAliasDevice, direction, isProtocolData, dataType, bitSize, bitOffsMessage, bitOffsData)
        {
            BaseName = name;
        }

        public CustomSafetyAliasDeviceIO(SafetyAliasDevice safetyAliasDevice, 
            IoDirection direction, bool isProtocolData, string dataType, 
            int bitSize, int bitOffsMessage, int bitOffsData)
            : this(safetyAliasDevice)
        {


            // The name starts out empty here, and the eight- and nine-argument constructors
            // replace it afterwards.
            BaseName = string.Empty ;
            DataType = dataType;
            mIoDirection = direction;
            mBitSize = bitSize;
            mBitOffsMessage = bitOffsMessage;
            mBitOffsData = bitOffsData;
            IsProtocolData = isProtocolData;
            IsSafeTimer = false;
        }

        /// <summary>
        /// This constructor is useful, when we use the copy & paste feature.
        /// 
        /// Cause there is a member safetyAliasDevice that must be assigned on creation, we
        /// need either a set member or a new constructor...
        /// </summary>
        public CustomSafetyAliasDeviceIO(SafetyAliasDevice safetyAliasDevice, 
            CustomSafetyAliasDeviceIO toCopy)
            : this(safetyAliasDevice, toCopy.Direction, toCopy.IsProtocolData,
                   toCopy.DataType, toCopy.BitSize, toCopy.mBitOffsMessage, toCopy.mBitOffsData,
                   toCopy.Name, toCopy.IsSafeTimer)
        {
            
        }


        /// <summary>
        /// Writes one IO element with the children Name, DataType, Direction, SafetyType, BitSize,
        /// BitOffsMessage and BitOffsData, plus IsSafeTimer when it is set; any exception from the
        /// writer is caught and reported as false, which may leave a partly written element.
        /// </summary>
        public bool WriteXml(XmlWriter xmlWriter)
        {
            bool retval = true;

            try
            {
                xmlWriter.WriteStartElement(XML_ROOT);

                xmlWriter.WriteStartElement(XML_NAME);
                // A blank or whitespace-only name produces an empty Name element, which FromXml
                // reads back as an empty string.
                if (!string.IsNullOrWhiteSpace(Name))
                {
                    xmlWriter.WriteValue(Name);
                }
                xmlWriter.WriteEndElement();

                xmlWriter.WriteElementString(XML_DATATYPE, DataType);
                xmlWriter.WriteElementString(XML_DIRECTION, Direction.ToString());
                // This is the derived value, so for a non-protocol IO it records the parent
                // device's type at the time of writing, and FromXml uses it only to restore the
                // protocol-data flag.
                xmlWriter.WriteElementString(XML_SAFETYTYPE, SafetyType.ToString());
                xmlWriter.WriteElementString(XML_BITSIZE, BitSize.ToString());
                xmlWriter.WriteElementString(XML_BITOFFSMESSAGE, BitOffsMessage.ToString());
                xmlWriter.WriteElementString(XML_BITOFFSDATA, BitOffsData.ToString());

                // write timer tag only if needed
                if (IsSafeTimer)
                {
                    // The tag is left out when false, and FromXml then keeps IsSafeTimer at its
                    // default of false.
                    xmlWriter.WriteElementString(XML_ISSAFETIMER, XmlConvert.ToString(IsSafeTimer));
                }


                xmlWriter.WriteEndElement();
            }
            catch
            {
                retval = false;
            }

            return retval;
        }


        /// <summary>
        /// Parses a string that holds a single IO element. A root element with another name throws
        /// ArgumentException, and malformed XML, unknown enum names or non-integer numbers throw
        /// from their parsers. Unknown child elements are ignored, and missing ones keep their
        /// defaults: a null name and data type, zero sizes and offsets, and the default direction.
        /// </summary>
        public static CustomSafetyAliasDeviceIO FromXml(SafetyAliasDevice aliasDevice, string xml)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, external resources referenced by the input are not fetched while
            // loading.
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(xml);


            XmlElement rootElement = xmlDocument.DocumentElement;

            if (rootElement.Name != CustomSafetyAliasDeviceIO.XML_ROOT)
            {
                throw new System.ArgumentException(string.Format("The root element is not the expected \"{0}\".", 
                    CustomSafetyAliasDeviceIO.XML_ROOT));
            }

            // The protected constructor only attaches the parent device, and every other value
            // comes from the child elements read below.
            CustomSafetyAliasDeviceIO customAliasDeviceIO = new CustomSafetyAliasDeviceIO(aliasDevice);

            foreach (XmlNode childNode in rootElement.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case XML_NAME:
                    string name = string.Empty;
                    // Nodes that are not elements, and self-closing elements, give an empty name.
                    if(childNode is System.Xml.XmlElement && !(childNode as System.Xml.XmlElement).IsEmpty)
                    {
                        name = childNode.InnerText;
                    }
                    customAliasDeviceIO.Name = name;
                    break;
                    case XML_DATATYPE:
                    // DataType is read with InnerXml, unlike the other elements that use
                    // InnerText, so escaped characters stay in their escaped form.
                    customAliasDeviceIO.DataType = childNode.InnerXml;
                    break;
                    case XML_DIRECTION:
                    customAliasDeviceIO.Direction = (IoDirection)System.Enum.Parse(typeof(IoDirection), childNode.InnerText);
                    break;
                    case XML_SAFETYTYPE:
                    // Only the protocol-data flag is kept; any other safety type name is still
                    // parsed, so an unknown name throws, but the value is then dropped because it
                    // comes from the parent device.
                    customAliasDeviceIO.IsProtocolData = (IoSafetyType.ProtocolData == (IoSafetyType)System.Enum.Parse(typeof(IoSafetyType), childNode.InnerText));
                    break;
                    case XML_BITSIZE:
                    customAliasDeviceIO.BitSize = int.Parse(childNode.InnerText);
                    break;
                    case XML_BITOFFSMESSAGE:
                    customAliasDeviceIO.BitOffsMessage = int.Parse(childNode.InnerText);
                    break;
                    case XML_BITOFFSDATA:
                    customAliasDeviceIO.BitOffsData = int.Parse(childNode.InnerText);
                    break;
                    case XML_ISSAFETIMER:
                    // The flag is parsed with the project's own bool parser, not XmlConvert,
                    // although WriteXml writes it with XmlConvert.
                    customAliasDeviceIO.IsSafeTimer = StringParsing.ParseBool(childNode.InnerText);
                    break;
                }
            }


            return customAliasDeviceIO;
        }

        

        /// <summary>
        /// Copys all the members from another object, except mAliasDevice.
        /// Because this object already exists and can not be changed anymore.
        /// </summary>
        /// <param name="other">an object that will be used to copy from.</param>
        internal void CopyFrom(CustomSafetyAliasDeviceIO other)
        {
            // Copying goes through the setters, so a changed name or data type clears the cached
            // hashes, while the parent device, and with it the derived safety type and channel,
            // stays that of this object.
            Name = other.Name;
            Direction = other.Direction;
            BitSize = other.BitSize;
            DataType = other.DataType;
            BitOffsMessage = other.BitOffsMessage;
            BitOffsData = other.BitOffsData;
            IsProtocolData = other.IsProtocolData;
            IsSafeTimer = other.IsSafeTimer;
        }
#endregion 
    }
}
