/*
 * Holds a function block's ports as a list that can be loaded from XML and written back to it.
 * Load clears the list and selects the child nodes named by the subclass's XmlPortName. It hands
 * each node to the subclass's LoadPort, which builds the port and adds it. Write checks the
 * version, then writes each port in list order and stops at the first failure reported in result;
 * the subclass writes any wrapping element. The IList members pass straight through to the inner
 * list, and the same ports are exposed as Children in the serialization tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public abstract class FBPorts<T> : SerializationElement, IList<T> where T : FBPort
    {
        #region Attributes

        /// <summary>
        /// Created in the constructor and replaced on every Load, so a reference taken from Items
        /// before a reload no longer reflects this collection.
        /// </summary>
        private List<T> mItems;
        protected List<T> Items { get { return this.mItems; } }

        #endregion // Attributes

        #region Properties

        /// <summary>
        /// Null when the parent is not a FunctionBlockBase, because the cast uses as.
        /// </summary>
        public FunctionBlockBase FunctionBlock { get { return this.Parent as FunctionBlockBase; } }

        /// <summary>
        /// Element name that LoadChildNodes selects under the node; Outports, for example, returns
        /// Element.
        /// </summary>
        protected abstract string XmlPortName { get; }

        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                // A new list is built on each call, so callers that add to it or clear it do not
                // change the ports.
                List<SerializationElement> children =
                    new List<SerializationElement>();

                if (mItems != null)
                    children.AddRange(mItems);

                return children;
            }
        }

        #endregion // Properties

        #region Constructor

        protected FBPorts(FunctionBlockBase parent)
            : base (parent)
        {
            Initialize();
        }

        private void Initialize()
        {
            mItems = new List<T>();
        }

        #endregion // Constructor

        #region Import methods

        public override void Load(ConversionMessages result, XmlNode node)
        {
            // Discards the ports from any earlier load before reading.
            Initialize();

            if (node == null)
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");

            if (result.Failed)
                return;

            LoadChildNodes(result, node);

            if (result.Failed)
                return;
        }

        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            XmlNodeList nodes = node.SelectNodes(XmlPortName);

            foreach (XmlNode childNode in nodes)
                LoadPort(result, childNode);

            // Runs after every matched node has been passed to LoadPort, with the node list and
            // the name used to select it.
            CheckElementCount(result, node, XmlPortName, nodes, 1);

            if (result.Failed)
                return;
        }

        protected abstract void LoadPort(ConversionMessages result, System.Xml.XmlNode xmlNode);

        #endregion // Import methods

        #region Export methods

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // Versions below 0.19, such as 0.18, are reported as unsupported; nothing is written
            // if that report leaves result failed.
            if (version < new Version(0, 19))
                ExportMessages.NotSupportedVersionNumber(result, this, version);

            if (result.Failed)
                return;

            using (var enumerator = GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    // Each port writes itself; the loop returns at the first failure, so later
                    // ports are skipped.
                    enumerator.Current.Write(result, writer, version);

                    if (result.Failed)
                        return;
                }
            }
        }

        #endregion // Export methods

        #region IList implementation

        public int IndexOf(T item)
        {
            return mItems.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            // IsReadOnly returns false in this class, so this guard and the matching ones below do
            // not throw here.
            if (this.IsReadOnly)
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, typeof(T).Name));

            mItems.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            if (this.IsReadOnly)
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, typeof(T).Name));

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
                if (this.IsReadOnly)
                    throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, typeof(T).Name));
                mItems[index] = value;
            }
        }

        public void Add(T item)
        {
            if (this.IsReadOnly)
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, typeof(T).Name));
            mItems.Add(item);
        }

        public void Clear()
        {
            if (this.IsReadOnly)
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, typeof(T).Name));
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
            if (this.IsReadOnly)
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, typeof(T).Name));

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

        #endregion // IList implementation
    }
}
