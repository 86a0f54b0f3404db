using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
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
        private SafetyProjectNode mSafetyProjectNode;
        private TargetSystemConfigHSafetyPLC mTargetSystemConfigHSafetyPLC;
        private IHashValueDefinition mHashValueDefinition;
        private bool mDisablePropertyChangedPropagation;
        private int mDoNotPropagatePropertyChangedLevel;
        private const string XML_BRANCHITEM = "Node";
        private bool mIsSerializing;
        private TwinSAFEFBPortDataTypeToStringTypeConverter sTypeConverter = new TwinSAFEFBPortDataTypeToStringTypeConverter();

        public HashValueList(HashValueDefinitions definitions)
        {
            HashValueDefinitions = definitions;
        }

        /// <summary>
        /// Defaults to propagation enabled, so it matches the single-argument constructor unless
        /// the flag is passed.
        /// </summary>
        public HashValueList(HashValueDefinitions definitions, bool disablePropertyChangedPropagation = false)
            : this(definitions)
        {
            mDisablePropertyChangedPropagation = disablePropertyChangedPropagation;
        }

        internal HashValueDefinitions HashValueDefinitions { get; set; }

        public static bool HandlingBaselineFile { get; set; }

        /// <summary>
        /// Handlers are detached before clearing because ObservableCollection's Clear does not go
        /// through RemoveItem.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (var item in this.OfType<INotifyPropertyChanged>())
            {
                if (item != null)
                    item.PropertyChanged -= Item_PropertyChanged;
            }
            base.ClearItems();
        }

        /// <summary>
        /// Items are subscribed only when propagation is enabled, so a list built with propagation
        /// disabled never raises refresh events for its items.
        /// </summary>
        protected override void InsertItem(int index, IListItem item)
        {
            base.InsertItem(index, item);
            if (item != null && !mDisablePropertyChangedPropagation)
                item.PropertyChanged += Item_PropertyChanged;
        }

        protected override void RemoveItem(int index)
        {
            var oldItem = this[index];
            if (oldItem != null)
                oldItem.PropertyChanged -= Item_PropertyChanged;
            base.RemoveItem(index);
        }

        /// <summary>
        /// The old item is unsubscribed before replacement so that a removed entry can no longer
        /// raise events on this list.
        /// </summary>
        protected override void SetItem(int index, IListItem item)
        {
            var oldItem = this[index];
            if (oldItem != null)
                oldItem.PropertyChanged -= Item_PropertyChanged;
            base.SetItem(index, item);
            if (item != null && !mDisablePropertyChangedPropagation)
                item.PropertyChanged += Item_PropertyChanged;
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Mutex is shared with other code paths, so a property change raised on another thread
            // cannot fire a collection event while the list is being changed under the same lock.
            lock (Mutex)
            {
                // A nonzero level suppresses the refresh while changes are batched; only IListItem
                // senders can be located with IndexOf.
                if (mDoNotPropagatePropertyChangedLevel == 0 && sender is IListItem)
                {
                    if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == "IsVisible")
                    {
                        var listItem = (IListItem)sender;
                        // A Replace event with the same item as old and new, at its current index,
                        // tells bound views to redraw that row without changing the list; an empty
                        // property name means all properties changed.
                        var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, listItem, listItem, IndexOf(listItem));
                        OnCollectionChanged(args);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole tree: Hardware first, then Software, then Multi Setting only when
        /// saved multi-settings hold at least one project data entry. A null node leaves the list
        /// and definitions untouched.
        /// </summary>
        internal void Load(ISafetyProjectNode spNode)
        {
            if (spNode == null)
                return;
            var aliasDeviceDirectory = spNode.AliasDeviceDirectory;
            mSafetyProjectNode = aliasDeviceDirectory.SafetyProjectNode;
            
            // The stored target system config is kept only when it is an HSafetyPLC config;
            // otherwise the previous value stays as it was.
            if (mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig is TargetSystemConfigHSafetyPLC)
            {
                var tscHsPLC = mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig as TargetSystemConfigHSafetyPLC;
                mTargetSystemConfigHSafetyPLC = tscHsPLC;
            }
            // The items and the definition dictionary are both cleared, so the Append calls fill
            // them from empty and the entries cannot be duplicated.
            Clear();
            HashValueDefinitions?.HashValueDict?.Clear();
            var branchHw = new ListItemRoot(null, HashValueListCategory.HW.ToString(), "Hardware", false, null, HashValueListCategory.HW, GetSelectedDefinition, "All hardware relevant information", false);
            // Each root is added before its children are appended, so it is already in the list
            // when the Append call fills it.
            Add(branchHw);
            AppendHW(branchHw);
            var branchSw = new ListItemRoot(null, HashValueListCategory.SW.ToString(), "Software", false, null, HashValueListCategory.SW, GetSelectedDefinition, "All software relevant information", false);
            Add(branchSw);
            AppendSW(branchSw);
            var mshd = mSafetyProjectNode.MultiSettingHandler;
            if (mshd.MultiSettingSaved != null && mshd.MultiSettingSaved.ProjectDataList != null && mshd.MultiSettingSaved.ProjectDataList.Count > 0)
            {
                var branchMS = new ListItemRoot(null, HashValueListCategory.MS.ToString(), "Multi Setting", false, null, HashValueListCategory.MS, GetSelectedDefinition, "All multisettings relevant information", false);
                Add(branchMS);
                AppendMS(branchMS);
            }
        }
    }
}
