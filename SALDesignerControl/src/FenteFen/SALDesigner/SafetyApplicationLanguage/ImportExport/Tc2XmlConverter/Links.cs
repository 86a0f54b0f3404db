/*
 * Holds the ordered list of Link elements under a <Links> element and exposes it as an
 * IList<Link>. Load clears the list and creates one Link per <Link> child, each loading into the
 * same ConversionMessages. Write emits the links in list order inside a <Links> element. The
 * mutating list members pass through to the inner list after a read-only guard.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    public class Links : SerializationElement, IList<Link>
    {
        public const string XML_NAME = @"Links";

        /// <summary>
        /// Created in Initialize. Every Load replaces it, dropping the links from any earlier load.
        /// </summary>
        private List<Link> mItems;

        public Tc2XmlHeaderNode Tc2XmlHeaderNode
        {
            get { return Parent as Tc2XmlHeaderNode; }
        }

        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                // Returns a copy, so changes to the returned list do not alter mItems.
                var items = new List<SerializationElement>();
                if (mItems != null)
                    items.AddRange(mItems);
                return items;
            }
        }

        public Links(Tc2XmlHeaderNode parent) : base(parent)
        {
            Initialize();
        }

        private void Initialize()
        {
            this.mItems = new List<Link>();
        }

        public override void Load(ConversionMessages result, XmlNode node)
        {
            this.Initialize();

            if (node == null)
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            if (result.Failed)
                return;

            this.LoadChildNodes(result, node);

            if (result.Failed)
                return;
        }

        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            XmlNodeList subNodes;

            subNodes = node.SelectNodes(Link.XML_NAME);
            // Each Link is added even when its own Load reported errors, and the list follows the
            // XML order.
            foreach (XmlNode subNode in subNodes)
            {
                var ioLink = new Link(this);
                ioLink.Load(result, subNode);
                this.mItems.Add(ioLink);
            }
            // Only a minimum of 0 is given, so any number of <Link> children, including none, is
            // accepted.
            CheckElementCount(result, node, Link.XML_NAME, subNodes, 0);

            if (result.Failed)
                return;
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            if (version < new Version(1204, 0))
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            // An unsupported version stops the write before the start element, so nothing is
            // written.
            if (result.Failed)
                return;

            writer.WriteStartElement(Links.XML_NAME);

            // Enumerates through GetEnumerator in the inner list's order and stops at the first
            // link whose write fails.
            foreach (var serEl in this)
            {
                serEl.Write(result, writer, version);
                if (result.Failed)
                    return;
            }

            writer.WriteEndElement();
        }

        #region IList<Link> Members

        public int IndexOf(Link item)
        {
            return this.mItems.IndexOf(item);
        }

        public void Insert(int index, Link item)
        {
            if (this.IsReadOnly)
                throw new NotSupportedException(String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Link>"));

            this.mItems.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            if (this.IsReadOnly)
                throw new NotSupportedException(String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Link>"));

            this.mItems.RemoveAt(index);
        }

        public Link this[int index]
        {
            // An index out of range throws from the inner List, as with any List<T> indexer.
            get { return this.mItems[index]; }
            set
            {
                if (this.IsReadOnly)
                    throw new NotSupportedException(String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Link>"));

                this.mItems[index] = value;
            }
        }

        public void Add(Link item)
        {
            if (this.IsReadOnly)
                throw new NotSupportedException(String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Link>"));

            this.mItems.Add(item);
        }

        public void Clear()
        {
            if (this.IsReadOnly)
                throw new NotSupportedException(String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Link>"));

            this.mItems.Clear();
        }

        public bool Contains(Link item)
        {
            return this.mItems.Contains(item);
        }

        public void CopyTo(Link[] array, int arrayIndex)
        {
            this.mItems.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return this.mItems.Count; }
        }

        public bool IsReadOnly
        {
            // Returns false, so the read-only guards in the mutating members do not throw.
            get { return false; }
        }

        public bool Remove(Link item)
        {
            if (this.IsReadOnly)
                throw new NotSupportedException(String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Link>"));

            return this.mItems.Remove(item);
        }

        #endregion

        #region IEnumerable<Link> Members

        public IEnumerator<Link> GetEnumerator()
        {
            return this.mItems.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.mItems.GetEnumerator();
        }

        #endregion
    }
}
