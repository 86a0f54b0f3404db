using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using TCatSysManagerLib;
using TwinSafeResources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportAliasFromIoTree
{
    /// <summary>
    /// for a given collection of ITcSmTreeItems the user can choose some item and return the result collection
    /// using a 'treeview' representation the given  collection is filtered e.g. only terminals providing the given FSOEAddress
    /// </summary>
    public partial class SelectFromIOTreeDialog : Window
    {
        private SelectFromIOTreeViewModel _viewModel;
        private List<ITcSmTreeItem> _resultCollection;
        
        #region MainWindow Initialisation
        /// <summary>
        /// The view model reads the I/O tree through sysManHierarchy and applies the filter when it
        /// builds the items.
        /// </summary>
        public SelectFromIOTreeDialog(ITcSysManager4 sysManHierarchy, SelectFromlOTreeFilter filter)
        {
            this.InitializeComponent();

            this._viewModel = new SelectFromIOTreeViewModel(sysManHierarchy, filter);
            this.DataContext = this._viewModel;
        }

        #endregion MainWindow Initialisation

        #region Labels
        public string WindowTitle
        {
            get
            {
                return TwinSafeResources.AliasDeviceImportDialog_WindowTitle;
            }
        }
        public string SelectAllButtonLabel
        {
            get
            {
                return TwinSafeResources.AliasDeviceImportDialog_SelectAllLabel;
            }
        }
        public string SelectNoneButtonLabel
        {
            get
            {
                return TwinSafeResources.AliasDeviceImportDialog_SelectNoneLabel;
            }
        }
        public string OkButtonLabel
        {
            get
            {
                return TwinSafeResources.GeneralStrings_OK;
            }
        }
        public string CancelButtonLabel
        {
            get
            {
                return TwinSafeResources.GeneralStrings_Cancel;
            }
        }
        #endregion Labels

        #region Results

        /// <summary>
        /// Null unless OK was clicked, so Cancel or closing the window leaves it null.
        /// </summary>
        public List<ITcSmTreeItem> ResultCollection
        {
            get
            {
                return this._resultCollection;
            }
        }

        #endregion Results

        #region Button Events
        /// <summary>
        /// select all items with given Filter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectAll_Clicked(object sender, RoutedEventArgs e)
        {
            this._viewModel.MarkAll();
        }

        /// <summary>
        /// de-select all items
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectNone_Clicked(object sender, RoutedEventArgs e)
        {
            this._viewModel.UnMarkAll();
        }

        /// <summary>
        /// ok clicked: store result collection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Ok_Clicked(object sender, RoutedEventArgs e)
        {
            // The selection is captured before DialogResult is set, because setting DialogResult
            // closes the dialog.
            this._resultCollection = this._viewModel.GetResultCollection();
            this.DialogResult = true;
        }

        #endregion Button Events

        #region CheckBox Events

        /// <summary>
        /// allow selection of items by Space key
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_KeyUp(object sender, KeyEventArgs e)
        {
            // The checkbox is not focusable in the XAML, so Space on the selected tree item
            // toggles it instead.
            if (e.Key == Key.Space)
            {
                ItemViewModel selectedItem = (sender as TreeView).SelectedItem as ItemViewModel;
                // Items that are disabled, locked or hidden are never toggled, which keeps
                // already-imported entries ticked.
                if (selectedItem != null && selectedItem.IsEnabled && selectedItem.IsCheckBoxMarkable && selectedItem.IsCheckBoxVisible)
                {
                    selectedItem.IsCheckBoxMarked = !selectedItem.IsCheckBoxMarked;
                }
            }
        }
        #endregion CheckBox Events

    }
}
