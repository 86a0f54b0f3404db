using System;
using System.Xml;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base
{
    /// <summary>
    /// Device element parsed from the description file; Type and Info may stay null, so check the
    /// Specified properties.
    /// </summary>
    public class Device
    {
        #region XmlNodeConstants

        private const string XML_TYPE = "Type";
        private const string XML_INFO = "Info";
        private const string XML_SLOTS = "Slots";
        #endregion XmlNodeConstants

        #region Properties

        /// <summary>
        /// Gets the vendor.
        /// </summary>
        /// <value>The vendor.</value>
        public Vendor Vendor { get; internal set; }

        /// <summary>
        /// Gets the esi file.
        /// </summary>
        /// <value>The esi file.</value>
        public string EsiFile { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether [type specified].
        /// </summary>
        /// <value><c>true</c> if [type specified]; otherwise, <c>false</c>.</value>
        public Boolean TypeSpecified
        {
            get { return Type != null; }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public DeviceType Type { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether [info specified].
        /// </summary>
        /// <value><c>true</c> if [info specified]; otherwise, <c>false</c>.</value>
        public Boolean InfoSpecified
        {
            get { return Info != null; }
        }

        /// <summary>
        /// Gets the info.
        /// </summary>
        /// <value>The info.</value>
        public DeviceInfo Info { get; internal set; }

        /// <summary>
        /// Gets the slots.
        /// </summary>
        /// <value>The slots.</value>
        public DeviceSlots Slots { get; internal set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Device"/> class.
        /// </summary>
        /// <param name="node">The xml node.</param>
        /// <param name="vendor">The vendor element.</param>
        public Device(XmlNode node, Vendor vendor)
        {
            Vendor = vendor;

            //Init Members with a default value
            Type = null;
            Info = null;

            foreach (XmlNode childNode in node.ChildNodes)
            {
                // Matches on LocalName, so namespace-prefixed child elements are still recognised.
                switch (childNode.LocalName)
                {
                    case XML_TYPE:
                        // A repeated Type, Info or Slots element replaces the earlier one; the
                        // last one wins.
                        Type = new DeviceType(this, childNode);
                        break;
                    case XML_INFO:
                        Info = new DeviceInfo(this, childNode);
                        break;
                    case XML_SLOTS:
                        Slots = new DeviceSlots(this, childNode);
                        break;
                }
            }
        }

        #endregion Properties
    }
}
