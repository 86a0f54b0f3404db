/*
 * Acts as the Visual Studio document data object for a safety project's data type configuration,
 * connecting the shell's persistence interfaces to a ProjectDTSConfig obtained from the project
 * node behind the hierarchy. The shell registers it in the running document table, then loads it
 * through LoadDocData or ReloadDocData, which both go through IPersistFileFormat.Load to fetch or
 * reload the config and record the file name. Edits enter through OnChanged, which checks
 * CanEditFile, sets the dirty flag and tells the running document table. Saves and backups go
 * through the query-save service and end in the config's Save and SaveAs. The dirty, read-only and
 * backup-obsolete flags are shared state that loads, edits and saves update, and each lifecycle
 * step raises a matching event.
 */
using System;
using System.IO;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.DataTypeHandling
{
    /// <summary>
    /// Implementation of IVsPersistDocData, and other File/Doc support like opening files, queriing edits, file in RTD, saving, ...
    /// </summary>
    public class ProjectDTSConfigDocData : IVsPersistDocData2, IVsPersistDocData, IPersistFileFormat, IPersist, System.IServiceProvider, IVsFileBackup
    {
        /// <summary>
        /// Extension shown in the save dialog filter built by GetFormatList.
        /// </summary>
        protected const string GRP_EXTENSION = ".grp";

        /// <summary>
        /// Source for each service lookup in GetService; set once by the constructor.
        /// </summary>
        private System.IServiceProvider mServiceProvider = null;
        private Guid mEditorFactoryGuid = Guid.Empty;
        /// <summary>
        /// Running document table cookie, stored by OnRegisterDocData; stays VSCOOKIE_NIL until the
        /// shell registers the document.
        /// </summary>
        private uint mDocCookieRDT = VSConstants.VSCOOKIE_NIL;
        private IVsHierarchy mHierarchy = null;
        private uint mItemId;
        /// <summary>
        /// True when a backup written by BackupFile no longer matches the current state; set by
        /// Load, OnChanged and read-only changes, cleared by Save and BackupFile.
        /// </summary>
        private bool mIsBackupFileObsolete;
        private bool mIsReadOnly = false;
        /// <summary>
        /// Null until Load or RenameDocData sets it; CanEditFile, NotifyDocChanged, ReloadDocData
        /// and SaveDocData all rely on it.
        /// </summary>
        private string mFileName;

        //project document data specific members:
        private ProjectDTSConfig mProjectDTSConfig = null;

        //events:
        private event EventHandler mDocumentClosed;
        /// <summary>
        /// Backing delegates for the public events below; the protected On* methods raise them.
        /// </summary>
        private event EventHandler mDocumentClosing;
        private event EventHandler mDocumentLoaded;
        private event EventHandler mDocumentLoading;
        private event EventHandler mDocumentReadOnlyChanged;
        private event EventHandler mDocumentReloaded;
        private event EventHandler mDocumentReloading;
        private event EventHandler mDocumentSaved;
        private event EventHandler mDocumentSaving;
        private event EventHandler mFileNameChanged;
        private event EventHandler mHierarchyChanged;

        /// <summary>
        /// AliasDeviceDirectory of Project
        /// </summary>
        public AliasDeviceDirectory AliasDeviceDirectory
        {
            // Resolved through the current hierarchy on each read, so it follows updates made by
            // OnRegisterDocData and RenameDocData; null when the hierarchy is not an
            // ISafetyHierarchyNode or has no project node.
            get
            {
                AliasDeviceDirectory aliasDeviceDirectory = null;
                if (mHierarchy is ISafetyHierarchyNode safetyHierarchyNode)
                {
                    ISafetyProjectNode safetyProjectNode = safetyHierarchyNode.ISafetyProjectNode;
                    if (safetyProjectNode != null)
                    {
                        aliasDeviceDirectory = safetyProjectNode.AliasDeviceDirectory;
                    }
                }
                return aliasDeviceDirectory;
            }
        }

        /// <summary>
        /// ProjectDTSConfigHandler of Project
        /// </summary>
        public ProjectDTSConfigHandler ProjectDTSConfigHandler
        {
            // Same lookup as AliasDeviceDirectory; a null result makes Load skip fetching or
            // reloading the config.
            get
            {
                ProjectDTSConfigHandler projectDTSConfigHandler = null;
                if (mHierarchy is ISafetyHierarchyNode safetyHierarchyNode)
                {
                    ISafetyProjectNode safetyProjectNode = safetyHierarchyNode.ISafetyProjectNode;
                    if (safetyProjectNode != null)
                    {
                        projectDTSConfigHandler = safetyProjectNode.ProjectDTSConfigHandler;
                    }
                }
                return projectDTSConfigHandler;
            }
        }

        /// <summary>
        /// The ProjectDTSConfig object of this instance
        /// </summary>
        public ProjectDTSConfig ProjectDTSConfig
        {
            get => mProjectDTSConfig;
            // Moves the change subscription from the old config's handler to the new one, so at
            // most one config is listened to; assigning null, as Close does, only detaches.
            protected set
            {
                if (mProjectDTSConfig != null)
                {
                    mProjectDTSConfig.ProjectDTSConfigHandler.ProjectDTSConfigHandlerChanged -= OnProjectDTSConfigHandlerChanged;
                }

                mProjectDTSConfig = value;

                if (mProjectDTSConfig != null)
                {
                    mProjectDTSConfig.ProjectDTSConfigHandler.ProjectDTSConfigHandlerChanged += OnProjectDTSConfigHandlerChanged;
                }
            }
        }

        /// <summary>
        /// Is Project Config dirty?
        /// </summary>
        public bool IsDirty { get; protected set; } = false;

        /// <summary>
        /// Is Project Config ReadOnly?
        /// </summary>
        public bool IsReadOnly
        {
            get => mIsReadOnly;
            // Acts only on a real change: it raises DocumentReadOnlyChanged and marks the backup
            // obsolete, so assigning the same value again stays silent.
            protected set
            {
                if (mIsReadOnly != value)
                {
                    mIsReadOnly = value;
                    OnDocumentReadOnlyChanged();
                    mIsBackupFileObsolete = true;
                }
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serviceProvider">Service Provider</param>
        /// <param name="pHier">IVsHierarchy</param>
        /// <param name="itemid">Item ID</param>
        /// <param name="factoryGuid">Guid</param>
        public ProjectDTSConfigDocData(System.IServiceProvider serviceProvider, IVsHierarchy pHier, uint itemid, Guid factoryGuid)
        {
            // The file name stays null here; Load or RenameDocData has to set it before the
            // file-based members are used.
            mServiceProvider = serviceProvider;
            mHierarchy = pHier;
            mItemId = itemid;
            mEditorFactoryGuid = factoryGuid;
        }

        /// <summary>
        /// DocumentClosed event
        /// </summary>
        public event EventHandler DocumentClosed
        {
            // Each public event forwards add and remove to its private delegate; subscribers are
            // invoked by the matching On* method.
            add
            {
                mDocumentClosed += value;
            }
            remove
            {
                mDocumentClosed -= value;
            }
        }

        /// <summary>
        /// DocumentClosing event
        /// </summary>
        public event EventHandler DocumentClosing
        {
            add
            {
                mDocumentClosing += value;
            }
            remove
            {
                mDocumentClosing -= value;
            }
        }

        /// <summary>
        /// DocumentLoaded event
        /// </summary>
        public event EventHandler DocumentLoaded
        {
            add
            {
                mDocumentLoaded += value;
            }
            remove
            {
                mDocumentLoaded -= value;
            }
        }

        /// <summary>
        /// DocumentLoading event
        /// </summary>
        public event EventHandler DocumentLoading
        {
            add
            {
                mDocumentLoading += value;
            }
            remove
            {
                mDocumentLoading -= value;
            }
        }

        /// <summary>
        /// DocumentReadOnlyChanged event
        /// </summary>
        public event EventHandler DocumentReadOnlyChanged
        {
            add
            {
                mDocumentReadOnlyChanged += value;
            }
            remove
            {
                mDocumentReadOnlyChanged -= value;
            }
        }

        /// <summary>
        /// DocumentReloaded event
        /// </summary>
        public event EventHandler DocumentReloaded
        {
            add
            {
                mDocumentReloaded += value;
            }
            remove
            {
                mDocumentReloaded -= value;
            }
        }

        /// <summary>
        /// DocumentReloading event
        /// </summary>
        public event EventHandler DocumentReloading
        {
            add
            {
                mDocumentReloading += value;
            }
            remove
            {
                mDocumentReloading -= value;
            }
        }

        /// <summary>
        /// DocumentSaved event
        /// </summary>
        public event EventHandler DocumentSaved
        {
            add
            {
                mDocumentSaved += value;
            }
            remove
            {
                mDocumentSaved -= value;
            }
        }

        /// <summary>
        /// DocumentSaving event
        /// </summary>
        public event EventHandler DocumentSaving
        {
            add
            {
                mDocumentSaving += value;
            }
            remove
            {
                mDocumentSaving -= value;
            }
        }

        /// <summary>
        /// FileNameChanged event
        /// </summary>
        public event EventHandler FileNameChanged
        {
            add
            {
                mFileNameChanged += value;
            }
            remove
            {
                mFileNameChanged -= value;
            }
        }

        /// <summary>
        /// HierarchyChanged event
        /// </summary>
        public event EventHandler HierarchyChanged
        {
            add
            {
                mHierarchyChanged += value;
            }
            remove
            {
                mHierarchyChanged -= value;
            }
        }

        /// <summary>
        /// Checks if edit of grp-File possible
        /// </summary>
        /// <returns></returns>
        public bool CanEditFile()
        {
            // A document that is already dirty was allowed to change before, so no further check
            // is made.
            if (IsDirty)
            {
                return true;
            }

            //not yet dirty as we should be making the edit.
            if (ProjectDTSConfig == null)
            {
                return false;
            }

            // Asks the config whether the current file may be saved, then refreshes IsReadOnly
            // from the file attributes, which can raise DocumentReadOnlyChanged; the returned
            // value depends only on CanSave, not on the read-only attribute.
            bool canSave = ProjectDTSConfig.CanSave(mFileName);
            FileAttributes attributes = File.GetAttributes(mFileName);
            bool readOnly = (attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
            IsReadOnly = readOnly;
            return canSave;
        }

        /// <summary>
        /// Event if grp-file is changed
        /// </summary>
        public void OnChanged()
        {
            // Throws instead of recording an edit that could not be saved; the dirty flag and
            // backup state are set before the running document table is told.
            if (!CanEditFile())
            {
                throw new InvalidOperationException("Cannot edit file, but a change of the model has been reported");
            }
            IsDirty = true;
            mIsBackupFileObsolete = true;
            NotifyDocChanged();
        }

        /// <summary>
        /// Looks up the document's cookie in the running document table by file name under a read
        /// lock, reports it as reloaded, then releases the lock.
        /// </summary>
        private void NotifyDocChanged()
        {
            // We can't notify the doc change unless we know its name, which we don't if we're not
            // really initialized properly yet.
            if (mFileName.Length == 0)
                return;

            // Notify the load or reload of the document. 
            IVsRunningDocumentTable pRDT = (IVsRunningDocumentTable)GetService(typeof(SVsRunningDocumentTable));
            uint cookie;
            IVsHierarchy hierarchy;
            uint itemID;
            IntPtr pDocData;
            // The notify result is kept in hr and checked only after UnlockDocument, so a failed
            // notify does not leave the read lock held.
            int hr = pRDT.FindAndLockDocument((uint)_VSRDTFLAGS.RDT_ReadLock, mFileName, out hierarchy, out itemID, out pDocData, out cookie);
            ErrorHandler.ThrowOnFailure(hr);

            // Notify the project that the document has changed.
            hr = pRDT.NotifyDocumentChanged(cookie, (uint)__VSRDTATTRIB.RDTA_DocDataReloaded);

            // Unlock the rdt once we are done.
            ErrorHandler.ThrowOnFailure(pRDT.UnlockDocument((uint)_VSRDTFLAGS.RDT_ReadLock, cookie));

            // Check ff the Notify call succeeded.
            ErrorHandler.ThrowOnFailure(hr);
        }

        private void OnProjectDTSConfigHandlerChanged(object sender, ProjectDTSConfigHandlerChangedEventArgs e)
        {
        }

        /// <summary>
        /// Event: Document closed
        /// </summary>
        protected void OnDocumentClosed()
        {
            // Raised with this as sender and EventArgs.Empty; the null-conditional call does
            // nothing when there are no subscribers.
            mDocumentClosed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event: Document is closed
        /// </summary>
        protected void OnDocumentClosing()
        {
            mDocumentClosing?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event: Document is loaded
        /// </summary>
        protected void OnDocumentLoaded()
        {
            mDocumentLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event: Document starts to load.
        /// </summary>
        protected void OnDocumentLoading()
        {
            mDocumentLoading?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event: Document Read-Only is changed.
        /// </summary>
        protected void OnDocumentReadOnlyChanged()
        {
            mDocumentReadOnlyChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event: Document is reloaded.
        /// </summary>
        protected void OnDocumentReloaded()
        {
            mDocumentReloaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event: Document is reloading.
        /// </summary>
        protected void OnDocumentReloading()
        {
            mDocumentReloading?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event: Document is saved.
        /// </summary>
        protected void OnDocumentSaved()
        {
            mDocumentSaved?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event: Document is currently being saved.
        /// </summary>
        protected void OnDocumentSaving()
        {
            mDocumentSaving?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event: Document FileName has changed.
        /// </summary>
        /// <param name="oldFileName"></param>
        /// <param name="newFileName"></param>
        protected void OnFileNameChanged(string oldFileName, string newFileName)
        {
            // Handlers receive EventArgs.Empty; the old and new names are not passed on.
            mFileNameChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event: Document Hierarchy has changed.
        /// </summary>
        /// <param name="oldHierarchy"></param>
        /// <param name="oldItemId"></param>
        /// <param name="newHierarchy"></param>
        /// <param name="newItemId"></param>
        protected void OnHierarchyChanged(IVsHierarchy oldHierarchy, uint oldItemId, IVsHierarchy newHierarchy, uint newItemId)
        {
            // Handlers receive EventArgs.Empty; the old and new hierarchy and item ids are not
            // passed on.
            mHierarchyChanged?.Invoke(this, EventArgs.Empty);
        }

        #region IVsPersistDocData2 members
        /// <summary>
        /// Most IVsPersistDocData2 members forward to the IVsPersistDocData implementation so both
        /// interfaces behave alike; IsDocDataReadOnly, SetDocDataDirty and SetDocDataReadOnly are
        /// handled directly.
        /// </summary>
        int IVsPersistDocData2.Close()
        {
            return ((IVsPersistDocData)this).Close();
        }

        int IVsPersistDocData2.GetGuidEditorType(out Guid pClassID)
        {
            return ((IVsPersistDocData)this).GetGuidEditorType(out pClassID);
        }

        int IVsPersistDocData2.IsDocDataDirty(out int pfDirty)
        {
            return ((IVsPersistDocData)this).IsDocDataDirty(out pfDirty);
        }

        int IVsPersistDocData2.IsDocDataReadOnly(out int pfReadOnly)
        {
            // Maps the flag to the COM convention of 1 for true and 0 for false.
            pfReadOnly = 0;
            if (IsReadOnly)
            {
                pfReadOnly = 1;
            }
            return VSConstants.S_OK;
        }

        int IVsPersistDocData2.IsDocDataReloadable(out int pfReloadable)
        {
            return ((IVsPersistDocData)this).IsDocDataReloadable(out pfReloadable);
        }

        int IVsPersistDocData2.LoadDocData(string pszMkDocument)
        {
            return ((IVsPersistDocData)this).LoadDocData(pszMkDocument);
        }

        int IVsPersistDocData2.OnRegisterDocData(uint docCookie, IVsHierarchy pHierNew, uint itemidNew)
        {
            return ((IVsPersistDocData)this).OnRegisterDocData(docCookie, pHierNew, itemidNew);
        }

        int IVsPersistDocData2.ReloadDocData(uint grfFlags)
        {
            return ((IVsPersistDocData)this).ReloadDocData(grfFlags);
        }

        int IVsPersistDocData2.RenameDocData(uint grfAttribs, IVsHierarchy pHierNew, uint itemidNew, string pszMkDocumentNew)
        {
            return ((IVsPersistDocData)this).RenameDocData(grfAttribs, pHierNew, itemidNew, pszMkDocumentNew);
        }

        int IVsPersistDocData2.SaveDocData(VSSAVEFLAGS dwSave, out string pbstrMkDocumentNew, out int pfSaveCanceled)
        {
            return ((IVsPersistDocData)this).SaveDocData(dwSave, out pbstrMkDocumentNew, out pfSaveCanceled);
        }

        int IVsPersistDocData2.SetDocDataDirty(int fDirty)
        {
            // OR-ing means a call with zero never clears the flag; only a remembered Save resets
            // IsDirty. Example: IsDirty true and fDirty 0 leaves it true.
            IsDirty |= fDirty != 0;
            return VSConstants.S_OK;
        }

        int IVsPersistDocData2.SetDocDataReadOnly(int fReadOnly)
        {
            // Same OR rule: a zero argument leaves IsReadOnly as it is, and only Load and Save
            // clear it.
            IsReadOnly |= (fReadOnly != 0);
            return VSConstants.S_OK;
        }

        int IVsPersistDocData2.SetUntitledDocPath(string pszDocDataPath)
        {
            return ((IVsPersistDocData)this).SetUntitledDocPath(pszDocDataPath);
        }

        #endregion

        #region IVsPersistDocData members

        /// <summary>
        /// Raises DocumentClosing, ends editing on the config and detaches it through the setter,
        /// then raises DocumentClosed. It dereferences ProjectDTSConfig, so a config has to have
        /// been loaded before Close.
        /// </summary>
        int IVsPersistDocData.Close()
        {
            OnDocumentClosing();
            ProjectDTSConfig.EndEdit();
            ProjectDTSConfig = null;
            OnDocumentClosed();
            return VSConstants.S_OK;
        }

        int IVsPersistDocData.GetGuidEditorType(out Guid pClassID)
        {
            // Resolves through IPersistFileFormat.GetClassID and IPersist.GetClassID to the editor
            // factory Guid given to the constructor.
            return ((IPersistFileFormat)this).GetClassID(out pClassID);
        }

        int IVsPersistDocData.IsDocDataDirty(out int pfDirty)
        {
            return ((IPersistFileFormat)this).IsDirty(out pfDirty);
        }

        /// <summary>
        /// Tells whether the file is reloadable
        /// </summary>
        /// <param name="pfReloadable">[out] true if the file is reloadable</param>
        int IVsPersistDocData.IsDocDataReloadable(out int pfReloadable)
        {
            // Always reports reloadable, so the shell may call ReloadDocData.
            pfReloadable = 1;
            return VSConstants.S_OK;
        }

        int IVsPersistDocData.LoadDocData(string pszMkDocument)
        {
            // DocumentLoading is raised before the load and DocumentLoaded only when Load returns
            // S_OK; the file is opened with mode 0 and not forced read-only.
            OnDocumentLoading();
            //this gets called because our document registers itself with the RunningDocumentTable because it implements the IVsPersistDocData
            int hr = ((IPersistFileFormat)this).Load(pszMkDocument, 0, 0);
            if (hr == VSConstants.S_OK)
            {
                OnDocumentLoaded();
            }
            return hr;
        }

        int IVsPersistDocData.OnRegisterDocData(uint docCookie, IVsHierarchy pHierNew, uint itemidNew)
        {
            // Keeps the running document table cookie and the new owner, raising HierarchyChanged
            // only when the hierarchy or item id differs from what the constructor or an earlier
            // call stored.
            int hr = VSConstants.S_OK;

            IVsHierarchy oldHier = mHierarchy;
            uint oldItemId = mItemId;
            mDocCookieRDT = docCookie;
            mHierarchy = pHierNew;
            mItemId = itemidNew;

            if ((oldHier != pHierNew) || (oldItemId != itemidNew))
            {
                OnHierarchyChanged(oldHier, oldItemId, pHierNew, itemidNew);
            }

            return hr;
        }

        int IVsPersistDocData.ReloadDocData(uint grfFlags)
        {
            // Reloads from the remembered file name, passing grfFlags on as Load's mode; because
            // the config already exists, Load reloads it in place instead of fetching a new one.
            OnDocumentReloading();
            int hr = ((IPersistFileFormat)this).Load(mFileName, grfFlags, 0);
            if (hr == VSConstants.S_OK)
            {
                OnDocumentReloaded();
            }
            return hr;
        }

        int IVsPersistDocData.RenameDocData(uint grfAttribs, IVsHierarchy pHierNew, uint itemidNew, string pszMkDocumentNew)
        {
            // Stores the new owner and name first, then raises each change event separately; the
            // name test is an ordinal comparison, so a change of case alone raises
            // FileNameChanged.
            string oldFileName = mFileName;
            IVsHierarchy oldHierarchy = mHierarchy;
            uint oldItemId = mItemId;

            mHierarchy = pHierNew;
            mItemId = itemidNew;
            mFileName = pszMkDocumentNew;

            if ((pHierNew != oldHierarchy) || (itemidNew != oldItemId))
            {
                OnHierarchyChanged(oldHierarchy, oldItemId, pHierNew, itemidNew);
            }

            if (oldFileName != pszMkDocumentNew)
            {
                OnFileNameChanged(oldFileName, pszMkDocumentNew);
            }

            return VSConstants.S_OK;
        }

        int IVsPersistDocData.SaveDocData(VSSAVEFLAGS dwSave, out string pbstrMkDocumentNew, out int pfSaveCanceled)
        {
            // Only plain Save and SaveCopyAs are handled; any other flag throws ArgumentException
            // before a service is used.
            pbstrMkDocumentNew = null;
            pfSaveCanceled = 0;
            int hr = VSConstants.S_OK;

            if ((dwSave == VSSAVEFLAGS.VSSAVE_Save) || (dwSave == VSSAVEFLAGS.VSSAVE_SaveCopyAs))
            {
                IVsQueryEditQuerySave2 queryEditQuerySave = (IVsQueryEditQuerySave2)GetService(typeof(SVsQueryEditQuerySave));
                uint result = 0;

                // The query-save service decides whether the save may go ahead; a failed HRESULT
                // is returned unchanged.
                hr = queryEditQuerySave.QuerySaveFile(mFileName, 0, null, out result);

                if (ErrorHandler.Failed(hr))
                {
                    return hr;
                }

                // Process according to result from QueryEdit
                switch ((tagVSQuerySaveResult)result)
                {
                    case tagVSQuerySaveResult.QSR_NoSave_Continue:
                        {
                            // This document was not saved, and does not need to be saved in order for the requested operation to continue, so do nothing.
                        }
                        break;

                    case tagVSQuerySaveResult.QSR_SaveOK:
                        {
                            // DocumentSaving is raised before the shell writes the document
                            // through this object, and DocumentSaved only if that call succeeded;
                            // a failure returns early without DocumentSaved.
                            OnDocumentSaving();
                            Microsoft.VisualStudio.Shell.Interop.IVsUIShell uiShell = (Microsoft.VisualStudio.Shell.Interop.IVsUIShell)GetService(typeof(SVsUIShell));
                            hr = uiShell.SaveDocDataToFile(dwSave, this, mFileName, out pbstrMkDocumentNew, out pfSaveCanceled);

                            if (ErrorHandler.Failed(hr))
                            {
                                return hr;
                            }

                            OnDocumentSaved();
                        }
                        break;

                    case tagVSQuerySaveResult.QSR_NoSave_Cancel: // Cancel the operation.
                        {
                            // ~0 is -1 with all bits set, which the caller reads as a nonzero
                            // canceled flag; the method still returns S_OK.
                            pfSaveCanceled = ~(int)0;
                        }
                        break;

                    // Any other query-save result throws NotSupportedException.
                    default:
                        // If we reach here, we have received a result from QueryEditfile() that we don't know how to deal with
                        throw new NotSupportedException("Unsupported result from QEQS");
                }
            }
            else
            {
                throw new ArgumentException("Unsupported Save flag");
            }
            return VSConstants.S_OK;
        }

        int IVsPersistDocData.SetUntitledDocPath(string pszDocDataPath)
        {
            // InitNew always returns E_INVALIDARG, so an untitled document cannot be created and
            // the file has to be loaded.
            return ((IPersistFileFormat)this).InitNew(0);
        }
        #endregion

        #region IPersistFileFormat members

        int IPersistFileFormat.GetClassID(out Guid pClassID)
        {
            // IPersist.GetClassID returns the factory Guid with S_OK, so this throw only guards
            // against a failed HRESULT.
            ErrorHandler.ThrowOnFailure(((IPersist)this).GetClassID(out pClassID));
            return VSConstants.S_OK;
        }

        int IPersistFileFormat.GetCurFile(out string ppszFilename, out uint pnFormatIndex)
        {
            // Only one format exists, so the index is 0; the name is null before a load or rename.
            pnFormatIndex = 0;
            ppszFilename = mFileName;
            return VSConstants.S_OK;
        }

        int IPersistFileFormat.GetFormatList(out string ppszFormatList)
        {
            const char tab = '\n';
            // Builds display name, separator, pattern and two closing separators; with
            // GRP_EXTENSION ".grp" and the newline held in tab the result is "Safety Device
            // Structure (*.grp)\n*.grp\n\n".
            ppszFormatList = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Safety Device Structure (*{0}){1}*{0}{1}{1}", GRP_EXTENSION, tab);
            return VSConstants.S_OK;
        }

        int IPersistFileFormat.InitNew(uint nFormatIndex)
        {
            //objects' file should always be loaded (with a call to Load);
            return VSConstants.E_INVALIDARG;
        }

        int IPersistFileFormat.IsDirty(out int pfIsDirty)
        {
            // Reports IsDirty as 1 or 0.
            pfIsDirty = IsDirty ? 1 : 0;
            return VSConstants.S_OK;
        }

        int IPersistFileFormat.Load(string pszFilename, uint grfMode, int fReadOnly)
        {
            // A null name is rejected before any state is touched.
            if (pszFilename == null)
            {
                return VSConstants.E_INVALIDARG;
            }

            IVsUIShell uiShell = (IVsUIShell)GetService(typeof(SVsUIShell));
            if (uiShell != null)
            {
                // The wait cursor is set only when the shell service is found.
                uiShell.SetWaitCursor();
            }

            // Without a handler the config and read-only state stay untouched, yet the method
            // still records the name and returns S_OK.
            if (ProjectDTSConfigHandler != null)
            {
                if (ProjectDTSConfig == null)
                {
                    // The first load fetches the config through the handler, and the setter
                    // subscribes to its change event; later loads reuse the same object and reload
                    // it in place.
                    ProjectDTSConfig = ProjectDTSConfigHandler.GetProjectDTSConfig(true);
                }
                else
                {
                    ProjectDTSConfig.Reload();
                }

                // A load or reload replaces the in-memory state, so any earlier backup is out of
                // date.
                mIsBackupFileObsolete = true;

                FileAttributes attributes = File.GetAttributes(pszFilename);
                bool readOnly = (attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;

                // Read-only when either the file's ReadOnly attribute is set or the caller passed
                // a nonzero fReadOnly; otherwise the flag is cleared.
                if (readOnly || fReadOnly != 0)
                {
                    IsReadOnly = true;
                }
                else
                {
                    IsReadOnly = false;
                }
            }

            // Stores the name and notifies the running document table only when no name was known
            // or the new one differs under a case-insensitive current-culture comparison; for
            // example, loading "C:\P\a.grp" after "c:\p\A.grp" changes nothing.
            if (string.IsNullOrEmpty(mFileName) || string.Compare(mFileName, pszFilename, true, System.Globalization.CultureInfo.CurrentCulture) != 0)
            {
                mFileName = pszFilename;
                NotifyDocChanged();
            }

            return VSConstants.S_OK;
        }

        int IPersistFileFormat.Save(string pszFilename, int fRemember, uint nFormatIndex)
        {
            var result = VSConstants.S_OK;
            // A null name or the current name is a plain save, so the new state is remembered.
            if (pszFilename == null || pszFilename == mFileName)
            {
                fRemember = 1;
            }

            try
            {
                // ProjectDTSConfig.Save is called without a path; pszFilename only affects the
                // remembered name below.
                if (ProjectDTSConfig.CanSave())
                {
                    ProjectDTSConfig.Save();
                }
                else
                {
                    // E_ACCESSDENIED returns early as well, leaving the dirty and read-only flags.
                    result = VSConstants.E_ACCESSDENIED;//ReadOnly result                    
                }
            }
            catch (ArgumentException)
            {
                // ArgumentException and IOException become E_FAIL; other exceptions reach the
                // caller.
                result = VSConstants.E_FAIL;
            }
            catch (IOException)
            {
                result = VSConstants.E_FAIL;
            }

            if (ErrorHandler.Failed(result))
            {
                return result;
            }

            // When remembering, the new name is stored if it differs by ordinal comparison, and
            // dirty and read-only are cleared, the latter raising DocumentReadOnlyChanged if it
            // was set.
            if (fRemember != 0)
            {
                if (pszFilename != null)
                {
                    if (!mFileName.Equals(pszFilename, StringComparison.Ordinal))
                    {
                        mFileName = pszFilename;
                    }
                }

                IsDirty = false;
                IsReadOnly = false;
            }
            // Any successful save, remembered or not, marks the backup as current.
            mIsBackupFileObsolete = false;

            return result;
        }

        int IPersistFileFormat.SaveCompleted(string pszFilename)
        {
            // No follow-up work is done after a save completes.
            return VSConstants.S_OK;
        }

        #endregion

        #region IServiceProvider members

        /// <summary>
        /// The running document table, query-save service and UI shell used in this class are all
        /// looked up here through the provider passed to the constructor.
        /// </summary>
        public object GetService(Type serviceType)
        {
            return mServiceProvider.GetService(serviceType);
        }

        #endregion

        #region IPersist members
        int IPersist.GetClassID(out Guid pClassID)
        {
            pClassID = mEditorFactoryGuid;
            return VSConstants.S_OK;
        }

        #endregion

        #region IVsFileBackup members

        /// <summary>
        /// Writes a copy to the backup path through SaveAs when the config allows saving there,
        /// leaving IsDirty and the file name unchanged; a refused save returns E_ACCESSDENIED and
        /// keeps the backup marked obsolete.
        /// </summary>
        int IVsFileBackup.BackupFile(string pszBackupFileName)
        {
            int result = VSConstants.S_OK;

            try
            {
                if (ProjectDTSConfig.CanSave(pszBackupFileName))
                {
                    ProjectDTSConfig.SaveAs(pszBackupFileName);
                    mIsBackupFileObsolete = false;
                }
                else
                {
                    result = VSConstants.E_ACCESSDENIED;//ReadOnly result                    
                }
            }
            catch (ArgumentException)
            {
                // Failures return at once, so mIsBackupFileObsolete keeps its previous value.
                return VSConstants.E_FAIL;
            }
            catch (IOException)
            {
                return VSConstants.E_FAIL;
            }

            return result;
        }

        int IVsFileBackup.IsBackupFileObsolete(out int pbObsolete)
        {
            // Reports 1 while the backup no longer matches the current state.
            pbObsolete = mIsBackupFileObsolete ? 1 : 0;
            return VSConstants.S_OK;
        }

        #endregion
    }
}
