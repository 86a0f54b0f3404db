/*
 * Builds the rows of an alias device's safety-parameter tab from a list of parameter entries that
 * a subclass supplies, and exposes them to binding through a filtered collection view. Entries are
 * grouped by index into a header row followed by its sub-index rows. Every read of
 * SafetyUserParameters rebuilds all rows, and a header keeps the toggle state of the earlier
 * header with the same index that had children. The edit command takes either a single row or a
 * one-item selection list, runs that row's own edit, then refreshes every row whose item the alias
 * device reports as updated. Replacing the alias device drops the cached collection and view and
 * rebuilds the rows.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Collections;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    public abstract class BaseEsiFsoeSafetyParametersTabViewModel : AliasDeviceTabViewModel
    {
        /// <summary>
        /// Called on every rebuild, so it should return the current list held by the alias device.
        /// </summary>
        protected abstract List<ObjectTypeItem> GetSafetyParameters();

        public BaseEsiFsoeSafetyParametersTabViewModel(AliasDeviceViewModel parentViewModel, EsiFsoeAliasDevice aliasDevice)
           : base(parentViewModel)
        {
            mAliasDevice = aliasDevice;

            // Both delegates accept either a row or a selection list, so the command works from a
            // button on a row and from a grid selection.
            mEditCmd = new DelegateCommand(param => Edit(param), param => CanEdit(param));
        }

        public EsiFsoeAliasDevice AliasDevice
        {
            get { return mAliasDevice; }
        }

        public ObservableCollection<EsiFsoeSafetyParameterViewModel> ViewModels
        {
            get
            {
                // Created lazily, so after OnAliasChanged nulls the field the next access starts a
                // new, empty collection.
                if (mViewModels == null)
                {
                    mViewModels = new OnItemsPropertyChangedReactingObservableCollection<EsiFsoeSafetyParameterViewModel>();
                }

                return mViewModels;
            }
        }

        public ICollectionView SafetyUserParameters
        {
            get
            {
                if (mSafetyUserParameters == null)
                {
                    // WPF keeps one default view per collection instance, so a new collection
                    // created after OnAliasChanged also gets a new view with a new filter.
                    var tmpView = CollectionViewSource.GetDefaultView(ViewModels);

                    tmpView.Filter = FilterVisibility;

                    mSafetyUserParameters = tmpView;
                }

                // Runs on every get, not only when the view is first built, so each binding read
                // rebuilds all rows from GetSafetyParameters.
                RefreshViewModels();

                return mSafetyUserParameters;
            }
        }

        public string NameHeader
        {
            get { return Resources.GeneralStrings_Name; }
        }

        public string IndexHeader
        {
            get { return Resources.AliasDeviceEditor_ColumnHeader_Index; }
        }

        public string ValueHeader
        {
            get { return Resources.GeneralStrings_Value; }
        }

        public string UnitHeader
        {
            get { return Resources.AliasDeviceEditor_ColumnHeader_Unit; }
        }

        public string EditText
        {
            get { return Resources.GeneralStrings_Edit; }
        }

        public ICommand EditCmd
        {
            get { return mEditCmd; }
        }

        public string EnableIncrementalDownloadText
        {
            get { return Resources.AliasDeviceEditor_EnableIncrementalDownload; }
        }

        /// <summary>
        /// The base tab hides the incremental download option and ignores writes to it; only
        /// overrides can show or store it.
        /// </summary>
        public virtual bool EnableIncrementalDownloadVisibility
        {
            get
            {
                return false;
            }
        }

        public virtual bool EnableIncrementalDownloadIsChecked
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Objects that are not parameter rows pass the filter; rows pass only while IsVisible is
        /// set.
        /// </summary>
        private bool FilterVisibility(object e)
        {
            EsiFsoeSafetyParameterViewModel viewModel = e as EsiFsoeSafetyParameterViewModel;

            return viewModel == null || viewModel.IsVisible;
        }

        private void RefreshViewModels()
        {
            // Snapshot taken before clearing, used below to carry each header's toggle state over
            // to the rebuilt header.
            var oldViewModels = new List<EsiFsoeSafetyParameterViewModel>(ViewModels);

            ViewModels.Clear();

            // The nested sorted maps order rows by index, then by sub-index, whatever order the
            // entries arrive in.
            SortedDictionary<UInt32, SortedList<UInt32, ObjectTypeItem>> items = new SortedDictionary<UInt32, SortedList<UInt32, ObjectTypeItem>>();

            foreach (var item in GetSafetyParameters())
            {
                // Entries with index 0 and read-only entries get no row at all.
                if (item.Index != 0 && item.Flags.AccessIsReadOnly == false)
                {
                    if (!items.ContainsKey(item.Index))
                    {
                        items[item.Index] = new SortedList<UInt32, ObjectTypeItem>();
                    }
                    // When an index and sub-index pair repeats, only the first entry seen is kept.
                    if (!items[item.Index].ContainsKey(item.SubIndex))
                    {
                        items[item.Index].Add(item.SubIndex, item);
                    }
                }
            }

            foreach (var item in items)
            {
                EsiFsoeSafetyParameterViewModel header = null;

                var group = item.Value;

                for (var i = 0; i < group.Count; i++)
                {
                    var sglItem = group.ElementAt(i).Value;
                    var parent = sglItem.Parent;

                    // The first entry of each index creates the header, from the entry's parent
                    // object when it has one, otherwise from the entry's own index and display
                    // name.
                    if (i == 0)
                    {
                        if (parent != null)
                        {
                            header = new EsiFsoeSafetyParameterViewModel(this, parent);
                        }
                        else
                        {
                            header = new EsiFsoeSafetyParameterViewModel(this, sglItem.Index, sglItem.DisplayName);
                        }

                        ViewModels.Add(header);
                    }

                    // Example: a parent with entries at sub-index 0 and 1 lists only sub-index 1
                    // under its header, because the sub-index 0 entry is dropped when the parent
                    // has two or more items; an entry with no parent, or whose parent has fewer
                    // than two items, is listed as a child.
                    if (parent == null || parent.Items.Count < 2 || sglItem.SubIndex != 0)
                    {
                        var sglVm = new EsiFsoeSafetyParameterViewModel(this, sglItem);

                        header.AddLogicalChild(sglVm);
                        ViewModels.Add(sglVm);
                    }
                }

                // Headers are matched by index alone, and only against old rows that had children.
                var oldvm = oldViewModels.FirstOrDefault(p => p.Index == header.Index && p.LogicalChildren.Count != 0);

                if (oldvm != null)
                {
                    header.IsToggleChecked = oldvm.IsToggleChecked;
                }
            }
        }

        protected bool CanEdit(object param)
        {
            EsiFsoeSafetyParameterViewModel viewModel = param as EsiFsoeSafetyParameterViewModel;
            IList listViewModels = param as IList;

            // A selection list counts only when it holds exactly one item and the parent view
            // model reports its tabs as enabled, so multi-selection is never editable.
            if (viewModel == null && listViewModels != null)
            {
                if (listViewModels.Count == 1 && AliasDeviceViewModel.AreTabsEnabled)
                {
                    viewModel = listViewModels[0] as EsiFsoeSafetyParameterViewModel;
                }
            }

            return viewModel != null && viewModel.CanEdit();
        }

        protected void Edit(object param)
        {
            // Edit repeats the CanEdit check, so the tabs-enabled rule gates editing too; the
            // unwrap below then picks the same single row.
            if (CanEdit(param))
            {
                EsiFsoeSafetyParameterViewModel viewModel = param as EsiFsoeSafetyParameterViewModel;
                IList listViewModels = param as IList;

                if (viewModel == null && listViewModels != null)
                {
                    if (listViewModels.Count == 1)
                    {
                        viewModel = listViewModels[0] as EsiFsoeSafetyParameterViewModel;
                    }
                }

                if (viewModel != null)
                {
                    // Dependent items are refreshed only when the row's edit reports a change.
                    if (viewModel.EditImpl())
                    {
                        // For each item the alias device returns, the first row holding that same
                        // item is told to refresh; items with no row are skipped.
                        foreach (var updatedItem in mAliasDevice.UpdateDependend(viewModel.Item))
                        {
                            var vm = ViewModels.FirstOrDefault(p =>
                            {
                                return p.Item == updatedItem;
                            });

                            if (vm != null)
                            {
                                vm.NotifyDataChanged();
                            }
                        }
                    }
                }
            }
        }

        public override void OnAliasChanged(AliasDevice aliasDevice)
        {
            // The runtime types must match exactly, so even a derived device type is rejected with
            // an ArgumentException.
            if (aliasDevice.GetType() != mAliasDevice.GetType())
            {
                throw new ArgumentException(string.Format("'{0}' is not of type '{1}'.", "aliasDevice", mAliasDevice.GetType().Name));
            }

            mAliasDevice = (EsiFsoeAliasDevice)aliasDevice;
            // Clearing both caches makes the ViewModels getter inside RefreshViewModels create a
            // fresh collection, and the next SafetyUserParameters read builds a new view over it.
            mSafetyUserParameters = null;
            mViewModels = null;

            RefreshViewModels();
        }

        /// <summary>
        /// Cleanup of the command and device reference runs once and only for explicit disposal;
        /// the base Dispose runs every time, even if that cleanup throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (mIsDisposed == false)
                {
                    if (disposing)
                    {
                        if (mEditCmd != null)
                        {
                            mEditCmd.Dispose();
                            mEditCmd = null;
                        }

                        mAliasDevice = null;
                    }

                    mIsDisposed = true;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private EsiFsoeAliasDevice mAliasDevice = null;

        private OnItemsPropertyChangedReactingObservableCollection<EsiFsoeSafetyParameterViewModel> mViewModels = null;
        private ICollectionView mSafetyUserParameters = null;

        private DelegateCommand mEditCmd = null;

        private Boolean mIsDisposed = false;
    }
}
