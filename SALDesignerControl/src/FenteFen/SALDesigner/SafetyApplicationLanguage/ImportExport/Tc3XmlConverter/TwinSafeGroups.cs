/*
 * Holds the ordered list of TwinSafeGroup objects under one TwinSAFEGroups element and exposes it
 * as an IList so other code can read and edit the groups. Load replaces the list and creates one
 * TwinSafeGroup per matching child element, handing each node to that group's Load. Write emits
 * the wrapper element and has each group write itself in list order. IsReadOnly returns false, so
 * the read-only guards in the mutating members do not throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class TwinSafeGroups : SerializationElement, IList<TwinSafeGroup>
    {
        public const string XML_NAME = "TwinSAFEGroups";


        /// <summary>
        /// Created in Initialize, so it is non-null after construction. Load swaps in a new list,
        /// which drops any groups added before.
        /// </summary>
        private List<TwinSafeGroup> mItems;


        /// <summary>
        /// Parent element
        /// </summary>
        public ApplicationConfiguration ApplicationConfiguration
        {
            get { return Parent as ApplicationConfiguration; }
        }

        /// <summary>
        /// Returns a new list holding the same group references, so adding to or removing from the
        /// returned list does not change mItems.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get 
            {
                List<SerializationElement> children = new List<SerializationElement>();
                
                if (mItems != null)
                    children.AddRange(mItems);
                
                return children; 
            }
        }



        public TwinSafeGroups(ApplicationConfiguration parent)
            :base(parent)
        {
            Initialize();
        }
        private void Initialize()
        {
            mItems = new List<TwinSafeGroup>();
        }

        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            /*
              <xs:complexType name="TwinSAFEGroups">
                <xs:element name="TwinSAFEGroup" type="TwinSAFEGroup" minOccurs="0" maxOccurs="unbounded" />
              </xs:complexType>
            */

            if (node == null)
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            if (result.Failed)
                return;

            LoadChildNodes(result, node);
        }

        /// <summary>
        /// Every matching node becomes a group that is added to the list whether or not its Load
        /// reported a problem, and the loop runs through all nodes. CheckElementCount receives only
        /// a minimum of 0, in line with the unbounded occurrence in the schema excerpt.
        /// </summary>
        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            XmlNodeList nodeList = node.SelectNodes(TwinSafeGroup.XML_NAME);

            foreach (XmlNode childNode in nodeList)
            {
                // The group is created with this list as its parent, which is what its
                // TwinSafeGroups property casts back to.
                TwinSafeGroup child = new TwinSafeGroup(this);

                child.Load(result, childNode);

                mItems.Add(child);
            }
            CheckElementCount(result, node, TwinSafeGroup.XML_NAME, nodeList, 0);
        }

        /// <summary>
        /// Checks the version once, then writes the groups in list order and returns at the first
        /// one that fails. An empty list writes an empty TwinSAFEGroups element.
        /// </summary>
        public override void Write(ConversionMessages result, XmlTextWriter writer, System.Version version)
        {
            /*
              <xs:element name="TwinSAFEGroups" minOccurs="1" maxOccurs="1">
                <xs:complexType>
                  <xs:sequence>
                    <xs:element name="TwinSAFEGroup" type="TwinSAFEGroup" minOccurs="0" maxOccurs="unbounded" />
                  </xs:sequence>
                </xs:complexType>
              </xs:element>
            */


            if (version < new System.Version(0, 19))
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            
            if (result.Failed)
                return;


            writer.WriteStartElement(XML_NAME);

            foreach (TwinSafeGroup twinSafeGroup in this)
            {
                twinSafeGroup.Write(result, writer, version);

                if (result.Failed)
                    return;
            }
            
            writer.WriteEndElement();
        }





        public int IndexOf(TwinSafeGroup item)
        {
            return mItems.IndexOf(item);
        }
        public void Insert(int index, TwinSafeGroup item)
        {
            if (IsReadOnly)
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<TwinsafeGroup>"));

            mItems.Insert(index, item);
        }
        public void RemoveAt(int index)
        {
            if (IsReadOnly)
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<TwinsafeGroup>"));

            mItems.RemoveAt(index);
        }
        /// <summary>
        /// Index access passes straight to the inner List, so an out-of-range index throws
        /// ArgumentOutOfRangeException from it.
        /// </summary>
        public TwinSafeGroup this[int index]
        {
            get
            {
                return mItems[index];
            }
            set
            {
                if (IsReadOnly)
                    throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<TwinsafeGroup>"));

                mItems[index] = value;
            }
        }

        public void Add(TwinSafeGroup item)
        {
            if (IsReadOnly)
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<TwinsafeGroup>"));

            mItems.Add(item);
        }
        public void Clear()
        {
            if (IsReadOnly)
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<TwinsafeGroup>"));

            mItems.Clear();
        }
        public bool Contains(TwinSafeGroup item)
        {
            return mItems.Contains(item);
        }
        public void CopyTo(TwinSafeGroup[] array, int arrayIndex)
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
        public bool Remove(TwinSafeGroup item)
        {
            if (IsReadOnly)
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<TwinsafeGroup>"));

            return mItems.Remove(item);
        }

        /// <summary>
        /// Write iterates through this enumerator, so it sees the groups in the list's current
        /// order.
        /// </summary>
        public IEnumerator<TwinSafeGroup> GetEnumerator()
        {
            return mItems.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return mItems.GetEnumerator();
        }
    }
}
