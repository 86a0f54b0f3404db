/*
 * Keeps the ordered list of alias devices under one project data entry and exposes it through
 * IList<> over a private List. Load clears the list, then creates one Tc3XmlMsSafetyAliasDevice
 * per matching child element, loads it and appends it in document order. Write checks the version,
 * opens an AliasDevices element, writes each device in list order and closes the element. It stops
 * at the first failure reported in the shared ConversionMessages. The list members forward to the
 * inner List behind an IsReadOnly guard.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public class Tc3XmlMsAliasDevices : SerializationElement, IList<Tc3XmlMsAliasDevice>
    {
        #region // Definitions

        public new const string XML_NAME = "AliasDevices";

        /// <summary>
        /// Devices in document order. The constructor and every Load replace this with a new empty
        /// list, so it is set from construction on.
        /// </summary>
        private List<Tc3XmlMsAliasDevice> mItems;

        #endregion // Definitions

        #region // Properties

        public Tc3XmlMsProjectData ProjectData { get { return Parent as Tc3XmlMsProjectData; } }

        /// <summary>
        /// Builds a new list on every call, so a caller that adds to or removes from the returned
        /// list does not change mItems. The device objects themselves are shared, not copied.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                List<SerializationElement> children = new List<SerializationElement>();

                if (mItems != null)
                {
                    children.AddRange(mItems);
                }

                return children;
            }
        }

        #endregion // Properties

        #region // Constructor

        public Tc3XmlMsAliasDevices(Tc3XmlMsProjectData parent) : base(parent) { Initialize(); }

        #endregion // Constructor

        #region // Initialize

        private void Initialize()
        {
            mItems = new List<Tc3XmlMsAliasDevice>();
        }

        #endregion // Initialize

        #region // Load

        public override void Load(ConversionMessages result, XmlNode node)
        {
            // Resets mItems first, so a repeated Load replaces the earlier devices instead of
            // appending to them.
            Initialize();

            if (node == null) ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");
            if (result.Failed) return;

            #region // Load element node child nodes

            LoadChildNodes(result, node);
            if (result.Failed) return;

            #endregion // Load element node child nodes
        }

        #region // LoadChildnodes

        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            #region // SafetyAliasDevice
            // SelectNodes with a bare name matches only direct child elements of that name, in
            // document order.
            XmlNodeList innerNodes = node.SelectNodes(Tc3XmlMsSafetyAliasDevice.XML_NAME);

            // Each child is appended even when its own Load reported failure, because result is
            // tested only after the loop and the count check. The messages from every child are
            // therefore gathered before returning.
            foreach (XmlNode innerNode in innerNodes)
            {
                // Only this one device type is created here. It has to derive from
                // Tc3XmlMsAliasDevice to be stored in mItems.
                Tc3XmlMsSafetyAliasDevice child = new Tc3XmlMsSafetyAliasDevice(this);
                child.Load(result, innerNode);
                mItems.Add(child);
            }
            // Given only the lower limit 0 and no upper limit, unlike the single-element checks
            // elsewhere, which pass 0 and 1.
            CheckElementCount(result, node, Tc3XmlMsSafetyAliasDevice.XML_NAME, innerNodes, 0);
            if (result.Failed) return;

            #endregion // SafetyAliasDevice
        }

        #endregion // LoadChildnodes

        #endregion // Load

        #region // Write

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            // If the version message leaves result failed, the method returns before writing
            // anything, so no element is started.
            if (version < new Version(0, 30)) ExportMessages.NotSupportedVersionNumber(result, this, version);
            if (result.Failed) return;

            writer.WriteStartElement(XML_NAME);
            // Enumerates mItems through this class's enumerator. Adding or removing devices during
            // the loop makes List<> throw.
            foreach (Tc3XmlMsAliasDevice child in this)
            {
                child.Write(result, writer, version);
                // A failure from any device ends the loop, so the devices after it are not
                // written.
                if (result.Failed) return;
            }
            writer.WriteEndElement();
        }

        #endregion // Write

        #region // IList<> implementation

        #region // IndexOf

        /// <summary>
        /// Uses List&lt;&gt; equality, which for this class is reference equality unless Equals is
        /// overridden. Returns -1 when the item is absent.
        /// </summary>
        public int IndexOf(Tc3XmlMsAliasDevice item)
        {
            return mItems.IndexOf(item);
        }

        #endregion // IndexOf
        #region // Insert

        public void Insert(int index, Tc3XmlMsAliasDevice item)
        {
            // IsReadOnly always returns false, so this guard does not throw as the code stands.
            // The message is formatted from a resource string plus the interface name.
            if (IsReadOnly) throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsAliasDevice>"));
            mItems.Insert(index, item);
        }

        #endregion // Insert
        #region // RemoveAt

        public void RemoveAt(int index)
        {
            if (IsReadOnly) throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsAliasDevice>"));
            mItems.RemoveAt(index);
        }

        #endregion // RemoveAt
        #region // Item

        /// <summary>
        /// The getter has no guard. An index outside 0 to Count-1 throws from List&lt;&gt;.
        /// </summary>
        public Tc3XmlMsAliasDevice this[int index]
        {
            get
            {
                return mItems[index];
            }

            set
            {
                if (IsReadOnly) throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsAliasDevice>"));
                mItems[index] = value;
            }
        }

        #endregion // Item
        #region // Add

        public void Add(Tc3XmlMsAliasDevice item)
        {
            if (IsReadOnly) throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsAliasDevice>"));
            mItems.Add(item);
        }

        #endregion // Add
        #region // Clear

        public void Clear()
        {
            if (IsReadOnly) throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsAliasDevice>"));
            mItems.Clear();
        }

        #endregion // Clear
        #region // Contains

        public bool Contains(Tc3XmlMsAliasDevice item)
        {
            return mItems.Contains(item);
        }

        #endregion // Contains
        #region // CopyTo

        /// <summary>
        /// Copies references only. The array needs room from arrayIndex onward, or List&lt;&gt;
        /// throws.
        /// </summary>
        public void CopyTo(Tc3XmlMsAliasDevice[] array, int arrayIndex)
        {
            mItems.CopyTo(array, arrayIndex);
        }

        #endregion // CopyTo
        #region // Count

        public int Count
        {
            get { return mItems.Count; }
        }

        #endregion // Count
        #region // IsReadOnly

        /// <summary>
        /// Always false, so every mutating member in this list goes ahead without throwing
        /// NotSupportedException.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        #endregion // IsReadOnly
        #region // Remove

        /// <summary>
        /// Removes only the first matching entry and returns false when the item is absent.
        /// </summary>
        public bool Remove(Tc3XmlMsAliasDevice item)
        {
            if (IsReadOnly) throw new NotSupportedException(string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_ReadOnly, "IList<Tc3XmlMsAliasDevice>"));
            return mItems.Remove(item);
        }

        #endregion // Remove
        #region // IEnumerator

        public IEnumerator<Tc3XmlMsAliasDevice> GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        #endregion // IEnumerator

        #endregion // IList<> implementation
    }
}
