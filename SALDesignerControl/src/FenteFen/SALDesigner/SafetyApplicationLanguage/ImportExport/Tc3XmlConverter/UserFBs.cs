/*
 * Holds the user function block entries of an application configuration as an ordered list and
 * moves them between XML and memory. Load empties the list and reads every direct UserFB child of
 * the given node. Each child becomes a new UserFB whose parent is this collection, appended in
 * document order. Write emits a UserFBs element that wraps each entry's own Write output, in list
 * order. The IList<UserFB> members forward to the same private list that Load fills and that Write
 * and Children read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class UserFBs : SerializationElement, IList<UserFB>
    {
        #region Definitions

        #region XML-Tags

        public const string XML_NAME = "UserFBs";

        #endregion

        #endregion

        #region Fields

        /// <summary>
        /// Backing list shared by Load, Write, Children and the IList members; Initialize replaces
        /// it with a new empty list.
        /// </summary>
        private List<UserFB>   mItems;

        #endregion

        #region Properties

        /// <summary>
        /// Uses an as-cast, so this returns null when Parent is not an ApplicationConfiguration.
        /// </summary>
        public ApplicationConfiguration ApplicationConfiguration {
            get { return Parent as ApplicationConfiguration; }
        }

        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                // A new list is built on every read, so callers can change the returned sequence
                // without touching mItems, though the UserFB objects in it are the same instances.
                List<SerializationElement> children = new List<SerializationElement>();

                if (mItems != null) {
                    children.AddRange(mItems);
                }

                return children;
            }
        }

        #endregion

        #region Constructors

        public UserFBs(ApplicationConfiguration parent)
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
            mItems = new List<UserFB>();
        }

        #endregion

        # region Load-/Write-Functions

        public override void Load(ConversionMessages result, XmlNode node)
        {
            // Resetting first means a second Load replaces the earlier entries instead of adding
            // to them.
            Initialize();

            if (node == null) {
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");
            }
            // The null node is reported into result rather than thrown; if result is failed at
            // this point, from this or an earlier message, no children are read.
            if (result.Failed) { return; }

            // Child-Nodes
            LoadChildNodes(result, node);
        }

        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            // A bare name in SelectNodes matches only direct child elements called UserFB, so
            // nested or differently named elements are ignored.
            XmlNodeList childNodes = node.SelectNodes("UserFB");
            foreach (XmlNode item in childNodes) {
                UserFB itemSerializationObject = new UserFB(this);
                // Each entry is appended even when its own Load reported an error, and the loop
                // goes on with the next node; callers learn of errors only through result.
                itemSerializationObject.Load(result, item);
                mItems.Add(itemSerializationObject);
            }
            // The count check runs after all entries are loaded and gets the full node list with
            // the bound 0.
            CheckElementCount(result, node, "UserFB", childNodes, 0);
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // Any version below 0.19 is reported as unsupported, for example 0.18 or 0.9, since
            // the minor parts compare as numbers; 0.19 and every 1.x pass.
            if (version < new Version(0, 19)) {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }
            if (result.Failed) { return; }

            // Start-Element
            writer.WriteStartElement(XML_NAME);

            // Child-Nodes
            foreach (UserFB item in this) {
                item.Write(result, writer, version);
                // Writing stops at the first entry that leaves result failed, so the entries after
                // it are not written.
                if (result.Failed) { return; }
            }

            // End-Element
            writer.WriteEndElement();
        }

        #endregion

        #region IList<UserFB>-Members

        public int IndexOf(UserFB item)
        {
            return mItems.IndexOf(item);
        }

        public void Insert(int index, UserFB item)
        {
            if (IsReadOnly) {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<UserFB>"));
            }
            mItems.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            if (IsReadOnly) {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<UserFB>"));
            }
            mItems.RemoveAt(index);
        }

        public UserFB this[int index]
        {
            get
            {
                return mItems[index];
            }
            set
            {
                if (IsReadOnly) {
                    throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<UserFB>"));
                }
                mItems[index] = value;
            }
        }

        public void Add(UserFB item)
        {
            if (IsReadOnly) {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<UserFB>"));
            }
            mItems.Add(item);
        }

        public void Clear()
        {
            if (IsReadOnly) {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<UserFB>"));
            }
            mItems.Clear();
        }

        public bool Contains(UserFB item)
        {
            return mItems.Contains(item);
        }

        public void CopyTo(UserFB[] array, int arrayIndex)
        {
            mItems.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return mItems.Count; }
        }

        /// <summary>
        /// Fixed to false, so the read-only guards in the mutating members never throw here and
        /// those calls go straight to mItems.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(UserFB item)
        {
            if (IsReadOnly) {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<UserFB>"));
            }
            return mItems.Remove(item);
        }

        public IEnumerator<UserFB> GetEnumerator()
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
