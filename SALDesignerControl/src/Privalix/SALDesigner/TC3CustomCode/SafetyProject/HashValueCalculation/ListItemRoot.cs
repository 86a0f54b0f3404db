/*
 * ListItemRoot is the top node of a tree that can be read from and written to XML. ReadXml fills
 * the root from the current element and builds a ListItemLeaf for each nested "Node" element,
 * recursively. WriteXml writes each node's data as attributes and its children as nested "Node"
 * elements in child order. The category is written only for the top node. Hashes are written only
 * while HashValueList.HandlingBaselineFile is set, and a hash read back is assigned, so it is used
 * instead of being recalculated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    /// <summary>
    /// A top item of the hash value tree (hardware, software, multi setting). It reads and writes
    /// its whole subtree as nested "Node" elements.
    /// </summary>
    public class ListItemRoot : ListItemBase, IXmlSerializable
    {
        private const string XML_NODE = "Node";
        private const string XML_LOCALID = "LocalId";
        private const string XML_NAME = "Name";
        private const string XML_DESCRIPTION = "Description";
        private const string XML_CATEGORY = "Category";
        private const string XML_HASVALUE = "HasValue";
        private const string XML_VALUE = "Value";
        private const string XML_HASH = "Hash";

        public ListItemRoot(Func<IHashValueDefinition> getSelectedHashValueDefinition)
        {
            GetSelectedHashValueDefinition = getSelectedHashValueDefinition;
            // Gives the root level 0, visible and expanded.
            AttachToParent(null);
        }

        public ListItemRoot(IListItem parent, string localId, string name, bool hasValue, object value, HashValueListCategory category, Func<IHashValueDefinition> getSelectedHashValueDefinition, bool isExpanded)
            : this(parent, localId, name, hasValue, value, category, getSelectedHashValueDefinition, null, isExpanded)
        {
        }

        /// <summary>
        /// This constructor does not call AttachToParent. The root is not added to the parent's
        /// Children even when a parent is given, and its tree level stays 0.
        /// </summary>
        public ListItemRoot(IListItem parent, string localId, string name, bool hasValue, object value, HashValueListCategory category, Func<IHashValueDefinition> getSelectedHashValueDefinition, string description, bool isExpanded)
        {
            LocalId = localId;
            Name = name;
            HasValue = hasValue;
            Value = value;
            Description = description;
            Category = category;
            GetSelectedHashValueDefinition = getSelectedHashValueDefinition;
            Parent = parent;
            mIsVisible = true;
            // This goes through the setter, which raises the notification and runs
            // RefreshVisibility, though no children exist yet.
            IsExpanded = isExpanded;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads this root from the current "Node" element and builds its subtree from the nested
        /// ones; the reader is left behind the element.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            ReadNode(reader, this);
        }

        private void ReadNode(XmlReader reader, ListItemBase item)
        {
            // A missing attribute yields null.
            item.LocalId = reader.GetAttribute(XML_LOCALID);
            item.Name = reader.GetAttribute(XML_NAME);
            item.Description = reader.GetAttribute(XML_DESCRIPTION);
            var category = reader.GetAttribute(XML_CATEGORY);
            HashValueListCategory parsedCategory;
            // A missing or unknown category leaves the item's current one. Nested leaves already
            // took their category from the parent when they were constructed.
            if (category != null && Enum.TryParse(category, out parsedCategory))
            {
                item.Category = parsedCategory;
            }
            // A missing attribute means false. XmlConvert.ToBoolean accepts "true", "false", "1"
            // and "0" and throws a FormatException on anything else.
            item.HasValue = reader.GetAttribute(XML_HASVALUE) != null && XmlConvert.ToBoolean(reader.GetAttribute(XML_HASVALUE));
            // The value is read back as a string whatever its type was when written. Since the
            // leaf hash also uses the invariant-culture text, the same text is hashed.
            item.Value = reader.GetAttribute(XML_VALUE);
            var hash = reader.GetAttribute(XML_HASH);
            if (hash != null)
            {
                item.HashValue = HashValueCalculatoreHelper.ConvertToHash(hash);
            }

            // IsEmptyElement must be read before ReadStartElement moves past the tag. An empty
            // element has no end tag, so the method returns at once.
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (isEmpty)
            {
                return;
            }
            // MoveToContent skips whitespace and comments. The loop ends at the end tag, which
            // ReadEndElement then consumes. Elements other than "Node" are skipped together with
            // their content.
            while (reader.MoveToContent() == XmlNodeType.Element)
            {
                if (reader.LocalName == XML_NODE)
                {
                    ReadNode(reader, new ListItemLeaf(item));
                }
                else
                {
                    reader.Skip();
                }
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes this root's data and its subtree as nested "Node" elements into the element the
        /// caller opened.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            // Writes attributes and child elements only; the caller opens and closes this node's
            // own element.
            WriteNodeContent(writer, this);
        }

        private static void WriteNodeContent(XmlWriter writer, IListItem item)
        {
            writer.WriteAttributeString(XML_LOCALID, item.LocalId);
            if (item.Name != null)
            {
                writer.WriteAttributeString(XML_NAME, item.Name);
            }
            if (item.Description != null)
            {
                writer.WriteAttributeString(XML_DESCRIPTION, item.Description);
            }
            // Only the top node writes its category, because children inherit it from their parent
            // when read back.
            if (item.Parent == null)
            {
                writer.WriteAttributeString(XML_CATEGORY, item.Category.ToString());
            }
            writer.WriteAttributeString(XML_HASVALUE, XmlConvert.ToString(item.HasValue));
            // The value is written only when the item has one and it is not null, using invariant
            // culture like the hash calculation.
            if (item.HasValue && item.Value != null)
            {
                writer.WriteAttributeString(XML_VALUE, Convert.ToString(item.Value, System.Globalization.CultureInfo.InvariantCulture));
            }
            // The hash is written only while the static flag is set. Reading HashValue here may
            // calculate it first.
            if (HashValueList.HandlingBaselineFile && item.HashValue != null)
            {
                writer.WriteAttributeString(XML_HASH, item.HashValueString);
            }
            foreach (var child in item.Children)
            {
                writer.WriteStartElement(XML_NODE);
                WriteNodeContent(writer, child);
                writer.WriteEndElement();
            }
        }
    }
}
