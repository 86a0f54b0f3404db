/*
 * Holds the ordered list of Mapping elements under an ApplicationConfiguration, with an optional
 * MappingsCRC value, and exposes the list as an IList<Mapping>. Load clears the list and the CRC,
 * reads the attribute, then creates and loads one Mapping per direct Mapping child node, in
 * document order. Write emits the Mappings element, then the CRC only when one was set, then each
 * Mapping in list order. The per-item checks are left to Mapping.Write. The list members forward
 * to a private List<Mapping>.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class Mappings : SerializationElement, IList<Mapping>
    {
        public const string XML_NAME = "Mappings";
        private const string XML_ATTRIBUTE_NAME_MAPPINGSCRC = "MappingsCRC";


        /// <summary>
        /// The backing store for both the IList members and Children. Initialize replaces it with a
        /// new list on every Load.
        /// </summary>
        private List<Mapping> mItems;
        /// <summary>
        /// Null means no MappingsCRC was read or set; keeping it nullable lets 0 and 'absent'
        /// differ.
        /// </summary>
        private int? mMappingsCrc;

        public ApplicationConfiguration ApplicationConfiguration { get { return Parent as ApplicationConfiguration; } }
        public bool MappingsCrcSpecified { get { return this.mMappingsCrc.HasValue; } }
        /// <summary>
        /// The getter returns 0 when unset, so check MappingsCrcSpecified first. The setter always
        /// makes the value specified, even when it is 0.
        /// </summary>
        public int MappingsCrc { get { if (!this.mMappingsCrc.HasValue) { return 0; } return this.mMappingsCrc.Value; } set { this.mMappingsCrc = value; } }


        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                // Returns a copy, so adding to or removing from the returned list does not change
                // the mappings.
                var result = new List<SerializationElement>();
                if (mItems != null)
                {
                    result.AddRange(mItems);
                }
                return result;
            }
        }


        public Mappings(ApplicationConfiguration parent) : base(parent)
        {
            Initialize();
        }

        /// <summary>
        /// Load depends on this reset; without it, a second Load would append to the items from the
        /// first.
        /// </summary>
        private void Initialize()
        {
            mMappingsCrc = null;
            mItems = new List<Mapping>();
        }


        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            }
            if (result.Failed) { return; }

            LoadAttributes(result, node);
            if (result.Failed) { return; }

            LoadChildNodes(result, node);
            if (result.Failed) { return; }
        }

        private void LoadAttributes(ConversionMessages result, XmlNode node)
        {
            var attribute = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_MAPPINGSCRC) as XmlAttribute;
            int attValue;
            if (attribute != null)
            {
                // The trimmed text goes to TryParseHexDecValue. On failure, a parsing Error is
                // recorded and the CRC stays null.
                if (Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseHexDecValue(attribute.Value.Trim(), out attValue))
                {
                    this.MappingsCrc = attValue;
                }
                else
                {
                    ImportMessages.ParsingAttributeValueFailed(result, XML_ATTRIBUTE_NAME_MAPPINGSCRC, attribute.Value.Trim(), typeof(int));
                }
            }
            // Passing true marks MappingsCRC as optional.
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_MAPPINGSCRC, attribute, true);

            if (result.Failed) { return; }
        }

        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            // SelectNodes with the bare name selects only direct child elements called Mapping, in
            // document order. Nested or differently named nodes are ignored.
            var childNodeList = node.SelectNodes(Mapping.XML_NAME);
            foreach (XmlNode childNode in childNodeList)
            {
                var child = new Mapping(this);
                // Each child is added after its Load, whatever that Load recorded; result is
                // checked only once, after all children.
                child.Load(result, childNode);
                this.mItems.Add(child);
            }
            // >= 0 we used to accept no mappings
            CheckElementCount(result, node, Mapping.XML_NAME, childNodeList, 0);

            if (result.Failed) { return; }
        }

        /// <summary>
        /// Checks the version first, then writes the element, the optional CRC and the children.
        /// Writing stops at the first child whose Write leaves result failed.
        /// </summary>
        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // the Mappings element was added together with version 0.19
            if (version < new Version(0, 19))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            if (result.Failed) { return; }


            writer.WriteStartElement(XML_NAME);


            if (this.MappingsCrcSpecified)
            {
                // XmlConvert.ToString writes the int as invariant decimal text, e.g. 4660 becomes
                // "4660".
                writer.WriteAttributeString(XML_ATTRIBUTE_NAME_MAPPINGSCRC, XmlConvert.ToString(this.MappingsCrc));
            }

            #region Child elements

            // Enumerates this collection, that is, mItems in list order.
            foreach (var item in this)
            {
                item.Write(result, writer, version);
                if (result.Failed) { return; }
            }

            #endregion


            writer.WriteEndElement();
        }

        #region IList implementation

        /// <summary>
        /// These members pass straight to mItems, so List&lt;T&gt; rules apply, such as
        /// ArgumentOutOfRangeException for an index outside 0..Count-1.
        /// </summary>
        public int IndexOf(Mapping item)
        {
            return mItems.IndexOf(item);
        }

        public void Insert(int index, Mapping item)
        {
            if (IsReadOnly) { throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Mapping>")); }
            mItems.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            if (IsReadOnly) { throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Mapping>")); }
            mItems.RemoveAt(index);
        }

        public Mapping this[int index]
        {
            get
            {
                return mItems[index];
            }
            set
            {
                if (IsReadOnly) { throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Mapping>")); }
                mItems[index] = value;
            }
        }

        public void Add(Mapping item)
        {
            if (IsReadOnly) { throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Mapping>")); }
            mItems.Add(item);
        }

        public void Clear()
        {
            if (IsReadOnly) { throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Mapping>")); }
            mItems.Clear();
        }

        public bool Contains(Mapping item)
        {
            return mItems.Contains(item);
        }

        public void CopyTo(Mapping[] array, int arrayIndex)
        {
            mItems.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return mItems.Count; }
        }

        /// <summary>
        /// Always false, so the read-only guards in Insert, RemoveAt, the indexer setter, Add,
        /// Clear and Remove never throw as written. Returning true would make all six throw
        /// NotSupportedException with the ErrorLists read-only text.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Returns false when the item is not in the list, and removes only its first occurrence.
        /// </summary>
        public bool Remove(Mapping item)
        {
            if (IsReadOnly) { throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Mapping>")); }
            return mItems.Remove(item);
        }

        /// <summary>
        /// Changing the list with Add or Remove while enumerating makes List&lt;T&gt;'s enumerator
        /// throw InvalidOperationException on its next step.
        /// </summary>
        public IEnumerator<Mapping> GetEnumerator()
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
