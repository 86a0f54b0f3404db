using System.Linq;
using Host;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using TCatSysManagerLib;
using Xunit;

namespace Tests.Project013
{
    // A software target is mapped to a task of the host: the map-physical-terminal dialog lists
    // the host's tasks under "Tasks" as "name (0x<object id>)", marks the disabled ones and selects
    // the task the project was mapped to before.
    public class MapPhysicalTerminalDialogTests
    {
        private static TreeItem AddTask(SystemManager sysMan, string name)
        {
            TreeItem tasks = (TreeItem)sysMan.LookupTreeItem("TIRT");
            var task = new TreeItem(sysMan, tasks, name, TREEITEMTYPES.TREEITEMTYPE_TASK);
            task.Categories.Add("TcAddTask");
            tasks.AddChild(task);
            return task;
        }

        [Fact]
        public void ListsTheHostsTasksAndSelectsTheMappedOne()
        {
            var sysMan = new SystemManager();
            TreeItem plcTask = AddTask(sysMan, "PlcTask");
            TreeItem safetyTask = AddTask(sysMan, "SafetyTask");
            plcTask.Disabled = DISABLED_STATE.SMDS_DISABLED;

            var helper = new MapPhysicalTerminalDialogSoftwareHelper(sysMan) { ItemIdToSelect = (int)safetyTask.TreeItemId };
            Assert.True(helper.GetTerminalTreeNodes(out var roots, out TerminalTreeNode selected));

            TerminalTreeNode root = Assert.Single(roots);
            Assert.Equal("Tasks", root.Text);
            var nodes = root.Nodes.Cast<TerminalTreeNode>().ToList();
            Assert.Equal(new[] { string.Format("PlcTask (0x{0:X8})", plcTask.TreeItemId), string.Format("SafetyTask (0x{0:X8})", safetyTask.TreeItemId) },
                         nodes.Select(n => n.Text));
            Assert.True(nodes[0].IsDisabledInSysMan);
            Assert.False(nodes[1].IsDisabledInSysMan);
            Assert.Same(nodes[1], selected);
            Assert.True(selected.IsLastSelectedTarget);
        }
    }
}
