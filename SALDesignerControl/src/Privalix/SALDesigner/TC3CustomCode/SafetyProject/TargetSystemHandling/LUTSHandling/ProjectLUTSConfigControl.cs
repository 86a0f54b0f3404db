using System.Windows.Controls;
using System.Windows.Data;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling
{
    /// <summary>
    /// The lookup table editor's surface: one tab per tab view model of the bound
    /// ProjectLUTSConfigViewModel (each tab's header is its view model), disabled while the
    /// online view runs.
    /// </summary>
    public class ProjectLUTSConfigControl : UserControl
    {
        public ProjectLUTSConfigControl()
        {
            TabControl tabs = new TabControl();
            tabs.DisplayMemberPath = "TabName";
            tabs.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Tabs"));
            tabs.SetBinding(IsEnabledProperty, new Binding("AreTabsEnabled"));
            Content = tabs;
        }
    }
}
