  using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using System;
using System.Collections.Generic;
using TCatSysManagerLib;
using EnvDTE;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    /// <summary>
    /// file=TeZ+3x01_46_Vars.xsd.
    /// </summary>
    public class Vars : SerializationElement, IList<Var>
    {
        /// <summary>
        /// Holds the Var elements in document order. Load replaces this list, so references to the
        /// old list held from before a reload no longer track this instance.
        /// </summary>
        private List<Var> mItems;

        #region Properties

        /// <summary>
        /// Exactly one of Group, FB and Connection returns non-null, the one matching the
        /// constructor used; the other two return null.
        /// </summary>
        public Group Group
        {
            get { return Parent as Group; }
        }

        public FB FB
        {
            get { return Parent as FB; }
        }

        public Connection Connection
        {
            get { return Parent as Connection; }
        }

        /// <inheritdoc/>
        public const string XML_NAME = "Vars";

        /// <summary>
        /// Gets all or-elements specified in the file and the count of how often they could occur.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                var result = new List<SerializationElement>();

                if (mItems != null)
                {
                    result.AddRange(this.mItems);
                }

                return result;
            }
        }
        #endregion

        /// <summary>
        /// Creates a new instance of the <see cref="Vars"/> class.
        /// </summary>
        /// <param name="parent">The <see cref="Group"/> object which is the parent of this object.</param>
        public Vars(Group parent)
            : base(parent)
        {
            Initialize();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="Vars"/> class.
        /// </summary>
        /// <param name="parent">The <see cref="FB"/> object which is the parent of this object.</param>
        public Vars(FB parent) : base(parent)
        {
            Initialize();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="Vars"/> class.
        /// </summary>
        /// <param name="parent">The <see cref="Connection"/> object which is the parent of this object.</param>
        public Vars(Connection parent)
            : base(parent)
        {
            Initialize();
        }

        /// <summary>
        /// Initializes the variables of this instance to their default values.
        /// </summary>
        private void Initialize()
        {
            mItems = new List<Var>();
        }

        /// <summary>
        /// Loads this object from an XML node.
        /// </summary>
        /// <param name="result">Receives import/export processing messages.</param>
        /// <param name="node">The XML node this object shall be loaded from.</param>
        public override void Load(ConversionMessages result, System.Xml.XmlNode node)
        {
            // Any earlier contents are dropped so that loading twice does not duplicate Var items.
            Initialize();

            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            }

            if (result.Failed)
            {
                return;
            }

            LoadChildNodes(result, node);

            if (result.Failed)
            {
                return;
            }
        }

        /// <summary>
        /// Loads the child nodes of <paramref name="node"/>.
        /// </summary>
        /// <param name="result">Receives import/export processing messages.</param>
        /// <param name="node">The XML node this object shall be loaded from.</param>
        private void LoadChildNodes(ConversionMessages result, System.Xml.XmlNode node)
        {
            // Element "Var".
            System.Xml.XmlNodeList varElemNodes = node.SelectNodes("Var");
            foreach (System.Xml.XmlNode childNode in varElemNodes)
            {
                Var childElem = new Var(this);
                // Each Var is added even when its load fails; the failure shows only through
                // result.Failed after the loop.
                childElem.Load(result, childNode);
                mItems.Add(childElem);
            }

            // There is no upper bound and the minimum is 0, so an empty Vars element is valid and
            // writes back as an empty element.
            CheckElementCount(result, node, "Var", varElemNodes, 0);
            if (result.Failed)
            {
                return;
            }
        }

        /// <summary>
        /// Write the element to an XML file, described through a <see cref="System.Xml.XmlTextWriter"/>.
        /// </summary>
        /// <param name="result">Receives import/export processing messages.</param>
        /// <param name="writer">The instance used for writing the XML file.</param>
        /// <param name="version">The version of the exported file.</param>
        public override void Write(ConversionMessages result, System.Xml.XmlTextWriter writer, Version version)
        {
            // Same 1204 minimum as the other elements, checked again here because Vars can be
            // written on its own through any of its three parents.
            if (version < new Version(1204, 0))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            if (result.Failed)
            {
                return;
            }

            writer.WriteStartElement(XML_NAME);

            foreach (Var item in this)
            {
                item.Write(result, writer, version);
                if (result.Failed)
                {
                    // Returning here skips WriteEndElement, so a failed Var leaves the Vars
                    // element open in the writer.
                    return;
                }
            }

            writer.WriteEndElement();
        }

        #region IList<Var> Members

        public int IndexOf(Var item)
        {
            return mItems.IndexOf(item);
        }

        public void Insert(int index, Var item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<Var>"));
            }

            mItems.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<Var>"));
            }

            mItems.RemoveAt(index);
        }

        public Var this[int index]
        {
            get
            {
                return mItems[index];
            }
            set
            {
                if (IsReadOnly)
                {
                    throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<Var>"));
                }

                mItems[index] = value;
            }
        }

        public void Add(Var item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<Var>"));
            }

            mItems.Add(item);
        }

        public void Clear()
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<Var>"));
            }

            mItems.Clear();
        }

        public bool Contains(Var item)
        {
            return mItems.Contains(item);
        }

        public void CopyTo(Var[] array, int arrayIndex)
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

        public bool Remove(Var item)
        {
            if (IsReadOnly)
            {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<Var>"));
            }

            return mItems.Remove(item);
        }

        public IEnumerator<Var> GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        #endregion IList<Var> Members
    }
}
