using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.DataGrid
{
    /// <summary>
    /// A data grid that deletes no rows while one of its rows holds a validation error, so an
    /// invalid edit is never dropped together with a row.
    /// </summary>
    public class ValidationAndDeletionImprovedDataGrid : System.Windows.Controls.DataGrid
    {
        protected override void OnCanExecuteDelete(CanExecuteRoutedEventArgs e)
        {
            if (HasValidationError())
            {
                e.CanExecute = false;
                e.Handled = true;
                return;
            }

            base.OnCanExecuteDelete(e);
        }

        private bool HasValidationError()
        {
            return System.Windows.Controls.Validation.GetHasError(this)
                || Items.Cast<object>()
                    .Select(item => ItemContainerGenerator.ContainerFromItem(item))
                    .OfType<DataGridRow>()
                    .Any(System.Windows.Controls.Validation.GetHasError);
        }
    }
}
