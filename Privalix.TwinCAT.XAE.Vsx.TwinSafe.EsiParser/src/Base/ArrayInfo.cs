using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base
{
    /// <summary>
    /// Array bounds of a data type.
    /// </summary>
    public class ArrayInfo
    {
        #region XmlNodeConstants

        private const string XML_LBOUND = "LBound";
        private const string XML_ELEMENTS = "Elements";
        #endregion XmlNodeConstants

        #region Properties
        /// <summary>
        /// Gets the L bound.
        /// </summary>
        /// <value>The L bound.</value>
        public int LBound { get; private set; }
        /// <summary>
        /// Gets the elements.
        /// </summary>
        /// <value>The elements.</value>
        public int Elements { get; private set; }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>The parent.</value>
        public DataType Parent { get; private set; }

        #endregion Properties

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ArrayInfo"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="node">The node.</param>
        public ArrayInfo(DataType parent, XmlNode node)
        {
            Parent = parent;
            // Child elements are matched by name and unknown ones are ignored; a repeated element
            // overwrites the earlier value.
            foreach (XmlNode childNode in node.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case XML_LBOUND:
                        // int.Parse accepts decimal text only and throws FormatException on hex or
                        // empty text, unlike the hex-aware parsing used elsewhere.
                        LBound = int.Parse(childNode.InnerText);
                        break;
                    case XML_ELEMENTS:
                        Elements = int.Parse(childNode.InnerText);
                        break;
                }
            }
        }
        #endregion Constructor
    }
}
