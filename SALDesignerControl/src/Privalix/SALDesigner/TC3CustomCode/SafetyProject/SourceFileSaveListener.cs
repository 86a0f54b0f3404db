/*
 * Watches the running document table for saves of one file. Just before that file is written, it
 * computes a CRC-32 of the whole text buffer and raises CRCChanged with the file path and
 * checksum. The constructor subscribes immediately, so UnAdvise must be called to stop the
 * notifications. RenameItem keeps the watched path current so the path comparison in OnBeforeSave
 * still matches after a rename. All other running document table callbacks return E_NOTIMPL and do
 * nothing.
 */
using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Project;
using EnvDTE;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using System.Text;
using Microsoft.VisualStudio.TextManager.Interop;
using System.Runtime.InteropServices;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    public class SourceFileSaveListener : IVsRunningDocTableEvents3, IVsRunningDocTableEvents2, IVsRunningDocTableEvents
    {
        private IVsRunningDocumentTable m_RDT;
        /// <summary>
        /// Cookie returned by AdviseRunningDocTableEvents; UnAdvise needs it to unsubscribe.
        /// </summary>
        private uint m_rdtCookie;

        /// <summary>
        /// Path of the watched file, compared with each saved document's path and passed in the
        /// event arguments.
        /// </summary>
        private string mFilePath = string.Empty;
        public event CRCChangedHandler CRCChanged;

        public SourceFileSaveListener(IVsRunningDocumentTable rdt, string filePath)
        {
            mFilePath = filePath;
            m_RDT = rdt;
            m_RDT.AdviseRunningDocTableEvents(this, out m_rdtCookie);
        }


        public int OnAfterAttributeChange(uint docCookie, uint grfAttribs)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int OnAfterAttributeChangeEx(uint docCookie, uint grfAttribs, IVsHierarchy pHierOld, uint itemidOld, string pszMkDocumentOld, IVsHierarchy pHierNew, uint itemidNew, string pszMkDocumentNew)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int OnAfterDocumentWindowHide(uint docCookie, IVsWindowFrame pFrame)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int OnAfterFirstDocumentLock(uint docCookie, uint dwRDTLockType, uint dwReadLocksRemaining, uint dwEditLocksRemaining)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int OnAfterSave(uint docCookie)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int OnBeforeDocumentWindowShow(uint docCookie, int fFirstShow, IVsWindowFrame pFrame)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int OnBeforeLastDocumentUnlock(uint docCookie, uint dwRDTLockType, uint dwReadLocksRemaining, uint dwEditLocksRemaining)
        {
            return VSConstants.E_NOTIMPL;
        }

        public int UnAdvise()
        {
            m_RDT.UnadviseRunningDocTableEvents(m_rdtCookie);
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Updates the watched path only when oldFileName matches it; renames of other files are
        /// ignored.
        /// </summary>
        public void RenameItem(string oldFileName, string newFileName)
        {
            if (NativeMethods.IsSamePath(oldFileName, mFilePath))
            {
                mFilePath = newFileName;
            }
        }

        /// <summary>
        /// Called for every document being saved, and returns S_OK whether or not the document is
        /// the watched one.
        /// </summary>
        public int OnBeforeSave(uint docCookie)
        {
            uint flags;
            uint readLocks;
            uint writeLocks;
            string documentPath;
            IVsHierarchy hier;
            uint itemId;
            IntPtr docData = IntPtr.Zero;
            try
            {
                // docData comes back as a referenced IUnknown pointer. The finally block releases
                // it on every path, including the early return for other documents.
                m_RDT.GetDocumentInfo(docCookie, out flags, out readLocks, out writeLocks, out documentPath, out hier, out itemId, out docData);

                //Is event for us?
                if (!NativeMethods.IsSamePath(documentPath, mFilePath))
                {
                    return VSConstants.S_OK;
                }

                //do computations
                if (docData != IntPtr.Zero)
                {
                    IVsTextLines buf = (IVsTextLines)Marshal.GetObjectForIUnknown(docData);
                    object editPointObject = new object();
                    // Edit points at the buffer start and at the position from GetLastLineIndex
                    // span the whole text, so the checksum covers the entire document as it sits
                    // in memory before it is written.
                    buf.CreateEditPoint(0, 0, out editPointObject);
                    EditPoint point = editPointObject as EditPoint;
                    int lastLine;
                    int lastIndex;
                    buf.GetLastLineIndex(out lastLine, out lastIndex);
                    buf.CreateEditPoint(lastLine, lastIndex, out editPointObject);
                    string text = point.GetText(editPointObject as EditPoint);
                    // The text is encoded as ASCII, so each non-ASCII character becomes '?' before
                    // hashing. Texts that differ only in those characters give the same checksum.
                    uint crc = ((CrcUInt32)new Crc32()).ComputeChecksum(Encoding.ASCII.GetBytes(text));

                    //raise event
                    if (CRCChanged != null)
                    {
                        CRCChanged(this, new CRCChangedEventArgs(mFilePath, crc));
                    }
                }
            }
            finally
            {
                if (docData != IntPtr.Zero)
                {
                    Marshal.Release(docData);
                }
            }

            return VSConstants.S_OK;
        }
    }

    /// <summary>
    /// Carries the watched file path and the CRC-32 computed from its buffer text at save time.
    /// </summary>
    public class CRCChangedEventArgs : EventArgs
    {
        public readonly string filePath;
        public readonly uint crc;

        public CRCChangedEventArgs(string filePath, uint crc)
        {
            this.filePath = filePath;
            this.crc = crc;
        }
    }
}
