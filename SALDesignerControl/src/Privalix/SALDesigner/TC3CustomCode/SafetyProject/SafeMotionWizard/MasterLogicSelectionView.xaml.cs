using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// Interaction logic for MasterLogicSelectionView.xaml
    /// </summary>
    public partial class MasterLogicSelectionView : UserControl
    {
        public MasterLogicSelectionView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Triggers focus on the text box that is associated with the textblock that has been clicked.
        /// </summary>
        private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var TextBlockFromEvent = sender as TextBlock;
            if (TextBlockFromEvent != null)
            {
                try
                {
                    var TextBoxName = "mMasterProjectTextBox";
                    // The label and its text box are siblings under the same panel in the item
                    // template, so the search starts from the label's parent.
                    var ParentControlFromEvent = VisualTreeHelper.GetParent(TextBlockFromEvent);
                    TextBox foundElement = null;
                    // The increment step fetches child i before i advances, so the condition
                    // always tests the child just read. The loop stops at the first TextBox with
                    // the expected name or after the last sibling.
                    for (int i = 0;
                        i < VisualTreeHelper.GetChildrenCount(ParentControlFromEvent)
                        && (foundElement == null || foundElement.Name != TextBoxName);
                        foundElement = VisualTreeHelper.GetChild(ParentControlFromEvent, i) as TextBox,
                        i++)
                    {
                    }

                    if (foundElement != null && foundElement.Name == TextBoxName)
                    {
                        // Marking the event handled stops it from routing further, so later
                        // handlers do not see this click.
                        e.Handled = true;
                        Keyboard.Focus(foundElement);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// WPF checks the holding property "IsThreeState" of the checkbox itself in the handling of a Click trigger
        /// before this delegate is called. So there is no way to prevent a selection of the Nullstate from a user
        /// input. With this event handler we simply intervene the first user click into the checkbox which was not
        /// checked before by forcing it into the unchecked state and that insures that a subsequent click will cause
        /// a "true" over "null" to "false" progress.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // WPF cycles unchecked, checked, undefined. Turning undefined into unchecked makes
            // user clicks alternate between checked and unchecked only.
            if (!((CheckBox)sender).IsChecked.HasValue)
            {
                ((CheckBox)sender).IsChecked = false;
            }
        }
    }
}
