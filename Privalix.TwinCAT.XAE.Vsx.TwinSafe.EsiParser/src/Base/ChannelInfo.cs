using System;
using System.Collections.Generic;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base
{
    /// <summary>
    /// Channel description read from XML; the parameterless constructor runs first so the names
    /// list is never null.
    /// </summary>
    public class ChannelInfo
    {
        #region XmlNodeConstants

        private const string XML_OVERWRITTENBYMODULE = "OverwrittenByModule";
        private const string XML_PROFILENO = "ProfileNo";
        private const string XML_ADDINFO = "AddInfo";
        private const string XML_DISPLAYNAME = "DisplayName";
        #endregion XmlNodeConstants

        #region Members

        #region Properties
        /// <summary>
        /// Gets the overwritten by module.
        /// </summary>
        /// <value>The overwritten by module.</value>
        public Boolean OverwrittenByModule { get; internal set; }
        /// <summary>
        /// Gets the profile no.
        /// </summary>
        /// <value>The profile no.</value>
        public int ProfileNo { get; internal set; }
        /// <summary>
        /// Gets the add info.
        /// </summary>
        /// <value>The add info.</value>
        public int AddInfo { get; internal set; }

        private List<Name> mNames;
        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public String DisplayName
        {
            get
            {
                // Picks one display name from all the parsed DisplayName entries; when there are
                // none, the result depends on Utilities.GetName.
                return Utilities.GetName(mNames);
            }
        }

        /// <summary>
        /// Gets the profile.
        /// </summary>
        /// <value>The profile.</value>
        public Profile Profile { get; private set; }
        #endregion Properties
        #endregion Members

        #region Constructor

        private ChannelInfo()
        {
            mNames = new List<Name>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelInfo"/> class.
        /// </summary>
        private ChannelInfo(Profile profile)
            : this()
        {
            Profile = profile;
            ProfileNo = 0;
            AddInfo = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelInfo"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public ChannelInfo(Profile profile, XmlNode node)
            : this(profile)
        {
            // Check attributes
            if (node.Attributes != null)
            {
                // Only OverwrittenByModule is read among the attributes; if the attribute is
                // absent the property keeps false.
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    switch (attribute.Name)
                    {
                        case XML_OVERWRITTENBYMODULE:
                            OverwrittenByModule = attribute.Value.ParseBool();
                            break;
                    }
                }
            }

            // Check child nodes
            foreach (XmlNode childNode in node.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case XML_PROFILENO:
                        // ProfileNo is decimal-only, whereas AddInfo below also accepts hex
                        // notation through ParseHexDecValue.
                        ProfileNo = int.Parse(childNode.InnerText);
                        break;
                    case XML_ADDINFO:
                        AddInfo = childNode.InnerText.ParseHexDecValue();
                        break;
                    case XML_DISPLAYNAME:
                        // Several DisplayName elements are all kept, one per entry, for GetName to
                        // choose from.
                        Name name = new Name(childNode);
                        mNames.Add(name);
                        break;
                }
            }
        }
        #endregion Constructor
    }
}
