using System.Windows.Controls;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard
{
    /// <summary>
    /// Page of the firmware update wizard that shows the progress of the login tests; its view
    /// model is the DataContext.
    /// </summary>
    public partial class TestingLoginsView : UserControl
    {
        public TestingLoginsView()
        {
            InitializeComponent();
        }
    }
}
