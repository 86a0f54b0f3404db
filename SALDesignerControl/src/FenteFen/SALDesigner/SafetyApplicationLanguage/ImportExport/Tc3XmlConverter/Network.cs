/*
 * Models one network of function blocks as an XML element. Load resets the object, then reads an
 * Id and an OrderId attribute, an optional Name, any FunctionBlock and UserFunctionBlock children
 * and an optional Comment. Write emits them again in that fixed order. Every step records problems
 * in a shared ConversionMessages object, and the next step runs only while that object shows no
 * failure. The loaded blocks live in one list, which the class also exposes as an IList whose
 * members all forward to that list, and Children returns the same items as serialization elements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{    
    /// <summary>
    /// The function blocks are held in a single list, reached through FunctionBlocks, through the
    /// IList members and through Children.
    /// </summary>
    public class Network : SerializationIdElement, System.Collections.Generic.IList<FunctionBlockBase>
    {
        #region Xml names
        public const string XML_NAME = "Network";
        private const string XML_ATTRIBUTE_NAME_ID = "Id";
        private const string XML_ATTRIBUTE_NAME_ORDERID = "OrderId";
        private const string XML_ELEMENT_NAME_NAME = "Name";
        private const string XML_ELEMENT_NAME_COMMENT = "Comment";
        #endregion // Xml names

        /// <summary>
        /// Null until an OrderId attribute parses or the setter runs; OrderIdSpecified reads this
        /// to tell a missing order from an explicit 0.
        /// </summary>
        private int? mOrderId;
        private List<FunctionBlockBase> mItems;

        /// <summary>
        /// Returns the live backing list, not a copy, so changes made through it are seen by Write,
        /// Children and the IList members.
        /// </summary>
        public List<FunctionBlockBase> FunctionBlocks
        {
            get
            {
                return this.mItems;
            }
        }

        /// <summary>
        /// Null when the parent is not an Application.
        /// </summary>
        public Application Application
        {
            get
            {
                return this.Parent as Application;
            }
        }

        public bool OrderIdSpecified
        {
            get
            {
                return (this.mOrderId.HasValue);
            }
        }

        /// <summary>
        /// Reads 0 when unset, so check OrderIdSpecified first; Write refuses to export without it.
        /// </summary>
        public int OrderId
        {
            get
            {
                if (!this.mOrderId.HasValue)
                {
                    return 0;
                }

                return this.mOrderId.Value;
            }
            internal set
            {
                this.mOrderId = value;
            }
        }

        /// <summary>
        /// Whitespace-only names count as absent, so Write then omits the Name element.
        /// </summary>
        public bool NameSpecified
        {
            get
            {
                return (!string.IsNullOrWhiteSpace(this.Name));
            }
        }

        public string Name
        {
            get;
            internal set;
        }

        public bool CommentSpecified
        {
            get
            {
                return (!string.IsNullOrWhiteSpace(this.Comment));
            }
        }

        public string Comment
        {
            get;
            internal set;
        }

        #region SerializationElement
        /// <summary>
        /// Builds a new list on each call, so a caller may change it without touching the network's
        /// items; the order matches the item list.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                List<SerializationElement> children = new List<SerializationElement>();
                if (this.mItems != null)
                {
                    children.AddRange(this.mItems);
                }

                return children;
            }
        }

        public Network(Application parent) : base(parent)
        {
            this.Initialize();
        }

        /// <summary>
        /// Resets every field so that a repeated Load keeps no items or values from an earlier
        /// node; both the constructor and Load call it.
        /// </summary>
        private void Initialize()
        {
            this.mItems = new List<FunctionBlockBase>();

            this.Id = null;
            this.mOrderId = null;
            this.Name = null;
            this.Comment = null;
        }

        public override void Load(ConversionMessages result, System.Xml.XmlNode node)
        {
            // Clearing first means a Load that stops early holds only what was read from this
            // node, never a mix with earlier content.
            this.Initialize();

            if (node == null)
            {
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            }

            // Each stage runs only while result holds no failure, so later stages never work on a
            // node that an earlier stage rejected.
            if (result.Failed)
            {
                return;
            }

            this.LoadAttributes(result, node);
            if (result.Failed)
            {
                return;
            }

            this.LoadChildNodes(result, node);
            if (result.Failed)
            {
                return;
            }
        }

        /// <summary>
        /// Reads the two attributes in turn, passing each lookup to CheckAttributeCount with false;
        /// a failure after the Id step skips the OrderId step.
        /// </summary>
        private void LoadAttributes(ConversionMessages result, System.Xml.XmlNode node)
        {
            // Id
            XmlAttribute idAttribute = node.Attributes.GetNamedItem(Network.XML_ATTRIBUTE_NAME_ID) as XmlAttribute;
            if (idAttribute != null)
            {
                // The Id is stored trimmed, e.g. " N1 " becomes "N1".
                this.Id = (idAttribute.Value.Trim());
            }
            SerializationElement.CheckAttributeCount(result, node, Network.XML_ATTRIBUTE_NAME_ID, idAttribute, false);
            if (result.Failed)
            {
                return;
            }

            // OrderId
            XmlAttribute orderIdAttribute = node.Attributes.GetNamedItem(Network.XML_ATTRIBUTE_NAME_ORDERID) as XmlAttribute;
            if (orderIdAttribute != null)
            {
                try
                {
                    // XmlConvert.ToInt32 turns " 3 " after trimming into 3, but throws on text
                    // such as "abc" or a number outside Int32 range; the catch turns that into a
                    // parse message and mOrderId stays null.
                    int value = System.Xml.XmlConvert.ToInt32(orderIdAttribute.Value.Trim());
                    this.OrderId = value;
                }
                catch
                {
                    ImportMessages.ParsingAttributeValueFailed(result, XML_ATTRIBUTE_NAME_ORDERID, orderIdAttribute.Value.Trim(), typeof(int));
                }
            }
            SerializationElement.CheckAttributeCount(result, node, Network.XML_ATTRIBUTE_NAME_ORDERID, orderIdAttribute, false);
            if (result.Failed)
            {
                return;
            }
        }

        /// <summary>
        /// Reads Name, function blocks, user function blocks and Comment in that order and returns
        /// at the first recorded failure; each kind is selected by element name, so their order in
        /// the XML does not affect reading.
        /// </summary>
        private void LoadChildNodes(ConversionMessages result, System.Xml.XmlNode node)
        {
            System.Xml.XmlNodeList childNodes;

            // Name
            childNodes = node.SelectNodes(Network.XML_ELEMENT_NAME_NAME);
            // Only the first Name element is read, trimmed; the count is then passed to
            // CheckElementCount with bounds 0 and 1.
            if (childNodes.Count > 0)
            {
                this.Name = childNodes[0].InnerText.Trim();
            }
            SerializationElement.CheckElementCount(result, node, Network.XML_ELEMENT_NAME_NAME, childNodes, 0, 1);
            if (result.Failed)
            {
                return;
            }

            // FunctionBlocks
            childNodes = node.SelectNodes(FunctionBlock.XML_NAME);
            // FunctionBlock.Create may return null; such nodes are skipped and not added.
            foreach (System.Xml.XmlNode childNode in childNodes)
            {
                FunctionBlock item = FunctionBlock.Create(this, childNode, result);
                if (item != null)
                {
                    this.mItems.Add(item);
                }
            }
            SerializationElement.CheckElementCount(result, node, FunctionBlock.XML_NAME, childNodes, 0);
            if (result.Failed)
            {
                return;
            }

            // UserFunctionBlocks
            childNodes = node.SelectNodes(UserFunctionBlock.XML_NAME);
            // User function blocks are appended after all plain function blocks, so the list
            // groups items by element kind rather than following the XML order, and Write emits
            // them in that list order.
            foreach (System.Xml.XmlNode childNode in childNodes)
            {
                UserFunctionBlock item = new UserFunctionBlock(this);
                // Each item is added even when its Load records a failure; that failure is seen by
                // the check after the loop.
                item.Load(result, childNode);
                this.mItems.Add(item);
            }
            SerializationElement.CheckElementCount(result, node, UserFunctionBlock.XML_NAME, childNodes, 0);
            if (result.Failed)
            {
                return;
            }

            // Comment
            childNodes = node.SelectNodes(Network.XML_ELEMENT_NAME_COMMENT);
            // Only the first Comment is kept, trimmed; a comment of only whitespace is later
            // dropped by Write through CommentSpecified.
            if (childNodes.Count > 0)
            {
                this.Comment = childNodes[0].InnerText.Trim();
            }
            SerializationElement.CheckElementCount(result, node, Network.XML_ELEMENT_NAME_COMMENT, childNodes, 0, 1);
            if (result.Failed)
            {
                return;
            }
        }

        /// <summary>
        /// Export needs version 0.19 or later plus both Id and OrderId; all three checks run before
        /// the single failure test, so each can add its message.
        /// </summary>
        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            if (version < new Version(0, 19))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            // mandatory settings
            if (!this.IdSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_ID);                
            }
            if (!this.OrderIdSpecified)
            {
                ExportMessages.MissingNonOptionalSetting(result, this, XML_ATTRIBUTE_NAME_ORDERID);
            }

            if (result.Failed)
            {
                return;
            }

            writer.WriteStartElement(Network.XML_NAME);
            writer.WriteAttributeString(Network.XML_ATTRIBUTE_NAME_ID, this.Id);
            // OrderId is written by XmlConvert in culture-invariant form, e.g. 12 becomes "12".
            writer.WriteAttributeString(Network.XML_ATTRIBUTE_NAME_ORDERID, System.Xml.XmlConvert.ToString(this.OrderId));

            if (this.NameSpecified)
            {
                writer.WriteElementString(Network.XML_ELEMENT_NAME_NAME, this.Name);
            }

            // Items are written in list order between Name and Comment, and the loop stops at the
            // first item that leaves result failed.
            foreach (FunctionBlockBase item in this)
            {
                item.Write(result, writer, version);
                if (result.Failed)
                {
                    return;
                }
            }

            if (this.CommentSpecified)
            {
                writer.WriteElementString(Network.XML_ELEMENT_NAME_COMMENT, this.Comment);
            }

            writer.WriteEndElement();
        }
        #endregion // SerializationElement

        #region IList<FunctionBlockBase>
        public int IndexOf(FunctionBlockBase item)
        {
            return this.mItems.IndexOf(item);
        }

        /// <summary>
        /// The mutating IList members forward to the backing list after a read-only check.
        /// </summary>
        public void Insert(int index, FunctionBlockBase item)
        {
            if (this.IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<FunctionBlockBase>"));
            }

            this.mItems.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            if (this.IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<FunctionBlockBase>"));
            }

            this.mItems.RemoveAt(index);
        }

        /// <summary>
        /// Index bounds are those of List&lt;T&gt;: an index outside 0 to Count-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public FunctionBlockBase this[int index]
        {
            get
            {
                return this.mItems[index];
            }
            set
            {
                if (this.IsReadOnly)
                {
                    throw new System.NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<FunctionBlockBase>"));
                }

                this.mItems[index] = value;
            }
        }

        public void Add(FunctionBlockBase item)
        {
            if (this.IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<FunctionBlockBase>"));
            }

            this.mItems.Add(item);
        }

        public void Clear()
        {
            if (this.IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<FunctionBlockBase>"));
            }

            this.mItems.Clear();
        }

        public bool Contains(FunctionBlockBase item)
        {
            return this.mItems.Contains(item);
        }

        public void CopyTo(FunctionBlockBase[] array, int arrayIndex)
        {
            this.mItems.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get 
            { 
                return this.mItems.Count; 
            }
        }

        /// <summary>
        /// Always false, so every mutating member passes its read-only check.
        /// </summary>
        public bool IsReadOnly
        {
            get 
            { 
                return false; 
            }
        }

        public bool Remove(FunctionBlockBase item)
        {
            if (this.IsReadOnly)
            {
                throw new System.NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<FunctionBlockBase>"));
            }

            return this.mItems.Remove(item);
        }

        /// <summary>
        /// Enumerates the backing list directly; changing the network while enumerating makes
        /// List&lt;T&gt; throw InvalidOperationException.
        /// </summary>
        public IEnumerator<FunctionBlockBase> GetEnumerator()
        {
            return this.mItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.mItems.GetEnumerator();
        }
        #endregion // IList<FunctionBlockBase>
    }
}
