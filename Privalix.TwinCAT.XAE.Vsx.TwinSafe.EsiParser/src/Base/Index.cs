/*
 * Reads an index element. Its text becomes the numeric Value, and three optional boolean
 * attributes say whether the index depends on a slot or a slot group, or is overwritten by a
 * module. Missing attributes leave those flags false.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base {
    using System;
    using global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
    using System.Xml;

    public class Index {
        private const string XML_DEPENDONSLOT = "DependOnSlot";
        private const string XML_DEPENDONSLOTGROUP = "DependOnSlotGroup";
        private const string XML_OVERWRITTENBYMODULE = "OverwrittenByModule";

        public uint Value { get; private set; }

        public bool DependOnSlot { get; private set; }
        public bool DependOnSlotGroup { get; private set; }
        public bool OverwrittenByModule { get; private set; }

        public Index(XmlNode node) {
            // Uses the non-try StringParsing helpers, so the handling of text that does not parse
            // is decided by those helpers, not here. The parsed result is cast to uint.
            this.Value = (uint)StringParsing.ParseHexDecValue(node.InnerText);
            if (node.Attributes != null) {
                foreach (var attr in node.Attributes) {
                    // The as-cast skips any entry that is not an XmlAttribute instead of failing
                    // on it.
                    XmlAttribute xmlAttr = attr as XmlAttribute;
                    if (xmlAttr == null) {
                        continue;
                    }
                    // Attribute names are compared with Name, so a prefixed attribute is ignored.
                    switch (xmlAttr.Name) {
                    case XML_DEPENDONSLOT:
                        this.DependOnSlot = StringParsing.ParseBool(xmlAttr.Value);
                        break;
                    case XML_DEPENDONSLOTGROUP:
                        this.DependOnSlotGroup = StringParsing.ParseBool(xmlAttr.Value);
                        break;
                    case XML_OVERWRITTENBYMODULE:
                        this.OverwrittenByModule = StringParsing.ParseBool(xmlAttr.Value);
                        break;
                    }
                }
            }
        }
    }
}
