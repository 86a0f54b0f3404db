using System;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base
{
    /// <summary>
    /// CoE init command that adds complete-access, index and subindex data to the base InitCmd
    /// parsing.
    /// </summary>
    public class CoEInitCmd : InitCmd
    {
        #region XmlNodeConstants

        private const string XML_COMPLETEACCESS = "CompleteAccess";
        private const string XML_OVERWRITTENBYMODULE = "OverwrittenByModule";
        private const string XML_ADAPTAUTOMATICALLY = "AdaptAutomatically";

        private const string XML_INDEX = "Index";
        private const string XML_SUBINDEX = "SubIndex";
        #endregion XmlNodeConstants

        #region Members

        #region Properties
        /// <summary>
        /// Gets the parent element.
        /// </summary>
        /// <value>The parent element.</value>
        public CoE CoE
        {
            // Null if the parent given to the base class is not a CoE.
            get { return Parent as CoE; }
        }

        /// <summary>
        /// Gets the complete access.
        /// </summary>
        /// <value>The complete access.</value>
        public Boolean CompleteAccess { get; private set; }
        /// <summary>
        /// Gets a value indicating whether [data adapt automatically].
        /// </summary>
        /// <value><c>true</c> if [data adapt automatically]; otherwise, <c>false</c>.</value>
        public Boolean DataAdaptAutomatically { get; private set; }

        private Index mIndex;
        /// <summary>
        /// Gets the index of the init cmd.
        /// </summary>
        /// <value>The index of the init cmd.</value>
        public Index InitCmdIndex
        {
            get { return mIndex; }
        }

        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <value>The index.</value>
        public UInt32 Index
        {
            // Throws NullReferenceException when the command has no Index element, because mIndex
            // is then never assigned.
            get { return mIndex.Value; }
        }

        /// <summary>
        /// Gets a value indicating whether Index Value depends on Slot/Channel Quantifier.
        /// </summary>
        public Boolean IndexDependOnSlot
        {
            get { return mIndex.DependOnSlot; }
        }

        /// <summary>
        /// Gets a value indicating whether Index Value depends on Module Quantifier (Slot Group).
        /// </summary>
        public Boolean IndexDependOnSlotGroup
        {
            get { return mIndex.DependOnSlotGroup; }
        }

        /// <summary>
        /// Gets the index of the sub.
        /// </summary>
        /// <value>The index of the sub.</value>
        public UInt32 SubIndex { get; private set; }

        #endregion Properties
        #endregion Members

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CoEInitCmd"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="node">The node.</param>
        public CoEInitCmd(CoE parent, XmlNode node)
            : base(parent, node)
        {
            // Check attributes
            foreach (XmlAttribute attribute in node.Attributes)
            {
                if (attribute.Name == XML_COMPLETEACCESS)
                {
                    CompleteAccess = attribute.Value.ParseBool();
                }
            }

            foreach (XmlNode childNode in node.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case XML_DATA:
                        // The GetNamedItem check ensures the cast below succeeds; without the
                        // attribute DataAdaptAutomatically stays false.
                        if (childNode.Attributes != null &&
                            childNode.Attributes.GetNamedItem(XML_ADAPTAUTOMATICALLY) is XmlAttribute)
                        {
                            XmlAttribute attribute = childNode.Attributes.GetNamedItem(XML_ADAPTAUTOMATICALLY) as XmlAttribute;
                            DataAdaptAutomatically = attribute.Value.ParseBool();
                        }
                        break;
                    case XML_INDEX:
                        mIndex = new Index(childNode);
                        break;
                    case XML_SUBINDEX:
                        // Parsed as int and cast to UInt32, so a negative value wraps to a large
                        // unsigned number.
                        SubIndex = (UInt32)childNode.InnerText.ParseHexDecValue();
                        break;
                }
            }
        }
        #endregion Constructor
    }
}
