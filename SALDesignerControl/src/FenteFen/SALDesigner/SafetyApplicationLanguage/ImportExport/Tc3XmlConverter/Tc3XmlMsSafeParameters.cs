/*
 * Holds an ordered, editable list of safe parameter entries for a safety alias device and maps it
 * to and from a SafeParameters XML element. Load empties the list, then builds one entry per
 * SafeParameter child node in document order; each entry gets this collection as its parent and
 * shares the same ConversionMessages result, so any entry's failure shows up through
 * result.Failed. Write checks the format version, opens the element, has each entry write itself
 * in list order and closes the element. The IList members pass straight through to the inner list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// Ordered list of safe parameters under a safety alias device; list order is the order
    /// written.
    /// </summary>
    public class Tc3XmlMsSafeParameters : SerializationElement, IList<Tc3XmlMsSafeParameter>
    {
        #region Xml names
        public const string XML_NAME = "SafeParameters";
        #endregion // Xml names

        /// <summary>
        /// Yields null when the parent is of another type, because the cast uses as rather than a
        /// hard cast.
        /// </summary>
        public Tc3XmlMsSafetyAliasDevice SafetyAliasDevice
        {
            get
            {
                return this.Parent as Tc3XmlMsSafetyAliasDevice;
            }
        }

        #region SerializationElement        
        /// <summary>
        /// Recreated on every load, so loading replaces the contents instead of appending.
        /// </summary>
        private List<Tc3XmlMsSafeParameter> mItems;

        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                List<SerializationElement> children = new List<SerializationElement>();
                // Returns a fresh copy, so changing the returned list does not change this
                // collection.
                if (this.mItems != null)
                {
                    children.AddRange(this.mItems);
                }

                return children;
            }
        }

        /// <summary>
        /// Initialize gives mItems a list here, so the IList members can use it without a null
        /// check from construction on.
        /// </summary>
        public Tc3XmlMsSafeParameters(Tc3XmlMsSafetyAliasDevice parent) : base(parent)
        {
            this.Initialize();
        }

        private void Initialize()
        {
            this.mItems = new List<Tc3XmlMsSafeParameter>();
        }

        public override void Load(ConversionMessages result, XmlNode node)
        {
            // Clearing before the null check means that even a call with a null node discards the
            // items of an earlier load.
            this.Initialize();

            if (node == null)
            {
                // Nothing is thrown here; the Failed check that follows is what keeps a null node
                // from reaching LoadChildNodes.
                ImportMessages.InvalidArgumentNull(result, this.GetType().Name, "node");
            }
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

        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            System.Xml.XmlNodeList childNodes;

            // SafeParameter
            childNodes = node.SelectNodes(Tc3XmlMsSafeParameter.XML_NAME);
            // Each item is added even if its own load failed; the caller sees the failure through
            // result.
            foreach (System.Xml.XmlNode childNode in childNodes)
            {
                // Passing this as parent lets the entry's SafeParameters property lead back to
                // this collection.
                Tc3XmlMsSafeParameter item = new Tc3XmlMsSafeParameter(this);
                // Once result has failed, each later entry's Load returns right after its own
                // reset. For example, with three entries where the second lacks Name, the third is
                // still added but keeps a null Name and Value, and Count ends at 3.
                item.Load(result, childNode);
                this.mItems.Add(item);
            }
            // A minimum of zero allows an empty SafeParameters element.
            SerializationElement.CheckElementCount(result, node, Tc3XmlMsSafeParameter.XML_NAME, childNodes, 0);
            if (result.Failed)
            {
                return;
            }
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // Same 0.30 lower bound as the single parameter, checked before the element is opened.
            if (version < new Version(0, 30))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            if (result.Failed)
            {
                return;
            }

            // Reached only when the version check passed, so an unsupported version writes no
            // element at all.
            writer.WriteStartElement(Tc3XmlMsSafeParameters.XML_NAME);

            // Stops at the first failing item and leaves the element unclosed; the caller must
            // treat the output as unusable once result has failed.
            foreach (Tc3XmlMsSafeParameter item in this)
            {
                // Each entry repeats the version check and also requires a non-blank Name, so one
                // entry whose Name is only whitespace fails the whole collection here.
                item.Write(result, writer, version);
                if (result.Failed)
                {
                    return;
                }
            }

            // Closing only after every entry succeeded means an empty list still writes an empty
            // SafeParameters element.
            writer.WriteEndElement();
        }
        #endregion // SerializationElement

        #region IList<Tc3XmlMsSafeParameter>
        public int IndexOf(Tc3XmlMsSafeParameter item)
        {
            return this.mItems.IndexOf(item);
        }

        public void Insert(int index, Tc3XmlMsSafeParameter item)
        {
            // IsReadOnly is always false here, so these checks keep the list contract but never
            // throw as written.
            if (this.IsReadOnly)
            {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsSafeParameter>"));
            }

            this.mItems.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            if (this.IsReadOnly)
            {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsSafeParameter>"));
            }

            this.mItems.RemoveAt(index);
        }

        /// <summary>
        /// An index outside 0 to Count-1 throws the ArgumentOutOfRangeException of the inner List
        /// in both get and set.
        /// </summary>
        public Tc3XmlMsSafeParameter this[int index]
        {
            get
            {
                return this.mItems[index];
            }
            set
            {
                if (this.IsReadOnly)
                {
                    throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsSafeParameter>"));
                }

                this.mItems[index] = value;
            }
        }

        /// <summary>
        /// The item's parent is not changed, so an entry built for another collection keeps
        /// reporting that collection through its SafeParameters property.
        /// </summary>
        public void Add(Tc3XmlMsSafeParameter item)
        {
            if (this.IsReadOnly)
            {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsSafeParameter>"));
            }

            this.mItems.Add(item);
        }

        public void Clear()
        {
            if (this.IsReadOnly)
            {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsSafeParameter>"));
            }

            this.mItems.Clear();
        }

        public bool Contains(Tc3XmlMsSafeParameter item)
        {
            return this.mItems.Contains(item);
        }

        /// <summary>
        /// Copies the entry references, so the array shares the same entry objects as this
        /// collection.
        /// </summary>
        public void CopyTo(Tc3XmlMsSafeParameter[] array, int arrayIndex)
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

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public bool Remove(Tc3XmlMsSafeParameter item)
        {
            if (this.IsReadOnly)
            {
                throw new NotSupportedException(string.Format(ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsSafeParameter>"));
            }

            return this.mItems.Remove(item);
        }

        /// <summary>
        /// This is the inner List's enumerator, so adding or removing entries while enumerating,
        /// for example during Write, throws InvalidOperationException.
        /// </summary>
        public IEnumerator<Tc3XmlMsSafeParameter> GetEnumerator()
        {
            return this.mItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.mItems.GetEnumerator();
        }
        #endregion // IList<Tc3XmlMsSafeParameter>
    }
}
