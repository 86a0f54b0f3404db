/*
 * WPF user control whose text boxes handle the Return key by moving keyboard focus to the next
 * element rather than letting the text box process it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Interaction logic for SafeAddressesSelectionView.xaml
    /// </summary>
    public partial class SafeAddressesSelectionView : UserControl
    {
        public SafeAddressesSelectionView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles return key on the text boxes
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Key.Return == e.Key)
            {
                // Marking the preview event handled stops the following KeyDown from reaching the
                // text box.
                e.Handled = true;

                FrameworkElement element = sender as FrameworkElement;
                // If the sender isn't a FrameworkElement, the key is still swallowed but focus
                // stays put.
                if (null != element)
                {
                    element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
        }
    }
}
