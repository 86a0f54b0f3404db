/*
 * Holds the ordered list of Network elements of one safety application, whose parent is either a
 * TwinSafeGroup or a UserFB, and converts it to and from an Application XML element. Load resets
 * the list, builds one Network per matching child node with this object as parent, and then reads
 * an optional Comment. Write checks the format version, writes each network in list order and
 * writes the comment last. The class is also an IList<Network> over the same backing list, so
 * edits made through the list methods are what Write and Children later see.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class Application : SerializationElement, IList<Network>
    {
        #region Members

        #region const member
        public const string XML_NAME = "Application";
        private const string XML_ELEMENT_NAME_COMMENT = "Comment";
        #endregion

        #region list member
        /// <summary>
        /// Backing store shared by Networks, the IList members, Children and serialization.
        /// Initialize replaces it, so a reference to Networks taken before a Load goes on pointing
        /// at the old list.
        /// </summary>
        private List<Network> mItems;
        /// <summary>
        /// Gets the networks.
        /// </summary>
        /// <value>
        /// The networks.
        /// </value>
        public List<Network> Networks { get { return mItems; } }
        #endregion

        #region parent relations
        /// <summary>
        /// Each cast returns null when Parent is not of that type, so callers must check which of
        /// the two is set.
        /// </summary>
        public TwinSafeGroup TwinSafeGroup { get { return Parent as TwinSafeGroup; } }
        public UserFB UserFB { get { return Parent as UserFB; } }
        #endregion

        /// <summary>
        /// Gets the network function blocks.
        /// </summary>
        /// <value>
        /// The network function blocks.
        /// </value>
        public List<FunctionBlockBase> FunctionBlocks
        {
            // Builds a fresh flat list on every read by concatenating each network's blocks in
            // network order. For networks holding 2 and 3 blocks it returns 5 entries, and
            // changing the returned list leaves the networks untouched.
            get
            {
                List<FunctionBlockBase> fbs = new List<FunctionBlockBase>();

                foreach (Network nw in Networks)
                {
                    fbs.AddRange(nw.FunctionBlocks);
                }

                return fbs;
            }
        }

        #region attribute members
        /// <summary>
        /// Whitespace-only text counts as no comment, so Write omits the element. Because Load
        /// trims the text, a Comment element of only spaces loads as an empty string and is not
        /// written back.
        /// </summary>
        public bool CommentSpecified { get { return !string.IsNullOrWhiteSpace(Comment); } }
        public string Comment { get; internal set; }
        #endregion
        #endregion

        #region element collections
        /// <summary>
        /// Only the networks are child elements; the comment is plain text, not a
        /// SerializationElement. A new list is built on each read.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                List<SerializationElement> elems = new List<SerializationElement>();

                if (mItems != null)
                { elems.AddRange(mItems); }

                return elems;
            }
        }
        #endregion

        #region initialization
        public Application(TwinSafeGroup parent)
            : base(parent)
        {
            Initialize();
        }
        public Application(UserFB parent)
            : base(parent)
        {
            Initialize();
        }
        /// <summary>
        /// Shared by both constructors and by Load, so a reload starts from an empty network list
        /// and no comment instead of appending to earlier content.
        /// </summary>
        private void Initialize()
        {
            mItems = new List<Network>();
            Comment = null;
        }
        #endregion

        #region serialization
        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            // A null node is reported into result instead of throwing; loading goes on only if
            // result does not then report failure.
            if (node == null)
            { ImportMessages.InvalidArgumentNull(result, GetType().Name, "node"); }

            if (result.Failed)
            { return; }

            LoadChildNodes(result, node);

            if (result.Failed)
            { return; }
        }
        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            // Every Network child is loaded and kept even if its own Load reports an error.
            // Failure is looked at only after the loop and the count check.
            XmlNodeList childNodes = node.SelectNodes(Network.XML_NAME);
            foreach (XmlNode childNode in childNodes)
            {
                Network child = new Network(this);
                child.Load(result, childNode);
                mItems.Add(child);
            }
            CheckElementCount(result, node, Network.XML_NAME, childNodes, 0);
            if (result.Failed)
            { return; }

            // Only the first Comment element is used. Any further ones are still counted by the
            // check below, which is given the bounds 0 and 1.
            childNodes = node.SelectNodes(XML_ELEMENT_NAME_COMMENT);
            if (childNodes.Count > 0)
            { Comment = childNodes[0].InnerText.Trim(); }
            CheckElementCount(result, node, XML_ELEMENT_NAME_COMMENT, childNodes, 0, 1);

            if (result.Failed)
            { return; }
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, System.Version version)
        {
            // Formats older than 0.30 are rejected: Version(0, 29) compares below Version(0, 30)
            // and is reported, while 0.30 and later pass.
            if (version < new System.Version(0, 30))
            { ExportMessages.NotSupportedVersionNumber(result, this, version); }

            if (result.Failed)
            { return; }

            writer.WriteStartElement(XML_NAME);

            // Networks go out in list order, and writing stops at the first network whose Write
            // leaves result failed.
            foreach (Network nw in this)
            {
                nw.Write(result, writer, version);
                if (result.Failed)
                { return; }
            }

            // The comment comes after all networks in the output. Load finds it by name, so its
            // position does not matter on import.
            if (CommentSpecified)
            { writer.WriteElementString(XML_ELEMENT_NAME_COMMENT, Comment); }

            writer.WriteEndElement(); // end element
        }
        #endregion

        #region List methods
        public int IndexOf(Network item)
        {
            return mItems.IndexOf(item);
        }

        public void Insert(int index, Network item)
        {
            // IsReadOnly always returns false, so this guard and its copies in the other mutators
            // never throw.
            if (IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly,
                    "IList<Network>"));
            }
            mItems.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            if (IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly,
                    "IList<Network>"));
            }
            mItems.RemoveAt(index);
        }

        public Network this[int index]
        {
            get
            {
                return mItems[index];
            }
            set
            {
                if (IsReadOnly)
                {
                    throw new System.NotSupportedException(string.Format(
                        Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly,
                        "IList<Network>"));
                }
                mItems[index] = value;
            }
        }

        public void Add(Network item)
        {
            if (IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly,
                    "IList<Network>"));
            }
            mItems.Add(item);
        }

        public void Clear()
        {
            if (IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly,
                    "IList<Network>"));
            }
            mItems.Clear();
        }

        public bool Contains(Network item)
        {
            return mItems.Contains(item);
        }

        public void CopyTo(Network[] array, int arrayIndex)
        {
            mItems.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return mItems.Count; }
        }

        /// <summary>
        /// Fixed to false, so the list is always editable.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(Network item)
        {
            if (IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly,
                    "IList<Network>"));
            }
            return mItems.Remove(item);
        }
        #endregion

        #region IEnumerable methods
        public IEnumerator<Network> GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mItems.GetEnumerator();
        }
        #endregion
    }
}
