using System.Windows;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// Dialog assigning devices to a master project; OK applies the assignment of its view model.
    /// </summary>
    public partial class DeviceToTargetAssignmentView : Window
    {
        public DeviceToTargetAssignmentView()
        {
            InitializeComponent();
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            DeviceToTargetAssignmentViewModel viewModel = DataContext as DeviceToTargetAssignmentViewModel;
            if (viewModel != null)
            {
                viewModel.Apply();
            }
            DialogResult = true;
        }
    }
}
