using System.Windows;
using System.Windows.Controls;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard
{
    /// <summary>
    /// Page of the safe motion wizard; its view model is the DataContext.
    /// </summary>
    public partial class FeedbackSelectionView : UserControl
    {
        public FeedbackSelectionView()
        {
            InitializeComponent();
        }
    }
}
