/*
 * Parses the flag child elements of an object entry into enum properties: access with its read and
 * write restrictions, category, PDO mapping, safety mapping and SDO access. Each element that is
 * present sets its value and a matching Specified flag. An absent element leaves the enum at its
 * default value and the flag false. Parent is an untyped reference to the owning object.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base {
    using System;
    using System.Xml;

    public class Flags {
        private const string XML_ACCESS = "Access";
        private const string XML_ACCESSREADRESTRICTIONS = "ReadRestrictions";
        private const string XML_ACCESSWRITERESTRICTIONS = "WriteRestrictions";
        private const string XML_CATEGORY = "Category";
        private const string XML_PDOMAPPING = "PdoMapping";
        private const string XML_SAFETYMAPPING = "SafetyMapping";
        private const string XML_SDOACCESS = "SdoAccess";

        public bool AccessSpecified { get; private set; }
        public AccessEnum Access { get; private set; }

        /// <summary>
        /// These two have no Specified flag. They keep the enum default unless an Access element
        /// carries the matching attribute.
        /// </summary>
        public AccessRestrictionsEnum AccessReadRestrictions { get; private set; }
        public AccessRestrictionsEnum AccessWriteRestrictions { get; private set; }

        public bool CategorySpecified { get; private set; }
        public CategoryEnum Category { get; private set; }

        public bool PdoMappingSpecified { get; private set; }
        public PdoMappingEnum PdoMapping { get; private set; }

        public bool SafetyMappingSpecified { get; private set; }
        public SafetyMappingEnum SafetyMapping { get; private set; }

        public bool SdoAccessSpecified { get; private set; }
        public SdoAccessEnum SdoAccess { get; private set; }

        public object Parent { get; private set; }

        public Flags(object parent, XmlNode node) {
            this.Parent = parent;

            // A node with no children yields all flags unspecified.
            if (node.HasChildNodes) {
                foreach (XmlNode childNode in node.ChildNodes) {
                    // Matching uses Name, so a prefixed element does not match. Unknown elements
                    // are skipped.
                    switch (childNode.Name) {
                    case XML_ACCESS:
                        // Enum.Parse is case-sensitive here and throws ArgumentException for text
                        // that names no member, which aborts the whole constructor. It also
                        // accepts numeric text and casts it to the enum, even when no member has
                        // that value.
                        this.Access = (AccessEnum)Enum.Parse(typeof(AccessEnum), childNode.InnerText);
                        this.AccessSpecified = true;
                        // Restrictions are read only from attributes of the Access element itself,
                        // never from a separate element.
                        if (childNode.Attributes != null) {
                            foreach (XmlAttribute attr in childNode.Attributes) {
                                switch (attr.Name) {
                                case XML_ACCESSREADRESTRICTIONS:
                                    this.AccessReadRestrictions = (AccessRestrictionsEnum)Enum.Parse(typeof(AccessRestrictionsEnum), attr.Value);
                                    break;
                                case XML_ACCESSWRITERESTRICTIONS:
                                    this.AccessWriteRestrictions = (AccessRestrictionsEnum)Enum.Parse(typeof(AccessRestrictionsEnum), attr.Value);
                                    break;
                                }
                            }
                        }
                        break;
                    // The remaining cases follow the same pattern: parse the element text with
                    // Enum.Parse, then mark the value as specified. A repeated element overwrites
                    // the earlier value.
                    case XML_CATEGORY:
                        this.Category = (CategoryEnum)Enum.Parse(typeof(CategoryEnum), childNode.InnerText);
                        this.CategorySpecified = true;
                        break;
                    case XML_PDOMAPPING:
                        this.PdoMapping = (PdoMappingEnum)Enum.Parse(typeof(PdoMappingEnum), childNode.InnerText);
                        this.PdoMappingSpecified = true;
                        break;
                    case XML_SAFETYMAPPING:
                        this.SafetyMapping = (SafetyMappingEnum)Enum.Parse(typeof(SafetyMappingEnum), childNode.InnerText);
                        this.SafetyMappingSpecified = true;
                        break;
                    case XML_SDOACCESS:
                        this.SdoAccess = (SdoAccessEnum)Enum.Parse(typeof(SdoAccessEnum), childNode.InnerText);
                        this.SdoAccessSpecified = true;
                        break;
                    }
                }
            }
        }
    }
}
