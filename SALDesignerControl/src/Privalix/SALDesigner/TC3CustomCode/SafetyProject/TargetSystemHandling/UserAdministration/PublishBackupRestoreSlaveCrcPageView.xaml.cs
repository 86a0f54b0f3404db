/*
 * Shows the slave CRC publishing list and stops its grid columns from being dragged narrower than
 * 30 device-independent units.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    /// <summary>
    /// Interaction logic for PublishBackupRestoreSlaveCrcPageView.xaml
    /// </summary>
    public partial class PublishBackupRestoreSlaveCrcPageView : UserControl
    {
        private const double MIN_COL_WIDTH = 30;

        public PublishBackupRestoreSlaveCrcPageView()
        {
            InitializeComponent();
            // With handledEventsToo set to true, the handler still receives DragDelta after the
            // column header has handled it.
            mListView.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(Thumb_DragDelta), true);
        }

        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            System.Windows.Controls.Primitives.Thumb thumb = e.OriginalSource as System.Windows.Controls.Primitives.Thumb;
            if (thumb == null)
            {
                return;
            }

            // Only thumbs templated inside a GridViewColumnHeader, the column resize grippers,
            // pass this check. E.g. dragging a column to 12 wide snaps its Width back to 30.
            GridViewColumnHeader gridViewColumnHeader = (thumb.TemplatedParent as GridViewColumnHeader);
            if (gridViewColumnHeader == null)
            {
                return;
            }

            if (gridViewColumnHeader.Column.ActualWidth < MIN_COL_WIDTH)
            {
                gridViewColumnHeader.Column.Width = MIN_COL_WIDTH;
            }
        }
    }
}
