/*
 * Holds the connections under the header node and loads and writes them as one Connections
 * element. Load clears the list, then creates a Connection for each matching child element in
 * document order. Each one gets a counter from 1 in ConNo before it loads itself, and it is added
 * even if its load reported failure. Write checks the version, opens the element with a fixed
 * ConnectionOrder attribute and lets each connection write itself, stopping at the first failure;
 * the IList members all work on the same private list.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    public class Connections : SerializationElement, IList<Connection>
    {
        #region Public Properties
        public const string XML_NAME = "Connections";
        #endregion Public Properties

        #region Private Properties
        private const string XML_ATTRIBUTE_NAME_CONNECTIONORDER = "ConnectionOrder";
        /// <summary>
        /// The backing list for both the IList members and Children; Initialize replaces it with a
        /// new empty list on construction and at each Load.
        /// </summary>
        private List<Connection> mItems;
        #endregion Private Properties

        #region Getters/Setters
        /// <summary>
        /// The owning header node, or null when the parent is another type.
        /// </summary>
        public Tc2XmlHeaderNode Tc2XmlHeaderNode
        {
            get
            {
                return Parent as Tc2XmlHeaderNode;
            }
        }

        /// <summary>
        /// Copies the current items into a new list, so changing the returned sequence does not
        /// change this collection.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                List<SerializationElement> Result = new List<SerializationElement>();

                if (mItems != null)
                {
                    Result.AddRange(mItems);
                }

                return Result;
            }
        }
        #endregion Getters/Setters

        #region Constructor/Destructor
        /// <summary>
        /// Constructor for deserialization.
        /// </summary>
        public Connections(Tc2XmlHeaderNode parent) : base(parent)
        {
            Initialize();
        }
        #endregion Constructor/Destructor

        #region Member methods
        private void Initialize()
        {
            mItems = new List<Connection>();
        }

        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            }

            if (result.Failed)
                return;

            LoadChildNodes(result, node);

            if (result.Failed)
                return;
        }

        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            XmlNodeList xmlNodeListConnections = node.SelectNodes(Connection.XML_NAME);
            // The counter starts at 1 and goes up once per Connection element, in document order.
            uint i = 1;

            foreach (XmlNode xmlNodeConnection in xmlNodeListConnections)
            {
                Connection addElement = new Connection(this);
                addElement.ConNo = i;
                addElement.Load(result, xmlNodeConnection);
                mItems.Add(addElement);
                i++;
            }
            // Only a lower bound of 0 is passed, so any number of connections, including none,
            // goes through the count check.
            CheckElementCount(result, node, Connection.XML_NAME, xmlNodeListConnections, 0);

            if (result.Failed)
                return;
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            if (version < new Version(1204, 0))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            if (result.Failed)
                return;

            writer.WriteStartElement(XML_NAME);
            // ConnectionOrder is always written as 1, whatever the connections hold.
            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_CONNECTIONORDER, XmlConvert.ToString(1));

            // Enumerates through GetEnumerator, that is, mItems in list order, which after Load is
            // document order.
            foreach (Connection connection in this)
            {
                connection.Write(result, writer, version);

                if (result.Failed)
                    return;
            }

            writer.WriteEndElement();
        }
        #endregion Member methods

        #region IList<Connections> Members

        public int IndexOf(Connection item)
        {
            return mItems.IndexOf(item);
        }

        public void Insert(int index, Connection item)
        {
            // IsReadOnly always returns false, so this guard and the matching guards in the other
            // mutating members pass and the call goes straight to the list.
            if (IsReadOnly)
            {
                throw new NotSupportedException(String.Format(ErrorLists.GeneralString_ReadOnly, "IList<Connection>"));
            }

            mItems.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(String.Format(ErrorLists.GeneralString_ReadOnly, "IList<Connection>"));
            }

            mItems.RemoveAt(index);
        }

        /// <summary>
        /// Both accessors use List indexing, so an index outside 0 to Count-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Connection this[int index]
        {
            get
            {
                return mItems[index];
            }
            set
            {
                if (IsReadOnly)
                {
                    throw new NotSupportedException(String.Format(ErrorLists.GeneralString_ReadOnly, "IList<Connection>"));
                }

                mItems[index] = value;
            }
        }
        #endregion IList<Connections> Members

        #region ICollection<Connections> Members

        public void Add(Connection item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(String.Format(ErrorLists.GeneralString_ReadOnly, "IList<Connection>"));
            }

            mItems.Add(item);
        }

        public void Clear()
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(String.Format(ErrorLists.GeneralString_ReadOnly, "IList<Connection>"));
            }

            mItems.Clear();
        }

        public bool Contains(Connection item)
        {
            return mItems.Contains(item);
        }

        public void CopyTo(Connection[] array, int arrayIndex)
        {
            mItems.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get 
            {
                return mItems.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public bool Remove(Connection item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(String.Format(ErrorLists.GeneralString_ReadOnly, "IList<Connection>"));
            }

            return mItems.Remove(item);
        }
        #endregion ICollection<Connections> Members

        #region IEnumerable<Connections> Members

        public IEnumerator<Connection> GetEnumerator()
        {
            return mItems.GetEnumerator();
        }
        #endregion IEnumerable<Connections> Members

        #region Ilist Members

        /// <summary>
        /// The non-generic enumerator used by foreach over the plain IEnumerable interface; it
        /// returns the same list enumerator as the generic method.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        #endregion Ilist Members
    }
}
