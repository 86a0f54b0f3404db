/*
 * Keeps an ordered, editable list of GroupPort entries for one TwinSafeGroup and serializes it
 * without a wrapper element of its own; GroupInputs and GroupOutputs add that wrapper. Load
 * discards the current list and builds a new port, parented to this list, for each Element child.
 * Each port can then tell from its parent whether it is an input or an output. Write passes the
 * same writer to each port in list order, and the IList members forward to the private list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public abstract class GroupPorts : SerializationElement, IList<GroupPort>
    {
        public TwinSafeGroup TwinSafeGroup
        {
            get { return this.Parent as TwinSafeGroup; }
        }

        public GroupPorts(TwinSafeGroup parent) : base(parent)
        {
            //Explicitly Initialize() this type
            this.Initialize();
        }

        /// <summary>
        /// Load calls this again, so loading discards every port added before.
        /// </summary>
        private void Initialize()
        {
            this.mItems = new List<GroupPort>();
        }

        /// <summary>
        /// Returns a copy, so adding to or removing from the returned list does not change the
        /// ports held here.
        /// </summary>
        public override IEnumerable<SerializationElement> Children
        {
            get
            {
                List<SerializationElement> result = new List<SerializationElement>();
                if (this.mItems != null)
                {
                    result.AddRange(this.mItems);
                }
                return result;
            }
        }

        public override void Load(ConversionMessages result, XmlNode node)
        {
            Initialize();

            if (node == null)
                ImportMessages.InvalidArgumentNull(result, GetType().Name, "node");

            if (result.Failed)
                return;

            LoadChildNodes(result, node);
            if (result.Failed)
                return;
        }

        /// <summary>
        /// The loop does not stop when a port's own Load records a failure. Every matching child is
        /// still added, and messages from all ports collect in the shared result before the count
        /// check runs.
        /// </summary>
        private void LoadChildNodes(ConversionMessages result, XmlNode node)
        {
            XmlNodeList nodes = node.SelectNodes(Tc3XmlConverter.GroupPort.XML_NAME);
            foreach (XmlNode element in nodes)
            {
                // Passing this as the parent is what lets IsInPort and IsOutPort work for the new
                // port.
                GroupPort groupPort = new GroupPort(this);
                groupPort.Load(result, element);
                this.mItems.Add(groupPort);
            }
            CheckElementCount(result, node, Tc3XmlConverter.GroupPort.XML_NAME, nodes, 1);
            if (result.Failed)
                return;
        }

        public override void Write(ConversionMessages result, XmlTextWriter writer, Version version)
        {
            if (version < new Version(0, 19))
            {
                ExportMessages.NotSupportedVersionNumber(result, this, version);
            }

            if (result.Failed)
                return;

            // Stops at the first port that leaves the result failed; ports before it have already
            // been written to the writer.
            foreach (GroupPort element in this)
            {
                element.Write(result, writer, version);
                if (result.Failed)
                    return;
            }
        }

        public int IndexOf(GroupPort item)
        {
            return this.mItems.IndexOf(item);
        }

        public void Insert(int index, GroupPort item)
        {
            // IsReadOnly returns false, so this guard and the other read-only guards do not throw;
            // index errors come from the underlying List.
            if (this.IsReadOnly)
            {
                throw new NotSupportedException(String.Format(ErrorLists.GeneralString_ReadOnly, "IList<GroupPort>"));
            }
            this.mItems.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            if (this.IsReadOnly)
            {
                throw new NotSupportedException(String.Format(ErrorLists.GeneralString_ReadOnly, "IList<GroupPort>"));
            }
            this.mItems.RemoveAt(index);
        }

        public GroupPort this[int index]
        {
            get { return this.mItems[index]; }
            set
            {
                if (this.IsReadOnly)
                {
                    throw new NotSupportedException(String.Format(ErrorLists.GeneralString_ReadOnly, "IList<GroupPort>"));
                }
                this.mItems[index] = value;
            }
        }

        public void Add(GroupPort item)
        {
            if (this.IsReadOnly)
            {
                throw new NotSupportedException(String.Format(ErrorLists.GeneralString_ReadOnly, "IList<GroupPort>"));
            }
            this.mItems.Add(item);
        }

        public void Clear()
        {
            if (this.IsReadOnly)
            {
                throw new NotSupportedException(String.Format(ErrorLists.GeneralString_ReadOnly, "IList<GroupPort>"));
            }
            this.mItems.Clear();
        }

        public bool Contains(GroupPort item)
        {
            return this.mItems.Contains(item);
        }

        public void CopyTo(GroupPort[] array, int arrayIndex)
        {
            this.mItems.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return this.mItems.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(GroupPort item)
        {
            if (this.IsReadOnly)
            {
                throw new NotSupportedException(String.Format(ErrorLists.GeneralString_ReadOnly, "IList<GroupPort>"));
            }
            return this.mItems.Remove(item);
        }

        public IEnumerator<GroupPort> GetEnumerator()
        {
            return this.mItems.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.mItems.GetEnumerator();
        }

        /// <summary>
        /// Created by the constructor and replaced on every Load; it is the only storage behind the
        /// IList members.
        /// </summary>
        private List<GroupPort> mItems;
    }
}
