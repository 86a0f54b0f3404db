using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
    /// <summary>
    /// Interaction logic for HashValueCalculatorControl.xaml
    /// </summary>
    public partial class HashValueCalculatorControl : UserControl
    {
        /// <summary>
        /// Floor for a dragged column's width, in device-independent units.
        /// </summary>
        private const double MIN_COL_WIDTH = 25;

        public HashValueCalculatorControl()
        {
            InitializeComponent();

            // grid columns width can not be smaller than MIN_COL_WIDTH (to prevent collapsing of checkbox column)
            this.HashValueTree.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(Thumb_DragDelta), true);
            this.HashValueCompareTree.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(Thumb_DragDelta), true);
        }

        /// <summary>
        /// grid columns width can not be smaller than MIN_COL_WIDTH (to prevent collapsing of checkbox column)
        /// </summary>
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Only drags of a header gripper matter. Any other thumb, or a thumb outside a
            // GridViewColumnHeader template, is ignored.
            var thumb = e.OriginalSource as Thumb;
            if (thumb == null) { return; }
            var columnHeader = thumb.TemplatedParent as GridViewColumnHeader;
            if (columnHeader == null) { return; }
            // The check runs after the header has applied the drag, so a column can dip below the
            // floor for one step and is then snapped back to 25.
            if (columnHeader.Column.ActualWidth < MIN_COL_WIDTH)
            {
                columnHeader.Column.Width = MIN_COL_WIDTH;
            }
        }
    }
}
