// Stand-in for Visual Studio's solution (SVsSolution), as far as the editor's package and the
// safety project use it: it takes the advises of solution event sinks (the package's solution
// listeners), holds the projects a parent project (the host's system manager) adds as virtual
// (nested) projects and tells the sinks after each opened (OnAfterOpenProject); it closes them
// with the closing events (OnQueryCloseProject, OnBeforeCloseProject; a sink may veto), a
// removed one alone or all with the solution; a document (by its cookie) closes with its windows:
// it leaves the running document table with all its locks, its unsaved changes not saved. It
// saves a project's open documents through the running document table and the project file
// through the project (SaveSolutionElement). A sink runs as behind COM: its failure is its return
// code, which the solution does not read.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace Host
{
    public class Solution : IVsSolution
    {
        private readonly Dictionary<uint, IVsSolutionEvents> sinks = new Dictionary<uint, IVsSolutionEvents>();
        private readonly List<IVsHierarchy> projects = new List<IVsHierarchy>();
        private readonly IVsRunningDocumentTable documents;
        private uint lastCookie;

        /// <param name="documents">The running document table whose documents a save of the solution's elements saves.</param>
        public Solution(IVsRunningDocumentTable documents = null) { this.documents = documents; }

        /// <summary>The open projects, in the order they opened.</summary>
        public IReadOnlyList<IVsHierarchy> Projects { get { return projects; } }

        /// <summary>The failures of sinks' event handlers (a sink behind COM returns them as its result).</summary>
        public List<Exception> SinkFailures { get; } = new List<Exception>();

        private void Raise(Func<IVsSolutionEvents, int> handler)
        {
            foreach (IVsSolutionEvents sink in sinks.Values.ToList())
            {
                try { handler(sink); }
                catch (Exception ex) { SinkFailures.Add(ex); }
            }
        }

        public int AdviseSolutionEvents(IVsSolutionEvents pSink, out uint pdwCookie)
        {
            pdwCookie = ++lastCookie;
            sinks.Add(pdwCookie, pSink);
            return VSConstants.S_OK;
        }

        public int UnadviseSolutionEvents(uint dwCookie) { return sinks.Remove(dwCookie) ? VSConstants.S_OK : VSConstants.E_INVALIDARG; }

        public int AddVirtualProject(IVsHierarchy pHierarchy, uint grfAddVPFlags)
        {
            if (pHierarchy == null || projects.Contains(pHierarchy)) return VSConstants.E_INVALIDARG;
            projects.Add(pHierarchy);
            // The solution is open: the project is added to it.
            Raise(sink => sink.OnAfterOpenProject(pHierarchy, 1));
            return VSConstants.S_OK;
        }

        public int AddVirtualProjectEx(IVsHierarchy pHierarchy, uint grfAddVPFlags, ref Guid rguidProjectID) { return AddVirtualProject(pHierarchy, grfAddVPFlags); }

        public int RemoveVirtualProject(IVsHierarchy pHierarchy, uint grfRemoveVPFlags) { return Close(new[] { pHierarchy }, 1); }

        /// <summary>Closes a document, the given project, or the whole solution (no hierarchy, no document).</summary>
        public int CloseSolutionElement(uint grfCloseOpts, IVsHierarchy pHier, uint docCookie)
        {
            if (docCookie != 0)
            {
                const uint locks = (uint)(_VSRDTFLAGS.RDT_EditLock | _VSRDTFLAGS.RDT_ReadLock);
                if (documents == null) return VSConstants.E_NOTIMPL;
                int unlocked = documents.UnlockDocument(locks, docCookie);
                while (ErrorHandler.Succeeded(documents.UnlockDocument(locks, docCookie))) { }
                return unlocked;
            }
            if (pHier != null) return Close(new[] { pHier }, 0);
            int cancel = 0;
            Raise(sink => sink.OnQueryCloseSolution(null, ref cancel));
            if (cancel != 0) return VSConstants.OLE_E_PROMPTSAVECANCELLED;
            Raise(sink => sink.OnBeforeCloseSolution(null));
            int hr = Close(Enumerable.Reverse(projects).ToList(), 0);
            if (ErrorHandler.Succeeded(hr)) Raise(sink => sink.OnAfterCloseSolution(null));
            return hr;
        }

        private int Close(IList<IVsHierarchy> closing, int removing)
        {
            if (closing.Any(p => !projects.Contains(p))) return VSConstants.E_INVALIDARG;
            int cancel = 0;
            foreach (IVsHierarchy project in closing)
                Raise(sink => sink.OnQueryCloseProject(project, removing, ref cancel));
            if (cancel != 0) return VSConstants.OLE_E_PROMPTSAVECANCELLED;
            foreach (IVsHierarchy project in closing)
            {
                Raise(sink => sink.OnBeforeCloseProject(project, removing));
                projects.Remove(project);
                project.Close();
            }
            return VSConstants.S_OK;
        }

        /// <summary>Saves a project's open documents (or the one document given) and, for the whole project, its project file.</summary>
        public int SaveSolutionElement(uint grfSaveOpts, IVsHierarchy pHier, uint docCookie)
        {
            int hr = documents == null ? VSConstants.S_OK : documents.SaveDocuments(grfSaveOpts, pHier, VSConstants.VSITEMID_ROOT, docCookie);
            if (ErrorHandler.Failed(hr) || docCookie != 0 || !(pHier is IPersistFileFormat project)) return hr;
            if (ErrorHandler.Failed(hr = project.IsDirty(out int dirty)) || dirty == 0) return hr;
            if (ErrorHandler.Failed(hr = project.GetCurFile(out string file, out _)) || ErrorHandler.Failed(hr = project.Save(file, 1, 0))) return hr;
            return project.SaveCompleted(file);
        }

        public int GetProjectEnum(uint grfEnumFlags, ref Guid rguidEnumOnlyThisType, out IEnumHierarchies ppenum) { ppenum = null; return VSConstants.E_NOTIMPL; }
        public int CreateNewProjectViaDlg(string pszExpand, string pszSelect, uint dwReserved) { return VSConstants.E_NOTIMPL; }
        public int GetProjectFactory(uint dwReserved, Guid[] pguidProjectType, string pszMkProject, out IVsProjectFactory ppProjectFactory) { ppProjectFactory = null; return VSConstants.E_NOTIMPL; }
        public int GetProjectTypeGuid(uint dwReserved, string pszMkProject, out Guid pguidProjectType) { pguidProjectType = Guid.Empty; return VSConstants.E_NOTIMPL; }
        public int OpenSolutionFile(uint grfOpenOpts, string pszFilename) { return VSConstants.E_NOTIMPL; }
        public int GetSolutionInfo(out string pbstrSolutionDirectory, out string pbstrSolutionFile, out string pbstrUserOptsFile) { pbstrSolutionDirectory = pbstrSolutionFile = pbstrUserOptsFile = null; return VSConstants.E_NOTIMPL; }
        public int CanCreateNewProjectAtLocation(int fCreateNewSolution, string pszFullProjectFilePath, out int pfCanCreate) { pfCanCreate = 0; return VSConstants.E_NOTIMPL; }
        public int CreateProject(ref Guid rguidProjectType, string lpszMoniker, string lpszLocation, string lpszName, uint grfCreateFlags, ref Guid iidProject, out IntPtr ppProject) { ppProject = IntPtr.Zero; return VSConstants.E_NOTIMPL; }
        public int CreateSolution(string lpszLocation, string lpszName, uint grfCreateFlags) { return VSConstants.E_NOTIMPL; }
        public int GenerateNextDefaultProjectName(string pszBaseName, string pszLocation, out string pbstrProjectName) { pbstrProjectName = null; return VSConstants.E_NOTIMPL; }
        public int GenerateUniqueProjectName(string lpszRoot, out string pbstrProjectName) { pbstrProjectName = null; return VSConstants.E_NOTIMPL; }
        public int GetGuidOfProject(IVsHierarchy pHierarchy, out Guid pguidProjectID) { pguidProjectID = Guid.Empty; return VSConstants.E_NOTIMPL; }
        public int GetItemInfoOfProjref(string pszProjref, int propid, out object pvar) { pvar = null; return VSConstants.E_NOTIMPL; }
        public int GetItemOfProjref(string pszProjref, out IVsHierarchy ppHierarchy, out uint pitemid, out string pbstrUpdatedProjref, VSUPDATEPROJREFREASON[] puprUpdateReason) { ppHierarchy = null; pitemid = 0; pbstrUpdatedProjref = null; return VSConstants.E_NOTIMPL; }
        public int GetProjectFilesInSolution(uint grfGetOpts, uint cProjects, string[] rgbstrProjectNames, out uint pcProjectsFetched) { pcProjectsFetched = 0; return VSConstants.E_NOTIMPL; }
        public int GetProjectInfoOfProjref(string pszProjref, int propid, out object pvar) { pvar = null; return VSConstants.E_NOTIMPL; }
        public int GetProjectOfGuid(ref Guid rguidProjectID, out IVsHierarchy ppHierarchy) { ppHierarchy = null; return VSConstants.E_NOTIMPL; }
        public int GetProjectOfProjref(string pszProjref, out IVsHierarchy ppHierarchy, out string pbstrUpdatedProjref, VSUPDATEPROJREFREASON[] puprUpdateReason) { ppHierarchy = null; pbstrUpdatedProjref = null; return VSConstants.E_NOTIMPL; }
        public int GetProjectOfUniqueName(string pszUniqueName, out IVsHierarchy ppHierarchy) { ppHierarchy = null; return VSConstants.E_NOTIMPL; }
        public int GetProjrefOfItem(IVsHierarchy pHierarchy, uint itemid, out string pbstrProjref) { pbstrProjref = null; return VSConstants.E_NOTIMPL; }
        public int GetProjrefOfProject(IVsHierarchy pHierarchy, out string pbstrProjref) { pbstrProjref = null; return VSConstants.E_NOTIMPL; }
        public int GetProperty(int propid, out object pvar) { pvar = null; return VSConstants.E_NOTIMPL; }
        public int GetUniqueNameOfProject(IVsHierarchy pHierarchy, out string pbstrUniqueName) { pbstrUniqueName = null; return VSConstants.E_NOTIMPL; }
        public int GetVirtualProjectFlags(IVsHierarchy pHierarchy, out uint pgrfAddVPFlags) { pgrfAddVPFlags = 0; return VSConstants.E_NOTIMPL; }
        public int OnAfterRenameProject(IVsProject pProject, string pszMkOldName, string pszMkNewName, uint dwReserved) { return VSConstants.E_NOTIMPL; }
        public int OpenSolutionViaDlg(string pszStartDirectory, int fDefaultToAllProjectsFilter) { return VSConstants.E_NOTIMPL; }
        public int QueryEditSolutionFile(out uint pdwEditResult) { pdwEditResult = 0; return VSConstants.E_NOTIMPL; }
        public int QueryRenameProject(IVsProject pProject, string pszMkOldName, string pszMkNewName, uint dwReserved, out int pfRenameCanContinue) { pfRenameCanContinue = 0; return VSConstants.E_NOTIMPL; }
        public int SetProperty(int propid, object var) { return VSConstants.E_NOTIMPL; }
    }
}
