// Stand-in for Microsoft.VisualStudio.Project.DocumentManager / FileDocumentManager and
// SolutionListener of the managed project framework: the open state of a node's document through
// the shell's running document table, opening it in an editor, and solution event listening.
// Without a shell (no services on the site) a document is reported closed and opening fails.
using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using IServiceProvider = System.IServiceProvider;

namespace Microsoft.VisualStudio.Project
{
    public class DocumentManager
    {
        private readonly HierarchyNode node;

        protected DocumentManager(HierarchyNode node)
        {
            this.node = node ?? throw new ArgumentNullException(nameof(node));
        }

        protected HierarchyNode Node => node;

        /// <summary>Whether the document is open, dirty, open through this project, its cookie and doc data.</summary>
        public void GetDocInfo(out bool isOpen, out bool isDirty, out bool isOpenedByUs, out uint docCookie, out IVsPersistDocData persistDocData)
        {
            isOpen = isDirty = isOpenedByUs = false;
            docCookie = 0u;
            persistDocData = null;
            IVsRunningDocumentTable rdt = node.ProjectMgr?.Site?.GetService(typeof(SVsRunningDocumentTable)) as IVsRunningDocumentTable;
            if (rdt == null) return;
            IntPtr docData = IntPtr.Zero;
            try
            {
                if (ErrorHandler.Failed(rdt.FindAndLockDocument((uint)_VSRDTFLAGS.RDT_NoLock, node.GetMkDocument(), out IVsHierarchy hier, out uint itemid, out docData, out docCookie))
                    || docCookie == 0u)
                    return;
                isOpen = true;
                isOpenedByUs = itemid == node.ID && hier != null && Utilities.IsSameComObject(hier, node.ProjectMgr);
                if (docData != IntPtr.Zero)
                {
                    persistDocData = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(docData) as IVsPersistDocData;
                    if (persistDocData != null && ErrorHandler.Succeeded(persistDocData.IsDocDataDirty(out int dirty))) isDirty = dirty != 0;
                }
            }
            finally
            {
                if (docData != IntPtr.Zero) System.Runtime.InteropServices.Marshal.Release(docData);
            }
        }

        public virtual int Open(ref Guid logicalView, IntPtr docDataExisting, out IVsWindowFrame windowFrame, WindowFrameShowAction windowFrameAction)
        {
            windowFrame = null;
            return VSConstants.E_NOTIMPL;
        }

        public virtual int Close(__FRAMECLOSE closeFlag)
        {
            GetDocInfo(out bool isOpen, out _, out _, out uint cookie, out _);
            if (!isOpen) return VSConstants.S_OK;
            IVsSolution solution = node.ProjectMgr?.Site?.GetService(typeof(SVsSolution)) as IVsSolution;
            return solution == null ? VSConstants.S_OK : solution.CloseSolutionElement((uint)closeFlag, null, cookie);
        }
    }

    public class FileDocumentManager : DocumentManager
    {
        public FileDocumentManager(FileNode node) : base(node) { }

        /// <summary>Opens the file in its standard editor through the shell.</summary>
        public override int Open(ref Guid logicalView, IntPtr docDataExisting, out IVsWindowFrame windowFrame, WindowFrameShowAction windowFrameAction)
        {
            windowFrame = null;
            IVsUIShellOpenDocument open = Node.ProjectMgr?.Site?.GetService(typeof(SVsUIShellOpenDocument)) as IVsUIShellOpenDocument;
            if (open == null) return VSConstants.E_NOTIMPL;
            int hr = open.OpenStandardEditor(0, Node.GetMkDocument(), ref logicalView, Node.Caption, Node.ProjectMgr, Node.ID, docDataExisting, null, out windowFrame);
            if (ErrorHandler.Succeeded(hr) && windowFrame != null)
            {
                if (windowFrameAction == WindowFrameShowAction.Show) windowFrame.Show();
                else if (windowFrameAction == WindowFrameShowAction.ShowNoActivate) windowFrame.ShowNoActivate();
                else if (windowFrameAction == WindowFrameShowAction.Hide) windowFrame.Hide();
            }
            return hr;
        }
    }

    public abstract class SolutionListener : IVsSolutionEvents3, IVsSolutionEvents4, IDisposable
    {
        private readonly IServiceProvider serviceProvider;
        private IVsSolution solution;
        private uint eventsCookie = 0u;

        /// <summary>
        /// A null provider is accepted here and only leaves Solution null, so Init subscribes to
        /// nothing; the managed project framework's SolutionListener throws ArgumentNullException
        /// for a null provider.
        /// </summary>
        protected SolutionListener(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
            solution = serviceProvider?.GetService(typeof(SVsSolution)) as IVsSolution;
        }

        protected IServiceProvider ServiceProvider => serviceProvider;
        protected IVsSolution Solution => solution;

        /// <summary>Starts listening to the solution's events.</summary>
        public void Init()
        {
            if (solution != null) ErrorHandler.ThrowOnFailure(solution.AdviseSolutionEvents(this, out eventsCookie));
        }

        public virtual int OnAfterCloseSolution(object reserved) => VSConstants.S_OK;
        public virtual int OnAfterClosingChildren(IVsHierarchy hierarchy) => VSConstants.S_OK;
        public virtual int OnAfterLoadProject(IVsHierarchy stubHierarchy, IVsHierarchy realHierarchy) => VSConstants.S_OK;
        public virtual int OnAfterMergeSolution(object pUnkReserved) => VSConstants.S_OK;
        public virtual int OnAfterOpenProject(IVsHierarchy hierarchy, int added) => VSConstants.S_OK;
        public virtual int OnAfterOpenSolution(object pUnkReserved, int fNewSolution) => VSConstants.S_OK;
        public virtual int OnAfterOpeningChildren(IVsHierarchy hierarchy) => VSConstants.S_OK;
        public virtual int OnBeforeCloseProject(IVsHierarchy hierarchy, int removed) => VSConstants.S_OK;
        public virtual int OnBeforeCloseSolution(object pUnkReserved) => VSConstants.S_OK;
        public virtual int OnBeforeClosingChildren(IVsHierarchy hierarchy) => VSConstants.S_OK;
        public virtual int OnBeforeOpeningChildren(IVsHierarchy hierarchy) => VSConstants.S_OK;
        public virtual int OnBeforeUnloadProject(IVsHierarchy realHierarchy, IVsHierarchy rtubHierarchy) => VSConstants.S_OK;
        public virtual int OnQueryCloseProject(IVsHierarchy hierarchy, int removing, ref int cancel) => VSConstants.S_OK;
        public virtual int OnQueryCloseSolution(object pUnkReserved, ref int cancel) => VSConstants.S_OK;
        public virtual int OnQueryUnloadProject(IVsHierarchy pRealHierarchy, ref int cancel) => VSConstants.S_OK;
        public virtual int OnAfterAsynchOpenProject(IVsHierarchy hierarchy, int added) => VSConstants.S_OK;
        public virtual int OnAfterChangeProjectParent(IVsHierarchy hierarchy) => VSConstants.S_OK;
        public virtual int OnAfterRenameProject(IVsHierarchy hierarchy) => VSConstants.S_OK;
        public virtual int OnQueryChangeProjectParent(IVsHierarchy hierarchy, IVsHierarchy newParentHier, ref int cancel) => VSConstants.S_OK;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (solution != null && eventsCookie != 0u)
            {
                solution.UnadviseSolutionEvents(eventsCookie);
                eventsCookie = 0u;
            }
            solution = null;
        }
    }
}
