// Stand-in for the automation host's project as Visual Studio sees it (IVsProject): the system
// manager names the host's project file (ProjectFile) as the document of its root item. The host
// keeps no other items as documents. A project created below SAFETY from a project file is made by
// the safety project factory given to the host (NestedProjectFactory) and nested at the new item;
// the host adds it to Visual Studio's solution (Solution) as its virtual project, and removes it
// from there when the item is deleted.
using System;
using Microsoft.VisualStudio;
using IServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;
using Microsoft.VisualStudio.Shell.Interop;

namespace Host
{
    public partial class SystemManager : IVsProject
    {
        /// <summary>The host's project file (e.g. a .tsproj), if one is set.</summary>
        public string ProjectFile { get; set; }

        /// <summary>
        /// Creates the project nested at the tree item of the given id from a project file (the
        /// factory the editor's package registered); null: items below SAFETY nest no project.
        /// </summary>
        public Func<int, string, TwinCAT.XAE.Automation.ITcHierarchyNode> NestedProjectFactory { get; set; }

        /// <summary>Visual Studio's solution, which the host adds its nested projects to (null: none).</summary>
        public IVsSolution Solution { get; set; }

        public int GetMkDocument(uint itemid, out string pbstrMkDocument)
        {
            pbstrMkDocument = itemid == VSConstants.VSITEMID_ROOT ? ProjectFile : null;
            return pbstrMkDocument == null ? VSConstants.E_FAIL : VSConstants.S_OK;
        }

        public int IsDocumentInProject(string pszMkDocument, out int pfFound, VSDOCUMENTPRIORITY[] pdwPriority, out uint pitemid)
        {
            pfFound = 0;
            pitemid = VSConstants.VSITEMID_NIL;
            return VSConstants.E_NOTIMPL;
        }

        public int OpenItem(uint itemid, ref Guid rguidLogicalView, IntPtr punkDocDataExisting, out IVsWindowFrame ppWindowFrame)
        {
            ppWindowFrame = null;
            return VSConstants.E_NOTIMPL;
        }

        public int GetItemContext(uint itemid, out IServiceProvider ppSP)
        {
            ppSP = null;
            return VSConstants.E_NOTIMPL;
        }

        public int GenerateUniqueItemName(uint itemidLoc, string pszExt, string pszSuggestedRoot, out string pbstrItemName)
        {
            pbstrItemName = null;
            return VSConstants.E_NOTIMPL;
        }

        public int AddItem(uint itemidLoc, VSADDITEMOPERATION dwAddItemOperation, string pszItemName, uint cFilesToOpen, string[] rgpszFilesToOpen, IntPtr hwndDlgOwner, VSADDRESULT[] pResult)
        {
            return VSConstants.E_NOTIMPL;
        }
    }
}
