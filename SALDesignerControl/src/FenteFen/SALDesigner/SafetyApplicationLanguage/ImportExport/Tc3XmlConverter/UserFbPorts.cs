/*
 * Generic base for the user function block port lists, whose entries derive from FbParameterPort.
 * Load empties the list, selects every direct child named Element and passes each one to the
 * abstract LoadPort. There a subclass creates its own port type, loads it and adds it through
 * Items. Write checks that the version is at least 0.30 and then writes the ports in list order
 * without an enclosing element, so a subclass has to write its own wrapper around the call. The
 * IList<T> members all work on the same list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public abstract class UserFbPorts<T> : SerializationElement, IList<T> where T : FbParameterPort
    {
        #region Definitions

        #region XML-Tags

        protected const string XML_NAME_ELEMENT = "Element";

        #endregion

        #endregion

        #region Fields

        private List<T>   mItems;

        #endregion

        #region Properties

        /// <summary>
        /// Fixed to "Element", so the selection in LoadChildNodes and the name checks in subclasses
        /// use the same tag.
        /// </summary>
        protected string XmlPortName
        {
            get { return XML_NAME_ELEMENT; }
        }

        /// <summary>
        /// Hands subclasses the live list so LoadPort can append to it; it is the same instance the
        /// IList members use until the next Initialize.
        /// </summary>
        protected List<T> Items
        {
            get { return mItems; }
        }

        /// <summary>
        /// Null when Parent is not a UserFunctionBlock, because of the as-cast.
        /// </summary>
        public UserFunctionBlock UserFunctionBlock {
            get { return Parent as UserFunctionBlock; }
        }

        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                // A new list per read, so changing the returned sequence does not change the ports
                // held here.
                List<SerializationElement> children = new List<SerializationElement>();

                if (mItems != null) {
                    children.AddRange(mItems);
                }

                return children;
            }
        }

        #endregion

        #region Constructors

        protected UserFbPorts(UserFunctionBlock parent)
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
            mItems = new List<T>();
        }

        #endregion

        #region Load-/Write-Functions

        public override void Load(ConversionMessages result, XmlNode node)
        {
            // Resetting first means loading again replaces the earlier ports.
            Initialize();

            if (node == null) {
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");
            }
            // A null node is reported into result; when result is failed, for this or any earlier
            // reason, no ports are read.
            if (result.Failed) { return; }

            // Child-Nodes
            LoadChildNodes(result, node);
        }

        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            XmlNodeList childNodes = node.SelectNodes(XmlPortName);
            foreach (XmlNode item in childNodes) {
                // LoadPort may skip a node, so Count after loading can be lower than the number of
                // Element children found.
                LoadPort(result, item);
            }
            // Unlike the two top-level collections, which pass 0, this check gets the bound 1
            // together with all matched Element nodes.
            CheckElementCount(result, node, XmlPortName, childNodes, 1);
        }

        /// <summary>
        /// Must create the port for one Element node, load it with the same result and add it to
        /// Items; the base class never adds ports itself.
        /// </summary>
        protected abstract void LoadPort(ConversionMessages result, XmlNode node);

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // Versions below 0.30 are reported and nothing is written; a subclass that already
            // checked the version repeats the same test here harmlessly.
            if (version < new Version(0, 30)) {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }
            if (result.Failed) { return; }

            // Child-Nodes
            foreach (T item in this) {
                // Each port writes its own element; the loop returns on the first failure, leaving
                // any later ports unwritten.
                item.Write(result, writer, version);
                if (result.Failed) { return; }
            }
        }

        #endregion

        #region IList<T>-Members

        public int IndexOf(T item)
        {
            return mItems.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            if (IsReadOnly) {
                // The exception text names the element type, for example UserFbParameterPort,
                // instead of the interface name.
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, typeof(T).Name));
            }
            mItems.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            if (IsReadOnly) {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, typeof(T).Name));
            }
            mItems.RemoveAt(index);
        }

        public T this[int index]
        {
            get
            {
                return mItems[index];
            }
            set
            {
                if (IsReadOnly) {
                    throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, typeof(T).Name));
                }
                mItems[index] = value;
            }
        }

        public void Add(T item)
        {
            if (IsReadOnly) {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, typeof(T).Name));
            }
            mItems.Add(item);
        }

        public void Clear()
        {
            if (IsReadOnly) {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, typeof(T).Name));
            }
            mItems.Clear();
        }

        public bool Contains(T item)
        {
            return mItems.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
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

        public bool Remove(T item)
        {
            if (IsReadOnly) {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, typeof(T).Name));
            }
            return mItems.Remove(item);
        }

        public IEnumerator<T> GetEnumerator()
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
