/*
 * Reads the ProductCode and RevisionNo attributes of a device type element into nullable backing
 * fields. Each value is exposed twice: a Specified flag tells whether the attribute was present
 * and parsed, and a uint getter falls back to 0. Callers must check the flag to tell a missing
 * value from a real 0.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base {
    using System.Xml;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

    public class DeviceType {
        private const string XML_PRODUCTCODE = "ProductCode";
        private const string XML_REVISIONNO = "RevisionNo";

        private uint? mProductCode;
        private uint? mRevisionNo;

        public Device Device { get; private set; }

        public bool ProductCodeSpecified { get { return mProductCode.HasValue; } }
        /// <summary>
        /// Example: with no ProductCode attribute, ProductCodeSpecified is false and ProductCode
        /// returns 0. With attribute text that parses to 0, the flag is true and the getter still
        /// returns 0.
        /// </summary>
        public uint ProductCode {
            get { return mProductCode ?? 0; }
            private set { mProductCode = value; }
        }

        public bool RevisionNoSpecified { get { return mRevisionNo.HasValue; } }
        public uint RevisionNo {
            get { return mRevisionNo ?? 0; }
            private set { mRevisionNo = value; }
        }

        public DeviceType(Device device, XmlNode node) {
            this.Device = device;
            this.mProductCode = null;
            this.mRevisionNo = null;
            // A node without an attribute collection leaves both fields null, so both Specified
            // flags read false.
            if (node.Attributes != null) {
                foreach (XmlAttribute attr in node.Attributes) {
                    switch (attr.LocalName) {
                    case XML_PRODUCTCODE: {
                            uint productCode;
                            // If the text does not parse, the field stays null rather than being
                            // set to 0.
                            if (StringParsing.TryParseHexDecValue(attr.Value, out productCode)) {
                                this.ProductCode = productCode;
                            }
                            break;
                        }
                    case XML_REVISIONNO: {
                            uint revisionNo;
                            if (StringParsing.TryParseHexDecValue(attr.Value, out revisionNo)) {
                                this.RevisionNo = revisionNo;
                            }
                            break;
                        }
                    }
                }
            }
        }
    }
}
