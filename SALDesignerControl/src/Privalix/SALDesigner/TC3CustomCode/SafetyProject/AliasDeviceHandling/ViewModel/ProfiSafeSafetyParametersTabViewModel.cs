/*
 * Presents the F-parameters of one alias device as an editable list of row view models and keeps
 * the device's parameter values in step with edits and with the linked I/O tree item. The row list
 * and the filtered collection views are built lazily on first read and cleared by OnAliasChanged,
 * so they are rebuilt on next access. Editing a single row opens a byte-array dialog and writes
 * the result back as an unsigned 32-bit value. Bulk commands copy tree-item or default values into
 * every writable selected row, then derive F_Block_ID from F_iPar_CRC and recompute F_Par_CRC when
 * that parameter is writable.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

using Microsoft.Internal.VisualStudio.PlatformUI;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Collections;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Dialogs;

/// <summary>
/// Tab view model whose commands all take the grid's selected items as an IList parameter; it
/// reports edits through OnChanged and checks CanChange before writing values.
/// </summary>
public class ProfiSafeSafetyParametersTabViewModel : AliasDeviceTabViewModel
    {
        /// <summary>
        /// Device whose FParameters collection is read and written by every command; replaced by
        /// OnAliasChanged and set to null on dispose.
        /// </summary>
        private ProfiSafeAliasDevice mAliasDevice;

        /// <summary>
        /// Cache filled on first read of ViewModels; null means it must be rebuilt from the current
        /// device.
        /// </summary>
        private List<ProfiSafeSafetyParameterViewModel> mViewModels;

        /// <summary>
        /// View over the row view models, used only when the device's connection type and mode is
        /// PROFIsafe_master.
        /// </summary>
        private ICollectionView mMasterFParameters;

        /// <summary>
        /// View over an empty collection, used for any other connection type and mode, so no rows
        /// are shown then.
        /// </summary>
        private ICollectionView mSlaveFParameters;

        private DelegateCommand mEditCmd;

        private DelegateCommand mUpdateCurrentValueOnIoTreeItemCmd;

        private DelegateCommand mSetIoTreeItemValueCmd;

        private DelegateCommand mSetDefaultValueCmd;

        private DelegateCommand mGetIoTreeItemValuesCmd;

        /// <summary>
        /// Makes Dispose idempotent, so repeated calls do not dispose the commands twice.
        /// </summary>
        private bool mIsDisposed;

        public string NameHeader => Resources.GeneralStrings_Name;

        public string AccessHeader => Resources.AliasDeviceEditor_ColumnHeader_Access;

        public string CurrentValueHeader => Resources.GeneralStrings_CurrentValue;

        public string CurrentValueOnTreeItemHeader => Resources.AliasDeviceEditor_ColumnHeader_CurrentValueOnTreeItem;

        public string DefaultValueHeader => Resources.AliasDeviceEditor_ColumnHeader_DefaultValue;

        public string EditText => Resources.GeneralStrings_Edit;

        public ICommand EditCmd => mEditCmd;

        public string UpdateCurrentValueOnIoTreeItemText => Resources.AliasDeviceEditor_UpdateCurrentValueOnIoTreeItem;

        public ICommand UpdateCurrentValueOnIoTreeItemCmd => mUpdateCurrentValueOnIoTreeItemCmd;

        public string SetIoTreeItemText => Resources.AliasDeviceEditor_SetIoTreeItemValue;

        public ICommand SetIoTreeItemValueCmd => mSetIoTreeItemValueCmd;

        public string SetDefaultValueText => Resources.AliasDeviceEditor_SetDefaultValue;

        public ICommand SetDefaultValueCmd => mSetDefaultValueCmd;

        public string GetIoTreeItemValuesText => Resources.AliasDeviceEditor_GetIoTreeItemValues;

        public ICommand GetIoTreeItemValuesCmd => mGetIoTreeItemValuesCmd;

        /// <summary>
        /// Lazily built rows, one per device F-parameter, in the device collection's enumeration
        /// order.
        /// </summary>
        public List<ProfiSafeSafetyParameterViewModel> ViewModels
        {
            get
            {
                if (mViewModels == null)
                {
                    mViewModels = GetViewModels();
                }
                return mViewModels;
            }
        }

        /// <summary>
        /// The mode is checked on every read, so a change of ConnectionTypeAndMode switches between
        /// the two cached views without clearing them.
        /// </summary>
        public ICollectionView FParameters
        {
            get
            {
                if (ConnectionTypeAndModeEnum.PROFIsafe_master == mAliasDevice.ConnectionTypeAndMode)
                {
                    if (mMasterFParameters == null)
                    {
                        // The rows are wrapped in a new observable collection each time this cache
                        // is rebuilt, so the view gets its own default view rather than one shared
                        // with a previously wrapped list.
                        ICollectionView cv = CollectionViewSource.GetDefaultView(new OnItemsPropertyChangedReactingObservableCollection<ProfiSafeSafetyParameterViewModel>(ViewModels));
                        // The filter hides rows whose IsVisible is false; call Refresh on the view
                        // to re-apply it after visibility changes.
                        cv.Filter = new Predicate<object>(FilterVisibility);
                        mMasterFParameters = cv;
                    }
                    return mMasterFParameters;
                }
                else
                {
                    if (mSlaveFParameters == null)
                    {
                        ICollectionView cv = CollectionViewSource.GetDefaultView(new ObservableCollection<ProfiSafeSafetyParameterViewModel>());
                        cv.Filter = new Predicate<object>(FilterVisibility);
                        mSlaveFParameters = cv;
                    }
                    return mSlaveFParameters;
                }
            }
        }

        /// <summary>
        /// Edit has its own CanExecute; the other four commands share
        /// CanUpdateCurrentValueOnIoTreeItem, so they are enabled and disabled together.
        /// </summary>
        public ProfiSafeSafetyParametersTabViewModel(AliasDeviceViewModel parentViewModel, ProfiSafeAliasDevice aliasDevice) : base(parentViewModel)
        {
            TabName = Resources.AliasDeviceEditor_SafetyParameterTabName;
            TabType = AliasDeviceViewModelTabType.SafetyParametersTab;
            mAliasDevice = aliasDevice;
            mEditCmd = new DelegateCommand((param) => { Edit(param); }, (param) => { return CanEdit(param); });
            mUpdateCurrentValueOnIoTreeItemCmd = new DelegateCommand((param) => { UpdateCurrentValueOnIoTreeItem(param); }, (param) => { return CanUpdateCurrentValueOnIoTreeItem(param); });
            mSetDefaultValueCmd = new DelegateCommand((param) => { SetDefaultValue(param); }, (param) => { return CanUpdateCurrentValueOnIoTreeItem(param); });
            mSetIoTreeItemValueCmd = new DelegateCommand((param) => { SetIoTreeItemValue(param); }, (param) => { return CanUpdateCurrentValueOnIoTreeItem(param); });
            mGetIoTreeItemValuesCmd = new DelegateCommand((param) => { GetIoTreeItemValues(param); }, (param) => { return CanUpdateCurrentValueOnIoTreeItem(param); });
        }

        /// <summary>
        /// Items that are not row view models pass the filter; only rows with IsVisible false are
        /// hidden.
        /// </summary>
        private bool FilterVisibility(object e)
        {
            ProfiSafeSafetyParameterViewModel profiSafeSafetyParameterViewModel = e as ProfiSafeSafetyParameterViewModel;
            return profiSafeSafetyParameterViewModel == null || profiSafeSafetyParameterViewModel.IsVisible;
        }

        private List<ProfiSafeSafetyParameterViewModel> GetViewModels()
        {
            var viewModels = new List<ProfiSafeSafetyParameterViewModel>();
            foreach (ProfiSafeFParameter fParameter in mAliasDevice.FParameters)
            {
                viewModels.Add(new ProfiSafeSafetyParameterViewModel(this, fParameter.Parameter));
            }
            return viewModels;
        }

        /// <summary>
        /// Looks a parameter up by type through the device collection's indexer; callers below
        /// treat a null result as "not present".
        /// </summary>
        internal ProfiSafeFParameter GetProfiSafeFParameter(ProfiSafeFParameter.ParameterType type)
        {
            return mAliasDevice.FParameters[type];
        }

        /// <summary>
        /// Enabled only when exactly one item is selected, tabs are enabled and that row itself
        /// reports it can be edited; an empty or multi-row selection disables Edit.
        /// </summary>
        private bool CanEdit(object param)
        {
            IList iList = param as IList;
            if (iList != null && iList.Count == 1 && AliasDeviceViewModel.AreTabsEnabled)
            {
                ProfiSafeSafetyParameterViewModel vm = iList[0] as ProfiSafeSafetyParameterViewModel;
                if (vm != null)
                {
                    return vm.CanEdit();
                }
            }
            return false;
        }
        /// <summary>
        /// Repeats the CanEdit check so a call that bypasses CanExecute still does nothing for an
        /// invalid selection.
        /// </summary>
        private void Edit(object param)
        {
            if (CanEdit(param))
            {
                IList iList = param as IList;
                if (iList != null && iList.Count == 1)
                {
                    ProfiSafeSafetyParameterViewModel vm = iList[0] as ProfiSafeSafetyParameterViewModel;
                    if (vm != null)
                    {
                        vm.Edit();
                    }
                }
            }
        }

        /// <summary>
        /// F_Block_ID and F_Par_CRC are never hand-edited here, since they are derived by
        /// UpdateFBlockId and UpdateParCrc; any other parameter needs RW access and enabled tabs.
        /// </summary>
        internal bool CanEdit(ProfiSafeSafetyParameterViewModel vm)
        {
            if (vm == null)
            {
                return false;
            }
            if (vm.Type == ProfiSafeFParameter.ParameterType.F_Block_ID || vm.Type == ProfiSafeFParameter.ParameterType.F_Par_CRC)
            {
                return false;
            }
            ProfiSafeFParameter fParameter = GetProfiSafeFParameter(vm.Type);
            if (fParameter == null)
            {
                return false;
            }
            return AliasDeviceViewModel != null && AliasDeviceViewModel.AreTabsEnabled && ProfiSafeFParameter.AccessRights.RW == fParameter.Access;
        }

        /// <summary>
        /// Converts the 32-bit current value into the parameter's byte width, lets the user edit
        /// those bytes in a modal dialog, then rebuilds the uint and triggers the dependent
        /// updates.
        /// </summary>
        internal void Edit(ProfiSafeSafetyParameterViewModel vm)
        {
            if (CanEdit(vm))
            {
                ProfiSafeFParameter fParameter = GetProfiSafeFParameter(vm.Type);
                //create temporary byte[] from currentValue
                uint currentValueOriginal = fParameter.CurrentValue;
                // Reversing on big-endian hosts puts the least significant byte first, so the
                // truncation below keeps the low-order bytes.
                byte[] bytesFromCurrentValue = BitConverter.GetBytes(currentValueOriginal);
                if (!BitConverter.IsLittleEndian)
                {
                    Array.Reverse(bytesFromCurrentValue);
                }
                // Rounds the bit size up to whole bytes: 1 bit gives 1 byte, 16 bits give 2, 17
                // bits give 3.
                byte[] currentValueBytes = new byte[(fParameter.BitSize + 7) / 8];
                // On a little-endian host with BitSize 16 and CurrentValue 0x1234,
                // bytesFromCurrentValue is {0x34,0x12,0,0} and currentValueBytes becomes
                // {0x34,0x12}.
                Array.Copy(bytesFromCurrentValue, 0, currentValueBytes, 0, currentValueBytes.Length);
        
                ByteArrayEditorDialog dialog = null;
                // Enum parameters get a dialog built from the parameter's enum dictionary; others
                // get a plain byte editor limited to BitSize bits.
                if (fParameter.IsEnum)
                {
                    dialog = new ByteArrayEditorDialog(currentValueBytes, fParameter.BitSize, fParameter.EnumDictionary);
                }
                else
                {
                    dialog = new ByteArrayEditorDialog(currentValueBytes, fParameter.BitSize, false);
                }
                if (dialog != null)
                {
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    WindowHelper.ShowModal(dialog);
                    // The value is written back only when the dialog was confirmed and CanChange
                    // allows a change; a cancelled or closed dialog leaves the parameter
                    // untouched.
                    if (dialog.DialogResult.HasValue && dialog.DialogResult.Value && CanChange())
                    {
                        // Clearing first zeroes the bytes above BitSize, then the edited bytes are
                        // read back from the same array handed to the dialog; e.g. edited
                        // {0x78,0x56} gives 0x00005678 on a little-endian host.
                        Array.Clear(bytesFromCurrentValue, 0, bytesFromCurrentValue.Length);
                        Array.Copy(currentValueBytes, bytesFromCurrentValue, currentValueBytes.Length);
                        uint currentValueNew = BitConverter.ToUInt32(bytesFromCurrentValue, 0);
                        fParameter.CurrentValue = currentValueNew;
                        // The row is notified directly because the write went to the model, not
                        // through the row's CurrentValue setter.
                        vm.OnPropertyChanged(nameof(vm.CurrentValue));
                        OnChanged();
                        // F_Block_ID is updated before the CRC step so F_Par_CRC is recomputed
                        // after any dependent change to F_Block_ID.
                        UpdateFBlockId(vm);
                        if (vm.Type != ProfiSafeFParameter.ParameterType.F_Par_CRC)
                        {
                            UpdateParCrc();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only an F_iPar_CRC change has an effect: F_Block_ID becomes 0 when the F_iPar_CRC value
        /// is 0 and 1 for any other value, e.g. 0x5A3C gives 1.
        /// </summary>
        private void UpdateFBlockId(ProfiSafeSafetyParameterViewModel vm)
        {
            if (ProfiSafeFParameter.ParameterType.F_iPar_CRC == vm.Type)
            {
                ProfiSafeFParameter fParameterBlockId = GetProfiSafeFParameter(ProfiSafeFParameter.ParameterType.F_Block_ID);
                // Read through ViewModels, which rebuilds the list when the cache was cleared.
                ProfiSafeSafetyParameterViewModel fParameterViewModelBlockId = ViewModels.FirstOrDefault(v => v.Type == ProfiSafeFParameter.ParameterType.F_Block_ID);
                if (fParameterBlockId != null && fParameterViewModelBlockId != null)
                {
                    ProfiSafeFParameter fParameteriPar = GetProfiSafeFParameter(vm.Type);
                    fParameterBlockId.CurrentValue = fParameteriPar.CurrentValue == 0 ? (uint)0 : (uint)1;
                    // A complete refresh is needed because F_Block_ID was written on the model,
                    // not through its row.
                    fParameterViewModelBlockId.CompleteRefresh();
                }
            }
        }

        /// <summary>
        /// Shared CanExecute for the I/O tree commands: the parameter must be a list (an empty list
        /// still passes), tabs enabled, a safe linking tab present with Manual linking mode, and
        /// the device ObjectId greater than 0.
        /// </summary>
        private bool CanUpdateCurrentValueOnIoTreeItem(object param)
        {
            if (param is IList && AliasDeviceViewModel.AreTabsEnabled)
            {
                var safeLinkingTab = AliasDeviceViewModel.Tabs.FirstOrDefault(t => t is SafeLinkingTabViewModel);
                if (safeLinkingTab != null && (LinkingModeEnum.Manual == (safeLinkingTab as SafeLinkingTabViewModel).LinkingMode) &&
                    0 < mAliasDevice.ObjectId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Pushes the device values to the I/O tree item, then reads the tree item's values back so
        /// the grid shows what the item now holds.
        /// </summary>
        private void UpdateCurrentValueOnIoTreeItem(object param)
        {
            if (CanUpdateCurrentValueOnIoTreeItem(param))
            {
                mAliasDevice.TryUpdateIoTreeItem();
                GetIoTreeItemValues(param);
            }
        }

        /// <summary>
        /// Copies each writable selected row's tree-item value into its current value; rows with
        /// access "R" are skipped.
        /// </summary>
        private void SetIoTreeItemValue(object param)
        {
            bool hasChanged = false;
            if (CanUpdateCurrentValueOnIoTreeItem(param))
            {
                IList iList = param as IList;
                if (iList != null)
                {
                    // Iterates a snapshot of the selection, so changes the setters cause in the
                    // bound selection list cannot break the loop.
                    foreach (var x in new ArrayList(iList))
                    {
                        ProfiSafeSafetyParameterViewModel vm = x as ProfiSafeSafetyParameterViewModel;
                        if (vm != null && vm.Access != "R")
                        {
                            // The value is assigned as a string through the row's CurrentValue
                            // property, which goes through the row's own setter.
                            vm.CurrentValue = vm.Parameter.CurrentValueOnTreeItem.ToString();
                            hasChanged = true;
                            UpdateFBlockId(vm);
                        }
                    }
                }
                // OnChanged and the CRC recomputation run once after the loop, and only if at
                // least one row was written.
                if (hasChanged)
                {
                    OnChanged();
                    UpdateParCrc();
                }
            }
        }

        /// <summary>
        /// Same flow as SetIoTreeItemValue, but writes each writable selected row's default value.
        /// </summary>
        private void SetDefaultValue(object param)
        {
            bool hasChanged = false;
            if (CanUpdateCurrentValueOnIoTreeItem(param))
            {
                IList iList = param as IList;
                if (iList != null)
                {
                    foreach (var x in new ArrayList(iList))
                    {
                        ProfiSafeSafetyParameterViewModel vm = x as ProfiSafeSafetyParameterViewModel;
                        if (vm != null && vm.Access != "R")
                        {
                            vm.CurrentValue = vm.Parameter.DefaultValue.ToString();
                            hasChanged = true;
                            UpdateFBlockId(vm);
                        }
                    }
                }
                if (hasChanged)
                {
                    OnChanged();
                    UpdateParCrc();
                }
            }
        }

        /// <summary>
        /// Reloads the device F-parameters from the tree item, then refreshes the view so rows
        /// re-read their values and the visibility filter is re-applied.
        /// </summary>
        private void GetIoTreeItemValues(object param)
        {
            if (CanUpdateCurrentValueOnIoTreeItem(param))
            {
                mAliasDevice.TryRefreshFParameterFromIoTreeItem();
                FParameters.Refresh();
            }
        }


        /// <summary>
        /// The F_Par_CRC lookup uses the indexer directly, without the null check done in CanEdit.
        /// </summary>
        private bool CanUpdateParCrc()
        {
            return AliasDeviceViewModel != null && AliasDeviceViewModel.AreTabsEnabled && ProfiSafeFParameter.AccessRights.RW == mAliasDevice.FParameters[ProfiSafeFParameter.ParameterType.F_Par_CRC].Access;
        }

        /// <summary>
        /// Recomputes F_Par_CRC in the device collection only when F_Par_CRC is RW, tabs are
        /// enabled and CanChange allows it, then refreshes its row and reports a change.
        /// </summary>
        private void UpdateParCrc()
        {
            if (CanUpdateParCrc())
            {
                if (CanChange())
                {
                    mAliasDevice.FParameters.UpdateParCrc();
                    ProfiSafeSafetyParameterViewModel vm = ViewModels.FirstOrDefault(v => v.Type == ProfiSafeFParameter.ParameterType.F_Par_CRC);
                    if (vm != null)
                    {
                        vm.CompleteRefresh();
                    }
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Requires the exact runtime type of the current device; a different type, derived types
        /// included, throws ArgumentException.
        /// </summary>
        public override void OnAliasChanged(AliasDevice aliasDevice)
        {
            if (aliasDevice.GetType() != mAliasDevice.GetType())
            {
                throw new ArgumentException(string.Format("'{0}' is not of type '{1}'.", nameof(aliasDevice), mAliasDevice.GetType().Name));
            }
            mAliasDevice = (ProfiSafeAliasDevice)aliasDevice;
            // Clearing the caches makes ViewModels and FParameters rebuild from the new device on
            // their next read.
            mViewModels = null;
            mMasterFParameters = null;
            mSlaveFParameters = null;
        }

        /// <summary>
        /// Disposes each command once and drops the device reference; the flag guards against
        /// repeated calls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (!mIsDisposed)
                {
                    if (disposing)
                    {
                        if (mEditCmd != null)
                        {
                            mEditCmd.Dispose();
                            mEditCmd = null;
                        }
                        if (mUpdateCurrentValueOnIoTreeItemCmd != null)
                        {
                            mUpdateCurrentValueOnIoTreeItemCmd.Dispose();
                            mUpdateCurrentValueOnIoTreeItemCmd = null;
                        }
                        if (mSetDefaultValueCmd != null)
                        {
                            mSetDefaultValueCmd.Dispose();
                            mSetDefaultValueCmd = null;
                        }
                        if (mSetIoTreeItemValueCmd != null)
                        {
                            mSetIoTreeItemValueCmd.Dispose();
                            mSetIoTreeItemValueCmd = null;
                        }
                        if (mGetIoTreeItemValuesCmd != null)
                        {
                            mGetIoTreeItemValuesCmd.Dispose();
                            mGetIoTreeItemValuesCmd = null;
                        }
                        mAliasDevice = null;
                    }
                    mIsDisposed = true;
                }
            }
            finally
            {
                // The base disposal runs even when a command's Dispose throws.
                base.Dispose(disposing);
            }
        }
    }
}
