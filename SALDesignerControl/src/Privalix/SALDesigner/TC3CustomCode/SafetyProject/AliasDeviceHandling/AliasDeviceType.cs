using System;
using System.Globalization;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using TCatSysManagerLib;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// The kind of an alias device: its type, sub type (module ident, standard direction, ...) and
    /// vendor id. Compared by value; written as the AliasDeviceType element with the attributes
    /// Type, SubType and VendorId (the layout the template settings read).
    /// </summary>
    public class AliasDeviceType : IEquatable<AliasDeviceType>
    {
        private const string XML_ELEMENT = "AliasDeviceType";
        private const string XML_ATTRIBUTE_TYPE = "Type";
        private const string XML_ATTRIBUTE_SUBTYPE = "SubType";
        private const string XML_ATTRIBUTE_VENDORID = "VendorId";

        public AliasDeviceType(AliasDeviceTypeEnum type, int subType, uint vendorId)
        {
            Type = type;
            SubType = subType;
            VendorId = vendorId;
        }

        /// <summary>
        /// A type without vendor (vendor id 0).
        /// </summary>
        public AliasDeviceType(AliasDeviceTypeEnum type, int subType)
            : this(type, subType, 0)
        {
        }

        /// <summary>
        /// Reads the AliasDeviceType element; a missing attribute or bad value throws.
        /// </summary>
        public AliasDeviceType(System.Version fileFormatVersion, XmlNode node)
        {
            Type = (AliasDeviceTypeEnum)Enum.Parse(typeof(AliasDeviceTypeEnum), node.Attributes[XML_ATTRIBUTE_TYPE].Value);
            SubType = int.Parse(node.Attributes[XML_ATTRIBUTE_SUBTYPE].Value, CultureInfo.InvariantCulture);
            VendorId = uint.Parse(node.Attributes[XML_ATTRIBUTE_VENDORID].Value, CultureInfo.InvariantCulture);
        }

        public AliasDeviceTypeEnum Type { get; private set; }

        public int SubType { get; private set; }

        public uint VendorId { get; private set; }

        /// <summary>
        /// The CRC of the module description the type was read from (ESI types), if any; types of
        /// equal descriptions carry the same value. Not part of the comparison.
        /// </summary>
        public object MultiDescrEqualObject { get; set; }

        /// <summary>
        /// The type of an I/O tree item: an EtherCAT module (item type 60) gives the ESI type of
        /// its module ident (the item's sub type) and the vendor id of its EtherCAT slave; a
        /// terminal (item type 6) gives the legacy KL type named after its sub type (KL1904,
        /// KL2904). Null for any other item.
        /// </summary>
        public static AliasDeviceType FromITcSmTreeItem(ITcSmTreeItem item)
        {
            if (item == null)
                return null;
            if (item.ItemType == 60 && item.Parent != null)
            {
                var xdoc = new XmlDocument();
                xdoc.LoadXml(item.Parent.ProduceXml(false));
                XmlText vendorIdText = xdoc.SelectSingleNode("/TreeItem/EtherCAT/Slave/Info/VendorId/text()") as XmlText;
                uint vendorId;
                if (item.ItemSubType == 0 || vendorIdText == null || !StringParsing.TryParseHexDecValue(vendorIdText.Value, out vendorId) || vendorId == 0)
                    return null;
                return new AliasDeviceType(AliasDeviceTypeEnum.Esi, item.ItemSubType, vendorId);
            }
            if (item.ItemType == (int)TREEITEMTYPES.TREEITEMTYPE_TERM)
            {
                switch (item.ItemSubType)
                {
                    case 1904: // KL1904
                        return new AliasDeviceType(AliasDeviceTypeEnum.LegacyKL, 19, 0);
                    case 2904: // KL2904
                        return new AliasDeviceType(AliasDeviceTypeEnum.LegacyKL, 29, 0);
                }
            }
            return null;
        }

        public bool ToXml(System.Version fileFormatVersion, XmlWriter xmlWriter)
        {
            try
            {
                xmlWriter.WriteStartElement(XML_ELEMENT);
                xmlWriter.WriteAttributeString(XML_ATTRIBUTE_TYPE, Type.ToString());
                xmlWriter.WriteAttributeString(XML_ATTRIBUTE_SUBTYPE, SubType.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteAttributeString(XML_ATTRIBUTE_VENDORID, VendorId.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteEndElement();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Equals(AliasDeviceType other)
        {
            return !ReferenceEquals(other, null) && Type == other.Type && SubType == other.SubType && VendorId == other.VendorId;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as AliasDeviceType);
        }

        public override int GetHashCode()
        {
            return ((int)Type * 397) ^ (SubType * 31) ^ (int)VendorId;
        }

        public static bool operator ==(AliasDeviceType left, AliasDeviceType right)
        {
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(AliasDeviceType left, AliasDeviceType right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} (SubType {1}, VendorId {2})", Type, SubType, VendorId);
        }
    }
}
