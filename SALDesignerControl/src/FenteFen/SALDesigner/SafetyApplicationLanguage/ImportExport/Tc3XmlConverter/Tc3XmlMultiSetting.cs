/*
 * Represents the MultiSetting section of an export: an ordered list of project data entries,
 * exposed through IList<> over a private List. Load clears the list, then creates, loads and
 * appends one Tc3XmlMsProjectData for each matching child element in document order. Write checks
 * the version, then writes a MultiSetting element containing each entry in list order. It returns
 * as soon as the shared ConversionMessages shows failure. The mutating list members check
 * IsReadOnly before forwarding to the inner List.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class Tc3XmlMultiSetting : SerializationElement, IList<Tc3XmlMsProjectData>
    {
        #region // Definitions

        public new const string XML_NAME = "MultiSetting";

        /// <summary>
        /// Project data entries in document order. Replaced by a new empty list in the constructor
        /// and at every Load.
        /// </summary>
        private List<Tc3XmlMsProjectData> mItems;

        #endregion // Definitions

        #region // Properties

        /// <summary>
        /// Declared with new, so it hides the base class's TwinCATExport member. Code holding a
        /// base-typed reference reaches the base member instead of this cast of Parent.
        /// </summary>
        public new TwinCATExport TwinCATExport { get { return Parent as TwinCATExport; } }

        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                // Returns a new list on each call, so altering it leaves mItems unchanged. The
                // entries themselves are shared.
                List<SerializationElement> children = new List<SerializationElement>();

                if (mItems != null)
                {
                    children.AddRange(mItems);
                }

                return children;
            }
        }

        #endregion // Properties

        #region // Constructor

        public Tc3XmlMultiSetting(TwinCATExport parent) : base(parent) { Initialize(); }

        #endregion // Constructor

        #region // Initialize

        private void Initialize()
        {
            mItems = new List<Tc3XmlMsProjectData>();
        }

        #endregion // Initialize

        #region // Load

        public override void Load(ConversionMessages result, XmlNode node)
        {
            // Clearing first makes a repeated Load replace the entries instead of adding to them.
            Initialize();

            if (node == null) ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");
            if (result.Failed) return;

            #region // Load element node child nodes

            LoadChildNodes(result, node);
            if (result.Failed) return;

            #endregion // Load element node child nodes
        }

        #region // LoadChildnodes

        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            #region // ProjectData

            #region // Load node

            // Matches only direct child elements named by Tc3XmlMsProjectData.XML_NAME, in
            // document order.
            XmlNodeList innerNodes = node.SelectNodes(Tc3XmlMsProjectData.XML_NAME);

            // Entries are appended even when their Load failed. result is examined only after the
            // count check, so messages from every entry are gathered.
            foreach (XmlNode innerNode in innerNodes)
            {
                Tc3XmlMsProjectData child = new Tc3XmlMsProjectData(this);
                child.Load(result, innerNode);
                mItems.Add(child);
            }
            // Passes only the lower limit 0, with no upper limit.
            CheckElementCount(result, node, Tc3XmlMsProjectData.XML_NAME, innerNodes, 0);
            if (result.Failed) return;

            #endregion // Load node

            #endregion // ProjectData
        }

        #endregion // LoadChildnodes

        #endregion // Load

        #region // Write

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // If the version message leaves result failed, nothing is written, not even the start
            // element.
            if (version < new Version(0, 30)) ExportMessages.NotSupportedVersionNumber(result, this, version);
            if (result.Failed) return;

            writer.WriteStartElement(XML_NAME);
            #region // ProjectData

            // Walks mItems through this class's enumerator. Modifying the list during the loop
            // makes List<> throw.
            foreach (Tc3XmlMsProjectData child in this)
            {
                child.Write(result, writer, version);
                // A failed entry ends the loop, so the later entries are skipped.
                if (result.Failed) return;
            }

            #endregion // ProjectData
            writer.WriteEndElement();
        }

        #endregion // Write

        #region // IList<> implementation

        #region // IndexOf

        public int IndexOf(Tc3XmlMsProjectData item)
        {
            return mItems.IndexOf(item);
        }

        #endregion // IndexOf
        #region // Insert

        public void Insert(int index, Tc3XmlMsProjectData item)
        {
            // This guard cannot throw as the code stands, because IsReadOnly returns false. Insert
            // accepts indexes from 0 to Count.
            if (IsReadOnly) throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsProjectData>"));
            mItems.Insert(index, item);
        }

        #endregion // Insert
        #region // RemoveAt

        public void RemoveAt(int index)
        {
            if (IsReadOnly) throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsProjectData>"));
            mItems.RemoveAt(index);
        }

        #endregion // RemoveAt
        #region // Item

        public Tc3XmlMsProjectData this[int index]
        {
            get
            {
                // No guard on reading. An index outside 0 to Count-1 throws from List<>.
                return mItems[index];
            }

            set
            {
                if (IsReadOnly) throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsProjectData>"));
                mItems[index] = value;
            }
        }

        #endregion // Item
        #region // Add

        public void Add(Tc3XmlMsProjectData item)
        {
            if (IsReadOnly) throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsProjectData>"));
            mItems.Add(item);
        }

        #endregion // Add
        #region // Clear

        public void Clear()
        {
            if (IsReadOnly) throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsProjectData>"));
            mItems.Clear();
        }

        #endregion // Clear
        #region // Contains

        public bool Contains(Tc3XmlMsProjectData item)
        {
            return mItems.Contains(item);
        }

        #endregion // Contains
        #region // CopyTo

        public void CopyTo(Tc3XmlMsProjectData[] array, int arrayIndex)
        {
            // Copies references only, starting at arrayIndex. List<> throws if the array lacks
            // room.
            mItems.CopyTo(array, arrayIndex);
        }

        #endregion // CopyTo
        #region // Count

        public int Count
        {
            get { return mItems.Count; }
        }

        #endregion // Count
        #region // IsReadOnly

        /// <summary>
        /// Always false, so the guarded members forward straight to mItems.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        #endregion // IsReadOnly
        #region // Remove

        public bool Remove(Tc3XmlMsProjectData item)
        {
            if (IsReadOnly) throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsProjectData>"));
            // Removes the first equal entry only and returns false when none matches.
            return mItems.Remove(item);
        }

        #endregion // Remove
        #region // IEnumerator

        public IEnumerator<Tc3XmlMsProjectData> GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        #endregion // IEnumerator

        #endregion // IList<> implementation
    }
}
