using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.ShowReferences
{
    /// <summary>
    /// View model of the references window of a safety application (also read by the printed
    /// documentation): one row per variable, global variable, wired link, local and global
    /// reference, with where it is assigned and used; the window filters the rows by the texts
    /// and types in the column headers, groups them by the columns dragged onto the group bar,
    /// exports them to CSV and prints them.
    /// </summary>
    internal class ShowReferencesDialogViewModel
    {
        private static readonly string[] FilterTextBoxNames =
            { "VariableFilterTextBox", "AssignmentFilterTextBox", "UsageFilterTextBox", "CommentFilterTextBox", "ContainerFilterTextBox" };

        private readonly SafetyApplication mSafetyApplication;
        private readonly SafetyProjectNode mSafetyProjectNode;
        private readonly SafetyApplicationLanguageDocData mDocData;

        internal ShowReferencesDialogViewModel(SafetyApplication appl, SafetyProjectNode spn)
            : this(appl, spn, null)
        {
        }

        internal ShowReferencesDialogViewModel(SafetyApplication appl, SafetyProjectNode spn, SafetyApplicationLanguageDocData docData)
        {
            mSafetyApplication = appl;
            mSafetyProjectNode = spn;
            mDocData = docData;
            GroupNames = new ObservableCollection<string>();
            ReferencesList = new ObservableCollection<ShowReferencesDialogModelRow>(CollectRows(appl));
            VariableTypes = Enum.GetValues(typeof(VariableType)).Cast<VariableType>()
                .Select(i => new KeyValuePair<object, string>(i, ShowReferencesDialogModelRow.GetDescription(i))).ToList();
        }

        public ObservableCollection<ShowReferencesDialogModelRow> ReferencesList { get; private set; }

        /// <summary>
        /// The binding paths of the columns the rows are grouped by, in order.
        /// </summary>
        public ObservableCollection<string> GroupNames { get; private set; }

        /// <summary>
        /// The variable types the type filter offers.
        /// </summary>
        public List<KeyValuePair<object, string>> VariableTypes { get; private set; }

        /// <summary>
        /// Whether the type filter's list is open (a column drag does not start meanwhile).
        /// </summary>
        public bool IsDropDownOpen { get; set; }

        #region rows

        private static string PortName(FunctionBlockPort port)
        {
            return port.FbBase != null ? port.FbBase.InstanceName + "." + port.PortName : port.PortName;
        }

        private static IEnumerable<ShowReferencesDialogModelRow> CollectRows(SafetyApplication appl)
        {
            string container = appl.VariableContainerName;
            var rows = new List<ShowReferencesDialogModelRow>();

            // Variables of the application: where each is written and read.
            foreach (Variable variable in appl.Variables)
            {
                var row = new ShowReferencesDialogModelRow(variable.Name, VariableType.LocalVariable, variable.Comment, container);
                foreach (var usages in variable.Usages)
                {
                    foreach (var usage in usages.Usages)
                    {
                        if (usage.IsAssignment)
                        {
                            row.Assignment.Add(new ReferenceUsage(usage, usage.DisplayName));
                        }
                        if (usage.IsUsage)
                        {
                            row.Usage.Add(new ReferenceUsage(usage, usage.DisplayName));
                        }
                    }
                }
                rows.Add(row);
            }

            var ports = appl.Networks.SelectMany(n => n.FunctionBlockBases)
                .SelectMany(fb => fb.InPorts.Cast<FunctionBlockPort>().Concat(fb.OutPorts)).ToList();

            // Global variables the ports refer to, one row per variable.
            foreach (var group in ports.SelectMany(p => p.FbPortGlobalVariableReferences).GroupBy(r => r.VariableId))
            {
                var first = group.First();
                var row = new ShowReferencesDialogModelRow(first.DisplayName, VariableType.GlobalVariable, string.Empty, first.LastKnownPath);
                foreach (var reference in group)
                {
                    var port = reference.FunctionBlockPort;
                    var item = new ReferenceUsage(port, PortName(port));
                    (reference.AssignsValueToVariable ? row.Assignment : row.Usage).Add(item);
                }
                rows.Add(row);
            }

            // Links from each out port: wired links, local and global references.
            foreach (var outPort in ports.OfType<OutPort>())
            {
                AddLinkRow(rows, outPort, VariableType.WiredLink, outPort.TargetFunctionBlockPorts.Select(p => new ReferenceUsage(p, PortName(p))), container);
                AddLinkRow(rows, outPort, VariableType.LocalReference, outPort.LocalRefLinkTargetFBPorts.Select(p => new ReferenceUsage(p, PortName(p))), container);
                AddLinkRow(rows, outPort, VariableType.GlobalReference, outPort.FunctionBlockPortReferences.Select(r => new ReferenceUsage(r, r.DisplayName)), container);
            }
            return rows;
        }

        private static void AddLinkRow(List<ShowReferencesDialogModelRow> rows, OutPort source, VariableType type, IEnumerable<ReferenceUsage> targets, string container)
        {
            var usages = targets.ToList();
            if (usages.Count == 0)
            {
                return;
            }
            var row = new ShowReferencesDialogModelRow(string.Empty, type, source.Notes, container);
            row.Assignment.Add(new ReferenceUsage(source, PortName(source)));
            row.Usage.AddRange(usages);
            rows.Add(row);
        }

        #endregion

        #region filter

        private static string FilterText(FrameworkElement root, string name)
        {
            var textBox = root.FindName(name) as TextBox;
            return textBox != null ? textBox.Text : string.Empty;
        }

        private static bool Contains(string value, string filter)
        {
            return string.IsNullOrEmpty(filter) || (value ?? string.Empty).IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        /// <summary>
        /// Shows the rows that hold every column's filter text and, when types are ticked, are of
        /// one of them.
        /// </summary>
        public void UpdateFilter(DataGrid grid)
        {
            string variable = FilterText(grid, "VariableFilterTextBox");
            string assignment = FilterText(grid, "AssignmentFilterTextBox");
            string usage = FilterText(grid, "UsageFilterTextBox");
            string comment = FilterText(grid, "CommentFilterTextBox");
            string container = FilterText(grid, "ContainerFilterTextBox");
            var typeBox = grid.FindName("AssignmentTypeFilterComboBox") as MultiSelectComboBox;
            var types = typeBox != null ? typeBox.SelectedValues.Cast<VariableType>().ToList() : new List<VariableType>();

            CollectionViewSource.GetDefaultView(ReferencesList).Filter = obj =>
            {
                var row = (ShowReferencesDialogModelRow)obj;
                return Contains(row.VariableName.Value, variable)
                       && Contains(row.AssignmentText, assignment)
                       && Contains(row.UsageText, usage)
                       && Contains(row.Comment.Value, comment)
                       && Contains(row.Container.Value, container)
                       && (types.Count == 0 || types.Contains(row.Type));
            };
        }

        /// <summary>
        /// Empties every filter and the grouping.
        /// </summary>
        public void ClearAllFilters(DataGrid grid)
        {
            foreach (string name in FilterTextBoxNames)
            {
                var textBox = grid.FindName(name) as TextBox;
                if (textBox != null)
                {
                    textBox.Text = string.Empty;
                }
            }
            (grid.FindName("AssignmentTypeFilterComboBox") as MultiSelectComboBox)?.ClearSelection();
            CollectionViewSource.GetDefaultView(ReferencesList).GroupDescriptions.Clear();
            GroupNames.Clear();
            UpdateFilter(grid);
        }

        #endregion

        #region grouping by drag and drop

        private static string BindingPath(DataGridColumn column)
        {
            var binding = (column as DataGridBoundColumn)?.Binding as Binding;
            return binding?.Path?.Path;
        }

        /// <summary>
        /// Starts dragging a column header (to the group bar).
        /// </summary>
        public void DragFromDatagrid(object sender, MouseEventArgs e)
        {
            var header = sender as DataGridColumnHeader;
            if (header != null && header.Column != null && BindingPath(header.Column) != null)
            {
                DragDrop.DoDragDrop(header, new DataObject(typeof(DataGridColumn), header.Column), DragDropEffects.Move);
            }
        }

        /// <summary>
        /// A column dropped on the group bar groups the rows by it.
        /// </summary>
        public void DropToGroupbar(object sender, DragEventArgs e)
        {
            var column = e.Data.GetData(typeof(DataGridColumn)) as DataGridColumn;
            string path = column != null ? BindingPath(column) : null;
            if (path == null || GroupNames.Contains(path))
            {
                return;
            }
            CollectionViewSource.GetDefaultView(ReferencesList).GroupDescriptions.Add(new PropertyGroupDescription(path));
            GroupNames.Add(path);
        }

        /// <summary>
        /// Starts dragging a grouping off the group bar.
        /// </summary>
        public void DragFromGroupBar(object sender, MouseEventArgs e)
        {
            var listBox = sender as ListBox;
            if (listBox != null && e.LeftButton == MouseButtonState.Pressed && listBox.SelectedItem is string)
            {
                DragDrop.DoDragDrop(listBox, (string)listBox.SelectedItem, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// A grouping dragged back onto the table is removed.
        /// </summary>
        public void DropToDatagrid(object sender, DragEventArgs e)
        {
            string path = e.Data.GetData(typeof(string)) as string;
            if (path == null || !GroupNames.Contains(path))
            {
                return;
            }
            var groups = CollectionViewSource.GetDefaultView(ReferencesList).GroupDescriptions;
            var description = groups.OfType<PropertyGroupDescription>().FirstOrDefault(i => i.PropertyName == path);
            if (description != null)
            {
                groups.Remove(description);
            }
            GroupNames.Remove(path);
        }

        #endregion

        #region export, print

        /// <summary>
        /// Writes the shown rows to a CSV file the user chooses (separator: the culture's list
        /// separator, values in double quotes).
        /// </summary>
        public void ExportToCsv(DataGrid grid)
        {
            var dialog = new Microsoft.Win32.SaveFileDialog { Filter = "CSV (*.csv)|*.csv", DefaultExt = ".csv" };
            if (dialog.ShowDialog() != true)
            {
                return;
            }
            File.WriteAllText(dialog.FileName, ToCsv(CultureInfo.CurrentCulture), Encoding.UTF8);
        }

        /// <summary>
        /// The shown rows (filtered, in the view's order) as CSV text.
        /// </summary>
        internal string ToCsv(CultureInfo culture)
        {
            string separator = culture.TextInfo.ListSeparator;
            var builder = new StringBuilder();
            var rows = CollectionViewSource.GetDefaultView(ReferencesList).Cast<ShowReferencesDialogModelRow>().ToList();
            var headers = (rows.FirstOrDefault() ?? new ShowReferencesDialogModelRow(string.Empty, VariableType.LocalVariable, string.Empty, string.Empty)).GetHeaders();
            builder.AppendLine(string.Join(separator, headers));
            foreach (var row in rows)
            {
                builder.AppendLine(string.Join(separator, row.GetRow(true, culture)));
            }
            return builder.ToString();
        }

        /// <summary>
        /// Prints the table on the printer the user chooses.
        /// </summary>
        public void Print(DataGrid grid)
        {
            var dialog = new PrintDialog();
            if (dialog.ShowDialog() == true)
            {
                dialog.PrintVisual(grid, mSafetyApplication.VariableContainerName);
            }
        }

        #endregion
    }
}
