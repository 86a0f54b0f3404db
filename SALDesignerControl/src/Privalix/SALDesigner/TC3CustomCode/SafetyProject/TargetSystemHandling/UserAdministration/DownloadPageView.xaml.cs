/*
 * Code-behind for a user control that creates its own DownloadPageViewModel and sets it as the
 * data context, so the XAML bindings for dataset names and download results resolve against it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration
{
    /// <summary>
    /// Interaction logic for DownloadPageView.xaml
    /// </summary>
    public partial class DownloadPageView : UserControl
    {
        public DownloadPageViewModel ViewModel { get; set; }
        public DownloadPageView()
        {
            InitializeComponent();
            ViewModel = new DownloadPageViewModel();

            // Because DataContext is assigned only here, reassigning ViewModel later does not
            // rebind the view.
            this.DataContext = ViewModel;
        }
    }
}
