/*
 * Builds and maintains a flat observable list of tree-shaped items that describe the hash-relevant
 * data of a safety project. Each item names its parent, so the Hardware and Software roots, and a
 * Multi Setting root when saved multi-setting data exists, are each followed by their descendants.
 * Load takes the project node from an ISafetyProjectNode, clears the list and the definitions'
 * hash value dictionary, and then appends each branch in turn. Items are watched for property
 * changes unless that is disabled at construction, and visibility changes are re-raised under a
 * lock as Replace collection notifications.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using static Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration.CustomizeGroups;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using FenteFen.SALDesigner;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using EnvDTE;
using Microsoft.SqlServer.Server;
using TwinCAT.Ads;
using TCatSysManagerLib;
using Microsoft.Win32;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System.Windows.Controls;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    /// <summary>
    /// This class is responsible for the HashValue handling.
    /// </summary>
    public partial class HashValueList : ObservableCollection<IListItem>
    {
        /// <summary>
        /// Project node that Load takes from the alias device directory; AppendMS reads the target
        /// system, multi-setting and alias device data through it.
        /// </summary>
        private SafetyProjectNode mSafetyProjectNode;
        /// <summary>
        /// Assigned only when the stored target system config is a TargetSystemConfigHSafetyPLC; it
        /// is passed as the navigation target of the Target System leaves.
        /// </summary>
        private TargetSystemConfigHSafetyPLC mTargetSystemConfigHSafetyPLC;
        private IHashValueDefinition mHashValueDefinition;
        /// <summary>
        /// When true, InsertItem and SetItem do not subscribe to item PropertyChanged, so item
        /// changes never reach CollectionChanged.
        /// </summary>
        private bool mDisablePropertyChangedPropagation;
        /// <summary>
        /// Any value other than zero makes Item_PropertyChanged drop item notifications.
        /// </summary>
        private int mDoNotPropagatePropertyChangedLevel;
        private const string XML_BRANCHITEM = "Node";
        private bool mIsSerializing;
        private TwinSAFEFBPortDataTypeToStringTypeConverter sTypeConverter = new TwinSAFEFBPortDataTypeToStringTypeConverter();

        public HashValueList(HashValueDefinitions definitions)
        {
            HashValueDefinitions = definitions;
        }

        /// <summary>
        /// A call that passes only definitions binds to the one-argument constructor, because C#
        /// prefers the overload that needs no omitted optional argument, so propagation stays
        /// enabled.
        /// </summary>
        public HashValueList(HashValueDefinitions definitions, bool disablePropertyChangedPropagation = false)
            : this(definitions)
        {
            mDisablePropertyChangedPropagation = disablePropertyChangedPropagation;
        }

        internal HashValueDefinitions HashValueDefinitions { get; set; }

        /// <summary>
        /// Static, so one value is shared by every HashValueList instance.
        /// </summary>
        public static bool HandlingBaselineFile { get; set; }

        protected override void ClearItems()
        {
            // Handlers are detached before the base clears the items; afterwards the removed items
            // would no longer be reachable from the list.
            foreach (var item in this.OfType<INotifyPropertyChanged>())
            {
                if (item != null)
                    item.PropertyChanged -= Item_PropertyChanged;
            }
            base.ClearItems();
        }

        protected override void InsertItem(int index, IListItem item)
        {
            // The item is inserted first, so it is already in the list when its first
            // PropertyChanged arrives and IndexOf can find it.
            base.InsertItem(index, item);
            if (item != null && !mDisablePropertyChangedPropagation)
                item.PropertyChanged += Item_PropertyChanged;
        }

        protected override void RemoveItem(int index)
        {
            // The old item has to be read before the base call removes it, or its handler could
            // not be detached.
            var oldItem = this[index];
            if (oldItem != null)
                oldItem.PropertyChanged -= Item_PropertyChanged;
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, IListItem item)
        {
            // Detach from the replaced item and attach to the new one, so each slot has exactly
            // one handler.
            var oldItem = this[index];
            if (oldItem != null)
                oldItem.PropertyChanged -= Item_PropertyChanged;
            base.SetItem(index, item);
            if (item != null && !mDisablePropertyChangedPropagation)
                item.PropertyChanged += Item_PropertyChanged;
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            lock (Mutex)
            {
                // Only IListItem senders are handled, because the Replace notification needs the
                // item and its index.
                if (mDoNotPropagatePropertyChangedLevel == 0 && sender is IListItem)
                {
                    // A null or empty PropertyName means all properties changed, so it is treated
                    // like a visibility change.
                    if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == "IsVisible")
                    {
                        var listItem = (IListItem)sender;
                        // Old and new item are the same object, so listeners redraw that one
                        // position without any structural change.
                        var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, listItem, listItem, IndexOf(listItem));
                        OnCollectionChanged(args);
                    }
                }
            }
        }

        internal void Load(ISafetyProjectNode spNode)
        {
            // A null node returns early, and the list keeps its previous content.
            if (spNode == null)
                return;
            var aliasDeviceDirectory = spNode.AliasDeviceDirectory;
            // The project node is taken from the alias device directory rather than from spNode
            // itself, and AppendMS uses it for every lookup.
            mSafetyProjectNode = aliasDeviceDirectory.SafetyProjectNode;
            
            if (mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig is TargetSystemConfigHSafetyPLC)
            {
                var tscHsPLC = mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig as TargetSystemConfigHSafetyPLC;
                mTargetSystemConfigHSafetyPLC = tscHsPLC;
            }
            // Clear goes through ClearItems, so handlers on the old items are detached before the
            // tree is rebuilt.
            Clear();
            // Null-conditional, so a missing definitions object or dictionary is skipped rather
            // than throwing.
            HashValueDefinitions?.HashValueDict?.Clear();
            var branchHw = new ListItemRoot(null, HashValueListCategory.HW.ToString(), "Hardware", false, null, HashValueListCategory.HW, GetSelectedDefinition, "All hardware relevant information", false);
            Add(branchHw);
            AppendHW(branchHw);
            var branchSw = new ListItemRoot(null, HashValueListCategory.SW.ToString(), "Software", false, null, HashValueListCategory.SW, GetSelectedDefinition, "All software relevant information", false);
            Add(branchSw);
            AppendSW(branchSw);
            var mshd = mSafetyProjectNode.MultiSettingHandler;
            // The Multi Setting root is only added when at least one saved project data set
            // exists, so AppendMS can walk the list without a null check.
            if (mshd.MultiSettingSaved != null && mshd.MultiSettingSaved.ProjectDataList != null && mshd.MultiSettingSaved.ProjectDataList.Count > 0)
            {
                var branchMS = new ListItemRoot(null, HashValueListCategory.MS.ToString(), "Multi Setting", false, null, HashValueListCategory.MS, GetSelectedDefinition, "All multisettings relevant information", false);
                Add(branchMS);
                AppendMS(branchMS);
            }
        }

        /// <summary>
        /// One node per saved multi-setting data set, holding what the Hardware and Software
        /// branches leave to Multi Settings: the target system's physical device, safe address
        /// and customizing, each safety alias device's physical device, links, safe address,
        /// watchdog and safety parameters, and the function block parameters.
        /// </summary>
        private void AppendMS(IListItem parent)
        {
            // One process image is shared by every data set; it is used for the linked input and
            // output leaves.
            var pi = mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig.TargetSystemProcessImage;
            foreach (MsProjectData pData in mSafetyProjectNode.MultiSettingHandler.MultiSettingSaved.ProjectDataList)
            {
                // Keys are relative to the parent. For example, Id 2 gives "_2", and its target
                // system leaf gets "_T" beneath it.
                ListItemLeaf set = new ListItemLeaf(parent, "_" + pData.Id.ToString(), pData.IdString, true, pData.Comment, "Information of a specific Multi Setting");
                Add(set);
                if (pData.TargetSystem != null)
                {
                    ListItemLeaf ts = new ListItemLeaf(set, "_T", "Target System", true, pData.TargetSystem.SubType, "Information for the configured Target System", NavigateToType.TargetSystem, mTargetSystemConfigHSafetyPLC);
                    Add(ts);
                    // A positive ObjectId is resolved to a tree path, and zero or a negative value
                    // is shown as "not mapped".
                    Add(new ListItemLeaf(ts, "_1", "Physical Device", true, pData.TargetSystem.ObjectId > 0 ? GetTreeItemPath((int)pData.TargetSystem.ObjectId) : "not mapped", "Physical device of the Target System", NavigateToType.TargetSystem, mTargetSystemConfigHSafetyPLC));
                    Add(new ListItemLeaf(ts, "_A", "Safe Address", true, pData.TargetSystem.SafeAddress, "Safe Address of the Target System", NavigateToType.TargetSystem, mTargetSystemConfigHSafetyPLC));
                    foreach (var group in pData.TargetSystem.CustomizedGroups ?? Enumerable.Empty<System.Collections.Generic.KeyValuePair<Guid, int>>())
                    {
                        string state;
                        // If the value has no entry, state stays null, and the leaf shows the raw
                        // number, for example "3".
                        CustomizingState.TryGetValue(group.Value, out state);
                        Add(new ListItemLeaf(ts, "_C" + group.Key.ToString(), "Customizing Settings", true, !string.IsNullOrEmpty(state) ? state : group.Value.ToString(), "Customizing of a TwinSAFE Group"));
                    }
                }
                foreach (MsSafetyAliasDevice msAlias in pData.SafetyAliasDevices ?? Enumerable.Empty<MsSafetyAliasDevice>())
                {
                    // The alias device is looked up only when SdsId has a value, and otherwise ad
                    // is null.
                    var ad = msAlias.SdsId.HasValue ? mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(msAlias.SdsId.Value) : null;
                    // Without a resolved device, the node is labelled with the SdsId text, which
                    // is empty for a null SdsId, so the key becomes "_".
                    ListItemLeaf adNode = new ListItemLeaf(set, "_" + msAlias.SdsId.ToString(), ad != null ? ad.Name : msAlias.SdsId.ToString(), false, null, "Information of a specific Safety Alias Device", NavigateToType.AliasDeviceConnection, ad);
                    Add(adNode);
                    Add(new ListItemLeaf(adNode, "_0", "Physical Device", true, msAlias.ObjectId > 0 ? GetTreeItemPath((int)msAlias.ObjectId) : "not mapped", "Physical device of the Safety Alias Device", NavigateToType.AliasDeviceConnection, ad));
                    // The link leaves need a resolved alias device, so they are omitted when the
                    // lookup fails.
                    if (ad != null)
                    {
                        Add(new ListItemLeaf(adNode, "_I", "Linked Inputs", true, GetMultiSettingsAliasDeviceManualLinks(pi, pData, ad, IoDirection.In), "Manual link of the inputs", NavigateToType.AliasDeviceLinking, ad));
                        Add(new ListItemLeaf(adNode, "_O", "Linked Outputs", true, GetMultiSettingsAliasDeviceManualLinks(pi, pData, ad, IoDirection.Out), "Manual link of the outputs", NavigateToType.AliasDeviceLinking, ad));
                    }
                    Add(new ListItemLeaf(adNode, "_A", "Safe Address", true, msAlias.SafeAddress, "Safe Address of the Safety Alias Device", NavigateToType.AliasDeviceConnection, ad));
                    Add(new ListItemLeaf(adNode, "_W", "Watchdog", true, msAlias.Watchdog, "Watchdog of the Safety Alias Device", NavigateToType.AliasDeviceConnection, ad));
                    // The Guid leaf appears only for connections that carry a custom FSoE
                    // connection Guid.
                    if (msAlias.CustomFsoeConnectionGuid.HasValue)
                        Add(new ListItemLeaf(adNode, "_G", "Custom FSoE Connection Guid", true, msAlias.CustomFsoeConnectionGuid, "Guid to identifying connected custom FsoE connections", NavigateToType.AliasDeviceConnection, ad));
                    foreach (MsSafeParameter para in msAlias.Parameters ?? Enumerable.Empty<MsSafeParameter>())
                        Add(new ListItemLeaf(adNode, "_P" + para.Name, para.DisplayName ?? para.Name, true, para.Value, "Safety Parameter of the Safety Alias Device", NavigateToType.AliasDeviceSafetyParameter, ad));
                }
                foreach (MsFbParameter fbPara in pData.FbParameters())
                    Add(new ListItemLeaf(set, "_F" + fbPara.FbId.ToString() + "_" + fbPara.PortId.ToString() + "_" + fbPara.Name, fbPara.Name, true, fbPara.Value, "Function block parameter"));
            }
        }
    }
}
