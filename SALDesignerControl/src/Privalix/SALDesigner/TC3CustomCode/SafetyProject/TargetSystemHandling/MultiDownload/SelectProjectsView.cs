/*
 * Builds the project-selection page of the multi-download wizard in code: a list with one row per
 * project, and below it a tick box for ignoring backup/restore dependencies. The view creates its
 * own SelectProjectsViewModel and makes it the DataContext, so every binding resolves against it.
 * The row bindings use the names of ProjectModel's properties: Download, Valid, ProjectName,
 * PhysicalDevice and TargetSystem.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.MultiDownload
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;

    /// <summary>
    /// The page of the multi-download wizard on which the projects to download are ticked (project,
    /// physical device, target system) and backup/restore dependencies can be ignored. The view
    /// creates and owns its view model; the caller fills it through ViewModel.
    /// </summary>
    public class SelectProjectsView : UserControl
    {
        public SelectProjectsView()
        {
            this.ViewModel = new SelectProjectsViewModel();
            // The DataContext is set before the controls are built, so the list and the tick box
            // inherit it. The column headers and the tick box text are copied from the view model
            // once, here, and are not bound, so later changes to them are not shown.
            this.DataContext = this.ViewModel;

            var grid = new Grid { Margin = new Thickness(4) };
            // Row 0 takes all the remaining height for the list, and row 1 sizes itself to the
            // tick box.
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // The Download column uses a cell template instead of a DisplayMemberBinding so that
            // each row gets an editable tick box. The PropertyChanged trigger writes each tick to
            // the row at once, not only when focus leaves the box.
            var download = new FrameworkElementFactory(typeof(CheckBox));
            download.SetBinding(ToggleButton.IsCheckedProperty, new Binding("Download") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            // A row whose Valid is false has a disabled tick box, so it cannot be picked for
            // download.
            download.SetBinding(UIElement.IsEnabledProperty, new Binding("Valid"));
            var view = new GridView();
            view.Columns.Add(new GridViewColumn { Header = this.ViewModel.ColumnHeader_Text_Download, CellTemplate = new DataTemplate { VisualTree = download }, Width = 80 });
            view.Columns.Add(new GridViewColumn { Header = this.ViewModel.ColumnHeader_Text_ProjectName, DisplayMemberBinding = new Binding("ProjectName"), Width = 180 });
            view.Columns.Add(new GridViewColumn { Header = this.ViewModel.ColumnHeader_Text_PhysicalDevice, DisplayMemberBinding = new Binding("PhysicalDevice"), Width = 180 });
            view.Columns.Add(new GridViewColumn { Header = this.ViewModel.ColumnHeader_Text_TargetSystem, DisplayMemberBinding = new Binding("TargetSystem"), Width = 120 });
            var list = new ListView { View = view };
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("ProjectCollection"));
            grid.Children.Add(list);

            var ignore = new CheckBox { Content = this.ViewModel.Checkbox_IgnoreBackupRestore_Text, Margin = new Thickness(0, 6, 0, 0) };
            ignore.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsCheckedIgnoreBackupRestore") { Mode = BindingMode.TwoWay });
            // Whether the tick box is shown at all is decided by the view model's
            // VisibileIgnoreBackupRestoreCheckbox.
            ignore.SetBinding(UIElement.VisibilityProperty, new Binding("VisibileIgnoreBackupRestoreCheckbox"));
            Grid.SetRow(ignore, 1);
            grid.Children.Add(ignore);

            this.Content = grid;
        }

        public SelectProjectsViewModel ViewModel { get; private set; }
    }
}
