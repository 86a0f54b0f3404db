/*
 * A list of AssignedComponent entries held under a Comment parent and mapped to the
 * AssignedComponents XML element. Load clears the list and creates one AssignedComponent per
 * Component child, giving each this list as its parent. Write checks the format version and writes
 * every entry in list order inside the wrapper element. The IList implementation forwards to the
 * same backing list, so entries added by code and entries read from XML are serialized alike.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class AssignedComponents : SerializationElement, IList<AssignedComponent>
    {
        #region Members

        #region const members
        public const string XML_NAME = "AssignedComponents";
        #endregion

        #region list member
        /// <summary>
        /// Replaced on each Load, so an enumerator taken before a reload keeps walking the old
        /// contents.
        /// </summary>
        private List<AssignedComponent> mItems;
        #endregion

        #region parent relations
        public Comment Comment { get { return Parent as Comment; } }
        #endregion
        #endregion

        #region element collections
        /// <summary>
        /// Lists the components as child elements in a new list on each read; an empty list yields
        /// no children.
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
        public AssignedComponents(Comment parent)
            : base(parent)
        {
            Initialize();
        }
        private void Initialize()
        {
            mItems = new List<AssignedComponent>();
        }
        #endregion

        #region serialization
        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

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
            // Each matched Component is loaded and appended even when its own Load reports
            // failure. The result is inspected only after the count check, whose only bound given
            // here is 0.
            XmlNodeList childNodes = node.SelectNodes(AssignedComponent.XML_NAME);
            foreach (XmlNode childNode in childNodes)
            {
                AssignedComponent child = new AssignedComponent(this);
                child.Load(result, childNode);
                mItems.Add(child);
            }
            CheckElementCount(result, node, AssignedComponent.XML_NAME, childNodes, 0);
            if (result.Failed)
            { return; }
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, System.Version version)
        {
            // Format 0.19 is the lowest accepted here, below the 0.22 that each AssignedComponent
            // demands. Writing with 0.19 up to 0.21 therefore passes this check and then fails at
            // the first component, if there is one.
            if (version < new System.Version(0, 19))
            { ExportMessages.NotSupportedVersionNumber(result, this, version); }

            if (result.Failed)
            { return; }

            // An empty list still produces an empty AssignedComponents element.
            writer.WriteStartElement(XML_NAME);

            foreach (AssignedComponent comp in this)
            {
                comp.Write(result, writer, version);
                if (result.Failed)
                { return; }
            }

            writer.WriteEndElement(); // end element
        }
        #endregion

        #region List methods
        public int IndexOf(AssignedComponent item)
        {
            return mItems.IndexOf(item);
        }

        public void Insert(int index, AssignedComponent item)
        {
            // IsReadOnly is fixed to false, so this guard and the identical ones in the other
            // mutators never throw.
            if (IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly,
                    "IList<AssignedComponentr>"));
            }
            mItems.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            if (IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly,
                    "IList<AssignedComponentr>"));
            }
            mItems.RemoveAt(index);
        }

        /// <summary>
        /// Index errors come from the backing List&lt;T&gt;, which throws
        /// ArgumentOutOfRangeException for an index outside 0 to Count minus 1.
        /// </summary>
        public AssignedComponent this[int index]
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
                        "IList<AssignedComponentr>"));
                }
                mItems[index] = value;
            }
        }

        public void Add(AssignedComponent item)
        {
            if (IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly,
                    "IList<AssignedComponentr>"));
            }
            mItems.Add(item);
        }

        public void Clear()
        {
            if (IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly,
                    "IList<AssignedComponentr>"));
            }
            mItems.Clear();
        }

        public bool Contains(AssignedComponent item)
        {
            return mItems.Contains(item);
        }

        public void CopyTo(AssignedComponent[] array, int arrayIndex)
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

        public bool Remove(AssignedComponent item)
        {
            if (IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly,
                    "IList<AssignedComponentr>"));
            }
            return mItems.Remove(item);
        }
        #endregion

        #region IEnumerable methods
        /// <summary>
        /// Both enumerators come straight from the backing list, so changing the list during a
        /// foreach, including through Add here, makes the next MoveNext throw
        /// InvalidOperationException.
        /// </summary>
        public IEnumerator<AssignedComponent> GetEnumerator()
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
