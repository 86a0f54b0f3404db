using System.Collections.Generic;
using System.Xml;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base
{
    /// <summary>
    /// Vendor element of a device description file, with its ID, localized names and an optional
    /// file version attribute.
    /// </summary>
    public class Vendor
    {
        #region XML Constants

        private const string XML_FILEVERSION = "FileVersion";
        private const string XML_ID = "Id";
        private const string XML_NAME = "Name";

        #endregion

        #region FIELDS

        List<Name> mNameList;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets the ID of the Vendor.
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// Returns the name of the Vendor.
        /// </summary>
        public string Name
        {
            // Resolved on every read, so the result follows the current culture.
            get { return Utilities.GetName(mNameList); }
        }

        /// <summary>
        /// Gets the File Version of the Vendor.
        /// </summary>
        public int FileVersion { get; private set; }

        /// <summary>
        /// Is true if the File Version is specified in the xml.
        /// </summary>
        public bool FileVersionSpecified { get; private set; }

        #endregion

        #region CTOR

        /// <summary>
        /// Creates a Vendor of the Xml Node.
        /// </summary>
        /// <param name="node">Vendor Xml Node.</param>
        internal Vendor(XmlNode node)
        {
            if (node.Attributes != null && node.Attributes.GetNamedItem(XML_FILEVERSION) != null)
            {
                // Convert.ToInt32 parses decimal only and throws on text that is not a number.
                FileVersion = System.Convert.ToInt32(node.Attributes.GetNamedItem(XML_FILEVERSION).Value);
                FileVersionSpecified = true;
            }

            if (node.HasChildNodes)
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    switch (child.Name)
                    {
                        case XML_ID:
                            Id = child.InnerText.ParseHexDecValue();
                            break;
                        case XML_NAME:
                            // The list is created only when a Name element appears; Name then
                            // yields an empty string.
                            if (mNameList == null)
                            {
                                mNameList = new List<Name>();
                            }
                            Name name = new Name(child);
                            mNameList.Add(name);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        #endregion
    }
}
