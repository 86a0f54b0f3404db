/*
 * Holds the ordered Group entries below a Tc2XmlHeaderNode and converts them to and from a Groups
 * XML element. Load resets the list, creates one Group per matching child node, numbers the groups
 * from 1 in document order and lets each read its own node, collecting problems in the shared
 * ConversionMessages. Write checks the version, opens the Groups element and delegates to each
 * Group in list order, stopping at the first failure. The list members act directly on the private
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    public class Groups
        : SerializationElement, IList<Group>
    {
        #region "Construction and Destruction"

        public Groups(Tc2XmlHeaderNode parent)
            : base(parent)
        {
            Initialize();
        }

        private void Initialize()
        {
            mItems = new List<Group>();
        }
        #endregion

        #region "Public Fields, Properties and Methods"

        /// <summary>
        /// Because the parent is cast with as, this returns null when the parent is not a
        /// Tc2XmlHeaderNode.
        /// </summary>
        public Tc2XmlHeaderNode Tc2XmlHeaderNode { get { return Parent as Tc2XmlHeaderNode; } }

        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                List<SerializationElement> children = new List<SerializationElement>();

                if (mItems != null)
                {
                    children.AddRange(mItems);
                }

                return children;
            }
        }

        /// <summary>
        /// Initialize runs before the null check, so previously loaded groups are dropped even when
        /// loading is rejected.
        /// </summary>
        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            // check the input
            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");
            }

            // check for error state
            if (result.Failed) { return; }

            // load the child nodes
            LoadChildNodes(result, node);

            // check for error state
            if (result.Failed) { return; }
        }

        /// <summary>
        /// Index is assigned before the child's Load and counts from 1, so three Group nodes get 1,
        /// 2 and 3. Every child is added even if its Load reports a problem. The count check, with
        /// a lower bound of 0, runs after the loop, so a node without Group children yields an
        /// empty list.
        /// </summary>
        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            XmlNodeList nodeList = node.SelectNodes(Group.XML_NAME);
            int index = 1;
            foreach (XmlNode subNode in nodeList)
            {
                Group child = new Group(this);
                child.Index = index;
                child.Load(result, subNode);
                mItems.Add(child);
                index++;
            }
            SerializationElement.CheckElementCount(result, node, Group.XML_NAME, nodeList, 0);
            if (result.Failed) { return; }
        }

        /// <summary>
        /// Versions below 1204.0 are reported as unsupported and nothing is written. An empty list
        /// still writes a Groups element with no content. A failed child returns before
        /// WriteEndElement.
        /// </summary>
        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // check for the minimum version number
            if (version < new Version(1204, 0))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            // check for error state
            if (result.Failed) { return; }

            // write the XML element
            writer.WriteStartElement(XML_NAME);

            // write the XML sub elements
            foreach (Group child in this)
            {
                child.Write(result, writer, version);
                if (result.Failed) { return; }

            }

            // write closing element
            writer.WriteEndElement();
        }
        #endregion
        #region IList<Group> Members

        public int IndexOf(Group item)
        {
            return mItems.IndexOf(item);
        }

        /// <summary>
        /// IsReadOnly always returns false, so the read-only guards in these list members never
        /// throw.
        /// </summary>
        public void Insert(int index, Group item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Group>"));
            }

            mItems.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Group>"));
            }

            mItems.RemoveAt(index);
        }

        public Group this[int index]
        {
            get
            {
                return mItems[index];
            }
            set
            {
                if (IsReadOnly)
                {
                    throw new NotSupportedException(string.Format(Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Group>"));
                }
                mItems[index] = value;
            }
        }

        #endregion
        #region ICollection<Group> Members

        public void Add(Group item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Group>"));
            }
            mItems.Add(item);
        }

        public void Clear()
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Group>"));
            }
            mItems.Clear();
        }

        public bool Contains(Group item)
        {
            return mItems.Contains(item);
        }

        public void CopyTo(Group[] array, int arrayIndex)
        {
            mItems.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return mItems.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(Group item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Group>"));
            }
            return mItems.Remove(item);
        }

        #endregion
        #region IEnumerable<Group> Members

        public IEnumerator<Group> GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        #endregion
        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        #endregion

        #region "Public Constants"

        public const string XML_NAME = "Groups"; 

        #endregion

        #region "Private Fields"

        /// <summary>
        /// Recreated by Initialize on each Load, so a reload replaces rather than appends to the
        /// groups held before.
        /// </summary>
        private List<Group> mItems;

        #endregion
    }
}
