using System;
using System.Collections.Generic;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// Holds the ordered list of SafetyParameter items of an alias device and exposes them as an
    /// IList.
    /// </summary>
    public class SafetyParameters : SerializationElement, IList<SafetyParameter>
    {
        #region Constants

        public const string XML_NAME = "SafetyParameters";

        #endregion

        #region Properties

        public SafetyAliasDevice SafetyAliasDevice { get { return Parent as SafetyAliasDevice; } }

        /// <summary>
        /// Never null after construction, because Initialize always assigns a new list.
        /// </summary>
        private List<SafetyParameter> mItems;

        #endregion

        #region Children

        /// <summary>
        /// A copy is built on each call, so changing the returned collection does not change
        /// mItems.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                // Create list of children
                var children = new List<SerializationElement>();

                // Add children from list of Safety Parameter items
                if (mItems != null)
                    children.AddRange(mItems);

                // Return all children
                return children;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor with parent as argument
        /// </summary>
        /// <param name="parent">Parent of this element</param>
        public SafetyParameters(SafetyAliasDevice parent)
            : base(parent)
        {
            Initialize();
        }

        #endregion

        #region Initialization

        /// <summary>
        /// (Re-)initializes this element
        /// </summary>
        private void Initialize()
        {
            // Load calls this first, so loading twice replaces the items rather than appending to
            // them.
            mItems = new List<SafetyParameter>();
        }

        #endregion

        #region Serialization processing methods

        /// <summary>
        /// Load SafetyParameters from xml node
        /// </summary>
        /// <param name="result">Conversion messages (log)</param>
        /// <param name="node">Xml node to load from</param>
        public override void Load(ConversionMessages result, XmlNode node)
        {
            // (Re-)Initialize this structure
            Initialize();

            // Sanity check: node may not be null
            if (node == null)
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");

            // Stop here if we had invalid (null) input
            if (result.Failed)
                return;

            //
            // Load parameter items
            //
            LoadChildNodes(result, node);

            // Stop here if loading failed
            if (result.Failed)
                return;
        }

        /// <summary>
        /// Every SafetyParameter child node is loaded, in document order, and at least one is
        /// required.
        /// </summary>
        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            // Get elements of this parameter list
            var parameters = node.SelectNodes(SafetyParameter.XML_NAME);

            // Load parameter items
            foreach (XmlNode parameter in parameters)
            {
                // Each item is parented to this list, so item.SafetyParameters refers back here.
                var safetyParameterItem = new SafetyParameter(this);
                safetyParameterItem.Load(result, parameter);
                // Items are added even when their own Load logged an error; result.Failed tells
                // the caller to stop.
                mItems.Add(safetyParameterItem);
            }

            // Check child nodes count
            CheckElementCount(result, node, SafetyParameter.XML_NAME, parameters, 1);

            // Stop here if loading failed
            if (result.Failed)
                return;
        }

        /// <summary>
        /// Write SafetyParameters to xml writer
        /// </summary>
        /// <param name="writer">XmlWriter to use</param>
        /// <param name="result">Conversion messages in case error occurred</param>
        /// <param name="version">Version to use for writing</param>
        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // Sanity check: version number must be greater or equal than..
            if (version < new Version(0, 19))
                ExportMessages.NotSupportedVersionNumber(result, this, version);

            // Check mandatory settings
            if (Count == 0)
                ExportMessages.MissingNonOptionalSetting(result, this, "this[0]");

            // Output status messages in log
            if (result.Failed)
                return;

            // Write xml element
            writer.WriteStartElement(XML_NAME);

            // Write safety parameters
            foreach (var item in this)
            {
                // Each item checks its own minimum version, 0.22, which is stricter than the 0.19
                // checked for this list.
                item.Write(result, writer, version);
            }

            // Close xml element
            writer.WriteEndElement();
        }

        #endregion

        #region IList

        public int IndexOf(SafetyParameter item)
        {
            return mItems.IndexOf(item);
        }
        public void Insert(int index, SafetyParameter item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<SafetyParameter>"));
            }
            mItems.Insert(index, item);
        }
        public void RemoveAt(int index)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<SafetyParameter>"));
            }
            mItems.RemoveAt(index);
        }
        /// <summary>
        /// IsReadOnly is always false, so the read-only branches here and in the other mutators
        /// never throw.
        /// </summary>
        public SafetyParameter this[int index] { get { return mItems[index]; } set { if (IsReadOnly) { throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<SafetyParameter>")); } mItems[index] = value; } }
        public void Add(SafetyParameter item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<SafetyParameter>"));
            }
            mItems.Add(item);
        }
        public void Clear()
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<SafetyParameter>"));
            }
            mItems.Clear();
        }
        public bool Contains(SafetyParameter item)
        {
            return mItems.Contains(item);
        }
        public void CopyTo(SafetyParameter[] array, int arrayIndex)
        {
            mItems.CopyTo(array, arrayIndex);
        }
        public int Count { get { return mItems.Count; } }
        /// <summary>
        /// Fixed at false, so every mutator on this list is always allowed.
        /// </summary>
        public bool IsReadOnly { get { return false; } }
        public bool Remove(SafetyParameter item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<SafetyParameter>"));
            }
            return mItems.Remove(item);
        }
        public IEnumerator<SafetyParameter> GetEnumerator()
        {
            return mItems.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        #endregion
    }
}
