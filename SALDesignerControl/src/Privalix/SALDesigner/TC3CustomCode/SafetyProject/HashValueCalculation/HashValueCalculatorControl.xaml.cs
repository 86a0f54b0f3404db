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
        /// The document the control shows (its data context).
        /// </summary>
        private HashValueDocData DocData
        {
            get { return DataContext as HashValueDocData; }
        }

        /// <summary>
        /// The tree is built from the project again and the hashes recalculated.
        /// </summary>
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            DocData?.RefreshData(true, false);
        }

        /// <summary>
        /// The project's hash values written as a baseline to a file the user chooses.
        /// </summary>
        private void CreateBaseline_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new Microsoft.Win32.SaveFileDialog { Filter = DocData.FormatList, OverwritePrompt = true };
            if (dialog.ShowDialog() == true)
            {
                DocData.CreateBaseline(dialog.FileName);
            }
        }

        /// <summary>
        /// The document's hash values compared with those of a file the user chooses (a baseline).
        /// </summary>
        private void Compare_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = DocData.FormatList };
            if (dialog.ShowDialog() == true)
            {
                DocData.HashValueCompareList.Load(DocData.HashValueDefinitions,
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel.FileModelSerializingHelper.Load<HashValueDefinitions>(dialog.FileName));
            }
        }

        /// <summary>
        /// The items gone from the project are removed from the document.
        /// </summary>
        private void Prune_Click(object sender, RoutedEventArgs e)
        {
            DocData?.Prune();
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
