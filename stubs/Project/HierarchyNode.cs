// Stand-in for Microsoft.VisualStudio.Project.HierarchyNode of the managed project framework (MPF):
// a node of the project tree (parent, children, siblings, item id, caption, project element) with
// the virtual hooks the safety project system overrides. Shell UI paths do nothing. A node closes
// with its project: its open document is closed through its document manager, then it is disposed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using IServiceProvider = System.IServiceProvider;

namespace Microsoft.VisualStudio.Project
{
    /// <summary>The children of a node, in tree order.</summary>
    public class HierarchyNodeChildIterator : IEnumerable<HierarchyNode>
    {
        private readonly HierarchyNode parent;
        public HierarchyNodeChildIterator(HierarchyNode parent) { this.parent = parent; }

        public IEnumerator<HierarchyNode> GetEnumerator()
        {
            for (HierarchyNode child = parent.FirstChild; child != null; child = child.NextSibling)
                yield return child;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class HierarchyNode : IVsUIHierarchy, IDisposable
    {
        /// <summary>Window kind of the solution explorer.</summary>
        public static readonly Guid SolutionExplorer = new Guid("3AE79031-E1BC-11D0-8F78-00A0C9110057");
        public const int NoImage = -1;

        public enum DropEffect { None, Copy = 1, Move = 2, Link = 4 }

        private ProjectNode projectMgr;
        private ProjectElement itemNode;
        private HierarchyNode parentNode, nextSibling, firstChild, lastChild;
        private NodeProperties nodeProperties;
        private bool isExpanded;
        private bool hasDesigner;
        protected bool isDisposed;

        protected HierarchyNode()
        {
            IsExpanded = true;
        }

        protected HierarchyNode(ProjectNode root, ProjectElement element) : this()
        {
            projectMgr = root;
            itemNode = element;
            ID = root.ItemIdMap.Add(this);
        }

        protected HierarchyNode(ProjectNode root) : this(root, new ProjectElement(root, null, true)) { }

        public uint ID { get; internal set; }
        public ProjectNode ProjectMgr { get { return projectMgr; } set { projectMgr = value; } }
        public ProjectElement ItemNode { get { return itemNode; } set { itemNode = value; } }
        public HierarchyNode Parent { get { return parentNode; } set { parentNode = value; } }
        public HierarchyNode NextSibling { get { return nextSibling; } set { nextSibling = value; } }
        public HierarchyNode FirstChild { get { return firstChild; } set { firstChild = value; } }
        public HierarchyNode LastChild { get { return lastChild; } set { lastChild = value; } }
        public bool IsExpanded { get { return isExpanded; } set { isExpanded = value; } }
        public bool HasDesigner { get { return hasDesigner; } set { hasDesigner = value; } }
        public bool IsDisposed => isDisposed;
        public virtual bool IsNonMemberItem => false;
        public bool IsHidden { get; set; }
        public virtual string VirtualNodeName => string.Empty;
        public virtual int SortPriority => 500;
        public virtual int MenuCommandId => VsMenus.IDM_VS_CTXT_NOCOMMANDS;
        public virtual int ImageIndex => NoImage;
        public virtual Guid ItemTypeGuid => Guid.Empty;
        public abstract string Url { get; }
        public abstract string Caption { get; }
        public virtual string GetEditLabel() => null;
        public bool ExcludeNodeFromScc { get; set; }

        public event EventHandler<HierarchyNodeEventArgs> OnChildAdded;
        public event EventHandler<HierarchyNodeEventArgs> OnChildRemoved;
        public object UserContext { get; set; }

        public HierarchyNode PreviousSibling
        {
            get
            {
                if (parentNode == null) return null;
                HierarchyNode prev = null;
                for (HierarchyNode child = parentNode.firstChild; child != null && child != this; child = child.nextSibling)
                    prev = child;
                return prev;
            }
        }

        public HierarchyNode FirstVisibleChild
        {
            get
            {
                HierarchyNode child = firstChild;
                while (child != null && child.IsHidden) child = child.nextSibling;
                return child;
            }
        }

        public HierarchyNode NextVisibleSibling
        {
            get
            {
                HierarchyNode sibling = nextSibling;
                while (sibling != null && sibling.IsHidden) sibling = sibling.nextSibling;
                return sibling;
            }
        }

        public HierarchyNode PreviousVisibleSibling
        {
            get
            {
                if (parentNode == null) return null;
                HierarchyNode prev = null;
                for (HierarchyNode child = parentNode.FirstVisibleChild; child != null && child != this; child = child.NextVisibleSibling)
                    prev = child;
                return prev;
            }
        }

        public NodeProperties NodeProperties
        {
            get
            {
                if (nodeProperties == null) nodeProperties = CreatePropertiesObject();
                return nodeProperties;
            }
        }

        protected virtual NodeProperties CreatePropertiesObject() => null;

        /// <summary>Adds a child in sort order and tells the hierarchy event sinks.</summary>
        public virtual void AddChild(HierarchyNode node)
        {
            if (node == null) throw new ArgumentNullException(nameof(node));
            HierarchyNode previous = null;
            for (HierarchyNode n = firstChild; n != null; n = n.nextSibling)
            {
                if (ProjectMgr != null && ProjectMgr.CompareNodes(node, n) > 0) break;
                previous = n;
            }
            node.parentNode = this;
            if (previous != null)
            {
                node.nextSibling = previous.nextSibling;
                previous.nextSibling = node;
                if (previous == lastChild) lastChild = node;
            }
            else
            {
                if (lastChild == null) lastChild = node;
                node.nextSibling = firstChild;
                firstChild = node;
            }
            OnItemAdded(this, node);
            OnChildAdded?.Invoke(this, new HierarchyNodeEventArgs(node));
        }

        public virtual void RemoveChild(HierarchyNode node)
        {
            if (node == null) throw new ArgumentNullException(nameof(node));
            ProjectMgr?.ItemIdMap.Remove(node);
            HierarchyNode last = null;
            for (HierarchyNode n = firstChild; n != null; n = n.nextSibling)
            {
                if (n == node)
                {
                    if (last != null) last.nextSibling = n.nextSibling;
                    if (n == firstChild) firstChild = n.nextSibling;
                    if (n == lastChild) lastChild = last;
                    node.nextSibling = null;
                    OnChildRemoved?.Invoke(this, new HierarchyNodeEventArgs(node));
                    return;
                }
                last = n;
            }
            throw new InvalidOperationException("Node not found");
        }

        /// <summary>Removes the node from the hierarchy and the project file, its file from disk if asked.</summary>
        public virtual void Remove(bool removeFromStorage)
        {
            // This stub never asks the project's document tracker whether the file may be removed,
            // and it never closes the node's open document through its document manager before
            // removing it; the managed project framework's Remove does both first and stops if
            // either is refused.
            string documentToRemove = GetMkDocument();
            for (HierarchyNode child = firstChild; child != null; )
            {
                HierarchyNode next = child.nextSibling;
                child.Remove(removeFromStorage);
                child = next;
            }
            if (ItemNode != null && !ItemNode.IsVirtual) ItemNode.RemoveFromProjectFile();
            if (removeFromStorage) DeleteFromStorage(documentToRemove);
            OnItemDeleted();
            parentNode?.RemoveChild(this);
            ProjectMgr?.SetProjectFileDirty(true);
            Dispose();
        }

        protected virtual void DeleteFromStorage(string path) { }

        public virtual void OnItemDeleted()
        {
            ProjectMgr?.RaiseItemDeleted(this);
        }

        public virtual void OnItemAdded(HierarchyNode parent, HierarchyNode child)
        {
            ProjectMgr?.RaiseItemAdded(parent, child);
        }

        public virtual void OnItemsAppended(HierarchyNode parent)
        {
            ProjectMgr?.RaiseItemsAppended(parent);
        }

        /// <summary>Tells the shell to read the children of a node again, of every node below it when recursive.</summary>
        public virtual void OnInvalidateItems(HierarchyNode parent, bool recursive)
        {
            ProjectMgr?.RaiseInvalidateItems(parent);
            if (!recursive) return;
            for (HierarchyNode child = parent.FirstChild; child != null; child = child.NextSibling)
                if (child.FirstChild != null) OnInvalidateItems(child, true);
        }

        public virtual void ReDraw(UIHierarchyElement element)
        {
            // The element argument is ignored here and a caption change is always raised. The
            // managed project framework's ReDraw tells each hierarchy event sink about an icon,
            // caption or source-control state change, according to the flags that are set. So the
            // icon redraw from RefreshReference reaches listeners here only as a caption change.
            ProjectMgr?.RaisePropertyChanged(this, (int)__VSHPROPID.VSHPROPID_Caption);
        }

        public virtual void OnPropertyChanged(HierarchyNode node, int propid, uint flags)
        {
            // The flags argument goes no further in this stub; the managed project framework
            // passes it on to each hierarchy event sink.
            ProjectMgr?.RaisePropertyChanged(node, propid);
        }

        /// <summary>Finds a direct or deeper child by its moniker or caption.</summary>
        public HierarchyNode FindChild(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            for (HierarchyNode child = firstChild; child != null; child = child.nextSibling)
            {
                if (!string.IsNullOrEmpty(child.VirtualNodeName) && string.Equals(child.VirtualNodeName, name, StringComparison.OrdinalIgnoreCase))
                    return child;
                string doc = child.GetMkDocument();
                if (!string.IsNullOrEmpty(doc) && NativeMethods.IsSamePath(doc, name))
                    return child;
                HierarchyNode found = child.FindChild(name);
                if (found != null) return found;
            }
            return null;
        }

        public IEnumerable<T> AllDescendants<T>() where T : HierarchyNode
        {
            for (HierarchyNode child = firstChild; child != null; child = child.nextSibling)
            {
                if (child is T t) yield return t;
                foreach (T d in child.AllDescendants<T>()) yield return d;
            }
        }

        public virtual string GetMkDocument() => string.Empty;

        /// <summary>The caption up to its first dot: the name related files and references use.</summary>
        public virtual string GetRelationalName()
        {
            string caption = Caption ?? string.Empty;
            int dot = caption.IndexOf('.');
            return dot < 0 ? caption : caption.Substring(0, dot);
        }

        /// <summary>Renames the item on disk and in the project file; nodes without storage have nothing to rename.</summary>
        public virtual void RenameItem(string oldName, string newName) { }
        public virtual DocumentManager GetDocumentManager() => null;
        public virtual object GetIconHandle(bool open) => null;
        public virtual object GetAutomationObject() => null;
        public virtual string GetClassName() => GetType().Name;
        public virtual int SetEditLabel(string label) => VSConstants.E_NOTIMPL;
        public virtual void ReloadItem(uint reserved) { }
        public virtual void IgnoreItemFileChanges(bool ignoreFlag) { }
        protected virtual bool CanShowDefaultIcon() => false;
        protected virtual void DoDefaultAction() { }
        protected virtual bool CanDeleteItem(__VSDELETEITEMOPERATION deleteOperation)
            => ProjectMgr != null && ProjectMgr.CanProjectDeleteItems;

        public virtual object GetProperty(int propId)
        {
            // Only the ten properties below are answered, and every other id yields null, which
            // the item-id GetProperty turns into DISP_E_MEMBERNOTFOUND; the managed project
            // framework's node also answers properties such as the icon handle, sort priority and
            // type name.
            switch ((__VSHPROPID)propId)
            {
                case __VSHPROPID.VSHPROPID_Caption: return Caption;
                case __VSHPROPID.VSHPROPID_Name: return Caption;
                case __VSHPROPID.VSHPROPID_Parent: return parentNode == null ? VSConstants.VSITEMID_NIL : parentNode.ID;
                case __VSHPROPID.VSHPROPID_FirstChild: return firstChild == null ? VSConstants.VSITEMID_NIL : firstChild.ID;
                case __VSHPROPID.VSHPROPID_NextSibling: return nextSibling == null ? VSConstants.VSITEMID_NIL : nextSibling.ID;
                case __VSHPROPID.VSHPROPID_Expanded: return IsExpanded;
                case __VSHPROPID.VSHPROPID_SaveName: return Url;
                case __VSHPROPID.VSHPROPID_ExtObject: return GetAutomationObject();
                case __VSHPROPID.VSHPROPID_BrowseObject: return NodeProperties;
                case __VSHPROPID.VSHPROPID_UserContext: return UserContext;
            }
            return null;
        }

        public virtual int SetProperty(int propid, object value)
        {
            switch ((__VSHPROPID)propid)
            {
                case __VSHPROPID.VSHPROPID_Expanded: IsExpanded = Convert.ToBoolean(value); return VSConstants.S_OK;
                case __VSHPROPID.VSHPROPID_EditLabel: return SetEditLabel((string)value);
            }
            return VSConstants.DISP_E_MEMBERNOTFOUND;
        }

        public virtual int SetGuidProperty(int propid, ref Guid guid) => VSConstants.DISP_E_MEMBERNOTFOUND;
        public virtual int GetGuidProperty(int propid, out Guid guid)
        {
            guid = Guid.Empty;
            if (propid == (int)__VSHPROPID.VSHPROPID_TypeGuid) { guid = ItemTypeGuid; return VSConstants.S_OK; }
            return VSConstants.DISP_E_MEMBERNOTFOUND;
        }

        public object GetService(Type type) => ProjectMgr?.Site?.GetService(type);

        #region commands (shell UI: the node answers, nothing is shown)
        protected virtual int QueryStatusOnNode(Guid cmdGroup, uint cmd, IntPtr pCmdText, ref QueryStatusResult result)
        {
            if (cmdGroup == VsMenus.guidStandardCommandSet97 && cmd == (uint)VSConstants.VSStd97CmdID.Delete && CanDeleteItem(__VSDELETEITEMOPERATION.DELITEMOP_DeleteFromStorage))
            {
                result |= QueryStatusResult.SUPPORTED | QueryStatusResult.ENABLED;
                return VSConstants.S_OK;
            }
            return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
        }

        protected virtual int ExecCommandOnNode(Guid cmdGroup, uint cmd, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
            => (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;

        /// <summary>Shows a context menu through the shell.</summary>
        protected int ShowContextMenu(int menuId, Guid menuGroup, POINTS points)
        {
            IVsUIShell shell = GetService(typeof(SVsUIShell)) as IVsUIShell;
            if (shell == null) return VSConstants.S_OK;
            POINTS[] pnts = { points };
            return shell.ShowContextMenu(0, ref menuGroup, menuId, pnts, null);
        }

        /// <summary>
        /// This stub shows nothing; the managed project framework's node picks a context menu from
        /// the selected nodes' menu ids and shows it through the shell.
        /// </summary>
        protected virtual int DisplayContextMenu(IList<HierarchyNode> selectedNodes, IntPtr pointerToVariant) => VSConstants.S_OK;

        /// <summary>
        /// Both of these return S_OK and do nothing in this stub, whereas the managed project
        /// framework opens the add-item dialog and creates a new folder node.
        /// </summary>
        protected virtual int AddItemToHierarchy(HierarchyAddType addType) => VSConstants.S_OK;
        protected virtual int AddNewFolder() => VSConstants.S_OK;

        /// <summary>Runs a command on this node the way the shell would.</summary>
        public virtual int ExecCommand(Guid cmdGroup, uint cmd, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
            => ExecCommandOnNode(cmdGroup, cmd, nCmdexecopt, pvaIn, pvaOut);

        public virtual int QueryStatusCommand(Guid cmdGroup, uint cmd, IntPtr pCmdText, ref QueryStatusResult result)
            => QueryStatusOnNode(cmdGroup, cmd, pCmdText, ref result);
        #endregion

        #region drag and drop / delete (hierarchy level; the node tree answers)
        /// <summary>
        /// These drag-and-drop members clear the effect to 0 or leave it as it is, so a drop never
        /// copies or moves anything; the managed project framework works out a copy or move from
        /// the dragged items and adds them to the project.
        /// </summary>
        public virtual int DragEnter(IDataObject pDataObject, uint grfKeyState, uint itemid, ref uint pdwEffect) { pdwEffect = 0; return VSConstants.S_OK; }
        public virtual int DragLeave() => VSConstants.S_OK;
        public virtual int DragOver(uint grfKeyState, uint itemid, ref uint pdwEffect) => VSConstants.S_OK;
        public virtual int Drop(IDataObject pDataObject, uint grfKeyState, uint itemid, ref uint pdwEffect) { pdwEffect = 0; return VSConstants.S_OK; }
        public virtual int OnDropNotify(int fDropped, uint dwEffects) => VSConstants.S_OK;
        protected virtual bool CanTargetNodeAcceptDrop(uint itemId) => true;

        public virtual int QueryDeleteItem(uint delItemOp, uint itemId, out int candelete)
        {
            HierarchyNode node = ProjectMgr?.NodeFromItemId(itemId);
            candelete = node != null && node.CanDeleteItem((__VSDELETEITEMOPERATION)delItemOp) ? 1 : 0;
            return VSConstants.S_OK;
        }

        public virtual int DeleteItem(uint delItemOp, uint itemId)
        {
            HierarchyNode node = ProjectMgr?.NodeFromItemId(itemId);
            if (node == null) return VSConstants.E_INVALIDARG;
            node.Remove((__VSDELETEITEMOPERATION)delItemOp == __VSDELETEITEMOPERATION.DELITEMOP_DeleteFromStorage);
            return VSConstants.S_OK;
        }

        public virtual int QueryDeleteItems(uint cItems, uint dwDelItemOp, uint[] itemid, bool[] pfCanDelete)
        {
            for (int i = 0; i < cItems; i++)
            {
                QueryDeleteItem(dwDelItemOp, itemid[i], out int can);
                pfCanDelete[i] = can != 0;
            }
            return VSConstants.S_OK;
        }

        public virtual int DeleteItems(uint cItems, uint dwDelItemOp, uint[] itemid, uint dwFlags)
        {
            for (int i = 0; i < cItems; i++) DeleteItem(dwDelItemOp, itemid[i]);
            return VSConstants.S_OK;
        }
        #endregion

        #region IVsUIHierarchy: the shell's view of the node tree (answered by the project's nodes)
        int IVsHierarchy.SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp) => ProjectMgr.SetSite(psp);
        int IVsUIHierarchy.SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp) => ProjectMgr.SetSite(psp);
        int IVsHierarchy.Close() => ProjectMgr == this ? ProjectMgr.Close() : VSConstants.S_OK;
        int IVsUIHierarchy.Close() => ((IVsHierarchy)this).Close();
        int IVsHierarchy.AdviseHierarchyEvents(IVsHierarchyEvents sink, out uint cookie) => ProjectMgr.AdviseHierarchyEvents(sink, out cookie);
        int IVsUIHierarchy.AdviseHierarchyEvents(IVsHierarchyEvents sink, out uint cookie) => ProjectMgr.AdviseHierarchyEvents(sink, out cookie);
        int IVsHierarchy.UnadviseHierarchyEvents(uint cookie) => ProjectMgr.UnadviseHierarchyEvents(cookie);
        int IVsUIHierarchy.UnadviseHierarchyEvents(uint cookie) => ProjectMgr.UnadviseHierarchyEvents(cookie);

        int IVsHierarchy.GetSite(out Microsoft.VisualStudio.OLE.Interop.IServiceProvider sp)
        {
            sp = ProjectMgr.Site == null ? null : ProjectMgr.Site.GetService(typeof(Microsoft.VisualStudio.OLE.Interop.IServiceProvider)) as Microsoft.VisualStudio.OLE.Interop.IServiceProvider;
            return VSConstants.S_OK;
        }

        int IVsHierarchy.QueryClose(out int pfCanClose) { pfCanClose = 1; return VSConstants.S_OK; }

        int IVsHierarchy.GetGuidProperty(uint itemid, int propid, out Guid pguid)
        {
            HierarchyNode node = ProjectMgr.NodeFromItemId(itemid);
            if (node == null) { pguid = Guid.Empty; return VSConstants.E_INVALIDARG; }
            return node.GetGuidProperty(propid, out pguid);
        }

        int IVsHierarchy.SetGuidProperty(uint itemid, int propid, ref Guid rguid)
        {
            HierarchyNode node = ProjectMgr.NodeFromItemId(itemid);
            return node == null ? VSConstants.E_INVALIDARG : node.SetGuidProperty(propid, ref rguid);
        }

        public int GetProperty(uint itemid, int propid, out object pvar)
        {
            HierarchyNode node = ProjectMgr.NodeFromItemId(itemid);
            pvar = node?.GetProperty(propid);
            return pvar == null ? VSConstants.DISP_E_MEMBERNOTFOUND : VSConstants.S_OK;
        }

        int IVsHierarchy.SetProperty(uint itemid, int propid, object var)
        {
            HierarchyNode node = ProjectMgr.NodeFromItemId(itemid);
            return node == null ? VSConstants.E_INVALIDARG : node.SetProperty(propid, var);
        }

        int IVsHierarchy.GetNestedHierarchy(uint itemid, ref Guid iidHierarchyNested, out IntPtr ppHierarchyNested, out uint pitemidNested)
        {
            ppHierarchyNested = IntPtr.Zero;
            pitemidNested = VSConstants.VSITEMID_NIL;
            return VSConstants.E_FAIL;
        }

        int IVsHierarchy.GetCanonicalName(uint itemid, out string pbstrName)
        {
            HierarchyNode node = ProjectMgr.NodeFromItemId(itemid);
            pbstrName = node?.GetMkDocument();
            return node == null ? VSConstants.E_INVALIDARG : VSConstants.S_OK;
        }

        int IVsHierarchy.ParseCanonicalName(string pszName, out uint pitemid) => ProjectMgr.ParseCanonicalName(pszName, out pitemid);

        int IVsHierarchy.Unused0() => VSConstants.E_NOTIMPL;
        int IVsHierarchy.Unused1() => VSConstants.E_NOTIMPL;
        int IVsHierarchy.Unused2() => VSConstants.E_NOTIMPL;
        int IVsHierarchy.Unused3() => VSConstants.E_NOTIMPL;
        int IVsHierarchy.Unused4() => VSConstants.E_NOTIMPL;
        int IVsUIHierarchy.GetSite(out Microsoft.VisualStudio.OLE.Interop.IServiceProvider sp) => ((IVsHierarchy)this).GetSite(out sp);
        int IVsUIHierarchy.QueryClose(out int pfCanClose) => ((IVsHierarchy)this).QueryClose(out pfCanClose);
        int IVsUIHierarchy.GetGuidProperty(uint itemid, int propid, out Guid pguid) => ((IVsHierarchy)this).GetGuidProperty(itemid, propid, out pguid);
        int IVsUIHierarchy.SetGuidProperty(uint itemid, int propid, ref Guid rguid) => ((IVsHierarchy)this).SetGuidProperty(itemid, propid, ref rguid);
        int IVsUIHierarchy.GetProperty(uint itemid, int propid, out object pvar) => ((IVsHierarchy)this).GetProperty(itemid, propid, out pvar);
        int IVsUIHierarchy.SetProperty(uint itemid, int propid, object var) => ((IVsHierarchy)this).SetProperty(itemid, propid, var);
        int IVsUIHierarchy.GetNestedHierarchy(uint itemid, ref Guid iid, out IntPtr pp, out uint nested) => ((IVsHierarchy)this).GetNestedHierarchy(itemid, ref iid, out pp, out nested);
        int IVsUIHierarchy.GetCanonicalName(uint itemid, out string name) => ((IVsHierarchy)this).GetCanonicalName(itemid, out name);
        int IVsUIHierarchy.ParseCanonicalName(string name, out uint itemid) => ((IVsHierarchy)this).ParseCanonicalName(name, out itemid);
        int IVsUIHierarchy.Unused0() => VSConstants.E_NOTIMPL;
        int IVsUIHierarchy.Unused1() => VSConstants.E_NOTIMPL;
        int IVsUIHierarchy.Unused2() => VSConstants.E_NOTIMPL;
        int IVsUIHierarchy.Unused3() => VSConstants.E_NOTIMPL;
        int IVsUIHierarchy.Unused4() => VSConstants.E_NOTIMPL;

        int IVsUIHierarchy.QueryStatusCommand(uint itemid, ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            HierarchyNode node = ProjectMgr.NodeFromItemId(itemid);
            return node == null ? VSConstants.E_INVALIDARG : node.QueryStatus(ref pguidCmdGroup, cCmds, prgCmds, pCmdText);
        }

        int IVsUIHierarchy.ExecCommand(uint itemid, ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            HierarchyNode node = ProjectMgr.NodeFromItemId(itemid);
            return node == null ? VSConstants.E_INVALIDARG : node.ExecCommand(pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
        }
        #endregion

        #region IOleCommandTarget-like entry points
        public virtual int QueryStatus(ref Guid guidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            for (int i = 0; i < cCmds; i++)
            {
                QueryStatusResult result = QueryStatusResult.NOTSUPPORTED;
                QueryStatusOnNode(guidCmdGroup, prgCmds[i].cmdID, pCmdText, ref result);
                prgCmds[i].cmdf = (uint)result;
            }
            return VSConstants.S_OK;
        }

        public virtual int Exec(ref Guid guidCmdGroup, uint nCmdId, uint nCmdExecOpt, IntPtr pvaIn, IntPtr pvaOut)
            => ExecCommandOnNode(guidCmdGroup, nCmdId, nCmdExecOpt, pvaIn, pvaOut);
        #endregion

        /// <summary>Closes the node's open document and disposes the node.</summary>
        public virtual int Close()
        {
            // If the document manager's Close throws, the exception propagates and Dispose is not
            // reached; the managed project framework's Close catches the exception and disposes
            // the node in a finally block.
            GetDocumentManager()?.Close(__FRAMECLOSE.FRAMECLOSE_PromptSave);
            Dispose(true);
            return VSConstants.S_OK;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            isDisposed = true;
        }
    }
}
