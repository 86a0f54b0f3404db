using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Watches the running document table for the documents of one safety project: after one of
    /// them is saved, its node is redrawn, since a file node's icon shows whether the file's
    /// checksum verifies. It also hears the project's hierarchy events and hands added and
    /// deleted items to the project node, which tells its handlers (ItemAdded, ItemDeleted).
    /// </summary>
    public class SafetyProjectDocumentsListener : IVsRunningDocTableEvents, IVsHierarchyEvents
    {
        private readonly SafetyProjectNode mSafetyProjectNode;
        private IVsRunningDocumentTable mRunningDocumentTable;
        private uint mCookie;
        private uint mHierarchyCookie;

        public SafetyProjectDocumentsListener(SafetyProjectNode safetyProjectNode)
        {
            mSafetyProjectNode = safetyProjectNode;
        }

        /// <summary>
        /// Starts listening; without a running document table (no site yet) nothing is watched.
        /// </summary>
        public void Init()
        {
            mRunningDocumentTable = mSafetyProjectNode.Site == null ? null : mSafetyProjectNode.Site.GetService(typeof(SVsRunningDocumentTable)) as IVsRunningDocumentTable;
            if (mRunningDocumentTable != null)
            {
                ErrorHandler.ThrowOnFailure(mRunningDocumentTable.AdviseRunningDocTableEvents(this, out mCookie));
            }
            ErrorHandler.ThrowOnFailure(mSafetyProjectNode.AdviseHierarchyEvents(this, out mHierarchyCookie));
        }

        public int OnItemAdded(uint itemidParent, uint itemidSiblingPrev, uint itemidAdded)
        {
            mSafetyProjectNode.OnItemAdded(itemidParent, itemidSiblingPrev, itemidAdded);
            return VSConstants.S_OK;
        }

        public int OnItemDeleted(uint itemid)
        {
            mSafetyProjectNode.OnItemDeleted(itemid);
            return VSConstants.S_OK;
        }

        public int OnItemsAppended(uint itemidParent) => VSConstants.S_OK;
        public int OnPropertyChanged(uint itemid, int propid, uint flags) => VSConstants.S_OK;
        public int OnInvalidateItems(uint itemidParent) => VSConstants.S_OK;
        public int OnInvalidateIcon(IntPtr hicon) => VSConstants.S_OK;

        public int OnAfterSave(uint docCookie)
        {
            uint flags, readLocks, editLocks, itemId;
            string document;
            IVsHierarchy hierarchy;
            IntPtr docData;
            if (ErrorHandler.Succeeded(mRunningDocumentTable.GetDocumentInfo(docCookie, out flags, out readLocks, out editLocks, out document, out hierarchy, out itemId, out docData)))
            {
                if (docData != IntPtr.Zero)
                {
                    System.Runtime.InteropServices.Marshal.Release(docData);
                }
                if (hierarchy == mSafetyProjectNode)
                {
                    HierarchyNode node = mSafetyProjectNode.NodeFromItemId(itemId);
                    if (node != null)
                    {
                        node.ReDraw(UIHierarchyElement.Icon);
                    }
                }
            }
            return VSConstants.S_OK;
        }

        public int OnAfterFirstDocumentLock(uint docCookie, uint dwRDTLockType, uint dwReadLocksRemaining, uint dwEditLocksRemaining) => VSConstants.S_OK;
        public int OnBeforeLastDocumentUnlock(uint docCookie, uint dwRDTLockType, uint dwReadLocksRemaining, uint dwEditLocksRemaining) => VSConstants.S_OK;
        public int OnAfterAttributeChange(uint docCookie, uint grfAttribs) => VSConstants.S_OK;
        public int OnBeforeDocumentWindowShow(uint docCookie, int fFirstShow, IVsWindowFrame pFrame) => VSConstants.S_OK;
        public int OnAfterDocumentWindowHide(uint docCookie, IVsWindowFrame pFrame) => VSConstants.S_OK;
    }
}
