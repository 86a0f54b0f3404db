using System.ComponentModel;
using System.Windows.Forms;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// The panel of a property page that shows the page's browsable properties in a property grid;
    /// the grid reads them again whenever the page announces a change.
    /// </summary>
    public class PropertyPageGridPanel : Panel
    {
        private readonly PropertyGrid mGrid;

        public PropertyPageGridPanel(PropertyPageBase page)
        {
            Size = new System.Drawing.Size(516, 514);
            mGrid = new PropertyGrid();
            mGrid.Dock = DockStyle.Fill;
            mGrid.ToolbarVisible = false;
            mGrid.SelectedObject = page;
            Controls.Add(mGrid);
            page.PropertyChanged += Page_PropertyChanged;
        }

        private void Page_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            mGrid.Refresh();
        }
    }
}
