using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Internal.VisualStudio.PlatformUI;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Dialogs;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    /// <summary>
    /// Row of a safety parameter tab: either the header of one object index, which can be
    /// expanded, or one parameter of it, which is shown while its header is expanded and is edited
    /// in the byte array editor.
    /// </summary>
    public class EsiFsoeSafetyParameterViewModel : AliasDeviceBaseViewModel
    {
        private readonly BaseEsiFsoeSafetyParametersTabViewModel mTab;
        private readonly List<EsiFsoeSafetyParameterViewModel> mLogicalChildren = new List<EsiFsoeSafetyParameterViewModel>();
        private EsiFsoeSafetyParameterViewModel mLogicalParent;
        private bool mIsToggleChecked;
        private readonly string mName;

        /// <summary>
        /// Header of the object parent.
        /// </summary>
        public EsiFsoeSafetyParameterViewModel(BaseEsiFsoeSafetyParametersTabViewModel tab, ObjectType parent)
            : this(tab, parent.Index, parent.Name)
        {
        }

        /// <summary>
        /// Header of the object at index.
        /// </summary>
        public EsiFsoeSafetyParameterViewModel(BaseEsiFsoeSafetyParametersTabViewModel tab, uint index, string name)
        {
            mTab = tab;
            Index = index;
            mName = name;
        }

        /// <summary>
        /// Row of the parameter item.
        /// </summary>
        public EsiFsoeSafetyParameterViewModel(BaseEsiFsoeSafetyParametersTabViewModel tab, ObjectTypeItem item)
            : this(tab, item.Index, item.DisplayName)
        {
            Item = item;
        }

        /// <summary>
        /// The parameter of the row; null for a header.
        /// </summary>
        public ObjectTypeItem Item { get; private set; }

        public uint Index { get; private set; }

        public bool IsHeader
        {
            get { return Item == null; }
        }

        public string Name
        {
            get { return mName; }
        }

        /// <summary>
        /// "0x8000" for a header, "0x8000:01" for a parameter.
        /// </summary>
        public string IndexText
        {
            get { return IsHeader ? String.Format("0x{0:X4}", Index) : String.Format("0x{0:X4}:{1:X2}", Index, Item.SubIndex); }
        }

        public string Value
        {
            get { return IsHeader ? string.Empty : Item.GetDataString(); }
        }

        public string Unit
        {
            get { return IsHeader ? string.Empty : Item.UnitSymbol; }
        }

        public List<EsiFsoeSafetyParameterViewModel> LogicalChildren
        {
            get { return mLogicalChildren; }
        }

        /// <summary>
        /// Whether the header is expanded; its parameters are shown only then.
        /// </summary>
        public bool IsToggleChecked
        {
            get { return mIsToggleChecked; }
            set
            {
                if (value != mIsToggleChecked)
                {
                    mIsToggleChecked = value;
                    OnPropertyChanged("IsToggleChecked");
                    foreach (var child in mLogicalChildren)
                    {
                        child.OnPropertyChanged("IsVisible");
                    }
                }
            }
        }

        public bool IsVisible
        {
            get { return mLogicalParent == null || mLogicalParent.IsToggleChecked; }
        }

        public void AddLogicalChild(EsiFsoeSafetyParameterViewModel child)
        {
            child.mLogicalParent = this;
            mLogicalChildren.Add(child);
            OnPropertyChanged("LogicalChildren");
        }

        public bool CanEdit()
        {
            return !IsHeader && !Item.Flags.AccessIsReadOnly && mTab.AliasDeviceViewModel != null && mTab.AliasDeviceViewModel.AreTabsEnabled;
        }

        /// <summary>
        /// Edits the value of the parameter in the byte array editor; true when a new value was
        /// written.
        /// </summary>
        public bool EditImpl()
        {
            if (!CanEdit())
            {
                return false;
            }
            byte[] data = (byte[])Item.Data.Clone();
            ByteArrayEditorDialog dialog = Item.IsEnum
                ? new ByteArrayEditorDialog(data, Item.BitSize, Item.EnumDictionary)
                : new ByteArrayEditorDialog(data, Item.BitSize, Item.IsSigned, Item.IsFloating);
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            WindowHelper.ShowModal(dialog);
            if (dialog.DialogResult.HasValue && dialog.DialogResult.Value && CanChange())
            {
                Item.Data = data;
                NotifyDataChanged();
                OnChanged();
                return true;
            }
            return false;
        }

        public void NotifyDataChanged()
        {
            OnPropertyChanged("Value");
        }

        public override bool CanChange()
        {
            return mTab.CanChange();
        }

        public override void OnChanged()
        {
            mTab.OnChanged();
        }
    }
}
