/*
 * Code-behind for a user control that creates its own CustomizeGroupsViewModel and makes it the
 * data context, so the XAML bindings resolve against that instance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    /// <summary>
    /// Interaction logic for CustomizeGroupsView.xaml
    /// </summary>
    public partial class CustomizeGroupsView : UserControl
    {
        public CustomizeGroupsViewModel ViewModel { get; set; }

        public CustomizeGroupsView()
        {
            InitializeComponent();
            ViewModel = new CustomizeGroupsViewModel();

            // DataContext is set only here, so bindings keep using this instance even if ViewModel
            // is reassigned later.
            this.DataContext = ViewModel;
        }
    }
}
