/*
 * WPF user control whose layout comes entirely from its paired XAML markup.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling
{
    public partial class GlobalVariablesControl : System.Windows.Controls.UserControl
    {
        public GlobalVariablesControl()
        {
            // Loads that markup; skipping it leaves the control empty.
            InitializeComponent();
        }
    }
}
