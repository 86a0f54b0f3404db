// Stand-in for the automation host's helper types that TcTreeItemAdapter uses (child paths, tree
// item collections and iterators, documentation topics, archive modes, error codes, call traces).
// They belong to the host; they are here because they build on this part's interfaces and the
// project framework (in a stand-in project of their own they would make a reference cycle).
// Called members only, written from the adapter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.VisualStudio.Project;

namespace TwinCAT.XAE.Automation
{
    /// <summary>The host's automation error codes (HRESULTs).</summary>
    public enum TcAutomationErrors
    {
        AUTOMATION_E_INVALIDARG = unchecked((int)0x80070057),
        AUTOMATION_E_NOTSUPPORTED = unchecked((int)0x80004001)
    }

    /// <summary>Resolves a child path ("A^B") below a node by the children's captions.</summary>
    public static class PathResolver
    {
        public static HierarchyNode FindChild(HierarchyNode parent, string path)
        {
            HierarchyNode node = parent;
            foreach (string name in path.Split('^'))
            {
                HierarchyNode found = null;
                for (HierarchyNode child = node.FirstChild; child != null && found == null; child = child.NextSibling)
                    if (string.Equals(child.Caption, name, StringComparison.OrdinalIgnoreCase))
                        found = child;
                if (found == null)
                    return null;
                node = found;
            }
            return node;
        }
    }

    /// <summary>The tree items of the nodes that have one.</summary>
    public class TreeItemIterator : IEnumerable<TCatSysManagerLib.ITcSmTreeItem>
    {
        private readonly IEnumerable<HierarchyNode> nodes;

        public TreeItemIterator(IEnumerable<HierarchyNode> nodes) { this.nodes = nodes; }

        public IEnumerator<TCatSysManagerLib.ITcSmTreeItem> GetEnumerator()
        {
            foreach (HierarchyNode node in nodes)
            {
                ITcHierarchyNode tcNode = node as ITcHierarchyNode;
                if (tcNode != null && tcNode.SysManTreeItem != null)
                    yield return tcNode.SysManTreeItem;
            }
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A collection of tree items, by 1-based index or by name.</summary>
    public class TreeItemCollection : TCatSysManagerLib.ITcTreeItemCollection
    {
        private readonly List<TCatSysManagerLib.ITcSmTreeItem> items = new List<TCatSysManagerLib.ITcSmTreeItem>();

        public TreeItemCollection() { }

        public TreeItemCollection(IEnumerable<TCatSysManagerLib.ITcSmTreeItem> items) { this.items.AddRange(items); }

        public void Add(TCatSysManagerLib.ITcSmTreeItem item) { items.Add(item); }

        public int Count { get { return items.Count; } }

        public TCatSysManagerLib.ITcSmTreeItem7 this[object vIndex]
        {
            get
            {
                string name = vIndex as string;
                if (name != null)
                    return (TCatSysManagerLib.ITcSmTreeItem7)items.Find(i => i.Name == name);
                return (TCatSysManagerLib.ITcSmTreeItem7)items[Convert.ToInt32(vIndex) - 1];
            }
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    /// <summary>The documentation topics of a tree item.</summary>
    public class DocTopicCollection : TCatSysManagerLib.ITcDocTopicCollection
    {
        private readonly List<object> topics = new List<object>();

        public int Count { get { return topics.Count; } }

        public IEnumerator GetEnumerator() { return topics.GetEnumerator(); }
    }

    /// <summary>Reads the archive selection mode given as vInfo (a mode, its name or its number).</summary>
    public static class ArchiveModeParser
    {
        public static bool TryParseSelectionMode(object vInfo, out ArchiveSelectionMode mode)
        {
            mode = ArchiveSelectionMode.None;
            if (vInfo is ArchiveSelectionMode)
            {
                mode = (ArchiveSelectionMode)vInfo;
                return true;
            }
            if (vInfo is int)
            {
                mode = (ArchiveSelectionMode)(int)vInfo;
                return Enum.IsDefined(typeof(ArchiveSelectionMode), mode);
            }
            return vInfo is string && Enum.TryParse((string)vInfo, true, out mode);
        }
    }

    /// <summary>Traces the entry and exit of an automation call.</summary>
    public sealed class MethodTraceAutomation : IDisposable
    {
        private readonly string method;

        public MethodTraceAutomation([CallerMemberName] string method = null)
        {
            this.method = method;
            Trace.WriteLine("Automation enter " + method);
        }

        /// <summary>Traces the call with its arguments, formatted.</summary>
        public MethodTraceAutomation(string format, params object[] args)
            : this(string.Format(format, args))
        {
        }

        public void Dispose() { Trace.WriteLine("Automation leave " + method); }
    }
}
