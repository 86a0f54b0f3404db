// Stand-in for Visual Studio's running document table (SVsRunningDocumentTable): the open
// documents by moniker with their hierarchy, item, doc data and locks. A document entered in the
// table is told its cookie, hierarchy and item (as the shell registers it), and leaves the table
// with its last lock, its doc data closed. Advised sinks hear of attribute changes the
// documents' owners notify.
// Given the file change service, the table watches each open document's file and has the doc data
// reload when the file changed on disk and the document holds no unsaved change (a dirty one
// Visual Studio asks about first; here it is kept). It saves documents (SaveDocuments: each dirty
// doc data saves itself) and does the UI shell's SaveDocDataToFile: the document is saved
// through its IPersistFileFormat (Save, then SaveCompleted) under its current file, whose watch
// then takes the saved file as seen; Save As needs the file dialog and is not offered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Project.StandIn
{
    public class RunningDocumentTable : IVsRunningDocumentTable
    {
        private class Document
        {
            public uint Cookie;
            public string Moniker;
            public IVsHierarchy Hierarchy;
            public uint ItemId;
            public object DocData;
            public uint ReadLocks;
            public uint EditLocks;
            public uint FileChangeCookie;
        }

        /// <summary>Hears the file change service of one document's file and has its doc data reload.</summary>
        private class FileWatch : IVsFileChangeEvents
        {
            private readonly RunningDocumentTable table;
            private readonly Document document;

            public FileWatch(RunningDocumentTable table, Document document) { this.table = table; this.document = document; }

            public int FilesChanged(uint cChanges, string[] rgpszFile, uint[] rggrfChange)
            {
                var data = document.DocData as IVsPersistDocData;
                if (data == null || !table.documents.Contains(document)) return VSConstants.S_OK;
                ErrorHandler.ThrowOnFailure(data.IsDocDataDirty(out int dirty));
                ErrorHandler.ThrowOnFailure(data.IsDocDataReloadable(out int reloadable));
                if (dirty != 0 || reloadable == 0) return VSConstants.S_OK;
                ErrorHandler.ThrowOnFailure(data.ReloadDocData(0));
                return table.NotifyDocumentChanged(document.Cookie, (uint)__VSRDTATTRIB.RDTA_DocDataReloaded);
            }

            public int DirectoryChanged(string pszDirectory) => VSConstants.S_OK;
        }

        private readonly IVsFileChangeEx fileChange;

        private readonly List<Document> documents = new List<Document>();
        private uint lastCookie;
        private readonly Dictionary<uint, IVsRunningDocTableEvents> sinks = new Dictionary<uint, IVsRunningDocTableEvents>();
        private uint lastSinkCookie;

        /// <param name="fileChange">Visual Studio's file change service, through which the table watches the open documents' files (none: not watched).</param>
        public RunningDocumentTable(IVsFileChangeEx fileChange = null) { this.fileChange = fileChange; }

        private Document Find(string moniker) => documents.FirstOrDefault(d => string.Equals(d.Moniker, moniker, StringComparison.OrdinalIgnoreCase));

        private static void Lock(Document document, uint lockType)
        {
            if ((lockType & (uint)_VSRDTFLAGS.RDT_EditLock) != 0) document.EditLocks++;
            if ((lockType & (uint)_VSRDTFLAGS.RDT_ReadLock) != 0) document.ReadLocks++;
        }

        public int RegisterAndLockDocument(uint grfRDTLockType, string pszMkDocument, IVsHierarchy pHier, uint itemid, IntPtr punkDocData, out uint pdwCookie)
        {
            Document document = Find(pszMkDocument);
            if (document == null)
            {
                document = new Document { Cookie = ++lastCookie, Moniker = pszMkDocument, Hierarchy = pHier, ItemId = itemid };
                document.DocData = punkDocData == IntPtr.Zero ? null : Marshal.GetObjectForIUnknown(punkDocData);
                documents.Add(document);
                (document.DocData as IVsPersistDocData)?.OnRegisterDocData(document.Cookie, pHier, itemid);
                if (fileChange != null && System.IO.Path.IsPathRooted(pszMkDocument))
                    ErrorHandler.ThrowOnFailure(fileChange.AdviseFileChange(pszMkDocument, (uint)(_VSFILECHANGEFLAGS.VSFILECHG_Time | _VSFILECHANGEFLAGS.VSFILECHG_Size | _VSFILECHANGEFLAGS.VSFILECHG_Del),
                        new FileWatch(this, document), out document.FileChangeCookie));
            }
            Lock(document, grfRDTLockType);
            pdwCookie = document.Cookie;
            return VSConstants.S_OK;
        }

        public int UnlockDocument(uint grfRDTLockType, uint dwCookie)
        {
            Document document = documents.FirstOrDefault(d => d.Cookie == dwCookie);
            if (document == null) return VSConstants.E_INVALIDARG;
            if ((grfRDTLockType & (uint)_VSRDTFLAGS.RDT_EditLock) != 0 && document.EditLocks > 0) document.EditLocks--;
            if ((grfRDTLockType & (uint)_VSRDTFLAGS.RDT_ReadLock) != 0 && document.ReadLocks > 0) document.ReadLocks--;
            if (document.EditLocks == 0 && document.ReadLocks == 0)
            {
                documents.Remove(document);
                if (document.FileChangeCookie != 0) fileChange.UnadviseFileChange(document.FileChangeCookie);
                (document.DocData as IVsPersistDocData)?.Close();
            }
            return VSConstants.S_OK;
        }

        /// <summary>The open document of a moniker (S_FALSE and no cookie when it is not open).</summary>
        public int FindAndLockDocument(uint dwRDTLockType, string pszMkDocument, out IVsHierarchy ppHier, out uint pitemid, out IntPtr ppunkDocData, out uint pdwCookie)
        {
            Document document = Find(pszMkDocument);
            if (document == null)
            {
                ppHier = null;
                pitemid = VSConstants.VSITEMID_NIL;
                ppunkDocData = IntPtr.Zero;
                pdwCookie = 0u;
                return VSConstants.S_FALSE;
            }
            Lock(document, dwRDTLockType);
            ppHier = document.Hierarchy;
            pitemid = document.ItemId;
            ppunkDocData = document.DocData == null ? IntPtr.Zero : Marshal.GetIUnknownForObject(document.DocData);
            pdwCookie = document.Cookie;
            return VSConstants.S_OK;
        }

        public int LockDocument(uint grfRDTLockType, uint dwCookie) => VSConstants.E_NOTIMPL;
        public int RenameDocument(string pszMkDocumentOld, string pszMkDocumentNew, IntPtr pHier, uint itemidNew) => VSConstants.E_NOTIMPL;
        public int AdviseRunningDocTableEvents(IVsRunningDocTableEvents pSink, out uint pdwCookie)
        {
            pdwCookie = ++lastSinkCookie;
            sinks.Add(pdwCookie, pSink);
            return VSConstants.S_OK;
        }

        public int UnadviseRunningDocTableEvents(uint dwCookie) => sinks.Remove(dwCookie) ? VSConstants.S_OK : VSConstants.E_INVALIDARG;
        public int GetDocumentInfo(uint docCookie, out uint pgrfRDTFlags, out uint pdwReadLocks, out uint pdwEditLocks, out string pbstrMkDocument, out IVsHierarchy ppHier, out uint pitemid, out IntPtr ppunkDocData)
        {
            pgrfRDTFlags = pdwReadLocks = pdwEditLocks = pitemid = 0u;
            pbstrMkDocument = null;
            ppHier = null;
            ppunkDocData = IntPtr.Zero;
            return VSConstants.E_NOTIMPL;
        }
        /// <summary>Tells the advised sinks that attributes of an open document changed.</summary>
        public int NotifyDocumentChanged(uint dwCookie, uint grfDocChanged)
        {
            if (!documents.Any(d => d.Cookie == dwCookie)) return VSConstants.E_INVALIDARG;
            foreach (IVsRunningDocTableEvents sink in sinks.Values.ToList()) sink.OnAfterAttributeChange(dwCookie, grfDocChanged);
            return VSConstants.S_OK;
        }
        public int NotifyOnAfterSave(uint dwCookie) => VSConstants.E_NOTIMPL;
        public int GetRunningDocumentsEnum(out IEnumRunningDocuments ppenum) { ppenum = null; return VSConstants.E_NOTIMPL; }
        /// <summary>
        /// Saves the dirty documents: the one of the cookie, else those of the hierarchy (all of
        /// it for the root item, else the item's), else all.
        /// </summary>
        public int SaveDocuments(uint grfSaveOpts, IVsHierarchy pHier, uint itemid, uint docCookie)
        {
            foreach (Document document in documents.Where(d => docCookie != 0 ? d.Cookie == docCookie
                : pHier == null || (d.Hierarchy == pHier && (itemid == VSConstants.VSITEMID_ROOT || d.ItemId == itemid))).ToList())
            {
                if (!(document.DocData is IVsPersistDocData data)) continue;
                int hr = data.IsDocDataDirty(out int dirty);
                if (ErrorHandler.Succeeded(hr) && dirty != 0) hr = data.SaveDocData(VSSAVEFLAGS.VSSAVE_Save, out _, out int canceled);
                if (ErrorHandler.Failed(hr)) return hr;
            }
            return VSConstants.S_OK;
        }

        /// <summary>The UI shell's save of a doc data (IVsUIShell.SaveDocDataToFile) to its current file.</summary>
        public int SaveDocDataToFile(VSSAVEFLAGS grfSave, object pPersistFile, string pszUntitledPath, out string pbstrDocumentNew, out int pfCanceled)
        {
            pbstrDocumentNew = null;
            pfCanceled = 0;
            var persist = pPersistFile as IPersistFileFormat;
            if (persist == null) return VSConstants.E_NOINTERFACE;
            if (grfSave != VSSAVEFLAGS.VSSAVE_Save && grfSave != VSSAVEFLAGS.VSSAVE_SilentSave) return VSConstants.E_NOTIMPL;
            int hr = persist.GetCurFile(out string file, out uint format);
            if (ErrorHandler.Failed(hr) || string.IsNullOrEmpty(file)) return ErrorHandler.Failed(hr) ? hr : VSConstants.E_NOTIMPL;
            if (ErrorHandler.Failed(hr = persist.Save(file, 1, format)) || ErrorHandler.Failed(hr = persist.SaveCompleted(file))) return hr;
            fileChange?.SyncFile(file);
            pbstrDocumentNew = file;
            return VSConstants.S_OK;
        }
        public int NotifyOnBeforeSave(uint dwCookie) => VSConstants.E_NOTIMPL;
        public int RegisterDocumentLockHolder(uint grfRDLH, uint dwCookie, IVsDocumentLockHolder pLockHolder, out uint pdwLHCookie) { pdwLHCookie = 0u; return VSConstants.E_NOTIMPL; }
        public int UnregisterDocumentLockHolder(uint dwLHCookie) => VSConstants.E_NOTIMPL;
        public int ModifyDocumentFlags(uint docCookie, uint grfFlags, int fSet) => VSConstants.E_NOTIMPL;
    }
}
