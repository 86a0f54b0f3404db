/*
 * Code-behind for a WPF user control whose layout and bindings are defined entirely in its XAML
 * markup.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.View 
{
    public partial class AliasDeviceControl : UserControl
    {
        public AliasDeviceControl()
        {
            // Loads the control's XAML, building its visual tree before the control is used.
            InitializeComponent();
        }
    }
}
