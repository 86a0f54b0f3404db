/*
 * Keeps an observable collection of global variable lists in step with the safety files of a
 * GlobalVariablesDirectory. When the adapter is built, every non-null file node is connected. Its
 * doc data is fetched or created with an edit lock, a running-document-table lock holder is
 * registered for it, its list is added, and its model-change events are hooked. After that,
 * directory add and remove events connect or disconnect single nodes. A
 * ChangingFileModel/ChangedFileModel pair swaps a document's old list out and its new list in.
 * Dispose disconnects each node still held and unhooks the directory events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling
{
    internal class GlobalVariablesContainerDocDataAdapter : IDisposable
    {
        #region Types
        /// <summary>
        /// Registers itself with the running document table as a lock holder on one doc cookie. It
        /// keeps the returned cookie so that the lock can be released exactly once.
        /// </summary>
        private class DocumentLockHolder : IVsDocumentLockHolder
        {
            #region IVsDocumentLockHolder interface
            public int ShowDocumentHolder()
            {
                return VSConstants.S_OK;
            }
            /// <summary>
            /// When Visual Studio asks the holder to close, it releases its lock through the same
            /// path that DisconnectFromDocData uses.
            /// </summary>
            public int CloseDocumentHolder(uint dwSaveOptions)
            {
                return Unregister();
            }
            #endregion
            private DocumentLockHolder()
            {
            }

            public static DocumentLockHolder CreateAndRegister(SafetyFileNode safetyFileNode, GlobalVariableListDocData docData)
            {
                if (safetyFileNode == null)
                {
                    throw new ArgumentNullException();
                }

                // The project manager's Site serves as the service provider for looking up the
                // running document table, so it must exist before registering.
                if (safetyFileNode.ProjectMgr == null || safetyFileNode.ProjectMgr.Site == null)
                {
                    throw new ArgumentException();
                }

                if (docData == null)
                {
                    throw new ArgumentNullException();
                }

                var newDocumentLockHolder = new DocumentLockHolder
                {
                    mServiceProvider = safetyFileNode.ProjectMgr.Site,
                    Node = safetyFileNode,
                    DocData = docData
                };

                if (!ErrorHandler.Succeeded(newDocumentLockHolder.Register()))
                {
                    throw new Exception();
                }
                
                return newDocumentLockHolder;
            }

            private int Register()
            {
                var runningDocumentTable = mServiceProvider.GetService(typeof(SVsRunningDocumentTable)) as IVsRunningDocumentTable;
                var dwCookie = 0U;
                // The cookie is stored before the HRESULT is checked. If registration fails,
                // ThrowOnFailure throws here, before the caller's own check.
                int hr = runningDocumentTable.RegisterDocumentLockHolder(0U, DocData.DocCookie, this, out dwCookie);
                this.LockHolderCookie = dwCookie;
                ErrorHandler.ThrowOnFailure(hr);
                return hr;
            }

            public int Unregister()
            {
                int hr = VSConstants.S_OK;
                // Because the cookie is reset to VSCOOKIE_NIL after the first release, later calls
                // return S_OK without touching the table. For example, a CloseDocumentHolder
                // followed by a DisconnectFromDocData releases the lock only once.
                if (LockHolderCookie != VSConstants.VSCOOKIE_NIL)
                {
                    var runningDocumentTable = mServiceProvider.GetService(typeof(SVsRunningDocumentTable)) as IVsRunningDocumentTable;
                    hr = runningDocumentTable.UnregisterDocumentLockHolder(LockHolderCookie);
                    // The cookie is cleared before the failure check, so a failed unregister is
                    // not attempted again.
                    LockHolderCookie = VSConstants.VSCOOKIE_NIL;
                    ErrorHandler.ThrowOnFailure(hr);
                }
                return hr;
            }

            public SafetyFileNode Node { get; private set; }
            public GlobalVariableListDocData DocData { get; private set; }

            public uint LockHolderCookie { get; private set; }

            IServiceProvider mServiceProvider;
        }
        #endregion
        public GlobalVariablesDirectory GlobalVariablesDirectory { get; private set; }
        /// <summary>
        /// Holds the current GlobalVariableList of each connected doc data; documents whose list is
        /// null are not in it.
        /// </summary>
        public ObservableCollection<GlobalVariableList> GlobalVariableLists { get; private set; }

        public GlobalVariablesContainerDocDataAdapter(GlobalVariablesDirectory globalVariablesDirectory)
        {
            this.GlobalVariablesDirectory = globalVariablesDirectory;

            mLockHolders = new List<DocumentLockHolder>();
            InitializeGlobalVariableLists();
        }

        void InitializeGlobalVariableLists()
        {
            GlobalVariableLists = new ObservableCollection<GlobalVariableList>();

            // The initial connection pass runs before the directory events are hooked, so nodes
            // that exist now are connected by this loop rather than by ItemAdded.
            foreach (SafetyFileNode safetyFileNode in GlobalVariablesDirectory.SafetyFileNodes)
            {
                if (null != safetyFileNode)
                {
                    ConnectToDocData(safetyFileNode);
                }
            }

            GlobalVariablesDirectory.ItemAdded += GlobalVariablesDirectory_ItemAdded;
            GlobalVariablesDirectory.ItemRemoved += GlobalVariablesDirectory_ItemRemoved;
        }

        void ConnectToDocData(SafetyFileNode node)
        {
            // A null result leaves the node fully unconnected: it has no holder, no list and no
            // event hooks. A later DisconnectFromDocData for it then finds no holder and does
            // nothing.
            var docData = GlobalVariablesDirectory.GetOrCreateAndRegisterDocDataAndSetEditLock(node);
            if (null != docData)
            {
                // here the holder is necessary to prevent the VS from closing an unsaved file
                mLockHolders.Add(DocumentLockHolder.CreateAndRegister(node, docData));

                // Even when the list is null, the change events below are still hooked, so a later
                // ChangedFileModel can add the list.
                if (null != docData.GlobalVariableList)
                {
                    GlobalVariableLists.Add(docData.GlobalVariableList);
                }

                // subscribe AFTER adding the initial document; later changes are managed via events
                docData.ChangingFileModel += DocData_ChangingFileModel;
                docData.ChangedFileModel += DocData_ChangedFileModel;
            }
        }

        void DisconnectFromDocData(SafetyFileNode node)
        {
            // Holders are matched by node ID. Only the first match is removed per call.
            var holder = mLockHolders.FirstOrDefault(lh => lh.Node.ID == node.ID);
            if (null != holder)
            {
                // The table lock is released before the edit lock is dropped further down.
                // RemoveEditLock runs only for nodes that have a holder.
                holder.Unregister();
                mLockHolders.Remove(holder);

                var docData = holder.DocData;
                if (null != docData)
                {
                    docData.ChangingFileModel -= DocData_ChangingFileModel;
                    docData.ChangedFileModel -= DocData_ChangedFileModel;

                    if (null != docData.GlobalVariableList)
                    {
                        GlobalVariableLists.Remove(docData.GlobalVariableList);
                    }

                    // This releases the edit lock that was set by
                    // GetOrCreateAndRegisterDocDataAndSetEditLock in ConnectToDocData.
                    GlobalVariablesDirectory.RemoveEditLock(docData);

                }
            }
        }

        #region event handler
        private void GlobalVariablesDirectory_ItemAdded(object sender, FileModelDirectoryItemAddedEventArgs e)
        {
            var globalVariablesDirectory = sender as GlobalVariablesDirectory;
            // Events raised by any directory other than the one this adapter wraps are ignored.
            if (null != globalVariablesDirectory && globalVariablesDirectory == this.GlobalVariablesDirectory)
            {
                var safetyFileNode = e.HierarchyNode as SafetyFileNode;
                if (null != safetyFileNode)
                {
                    ConnectToDocData(safetyFileNode);
                }
            }
        }

        private void GlobalVariablesDirectory_ItemRemoved(object sender, FileModelDirectoryItemRemovedEventArgs e)
        {
            var globalVariablesDirectory = sender as GlobalVariablesDirectory;
            if (null != globalVariablesDirectory && globalVariablesDirectory == this.GlobalVariablesDirectory)
            {
                var safetyFileNode = e.HierarchyNode as SafetyFileNode;
                if (null != safetyFileNode)
                {
                    DisconnectFromDocData(safetyFileNode);
                }
            }
        }

        /// <summary>
        /// This is the second half of a model swap. The new list is appended to the end of the
        /// collection, so a swapped list changes position. For example, with lists [A, B], swapping
        /// A for C gives [B, C].
        /// </summary>
        private void DocData_ChangedFileModel(object sender, EventArgs e)
        {
            var docData = sender as GlobalVariableListDocData;
            if (null != docData)
            {
                if (null != docData.GlobalVariableList)
                {
                    GlobalVariableLists.Add(docData.GlobalVariableList);
                }
            }
        }

        /// <summary>
        /// This is the first half of a model swap. The old list is removed while the doc data still
        /// exposes it, before its model is replaced.
        /// </summary>
        private void DocData_ChangingFileModel(object sender, EventArgs e)
        {
            var docData = sender as GlobalVariableListDocData;
            if (null != docData)
            {
                if (null != docData.GlobalVariableList)
                {
                    GlobalVariableLists.Remove(docData.GlobalVariableList);
                }
            }
        }
        #endregion
        #region IDisposable support
        bool mIsDisposed;

        /// <summary>
        /// Nothing is released when disposing is false; only the disposed flag is set. Repeated
        /// calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!mIsDisposed)
            {
                if (disposing)
                {
                    if (null != mLockHolders)
                    {
                        // The list is copied because DisconnectFromDocData removes entries from
                        // mLockHolders. Enumerating the live list while it is being changed would
                        // throw InvalidOperationException.
                        var usedHolders = mLockHolders.ToList();
                        foreach (var holder in usedHolders)
                        {
                            DisconnectFromDocData(holder.Node);
                        }
                        mLockHolders = null;
                    }

                    if (null != GlobalVariablesDirectory)
                    {
                        GlobalVariablesDirectory.ItemAdded -= GlobalVariablesDirectory_ItemAdded;
                        GlobalVariablesDirectory.ItemRemoved -= GlobalVariablesDirectory_ItemRemoved;

                        GlobalVariablesDirectory = null;
                    }
                }
                mIsDisposed = true;
            }
        }


        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        /// <summary>
        /// Holds one lock holder per connected node. It is set to null on dispose.
        /// </summary>
        List<DocumentLockHolder> mLockHolders;
    }
}
