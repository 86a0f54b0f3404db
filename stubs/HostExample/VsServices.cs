// Stands in for the Visual Studio services that the VS Shell library and the packages ask for at
// the start, each a small working implementation: the activity log writes its entries to
// the console (the selection monitor is stubs/Host's); the UI shell prints its message boxes (the user takes the default button)
// and holds the Solution Explorer window (its frame is stubs/Host's WindowFrame), which keeps the items expanded or selected in it; the
// local registry names the root of Visual Studio's configuration in the registry.
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace HostExample
{
    /// <summary>Visual Studio's activity log (SVsActivityLog): each entry is written to the console.</summary>
    internal class ActivityLog : IVsActivityLog
    {
        public int LogEntry(uint actType, string pszSource, string pszDescription)
        {
            Console.WriteLine("Log: {0} {1}: {2}", (__ACTIVITYLOG_ENTRYTYPE)actType, pszSource, pszDescription);
            return VSConstants.S_OK;
        }

        public int LogEntryGuid(uint actType, string pszSource, string pszDescription, Guid guid)
        {
            return LogEntry(actType, pszSource, string.Format("{0} ({1})", pszDescription, guid));
        }

        public int LogEntryHr(uint actType, string pszSource, string pszDescription, int hr)
        {
            return LogEntry(actType, pszSource, string.Format("{0} (hr 0x{1:X8})", pszDescription, hr));
        }

        public int LogEntryGuidHr(uint actType, string pszSource, string pszDescription, Guid guid, int hr)
        {
            return LogEntryHr(actType, pszSource, string.Format("{0} ({1})", pszDescription, guid), hr);
        }

        public int LogEntryPath(uint actType, string pszSource, string pszDescription, string pszPath)
        {
            return LogEntry(actType, pszSource, string.Format("{0} [{1}]", pszDescription, pszPath));
        }

        public int LogEntryGuidPath(uint actType, string pszSource, string pszDescription, Guid guid, string pszPath)
        {
            return LogEntryPath(actType, pszSource, string.Format("{0} ({1})", pszDescription, guid), pszPath);
        }

        public int LogEntryHrPath(uint actType, string pszSource, string pszDescription, int hr, string pszPath)
        {
            return LogEntryPath(actType, pszSource, string.Format("{0} (hr 0x{1:X8})", pszDescription, hr), pszPath);
        }

        public int LogEntryGuidHrPath(uint actType, string pszSource, string pszDescription, Guid guid, int hr, string pszPath)
        {
            return LogEntryHrPath(actType, pszSource, string.Format("{0} ({1})", pszDescription, guid), hr, pszPath);
        }
    }

    /// <summary>Visual Studio's UI shell (SVsUIShell): message boxes printed and counted, the Solution Explorer tool window; other windows and dialogs are not shown.</summary>
    internal class UIShell : IVsUIShell
    {
        // The buttons of each OLEMSGBUTTON in their order, as dialog results (IDOK 1, IDCANCEL 2, IDABORT 3, IDRETRY 4, IDIGNORE 5, IDYES 6, IDNO 7).
        private static readonly int[][] Buttons = { new[] { 1 }, new[] { 1, 2 }, new[] { 3, 4, 5 }, new[] { 6, 7, 2 }, new[] { 6, 7 }, new[] { 4, 2 }, new[] { 6, 6, 7, 2 } };
        private readonly Host.WindowFrame solutionExplorer;

        public UIShell() { solutionExplorer = new Host.WindowFrame(SolutionExplorer); }

        public SolutionExplorer SolutionExplorer { get; } = new SolutionExplorer();

        /// <summary>How many message boxes were shown.</summary>
        public int MessageBoxes { get; private set; }

        /// <summary>
        /// Unlike Visual Studio's shell, no modal box is shown and nothing waits for input, so the
        /// result is known at once; a default index past the set's end (the third default on
        /// OLEMSGBUTTON_OKCANCEL, buttons {1, 2}) is clamped to its last button, giving IDCANCEL 2.
        /// </summary>
        public int ShowMessageBox(uint dwCompRole, ref Guid rclsidComp, string pszTitle, string pszText, string pszHelpFile, uint dwHelpContextID, OLEMSGBUTTON msgbtn, OLEMSGDEFBUTTON msgdefbtn, OLEMSGICON msgicon, int fSysAlert, out int pnResult)
        {
            int[] buttons = Buttons[(int)msgbtn];
            pnResult = buttons[Math.Min((int)msgdefbtn, buttons.Length - 1)];
            MessageBoxes++;
            Console.WriteLine("Message box ({0}) {1}: {2} -> {3}", msgicon, pszTitle, pszText, pnResult);
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Only the Solution Explorer is found, and grfFTW is ignored, so no force-create flag
        /// makes a window; every other slot gives E_FAIL and a null frame, where the shell finds or
        /// creates its other tool windows.
        /// </summary>
        public int FindToolWindow(uint grfFTW, ref Guid rguidPersistenceSlot, out IVsWindowFrame ppWindowFrame)
        {
            ppWindowFrame = rguidPersistenceSlot == VSConstants.StandardToolWindows.SolutionExplorer ? solutionExplorer : null;
            return ppWindowFrame != null ? VSConstants.S_OK : VSConstants.E_FAIL;
        }

        public int FindToolWindowEx(uint grfFTW, ref Guid rguidPersistenceSlot, uint dwToolWinId, out IVsWindowFrame ppWindowFrame) { return FindToolWindow(grfFTW, ref rguidPersistenceSlot, out ppWindowFrame); }
        public int SetWaitCursor() { return VSConstants.S_OK; }
        public int GetAppName(out string pbstrAppName) { pbstrAppName = "Visual Studio"; return VSConstants.S_OK; }
        /// <summary>
        /// No owner window is given: the handle is zero, where the shell gives its main window's
        /// handle.
        /// </summary>
        public int GetDialogOwnerHwnd(out IntPtr phwnd) { phwnd = IntPtr.Zero; return VSConstants.S_OK; }
        public int EnableModeless(int fEnable) { return VSConstants.S_OK; }
        public int UpdateCommandUI(int fImmediateUpdate) { return VSConstants.S_OK; }
        public int RefreshPropertyBrowser(int dispid) { return VSConstants.S_OK; }

        /// <summary>
        /// These members do nothing and return E_NOTIMPL, where the shell carries them out.
        /// </summary>
        public int AddNewBFNavigationItem(IVsWindowFrame pWindowFrame, string bstrData, object punk, int fReplaceCurrent) { return VSConstants.E_NOTIMPL; }
        public int CenterDialogOnWindow(IntPtr hwndDialog, IntPtr hwndParent) { return VSConstants.E_NOTIMPL; }
        public int CreateDocumentWindow(uint grfCDW, string pszMkDocument, IVsUIHierarchy pUIH, uint itemid, IntPtr punkDocView, IntPtr punkDocData, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidCmdUI, Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp, string pszOwnerCaption, string pszEditorCaption, int[] pfDefaultPosition, out IVsWindowFrame ppWindowFrame) { ppWindowFrame = null; return VSConstants.E_NOTIMPL; }
        public int CreateToolWindow(uint grfCTW, uint dwToolWindowId, object punkTool, ref Guid rclsidTool, ref Guid rguidPersistenceSlot, ref Guid rguidAutoActivate, Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp, string pszCaption, int[] pfDefaultPosition, out IVsWindowFrame ppWindowFrame) { ppWindowFrame = null; return VSConstants.E_NOTIMPL; }
        public int GetCurrentBFNavigationItem(out IVsWindowFrame ppWindowFrame, out string pbstrData, out object ppunk) { ppWindowFrame = null; pbstrData = null; ppunk = null; return VSConstants.E_NOTIMPL; }
        public int GetDirectoryViaBrowseDlg(VSBROWSEINFOW[] pBrowse) { return VSConstants.E_NOTIMPL; }
        public int GetDocumentWindowEnum(out IEnumWindowFrames ppenum) { ppenum = null; return VSConstants.E_NOTIMPL; }
        public int GetErrorInfo(out string pbstrErrText) { pbstrErrText = null; return VSConstants.E_NOTIMPL; }
        public int GetNextBFNavigationItem(out IVsWindowFrame ppWindowFrame, out string pbstrData, out object ppunk) { ppWindowFrame = null; pbstrData = null; ppunk = null; return VSConstants.E_NOTIMPL; }
        public int GetOpenFileNameViaDlg(VSOPENFILENAMEW[] pOpenFileName) { return VSConstants.E_NOTIMPL; }
        public int GetPreviousBFNavigationItem(out IVsWindowFrame ppWindowFrame, out string pbstrData, out object ppunk) { ppWindowFrame = null; pbstrData = null; ppunk = null; return VSConstants.E_NOTIMPL; }
        public int GetSaveFileNameViaDlg(VSSAVEFILENAMEW[] pSaveFileName) { return VSConstants.E_NOTIMPL; }
        public int GetToolWindowEnum(out IEnumWindowFrames ppenum) { ppenum = null; return VSConstants.E_NOTIMPL; }
        public int GetURLViaDlg(string pszDlgTitle, string pszStaticLabel, string pszHelpTopic, out string pbstrURL) { pbstrURL = null; return VSConstants.E_NOTIMPL; }
        public int GetVSSysColor(VSSYSCOLOR dwSysColIndex, out uint pdwRGBval) { pdwRGBval = 0; return VSConstants.E_NOTIMPL; }
        public int OnModeChange(DBGMODE dbgmodeNew) { return VSConstants.E_NOTIMPL; }
        public int PostExecCommand(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, ref object pvaIn) { return VSConstants.E_NOTIMPL; }
        public int PostSetFocusMenuCommand(ref Guid pguidCmdGroup, uint nCmdID) { return VSConstants.E_NOTIMPL; }
        public int RemoveAdjacentBFNavigationItem(RemoveBFDirection rdDir) { return VSConstants.E_NOTIMPL; }
        public int RemoveCurrentNavigationDupes(RemoveBFDirection rdDir) { return VSConstants.E_NOTIMPL; }
        public int ReportErrorInfo(int hr) { return VSConstants.E_NOTIMPL; }
        /// <summary>The running document table, which saves a doc data through its IPersistFileFormat as the shell does.</summary>
        public Microsoft.VisualStudio.Project.StandIn.RunningDocumentTable Documents { get; set; }

        public int SaveDocDataToFile(VSSAVEFLAGS grfSave, object pPersistFile, string pszUntitledPath, out string pbstrDocumentNew, out int pfCanceled) { return Documents.SaveDocDataToFile(grfSave, pPersistFile, pszUntitledPath, out pbstrDocumentNew, out pfCanceled); }
        public int SetErrorInfo(int hr, string pszDescription, uint dwReserved, string pszHelpKeyword, string pszSource) { return VSConstants.E_NOTIMPL; }
        public int SetForegroundWindow() { return VSConstants.E_NOTIMPL; }
        public int SetMRUComboText(ref Guid pguidCmdGroup, uint dwCmdID, string lpszText, int fAddToList) { return VSConstants.E_NOTIMPL; }
        public int SetMRUComboTextW(Guid[] pguidCmdGroup, uint dwCmdID, string pwszText, int fAddToList) { return VSConstants.E_NOTIMPL; }
        public int SetToolbarVisibleInFullScreen(Guid[] pguidCmdGroup, uint dwToolbarId, int fVisibleInFullScreen) { return VSConstants.E_NOTIMPL; }
        public int SetupToolbar(IntPtr hwnd, IVsToolWindowToolbar ptwt, out IVsToolWindowToolbarHost pptwth) { pptwth = null; return VSConstants.E_NOTIMPL; }
        public int ShowContextMenu(uint dwCompRole, ref Guid rclsidActive, int nMenuId, POINTS[] pos, Microsoft.VisualStudio.OLE.Interop.IOleCommandTarget pCmdTrgtActive) { return VSConstants.E_NOTIMPL; }
        public int TranslateAcceleratorAsACmd(Microsoft.VisualStudio.OLE.Interop.MSG[] pMsg) { return VSConstants.E_NOTIMPL; }
        public int UpdateDocDataIsDirtyFeedback(uint docCookie, int fDirty) { return VSConstants.E_NOTIMPL; }
    }

    /// <summary>The Solution Explorer: the hierarchies shown, the item last selected and the items expanded.</summary>
    internal class SolutionExplorer : IVsUIHierarchyWindow
    {
        private readonly List<IVsUIHierarchy> hierarchies = new List<IVsUIHierarchy>();
        private readonly HashSet<Tuple<IVsUIHierarchy, uint>> expanded = new HashSet<Tuple<IVsUIHierarchy, uint>>();

        public IVsUIHierarchy SelectedHierarchy { get; private set; }
        public uint SelectedItem { get; private set; } = VSConstants.VSITEMID_NIL;

        public int AddUIHierarchy(IVsUIHierarchy pUIH, uint grfAddOptions) { hierarchies.Add(pUIH); return VSConstants.S_OK; }
        public int RemoveUIHierarchy(IVsUIHierarchy pUIH) { hierarchies.Remove(pUIH); return VSConstants.S_OK; }

        /// <summary>
        /// Only the select, expand and collapse flags are handled; unselect, add, extend, bold and
        /// label-edit flags are ignored, and selecting replaces the single selected item instead of
        /// adding to a multiple selection.
        /// </summary>
        public int ExpandItem(IVsUIHierarchy pUIH, uint itemid, EXPANDFLAGS expf)
        {
            var item = Tuple.Create(pUIH, itemid);
            if ((expf & EXPANDFLAGS.EXPF_SelectItem) != 0)
            {
                SelectedHierarchy = pUIH;
                SelectedItem = itemid;
            }
            if ((expf & EXPANDFLAGS.EXPF_ExpandFolder) != 0 || (expf & EXPANDFLAGS.EXPF_ExpandParentsToShowItem) != 0)
                expanded.Add(item);
            if ((expf & EXPANDFLAGS.EXPF_CollapseFolder) != 0)
                expanded.Remove(item);
            return VSConstants.S_OK;
        }

        public int GetItemState(IVsUIHierarchy pHier, uint itemid, uint dwStateMask, out uint pdwState)
        {
            uint state = (expanded.Contains(Tuple.Create(pHier, itemid)) ? (uint)__VSHIERARCHYITEMSTATE.HIS_Expanded : 0)
                | (pHier == SelectedHierarchy && itemid == SelectedItem ? (uint)__VSHIERARCHYITEMSTATE.HIS_Selected : 0);
            pdwState = state & dwStateMask;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// No multiple selection is reported (ppMIS is always null); with nothing selected the
        /// hierarchy pointer is zero and the item is VSITEMID_NIL.
        /// </summary>
        public int GetCurrentSelection(out IntPtr ppHier, out uint pitemid, out IVsMultiItemSelect ppMIS)
        {
            ppHier = SelectedHierarchy == null ? IntPtr.Zero : System.Runtime.InteropServices.Marshal.GetComInterfaceForObject(SelectedHierarchy, typeof(IVsHierarchy));
            pitemid = SelectedItem;
            ppMIS = null;
            return VSConstants.S_OK;
        }

        public int FindCommonSelectedHierarchy(uint grfOpt, out IVsUIHierarchy lppCommonUIH) { lppCommonUIH = SelectedHierarchy; return VSConstants.S_OK; }
        /// <summary>
        /// The window flags are ignored and no object is returned; the hierarchy is just added to
        /// the shown list.
        /// </summary>
        public int Init(IVsUIHierarchy pUIH, uint grfUIHWF, out object ppunkOut) { ppunkOut = null; return AddUIHierarchy(pUIH, 0); }
        public int SetCursor(IntPtr hNewCursor, out IntPtr phOldCursor) { phOldCursor = IntPtr.Zero; return VSConstants.E_NOTIMPL; }
        public int SetWindowHelpTopic(string lpszHelpFile, uint dwContext) { return VSConstants.E_NOTIMPL; }
    }

    /// <summary>Visual Studio's local registry (SLocalRegistry): the root of its configuration and user settings in the current user's registry.</summary>
    internal class LocalRegistry : ILocalRegistry4
    {
        private readonly string root;

        public LocalRegistry(string root) { this.root = root; }

        /// <summary>The key of the configuration (RegType_Configuration) or of the user settings.</summary>
        public string RootOf(__VsLocalRegistryType type)
        {
            return type == __VsLocalRegistryType.RegType_Configuration ? root + "_Config" : root;
        }

        public int GetLocalRegistryRootEx(uint dwRegType, out uint pdwRegRootHandle, out string pbstrRoot)
        {
            pdwRegRootHandle = unchecked((uint)__VsLocalRegistryRootHandle.RegHandle_CurrentUser);
            pbstrRoot = RootOf((__VsLocalRegistryType)dwRegType);
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Class objects and interfaces are not registered here: these return E_NOTIMPL with a zero
        /// cookie.
        /// </summary>
        public int RegisterClassObject(ref Guid rclsid, out uint pdwCookie) { pdwCookie = 0; return VSConstants.E_NOTIMPL; }
        public int RegisterInterface(ref Guid riid) { return VSConstants.E_NOTIMPL; }
        public int RevokeClassObject(uint dwCookie) { return VSConstants.E_NOTIMPL; }
    }
}
