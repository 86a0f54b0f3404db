/*
 * Reads a slot description into three nested levels. DeviceSlots collects every Slot child. Each
 * DeviceSlot reads optional MinInstances and MaxInstances attributes and collects its ModuleIdent
 * children. Each DeviceSlotModuleIdent reads a Default flag and takes a numeric identifier from
 * its text. Values go through the StringParsing try-helpers, so text that fails to parse leaves a
 * value unset instead of throwing. Every object keeps a reference to the object that created it.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base {
    using System.Collections.Generic;
    using System.Xml;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

    public class DeviceSlots {
        private const string XML_SLOT = "Slot";

        public List<DeviceSlot> Slots { get; private set; }

        public Device Device { get; private set; }

        public DeviceSlots(Device device, XmlNode node) {
            this.Device = device;
            this.Slots = new List<DeviceSlot>();
            // Children that are not Slot elements, including text and comment nodes, are skipped.
            // With no match the list is empty, never null.
            foreach (XmlNode childNode in node.ChildNodes) {
                if (childNode.LocalName == XML_SLOT) {
                    DeviceSlot slot = new DeviceSlot(this, childNode);
                    this.Slots.Add(slot);
                }
            }
        }
    }

    public class DeviceSlot {
        private const string XML_MODULEIDENT = "ModuleIdent";
        private const string XML_MININSTANCES = "MinInstances";
        private const string XML_MAXINSTANCES = "MaxInstances";

        /// <summary>
        /// Null means the attribute was absent or its text did not parse. Zero is a real parsed
        /// value.
        /// </summary>
        public uint? MinInstances { get; private set; }
        public uint? MaxInstances { get; private set; }

        public List<DeviceSlotModuleIdent> ModuleIdents { get; private set; }

        public DeviceSlots DeviceSlots { get; private set; }

        public DeviceSlot(DeviceSlots deviceSlots, XmlNode node) {
            this.DeviceSlots = deviceSlots;
            this.MinInstances = null;
            this.MaxInstances = null;
            this.ModuleIdents = new List<DeviceSlotModuleIdent>();
            // Attributes are read before child elements. Attribute names other than the two limits
            // are ignored.
            foreach (XmlAttribute attribute in node.Attributes) {
                switch (attribute.LocalName) {
                case XML_MININSTANCES: {
                        uint value;
                        if (StringParsing.TryParseHexDecValue(attribute.Value, out value)) {
                            this.MinInstances = value;
                        }
                        break;
                    }
                case XML_MAXINSTANCES: {
                        uint value;
                        if (StringParsing.TryParseHexDecValue(attribute.Value, out value)) {
                            this.MaxInstances = value;
                        }
                        break;
                    }
                }
            }
            // Module identifiers keep document order, so index 0 is the first ModuleIdent element
            // of the slot.
            foreach (XmlNode childNode in node.ChildNodes) {
                if (childNode.LocalName == XML_MODULEIDENT) {
                    DeviceSlotModuleIdent slot = new DeviceSlotModuleIdent(this, childNode);
                    this.ModuleIdents.Add(slot);
                }
            }
        }
    }

    public class DeviceSlotModuleIdent {
        private const string XML_DEFAULT = "Default";

        public bool Default { get; private set; }
        public uint? ModuleIdent { get; private set; }

        public DeviceSlot Slot { get; private set; }

        public DeviceSlotModuleIdent(DeviceSlot slot, XmlNode node) {
            this.Slot = slot;
            // Default stays false when the attribute is missing or its text does not parse as a
            // boolean.
            this.Default = false;
            this.ModuleIdent = null;
            foreach (XmlAttribute attribute in node.Attributes) {
                if (attribute.LocalName == XML_DEFAULT) {
                    bool value;
                    if (StringParsing.TryParseBool(attribute.Value, out value)) {
                        this.Default = value;
                    }
                }
            }
            uint moduleIdentValue;
            // The identifier comes from the element's whole InnerText. If that text does not
            // parse, ModuleIdent remains null rather than 0.
            if (StringParsing.TryParseHexDecValue(node.InnerText, out moduleIdentValue)) {
                this.ModuleIdent = moduleIdentValue;
            }
        }
    }
}
