/*
 * Backs the safety-parameters tab of a LegacyKlFsoe alias device. The tab shows one row view model
 * per entry in the device's SafeParameters and edits a single selected row through EditCmd. The
 * row list and the collection view wrapping it are built lazily on first access. OnAliasChanged
 * clears both so that they are rebuilt from the new device. Dispose releases the command and drops
 * the device reference.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Collections;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel
{
    public class LegacyKlFsoeSafetyParametersTabViewModel : AliasDeviceTabViewModel
    {
        #region Constructor

        public LegacyKlFsoeSafetyParametersTabViewModel(AliasDeviceViewModel parentViewModel, LegacyKlFsoeAliasDevice aliasDevice)
            : base(parentViewModel)
        {
            TabName = Resources.AliasDeviceEditor_SafetyParameterTabName;
            TabType = AliasDeviceViewModelTabType.SafetyParametersTab;

            this.mAliasDevice = aliasDevice;

            // The command forwards its parameter, the grid's selected items, to Edit and CanEdit.
            mEditCmd = new DelegateCommand((param) => Edit(param), (param) => CanEdit(param));
        }

        #endregion Constructor

        #region Properties

        public string NameHeader
        {
            get
            {
                return Resources.GeneralStrings_Name;
            }
        }

        public string IndexHeader
        {
            get
            {
                return Resources.AliasDeviceEditor_ColumnHeader_Index;
            }
        }

        public string ValueHeader
        {
            get
            {
                return Resources.GeneralStrings_Value;
            }
        }

        public string EditText
        {
            get { return Resources.GeneralStrings_Edit; }
        }

        public ICommand EditCmd
        {
            get { return mEditCmd; }
        }

        public List<LegacyKlFsoeParameterViewModel> ViewModels
        {
            get
            {
                // Built on first access and kept until OnAliasChanged clears it; the rows follow
                // the order of SafeParameters.
                if (mViewModels == null)
                {
                    mViewModels = GetViewModels();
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
                    // The default view is created over an observable collection built from
                    // ViewModels, so that changes to item properties can reach the view.
                    ICollectionView view = CollectionViewSource.GetDefaultView(new OnItemsPropertyChangedReactingObservableCollection<LegacyKlFsoeParameterViewModel>(ViewModels));
                    mSafetyUserParameters = view;
                }

                return mSafetyUserParameters;
            }
        }
        #endregion Properties

        #region Methods

        private List<LegacyKlFsoeParameterViewModel> GetViewModels()
        {
            var viewModels = new List<LegacyKlFsoeParameterViewModel>();

            foreach (var parameter in mAliasDevice.SafeParameters)
            {
                var viewModel = new LegacyKlFsoeParameterViewModel(this, parameter);

                viewModels.Add(viewModel);
            }

            return viewModels;
        }

        protected bool CanEdit(object param)
        {
            var SelectedItems = param as IList;
            // Editing needs exactly one selected item, enabled tabs and a row of the expected
            // type. Example: two selected rows, a null parameter or a non-list parameter all give
            // false. Otherwise the row's own CanEdit decides.
            if (SelectedItems != null && SelectedItems.Count == 1 && AliasDeviceViewModel.AreTabsEnabled)
            {
                var item = SelectedItems[0] as LegacyKlFsoeParameterViewModel;
                if (item != null)
                {
                    return item.CanEdit();
                }
            }
            return false;
        }

        protected void Edit(object param)
        {
            // The check is repeated because Execute can be called without a preceding CanExecute.
            if (CanEdit(param))
            {
                var SelectedItems = param as IList;
                if (SelectedItems != null && SelectedItems.Count == 1)
                {
                    var item = SelectedItems[0] as LegacyKlFsoeParameterViewModel;
                    if (item != null)
                    {
                        item.Edit();
                    }
                }
            }
        }

        public override void OnAliasChanged(AliasDevice aliasDevice)
        {
            if (aliasDevice.GetType() != mAliasDevice.GetType())
            {
                throw new ArgumentException(String.Format("'aliasDevice' is not of type '{0}'.", mAliasDevice.GetType().Name));
            }
            // An exact type match is required; a subclass instance throws instead of replacing the
            // device.
            mAliasDevice = (LegacyKlFsoeAliasDevice)aliasDevice;
            
            //Re-trigger the view recreation.(mSafetyUserParameters is being created on demand)
            mSafetyUserParameters = null;
            mViewModels = null;
        }

        #endregion Methods

        #region Attributes

        private LegacyKlFsoeAliasDevice mAliasDevice;
        private List<LegacyKlFsoeParameterViewModel> mViewModels;
        private ICollectionView mSafetyUserParameters;
        private DelegateCommand mEditCmd;

        #endregion Attributes

        #region IDisposable Members

        private bool mIsDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (!mIsDisposed)
                {
                    // Managed members are released only on an explicit Dispose. The flag makes any
                    // later call skip straight to the base Dispose.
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

        #endregion IDisposable Members
    }
}
