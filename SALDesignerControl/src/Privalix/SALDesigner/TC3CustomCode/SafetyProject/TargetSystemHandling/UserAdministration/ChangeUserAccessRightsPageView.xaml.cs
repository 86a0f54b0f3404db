/*
 * Code-behind for the wizard page where access rights are chosen; it only creates its view model
 * and sets it as the DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    /// <summary>
    /// Interaction logic for ChangeUserAccessRightsPageView.xaml
    /// </summary>
    public partial class ChangeUserAccessRightsPageView : UserControl
    {
        private ChangeUserAccessRightsPageViewModel mViewModel;

        public ChangeUserAccessRightsPageViewModel ViewModel
        {
            get
            {
                return mViewModel;
            }
        }

        


        public ChangeUserAccessRightsPageView()
        {
            InitializeComponent();
            // Each view instance gets its own view model, reachable through ViewModel.
            mViewModel = new ChangeUserAccessRightsPageViewModel();
            this.DataContext = mViewModel;

           
        }
       

    }
}
