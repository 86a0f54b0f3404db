// Stand-in for Visual Studio's running document table (SVsRunningDocumentTable): the open
// documents by moniker with their hierarchy, item, doc data and locks. A document entered in the
// table is told its cookie, hierarchy and item (as the shell registers it), and leaves the table
// with its last lock. Advised sinks hear of attribute changes the documents' owners notify.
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
        }

        private readonly List<Document> documents = new List<Document>();
        private uint lastCookie;
        private readonly Dictionary<uint, IVsRunningDocTableEvents> sinks = new Dictionary<uint, IVsRunningDocTableEvents>();
        private uint lastSinkCookie;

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
            if (document.EditLocks == 0 && document.ReadLocks == 0) documents.Remove(document);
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
        public int SaveDocuments(uint grfSaveOpts, IVsHierarchy pHier, uint itemid, uint docCookie) => VSConstants.E_NOTIMPL;
        public int NotifyOnBeforeSave(uint dwCookie) => VSConstants.E_NOTIMPL;
        public int RegisterDocumentLockHolder(uint grfRDLH, uint dwCookie, IVsDocumentLockHolder pLockHolder, out uint pdwLHCookie) { pdwLHCookie = 0u; return VSConstants.E_NOTIMPL; }
        public int UnregisterDocumentLockHolder(uint dwLHCookie) => VSConstants.E_NOTIMPL;
        public int ModifyDocumentFlags(uint docCookie, uint grfFlags, int fSet) => VSConstants.E_NOTIMPL;
    }
}
