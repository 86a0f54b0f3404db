/*
 * Builds the shared view model for alias device process image tabs. It keeps one collection of IO
 * row view models for inputs and one for outputs, shows each to the view as a WPF collection view,
 * and ties the combined MapInfoData check state of the rows to the MapInputs/MapOutputs flags of a
 * SafetyAliasDevice. Each collection reports AllSelected and AnySelectable changes, which this
 * class passes on as changes of IsMap...InfoDataSelected and IsMap...InfoDataEnabled, so the
 * header checkboxes stay in step with the rows. The edit, map and unmap commands act only on a
 * single selected row, and only while the parent view model has its tabs enabled. Derived classes
 * supply the message sizes and fill the collections in the Refresh methods, which run on every
 * read of Inputs or Outputs and again after OnAliasChanged drops both collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Collections;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    public abstract class AliasDeviceProcessImageTabViewModel: AliasDeviceTabViewModel
    {
        #region Fields

        /// <summary>
        /// The device being edited; it is protected so derived tabs can read it, and it is set to
        /// null on disposal.
        /// </summary>
        protected AliasDevice mAliasDevice;
        /// <summary>
        /// Created lazily by InputViewModels and discarded by OnAliasChanged; read it through that
        /// property so the PropertyChanged handler is attached.
        /// </summary>
        AliasDeviceIOViewModelCollection mInputViewModels;
        AliasDeviceIOViewModelCollection mOutputViewModels;

        /// <summary>
        /// Cached default WPF view over the input collection; OnAliasChanged resets it together
        /// with the collection.
        /// </summary>
        private ICollectionView mInputs;
        private ICollectionView mOutputs;
        private DelegateCommand mEditInputCmd;
        private DelegateCommand mEditOutputCmd;
        private DelegateCommand mMapCmd;
        private DelegateCommand mUnmapCmd;
        private DelegateCommand mGetProcessImageFromTreeItemCmd;

        /// <summary>
        /// Makes sure Dispose releases the commands only once.
        /// </summary>
        private bool mIsDisposed;
        #endregion
        #region Nested types
        /// <summary>
        /// Observable collection of IO rows that also reports the combined check state of the
        /// MapInfoData column as AllSelected, and reports as AnySelectable whether any row has a
        /// data type.
        /// </summary>
        protected class AliasDeviceIOViewModelCollection: OnItemsPropertyChangedReactingObservableCollection<AliasDeviceIOViewModel>
        {
            /// <summary>
            /// Set while the AllSelected setter changes many rows, so the MapInfoData change of
            /// each row does not raise AllSelected; one notification follows at the end.
            /// </summary>
            private bool mSuspended = false;

            /// <summary>
            /// Include io in selection, only if it has a datatype, ie. will appear in the table view if collection is displayed.
            /// </summary>
            /// <value>true, if all io containing data are selected.
            /// false, if no io containing data is selected.
            /// null, if only some of the io containing data are selected.
            /// </value>
            public bool? AllSelected
            {   
                get 
                { 
                    // Rows without a data type are not counted, so they neither stop the state
                    // from being "all" nor turn it into "some". Example: three typed rows, two of
                    // them with MapInfoData set, give counts 3 and 2 and so null; no typed rows at
                    // all give 0 selected and so false.
                    var pListedDataIoFilter = Enumerable.Where(this, (io) => io != null && !String.IsNullOrWhiteSpace(io.DataType));
                    int aSelectableAndSelectedCount = Enumerable.Count(pListedDataIoFilter);
                    int aSelectedCount = Enumerable.Count(pListedDataIoFilter, (io) => io.MapInfoData);

                    if (aSelectedCount == 0)
                    {
                        return false;
                    }
                    else if (aSelectableAndSelectedCount == aSelectedCount)
                    {
                        return true;
                    }
                    else
                    {
                        return null;
                    }
                }
                set
                {
                    try
                    {
                        mSuspended = true;

                        // null counts as false, so setting the indeterminate state clears every
                        // typed row.
                        bool aSelectAll = value.GetValueOrDefault();
                        var pIOs = Enumerable.Where(this, (io) => io != null && !String.IsNullOrWhiteSpace(io.DataType));
                        foreach (AliasDeviceIOViewModel pIO in pIOs)
                        {
                            pIO.MapInfoData = aSelectAll;
                        }
                    }
                    finally
                    {
                        // Reset in finally so that a row setter that throws does not leave the
                        // per-row notifications switched off.
                        mSuspended = false;
                    }
                    // Raised once, even if no row changed, so the handler in the owning tab
                    // refreshes the header checkbox.
                    OnPropertyChanged(new PropertyChangedEventArgs("AllSelected"));
                }
            }

            /// <summary>
            /// Include io in selection, only if it has a datatype, ie. will appear in the table view if collection is displayed.
            /// </summary>
            /// <value>true, if there are any io containing data.
            /// false, otherwise.</value>
            public bool AnySelectable
            {
                get
                {
                    // Uses the same filter as AllSelected, so AnySelectable is true exactly when
                    // AllSelected has at least one row to count.
                    var pListedDataIos = Enumerable.Where(this, (io) => io != null && !String.IsNullOrWhiteSpace(io.DataType));
                    return Enumerable.Any(pListedDataIos);
                }
            }

            public AliasDeviceIOViewModelCollection()
            { }

            public AliasDeviceIOViewModelCollection(IEnumerable<AliasDeviceIOViewModel> collection)
                : base(collection)
            { }

            public AliasDeviceIOViewModelCollection(List<AliasDeviceIOViewModel> list)
                : base(list)
            { }

            /// <summary>
            /// Handles a property change of a contained row; only MapInfoData can alter
            /// AllSelected, so other property names get only the base handling.
            /// </summary>
            protected override void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                base.Item_PropertyChanged(sender, e);

                if (!mSuspended)
                {
                    AliasDeviceIOViewModel pIO = sender as AliasDeviceIOViewModel;
                    if ((pIO != null) && (e.PropertyName == "MapInfoData"))
                    {
                        OnPropertyChanged(new PropertyChangedEventArgs("AllSelected"));
                    }
                }
            }

            protected override void ClearItems()
            {
                base.ClearItems();

                // Adding, removing, replacing or clearing rows changes the set of typed rows, so
                // each of these overrides announces both combined properties again.
                OnPropertyChanged(new PropertyChangedEventArgs("AllSelected"));
                OnPropertyChanged(new PropertyChangedEventArgs("AnySelectable"));
            }

            protected override void InsertItem(int index, AliasDeviceIOViewModel item)
            {
                base.InsertItem(index, item);

                OnPropertyChanged(new PropertyChangedEventArgs("AllSelected"));
                OnPropertyChanged(new PropertyChangedEventArgs("AnySelectable"));
            }

            protected override void RemoveItem(int index)
            {
                base.RemoveItem(index);

                OnPropertyChanged(new PropertyChangedEventArgs("AllSelected"));
                OnPropertyChanged(new PropertyChangedEventArgs("AnySelectable"));
            }

            protected override void SetItem(int index, AliasDeviceIOViewModel item)
            {
                base.SetItem(index, item);

                OnPropertyChanged(new PropertyChangedEventArgs("AllSelected"));
                OnPropertyChanged(new PropertyChangedEventArgs("AnySelectable"));
            }
        }

        /// <summary>
        /// One entry of a message size choice list: the numeric Size is fixed at construction, and
        /// derived classes decide how it is shown through DisplaySize.
        /// </summary>
        public abstract class MessageSizeViewModel
        {
            public int Size { get; private set; }
            public abstract String DisplaySize { get; }

            public MessageSizeViewModel(int size)
            {
                Size = size;
            }
        }
        #endregion

        #region Constructors
        public AliasDeviceProcessImageTabViewModel(AliasDeviceViewModel parentViewModel, AliasDevice aliasDevice)
            : base(parentViewModel)
        {
            TabName = Resources.AliasDeviceEditor_ProcessImageTabName;
            TabType = AliasDeviceViewModelTabType.ProcessImageTab;

            mAliasDevice = aliasDevice;

            // The edit commands fix the IO direction in their lambdas; the map, unmap and tree
            // item commands take only the selection parameter.
            mEditInputCmd = new DelegateCommand(
                /*exec*/param => Edit(param, IoDirection.In),
                /*canExec*/param => CanEdit(param, IoDirection.In));

            mEditOutputCmd = new DelegateCommand(
                /*exec*/param => Edit(param, IoDirection.Out),
                /*canExec*/param => CanEdit(param, IoDirection.Out));

            mMapCmd = new DelegateCommand(
                /*exec*/param => Map(param),
                /*canExec*/param => CanMap(param));

            mUnmapCmd = new DelegateCommand(
                /*exec*/param => Unmap(param),
                /*canExec*/param => CanUnmap(param));

            mGetProcessImageFromTreeItemCmd = new DelegateCommand(
                /*exec*/param => GetProcessImageFromTreeItem(param),
                /*canExec*/param => CanGetProcessImageFromTreeItem(param));
        }
        #endregion

        #region Properties

        #region Resource properties
        public virtual String InputsHeader { get { return Resources.AliasDeviceEditor_InputsHeader; } }
        public virtual String OutputsHeader { get { return Resources.AliasDeviceEditor_OutputsHeader; } }
        public virtual String MessageSizeLabel { get { return Resources.AliasDeviceEditor_MessageSizeLabel; } }
        public virtual String NameHeader { get { return Resources.GeneralStrings_Name; } }
        public virtual String PositionHeader { get { return Resources.AliasDeviceEditor_ColumnHeader_Position; } }
        public virtual String DataTypeHeader { get { return Resources.GeneralStrings_Type; } }
        public virtual String SizeHeader { get { return Resources.AliasDeviceEditor_ColumnHeader_Size; } }
        public virtual String MapInfoDataHeader { get { return Resources.AliasDeviceEditor_ColumnHeader_MapInfoData; } }
        public virtual String EditButtonText { get { return Resources.GeneralStrings_Edit; } }
        public virtual String GettingProcessImageFromTreeItemText { get { return Resources.AliasDeviceEditor_GetProcessImageFromIOTreeItemLabel; } }
        #endregion

        #region Message size
        /// <summary>
        /// Supplied by derived tabs; the lists give the choices and the int properties hold the
        /// current size.
        /// </summary>
        public abstract List<MessageSizeViewModel> PossibleInputMessageSizes { get; }
        public abstract int InputMessageSize { get; set; }
        public abstract List<MessageSizeViewModel> PossibleOutputMessageSizes { get; }
        public abstract int OutputMessageSize { get; set; }
        #endregion

        #region IO collections
        /// <summary>
        /// Every read calls RefreshInputViewModels, not only the first read, so a binding that
        /// reads Inputs again also makes the derived class update the rows.
        /// </summary>
        public ICollectionView Inputs
        {
            get 
            {
                if (mInputs == null)
                {
                    // GetDefaultView returns the view WPF keeps for this collection instance; once
                    // OnAliasChanged has replaced the collection, a new view is fetched here.
                    mInputs = CollectionViewSource.GetDefaultView(InputViewModels);
                }
                RefreshInputViewModels();

                return mInputs;
            }
        }

        protected AliasDeviceIOViewModelCollection InputViewModels
        {
            get
            {
                if (mInputViewModels == null)
                {
                    // The handler is attached only once, when the collection is created;
                    // OnAliasChanged detaches it before dropping the collection.
                    mInputViewModels = new AliasDeviceIOViewModelCollection();
                    ((INotifyPropertyChanged)mInputViewModels).PropertyChanged += this.InputViewModels_PropertyChanged;
                }
                return mInputViewModels;
            }
        }

        private void InputViewModels_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Ignores events from a collection that has already been replaced.
            if (sender == mInputViewModels)
            {
                // Passes the collection's combined values on to the header checkbox bindings. An
                // AllSelected change makes them read IsMapInputInfoDataSelected again, and an
                // AnySelectable change makes them read IsMapInputInfoDataEnabled again, whose
                // value still comes from IsMapInputOutputInfoDataEnabled.
                switch (e.PropertyName)
                {
                    case "AllSelected":
                        OnPropertyChanged("IsMapInputInfoDataSelected");
                        break;

                    case "AnySelectable":
                        OnPropertyChanged("IsMapInputInfoDataEnabled");
                        break;
                }
            }
        }

        protected abstract void RefreshInputViewModels();
        #endregion

        #region DecisionsMappable
        /// <summary>
        /// Gets a value indicating whether [is input info data mappable].
        /// </summary>
        /// <value><c>true</c> if [is input info data mappable]; otherwise, <c>false</c>.</value>
        public virtual bool IsInputInfoDataMappable
        {
            get
            {
                return IsInputOutputInfoDataMappable;
            }
        }
        /// <summary>
        /// Gets a value indicating whether IO input info data mapping to variables is enabled globally.
        /// </summary>
        /// <value><c>true</c> if IOs' DecisionInputs are Mappable; otherwise, <c>false</c>.</value>
        public virtual bool IsMapInputInfoDataEnabled
        {
            get
            {
                return IsMapInputOutputInfoDataEnabled;
            }
        }

        public virtual Boolean IsMapInputInfoDataThreeState
        {
            get { return false; }
        }

        /// <summary>
        /// The checkbox shows the device flag, not the combined state of the rows; it is false for
        /// any device that is not a SafetyAliasDevice.
        /// </summary>
        public virtual Boolean? IsMapInputInfoDataSelected
        {
            get
            {
                SafetyAliasDevice pSafetyAliasDevice = mAliasDevice as SafetyAliasDevice;
                return (pSafetyAliasDevice != null) && pSafetyAliasDevice.MapInputs;
            }

            set
            {
                SafetyAliasDevice pSafetyAliasDevice = mAliasDevice as SafetyAliasDevice;
                // null is treated as false.
                bool newValue = value.GetValueOrDefault();

                // Nothing is stored when the value is unchanged or when CanChange refuses, for
                // example because the parent view model is missing.
                if ((pSafetyAliasDevice != null) && (newValue != pSafetyAliasDevice.MapInputs) && CanChange())
                {
                    pSafetyAliasDevice.MapInputs = newValue;

                    // The io collection raises PropertyChanged for AllSelected only on changes of single ios,
                    // so its AllSelected must be set directly here.
                    InputViewModels.AllSelected = newValue;
                    OnChanged();
                }
                // Raised in every case, so after a refused change the bound checkbox reads the
                // value back and shows the stored flag again.
                OnPropertyChanged("IsMapInputInfoDataSelected");
            }
        }

        /// <summary>
        /// Output version of Inputs: every read refreshes the output rows.
        /// </summary>
        public ICollectionView Outputs
        {
            get 
            {
                if (mOutputs == null)
                {
                    mOutputs = CollectionViewSource.GetDefaultView(OutputViewModels);
                }
                RefreshOutputViewModels();
                
                return mOutputs; 
            }
        }

        protected AliasDeviceIOViewModelCollection OutputViewModels
        {
            get
            {
                if (mOutputViewModels == null)
                {
                    // Created and subscribed the same way as the input collection.
                    mOutputViewModels = new AliasDeviceIOViewModelCollection();
                    ((INotifyPropertyChanged)mOutputViewModels).PropertyChanged += this.OutputViewModels_PropertyChanged;
                }
                return mOutputViewModels;
            }
        }

        /// <summary>
        /// Does the same as the input handler, but for the output properties.
        /// </summary>
        private void OutputViewModels_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == mOutputViewModels)
            {
                switch (e.PropertyName)
                {
                    case "AllSelected":
                        OnPropertyChanged("IsMapOutputInfoDataSelected");
                        break;

                    case "AnySelectable":
                        OnPropertyChanged("IsMapOutputInfoDataEnabled");
                        break;
                }
            }
        }

        protected abstract void RefreshOutputViewModels();

        /// <summary>
        /// Gets a value indicating whether [is output info data mappable].
        /// </summary>
        /// <value><c>true</c> if [is output info data mappable]; otherwise, <c>false</c>.</value>
        public virtual bool IsOutputInfoDataMappable
        {
            get
            {
                return IsInputOutputInfoDataMappable;
            }
        }
        /// <summary>
        /// Gets a value indicating whether IO output info data mapping to variables is enabled globally.
        /// </summary>
        /// <value>
        /// <c>true</c> if IO's DecisionOutputs are Mappable; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsMapOutputInfoDataEnabled
        {
            get
            {
                return IsMapInputOutputInfoDataEnabled;
            }
        }

        public virtual Boolean IsMapOutputInfoDataThreeState
        {
            get { return false; }
        }

        public virtual Boolean? IsMapOutputInfoDataSelected
        {
            get
            {
                SafetyAliasDevice pSafetyAliasDevice = mAliasDevice as SafetyAliasDevice;
                return (pSafetyAliasDevice != null) && pSafetyAliasDevice.MapOutputs;
            }

            set
            {
                SafetyAliasDevice pSafetyAliasDevice = mAliasDevice as SafetyAliasDevice;
                bool newValue = value.GetValueOrDefault();

                // Same rules as the input setter: null means false, and the output rows follow the
                // device flag only when the change is accepted.
                if ((pSafetyAliasDevice != null) && (newValue != pSafetyAliasDevice.MapOutputs) && CanChange())
                {
                    pSafetyAliasDevice.MapOutputs = newValue;

                    // The io collection raises PropertyChanged for AllSelected only on changes of single ios,
                    // so its AllSelected must be set directly here.
                    OutputViewModels.AllSelected = newValue;
                    OnChanged();
                }
                OnPropertyChanged("IsMapOutputInfoDataSelected");
            }
        }

        /// <summary>
        /// Info data can be mapped only for a SafetyAliasDevice whose directory's target system
        /// configuration reports ConnectionInfoDataSupported; each link of that chain is checked
        /// for null, so a missing directory or configuration gives false.
        /// </summary>
        private bool IsInputOutputInfoDataMappable
        {
            get
            {
                SafetyAliasDevice pSafetyAliasDevice = mAliasDevice as SafetyAliasDevice;
                return (pSafetyAliasDevice != null)
                    && (pSafetyAliasDevice.AliasDeviceDirectory != null)
                    && (pSafetyAliasDevice.AliasDeviceDirectory.TargetSystemConfig != null)
                    && pSafetyAliasDevice.AliasDeviceDirectory.TargetSystemConfig.ConnectionInfoDataSupported;
            }
        }

        /// <summary>
        /// Mapping is enabled only when the device is not linked locally, the parent exists and has
        /// its tabs enabled, and the target supports info data.
        /// </summary>
        private bool IsMapInputOutputInfoDataEnabled
        {
            get
            {
                return (LinkingModeEnum.Local != mAliasDevice.LinkingMode) 
                    && (AliasDeviceViewModel != null) 
                    && (AliasDeviceViewModel.AreTabsEnabled) 
                    && IsInputOutputInfoDataMappable;
            }
        }
        #endregion

        #region GetProcessImageFromTreeItem
        /// <summary>
        /// Gets a value indicating whether the process image can be taken from a tree item.
        /// </summary>
        /// <value><c>true</c> if getting the process image from a tree item is supported; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsGettingProcessImageFromTreeItemSupported
        {
            get
            {
                return false;
            }
        }
        #endregion

        #endregion

        #region Commands
        public ICommand EditInputCmd
        {
            get { return mEditInputCmd; }
        }

        public ICommand EditOutputCmd
        {
            get { return mEditOutputCmd; }
        }

        public ICommand MapCmd
        {
            get { return mMapCmd; }
        }

        public ICommand UnmapCmd
        {
            get { return mUnmapCmd; }
        }

        public ICommand GetProcessImageFromTreeItemCmd
        {
            get { return mGetProcessImageFromTreeItemCmd; }
        }

        #region EditInputImpl
        /// <summary>
        /// direction is not used here but is passed on so derived tabs can decide per direction; a
        /// null row gives false.
        /// </summary>
        protected virtual bool CanEditImpl(AliasDeviceIOViewModel item, IoDirection direction)
        {
            return (item != null) && item.CanEdit();
        }

        internal bool CanEdit(AliasDeviceIOViewModel item, IoDirection direction)
        {
            // If the parent has its tabs disabled, editing is blocked before the row is asked.
            if (!this.AliasDeviceViewModel.AreTabsEnabled)
            {
                return false;
            }
            return CanEditImpl(item, direction);
        }

        /// <summary>
        /// The command parameter is expected to be the list of selected rows; anything other than
        /// exactly one row leaves io null, so the result is false. Example: two selected rows give
        /// Count 2 and no edit.
        /// </summary>
        protected bool CanEdit(object param, IoDirection direction)
        {
            IList list = param as IList;
            AliasDeviceIOViewModel io = null;
            if ((list != null) && (list.Count == 1))
            {
                io = list[0] as AliasDeviceIOViewModel;
            }
            return CanEdit(io, direction);
        }

        protected virtual void EditImpl(AliasDeviceIOViewModel item, IoDirection direction)
        {
            if (item != null)
            {
                item.Edit();
            }
        }

        internal void Edit(AliasDeviceIOViewModel item, IoDirection direction)
        {
            if (CanEdit(item, direction))
            {
                EditImpl(item, direction);
            }
        }

        /// <summary>
        /// The selection is checked here and again in Edit(item, direction), so either entry point,
        /// called directly, keeps the same check.
        /// </summary>
        protected void Edit(object param, IoDirection direction)
        {
            if (CanEdit(param, direction))
            {
                IList list = param as IList;
                AliasDeviceIOViewModel io = null;
                if ((list != null) && (list.Count == 1))
                {
                    io = list[0] as AliasDeviceIOViewModel;
                }
                Edit(io, direction);
            }
        }
        #endregion

        #region MapUnmapImpl
        /// <summary>
        /// Uses the same single-row and tabs-enabled rule as editing; the row then decides through
        /// its own CanMap.
        /// </summary>
        protected virtual bool CanMap(object param)
        {
            IList list = param as IList;
            if ((list != null) && (list.Count == 1) && this.AliasDeviceViewModel.AreTabsEnabled)
            {
                AliasDeviceIOViewModel io = list[0] as AliasDeviceIOViewModel;
                if (io != null)
                {
                    return io.CanMap();
                }
            }
            return false;
        }

        protected virtual void Map(object param)
        {
            // Checked again because Execute can be called without CanExecute being called first.
            if (CanMap(param))
            {
                IList list = param as IList;
                if (list != null)
                {
                    if (list.Count == 1)
                    {
                        AliasDeviceIOViewModel io = list[0] as AliasDeviceIOViewModel;
                        if (io != null)
                        {
                            io.Map();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like CanMap, but for unmapping, and asks the row's CanUnmap.
        /// </summary>
        protected virtual bool CanUnmap(object param)
        {
            IList list = param as IList;
            if ((list != null) && (list.Count == 1) && this.AliasDeviceViewModel.AreTabsEnabled)
            {
                AliasDeviceIOViewModel io = list[0] as AliasDeviceIOViewModel;
                if (io != null)
                {
                    return io.CanUnmap();
                }
            }
            return false;
        }

        protected virtual void Unmap(object param)
        {
            if (CanUnmap(param))
            {
                IList list = param as IList;
                if (list != null)
                {
                    if (list.Count == 1)
                    {
                        AliasDeviceIOViewModel io = list[0] as AliasDeviceIOViewModel;
                        if (io != null)
                        {
                            io.Unmap();
                        }
                    }
                }
            }
        }
        #endregion

        #region GetProcessImageFromTreeItem
        /// <summary>
        /// Disabled by default, so the command never reaches GetProcessImageFromTreeItem; a derived
        /// tab that returns true here must also override that method, which otherwise throws
        /// NotSupportedException.
        /// </summary>
        protected virtual bool CanGetProcessImageFromTreeItem(object param)
        {
            return false;
        }

        protected virtual void GetProcessImageFromTreeItem(object param)
        {
            throw(new NotSupportedException());
        }
        #endregion
        #endregion

        #region Methods
        /// <summary>
        /// Only the type of the new device is checked. It must match the runtime type of the
        /// current device exactly, so a derived or base type throws ArgumentException, and null
        /// throws NullReferenceException from GetType.
        /// </summary>
        public override void OnAliasChanged(AliasDevice aliasDevice)
        {
            if (aliasDevice.GetType() != mAliasDevice.GetType())
            {
                throw(new ArgumentException(String.Format("'aliasDevice' is not of type '{0}'.", mAliasDevice.GetType().Name)));
            }

            // Views and collections are dropped, with their handlers detached first, so the next
            // read of Inputs or Outputs builds new ones and the old collections no longer raise
            // events on this tab.
            mInputs = null;
            mOutputs = null;
            if (mInputViewModels != null)
            {
                ((INotifyPropertyChanged)mInputViewModels).PropertyChanged -= InputViewModels_PropertyChanged;
                mInputViewModels = null;
            }
            if (mOutputViewModels != null)
            {
                ((INotifyPropertyChanged)mOutputViewModels).PropertyChanged -= OutputViewModels_PropertyChanged;
                mOutputViewModels = null;
            }

            // The derived tab then rebuilds both sets of rows.
            RefreshInputViewModels();
            RefreshOutputViewModels();
        }

        /// <summary>
        /// Disposes each command once and drops the device reference; the event handlers on the row
        /// collections stay attached.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (!mIsDisposed)
                {
                    if (disposing)
                    {
                        if (mEditInputCmd != null)
                        {
                            mEditInputCmd.Dispose();
                            mEditInputCmd = null;
                        }

                        if (mEditOutputCmd != null)
                        {
                            mEditOutputCmd.Dispose();
                            mEditOutputCmd = null;
                        }

                        if (mMapCmd != null)
                        {
                            mMapCmd.Dispose();
                            mMapCmd = null;
                        }

                        if (mUnmapCmd != null)
                        {
                            mUnmapCmd.Dispose();
                            mUnmapCmd = null;
                        }

                        if (mGetProcessImageFromTreeItemCmd != null)
                        {
                            mGetProcessImageFromTreeItemCmd.Dispose();
                            mGetProcessImageFromTreeItemCmd = null;
                        }

                        mAliasDevice = null;
                    }
                    mIsDisposed = true;
                }
            }
            finally
            {
                // Runs in finally so the base class cleans up even if the Dispose of a command
                // throws.
                base.Dispose(disposing);
            }
        }
        #endregion
    }
}
