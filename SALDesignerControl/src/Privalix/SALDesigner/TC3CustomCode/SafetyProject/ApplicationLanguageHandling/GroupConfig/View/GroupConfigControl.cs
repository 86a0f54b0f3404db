using System.Windows.Controls;
using System.Windows.Data;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.View
{
    /// <summary>
    /// The group config editor's control: one tab per tab view model of the editor's Tabs, each tab
    /// headed by its view model (its TabName shown), enabled while the editor's AreTabsEnabled holds.
    /// </summary>
    public class GroupConfigControl : UserControl
    {
        public GroupConfigControl()
        {
            var tabControl = new TabControl();
            tabControl.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Tabs"));
            tabControl.SetBinding(IsEnabledProperty, new Binding("AreTabsEnabled"));
            tabControl.DisplayMemberPath = "TabName";
            Content = tabControl;
        }
    }
}
