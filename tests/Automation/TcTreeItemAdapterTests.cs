/*
 * Drives TcTreeItemAdapter through the interfaces a host uses, over a tree with a project node, a
 * group node and an alias node. Each node creates its adapter the first time SysManTreeItem is
 * read and then keeps it. The first test finds the group by name, checks caret-joined path names
 * and the fields of the XML the adapter produces, edits ItemName in that XML and consumes it back.
 * The second test checks that consuming XML that was not edited throws, and that looking up an
 * absent child throws.
 */
using System;
using System.Xml;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using TCatSysManagerLib;
using TwinCAT.XAE.Automation;
using Xunit;

namespace Tests.Automation
{
    // Part 002's TcTreeItemAdapter as the host drives it: each node of a project tree hands out its
    // adapter (ITcHierarchyNode.SysManTreeItem); the caller looks up children, produces an item's
    // XML and consumes edited XML back into the node.
    public class TcTreeItemAdapterTests
    {
        /// <summary>
        /// Site for the project whose GetService returns null for every service type asked for.
        /// </summary>
        private sealed class NoServices : IServiceProvider
        {
            public object GetService(Type serviceType) => null;
        }

        private sealed class TestProject : ProjectNode, ITcHierarchyNode
        {
            private TcTreeItemAdapter adapter;
            public override string Caption => "Safety";
            /// <summary>
            /// The adapter is made on first read and kept in the field, so later reads return the
            /// same instance; the Assert.Same after the rename depends on this.
            /// </summary>
            public ITcSmTreeItem8 SysManTreeItem => adapter ?? (adapter = new TcTreeItemAdapter(this, TREEITEMTYPES.TREEITEMTYPE_SAF_APP, 0, null));
            public TREEITEMTYPES TcItemType => TREEITEMTYPES.TREEITEMTYPE_SAF_APP;
        }

        private sealed class TestItem : HierarchyNode, ITcHierarchyNode
        {
            private TcTreeItemAdapter adapter;
            private string name;
            public TestItem(ProjectNode root, string name) : base(root) { this.name = name; }
            public override string Url => name;
            public override string Caption => name;
            /// <summary>
            /// Renames arrive here: the label replaces name, and since Url and Caption both return
            /// name, lookups and path names follow the new label.
            /// </summary>
            public override int SetEditLabel(string label) { name = label; return VSConstants.S_OK; }
            public ITcSmTreeItem8 SysManTreeItem => adapter ?? (adapter = new TcTreeItemAdapter(this, TcItemType, 0, "Group"));
            public TREEITEMTYPES TcItemType => TREEITEMTYPES.TREEITEMTYPE_SAF_GROUP;
        }

        /// <summary>
        /// Gives Safety &gt; Group &gt; Alias; the project is sited before any child is added, and
        /// both items take the project as their root.
        /// </summary>
        private static TestProject BuildTree()
        {
            var project = new TestProject();
            project.SetSite(new NoServices());
            var group = new TestItem(project, "Group");
            project.AddChild(group);
            group.AddChild(new TestItem(project, "Alias"));
            return project;
        }

        [Fact]
        public void LookupChild_ProduceXml_ConsumeXml_RenameTheNode()
        {
            TestProject project = BuildTree();
            // Lookup starts at the project's adapter and returns the adapter of the child
            // captioned Group.
            ITcSmTreeItem group = project.SysManTreeItem.LookupChild("Group");

            // Path names join the captions from the root down with '^': Safety, Group, Alias.
            Assert.Equal("Safety^Group^Alias", group.LookupChild("Alias").PathName);

            var doc = new XmlDocument();
            doc.LoadXml(group.ProduceXml(false));
            Assert.Equal("Group", doc.SelectSingleNode("TreeItem/ItemName").InnerText);
            Assert.Equal("Safety^Group", doc.SelectSingleNode("TreeItem/PathName").InnerText);
            Assert.Equal(((int)TREEITEMTYPES.TREEITEMTYPE_SAF_GROUP).ToString(), doc.SelectSingleNode("TreeItem/ItemType").InnerText);
            // ChildCount counts direct children only, so the group reports 1 for Alias.
            Assert.Equal("1", doc.SelectSingleNode("TreeItem/ChildCount").InnerText);

            doc.SelectSingleNode("TreeItem/ItemName").InnerText = "Group2";
            // Only ItemName was changed; consuming the XML is expected to reach the node's
            // SetEditLabel, which renames it.
            group.ConsumeXml(doc.OuterXml);

            Assert.Equal("Group2", project.FirstChild.Caption);
            // The lookup under the new name returns the same cached adapter, and child paths are
            // rebuilt from the new caption.
            Assert.Same(group, project.SysManTreeItem.LookupChild("Group2"));
            Assert.Equal("Safety^Group2^Alias", group.LookupChild("Alias").PathName);
        }

        [Fact]
        public void UnchangedXmlAndMissingChild_AreRejected()
        {
            TestProject project = BuildTree();
            ITcSmTreeItem group = project.SysManTreeItem.LookupChild("Group");

            // The XML is produced and consumed unchanged; this is rejected, and the exception
            // message carries the item's path name.
            var ex = Assert.Throws<XmlAutomationException>(() => group.ConsumeXml(group.ProduceXml(false)));
            Assert.Contains("Safety^Group", ex.Message);
            // A name with no matching child throws AutomationException instead of returning null.
            Assert.Throws<AutomationException>(() => group.LookupChild("Missing"));
        }
    }
}
