/*
 * WPF view whose code-behind loads its XAML and, for text boxes wired to the key handler, makes
 * Enter move focus onward.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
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

		private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			FrameworkElement s = sender as FrameworkElement;

			if (Key.Return == e.Key) {
				// Handling Return here keeps the text box from receiving it, so Enter behaves like
				// Tab.
				e.Handled = true;
				s.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
			}
		}
	}
}
