/*
 * Models a PDO as an editable list of PdoItem children plus an optional BitSize, loaded from an
 * XML node and written back out. Load resets the item list, reads the BitSize attribute, then
 * creates one PdoItem per matching child element and lets each item load itself. All steps share
 * one ConversionMessages object and stop once it reports failure. Write first checks the version,
 * the BitSize and the item count. It then puts BitSize as an attribute on the element the caller
 * has already opened, followed by each item's own element, and the IList members forward to the
 * private item list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// Implements IList&lt;PdoItem&gt; by delegation, so callers can index, add and enumerate items
    /// directly on the PDO object.
    /// </summary>
    public abstract class Pdo
        : SerializationElement
        , IList<PdoItem>
    {
        private const string XML_ATTRIBUTE_NAME_BITSIZE = "BitSize";

        /// <summary>
        /// Each of these casts Parent and yields null when the parent is not of that type.
        /// </summary>
        public AliasDevice AliasDevice => Parent as AliasDevice;
        public TargetSystemConfiguration TargetSystemConfiguration => Parent as TargetSystemConfiguration;

        /// <summary>
        /// BitSize reads 0 when nothing was loaded or set; BitSizeSpecified tells an explicit 0
        /// from a missing value, as Write relies on.
        /// </summary>
        public bool BitSizeSpecified => mBitSize.HasValue;
        public int BitSize
        {
            get => mBitSize.HasValue ? mBitSize.Value : 0;
            internal set => mBitSize = value;
        }

        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                // Copies the items into a fresh list on every call, so callers walking Children
                // cannot change the PDO's own list.
                var result = new List<SerializationElement>();
                if (mItems != null) result.AddRange(mItems);
                return result;
            }
        }

        /// <summary>
        /// Replaced by Initialize on construction and at the start of each Load, so it is not null
        /// once the object is built.
        /// </summary>
        private List<PdoItem> mItems;
        /// <summary>
        /// Stays null until a BitSize attribute parses or the internal setter is used.
        /// </summary>
        private int? mBitSize;

        protected Pdo(SerializationElement parent)
            : base(parent)
        {
            Initialize();
        }

        private void Initialize()
        {
            mItems = new List<PdoItem>();
        }

        public override void Load(ConversionMessages result, XmlNode node)
        {
            // Resets only the item list, so loading twice does not append to earlier items;
            // mBitSize is not reset and keeps a previous value when the new node has no BitSize
            // attribute.
            Initialize();

            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");
            }
            // Also returns when result had already failed before this call, for example from a
            // sibling element, leaving the item list empty.
            if (result.Failed) return;

            LoadAttributes(result, node);
            if (result.Failed) return;

            LoadChildNodes(result, node);
            if (result.Failed) return;
        }

        private void LoadAttributes(ConversionMessages result,
            XmlNode node)
        {
            // GetNamedItem returns null when the attribute is absent, and the as-cast keeps that
            // null.
            var attrBitSize = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME_BITSIZE)
                as XmlAttribute;
            if (attrBitSize != null)
            {
                int bitsize;
                // Surrounding whitespace is trimmed before parsing; on failure BitSize keeps its
                // prior state and a parse message is recorded instead of throwing.
                if (StringParsing.TryParseHexDecValue(attrBitSize.Value.Trim(), out bitsize))
                {
                    BitSize = bitsize;
                }
                else
                {
                    ImportMessages.ParsingAttributeValueFailed(result, XML_ATTRIBUTE_NAME_BITSIZE,
                     attrBitSize.Value, typeof(int));
                }
            }

            // Runs whether or not the attribute was present or parsed, so count problems are
            // reported alongside parse errors.
            CheckAttributeCount(result, node, XML_ATTRIBUTE_NAME_BITSIZE, attrBitSize, false);
            if (result.Failed) return;
        }

        private void LoadChildNodes(ConversionMessages result,
            XmlNode node)
        {
            // A bare name in SelectNodes matches only direct child elements with that name.
            XmlNodeList nodeListItems = node.SelectNodes(PdoItem.XML_NAME);
            foreach (XmlNode nodeItem in nodeListItems)
            {
                PdoItem item = new PdoItem(this);
                // Each item is added even if its Load reported a failure, and the loop does not
                // stop early, so every child is attempted before the count check.
                item.Load(result, nodeItem);
                mItems.Add(item);
            }

            // Counted against the whole node list, including items whose load failed.
            CheckElementCount(result, node, PdoItem.XML_NAME, nodeListItems, 1);
            if (result.Failed) return;
        }

        public override void Write(ConversionMessages result,
            XmlTextWriter writer,
            System.Version version)
        {
            // These checks only record messages; the single Failed test below lets all of them be
            // reported together before anything is written.
            if (version < new System.Version(0, 19))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            if (!BitSizeSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_BITSIZE);
            }

            // nameof yields the literal text "mItems", which is the setting name the message
            // reports for an empty list.
            var nodeName = nameof(mItems);
            if (0 == Count) ExportMessages.MissingNonOptionalSetting(result, this, nodeName);

            if (result.Failed) return;

            // Must come before the items, because an XmlWriter rejects attributes once child
            // content has started; XmlConvert gives invariant decimal text, so 48 becomes "48".
            writer.WriteAttributeString(XML_ATTRIBUTE_NAME_BITSIZE, XmlConvert.ToString(BitSize));

            // Each item opens and closes its own element; the first failing item stops the loop,
            // leaving earlier items already written.
            foreach (PdoItem item in this)
            {
                item.Write(result, writer, version);
                if (result.Failed) return;
            }
        }

        #region implement IList<PdoItem>

        public int IndexOf(PdoItem item)
        {
            return mItems.IndexOf(item);
        }

        public void Insert(int index, PdoItem item)
        {
            // IsReadOnly returns false here, so each mutator passes straight to the list; no null
            // or duplicate checks are made, so null entries and repeats are accepted.
            if (IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<AliasDevicePdoItem>"));
            }
            else
            {
                mItems.Insert(index, item);
            }
        }

        public void RemoveAt(int index)
        {
            if (IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<AliasDevicePdoItem>"));
            }
            else
            {
                mItems.RemoveAt(index);
            }
        }

        /// <summary>
        /// Bounds are checked by List&lt;T&gt;, which throws ArgumentOutOfRangeException for an
        /// index outside 0 to Count-1.
        /// </summary>
        public PdoItem this[int index]
        {
            get
            {
                return mItems[index];
            }

            set
            {
                if (IsReadOnly)
                {
                    throw new System.NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<AliasDevicePdoItem>"));
                }
                else
                {
                    mItems[index] = value;
                }
            }
        }

        #endregion

        #region implement ICollection<PdoItem>

        public void Add(PdoItem item)
        {
            if (IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<AliasDevicePdoItem>"));
            }
            else
            {
                mItems.Add(item);
            }
        }

        public void Clear()
        {
            if (IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<AliasDevicePdoItem>"));
            }
            else
            {
                mItems.Clear();
            }
        }

        public bool Contains(PdoItem item)
        {
            return mItems.Contains(item);
        }

        public void CopyTo(PdoItem[] array, int arrayIndex)
        {
            mItems.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                return mItems.Count; 
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public bool Remove(PdoItem item)
        {
            if (IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<AliasDevicePdoItem>"));
            }
            else
            {
                return mItems.Remove(item);
            }
        }

        #endregion

        #region implement IEnumerable<PdoItem>

        /// <summary>
        /// Enumerates the live list, so adding or removing items during a foreach makes the list's
        /// enumerator throw.
        /// </summary>
        public IEnumerator<PdoItem> GetEnumerator()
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
