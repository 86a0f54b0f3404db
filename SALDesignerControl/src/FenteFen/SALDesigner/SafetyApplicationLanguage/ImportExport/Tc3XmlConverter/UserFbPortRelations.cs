/*
 * Holds the port relations of an application configuration as an ordered list and converts them
 * between XML and memory. Load empties the list and turns each direct UserFbPortRelation child of
 * the given node into a relation whose parent is this collection. The relations are appended in
 * document order. Write requires version 0.30 or later and emits a UserFbPortRelations element
 * that wraps each relation's own output in list order. The IList<UserFbPortRelation> members read
 * and change the same private list that Load fills and Write walks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class UserFbPortRelations : SerializationElement, IList<UserFbPortRelation>
    {
        #region Definitions

        #region XML-Tags

        public const string XML_NAME = "UserFbPortRelations";

        #endregion

        #endregion

        #region Fields

        /// <summary>
        /// Single backing list for loading, writing, Children and every IList member; Initialize
        /// swaps in a new empty list.
        /// </summary>
        private List<UserFbPortRelation>   mItems;

        #endregion

        #region Properties

        /// <summary>
        /// Returns null when Parent is any other type, because of the as-cast.
        /// </summary>
        public ApplicationConfiguration ApplicationConfiguration {
            get { return Parent as ApplicationConfiguration; }
        }

        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                // Built fresh on each read, so the returned sequence is a snapshot of the
                // relations: adding or removing through it leaves mItems unchanged.
                List<SerializationElement> children = new List<SerializationElement>();

                if (mItems != null) {
                    children.AddRange(mItems);
                }

                return children;
            }
        }

        #endregion

        #region Constructors

        public UserFbPortRelations(ApplicationConfiguration parent)
            : base(parent)
        {
            Initialize();
        }

        #endregion

        #region Member-Functions

        #region Functions

        #region Initialization

        private void Initialize()
        {
            mItems = new List<UserFbPortRelation>();
        }

        #endregion

        # region Load-/Write-Functions

        public override void Load(ConversionMessages result, XmlNode node)
        {
            // Clearing before reading keeps repeated Load calls from piling up relations from
            // earlier documents.
            Initialize();

            if (node == null) {
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");
            }
            // Errors, including the null node report above, go into result; once it is failed this
            // method returns without reading children.
            if (result.Failed) { return; }

            // Child-Nodes
            LoadChildNodes(result, node);
        }

        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            // Matches only direct child elements named UserFbPortRelation; other children of the
            // node are ignored here.
            XmlNodeList childNodes = node.SelectNodes("UserFbPortRelation");
            foreach (XmlNode item in childNodes) {
                UserFbPortRelation itemSerializationObject = new UserFbPortRelation(this);
                // The relation is added whether or not its Load succeeded, and later nodes are
                // still processed, so a failed import can leave partly loaded relations in the
                // list.
                itemSerializationObject.Load(result, item);
                mItems.Add(itemSerializationObject);
            }
            // Runs after the loop with every matched node and the bound 0.
            CheckElementCount(result, node, "UserFbPortRelation", childNodes, 0);
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // This collection needs 0.30 or later: 0.29 is reported as unsupported, while 0.30,
            // 0.31 and 1.0 pass.
            if (version < new Version(0, 30)) {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }
            if (result.Failed) { return; }

            // Start-Element
            writer.WriteStartElement(XML_NAME);

            // Child-Nodes
            foreach (UserFbPortRelation item in this) {
                item.Write(result, writer, version);
                // The first relation that leaves result failed ends the write, so the relations
                // after it are not written.
                if (result.Failed) { return; }
            }

            // End-Element
            writer.WriteEndElement();
        }

        #endregion

        #region IList<UserFbPortRelation>-Members

        public int IndexOf(UserFbPortRelation item)
        {
            return mItems.IndexOf(item);
        }

        public void Insert(int index, UserFbPortRelation item)
        {
            if (IsReadOnly) {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<UserFbPortRelation>"));
            }
            mItems.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            if (IsReadOnly) {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<UserFbPortRelation>"));
            }
            mItems.RemoveAt(index);
        }

        public UserFbPortRelation this[int index]
        {
            get
            {
                return mItems[index];
            }
            set
            {
                if (IsReadOnly) {
                    throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<UserFbPortRelation>"));
                }
                mItems[index] = value;
            }
        }

        public void Add(UserFbPortRelation item)
        {
            if (IsReadOnly) {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<UserFbPortRelation>"));
            }
            mItems.Add(item);
        }

        public void Clear()
        {
            if (IsReadOnly) {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<UserFbPortRelation>"));
            }
            mItems.Clear();
        }

        public bool Contains(UserFbPortRelation item)
        {
            return mItems.Contains(item);
        }

        public void CopyTo(UserFbPortRelation[] array, int arrayIndex)
        {
            mItems.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return mItems.Count; }
        }

        /// <summary>
        /// Fixed to false, so the NotSupportedException branches in Insert, RemoveAt, the indexer
        /// setter, Add, Clear and Remove do not trigger here.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(UserFbPortRelation item)
        {
            if (IsReadOnly) {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<UserFbPortRelation>"));
            }
            return mItems.Remove(item);
        }

        public IEnumerator<UserFbPortRelation> GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        #endregion

        #endregion

        #endregion
    }
}
