/*
 * Shows one keyed slot of each row item in a DataGrid template column: both the display and the
 * editing presenter built from the cell templates get their Content bound to the row's indexer,
 * with ColumnName as the key.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.View
{
    public class CustomDataGridTemplateColumn : DataGridTemplateColumn
    {

        public string ColumnName { get; set; }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            var contentPresenter = (ContentPresenter)base.GenerateElement(cell, dataItem);

            // ColumnName "Speed" gives the path "[Speed]", an indexer lookup on the row item.
            var slotPath = $"[{ColumnName}]";

            BindingOperations.SetBinding(contentPresenter, ContentPresenter.ContentProperty, new Binding(slotPath));

            return contentPresenter;
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            var contentPresenter = (ContentPresenter)base.GenerateEditingElement(cell, dataItem);

            var slotPath = $"[{ColumnName}]";

            BindingOperations.SetBinding(contentPresenter, ContentPresenter.ContentProperty, new Binding(slotPath));

            return contentPresenter;
        }
    }
}
