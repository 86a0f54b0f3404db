/*
 * Represents one mapped entry of a PDO: an Id attribute plus child elements for name, alias, data
 * type, bit offset and size, safe-timer flag, index, subindex and map-info flag. Each value lives
 * in a nullable field or sentinel with a matching Specified property, while its public property
 * falls back to 0, false or BIT when unset. Load clears every field, reads the Id attribute, then
 * reads the child elements in a fixed order, each followed by a count check and an early return
 * once the shared ConversionMessages reports failure. Write checks the required values and emits
 * one Element, with optional children only when they are specified.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class PdoItem
        : SerializationIdElement
    {
        #region Constants

        /// <summary>
        /// Used both when writing the item and by Pdo when selecting item nodes, so changing it
        /// affects loading and writing at once.
        /// </summary>
        public const string XML_NAME = "Element";
        private const string XML_ATTRIBUTE_NAME_ID = "Id";

        private const string XML_ELEMENT_NAME_NAME = "Name";
        private const string XML_ELEMENT_NAME_ALIAS = "Alias";
        private const string XML_ELEMENT_NAME_TYPE = "Type";
        private const string XML_ELEMENT_NAME_BITOFFS = "BitOffset";
        private const string XML_ELEMENT_NAME_BITSIZE = "BitSize";
        private const string XML_ELEMENT_NAME_ISSAFETIMER = "IsSafeTimer";
        private const string XML_ELEMENT_NAME_INDEX = "Index";
        private const string XML_ELEMENT_NAME_SUBINDEX = "SubIndex";
        private const string XML_ELEMENT_NAME_MAPINFODATA = "MapInfoData";

        #endregion

        #region Properties

        /// <summary>
        /// Null when the parent is not a Pdo.
        /// </summary>
        public Pdo Pdo => Parent as Pdo;

        public RxPdo RxPdo => Parent as RxPdo;

        public TxPdo TxPdo => Parent as TxPdo;

        /// <summary>
        /// Direction comes only from the parent's runtime type: under an RxPdo the item reports
        /// IsInput, under a TxPdo IsOutput, and under any other parent neither.
        /// </summary>
        public bool IsInput => RxPdo != null;

        public bool IsOutput => TxPdo != null;

        /// <summary>
        /// Both null and empty count as unspecified, so an empty Name element loads but then fails
        /// the check in Write.
        /// </summary>
        public bool NameSpecified => !string.IsNullOrEmpty(Name);
        public string Name { get; internal set; }

        public bool AliasSpecified => !string.IsNullOrEmpty(Alias);
        public string Alias { get; private set; }

        /// <summary>
        /// Unknown marks an unset type and the getter hides it by returning BIT, so test
        /// TypeSpecified rather than comparing Type with Unknown; setting Unknown through the
        /// setter clears the type.
        /// </summary>
        public bool TypeSpecified => mType != TypeEnum.Unknown;
        public TypeEnum Type
        {
            get => mType == TypeEnum.Unknown ? TypeEnum.BIT : mType;
            internal set => mType = value;
        }
        
        public bool BitOffsSpecified => mBitOffs.HasValue;
        /// <summary>
        /// The numeric and flag properties below share one pattern: the nullable field records
        /// presence and the getter substitutes 0 or false.
        /// </summary>
        public int BitOffs
        {
            get => mBitOffs.HasValue ? mBitOffs.Value : 0;
            internal set => mBitOffs = value;
        }
        
        public bool BitSizeSpecified => mBitSize.HasValue;
        public int BitSize
        {
            get => mBitSize.HasValue ? mBitSize.Value : 0;
            internal set => mBitSize = value;
        }
        
        public bool IsSafeTimerSpecified => mIsSafeTimer.HasValue;
        public bool IsSafeTimer
        {
            get => mIsSafeTimer.HasValue ? mIsSafeTimer.Value : false;
            internal set => mIsSafeTimer = value;
        }

        public bool IndexSpecified => mIndex.HasValue;
        public uint Index
        {
            get => mIndex.HasValue ? mIndex.Value : 0;
            internal set => mIndex = value;
        }

        public bool SubIndexSpecified => mSubIndex.HasValue;
        public uint SubIndex
        {
            get => mSubIndex.HasValue ? mSubIndex.Value : 0;
            internal set => mSubIndex = value;
        }

        public bool MapInfoDataSpecified => mMapInfoData.HasValue;
        public bool MapInfoData
        {
            get => mMapInfoData.HasValue ? mMapInfoData.Value : false;
            internal set => mMapInfoData = value;
        }

        /// <summary>
        /// Returns a new empty list each time, since an item has no child serialization elements.
        /// </summary>
        public override IEnumerable<SerializationElement> Children => new List<SerializationElement>();

        #endregion

        #region fields

        private TypeEnum mType;
        private int? mBitOffs;
        private int? mBitSize;
        private bool? mIsSafeTimer;
        private uint? mIndex;
        private uint? mSubIndex;
        private bool? mMapInfoData;

        #endregion

        // ctor
        #region Constructors

        public PdoItem(Pdo parent)
            : base(parent)
        {
            Initialize();
        }

        #endregion

        #region Initialize

        private void Initialize()
        {
            // Id and every value field are cleared, so a reload never keeps values from an earlier
            // node that the new node omits.
            Id = null;

            Name = null;
            Alias = null;
            // Goes through the setter, which stores Unknown in mType and so leaves TypeSpecified
            // false.
            Type = TypeEnum.Unknown;
            mBitOffs = null;
            mBitSize = null;
            mIsSafeTimer = null;
            mIndex = null;
            mSubIndex = null;
            mMapInfoData = null;
        }

        #endregion

        #region Load

        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            }
            if (result.Failed) return;

            LoadAttributes(result, node);
            if (result.Failed) return;

            LoadChildNodes(result, node);
            if (result.Failed) return;
        }

        private void LoadAttributes(ConversionMessages result,
            XmlNode node)
        {
            // Id is trimmed but not otherwise checked here; an absent attribute leaves Id null,
            // which Write then reports.
            XmlAttribute attrId = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_ID) as XmlAttribute;
            if (attrId != null)
            {
                Id = attrId.Value.Trim();
            }

            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_ID, attrId, false);
            if (result.Failed) return;
        }

        private void LoadChildNodes(ConversionMessages result,
            XmlNode node)
        {
            // Name
            XmlNodeList nodeListName = node.SelectNodes(XML_ELEMENT_NAME_NAME);
            // Only the first Name element is read; any extra ones are left to the count check
            // below, which uses bounds 1 and 1.
            if (nodeListName.Count > 0)
            {
                Name = nodeListName[0].InnerText.Trim();
            }

            // Every block below follows this order: read the first match, record a message on bad
            // text, run the count check, and return if anything has failed, so later elements are
            // not read after the first failure.
            CheckElementCount(result, node, XML_ELEMENT_NAME_NAME, nodeListName, 1, 1);
            if (result.Failed) return;

            // Alias
            XmlNodeList nodeListAlias = node.SelectNodes(XML_ELEMENT_NAME_ALIAS);
            if (nodeListAlias.Count > 0)
            {
                Alias = nodeListAlias[0].InnerText.Trim();
            }

            CheckElementCount(result, node, XML_ELEMENT_NAME_ALIAS, nodeListAlias, 0, 1);
            if (result.Failed) return;

            // Type
            XmlNodeList nodeListType = node.SelectNodes(XML_ELEMENT_NAME_TYPE);
            if (nodeListType.Count > 0)
            {
                TypeEnum pdoType;
                // Enum.TryParse here is case-sensitive and also accepts numeric text; text
                // "Unknown" parses successfully but still leaves TypeSpecified false.
                if (Enum.TryParse<TypeEnum>(nodeListType[0].InnerText.Trim(), out pdoType))
                {
                    Type = pdoType;
                }
                else
                {
                    // On failure Type stays unset, and the count check still runs before Load
                    // returns.
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_TYPE, nodeListType[0].InnerText.Trim(), typeof(TypeEnum));
                }
            }

            CheckElementCount(result, node, XML_ELEMENT_NAME_TYPE, nodeListType, 1, 1);
            if (result.Failed) return;

            // BitOffs
            XmlNodeList nodeListBitOffs = node.SelectNodes(XML_ELEMENT_NAME_BITOFFS);
            if (nodeListBitOffs.Count > 0)
            {
                int bitOffs;
                // Parsed as int, like BitSize; Index and SubIndex below are parsed as uint.
                if (StringParsing.TryParseHexDecValue(nodeListBitOffs[0].InnerText.Trim(), out bitOffs))
                {
                    BitOffs = bitOffs;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_BITOFFS, nodeListBitOffs[0].InnerText.Trim(), typeof(int));
                }
            }

            // BitOffset is checked with bounds 1 and 1 like Name and Type; BitSize and the
            // elements after it use 0 and 1.
            CheckElementCount(result, node, XML_ELEMENT_NAME_BITOFFS, nodeListBitOffs, 1, 1);
            if (result.Failed) return;

            // BitSize
            XmlNodeList nodeListBitSize = node.SelectNodes(XML_ELEMENT_NAME_BITSIZE);
            if (nodeListBitSize.Count > 0)
            {
                int bitSize;
                if (StringParsing.TryParseHexDecValue(nodeListBitSize[0].InnerText.Trim(), out bitSize))
                {
                    BitSize = bitSize;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_BITSIZE, nodeListBitSize[0].InnerText.Trim(), typeof(int));
                }
            }

            CheckElementCount(result, node, XML_ELEMENT_NAME_BITSIZE, nodeListBitSize, 0, 1);
            if (result.Failed) return;

            // IsSafeTimer
            XmlNodeList nodeListIsSafeTimer = node.SelectNodes(XML_ELEMENT_NAME_ISSAFETIMER);
            if (nodeListIsSafeTimer.Count > 0)
            {
                bool isSafeTimer;
                // StringParsing.TryParseBool decides which spellings count as true or false; text
                // it rejects leaves IsSafeTimer unspecified and adds a message.
                if (StringParsing.TryParseBool(nodeListIsSafeTimer[0].InnerText.Trim(), out isSafeTimer))
                {
                    IsSafeTimer = isSafeTimer;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_ISSAFETIMER, nodeListIsSafeTimer[0].InnerText.Trim(), typeof(bool));
                }
            }

            CheckElementCount(result, node, XML_ELEMENT_NAME_ISSAFETIMER, nodeListIsSafeTimer, 0, 1);
            if (result.Failed) return;

            // Index
            XmlNodeList nodeListIndex = node.SelectNodes(XML_ELEMENT_NAME_INDEX);
            if (nodeListIndex.Count > 0)
            {
                uint index;
                // Stored as uint, so any value accepted here is never negative.
                if (StringParsing.TryParseHexDecValue(nodeListIndex[0].InnerText.Trim(), out index))
                {
                    Index = index;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_INDEX, nodeListIndex[0].InnerText.Trim(), typeof(uint));
                }
            }

            CheckElementCount(result, node, XML_ELEMENT_NAME_INDEX, nodeListIndex, 0, 1);
            if (result.Failed) return;

            // SubIndex
            XmlNodeList nodeListSubIndex = node.SelectNodes(XML_ELEMENT_NAME_SUBINDEX);
            if (nodeListSubIndex.Count > 0)
            {
                uint subindex;
                if (StringParsing.TryParseHexDecValue(nodeListSubIndex[0].InnerText.Trim(), out subindex))
                {
                    SubIndex = subindex;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_SUBINDEX, nodeListSubIndex[0].InnerText.Trim(), typeof(uint));
                }
            }

            CheckElementCount(result, node, XML_ELEMENT_NAME_SUBINDEX, nodeListSubIndex, 0, 1);
            if (result.Failed) return;

            // MapInfoData
            XmlNodeList nodeListMapInfoData = node.SelectNodes(XML_ELEMENT_NAME_MAPINFODATA);
            if (nodeListMapInfoData.Count > 0)
            {
                bool mapInfoData;
                if (StringParsing.TryParseBool(nodeListMapInfoData[0].InnerText.Trim(), out mapInfoData))
                {
                    MapInfoData = mapInfoData;
                }
                else
                {
                    ImportMessages.ParsingElementValueFailed(result, XML_ELEMENT_NAME_MAPINFODATA, nodeListMapInfoData[0].InnerText.Trim(), typeof(bool));
                }
            }

            CheckElementCount(result, node, XML_ELEMENT_NAME_MAPINFODATA, nodeListMapInfoData, 0, 1);
            // Reaching this point with result not failed means every present element parsed and
            // every count check passed.
            if (result.Failed) return;
        }

        #endregion

        #region Write

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // As in Pdo.Write, the checks only add messages, so every missing value is reported in
            // one pass before the single Failed test.
            if (version < new Version(0, 19))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            if (!IdSpecified) ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_ID);

            if (!NameSpecified) ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_NAME);
            if (!TypeSpecified) ExportMessages.MissingNonOptionalSetting(result, this, XML_ELEMENT_NAME_TYPE);
            // Alias, BitSize, IsSafeTimer, Index, SubIndex and MapInfoData are not checked,
            // because they are optional on output.
            if (!BitOffsSpecified) ExportMessages.MissingNonOptionalSetting(result, this, nameof(BitOffs));

            if (result.Failed) return;

            // The item opens and closes its own element, so Pdo.Write can call it after writing
            // its BitSize attribute.
            writer.WriteStartElement(XML_NAME);
            // Values are written in the same order Load reads them; XmlConvert gives invariant
            // text, so BitOffs 16 becomes "16" and IsSafeTimer true becomes "true".
            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_ID, Id);
            writer.WriteElementString(XML_ELEMENT_NAME_NAME, Name);
            if (AliasSpecified) writer.WriteElementString(XML_ELEMENT_NAME_ALIAS, Alias);
            // Type.ToString() gives the member name, which Enum.TryParse reads back on load; the
            // TypeSpecified check above means Unknown is never written.
            writer.WriteElementString(XML_ELEMENT_NAME_TYPE, Type.ToString());
            writer.WriteElementString(XML_ELEMENT_NAME_BITOFFS, XmlConvert.ToString(BitOffs));
            // Optional values are left out when unset rather than written as 0 or false, so a
            // round trip keeps them unspecified.
            if (BitSizeSpecified) writer.WriteElementString(XML_ELEMENT_NAME_BITSIZE, XmlConvert.ToString(BitSize));
            if (IsSafeTimerSpecified) writer.WriteElementString(XML_ELEMENT_NAME_ISSAFETIMER, XmlConvert.ToString(IsSafeTimer));
            if (IndexSpecified) writer.WriteElementString(XML_ELEMENT_NAME_INDEX, XmlConvert.ToString(Index));
            if (SubIndexSpecified) writer.WriteElementString(XML_ELEMENT_NAME_SUBINDEX, XmlConvert.ToString(SubIndex));
            if (MapInfoDataSpecified) writer.WriteElementString(XML_ELEMENT_NAME_MAPINFODATA, XmlConvert.ToString(MapInfoData));
            writer.WriteEndElement();
        }

        #endregion
    }
}
