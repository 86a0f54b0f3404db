/*
 * Keeps hash-value tree items in one flat observable list, with parent and child links between
 * them. It builds parameter groups and leaves for alias devices, switches the selected hash value
 * definition and recalculates hashes from the root items, and merges in another list to flag items
 * as new or missing. It can also prune items by id and read or write the roots as XML branch
 * elements. Reading adds each tree in depth-first order, so a parent always comes before its
 * descendants, and positioning and pruning rely on that order. The selected definition and a
 * nesting level for notification contexts are the state shared between these methods.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml;
using System.Xml.Serialization;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using System.Runtime.InteropServices;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    public partial class HashValueList : ObservableCollection<IListItem>
    {
        /// <summary>
        /// A single static lock shared by every HashValueList instance; it guards the notification
        /// nesting level counter.
        /// </summary>
        private static volatile object Mutex = new object();

        /// <summary>
        /// Adds one group leaf each time the parameter's Parent object differs from the previous
        /// parameter's Parent, then one leaf per parameter under that group. A parameter listed in
        /// the saved multi-setting parameters of the device with the same SdsId is added unchecked
        /// with the fixed text "handled by Multi Settings" in place of its data string.
        /// </summary>
        private void AppendUserParamList(IListItem parent, System.Collections.Generic.List<Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.ObjectTypeItem> paramList, Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.EsiFsoeAliasDevice safetyAliasDevice, FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplication safetyApplication, bool local = false)
        {
            // Stays empty when there is no saved multi-setting, no project data, or no device with
            // a matching SdsId, so every parameter then takes the normal path.
            List<Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.MsSafeParameter> msList = new List<Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.MsSafeParameter>();

            if (mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved != null && mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved.ProjectDataList.Count > 0)
            {
                if (mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved.ProjectDataList[0].SafetyAliasDevices != null)
                {
                    // Only the first project data entry is searched; if several devices share the
                    // SdsId, the last match's parameters win.
                    foreach (Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.MsSafetyAliasDevice msDevice in mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved.ProjectDataList[0].SafetyAliasDevices)
                    {
                        if (msDevice.SdsId == safetyAliasDevice.SdsId)
                        {
                            // The matched device's Parameters can be null, which is why msList is
                            // null-checked below.
                            msList = msDevice.Parameters;
                        }
                    }
                }
            }

            // Compared by reference, so a new group starts whenever consecutive parameters have
            // different Parent objects.
            ObjectType lastObjectType = null;
            ListItemLeaf itemG = null;
            foreach (ObjectTypeItem param in paramList)
            {
                // Parameters that are null or have no Parent produce neither a group nor a leaf.
                if (param != null && param.Parent != null)
                {
                    if (param.Parent != lastObjectType)
                    {
                        // The id uses the decimal index and the caption uses four hex digits, e.g.
                        // Index 32768 gives id "_32768" and caption "8000 <name>"; local lists
                        // navigate to the generate tool tab.
                        itemG = new ListItemLeaf(parent,
                            "_" + param.Parent.Index.ToString(),
                            $"{param.Parent.Index:X4} {param.Parent.Name}",
                            false,
                            null,
                            "Group of Safety Parameters",
                        local ? NavigateToType.AliasDeviceGenerateToolTab : NavigateToType.AliasDeviceSafetyParameter,
                            safetyAliasDevice);
                        Add(itemG);
                        lastObjectType = param.Parent;
                    }

                    bool handledByMultiSetting = false;
                    if (msList != null)
                    {
                        foreach(Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.MsSafeParameter msPara in msList)
                        {
                            string actualMs = msPara.Name;
                            // The key is decimal Index_SubIndex_BitSize_BitOffs, e.g. Index 32768,
                            // SubIndex 1, BitSize 16, BitOffs 0 gives "32768_1_16_0", and it must
                            // equal the multi-setting name exactly.
                            string actualPara = param.Index.ToString() + "_" + param.SubIndex.ToString() + "_" + param.BitSize.ToString() + "_" + param.BitOffs.ToString();

                            if (actualMs == actualPara)
                            {
                                handledByMultiSetting = true;
                            }
                        }
                    }


                    // Normal parameters are checked and carry their data string; multi-setting
                    // ones are unchecked, so their value does not enter the hash like a normal
                    // one.
                    if (!handledByMultiSetting)
                    {
                        ListItemLeaf item = new ListItemLeaf(
                            itemG,
                            "_" + param.Index.ToString() + "_" + param.SubIndex.ToString(),
                            $"{param.Index:X4}:{param.SubIndex:X2} {param.DisplayName}",
                            true,
                            param.GetDataString(),
                            "Safety Parameter of the Safety Alias Device",
                            NavigateToType.AliasDeviceSafetyParameter,
                            safetyAliasDevice);
                        Add(item);
                    }
                    else
                    {
                        ListItemLeaf item = new ListItemLeaf(
                            itemG,
                            "_" + param.Index.ToString() + "_" + param.SubIndex.ToString(),
                            $"{param.Index:X4}:{param.SubIndex:X2} {param.DisplayName}",
                            false,
                            "handled by Multi Settings",
                            "Safety Parameter of the Safety Alias Device",
                            NavigateToType.AliasDeviceSafetyParameter,
                            safetyAliasDevice);
                        Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a "_G" group with two checked leaves, "_0" for the name and "_1" for the data type,
        /// all navigating to the alias device linking.
        /// </summary>
        private void AppendStandardAliasDeviceGeneral(ListItemLeaf parent, StandardAliasDevice standardAliasDevice)
        {
            ListItemLeaf grpGeneral = new ListItemLeaf(parent, "_G", "General", false, null, "General information of the Standard Alias Device", NavigateToType.AliasDeviceLinking, standardAliasDevice);
            Add(grpGeneral);
            ListItemLeaf itemName = new ListItemLeaf(grpGeneral, "_0", "Name", true, standardAliasDevice.Name, "Name of the Standard Alias Device", NavigateToType.AliasDeviceLinking, standardAliasDevice);
            Add(itemName);
            ListItemLeaf itemType = new ListItemLeaf(grpGeneral, "_1", "Data Type", true, GetXmlNameStandardPIData(standardAliasDevice), "Data type of the Standard Alias Device", NavigateToType.AliasDeviceLinking, standardAliasDevice);
            Add(itemType);
        }
        private string GetXmlNameStandardPIData(StandardAliasDevice aliasDevice)
        {
            if (aliasDevice.IOs == null || aliasDevice.IOs.Count < 1)
                return string.Empty;

            // The direction of the first IO decides between the output and input standard type;
            // with no IOs the data type is empty.
            if (aliasDevice.IOs[0].Direction == IoDirection.Out)
                return ((DataType)aliasDevice.DataType).GetXmlName(DataTypeConversionTarget.OUT_STD, new TcTypeDictionary(mSafetyProjectNode.GetSysManagerHierarchy()));
            else
                return ((DataType)aliasDevice.DataType).GetXmlName(DataTypeConversionTarget.IN_STD, new TcTypeDictionary(mSafetyProjectNode.GetSysManagerHierarchy()));
        }
        internal IHashValueDefinition GetSelectedDefinition()
        {
            return mHashValueDefinition;
        }
        /// <summary>
        /// Returns true only when a different definition reference is set. The assignment and the
        /// checkbox and hash refresh run inside a no-propagate context, so listeners get one Reset
        /// when it is disposed instead of a notification per item.
        /// </summary>
        internal bool SetSelectedDefinition(IHashValueDefinition value)
        {
            if (value != mHashValueDefinition)
            {
                using (CreateDoNotPropagateNotifyItemChangedContext())
                {
                    mHashValueDefinition = value;
                    UpdateCheckboxesAndHashes();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only items whose exact type is ListItemRoot are visited; each root is passed itself as
        /// the starting item.
        /// </summary>
        private void UpdateCheckboxesAndHashes()
        {
            var t1 = this.Where(t => t.GetType() == typeof(ListItemRoot));
            foreach (IListItem item in t1)
            {
                item.UpdateCheckboxAndHash(item);
            }
        }
        /// <summary>
        /// Temporarily selects the given definition, recalculates hashes from every root, then
        /// restores the previous selection. With a null definition the current selection is used
        /// and nothing is switched.
        /// </summary>
        internal void CalculateHashes(ISafetyProjectNode spNode, IHashValueDefinition definition)
        {
            var current = mHashValueDefinition;
            if (definition != null)
            {
                SetSelectedDefinition(definition);
            }
            var t1 = this.Where(t => t.GetType() == typeof(ListItemRoot));
            foreach (IListItem item in t1)
            {
                item.RecalculateHashes(item);
            }
            if (definition != null)
            {
                SetSelectedDefinition(current);
            }
        }
        /// <summary>
        /// Shares the same item objects with other rather than cloning them, and raises a Reset
        /// followed by one Add per item.
        /// </summary>
        internal void CopyFrom(HashValueList other)
        {
            Clear();
            foreach (IListItem item in other)
            {
                Add(item);
            }
        }
        /// <param name="keepIds">Ids to keep; note that all branch items which have children, will be kept automatically</param>
        internal void Prune(ICollection<string> keepIds)
        {
            // A null or empty set removes nothing; it does not mean remove everything.
            if (keepIds == null || !keepIds.Any())
                return;
            // Walks backwards so RemoveAt doesn't shift unvisited indices. Because children follow
            // their parent in the list, children are handled first and detached from their parent,
            // so a parent whose children were all removed can be removed too.
            for (var i = Count - 1; i >= 0; i--)
            {
                var item = this[i];
                if (!keepIds.Contains(item.Id))
                {
                    if (item.Parent != null && item.Parent.Children != null)
                        item.Parent.Children.Remove(item);
                    if (item.Children != null && item.Children.Count > 0)
                        throw new InvalidOperationException("Cannot remove items, which still has at least one child.");
                    RemoveAt(i);
                    // Also drops any stored hash value for the removed id.
                    HashValueDefinitions?.HashValueDict?.Remove(item.Id);
                }
            }
        }
        /// <summary>
        /// Compares the root levels by LocalId and recurses downward, then expands every ancestor
        /// of each item that ends up New or Missing.
        /// </summary>
        internal void MergeMissing(HashValueList other)
        {
            var locals = this.OfType<ListItemRoot>().Cast<IListItem>().ToList();
            var others = other.OfType<ListItemRoot>().Cast<IListItem>().ToList();
            MergeMissing(null, locals, others);
            // Expand all parents of new and missing items
            HashSet<IListItem> parentsToExpand = new HashSet<IListItem>();
            foreach (var curr in this)
            {
                if (curr != null && curr.Existence != ListItemExistence.Normal)
                {
                    // The walk stops at an ancestor already in the set, since its own ancestors
                    // were expanded when it was added.
                    for (var i = curr.Parent; i != null && !parentsToExpand.Contains(i); i = i.Parent)
                    {
                        i.IsExpanded = true;
                        parentsToExpand.Add(i);
                    }
                }
            }
        }
        /// <summary>
        /// Matches siblings at one level by LocalId; ToDictionary throws if two siblings on either
        /// side share a LocalId. Local items absent from other are marked New with their whole
        /// subtree. Items of other absent locally become Missing placeholders, after which each
        /// matched pair is merged recursively.
        /// </summary>
        private void MergeMissing(IListItem parent, IList<IListItem> locals, IList<IListItem> others)
        {
            var localDict = locals.ToDictionary(x => x.LocalId);
            var othersDict = others.ToDictionary(x => x.LocalId);
            // Mark items, which don't exist anymore as new
            foreach (var key in localDict.Keys)
            {
                if (!othersDict.ContainsKey(key))
                {
                    // An explicit stack marks the entire subtree below the unmatched item without
                    // recursion.
                    var children = new Stack<IListItem>();
                    children.Push(localDict[key]);
                    while (children.Count > 0)
                    {
                        var cur = children.Pop();
                        cur.Existence = ListItemExistence.New;
                        if (cur.Children != null)
                        {
                            foreach (var child in cur.Children)
                            {
                                children.Push(child);
                            }
                        }
                    }
                }
            }
            foreach (var key in localDict.Keys.Intersect(othersDict.Keys))
            {
                // Only a New state is carried over from other; an item that is Missing there keeps
                // its local state.
                if (othersDict[key].Existence == ListItemExistence.New)
                {
                    localDict[key].Existence = othersDict[key].Existence;
                }
            }
            // Copy missing items
            var localPosition = Count;
            // Despite its name, this flag records that the first missing item was found. The
            // position is computed once and then incremented, so the placeholders stay contiguous
            // and keep other's order.
            var isFirstMissing = false;
            foreach (var key in othersDict.Keys)
            {
                var otherItem = othersDict[key];
                if (!localDict.ContainsKey(key))
                {
                    if (!isFirstMissing)
                    {
                        // Computed lazily so a level without missing items never scans the list.
                        localPosition = CalculateNewPosition(parent);
                        isFirstMissing = true;
                    }
                    // Placeholders copy only LocalId, Name and Category; a leaf under a parent,
                    // otherwise a new root bound to the current definition selector.
                    var copyItem = (parent != null) ? (ListItemBase)new ListItemLeaf(parent) : new ListItemRoot(GetSelectedDefinition);
                    copyItem.Existence = ListItemExistence.Missing;
                    copyItem.LocalId = otherItem.LocalId;
                    copyItem.Name = otherItem.Name;
                    copyItem.Category = otherItem.Category;
                    Insert(localPosition++, copyItem);
                    // Registered in localDict so the recursive step below finds a local partner
                    // for every key of other.
                    localDict.Add(key, copyItem);
                }
            }
            // Call recursively
            foreach (var key in othersDict.Keys)
            {
                // Only keys present in other are recursed; local-only items were already fully
                // marked New above. Placeholders recurse too, so other's deeper items are added
                // under them as Missing.
                var localItem = localDict[key];
                var otherItem = othersDict[key];
                // ToList returns a copy of the list and thus anything is save here and we won't modify the list and throw an InvalidOperationException
                var localChildren = localItem.Children.ToList();
                var othersChildren = otherItem.Children.ToList();
                MergeMissing(localItem, localChildren, othersChildren);
            }
        }
        /// <summary>
        /// Proposes the new position for item. 
        /// The item should be put below the other items, which belong to the same parent
        /// </summary>
        private int CalculateNewPosition(IListItem parent)
        {
            // Returns the index of the first item after the parent at the same or a shallower tree
            // level, i.e. just past the parent's subtree. E.g. parent at index 3, level 1, with
            // indices 4 and 5 at level 2 and index 6 at level 1, gives 6. With a null parent,
            // items go to the end.
            if (parent != null)
            {
                for (var i = IndexOf(parent) + 1; i < Count; i++)
                {
                    if (this[i].TreeLevel <= parent.TreeLevel)
                        return i;
                }
            }
            return Count;
        }

        /// <summary>
        /// Increments the collection's nesting level on construction and decrements it once on
        /// Dispose; clearing Collection makes further Dispose calls do nothing.
        /// </summary>
        private class DoNotPropagateNotifyContext : IDisposable
        {
            public HashValueList Collection { get; private set; }
            public bool NotifyResetAfterLastContextDisposal { get; private set; }
            private bool mIsDisposed = false;
            public DoNotPropagateNotifyContext(HashValueList collection, bool notifyResetAfterLastContextDisposal)
            {
                Collection = collection;
                NotifyResetAfterLastContextDisposal = notifyResetAfterLastContextDisposal;
                // The level is raised immediately, so each context must be disposed or the
                // collection stays in no-propagate mode.
                Collection.IncreaseDoNotPropagatePropertyChangedLevel();
            }
            protected virtual void Dispose(bool disposing)
            {
                if (!mIsDisposed)
                {
                    if (disposing && Collection != null)
                    {
                        Collection.DecreaseDoNotPropagatePropertyChangedLevel(NotifyResetAfterLastContextDisposal);
                        Collection = null;
                    }
                    mIsDisposed = true;
                }
            }
            public void Dispose()
            {
                Dispose(true);
            }
        }
        /// <summary>
        /// Creates a context, where the owner of this instance doesn't get property changed events for all items - only for the collection and
        /// it translates a collection reset to property changed for all items (e.g. user checkboxes).
        /// </summary>
        /// <param name="notifyResetAfterLastContextDisposal">A value indicating whether the collection should be reset after the context is destroyed</param>
        /// <returns>A disposable item, which can enclosed in a using to define the reset context</returns>
        public IDisposable CreateDoNotPropagateNotifyItemChangedContext(bool notifyResetAfterLastContextDisposal = true)
        {
            var result = new DoNotPropagateNotifyContext(this, notifyResetAfterLastContextDisposal);
            return result;
        }

        private void IncreaseDoNotPropagatePropertyChangedLevel()
        {
            lock (Mutex)
                mDoNotPropagatePropertyChangedLevel++;
        }
        /// <summary>
        /// The level never drops below zero; a Reset is raised only when it reaches zero and the
        /// context being disposed asked for one, so nested contexts raise none.
        /// </summary>
        private void DecreaseDoNotPropagatePropertyChangedLevel(bool notifyResetAfterLastContextDisposal)
        {
            lock (Mutex)
            {
                if (mDoNotPropagatePropertyChangedLevel > 0)
                    mDoNotPropagatePropertyChangedLevel--;
                if (mDoNotPropagatePropertyChangedLevel == 0 && notifyResetAfterLastContextDisposal)
                {
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }
        }

        public bool IsSerializing
        {
            get { return mIsSerializing; }
            // PropertyChanged is raised only when the value actually changes.
            private set { if (value != mIsSerializing) { mIsSerializing = value; OnPropertyChanged(new PropertyChangedEventArgs("IsSerializing")); } }
        }
        public XmlSchema GetSchema()
        {
            return null;
        }
        /// <summary>
        /// Clears the list before reading; IsSerializing stays true for the whole read and is reset
        /// in finally even when reading throws.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            try
            {
                IsSerializing = true;
                InitDefaults();
                ReadAttributes(reader);
                ReadElements(reader);
            }
            finally
            {
                IsSerializing = false;
            }
        }
        /// <summary>
        /// HandlingBaselineFile holds the caller's flag only for the duration of this write and is
        /// cleared afterwards.
        /// </summary>
        public void WriteXml(XmlWriter writer, bool handlingBaselineFile)
        {
            HandlingBaselineFile = handlingBaselineFile;
            try
            {
                IsSerializing = true;
                WriteAttributes(writer);
                WriteElements(writer);
            }
            finally
            {
                IsSerializing = false;
            }
            HandlingBaselineFile = false;
        }
        private void InitDefaults()
        {
            this.Clear();
        }
        private void ReadAttributes(XmlReader reader)
        {
        }
        private void ReadElements(XmlReader reader)
        {
            // baseDepth is the depth of the list's own element, or -1 when the reader has not
            // started.
            int baseDepth = (reader.NodeType != XmlNodeType.None) ? reader.Depth : -1;
            bool isEmptyElement = reader.IsEmptyElement;
            // This consumes the start tag; an empty element has no content and ends reading here.
            reader.ReadStartElement();
            if (isEmptyElement == false)
            {
                do
                {
                    // After an Element, ReadElement has already consumed it, so Read is not called
                    // again. Any other node is stepped over with one Read, and the loop stops at
                    // end of input.
                    var nextNodeInstatiated = true;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            ReadElement(reader);
                            break;
                        case XmlNodeType.EndElement:
                            nextNodeInstatiated = false;
                            break;
                        default:
                            nextNodeInstatiated = false;
                            break;
                    }
                    if (!nextNodeInstatiated && !reader.Read())
                        break;
                } while (
                    ((baseDepth < reader.Depth)) ||
                    ((baseDepth == reader.Depth) && (reader.NodeType == XmlNodeType.EndElement))
                    );
            }
        }
        private void ReadElement(XmlReader reader)
        {
            if (reader.NodeType != XmlNodeType.Element)
                return;
            // Only branch item elements become trees; any other element is skipped with its whole
            // subtree.
            if (reader.LocalName == XML_BRANCHITEM)
            {
                ReadTree(reader);
            }
            else
            {
                reader.Skip();
            }
        }
        /// <summary>
        /// Reads one root with all its descendants, then adds the tree in pre-order using a stack.
        /// Children are pushed in reverse so they are popped in their original order, e.g. root R
        /// with children A (having A1) and B gives R, A, A1, B.
        /// </summary>
        private void ReadTree(XmlReader reader)
        {
            // To avoid needing to handle stack properly while reading hierarchical data, use depth first
            var root = new ListItemRoot(GetSelectedDefinition);
            root.ReadXml(reader);
            var queue = new Stack<IListItem>();
            queue.Push(root);
            while (queue.Count != 0)
            {
                var current = queue.Pop();
                this.Add(current);
                if (current.Children != null)
                {
                    var children = current.Children;
                    for (var i = children.Count - 1; i >= 0; i--)
                    {
                        queue.Push(children[i]);
                    }
                }
            }
        }
        private void WriteAttributes(XmlWriter writer)
        {
        }
        private void WriteElements(XmlWriter writer)
        {
            // Only top-level items that are ListItemRoot are written, each wrapped in a branch
            // element; descendants are not written separately here.
            var toWrite = this.Where(item => item != null && item.Parent == null);
            foreach (var item in toWrite)
            {
                var itemAsListItemRoot = item as ListItemRoot;
                if (itemAsListItemRoot != null)
                {
                    var serializable = itemAsListItemRoot as IXmlSerializable;
                    if (item != null)
                    {
                        writer.WriteStartElement(XML_BRANCHITEM);
                        serializable.WriteXml(writer);
                        writer.WriteEndElement();
                    }
                }
            }
        }
    }
}
