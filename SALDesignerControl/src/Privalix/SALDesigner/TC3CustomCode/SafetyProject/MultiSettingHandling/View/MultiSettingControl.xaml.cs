using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;

using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;


using TwinSafeResources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.View
{
    /// <summary>
    /// Interaktionslogik für MultiSettingControl.xaml
    /// </summary>
    public partial class MultiSettingControl : UserControl
    {
        #region attributes
        private Dictionary<string, string> mColumnFilters;

        private DataTemplate mDataTemplate_DataGridColumnHeaderWithTextFilter;

        /// <summary>
        /// Cell template for link-style item columns: TargetSystemItem, AliasDeviceAutomaticItem
        /// and AliasDeviceManualItem.
        /// </summary>
        private DataTemplate mDataTemplate_CustomCellLinkDataTemplate;

        /// <summary>
        /// Cell template used only for SafeParameterMultiSetting columns.
        /// </summary>
        private DataTemplate mDataTemplate_CustomCellSafeParameterDataTemplate;

        /// <summary>
        /// Display and editing styles given to plain string columns.
        /// </summary>
        private Style mStyle_DataGridTextBlock;

        private Style mStyle_DataGridTextBoxNotesEditing;
        #endregion

        #region constructors
        /// <summary>
        /// Builds the control and caches the XAML resources used later when the grid generates its
        /// columns.
        /// </summary>
        public MultiSettingControl(MultiSettingDocData docData)
        {
            // Must run first: the grid and the resource dictionary only exist after the XAML has
            // loaded, and the lines below use both.
            InitializeComponent();

            this.mColumnFilters = new Dictionary<string, string>();

            // Hooked here so that every cell edit is checked by vm.CanChange() before it starts.
            this.MultiSettingDataGrid.BeginningEdit += this.MultiSettingDataGrid_BeginningEdit;

            // FindResource throws when a key is missing, so a renamed resource key in the XAML
            // makes construction fail instead of leaving a null template.
            this.mDataTemplate_DataGridColumnHeaderWithTextFilter = (DataTemplate)this.FindResource("DataGridColumnHeaderWithTextFilter");
            this.mDataTemplate_CustomCellLinkDataTemplate = (DataTemplate)this.FindResource("CustomCellLinkDataTemplate");
            this.mDataTemplate_CustomCellSafeParameterDataTemplate = (DataTemplate)this.FindResource("CustomCellSafeParameterDataTemplate");

            this.mStyle_DataGridTextBlock = (Style)this.FindResource("DataGridTextBlock");
            this.mStyle_DataGridTextBoxNotesEditing = (Style)this.FindResource("DataGridTextBoxNotesEditing");
        }
        #endregion

        #region commands
        /// <summary>
        /// Enables adding a row only when the view model and its table exist, no row has errors and
        /// the online view is off.
        /// </summary>
        private void AddRow_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Starts as false so that each early return below leaves the command disabled.
            e.CanExecute = false;

            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if(vm == null)
            {
                //should never done
                return;
            }

            if(vm.DataTable == null)
            {
                //should never done
                return;
            }

            // DataTable.HasErrors is true as soon as any row carries an error, so one invalid row
            // blocks adding further rows.
            e.CanExecute = (!vm.DataTable.HasErrors && !vm.IsOnlineViewActivated);
        }

        /// <summary>
        /// Creates a row whose column-0 id comes from MultiSetting, clones every item object into
        /// the row so it owns its own copies, then adds the row and reports the change.
        /// </summary>
        private void AddRow_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null)
            {
                //should never done
                return;
            }

            if (!vm.CanChange())
            {
                return;
            }

            // NewRow returns a detached row that already holds the columns' default values; it is
            // not part of Rows until the Add below.
            DataRow newRow = vm.DataTable.NewRow();

            //Items
            //copy content from first line without reference
            object[] items = newRow.ItemArray;
            // Column 0 is visited first, so newId already holds the generated id when later item
            // columns are cloned and stamped with it. Reference-type default values would
            // otherwise be the same instance in every new row, hence the clones.
            int newId = -1;
            for (int i = 0; i < items.Length; i++)
            {
                if (i == 0)
                {
                    //id only for first "columns"
                    newId = vm.MultiSetting.GenerateUniqueId();
                    // The numeric id is stored as its string form; SelectRow and
                    // MultiSettingDataGrid_LoadingRow later match rows against this column-0
                    // string.
                    items[0] = MultiSetting.GenerateStringId(newId);
                }
                else if (items[i] is TargetSystemItem)
                {
                    TargetSystemItem item = (items[i] as TargetSystemItem).Clone() as TargetSystemItem;
                    // MsId links the cloned item to the new row's numeric id; the two alias item
                    // branches below do the same.
                    item.MsId = newId;
                    items[i] = item;
                }
                else if (items[i] is AliasDeviceAutomaticItem)
                {
                    AliasDeviceAutomaticItem item = (items[i] as AliasDeviceAutomaticItem).Clone() as AliasDeviceAutomaticItem;
                    item.MsId = newId;
                    items[i] = item;
                }
                else if (items[i] is AliasDeviceManualItem)
                {
                    AliasDeviceManualItem item = (items[i] as AliasDeviceManualItem).Clone() as AliasDeviceManualItem;
                    item.MsId = newId;
                    items[i] = item;
                }
                else if (items[i] is SafeParameterMultiSetting)
                {
                    SafeParameterMultiSetting item = items[i] as SafeParameterMultiSetting;
                    // Safe parameter values are cloned but receive no MsId. Values of any other
                    // type keep what NewRow supplied.
                    items[i] = item.Clone();
                }
            }
            // ItemArray returns a copy, so the edited array must be written back before the row
            // holds the new values.
            newRow.ItemArray = items;

            //Add new DataRow into DataTable, so it will be add to ((DataRowView)sender).Row.DataTable.Rows
            vm.DataTable.Rows.Add(newRow);

            // Notifies only after the row is in the table, so listeners see the complete row.
            vm.OnChanged();
        }

        /// <summary>
        /// Enables deletion only when at least one row is selected, the default first row is not
        /// among the selection and the online view is off.
        /// </summary>
        private void DeleteRow_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if(vm == null)
            {
                //should never done
                return;
            }

            if(vm.DataTable == null)
            {
                //should never done
                return;
            }

            // Both counts are checked: the table may hold more rows than the grid shows while a
            // row filter is active, and neither may drop to its last row.
            if(vm.DataTable.Rows.Count <= 1 || this.MultiSettingDataGrid.Items.Count <= 1)
            {
                return;
            }

            // remove default MS if selected
            bool exists = true;

            // With nothing selected there is nothing to delete, so the command stays disabled.
            if(this.MultiSettingDataGrid.SelectedItems.Count == 0)
            {
                exists = false;
            }

            if (exists)
            {
                foreach (object item in this.MultiSettingDataGrid.SelectedItems)
                {
                    DataRowView drv = item as DataRowView;
                    // Rows[0] is the default setting; if it is anywhere in the selection the whole
                    // delete is disabled rather than skipping that row.
                    if (drv != null && drv.Row == vm.DataTable.Rows[0])
                    {
                        exists = false;
                        break;
                    }
                }
            }

            e.CanExecute = this.MultiSettingDataGrid != null && !vm.IsOnlineViewActivated && exists;
        }

        /// <summary>
        /// Removes each selected row together with its process image, then reports one change for
        /// the whole batch.
        /// </summary>
        private void DeleteRow_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null)
            {
                //should never done
                return;
            }

            if (!vm.CanChange())
            {
                return;
            }

            // Shows the shell wait cursor while the work runs; without a shell service the work
            // still runs, just without the cursor.
            if (vm.MultiSetting != null && vm.MultiSetting.SafetyFileNode != null)
            {
                //Display wait cursor while scanning the file - it may take a while
                IVsUIShell uiShell = null;

                uiShell = vm.MultiSetting.SafetyFileNode.GetService(typeof(SVsUIShell)) as IVsUIShell;
                if (uiShell != null)
                {
                    uiShell.SetWaitCursor();
                }
            }

            // The selection is copied first, because removing rows updates the bound view and so
            // also SelectedItems, which must not change while it is being enumerated.
            List<DataRowView> selectedRows = new List<DataRowView>();
            foreach (object item in this.MultiSettingDataGrid.SelectedItems)
            {
                selectedRows.Add((DataRowView)item);
            }

            bool changed = false;
            foreach (DataRowView rowView in selectedRows)
            {
                if (rowView != null)
                {
                    // The id is read and its process image deleted before the row leaves the
                    // table; an empty id skips the process image but the row is still removed.
                    string id = rowView.Row[MultiSetting.XML_ID] as string;
                    if (!string.IsNullOrEmpty(id))
                    {
                        vm.MultiSetting.DeleteProcessImage(id);
                    }
                    vm.DataTable.Rows.Remove(rowView.Row);
                    changed = true;
                }
            }

            // OnChanged is raised only if at least one row was actually removed.
            if (changed)
            {
                vm.OnChanged();
            }
        }

        private void AddColumn_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false; 
            
            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null)
            {
                //should never done
                return;
            }

            if (vm.DataTable == null)
            {
                //should never done
                return;
            }

            // Adding columns depends only on the online view being off, not on row errors or the
            // row count.
            e.CanExecute = !vm.IsOnlineViewActivated;
        }

        private void AddColumn_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null)
            {
                //should never done
                return;
            }

            if (!vm.CanChange())
            {
                return;
            }

            // The view model decides which columns are added.
            vm.AddColumns();
        }

        private void DeleteColumn_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null)
            {
                //should never done
                return;
            }

            if (vm.DataTable == null)
            {
                //should never done
                return;
            }

            // Same gate as adding: only the online view blocks it.
            e.CanExecute = !vm.IsOnlineViewActivated;
        }

        private void DeleteColumn_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null)
            {
                //should never done
                return;
            }

            if (!vm.CanChange())
            {
                return;
            }

            // The view model decides which columns are removed.
            vm.DeleteColumns();
        }

        private void UpdateProcessImages_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null || vm.MultiSetting == null)
            {
                //should never done
                return;
            }

            // Needs at least two rows, that is, more than the default row alone.
            if (vm.DataTable == null || vm.DataTable.Rows.Count < 2)
            {
                return;
            }

            e.CanExecute = !vm.IsOnlineViewActivated;
        }

        /// <summary>
        /// With no selection every process image is updated; otherwise only those of the selected
        /// rows.
        /// </summary>
        private void UpdateProcessImages_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null || vm.MultiSetting == null)
            {
                //should never done
                return;
            }

            if (vm.MultiSetting != null && vm.MultiSetting.SafetyFileNode != null)
            {
                //Display wait cursor while scanning the file - it may take a while
                IVsUIShell uiShell = null;

                uiShell = vm.MultiSetting.SafetyFileNode.GetService(typeof(SVsUIShell)) as IVsUIShell;
                if (uiShell != null)
                {
                    uiShell.SetWaitCursor();
                }
            }

            // An empty selection means the whole table, so the command also works when nothing is
            // selected.
            if (this.MultiSettingDataGrid.SelectedItems == null || this.MultiSettingDataGrid.SelectedItems.Count == 0)
            {
                vm.MultiSetting.UpdateProcessImages();
            }
            else
            {
                // Tracks ids already updated so that an id found in several selected rows is
                // processed once.
                List<string> updated = new List<string>();
                foreach (object item in this.MultiSettingDataGrid.SelectedItems)
                {
                    DataRowView rowView = item as DataRowView;
                    if (rowView != null)
                    {
                        string id = rowView.Row[MultiSetting.XML_ID] as string;
                        if (!string.IsNullOrEmpty(id) && !updated.Contains(id))
                        {
                            vm.MultiSetting.UpdateProcessImage(id);
                            updated.Add(id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same conditions as updating process images: at least two rows and the online view off.
        /// </summary>
        private void DeleteProcessImages_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null || vm.MultiSetting == null)
            {
                //should never done
                return;
            }

            if (vm.DataTable == null || vm.DataTable.Rows.Count < 2)
            {
                return;
            }

            e.CanExecute = !vm.IsOnlineViewActivated;
        }

        /// <summary>
        /// With no selection every process image is deleted; otherwise only those of the selected
        /// rows, each id once. The rows themselves stay in the table.
        /// </summary>
        private void DeleteProcessImages_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null || vm.MultiSetting == null)
            {
                //should never done
                return;
            }

            if (vm.MultiSetting != null && vm.MultiSetting.SafetyFileNode != null)
            {
                //Display wait cursor while scanning the file - it may take a while
                IVsUIShell uiShell = null;

                uiShell = vm.MultiSetting.SafetyFileNode.GetService(typeof(SVsUIShell)) as IVsUIShell;
                if (uiShell != null)
                {
                    uiShell.SetWaitCursor();
                }
            }

            if (this.MultiSettingDataGrid.SelectedItems == null || this.MultiSettingDataGrid.SelectedItems.Count == 0)
            {
                // Empty selection acts on all process images, as in UpdateProcessImages_Execute.
                vm.MultiSetting.DeleteProcessImages();
            }
            else
            {
                // Holds ids already deleted so repeated ids in the selection are deleted only
                // once.
                List<string> deleted = new List<string>();
                foreach (object item in this.MultiSettingDataGrid.SelectedItems)
                {
                    DataRowView rowView = item as DataRowView;
                    if (rowView != null)
                    {
                        string id = rowView.Row[MultiSetting.XML_ID] as string;
                        if (!string.IsNullOrEmpty(id) && !deleted.Contains(id))
                        {
                            vm.MultiSetting.DeleteProcessImage(id);
                            deleted.Add(id);
                        }
                    }
                }
            }
        }

        private void Import_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null || vm.MultiSetting == null)
            {
                //should never done
                return;
            }

            // Whether import is possible is decided by MultiSetting alone; the online view flag is
            // not checked here.
            e.CanExecute = vm.MultiSetting.CanImport();
        }

        private void Import_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null || vm.MultiSetting == null)
            {
                //should never done
                return;
            }

            // Import replaces data, so it is gated by CanChange like the other editing commands.
            if (!vm.CanChange())
            {
                return;
            }

            if (vm.MultiSetting != null && vm.MultiSetting.SafetyFileNode != null)
            {
                //Display wait cursor while scanning the file - it may take a while
                IVsUIShell uiShell = null;

                uiShell = vm.MultiSetting.SafetyFileNode.GetService(typeof(SVsUIShell)) as IVsUIShell;
                if (uiShell != null)
                {
                    uiShell.SetWaitCursor();
                }
            }

            vm.MultiSetting.Import();
        }

        private void Export_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null || vm.MultiSetting == null)
            {
                //should never done
                return;
            }

            // Export availability is likewise decided by MultiSetting alone.
            e.CanExecute = vm.MultiSetting.CanExport();
        }

        private void Export_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null || vm.MultiSetting == null)
            {
                //should never done
                return;
            }

            vm.MultiSetting.Export();
        }

        private void DisplayCrcs_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null || vm.DataTable == null || vm.MultiSetting == null)
            {
                //should never done
                return;
            }

            // Needs at least two project data entries, besides the view model supporting the CRC
            // display.
            if (vm.MultiSetting.ProjectDataList == null || vm.MultiSetting.ProjectDataList.Count < 2)
            {
                return;
            }

            e.CanExecute = !vm.IsOnlineViewActivated && vm.SupportDisplayCrcs;
        }

        private void DisplayCrcs_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null)
            {
                //should never done
                return;
            }

            if (vm.MultiSetting != null && vm.MultiSetting.SafetyFileNode != null)
            {
                //Display wait cursor while scanning the file - it may take a while
                IVsUIShell uiShell = null;

                uiShell = vm.MultiSetting.SafetyFileNode.GetService(typeof(SVsUIShell)) as IVsUIShell;
                if (uiShell != null)
                {
                    uiShell.SetWaitCursor();
                }
            }
            // Opens the CRC dialog modally on the same view model; ShowDialog blocks until the
            // dialog closes.
            MsDataSetCrcDialog dialog = new MsDataSetCrcDialog(vm);
            dialog.ShowDialog();
        }

        private void Refresh_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null)
            {
                //should never done
                return;
            }

            if (vm.DataTable == null)
            {
                //should never done
                return;
            }

            // Refreshing is blocked only by the online view.
            e.CanExecute = !vm.IsOnlineViewActivated;
        }

        private void Refresh_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null)
            {
                //should never done
                return;
            }

            if (vm.MultiSetting != null && vm.MultiSetting.SafetyFileNode != null)
            {
                //Display wait cursor while scanning the file - it may take a while
                IVsUIShell uiShell = null;

                uiShell = vm.MultiSetting.SafetyFileNode.GetService(typeof(SVsUIShell)) as IVsUIShell;
                if (uiShell != null)
                {
                    uiShell.SetWaitCursor();
                }
            }

            // Rebuilds the table data through the view model.
            vm.CompleteDataTableRefresh();
        }

        private void Filter_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null)
            {
                //should never done
                return;
            }

            e.CanExecute = !vm.IsOnlineViewActivated;
        }

        /// <summary>
        /// Applies column visibility first and then the row filter. ApplyColumnFilter runs a full
        /// table refresh, so the row filter must come after it, and ApplyRowFilter reads the column
        /// visibility that was just set.
        /// </summary>
        private void Filter_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null || vm.MultiSetting == null)
            {
                //should never done
                return;
            }

            if (vm.MultiSetting != null && vm.MultiSetting.SafetyFileNode != null)
            {
                //Display wait cursor while scanning the file - it may take a while
                IVsUIShell uiShell = null;

                uiShell = vm.MultiSetting.SafetyFileNode.GetService(typeof(SVsUIShell)) as IVsUIShell;
                if (uiShell != null)
                {
                    uiShell.SetWaitCursor();
                }
            }

            this.ApplyColumnFilter();

            this.ApplyRowFilter();
        }
        #endregion

        #region MultiSettingDataGrid
        /// <summary>
        /// Raised for each row the grid realizes, which may happen again when rows are scrolled
        /// back into view, so the steps below are written to be repeatable.
        /// </summary>
        private void MultiSettingDataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null)
            {
                return;
            }

            if (e.Row != null)
            {
                //disable first row always
                DataRowView rowView = e.Row.DataContext as DataRowView;
                if (rowView != null)
                {
                    string id = rowView.Row[MultiSetting.XML_ID] as string;

                    //MS_1 is the default
                    if(e.Row.IsEnabled && id == "MS_1")
                    {
                        e.Row.IsEnabled = false;
                        e.Row.Background = Brushes.Lavender;    //since .Net there is no DataGridRow class with IsReadonly property and Background could only reference to a static brush
                    }

                    // A pending selection request is honoured when the matching row loads, then
                    // cleared so it happens only once.
                    if (vm.ProjectDataToSelectIfLoading != null)
                    {
                        string idString = vm.ProjectDataToSelectIfLoading.IdString;
                        // Matches on the column-0 id string, the same key that AddRow_Execute
                        // writes.
                        if (rowView.Row[0] is string && (string)rowView.Row[0] == idString)
                        {
                            this.MultiSettingDataGrid.SelectedItem = rowView;
                            vm.ProjectDataToSelectIfLoading = null;

                            this.MultiSettingDataGrid.Focus();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs once for each DataTable column as the grid generates columns, choosing a column
        /// type and templates by the column's data type.
        /// </summary>
        private void MultiSettingDataGrid_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e != null && e.Column != null)
            {
                // The filter header gets the property name and the shared filter dictionary.
                e.Column.HeaderTemplate = this.mDataTemplate_DataGridColumnHeaderWithTextFilter;

                //expecting only string as resulting data type
                CustomTextFilterColumnHeader filterHeader = new CustomTextFilterColumnHeader(e.PropertyName, this.mColumnFilters);
                e.Column.Header = filterHeader;
            }

            //TargetSystemItem - AliasDeviceAutomaticItem - AliasDeviceManualItem
            if (e.PropertyType == typeof(TargetSystemItem)
                || e.PropertyType == typeof(AliasDeviceAutomaticItem)
                || e.PropertyType == typeof(AliasDeviceManualItem)
                || e.PropertyType == typeof(SafeParameterMultiSetting))
            {
                CustomDataGridTemplateColumn templateColumn = new CustomDataGridTemplateColumn();
                templateColumn.ColumnName = e.PropertyName;
                templateColumn.Header = e.Column.Header;
                templateColumn.HeaderTemplate = e.Column.HeaderTemplate;
                // Link items share one cell template; safe parameter values use their own.
                if(e.PropertyType != typeof(SafeParameterMultiSetting))
                {
                    //all columns without SafeParameterMultiSetting
                    templateColumn.CellTemplate = this.mDataTemplate_CustomCellLinkDataTemplate;
                }
                else
                {
                    //ATI 19 safe parameter index columns
                    templateColumn.CellTemplate = this.mDataTemplate_CustomCellSafeParameterDataTemplate;
                }
                e.Column = templateColumn;
            }
            else if(e.PropertyType == typeof(string))
            {
                //use textbox for better animation
                DataGridTextColumn TextColumn = e.Column as DataGridTextColumn;
                if(TextColumn != null)
                {
                    TextColumn.ElementStyle = this.mStyle_DataGridTextBlock;
                    TextColumn.EditingElementStyle = this.mStyle_DataGridTextBoxNotesEditing;
                }
            }
            else if (e.PropertyType == typeof(bool))
            {
                // Bool columns become template columns holding a CheckBox.
                // UpdateSourceTrigger.PropertyChanged writes each click to the row at once instead
                // of on cell commit.
                DataGridCheckBoxColumn checkbox = e.Column as DataGridCheckBoxColumn;

                if (checkbox != null)
                {
                    FrameworkElementFactory factoryCheckbox = new FrameworkElementFactory(typeof(CheckBox));

                    factoryCheckbox.SetBinding(CheckBox.IsCheckedProperty, new Binding(e.PropertyName) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
                    // The IsEnabled binding uses the DataContext object present when the column is
                    // generated as its Source, so a later DataContext replacement is not seen by
                    // existing columns until they are generated again.
                    factoryCheckbox.SetBinding(IsEnabledProperty, new Binding("IsOnlineViewDeactivated") { Source = this.DataContext, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

                    DataTemplate dataTemplate = new DataTemplate()
                    {
                        VisualTree = factoryCheckbox
                    };

                    DataGridTemplateColumn templateColumn2 = new DataGridTemplateColumn()
                    {
                        Header = e.Column.Header,
                        HeaderTemplate = e.Column.HeaderTemplate
                        ,
                        CellTemplate = dataTemplate
                        ,
                        SortMemberPath = e.Column.SortMemberPath
                    };
                    e.Column = templateColumn2;
                }
            }
            else if (e.Column is DataGridTextColumn)
            {
                FrameworkElementFactory factoryTextBox = new FrameworkElementFactory(typeof(TextBox));

                factoryTextBox.SetBinding(TextBox.TextProperty, new Binding(e.PropertyName) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
                factoryTextBox.SetBinding(IsEnabledProperty, new Binding("IsOnlineViewDeactivated") { Source = this.DataContext, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

                DataTemplate dataTemplate = new DataTemplate()
                {
                    VisualTree = factoryTextBox
                };

                DataGridTemplateColumn templateColumn = new DataGridTemplateColumn()
                {
                    Header = e.Column.Header,
                    HeaderTemplate = e.Column.HeaderTemplate
                    ,
                    CellTemplate = dataTemplate
                    ,
                    SortMemberPath = e.Column.SortMemberPath
                };
                e.Column = templateColumn;
            }
        }

        /// <summary>
        /// Moves the outer scroll viewer by a third of the wheel delta: a notch of -120 (wheel
        /// down) gives -40 in integer division, so the vertical offset grows by 40.
        /// </summary>
        private void MultiSettingDataGrid_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            //scroll by ScrollViewer with SmoothScrolling
            if (e != null && this.ScrollViewOfMultiSettingDataGrid != null)
            {
                this.ScrollViewOfMultiSettingDataGrid.ScrollToVerticalOffset(this.ScrollViewOfMultiSettingDataGrid.VerticalOffset - e.Delta / 3);
            }
        }

        /// <summary>
        /// Cancels any cell edit that the view model does not allow; without it, edits would bypass
        /// the CanChange gate used by the commands.
        /// </summary>
        private void MultiSettingDataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null || vm.DataTable == null)
            {
                //should never done
                return;
            }

            if (e != null && !vm.CanChange())
            {
                e.Cancel = true;
            }
        }
        #endregion

        #region FilterTextBox
        /// <summary>
        /// Return in a filter text box reapplies only the row filter; column visibility stays as it
        /// is.
        /// </summary>
        private void FilterTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return)
            {
                return;
            }
            this.ApplyRowFilter();
        }
        #endregion

        #region functions
        /// <summary>
        /// Selects and focuses the first grid item whose column-0 string equals the project data
        /// id. Grid Items holds only rows that pass the current row filter, so a row hidden by it
        /// is not found and the selection stays as it was.
        /// </summary>
        internal void SelectRow(MsProjectData pd_ms)
        {
            string idString = pd_ms.IdString;
            foreach (DataRowView rowview in this.MultiSettingDataGrid.Items)
            {
                DataRow row = rowview.Row;

                if (row[0] is string && (string)row[0] == idString)
                {
                    this.MultiSettingDataGrid.SelectedItem = rowview;

                    this.MultiSettingDataGrid.Focus();
                    return;
                }
            }
        }

        /// <summary>
        /// Builds one RowFilter expression from all header filter texts and applies it to the
        /// table's default view. Any exception, such as a syntax error in the expression, is shown
        /// in a message box instead of being thrown.
        /// </summary>
        private void ApplyRowFilter()
        {
            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null || vm.MultiSetting == null)
            {
                //should never done
                return;
            }

            if (vm.MultiSetting != null && vm.MultiSetting.SafetyFileNode != null)
            {
                //Display wait cursor while scanning the file - it may take a while
                IVsUIShell uiShell = null;

                uiShell = vm.MultiSetting.SafetyFileNode.GetService(typeof(SVsUIShell)) as IVsUIShell;
                if (uiShell != null)
                {
                    uiShell.SetWaitCursor();
                }
            }

            try
            {
                StringBuilder sb = new StringBuilder();

                // columnIndex pairs each grid column with the DataTable column at the same
                // position, which holds only while the grid columns keep the order in which they
                // were generated.
                int columnIndex = 0;
                bool forceRefresh = false;
                foreach (DataGridColumn dgc in this.MultiSettingDataGrid.Columns)
                {
                    CustomTextFilterColumnHeader customHeader = dgc.Header as CustomTextFilterColumnHeader;
                    if (customHeader != null && !string.IsNullOrEmpty(customHeader.Filter))
                    {
                        // Each clause comes back in parentheses and is joined with AND. Example:
                        // "abc" on string column Name and "> 3" on uint column Count give ([Name]
                        // LIKE '%abc%') AND ([Count] > 3).
                        string s = this.GetDataColumnFilterString(vm, vm.DataTable.Columns[columnIndex], customHeader.Filter);
                        if (!string.IsNullOrEmpty(s))
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append(" AND ");
                            }
                            sb.Append(s);
                        }
                    }

                    // A hidden column is a reason to take the filter path even when no text filter
                    // is set.
                    if (dgc.Visibility == Visibility.Hidden)
                    {
                        forceRefresh = true;
                    }

                    columnIndex++;
                }

                string completeFilter = sb.ToString();
                // With no filter text and no hidden column, a full refresh replaces setting an
                // empty RowFilter.
                if (completeFilter.Length == 0 && !forceRefresh)
                {
                    vm.CompleteDataTableRefresh();
                    return;
                }

                // The four typed characters \r\n become a real line break, so multi-line cell text
                // can be matched.
                completeFilter = completeFilter.Replace("\\r\\n", System.Environment.NewLine);
                // Assigning RowFilter parses the expression at once; an invalid one throws here
                // and is reported by the catch below.
                vm.DataTable.DefaultView.RowFilter = completeFilter;
            }
            catch (System.Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(exc.Message, TwinSafeResources.GeneralStrings_FilterDefaultText, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Hides the grid columns whose names are not checked in the view model's column list; when
        /// none is checked, every column is shown.
        /// </summary>
        private void ApplyColumnFilter()
        {
            MultiSettingViewModel vm = this.DataContext as MultiSettingViewModel;

            if (vm == null)
            {
                //should never done
                return;
            }

            try
            {
                //Column filter
                List<string> columnNamesChecked = new List<string>();
                // Only the names of checked entries count. Example: checked A and B with columns
                // A, B, C leaves C hidden.
                foreach (ColumnItemFilter checkBox in vm.ColumnItemsToFilter.Where(i => i.IsChecked))
                {
                    columnNamesChecked.Add(checkBox.Name);
                }

                //ensure that additional hidden columns will be shown
                vm.CompleteDataTableRefresh();

                int columnCheckedCount = columnNamesChecked.Count;
                foreach (DataGridColumn dgc in this.MultiSettingDataGrid.Columns)
                {
                    CustomTextFilterColumnHeader customHeader = dgc.Header as CustomTextFilterColumnHeader;
                    // Expects every column header to be a CustomTextFilterColumnHeader, as the
                    // auto-generation handler sets it; any exception ends in the message box
                    // below.
                    if (columnCheckedCount > 0 && !columnNamesChecked.Contains(customHeader.Name))
                    {
                        //hide only if at least one column is checked and it is not in the list of checked
                        dgc.Visibility = Visibility.Hidden;
                    }
                    else if (dgc.Visibility == Visibility.Hidden)
                    {
                        //show otherways
                        dgc.Visibility = Visibility.Visible;
                    }
                }
            }
            catch (System.Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(exc.Message, TwinSafeResources.MultiSetting_ColumnFilter, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Saves the current filter text of each header by name into the shared dictionary. Add
        /// throws on a repeated name, so header names must be unique.
        /// </summary>
        internal void CacheColumnFilters()
        {
            // Cleared first, so filters of columns that no longer exist are dropped.
            this.mColumnFilters.Clear();
            foreach (DataGridColumn dgc in this.MultiSettingDataGrid.Columns)
            {
                CustomTextFilterColumnHeader customHeader = dgc.Header as CustomTextFilterColumnHeader;
                if (customHeader != null)
                {
                    this.mColumnFilters.Add(customHeader.Name, customHeader.Filter);
                }
            }
        }

        /// <summary>
        /// Get String for DataTable.DefaultView.RowFilter
        /// </summary>
        private string GetDataColumnFilterString(MultiSettingViewModel vm, DataColumn dc, string userFilter)
        {
            if(vm == null)
            {
                //should never done
                return null;
            }

            if(dc == null)
            {
                //should never done
                return null;
            }

            if(string.IsNullOrEmpty(userFilter))
            {
                //should never done
                return null;
            }

            // Returns null when no clause applies; otherwise one parenthesized clause that matches
            // dc's type.
            string result = null;

            string columnName = dc.ColumnName;
            if (dc.DataType == typeof(string))
            {
                // Substring match with single quotes doubled: O'Neil becomes [Name] LIKE
                // '%O''Neil%'.
                result = System.String.Format("[{0}] LIKE '%{1}%'", columnName, userFilter.Replace("'", "''"));
            }
            else if (dc.DataType == typeof(TargetSystemItem)
                || dc.DataType == typeof(AliasDeviceAutomaticItem)
                || dc.DataType == typeof(AliasDeviceManualItem)
                || dc.DataType == typeof(SafeParameterMultiSetting))
            {
                //search in "the row items"
                StringBuilder sbRowsFilter = new StringBuilder();

                // base simple "ID filter"
                DataColumn columnId = vm.DataTable.Columns[0];

                // The expression engine cannot look into item objects, so the search runs here
                // over every table row, and each match becomes an equality on the column-0 id.
                // Example: matches in rows MS_2 and MS_4 give [id] = 'MS_2' OR [id] = 'MS_4',
                // using column 0's name.
                foreach (DataRow row in vm.DataTable.Rows)
                {
                    bool found = false;
                    if (dc.DataType != typeof(SafeParameterMultiSetting))
                    {
                        Item item = row[dc] as Item;
                        if (item != null)
                        {
                            foreach (ILink link in item.Links.Links)
                            {
                                // Case-insensitive because both sides are upper-cased; one
                                // matching link display text is enough for the row.
                                if (!string.IsNullOrEmpty(link.DisplayText) && link.DisplayText.ToUpper().Contains(userFilter.ToUpper()))
                                {
                                    found = true;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // option items
                        SafeParameterMultiSetting item = row[dc] as SafeParameterMultiSetting;
                        if (item != null && item.Value != null)
                        {
                            // Safe parameter values are matched by their ToString text, also
                            // case-insensitive.
                            string val = item.Value.ToString();
                            if (!string.IsNullOrEmpty(val) && val.ToUpper().Contains(userFilter.ToUpper()))
                            {
                                found = true;
                            }
                        }
                    }


                    if (found)
                    {
                        if (sbRowsFilter.Length > 0)
                        {
                            sbRowsFilter.Append(" OR ");
                        }
                        sbRowsFilter.AppendFormat("[{0}] = '{1}'", columnId.ColumnName, row[0]);
                    }
                }

                result = sbRowsFilter.ToString();
                // With no match, the clause compares the id column with the text 1; this keeps
                // every row out only while no row id equals that text.
                if (string.IsNullOrEmpty(result))
                {
                    // force no result
                    result = System.String.Format("[{0}] = '1'", columnId.ColumnName);
                }
            }
            else if (dc.DataType == typeof(uint) || dc.DataType == typeof(System.UInt16) || dc.DataType == typeof(System.UInt16))
            {
                uint tmp;
                // Plain numbers become an equality; any other text is appended after the column
                // name as an expression fragment, so "> 5" yields [Count] > 5.
                if (uint.TryParse(userFilter, out tmp))
                {
                    result = System.String.Format("[{0}] = {1}", columnName, userFilter);
                }
                else
                {
                    result = System.String.Format("[{0}] {1}", columnName, userFilter);
                }
            }
            else if (dc.DataType == typeof(int) || dc.DataType == typeof(System.Int16) || dc.DataType == typeof(System.Int16))
            {
                int tmp;
                // Signed integers follow the same two cases as the unsigned branch above.
                if (int.TryParse(userFilter, out tmp))
                {
                    result = System.String.Format("[{0}] = {1}", columnName, userFilter);
                }
                else
                {
                    result = System.String.Format("[{0}] {1}", columnName, userFilter);
                }
            }
            else if (dc.DataType == typeof(bool))
            {
                // Bools are compared with the quoted user text, quotes doubled, for example
                // [Enabled] = 'true'.
                result = System.String.Format("[{0}] = '{1}'", columnName, userFilter.Replace("'", "''"));
            }
            else if (dc.DataType == typeof(double) || dc.DataType == typeof(float))
            {
                double tmp;
                // A double.TryParse success gives an equality; otherwise, as with integers, the
                // text is used as an operator fragment.
                if (double.TryParse(userFilter, out tmp))
                {
                    result = System.String.Format("[{0}] = {1}", columnName, userFilter);
                }
                else
                {
                    result = System.String.Format("[{0}] {1}", columnName, userFilter);
                }
            }
            else
            {
                // Any other column type throws; ApplyRowFilter catches it and shows the message.
                throw new System.NotImplementedException(string.Format("Multi Setting: Missing support of filter type {0}.", dc.DataType.ToString()));
            }

            if (!string.IsNullOrEmpty(result))
            {
                // The parentheses keep OR lists from mixing with the AND joins made in
                // ApplyRowFilter.
                result = String.Format("({0})", result);
            }
            return result;
        }
        #endregion
    }
}
