/*
 * Builds an in-memory data type from one XML node by walking its child elements once in document
 * order. Scalar children such as index, name, base type and bit size set properties directly.
 * Comment children are collected as Name objects, and property children go into a keyed Properties
 * collection. ArrayInfo, SubItem and EnumInfo children become the Items array, but only one of
 * those three kinds is kept per type. Once all children are read, the type-level properties are
 * merged into each SubItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base
{
    public class DataType
    {
        #region XmlNodeContants

        private const string XML_INDEX = "Index";
        private const string XML_NAME = "Name";
        private const string XML_BASETYPE = "BaseType";
        private const string XML_COMMENT = "Comment";
        private const string XML_BITSIZE = "BitSize";
        private const string XML_ARRAYINFO = "ArrayInfo";
        private const string XML_SUBITEM = "SubItem";
        private const string XML_ENUMINFO = "EnumInfo";
        private const string XML_PROPERTIES = "Properties";
        private const string XML_PROPERTY = "Property";
        #endregion XmlNodeContants

        #region Members

        #region Properties
        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <value>The index.</value>
        public int Index { get; private set; }
        /// <summary>
        /// Gets a value indicating whether [index specified].
        /// </summary>
        /// <value><c>true</c> if [index specified]; otherwise, <c>false</c>.</value>
        public Boolean IndexSpecified { get; private set; }
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public String Name { get; private set; }
        /// <summary>
        /// Gets the type of the base.
        /// </summary>
        /// <value>The type of the base.</value>
        public String BaseType { get; private set; }

        /// <summary>
        /// Filled with one Name per Comment child, in the order they appear.
        /// </summary>
        private List<Name> mComments;
        /// <summary>
        /// Gets the size of the bit.
        /// </summary>
        /// <value>The size of the bit.</value>
        public int BitSize { get; private set; }
        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <value>The items.</value>
        public Object[] Items { get; private set; }
        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <value>The properties.</value>
        public PropertyCollection Properties { get; private set; }

        #endregion Properties
        #endregion Members

        #region Constructor
        /// <summary>
        /// Creates both collections before the public constructor's switch runs, so Comment and
        /// Properties children can be added without null checks.
        /// </summary>
        private DataType()
        {
            mComments = new List<Name>();
            Properties = new PropertyCollection();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="DataType"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public DataType(Dictionary dictionary, XmlNode node)
            : this()
        {
            // These counters decide which item kind wins: the first ArrayInfo, SubItem or EnumInfo
            // seen locks out the other two kinds.
            int arrayInfoNodes = 0;
            int subItemNodes = 0;
            int enumInfoNodes = 0;

            List<Object> items = new List<Object>();

            foreach (XmlNode childNode in node.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case XML_INDEX:
                        // Accepts either hex or decimal text, and records that an Index was
                        // present so that a parsed value of 0 can still be told apart from an
                        // absent index.
                        Index = childNode.InnerText.ParseHexDecValue();
                        IndexSpecified = true;
                        break;
                    case XML_NAME:
                        Name = childNode.InnerText;
                        break;
                    case XML_BASETYPE:
                        BaseType = childNode.InnerText;
                        break;
                    case XML_COMMENT:
                        Name comment = new Name(childNode);
                        mComments.Add(comment);
                        break;
                    case XML_BITSIZE:
                        // Unlike Index, only plain decimal is accepted here, and non-numeric text
                        // makes int.Parse throw, which aborts construction of the whole type.
                        BitSize = int.Parse(childNode.InnerText);
                        break;
                    case XML_ARRAYINFO:
                        // At most three ArrayInfo children are kept. For example, with four
                        // ArrayInfo children the fourth is dropped, and with ArrayInfo, SubItem,
                        // ArrayInfo the SubItem is dropped while both ArrayInfo entries stay.
                        if (arrayInfoNodes < 3 && subItemNodes == 0 && enumInfoNodes == 0)
                        {
                            ArrayInfo arrayInfo = new ArrayInfo(this, childNode);
                            items.Add(arrayInfo);
                            arrayInfoNodes++;
                        }
                        break;
                    case XML_SUBITEM:
                        // Any number of SubItems is kept, as long as no ArrayInfo or EnumInfo came
                        // first.
                        if (arrayInfoNodes == 0 && enumInfoNodes == 0)
                        {
                            SubItem subItem = new SubItem(this, childNode);
                            items.Add(subItem);
                            subItemNodes++;
                        }
                        break;
                    case XML_ENUMINFO:
                        // Later children of other item kinds are skipped without any error.
                        if (arrayInfoNodes == 0 && subItemNodes == 0)
                        {
                            EnumInfo enumInfo = new EnumInfo(this, childNode);
                            items.Add(enumInfo);
                            enumInfoNodes++;
                        }
                        break;
                    case XML_PROPERTIES:
                        // Several Properties children accumulate into the same collection.
                        LoadProperties(childNode);
                        break;
                }
            }

            // When "SubItem"s are in use for a datatype the properties definitions of the datatype must be mergeed with the subitems.
            if (items != null &&
                Properties != null && Properties.Any())
            {
                // Runs after the loop, so Properties children that appear after the SubItems in
                // the XML are still merged into every SubItem.
                foreach (SubItem st in items.OfType<SubItem>())
                {
                    st.Properties.Merge(Properties, false);
                }
            }

            // The array keeps document order and holds items of a single kind, or is empty if no
            // item child was accepted.
            Items = items.ToArray();
        }

        private void LoadProperties(XmlNode node)
        {
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name == XML_PROPERTY)
                {
                    Property item = new Property(childNode);
                    // When two Property children share a Name, the first one wins and later
                    // duplicates are silently ignored.
                    if (!Properties.Contains(item.Name))
                    {
                        Properties.Add(item);
                    }
                }
            }
        }

        #endregion Constructor
    }
}
