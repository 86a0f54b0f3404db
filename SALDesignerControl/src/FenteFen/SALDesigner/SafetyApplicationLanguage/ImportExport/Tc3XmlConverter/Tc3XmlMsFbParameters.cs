/*
 * Keeps the ordered list of function block parameters under one project data entry and exposes it
 * through IList<> backed by a private List. Load empties the list, then builds, loads and appends
 * one Tc3XmlMsFbParameter per matching child element in document order. Write checks the version,
 * wraps the parameters in an FbParameters element and writes them in list order. It returns at the
 * first failure seen in the shared ConversionMessages. The mutating list members pass through an
 * IsReadOnly guard before reaching the inner List.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class Tc3XmlMsFbParameters : SerializationElement, IList<Tc3XmlMsFbParameter>
    {
        #region // Definitions

        public new const string XML_NAME = "FbParameters";

        /// <summary>
        /// Parameters in document order. Initialize gives a new empty list in the constructor and
        /// at the start of every Load.
        /// </summary>
        private List<Tc3XmlMsFbParameter> mItems;

        #endregion // Definitions

        #region // Properties

        /// <summary>
        /// Resolves through an 'as' cast, so it yields null instead of throwing if Parent has
        /// another type.
        /// </summary>
        public Tc3XmlMsProjectData ProjectData { get { return Parent as Tc3XmlMsProjectData; } }

        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                // A new list per call keeps callers from changing mItems through the returned
                // sequence. The parameter objects inside are the same instances.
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

        public Tc3XmlMsFbParameters(Tc3XmlMsProjectData parent) : base(parent) { Initialize(); }

        #endregion // Constructor

        #region // Initialize

        private void Initialize()
        {
            mItems = new List<Tc3XmlMsFbParameter>();
        }

        #endregion // Initialize

        #region // Load

        public override void Load(ConversionMessages result, XmlNode node)
        {
            // Clearing first means loading the same object twice gives only the second node's
            // parameters.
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
            #region // FbParameter

            #region // Load node

            // Matches direct children named by Tc3XmlMsFbParameter.XML_NAME, so renaming that
            // constant changes both reading and writing.
            XmlNodeList innerNodes = node.SelectNodes(Tc3XmlMsFbParameter.XML_NAME);

            // A child whose Load failed is still appended, since result is tested only after the
            // count check. This collects messages from every parameter.
            foreach (XmlNode innerNode in innerNodes)
            {
                Tc3XmlMsFbParameter child = new Tc3XmlMsFbParameter(this);
                child.Load(result, innerNode);
                mItems.Add(child);
            }
            // Passes only the lower limit 0, with no upper limit argument.
            CheckElementCount(result, node, Tc3XmlMsFbParameter.XML_NAME, innerNodes, 0);
            if (result.Failed) return;

            #endregion // Load node

            #endregion // FbParameter
        }

        #endregion // LoadChildnodes

        #endregion // Load

        #region // Write

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // Returns before the start element when the version message has marked result as
            // failed, so no element is opened.
            if (version < new Version(0, 30)) ExportMessages.NotSupportedVersionNumber(result, this, version);
            if (result.Failed) return;

            writer.WriteStartElement(XML_NAME);
            #region // FbParameter

            // Uses mItems' enumerator. Changing the list while writing makes List<> throw.
            foreach (Tc3XmlMsFbParameter child in this)
            {
                child.Write(result, writer, version);
                // The first failing parameter stops the loop, and the ones after it are not
                // written.
                if (result.Failed) return;
            }

            #endregion // FbParameter
            writer.WriteEndElement();
        }

        #endregion // Write

        #region // IList<> implementation

        #region // IndexOf

        public int IndexOf(Tc3XmlMsFbParameter item)
        {
            return mItems.IndexOf(item);
        }

        #endregion // IndexOf
        #region // Insert

        public void Insert(int index, Tc3XmlMsFbParameter item)
        {
            // IsReadOnly is fixed at false, so this guard never throws in the code shown. Insert
            // then follows List<> rules, and index may equal Count.
            if (IsReadOnly) throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsFbParameter>"));
            mItems.Insert(index, item);
        }

        #endregion // Insert
        #region // RemoveAt

        public void RemoveAt(int index)
        {
            if (IsReadOnly) throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsFbParameter>"));
            mItems.RemoveAt(index);
        }

        #endregion // RemoveAt
        #region // Item

        public Tc3XmlMsFbParameter this[int index]
        {
            get
            {
                // An index outside 0 to Count-1 throws from List<>, because the getter has no
                // guard.
                return mItems[index];
            }

            set
            {
                if (IsReadOnly) throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsFbParameter>"));
                mItems[index] = value;
            }
        }

        #endregion // Item
        #region // Add

        public void Add(Tc3XmlMsFbParameter item)
        {
            if (IsReadOnly) throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsFbParameter>"));
            mItems.Add(item);
        }

        #endregion // Add
        #region // Clear

        public void Clear()
        {
            if (IsReadOnly) throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsFbParameter>"));
            mItems.Clear();
        }

        #endregion // Clear
        #region // Contains

        public bool Contains(Tc3XmlMsFbParameter item)
        {
            // Membership uses List<> equality, which is reference equality unless
            // Tc3XmlMsFbParameter overrides Equals.
            return mItems.Contains(item);
        }

        #endregion // Contains
        #region // CopyTo

        public void CopyTo(Tc3XmlMsFbParameter[] array, int arrayIndex)
        {
            // Copies references into array starting at arrayIndex. List<> throws when the array is
            // too short.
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
        /// Constant false, which lets Insert, RemoveAt, the indexer setter, Add, Clear and Remove
        /// all proceed.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        #endregion // IsReadOnly
        #region // Remove

        public bool Remove(Tc3XmlMsFbParameter item)
        {
            if (IsReadOnly) throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsFbParameter>"));
            // Only the first equal entry is removed. Returns false when nothing matched.
            return mItems.Remove(item);
        }

        #endregion // Remove
        #region // IEnumerator

        public IEnumerator<Tc3XmlMsFbParameter> GetEnumerator()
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
