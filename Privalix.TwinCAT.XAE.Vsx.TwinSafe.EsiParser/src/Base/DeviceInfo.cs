/*
 * Builds a small object tree from a device info XML element: DeviceInfo looks for a VendorSpecific
 * child, which looks for a TwinSAFELogic child, and the TwinSAFELogicBase base constructor parses
 * that one. Each level keeps a reference to its parent, so deeper objects can reach the owning
 * Device.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base {
    using System.Xml;

    public class DeviceInfo {
        private const string XML_VENDORSPECIFIC = "VendorSpecific";

        public Device Device { get; private set; }

        public DeviceInfoVendorSpecific VendorSpecific { get; internal set; }

        public DeviceInfo(Device device, XmlNode node) {
            this.Device = device;
            // Matching is on LocalName, so a namespace prefix does not matter. If several
            // VendorSpecific children appear, the last one wins. With none, VendorSpecific stays
            // null.
            foreach (XmlNode childNode in node.ChildNodes) {
                if (childNode.LocalName == XML_VENDORSPECIFIC) {
                    this.VendorSpecific = new DeviceInfoVendorSpecific(this, childNode);
                }
            }
        }
    }

    public class DeviceInfoVendorSpecific {
        private const string XML_TWINSAFELOGIC = "TwinSAFELogic";

        /// <summary>
        /// The Device is read through the DeviceInfo back-reference rather than stored again.
        /// </summary>
        public Device Device { get { return DeviceInfo.Device; } }
        public DeviceInfo DeviceInfo { get; private set; }

        public DeviceInfoTwinSAFELogic TwinSAFELogic { get; private set; }

        public DeviceInfoVendorSpecific(DeviceInfo deviceInfo, XmlNode node) {
            this.DeviceInfo = deviceInfo;
            foreach (XmlNode childNode in node.ChildNodes) {
                // As above, a missing TwinSAFELogic child leaves the property null, and a repeated
                // one replaces the earlier object.
                if (childNode.LocalName == XML_TWINSAFELOGIC) {
                    this.TwinSAFELogic = new DeviceInfoTwinSAFELogic(this, childNode);
                }
            }
        }
    }

    public class DeviceInfoTwinSAFELogic : TwinSAFELogicBase {
        public DeviceInfoVendorSpecific VendorSpecific { get; protected set; }

        public DeviceInfoTwinSAFELogic(DeviceInfoVendorSpecific vendorSpecific, XmlNode node)
            : base(node) {
            this.VendorSpecific = vendorSpecific;
        }
    }
}
