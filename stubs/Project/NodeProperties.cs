// Stand-in for the browse objects of the managed project framework (Microsoft.VisualStudio.Project):
// NodeProperties and its file, folder, reference and project kinds, shown in the properties window.
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.Project
{
    [ComVisible(true)]
    public class NodeProperties
    {
        public NodeProperties(HierarchyNode node)
        {
            Node = node ?? throw new ArgumentNullException(nameof(node));
        }

        [Browsable(false)]
        [AutomationBrowsable(false)]
        public HierarchyNode Node { get; }

        [Browsable(false)]
        [AutomationBrowsable(false)]
        public virtual string Name => Node.Caption;

        public virtual string GetClassName() => GetType().Name;

        /// <summary>A metadata value of the node's project item.</summary>
        public string GetProperty(string name, string defaultValue)
        {
            if (Node.ItemNode == null) return defaultValue;
            string value = Node.ItemNode.GetMetadata(name);
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        public void SetProperty(string name, string value)
        {
            Node.ItemNode?.SetMetadata(name, value);
        }
    }

    /// <summary>
    /// This stub has no BuildAction property, unlike the framework's FileNodeProperties, which
    /// shows the item type under that name and sets it from the properties window.
    /// </summary>
    [ComVisible(true)]
    public class FileNodeProperties : NodeProperties
    {
        public FileNodeProperties(HierarchyNode node) : base(node) { }

        [SRCategory(SR.Misc)]
        [LocDisplayName("FileName")]
        [SRDescription(SR.FileNameDescription)]
        public string FileName
        {
            get { return Node.Caption; }
            set { Node.SetEditLabel(value); }
        }

        [SRCategory(SR.Misc)]
        [LocDisplayName("FullPath")]
        [SRDescription(SR.FullPathDescription)]
        public string FullPath => Node.Url;

        [Browsable(false)]
        public string Extension => Path.GetExtension(Node.Caption);

        public override string GetClassName() => SR.GetString(SR.FileProperties);
    }

    [ComVisible(true)]
    public class DependentFileNodeProperties : NodeProperties
    {
        public DependentFileNodeProperties(HierarchyNode node) : base(node) { }

        [SRCategory(SR.Misc)]
        [LocDisplayName("FileName")]
        public virtual string FileName => Node.Caption;

        [SRCategory(SR.Misc)]
        [LocDisplayName("FullPath")]
        public string FullPath => Node.Url;

        public override string GetClassName() => SR.GetString(SR.FileProperties);
    }

    [ComVisible(true)]
    public class FolderNodeProperties : NodeProperties
    {
        public FolderNodeProperties(HierarchyNode node) : base(node) { }

        [SRCategory(SR.Misc)]
        [LocDisplayName("FolderName")]
        public string FolderName
        {
            get { return Node.Caption; }
            set { Node.SetEditLabel(value); }
        }

        [Browsable(false)]
        [AutomationBrowsable(false)]
        public string FullPath => Node.Url;

        public override string GetClassName() => SR.GetString(SR.FolderProperties);
    }

    [ComVisible(true)]
    public class ReferenceNodeProperties : NodeProperties
    {
        public ReferenceNodeProperties(HierarchyNode node) : base(node) { }

        [SRCategory(SR.Misc)]
        [LocDisplayName("FullPath")]
        public virtual string FullPath => Node.Url;
    }

    [ComVisible(true)]
    public class ProjectNodeProperties : NodeProperties
    {
        public ProjectNodeProperties(ProjectNode node) : base(node) { }

        [SRCategory(SR.Misc)]
        [LocDisplayName("ProjectFolder")]
        public string ProjectFolder => ((ProjectNode)Node).ProjectFolder;

        [SRCategory(SR.Misc)]
        [LocDisplayName("ProjectFile")]
        public string ProjectFile => ((ProjectNode)Node).ProjectFile;

        public override string GetClassName() => SR.GetString("ProjectProperties");
    }
}
