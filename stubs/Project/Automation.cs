// Stand-in for Microsoft.VisualStudio.Project.Automation of the managed project framework: the
// automation (EnvDTE) objects of a project and its items, read from the node tree, and the
// AutomationScope that marks a call as coming from automation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using EnvDTE;
using Microsoft.VisualStudio.Shell.Interop;
using IServiceProvider = System.IServiceProvider;

namespace Microsoft.VisualStudio.Project.Automation
{
    /// <summary>Marks the calls inside it as automation calls for the shell's extensibility service.</summary>
    public class AutomationScope : IDisposable
    {
        private IVsExtensibility3 extensibility;
        private bool inAutomation;

        public AutomationScope(IServiceProvider provider)
        {
            if (provider == null) throw new ArgumentNullException(nameof(provider));
            // Where the extensibility service is missing, this stub leaves the scope inactive and
            // ExitAutomation does nothing, whereas the framework's AutomationScope throws
            // InvalidOperationException.
            extensibility = provider.GetService(typeof(EnvDTE.IVsExtensibility)) as IVsExtensibility3;
            if (extensibility != null)
            {
                extensibility.EnterAutomationFunction();
                inAutomation = true;
            }
        }

        public IVsExtensibility3 Extensibility => extensibility;

        public void ExitAutomation()
        {
            if (inAutomation)
            {
                extensibility.ExitAutomationFunction();
                inAutomation = false;
            }
        }

        public void Dispose()
        {
            ExitAutomation();
            extensibility = null;
        }
    }

    [ComVisible(true)]
    public class OAProject : EnvDTE.Project
    {
        private readonly ProjectNode project;

        public OAProject(ProjectNode project)
        {
            this.project = project;
        }

        public ProjectNode Project => project;

        public virtual string Name
        {
            get { return project.Caption; }
            set { project.SetEditLabel(value); }
        }

        public virtual string FileName => project.Url;
        public virtual string FullName => project.Url;
        public virtual string UniqueName => project.Url;
        public virtual string Kind => project.ProjectGuid.ToString("B");
        public virtual object Object => null;
        public virtual ProjectItems ProjectItems => new OAProjectItems(this, project);
        public virtual bool IsDirty
        {
            get { return project.IsProjectFileDirty; }
            set { project.SetProjectFileDirty(value); }
        }
        public virtual bool Saved
        {
            get { return !project.IsProjectFileDirty; }
            set { project.SetProjectFileDirty(!value); }
        }

        public virtual void Save(string FileName) => project.Save(FileName, 1, 0);
        public virtual void SaveAs(string NewFileName) => project.Save(NewFileName, 1, 0);
        public virtual void Delete() => project.Remove(false);

        public virtual DTE DTE => (DTE)project.Site?.GetService(typeof(DTE));
        public virtual Projects Collection => null;
        /// <summary>
        /// Properties is null in this stub, whereas the framework's project returns a collection of
        /// its properties.
        /// </summary>
        public virtual Properties Properties => null;
        public virtual CodeModel CodeModel => null;
        public virtual ConfigurationManager ConfigurationManager => null;
        public virtual Globals Globals => null;
        public virtual ProjectItem ParentProjectItem => null;
        public virtual object ExtenderNames => new string[0];
        public virtual string ExtenderCATID => string.Empty;
        public virtual object get_Extender(string ExtenderName) => null;
    }

    [ComVisible(true)]
    public class OAProjectItems : ProjectItems
    {
        private readonly OAProject project;
        private readonly HierarchyNode nodeWithItems;

        public OAProjectItems(OAProject project, HierarchyNode nodeWithItems)
        {
            this.project = project;
            this.nodeWithItems = nodeWithItems;
        }

        public HierarchyNode NodeWithItems => nodeWithItems;

        protected List<ProjectItem> GetListOfProjectItems()
        {
            List<ProjectItem> items = new List<ProjectItem>();
            for (HierarchyNode child = nodeWithItems.FirstChild; child != null; child = child.NextSibling)
                if (child.GetAutomationObject() is ProjectItem item) items.Add(item);
            return items;
        }

        public virtual int Count => GetListOfProjectItems().Count;

        /// <summary>An item by 1-based index or by name.</summary>
        public virtual ProjectItem Item(object index)
        {
            List<ProjectItem> items = GetListOfProjectItems();
            if (index is int i) return i >= 1 && i <= items.Count ? items[i - 1] : throw new ArgumentOutOfRangeException(nameof(index));
            string name = index as string;
            foreach (ProjectItem item in items)
                if (string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase)) return item;
            throw new ArgumentException("No item " + name, nameof(index));
        }

        public virtual IEnumerator GetEnumerator() => GetListOfProjectItems().GetEnumerator();

        public virtual ProjectItem AddFromFile(string FileName)
        {
            HierarchyNode node = nodeWithItems.ProjectMgr.AddNewFileNodeToHierarchy(nodeWithItems, FileName);
            return node.GetAutomationObject() as ProjectItem;
        }

        public virtual ProjectItem AddFromTemplate(string FileName, string Name)
        {
            var result = new Microsoft.VisualStudio.Shell.Interop.VSADDRESULT[1];
            nodeWithItems.ProjectMgr.AddItem(nodeWithItems.ID, Microsoft.VisualStudio.Shell.Interop.VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE, Name, 1, new[] { FileName }, IntPtr.Zero, result);
            return nodeWithItems.FindChild(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(nodeWithItems.GetMkDocument() ?? string.Empty), Name))?.GetAutomationObject() as ProjectItem;
        }

        public virtual ProjectItem AddFolder(string Name, string Kind)
        {
            HierarchyNode node = nodeWithItems.ProjectMgr.CreateFolderNodes(string.IsNullOrEmpty(nodeWithItems.VirtualNodeName) ? Name : System.IO.Path.Combine(nodeWithItems.VirtualNodeName, Name));
            return node.GetAutomationObject() as ProjectItem;
        }

        public virtual ProjectItem AddFromDirectory(string Directory) => throw new NotImplementedException();
        public virtual ProjectItem AddFromFileCopy(string FilePath) => AddFromFile(FilePath);
        public virtual DTE DTE => project.DTE;
        public virtual object Parent => nodeWithItems.GetAutomationObject();
        public virtual string Kind => string.Empty;
        public virtual EnvDTE.Project ContainingProject => project;
    }

    [ComVisible(true)]
    public class OAProjectItem<T> : ProjectItem where T : HierarchyNode
    {
        private readonly OAProject project;
        private readonly T node;

        public OAProjectItem(OAProject project, T node)
        {
            this.project = project;
            this.node = node;
        }

        public T Node => node;
        public OAProject Project => project;

        public virtual string Name
        {
            get { return node.Caption; }
            set { node.SetEditLabel(value); }
        }

        public virtual object Object => node;
        public virtual ProjectItems ProjectItems => null;
        public virtual ProjectItems Collection => new OAProjectItems(project, node.Parent);
        public virtual EnvDTE.Project ContainingProject => project;
        public virtual short FileCount => 1;
        public virtual string get_FileNames(short index) => node.GetMkDocument();
        public virtual bool IsDirty { get { return false; } set { } }
        public virtual bool Saved { get { return true; } set { } }
        public virtual string Kind => node.ItemTypeGuid.ToString("B");
        public virtual void Delete() => node.Remove(true);
        public virtual void Remove() => node.Remove(false);
        public virtual void Save(string FileName) { }
        public virtual bool SaveAs(string NewFileName) => false;
        public virtual Window Open(string ViewKind) => null;
        public virtual void ExpandView() { }
        public virtual DTE DTE => project.DTE;
        public virtual Properties Properties => null;
        public virtual FileCodeModel FileCodeModel => null;
        public virtual Document Document => null;
        public virtual EnvDTE.Project SubProject => null;
        public virtual ConfigurationManager ConfigurationManager => null;
        public virtual object ExtenderNames => new string[0];
        public virtual string ExtenderCATID => string.Empty;
        public virtual object get_Extender(string ExtenderName) => null;
        public virtual bool get_IsOpen(string ViewKind) => false;
    }

    [ComVisible(true)]
    public class OAFileItem : OAProjectItem<FileNode>
    {
        /// <summary>
        /// Unlike the framework's OAFileItem, this one overrides neither Open, Save nor get_IsOpen.
        /// Opening a file therefore gives null, saving does nothing, and no view counts as open.
        /// IsDirty and Saved keep the fixed values of the base class and ignore what is set.
        /// </summary>
        public OAFileItem(OAProject project, FileNode node) : base(project, node) { }
        public override ProjectItems ProjectItems => new OAProjectItems(Project, Node);
    }

    [ComVisible(true)]
    public class OAFolderItem : OAProjectItem<FolderNode>
    {
        public OAFolderItem(OAProject project, FolderNode node) : base(project, node) { }
        public override ProjectItems ProjectItems => new OAProjectItems(Project, Node);
        public override ProjectItems Collection => new OAProjectItems(Project, Node.Parent);
    }
}
