/*
 * Code-behind for a WPF debug tab view; all its content and behavior come from the paired XAML.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.View
{
    /// <summary>
    /// Interaction logic for AliasDeviceDebugTabView.xaml
    /// </summary>
    public partial class AliasDeviceDebugTabView : UserControl
    {
        public AliasDeviceDebugTabView()
        {
            // Builds the elements declared in the XAML; without this call the tab would render
            // empty.
            InitializeComponent();
        }
    }
}
