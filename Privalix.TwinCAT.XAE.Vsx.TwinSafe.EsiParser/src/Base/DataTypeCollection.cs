using System.Collections.ObjectModel;
using System.Xml;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base
{
    /// <summary>
    /// Keyed by DataType.Name, so two data types with the same name make Add throw
    /// ArgumentException.
    /// </summary>
    public class DataTypeCollection : KeyedCollection<string, DataType>
    {
        #region XmlNodeConstants

        private const string XML_DATATYPE = "DataType";
        #endregion XmlNodeConstants

        #region Properties

        /// <summary>
        /// Gets the parent element.
        /// </summary>
        /// <value>The parent element.</value>
        public Dictionary Parent { get; private set; }
        #endregion Properties

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DataTypeCollection"/> class.
        /// </summary>
        /// <param name="dictionary">The dictionary.</param>
        public DataTypeCollection(Dictionary dictionary)
        {
            Parent = dictionary;
        }
        #endregion Constructor

        /// <summary>
        /// When implemented in a derived class, extracts the key from the specified element.
        /// </summary>
        /// <param name="item">The element from which to extract the key.</param>
        /// <returns>
        /// The key for the specified element.
        /// </returns>
        protected override string GetKeyForItem(DataType item)
        {
            // A null Name throws ArgumentNullException when the item is added, because
            // KeyedCollection rejects null keys.
            return item.Name;
        }

        /// <summary>
        /// Adds the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        public void Add(XmlNode node)
        {
            // Only DataType children are added, in document order; a node without children adds
            // nothing.
            if (node.HasChildNodes)
            {
                foreach (XmlNode dataTypeNode in node.ChildNodes)
                {
                    if (dataTypeNode.Name == XML_DATATYPE)
                    {
                        DataType dataType = new DataType(Parent, dataTypeNode);
                        Add(dataType);
                    }
                }
            }
        }
    }
}
