/*
 * Models one standard IO of a standard alias device: its name, direction, data type, bit size and
 * bit offset, plus its XML persistence. Direction and the permitted data types are both derived
 * from the owning device's subtype, so the device must be set before anything else is read. Data
 * type and bit size change only through the SetDataType overloads, which accept a pair only if it
 * appears in the subtype's list of possible types. WriteXml and LoadXml round-trip the same four
 * elements. FromXml builds a fresh IO with defaults, which LoadXml then overwrites. FunctionId
 * combines a cached hash of the data type with the bit size and the direction.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;

    /// <summary>
    /// Standard#:AliasDevice IO class.
    /// </summary>
    public class StandardAliasDeviceIO : IAliasDeviceIO
    {
        #region Parameters
        /// <summary>
        /// Owning device. Its Type.SubType drives Direction, the possible data types and the
        /// default data type.
        /// </summary>
        private StandardAliasDevice mAliasDevice;
        private StandardAliasDeviceChannel mChannel;
        /// <summary>
        /// Set once in the constructor to the direction text, In or Out, and used as the fallback
        /// name.
        /// </summary>
        private string mBaseName;
        /// <summary>
        /// Null means the IO has no name of its own, and Name then returns BaseName.
        /// </summary>
        private string mUserDefinedName;
        #endregion Parameters

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="StandardAliasDeviceIO"/> class.
        /// </summary>
        /// <param name="aliasDevice">The alias device.</param>
        public StandardAliasDeviceIO(StandardAliasDevice aliasDevice, int bitOffs, string name)
        {
            // Must be assigned first, because Direction, read on the next line, uses this device's
            // subtype and throws for an unknown subtype.
            mAliasDevice = aliasDevice;
            mBaseName = this.Direction.ToString();
            Name = name;
            // This single offset serves as both BitOffsMessage and BitOffsData.
            mBitOffs = bitOffs;

            // Starts with the subtype's default pair, for example UINT with 16 bits for an analog
            // subtype. DataType and BitSize are still null and 0 at this point.
            this.SetDataType(GetDefaultDataTyp());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StandardAliasDeviceIO"/> class.
        /// </summary>
        /// <param name="aliasDevice">The alias device.</param>
        /// <param name="copyFromIO">The copy from IO.</param>
        public StandardAliasDeviceIO(StandardAliasDevice aliasDevice, StandardAliasDeviceIO copyFromIO) : this(aliasDevice, copyFromIO.BitOffsMessage, copyFromIO.Name)
        {
            // Then tries the source's data type. If this device's subtype does not allow that
            // pair, SetDataType returns false and the default set by the chained constructor
            // stays.
            Name = copyFromIO.Name;
            this.SetDataType(copyFromIO.DataType, copyFromIO.BitSize);
        }
        #endregion Constructor

        #region Properties
        public const string XML_ROOT = "IO";

        private const string XML_NAME = "Name";
        private const string XML_BITSIZE = "BitSize";
        private const string XML_DATATYPE = "DataType";
        private const string XML_BITOFFSMESSAGE = "BitOffsMessage";

        public string BaseName { get { return mBaseName; } }

        public string Name
        {
            // A blank name of its own falls back to BaseName.
            get { return string.IsNullOrWhiteSpace(mUserDefinedName) ? this.BaseName : mUserDefinedName; }
            set
            {
                // Assigning the base name, for example In on an input device, clears the own name,
                // so HasUserDefinedName becomes false. Assigning null clears it too.
                if (value != this.BaseName)
                {
                    mUserDefinedName = value;
                }
                else
                {
                    mUserDefinedName = null;
                }
            }
        }

        public bool HasUserDefinedName { get { return mUserDefinedName != null; } }

        /// <summary>
        /// The as cast stores null for any channel that is not a StandardAliasDeviceChannel.
        /// </summary>
        public IAliasDeviceChannel Channel { get { return mChannel; } set { mChannel = value as StandardAliasDeviceChannel; } }

        public IoDirection Direction
        {
            get
            {
                // In_* subtypes map to In and Out_* subtypes map to Out. Any other subtype throws,
                // which also makes the constructor throw.
                switch ((StandardAliasDevice.StandardAliasDeviceSubType)this.AliasDevice.Type.SubType)
                {
                    case StandardAliasDevice.StandardAliasDeviceSubType.In_1:
                    case StandardAliasDevice.StandardAliasDeviceSubType.In_Analog:
                    case StandardAliasDevice.StandardAliasDeviceSubType.In_Float:
                    case StandardAliasDevice.StandardAliasDeviceSubType.In_Array:
                        return IoDirection.In;

                    case StandardAliasDevice.StandardAliasDeviceSubType.Out_1:
                    case StandardAliasDevice.StandardAliasDeviceSubType.Out_Analog:
                    case StandardAliasDevice.StandardAliasDeviceSubType.Out_Float:
                    case StandardAliasDevice.StandardAliasDeviceSubType.Out_Array:
                        return IoDirection.Out;

                    default:
                        throw new NotImplementedException(String.Format("SubType '{0}' not implemented yet.", this.AliasDevice.Type.SubType));
                }
            }
        }

        public IoSafetyType SafetyType { get { return IoSafetyType.Standard; } }

        public int BitSize { get { return mBitSize; } private set { mBitSize = value; } }
        public bool IsSigned { get { return TcDataTypeConverter.IsSigned(this.DataType); } }
        public bool IsFloating { get { return TcDataTypeConverter.IsFloating(this.DataType); } }

        /// <summary>
        /// Changing the data type drops the cached hash, so FunctionId recomputes it on the next
        /// read.
        /// </summary>
        public string DataType { get { return mDataType; } private set { mDataType = value; mDataTypeX86HashCode = null; } }
        /// <summary>
        /// The x86 hash of the data type string is computed once and cached. It is then XORed with
        /// BitSize and the direction's hash code, so IOs with the same type, size and direction get
        /// the same FunctionId.
        /// </summary>
        public int FunctionId { get { try { if (mDataTypeX86HashCode == null) { mDataTypeX86HashCode = FunctionIdCalculationHelper.Instance.GetX86HashCodeOf(mDataType); } } catch (Exception ex) { throw ex; } return mDataTypeX86HashCode.Value ^ this.BitSize ^ this.Direction.GetHashCode(); } }

        /// <summary>
        /// Both offsets return the same field; this IO has no separate data offset.
        /// </summary>
        public int BitOffsMessage { get { return mBitOffs; } }
        public int BitOffsData { get { return mBitOffs; } }

        public AliasDevice AliasDevice { get { return mAliasDevice; } }

        public bool IsSafeTimer { get { return false; } }
        public bool IsChannelsModuleFault { get { return false; } }
        public bool IsChannelsErrorAck { get { return false; } }

        int mBitSize;
        int mBitOffs;
        string mDataType;
        int? mDataTypeX86HashCode;
        #endregion Properties

        #region Methodes
        /// <summary>
        /// Gets the possible data types.
        /// </summary>
        /// <returns></returns>
        public List<Tuple<string, int>> GetPossibleDataTypes()
        {
            return GetPossibleDataTypes((StandardAliasDevice.StandardAliasDeviceSubType)this.AliasDevice.Type.SubType, this.DataType, this.BitSize);
        }

        /// <summary>
        /// Gets the possible data types of
        /// </summary>
        /// <param name="subtype">The subtype.</param>
        /// <param name="datatype">The datatype.</param>
        /// <param name="bitsize">The bitsize.</param>
        /// <returns></returns>
        public static List<Tuple<string, int>> GetPossibleDataTypes(StandardAliasDevice.StandardAliasDeviceSubType subtype, string datatype, int bitsize)
        {
            List<Tuple<string, int>> possibleDataTypes = new List<Tuple<string, int>>();
            
            // Each subtype lists name and bit-size pairs. SetDataType compares whole tuples, so
            // ("UINT", 16) matches but ("UINT", 32) does not.
            switch (subtype)
            {
                case StandardAliasDevice.StandardAliasDeviceSubType.In_1:
                case StandardAliasDevice.StandardAliasDeviceSubType.Out_1:
                    possibleDataTypes.Add(Tuple.Create("BIT", 1));
                    break;

                case StandardAliasDevice.StandardAliasDeviceSubType.In_Analog:
                    // Only In_Analog allows the 8-bit USINT; Out_Analog starts at UINT.
                    possibleDataTypes.Add(Tuple.Create("USINT", 8));
                    possibleDataTypes.Add(Tuple.Create("UINT", 16));
                    possibleDataTypes.Add(Tuple.Create("INT", 16));
                    possibleDataTypes.Add(Tuple.Create("UDINT", 32));
                    possibleDataTypes.Add(Tuple.Create("DINT", 32));
                    break;

                case StandardAliasDevice.StandardAliasDeviceSubType.Out_Analog:
                    possibleDataTypes.Add(Tuple.Create("UINT", 16));
                    possibleDataTypes.Add(Tuple.Create("INT", 16));
                    possibleDataTypes.Add(Tuple.Create("UDINT", 32));
                    possibleDataTypes.Add(Tuple.Create("DINT", 32));
                    break;

                case StandardAliasDevice.StandardAliasDeviceSubType.In_Float:
                    possibleDataTypes.Add(Tuple.Create("REAL", 32));
                    break;

                case StandardAliasDevice.StandardAliasDeviceSubType.Out_Float:
                    possibleDataTypes.Add(Tuple.Create("REAL", 32));
                    break;

                case StandardAliasDevice.StandardAliasDeviceSubType.In_Array:
                    // Array subtypes allow BIT and REAL in addition to the 16- and 32-bit
                    // integers, but not USINT.
                    possibleDataTypes.Add(Tuple.Create("BIT", 1));
                    possibleDataTypes.Add(Tuple.Create("UINT", 16));
                    possibleDataTypes.Add(Tuple.Create("INT", 16));
                    possibleDataTypes.Add(Tuple.Create("UDINT", 32));
                    possibleDataTypes.Add(Tuple.Create("DINT", 32));
                    possibleDataTypes.Add(Tuple.Create("REAL", 32));
                    break;
                case StandardAliasDevice.StandardAliasDeviceSubType.Out_Array:
                    possibleDataTypes.Add(Tuple.Create("BIT", 1));
                    possibleDataTypes.Add(Tuple.Create("UINT", 16));
                    possibleDataTypes.Add(Tuple.Create("INT", 16));
                    possibleDataTypes.Add(Tuple.Create("UDINT", 32));
                    possibleDataTypes.Add(Tuple.Create("DINT", 32));
                    possibleDataTypes.Add(Tuple.Create("REAL", 32));
                    break;

                default:
                    // Unknown subtypes allow only the pair passed in, so they accept whatever the
                    // caller already has.
                    possibleDataTypes.Add(Tuple.Create(datatype, bitsize));
                    break;
            }

            return possibleDataTypes;
        }

        /// <summary>
        /// Gets the possible data types of
        /// </summary>
        /// <param name="subtype">The subtype.</param>
        /// <returns></returns>
        public static List<Tuple<string, int>> GetPossibleDataTypes(StandardAliasDevice.StandardAliasDeviceSubType subtype)
        {
            // The subtype's default pair fills the fallback entry of the list.
            Tuple<string, int> defaultDataTyp = GetDefaultDataTyp(subtype);
            return GetPossibleDataTypes(subtype, defaultDataTyp.Item1, defaultDataTyp.Item2);
        }

        /// <summary>
        /// Gets the default data typ.
        /// </summary>
        /// <returns></returns>
        public Tuple<string, int> GetDefaultDataTyp()
        {
            // Passing the current type and size means an unknown subtype keeps what it already
            // has.
            return GetDefaultDataTyp((StandardAliasDevice.StandardAliasDeviceSubType)this.AliasDevice.Type.SubType, this.DataType, this.BitSize);
        }

        /// <summary>
        /// Gets the default data typ of the eiven subtype.
        /// </summary>
        /// <returns></returns>
        public static Tuple<string, int> GetDefaultDataTyp(StandardAliasDevice.StandardAliasDeviceSubType subtype, string datatype, int bitsize)
        {
            switch (subtype)
            {
                case StandardAliasDevice.StandardAliasDeviceSubType.In_1:
                case StandardAliasDevice.StandardAliasDeviceSubType.Out_1:
                    return (Tuple.Create("BIT", 1));

                case StandardAliasDevice.StandardAliasDeviceSubType.In_Analog:
                case StandardAliasDevice.StandardAliasDeviceSubType.Out_Analog:
                    return (Tuple.Create("UINT", 16));

                case StandardAliasDevice.StandardAliasDeviceSubType.In_Float:
                case StandardAliasDevice.StandardAliasDeviceSubType.Out_Float:
                    return (Tuple.Create("REAL", 32));

                case StandardAliasDevice.StandardAliasDeviceSubType.In_Array:
                case StandardAliasDevice.StandardAliasDeviceSubType.Out_Array:
                    // Arrays default to UINT with 16 bits, like the analog subtypes.
                    return (Tuple.Create("UINT", 16));

                default:
                    return (Tuple.Create(datatype, bitsize));
            }
        }

        /// <summary>
        /// Gets the default data typ of the eiven subtype.
        /// </summary>
        /// <param name="subtype">The subtype.</param>
        /// <returns></returns>
        public static Tuple<string, int> GetDefaultDataTyp(StandardAliasDevice.StandardAliasDeviceSubType subtype)
        {
            // With no current type to pass, unknown subtypes get ("----", 0).
            return GetDefaultDataTyp(subtype, "----", 0);
        }

        /// <summary>
        /// Sets the new data typ.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <returns></returns>
        public bool SetDataType(Tuple<string, int> dataType)
        {
            // Tuple equality compares both items, so a known name with the wrong bit size is
            // rejected and nothing changes.
            if (this.GetPossibleDataTypes().Contains(dataType))
            {
                // DataType is set before BitSize, and its setter clears the cached FunctionId
                // hash.
                DataType = dataType.Item1;
                BitSize = dataType.Item2;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the new data typ.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="bitSize">Size of the bit.</param>
        /// <returns></returns>
        public bool SetDataType(string dataType, int bitSize)
        {
            return this.SetDataType(Tuple.Create(dataType, bitSize));
        }

        /// <summary>
        /// Sets the new data typ if its valid.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <returns></returns>
        public bool SetDataType(string dataType)
        {
            // Takes the first listed pair with that name, so INT on an Out_Analog IO sets 16 bits.
            // A name that is not listed returns false without changing anything.
            var pair = this.GetPossibleDataTypes().FirstOrDefault(i => i.Item1 == dataType);
            if (pair == null)
            {
                return false;
            }
            return this.SetDataType(pair);
        }

        /// <summary>
        /// Writes the XML.
        /// </summary>
        /// <param name="xmlWriter">The XML writer.</param>
        public bool WriteXml(XmlWriter xmlWriter)
        {
            bool result = true;
            try
            {
                xmlWriter.WriteStartElement(StandardAliasDeviceIO.XML_ROOT);
                xmlWriter.WriteStartElement(StandardAliasDeviceIO.XML_NAME);
                // A blank name is written as an empty Name element.
                if (!string.IsNullOrWhiteSpace(this.Name))
                {
                    xmlWriter.WriteValue(this.Name);
                }
                xmlWriter.WriteEndElement();
                // The elements are written in the order Name, BitOffsMessage, DataType, BitSize.
                // LoadXml finds each one by element name, not by position.
                xmlWriter.WriteElementString(StandardAliasDeviceIO.XML_BITOFFSMESSAGE, XmlConvert.ToString(this.BitOffsMessage));
                xmlWriter.WriteElementString(StandardAliasDeviceIO.XML_DATATYPE, this.DataType);
                xmlWriter.WriteElementString(StandardAliasDeviceIO.XML_BITSIZE, XmlConvert.ToString(this.BitSize));
                xmlWriter.WriteEndElement();
            }
            catch
            {
                // Any exception from the writer is turned into a false result instead of being
                // thrown.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Loads a new Alias device from the given XML node.
        /// </summary>
        /// <param name="alias">The alias device.</param>
        /// <param name="xmlNode">The xml node.</param>
        public static StandardAliasDeviceIO FromXml(StandardAliasDevice alias, XmlNode xmlNode)
        {
            if (alias == null)
            {
                throw new ArgumentNullException("alias");
            }

            if (xmlNode == null)
            {
                throw new ArgumentNullException("xmlNode");
            }

            if (xmlNode.Name != StandardAliasDeviceIO.XML_ROOT)
            {
                throw new ArgumentException(String.Format("The root element is not the expected \"{0}\".", StandardAliasDeviceIO.XML_ROOT));
            }

            // Starts from offset 0 and no name of its own. LoadXml then fills in the stored
            // values, and a failed load yields null.
            StandardAliasDeviceIO io = new StandardAliasDeviceIO(alias, 0, null);
            return io.LoadXml(xmlNode) ? io : null;
        }

        /// <summary>
        /// Loads the XML.
        /// </summary>
        /// <param name="xmlNode">The XML node.</param>
        public bool LoadXml(XmlNode xmlNode)
        {
            if (xmlNode.Name != StandardAliasDeviceIO.XML_ROOT)
            {
                throw new ArgumentException(String.Format("The root element is not the expected \"{0}\".", StandardAliasDeviceIO.XML_ROOT));
            }

            //Name
            XmlNodeList nodeList = xmlNode.SelectNodes(StandardAliasDeviceIO.XML_NAME);
            // Exactly one Name element is required, and an empty one keeps the base name.
            if (nodeList.Count == 1)
            {
                XmlElement node = nodeList[0] as XmlElement;
                if (node != null && !node.IsEmpty && !string.IsNullOrWhiteSpace(node.InnerText))
                {
                    this.Name = node.InnerText;
                }
            }
            else
            {
                return false;
            }

            //BitOffsMessage
            nodeList = xmlNode.SelectNodes(StandardAliasDeviceIO.XML_BITOFFSMESSAGE);
            if (nodeList.Count == 1)
            {
                XmlElement node = nodeList[0] as XmlElement;
                if (node != null && !node.IsEmpty && !string.IsNullOrWhiteSpace(node.InnerText))
                {
                    // XmlConvert.ToInt32 throws a FormatException on non-integer text instead of
                    // making the method return false.
                    mBitOffs = XmlConvert.ToInt32(node.InnerText);
                }
            }
            else
            {
                // A missing offset is tolerated only for data loaded with a version below 1.4,
                // where it defaults to 0. From 1.4 on, a missing offset fails the load.
                if (this.AliasDevice.VersionLoaded < new Version(1, 4))
                {
                    mBitOffs = 0;
                }
                else if (this.AliasDevice.VersionLoaded >= new Version(1, 4))
                {
                    return false;
                }
            }

            //DataType and BitSize
            string datatype = null;
            // Stays 0 when the BitSize element is empty, which fails the final check.
            int bitsize = 0;
            nodeList = xmlNode.SelectNodes(StandardAliasDeviceIO.XML_DATATYPE);
            if (nodeList.Count == 1)
            {
                XmlElement node = nodeList[0] as XmlElement;
                if (node != null && !node.IsEmpty && !string.IsNullOrWhiteSpace(node.InnerText))
                {
                    datatype = node.InnerText;
                }
            }
            else
            {
                return false;
            }

            nodeList = xmlNode.SelectNodes(StandardAliasDeviceIO.XML_BITSIZE);
            if (nodeList.Count == 1)
            {
                XmlElement node = nodeList[0] as XmlElement;
                if (node != null && !node.IsEmpty && !string.IsNullOrWhiteSpace(node.InnerText))
                {
                    bitsize = XmlConvert.ToInt32(node.InnerText);
                }
            }
            else
            {
                return false;
            }

            // The stored pair must still be allowed by the device's subtype: USINT with 8 bits
            // loads for In_Analog but returns false for Out_Analog. The name and offset are
            // already applied when this returns false.
            return bitsize > 0 && !string.IsNullOrWhiteSpace(datatype) && this.SetDataType(datatype, bitsize);
        }
        #endregion Methodes
    }
}
