/*
 * Builds the whole editing window in code: a view model made from the block becomes the
 * DataContext, a DataGrid binds its rows and read-only state to that view model, and an OK/Cancel
 * bar sits under the grid. Edits go straight to the row objects through the column bindings, so
 * the dialog only reports OK or Cancel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.TabularValueDialog;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Dialog showing the table rows of a load sensing block for editing (read only while the
    /// block is online). OK closes with DialogResult true, Cancel with false; the caller keeps or
    /// rolls back the edits.
    /// </summary>
    public class TabularValueDialog : Window
    {
        public TabularValueDialog(FBLoadSensing fb)
        {
            TabularValueDialogViewModel viewModel = new TabularValueDialogViewModel(fb);
            // Read once, when the dialog is built; the grid's read-only state follows this view
            // model value through the binding below.
            viewModel.IsReadOnly = fb.IsOnline;
            this.DataContext = viewModel;
            this.Title = fb.InstanceName;
            this.SizeToContent = SizeToContent.WidthAndHeight;

            DataGrid grid = new DataGrid();
            grid.AutoGenerateColumns = false;
            // Rows can't be added or removed, so the row count is always the number of Items the
            // view model supplies.
            grid.CanUserAddRows = false;
            grid.CanUserDeleteRows = false;
            grid.SetBinding(DataGrid.ItemsSourceProperty, new Binding("Items"));
            grid.SetBinding(DataGrid.IsReadOnlyProperty, new Binding("IsReadOnly"));
            // Only the Index column passes true, so it stays read-only even when the grid is
            // editable; the other five columns follow the grid's IsReadOnly.
            AddColumn(grid, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TabularValueDialog_ColumnHeader_Index, "Index", true);
            AddColumn(grid, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TabularValueDialog_ColumnHeader_X, "X", false);
            AddColumn(grid, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TabularValueDialog_ColumnHeader_Y1, "Y1", false);
            AddColumn(grid, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TabularValueDialog_ColumnHeader_Y2, "Y2", false);
            AddColumn(grid, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TabularValueDialog_ColumnHeader_WY1, "WY1", false);
            AddColumn(grid, Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TabularValueDialog_ColumnHeader_WY2, "WY2", false);

            Button ok = new Button { Content = "OK", IsDefault = true, MinWidth = 75, Margin = new Thickness(4) };
            // Cancel needs no handler, because its IsCancel setting closes the dialog.
            ok.Click += (sender, e) => this.DialogResult = true;
            Button cancel = new Button { Content = "Cancel", IsCancel = true, MinWidth = 75, Margin = new Thickness(4) };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);

            DockPanel panel = new DockPanel();
            // The buttons are added before the grid and docked at the bottom, so the grid, as the
            // last child, fills the remaining space.
            DockPanel.SetDock(buttons, Dock.Bottom);
            panel.Children.Add(buttons);
            panel.Children.Add(grid);
            this.Content = panel;
        }

        private static void AddColumn(DataGrid grid, string header, string path, bool isReadOnly)
        {
            grid.Columns.Add(new DataGridTextColumn { Header = header, Binding = new Binding(path), IsReadOnly = isReadOnly });
        }
    }
}
