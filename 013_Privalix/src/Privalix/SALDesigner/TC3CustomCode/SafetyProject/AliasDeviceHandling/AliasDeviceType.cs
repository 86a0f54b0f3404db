using System;
using System.Globalization;
using System.Xml;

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
