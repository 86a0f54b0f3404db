// Stand-in for the node kinds of the managed project framework (Microsoft.VisualStudio.Project):
// FileNode, DependentFileNode, FolderNode, ReferenceContainerNode, ReferenceNode and the
// IReferenceContainer interface. Files and folders are kept on disk and in the MSBuild file;
// rename moves the file and the item include.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using MSBuild = Microsoft.Build.Evaluation;

namespace Microsoft.VisualStudio.Project
{
    public class FileNode : HierarchyNode
    {
        public FileNode(ProjectNode root, ProjectElement element) : base(root, element) { }

        public string FileName
        {
            get { return Caption; }
            set { SetEditLabel(value); }
        }

        public override string Url
        {
            get
            {
                string include = ItemNode.GetMetadata(ProjectFileConstants.Include);
                if (string.IsNullOrEmpty(include)) return string.Empty;
                return Path.IsPathRooted(include) ? include : Path.Combine(ProjectMgr.ProjectFolder, include);
            }
        }

        public override string Caption => Path.GetFileName(ItemNode.GetMetadata(ProjectFileConstants.Include));
        public override string GetMkDocument() => Url;
        public override string GetEditLabel() => Caption;
        public override DocumentManager GetDocumentManager() => new FileDocumentManager(this);
        public override int MenuCommandId => VsMenus.IDM_VS_CTXT_ITEMNODE;
        public override Guid ItemTypeGuid => VSConstants.GUID_ItemType_PhysicalFile;
        public virtual bool IsLink => false;
        /// <summary>A child named after its parent ("A.x" under "A.y") follows the parent's renames.</summary>
        public bool HasParentNodeNameRelation { get; set; }
        public virtual string NameRelationSeparator => ".";

        /// <summary>The part of the file name from the first relation separator on.</summary>
        public virtual string GetRelationNameExtension()
        {
            string name = Caption;
            int i = name.IndexOf(NameRelationSeparator, StringComparison.Ordinal);
            return i < 0 ? string.Empty : name.Substring(i);
        }

        public bool IsFileOnDisk(string path) => File.Exists(path);

        protected override NodeProperties CreatePropertiesObject() => new FileNodeProperties(this);

        public override object GetIconHandle(bool open) => ProjectMgr.ImageHandler.GetIconHandle(ImageIndex);

        protected override void DeleteFromStorage(string path)
        {
            if (File.Exists(path))
            {
                File.SetAttributes(path, FileAttributes.Normal);
                File.Delete(path);
            }
        }

        /// <summary>Renames the file on disk and in the project file to the new label.</summary>
        public override int SetEditLabel(string label)
        {
            if (string.IsNullOrEmpty(label)) return VSConstants.E_INVALIDARG;
            string oldName = Url;
            string newName = Path.Combine(Path.GetDirectoryName(oldName), label);
            if (string.Equals(oldName, newName, StringComparison.Ordinal)) return VSConstants.S_OK;
            if (Utilities.IsFileNameInvalid(label)) throw new InvalidOperationException(SR.GetString(SR.ErrorInvalidFileName, label));
            if (QueryRenameItem(oldName, newName) != QueryRenameItemResult.CanRename) return VSConstants.S_FALSE;
            RenameItem(oldName, newName);
            return VSConstants.S_OK;
        }

        public virtual QueryRenameItemResult QueryRenameItem(string oldName, string newName)
        {
            if (!NativeMethods.IsSamePath(oldName, newName) && File.Exists(newName)) return QueryRenameItemResult.Error;
            QueryRenameItemResult children = QueryRenameChildNodes(newName);
            return children == QueryRenameItemResult.Continue ? QueryRenameItemResult.CanRename : children;
        }

        protected virtual QueryRenameItemResult QueryRenameChildNodes(string newFilename) => QueryRenameItemResult.Continue;

        /// <summary>Moves the file and renames the include; dependent children follow their parent.</summary>
        public override void RenameItem(string oldFileName, string newFileName)
        {
            if (File.Exists(oldFileName) && !NativeMethods.IsSamePath(oldFileName, newFileName)) File.Move(oldFileName, newFileName);
            else if (File.Exists(oldFileName) && !string.Equals(oldFileName, newFileName, StringComparison.Ordinal))
            {
                string temp = oldFileName + ".rename";
                File.Move(oldFileName, temp);
                File.Move(temp, newFileName);
            }
            ItemNode.Rename(ProjectMgr.MakeRelative(newFileName));
            for (HierarchyNode child = FirstChild; child != null; child = child.NextSibling)
            {
                if (!(child is FileNode dep)) continue;
                dep.ItemNode.SetMetadata(ProjectFileConstants.DependentUpon, Path.GetFileName(newFileName));
                if (dep.HasParentNodeNameRelation)
                {
                    string baseName = Path.GetFileName(newFileName).Split(new[] { NameRelationSeparator }, StringSplitOptions.None)[0];
                    dep.RenameItem(dep.Url, Path.Combine(Path.GetDirectoryName(newFileName), baseName + dep.GetRelationNameExtension()));
                }
            }
            ReDraw(UIHierarchyElement.Caption);
            ProjectMgr.SetProjectFileDirty(true);
            ProjectMgr.Tracker.OnItemRenamed(oldFileName, newFileName, VSRENAMEFILEFLAGS.VSRENAMEFILEFLAGS_NoFlags);
        }
    }

    public class DependentFileNode : FileNode
    {
        public DependentFileNode(ProjectNode root, ProjectElement element) : base(root, element)
        {
            HasParentNodeNameRelation = false;
        }
        public override int ImageIndex => NoImage;
        protected override NodeProperties CreatePropertiesObject() => new DependentFileNodeProperties(this);
    }

    public class FolderNode : HierarchyNode
    {
        protected string virtualNodeName;

        public FolderNode(ProjectNode root, string relativePath, ProjectElement element) : base(root, element)
        {
            virtualNodeName = ProjectElement.ToLocalPath(relativePath).TrimEnd('\\', '/');
        }

        public override string Url => Path.Combine(ProjectMgr.ProjectFolder, virtualNodeName) + Path.DirectorySeparatorChar;
        public override string Caption => Path.GetFileName(virtualNodeName);
        public override string VirtualNodeName => virtualNodeName;
        public override string GetMkDocument() => Url;
        public override string GetEditLabel() => Caption;
        public override int SortPriority => 300;
        public override int MenuCommandId => VsMenus.IDM_VS_CTXT_FOLDERNODE;
        public override Guid ItemTypeGuid => VSConstants.GUID_ItemType_PhysicalFolder;

        protected override NodeProperties CreatePropertiesObject() => new FolderNodeProperties(this);

        /// <summary>
        /// This stub gives folders no icon; the managed project framework's FolderNode returns the
        /// open or closed folder icon from the project's image handler, chosen by the open
        /// argument.
        /// </summary>
        public override object GetIconHandle(bool open) => null;

        /// <summary>Creates the folder on disk.</summary>
        public virtual void CreateDirectory()
        {
            Directory.CreateDirectory(Url);
        }

        protected override void DeleteFromStorage(string path)
        {
            if (Directory.Exists(path)) Directory.Delete(path, true);
        }

        public override int SetEditLabel(string label)
        {
            if (string.IsNullOrEmpty(label)) return VSConstants.E_INVALIDARG;
            string oldPath = Url.TrimEnd('\\', '/');
            string newPath = Path.Combine(Path.GetDirectoryName(oldPath), label);
            if (string.Equals(oldPath, newPath, StringComparison.Ordinal)) return VSConstants.S_OK;
            if (QueryRenameItem(oldPath, newPath) != QueryRenameItemResult.CanRename) return VSConstants.S_FALSE;
            RenameItem(oldPath, newPath);
            return VSConstants.S_OK;
        }

        public virtual QueryRenameItemResult QueryRenameItem(string oldFolderPath, string newFolderPath)
        {
            if (!NativeMethods.IsSamePath(oldFolderPath, newFolderPath) && Directory.Exists(newFolderPath)) return QueryRenameItemResult.Error;
            return QueryRenameItemResult.CanRename;
        }

        /// <summary>Moves the folder and renames it and every item below it in the project file.</summary>
        public override void RenameItem(string oldFolderPath, string newFolderPath)
        {
            RenameDirectory(newFolderPath);
            string oldRelative = virtualNodeName;
            OnSetVirtualNodeName(ProjectMgr.MakeRelative(newFolderPath));
            if (!ItemNode.IsVirtual) ItemNode.Rename(virtualNodeName + Path.DirectorySeparatorChar);
            RenameChildren(this, oldRelative, virtualNodeName);
            ReDraw(UIHierarchyElement.Caption);
            ProjectMgr.SetProjectFileDirty(true);
        }

        /// <summary>Moves the folder on disk.</summary>
        protected virtual void RenameDirectory(string newPath)
        {
            string oldPath = Url.TrimEnd('\\', '/');
            if (Directory.Exists(oldPath) && !NativeMethods.IsSamePath(oldPath, newPath)) Directory.Move(oldPath, newPath);
        }

        /// <summary>Sets the project-relative path the folder stands for.</summary>
        protected void OnSetVirtualNodeName(string newVirtualNodeName)
        {
            virtualNodeName = newVirtualNodeName.TrimEnd('\\', '/');
        }

        private static void RenameChildren(HierarchyNode parent, string oldPrefix, string newPrefix)
        {
            for (HierarchyNode child = parent.FirstChild; child != null; child = child.NextSibling)
            {
                if (child is FolderNode folder)
                {
                    string old = folder.virtualNodeName;
                    folder.virtualNodeName = newPrefix + old.Substring(oldPrefix.Length);
                    if (!folder.ItemNode.IsVirtual) folder.ItemNode.Rename(folder.virtualNodeName + Path.DirectorySeparatorChar);
                }
                else if (child.ItemNode != null && !child.ItemNode.IsVirtual)
                {
                    string include = child.ItemNode.GetMetadata(ProjectFileConstants.Include);
                    if (include.StartsWith(oldPrefix, StringComparison.OrdinalIgnoreCase))
                        child.ItemNode.Rename(newPrefix + include.Substring(oldPrefix.Length));
                }
                RenameChildren(child, oldPrefix, newPrefix);
            }
        }
    }

    public interface IReferenceContainer
    {
        IList<ReferenceNode> EnumReferences();
        void LoadReferencesFromBuildProject(MSBuild.Project buildProject);
    }

    public class ReferenceContainerNode : HierarchyNode, IReferenceContainer
    {
        public const string ReferencesNodeVirtualName = "References";

        public ReferenceContainerNode(ProjectNode root) : base(root)
        {
            ExcludeNodeFromScc = true;
        }

        /// <summary>
        /// The managed project framework's container also lists COM references among its supported
        /// types; this stub loads only project and assembly references.
        /// </summary>
        protected virtual string[] SupportedReferenceTypes => new[] { ProjectFileConstants.ProjectReference, ProjectFileConstants.Reference };

        public override string Url => ReferencesNodeVirtualName;
        public override string Caption => SR.GetString(SR.ReferencesNodeName);
        public override string VirtualNodeName => ReferencesNodeVirtualName;
        public override int SortPriority => 200;
        public override int MenuCommandId => VsMenus.IDM_VS_CTXT_REFERENCEROOT;
        /// <summary>
        /// No icon in this stub, unlike the managed project framework's container, which returns
        /// the references-folder icon from the project's image handler.
        /// </summary>
        public override object GetIconHandle(bool open) => null;

        public IList<ReferenceNode> EnumReferences()
        {
            List<ReferenceNode> refs = new List<ReferenceNode>();
            for (HierarchyNode node = FirstChild; node != null; node = node.NextSibling)
                if (node is ReferenceNode r) refs.Add(r);
            return refs;
        }

        /// <summary>Creates a reference node for every item of a supported reference type.</summary>
        public void LoadReferencesFromBuildProject(MSBuild.Project buildProject)
        {
            foreach (string referenceType in SupportedReferenceTypes)
            {
                foreach (MSBuild.ProjectItem item in new List<MSBuild.ProjectItem>(buildProject.GetItems(referenceType)))
                {
                    ReferenceNode node = CreateReferenceNode(referenceType, new ProjectElement(ProjectMgr, item, false));
                    if (node != null) AddChild(node);
                }
            }
        }

        /// <summary>
        /// Returns null in this stub, so LoadReferencesFromBuildProject adds no nodes unless a
        /// subclass overrides it; the managed project framework's container builds a project,
        /// assembly or COM reference node here according to the reference type.
        /// </summary>
        protected virtual ReferenceNode CreateReferenceNode(string referenceType, ProjectElement element) => null;
    }

    public abstract class ReferenceNode : HierarchyNode
    {
        protected ReferenceNode(ProjectNode root, ProjectElement element) : base(root, element)
        {
            ExcludeNodeFromScc = true;
        }

        public override string Url => ItemNode.GetFullPathForElement();
        public override string Caption => Path.GetFileNameWithoutExtension(ItemNode.GetMetadata(ProjectFileConstants.Include));
        public override int MenuCommandId => VsMenus.IDM_VS_CTXT_REFERENCE;
        public override Guid ItemTypeGuid => Guid.Empty;

        protected override NodeProperties CreatePropertiesObject() => new ReferenceNodeProperties(this);

        protected virtual void BindReferenceData() { }

        /// <summary>Reads the reference data again and redraws the node.</summary>
        public virtual void RefreshReference()
        {
            BindReferenceData();
            ReDraw(UIHierarchyElement.Icon);
        }

        /// <summary>Writes the reference to the project file and adds it under the container.</summary>
        public virtual void AddReference()
        {
            // This stub adds the node without first looking for an existing reference to the same
            // target; the managed project framework's ReferenceNode does that check first and
            // returns early when it finds one.
            BindReferenceData();
            ReferenceContainerNode container = ProjectMgr.FindChild(ReferenceContainerNode.ReferencesNodeVirtualName) as ReferenceContainerNode;
            container?.AddChild(this);
            ProjectMgr.SetProjectFileDirty(true);
        }
    }
}
