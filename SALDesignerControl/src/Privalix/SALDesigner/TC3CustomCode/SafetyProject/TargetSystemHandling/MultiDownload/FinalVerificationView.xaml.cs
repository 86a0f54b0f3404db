/*
 * Shows the final verification page and creates a FinalVerificationViewModel, which serves as its
 * DataContext and is exposed through ViewModel so other code can reach it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.MultiDownload
{
    public partial class FinalVerificationView : UserControl
    {
        private FinalVerificationViewModel mViewModel;

        public FinalVerificationViewModel ViewModel
        {
            get { return this.mViewModel; }
        }

        public FinalVerificationView()
        {
            InitializeComponent();
            mViewModel = new FinalVerificationViewModel();
            this.DataContext = mViewModel;
        }
    }
}
