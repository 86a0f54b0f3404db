using System.Windows.Controls;
using System.Windows.Data;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling
{
    /// <summary>
    /// The data type editor's surface: one tab per tab view model of the bound
    /// ProjectDTSConfigViewModel (each tab's header is its view model), disabled while the
    /// online view runs.
    /// </summary>
    public class ProjectDTSConfigControl : UserControl
    {
        public ProjectDTSConfigControl()
        {
            TabControl tabs = new TabControl();
            tabs.DisplayMemberPath = "TabName";
            tabs.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Tabs"));
            tabs.SetBinding(IsEnabledProperty, new Binding("AreTabsEnabled"));
            Content = tabs;
        }
    }
}
