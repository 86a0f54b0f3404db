using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Wpf.Dialogs;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase {
	/// <summary>
	/// A VS Document Data implementation.
	/// 
	/// Climb up the inheritance tree to learn more:
	/// 
	/// -> VS documents are treated by VS as files in the hierarchy:
	///    https://msdn.microsoft.com/en-us/library/bb166557.aspx
	///    
	/// -> All VS documents must implement a certain set of interfaces:
	///    https://msdn.microsoft.com/en-us/library/bb166501.aspx
	///    
	/// -> All VS documents must provide an editor factory class:
	///    https://msdn.microsoft.com/en-us/library/bb166514.aspx
	/// </summary>
	public abstract class DocDataBase : IServiceProvider,
                                        IVsPersistDocData2,
                                        IVsPersistDocData,
                                        IPersistFileFormat,
                                        Microsoft.VisualStudio.OLE.Interop.IPersist,
                                        IVsFileChangeEvents,
                                        IDisposable {

        #region Fields

                                                private IVsHierarchy mHierarchy;
        private uint mItemId;
        /// <summary>
        /// The running document table cookie. It is 0 before registration and after Dispose.
        /// </summary>
        private uint mDocCookieRDT;
        private string mFileName;
        private uint mFileChangeCookie;
        /// <summary>
        /// The number of reload prompts pending or showing. It is only ever 0 or 1, because
        /// FilesChanged increments it only at 0.
        /// </summary>
        private int mIgnoreFileChangeCount;
        /// <summary>
        /// Set by a reload that requests it, and cleared by the first time or size change that
        /// follows.
        /// </summary>
        private bool mIgnoreNextFileChange;
        private Timer mFileChangeTimer; // Needed to work against false filechange notifications
        private bool mIsDirty;
        private bool mIsReadOnly;
        private Microsoft.VisualStudio.Shell.Package mPackage;
        private readonly Guid mEditorFactoryGuid;
        private List<DocViewBase> mDocViews;
        /// <summary>
        /// True while a QueryEditFiles call is in progress. Used to turn a nested query into a
        /// refusal.
        /// </summary>
        private bool mGettingCanEditFlag;
        private bool mGettingCanSaveFlag;
        private bool mIsDisposed;

                                                #endregion // Fields

        #region Abstract Members

                                                /// <summary>
        /// Gets a file name filter for Save and Load dialogs
        /// </summary>
        public abstract string FormatList { get; }

        /// <summary>
        /// Loads the document from a file
        /// </summary>
        protected abstract void Load(string fileName, bool isReload);

        /// <summary>
        /// Saves the document into a file
        /// </summary>
        protected abstract void Save(string fileName);

                                                #endregion // Abstract Members

        #region Events

                                                private event EventHandler mDocumentLoading;
        private event EventHandler mDocumentLoaded;
        private event EventHandler mDocumentReloading;
        private event EventHandler mDocumentReloaded;
        private event EventHandler mDocumentSaving;
        private event EventHandler mDocumentSaved;
        private event EventHandler mDocumentClosing;
        private event EventHandler mDocumentClosed;
        private event EventHandler mDocumentIsDirtyChanged;
        private event EventHandler mDocumentReadOnlyChanged;
        private event EventHandler mFileNameChanged;
        private event EventHandler mHierarchyChanged;

                                                /// <summary>Document about to be loaded</summary>
        public event EventHandler DocumentLoading {
            add { mDocumentLoading += value; }
            remove { mDocumentLoading -= value; }
        }

        /// <summary>Document loaded</summary>
        public event EventHandler DocumentLoaded {
            add { mDocumentLoaded += value; }
            remove { mDocumentLoaded -= value; }
        }
        
        /// <summary>Document about to be reloaded</summary>
        public event EventHandler DocumentReloading {
            add { mDocumentReloading += value; }
            remove { mDocumentReloading -= value; }
        }

        /// <summary>Document reloaded</summary>
        public event EventHandler DocumentReloaded {
            add { mDocumentReloaded += value; }
            remove { mDocumentReloaded -= value; }
        }

        /// <summary>Document about to be saved</summary>
        public event EventHandler DocumentSaving {
            add { mDocumentSaving += value; }
            remove { mDocumentSaving -= value; }
        }

        /// <summary>Document saved</summary>
        public event EventHandler DocumentSaved {
            add { mDocumentSaved += value; }
            remove { mDocumentSaved -= value; }
        }

        /// <summary>Document about to be closed</summary>
        public event EventHandler DocumentClosing {
            add { mDocumentClosing += value; }
            remove { mDocumentClosing -= value; }
        }

        /// <summary>Document closed</summary>
        public event EventHandler DocumentClosed {
            add { mDocumentClosed += value; }
            remove { mDocumentClosed -= value; }
        }

        /// <summary>Document dirty flag changed</summary>
        public event EventHandler DocumentIsDirtyChanged {
            add { mDocumentIsDirtyChanged += value; }
            remove { mDocumentIsDirtyChanged -= value; }
        }

        /// <summary>Document read-only flag changed</summary>
        public event EventHandler DocumentReadOnlyChanged {
            add { mDocumentReadOnlyChanged += value; }
            remove { mDocumentReadOnlyChanged -= value; }
        }

        /// <summary>Document file name changed</summary>
        public event EventHandler FileNameChanged {
            add { mFileNameChanged += value; }
            remove { mFileNameChanged -= value; }
        }

        /// <summary>Document hierarchy changed</summary>
        public event EventHandler HierarchyChanged {
            add { mHierarchyChanged += value; }
            remove { mHierarchyChanged -= value; }
        }

                                                #endregion // Events

        #region Properties

                                                /// <summary>
        /// The default flags which will be used for query edit
        ///
        /// These may be modified in subclasses, e.g. for transacted editor factories
        /// </summary>
        protected tagVSQueryEditFlags DefaultQueryEditFlags { get; set; }

        /// <summary>
        /// The default flags which will be used for query save
        /// </summary>
        protected tagVSQuerySaveFlags DefaultQuerySaveFlags { get; set; }

        /// <summary>
        /// Unsupported VS save flags.
        /// 
        /// It is possible to silently ignore flags, e.g. for queries or to hide
        /// these commands.
        /// </summary>
        protected HashSet<VSSAVEFLAGS> UnsupportedVsSaveFlags { get; set; }

        /// <summary>
        /// Gets the Hierarchy this document is in
        /// </summary>
        protected IVsHierarchy Hierarchy {
            get { return this.mHierarchy; }
        }

        /// <summary>
        /// Gets the hierarchy item ID this document is in
        /// </summary>
        protected uint ItemId {
            get { return this.mItemId; }
        }

        /// <summary>
        /// Gets the document file name
        /// </summary>
        public string FileName {
            get { return mFileName; }
        }

        /// <summary>
        /// Gets a flag if the document is dirty
        /// </summary>
        public bool IsDirty {
            get { return mIsDirty; }
        }

        /// <summary>
        /// Gets a flag if the document is read-only
        /// </summary>
        public bool IsReadOnly {
            get { return mIsReadOnly; }
        }

        /// <summary>
        /// Gets the owning service
        /// </summary>
        protected Microsoft.VisualStudio.Shell.Package Package {
            get { return this.mPackage; }
        }

        /// <summary>
        /// Gets the list of document views
        /// </summary>
        public List<DocViewBase> DocViews {
            get { return this.mDocViews; }
        }

        /// <summary>
        /// The document cookie of this document
        /// </summary>
        public uint DocCookie {
            get { return this.mDocCookieRDT; }
        }

                                                #endregion // Properties

        #region Constructor

                                                /// <summary>
        /// Constructs a DocDataBase instance
        /// </summary>
        /// <param name="package">the service instance</param>
        public DocDataBase(Microsoft.VisualStudio.Shell.Package package, Guid factoryGuid) {
            // Memory-only edits are disallowed by default, so a file that cannot be checked out or
            // made writable refuses edits. Subclasses may replace these defaults.
            this.DefaultQueryEditFlags = tagVSQueryEditFlags.QEF_DisallowInMemoryEdits;
            this.DefaultQuerySaveFlags = tagVSQuerySaveFlags.QSF_DefaultOperation;
            // Starts empty, so every save kind is allowed until a subclass adds flags.
            this.UnsupportedVsSaveFlags = new HashSet<VSSAVEFLAGS>();

            mPackage = package;
            mEditorFactoryGuid = factoryGuid;

            mDocViews = new List<DocViewBase>();
        }

                                                #endregion // Constructor

        #region Set Members

                                                /// <summary>
        /// Sets the document's dirty state
        /// </summary>
        /// <param name="isDirty">flag to indicate if the document is dirty</param>
        protected void SetIsDirty(bool isDirty, bool suppressNotify = false) {
            // Both the event and the shell feedback happen only when the value actually changes.
            // Setting the same value again is a no-op.
            if (mIsDirty != isDirty) {
                mIsDirty = isDirty;

                OnDirtyChanged();

                if (suppressNotify == false) {
                    // Tell VS that our dirty flag changed
                    IVsUIShell uiShell = GetService(typeof(IVsUIShell)) as IVsUIShell;

                    if (uiShell != null) {
                        int dirty = mIsDirty ? 1 : 0;
                        // The shell is told using the running document table cookie, which is 0
                        // until OnRegisterDocData has been called.
                        uiShell.UpdateDocDataIsDirtyFeedback(mDocCookieRDT, dirty);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the document's read-only state
        /// </summary>
        /// <param name="isReadOnly">flag to indicate if the document is read only</param>
        protected void SetIsReadOnly(bool isReadOnly, bool suppressNotify = false) {
            // suppressNotify is accepted for symmetry with SetIsDirty. Nothing here sends
            // read-only feedback to the shell, so the event fires on any real change.
            if (mIsReadOnly != isReadOnly) {
                mIsReadOnly = isReadOnly;

                OnReadOnlyChanged();
            }
        }

        private void SetHierarchy(IVsHierarchy pHierNew, uint itemidNew, bool suppressNotify = false) {
            IVsHierarchy hierOld = this.mHierarchy;
            uint itemidOld = this.mItemId;
            // Compares the hierarchy by reference and the item ID by value. The event fires only
            // when either one differs.
            if (hierOld != pHierNew || itemidOld != itemidNew) {
                this.mHierarchy = pHierNew;
                this.mItemId = itemidNew;
                if (!suppressNotify) {
                    this.OnHierarchyChanged(hierOld, itemidOld, pHierNew, itemidNew);
                }
            }
        }

                                                #endregion // Set Members

        #region On Event Members

                                                /// <summary>
        /// Event notification of document loading
        /// </summary>
        protected virtual void OnDocumentLoading() {
            EventHandler handler = this.mDocumentLoading;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Event notification of document loaded
        /// </summary>
        protected virtual void OnDocumentLoaded() {
            EventHandler handler = this.mDocumentLoaded;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Event notification of document reloading
        /// </summary>
        protected virtual void OnDocumentReloading() {
            EventHandler handler = this.mDocumentReloading;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Event notification of document reloaded
        /// </summary>
        protected virtual void OnDocumentReloaded() {
            EventHandler handler = this.mDocumentReloaded;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Event notification of document about to be saved
        /// </summary>
        protected virtual void OnDocumentSaving(string fileNameOld, string fileNameNew) {
            EventHandler handler = this.mDocumentSaving;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Event notification of document saved
        /// </summary>
        protected virtual void OnDocumentSaved(string fileNameOld, string fileNameNew) {
            EventHandler handler = this.mDocumentSaved;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Event notification of document about to be closed
        /// </summary>
        protected virtual void OnDocumentClosing() {
            EventHandler handler = this.mDocumentClosing;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Event notification of document closed
        /// </summary>
        protected virtual void OnDocumentClosed() {
            EventHandler handler = this.mDocumentClosed;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
            // Handlers of DocumentClosed are dropped after they run once, so a later Close or
            // Dispose cannot notify the same subscribers twice.
            this.mDocumentClosed = null;
        }

        /// <summary>
        /// Event notification of dirty flag being changed
        /// </summary>
        protected virtual void OnDirtyChanged() {
            EventHandler handler = this.mDocumentIsDirtyChanged;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Event notification of read-only flag being changed
        /// </summary>
        protected virtual void OnReadOnlyChanged() {
            EventHandler handler = this.mDocumentReadOnlyChanged;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Event notification of file name being changed
        /// </summary>
        protected virtual void OnFileNameChanged(string oldFileName, string newFileName) {
            EventHandler handler = this.mFileNameChanged;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Event notification of Hierarchy item being changed
        /// </summary>
        protected virtual void OnHierarchyChanged(IVsHierarchy hierOld, uint itemidOld, IVsHierarchy pHierNew, uint itemidNew) {
            EventHandler handler = this.mHierarchyChanged;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnFileChangedDetected() { }

                                                #endregion // On Event Members

        private void SetFileName(string fileNameNew) {
            // The name is compared ignoring case, so a rename that only changes case does nothing
            // here. In that case the watch is not renewed and no event fires.
            if (StringComparer.OrdinalIgnoreCase.Compare(mFileName, fileNameNew) != 0) {
                string fileNameOld = mFileName;
                mFileName = fileNameNew;

                IVsFileChangeEx fileChange = GetService(typeof(IVsFileChangeEx)) as IVsFileChangeEx;
                if (fileChange != null) {
                    // Stop listening to previous file, if any
                    if (mFileChangeCookie != 0) {
                        // The old watch is released before the new one is registered, and the
                        // cookie is overwritten by the new registration. This leaves at most one
                        // watch per document.
                        ErrorHandler.ThrowOnFailure(fileChange.UnadviseFileChange(mFileChangeCookie));
                    }

                    // Listen to changes to this file
                    uint changes =
                        (uint)(_VSFILECHANGEFLAGS.VSFILECHG_Attr |
                               _VSFILECHANGEFLAGS.VSFILECHG_Time |
                               _VSFILECHANGEFLAGS.VSFILECHG_Size);
                    ErrorHandler.ThrowOnFailure(fileChange.AdviseFileChange(fileNameNew, changes, this, out mFileChangeCookie));
                }

                // The read-only state is taken from the file's attributes every time the name
                // changes. GetAttributes throws if the path does not exist, after the name and
                // watch have already been updated.
                var attrs = File.GetAttributes(fileNameNew);
                SetIsReadOnly((attrs & FileAttributes.ReadOnly) != 0);

                OnFileNameChanged(fileNameOld, fileNameNew);
            }
        }

        private void OnFileChangeTimerTick(object sender, EventArgs e) {
            try {
                if (mPackage != null) {
                    // Stops the timer before anything else. The modal dialog below pumps messages,
                    // and a timer left running would fire this handler again behind the open
                    // dialog, stacking a second prompt.
                    mFileChangeTimer.Enabled = false;

                    OnFileChangedDetected();

                    var message = $"{Resources.AskUserForReloadModifiedFile}";

                    var result = ScrollableMessageDialog.ShowModal(this,
                        message,
                        mFileName,
                        true,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Exclamation,
                        DialogResult.Yes);
                    // Reloads only when the user says Yes, a file name is still known (Dispose
                    // clears it), and the reload succeeds. The running document table is then told
                    // the doc data was reloaded. Any other outcome marks the document dirty,
                    // because the copy in memory no longer matches the file on disk. A later save
                    // then writes it back instead of silently keeping the outside change.
                    if (DialogResult.Yes == result && !string.IsNullOrEmpty(mFileName) && ErrorHandler.Succeeded(((IVsPersistDocData2)this).ReloadDocData(0))) {
                        ErrorHandler.ThrowOnFailure(((IVsRunningDocumentTable)GetService(typeof(IVsRunningDocumentTable)))
                            .NotifyDocumentChanged(mDocCookieRDT, (uint)__VSRDTATTRIB.RDTA_DocDataReloaded));
                    } else {
                        SetIsDirty(true);
                    }
                }
            } finally {
                // Runs on every tick path, including the one where mPackage is null after Dispose.
                // This keeps the pending count in step with the increment in FilesChanged.
                --mIgnoreFileChangeCount;
            }
        }

        private void SuspendFileChangeNotification(string fileName) {
            SuspendResumeFileChangeNotification(fileName, true);
        }

        private void ResumeFileChangeNotification(string fileName) {
            SuspendResumeFileChangeNotification(fileName, false);
        }

        private void SuspendResumeFileChangeNotification(string fileName, bool suspend) {
            IVsFileChangeEx fileChange = GetService(typeof(IVsFileChangeEx)) as IVsFileChangeEx;
            if (fileChange != null) {
                if (!suspend) {
                    // On resume, the file's current state is synced before notifications are
                    // re-enabled. The timestamp and size written during the save then count as the
                    // known state and are not reported as a change afterwards.
                    ErrorHandler.ThrowOnFailure(fileChange.SyncFile(fileName));
                }
                int suspendAsDword = suspend ? 1 : 0;
                ErrorHandler.ThrowOnFailure(fileChange.IgnoreFile(0, fileName, suspendAsDword));
            }
        }

        /// <summary>
        /// Helper method to call IVsQueryEditQuerySave2.QueryEdit using
        /// this class' DefaultQueryEditFlags
        /// </summary>
        /// <returns></returns>
        protected bool CanEdit() {
            return CanEdit(DefaultQueryEditFlags, FileName);
        }

        /// <summary>
        /// Helper method to call IVsQueryEditQuerySave2.QueryEdit using
        /// the queryEditFlags from param instead of DefaultQueryEditFlags.
        /// </summary>
        /// <returns></returns>
        protected bool CanEdit(tagVSQueryEditFlags queryEditFlags, params string[] fileNames) {
            // A document that is already dirty has passed a query at some earlier point, so no
            // further query is made. When clean, only QER_EditOK counts as editable.
            return (IsDirty || QueryEditFile(queryEditFlags, fileNames)
                        == tagVSQueryEditResult.QER_EditOK);
        }

        /// <summary>
        /// Cascades a single query edit file request from the app to the editor
        /// </summary>
        /// <returns></returns>
        protected tagVSQueryEditResult QueryEditFile() {
            return QueryEditFile(DefaultQueryEditFlags, FileName);
        }

        /// <summary>
        /// Cascades a query edit files request from the app to the editor
        /// </summary>
        /// <returns></returns>
        protected tagVSQueryEditResult QueryEditFile(tagVSQueryEditFlags queryEditFlags, params string[] fileNames) {
            // A reentrancy guard. The query can show UI that pumps messages and calls back into
            // this editor. A nested call during that time gets QER_EditNotOK without starting a
            // second query. The flag is reset in finally, so an exception does not leave editing
            // blocked for good.
            if (mGettingCanEditFlag) {
                return tagVSQueryEditResult.QER_EditNotOK;
            }
            try {
                mGettingCanEditFlag = true;

                IVsQueryEditQuerySave2 queryEditQuerySave = GetService(typeof(SVsQueryEditQuerySave)) as IVsQueryEditQuerySave2;
                if (queryEditQuerySave != null) {
                    uint verdict;
                    uint moreInfo;
                    // The per-file flag and attribute arrays are sized to the number of names and
                    // left zeroed, so no per-file information is passed. A failing HRESULT throws
                    // here rather than being returned as a verdict.
                    int hr = queryEditQuerySave.QueryEditFiles(
                        (uint)queryEditFlags,
                        fileNames.Length,
                        fileNames,
                        new uint[fileNames.Length], // There is one flag for each file in rgfQueryEdit, and each flag identifies the type of file change that is queried. Only defined flags can be combined (listed next)
                        new VSQEQS_FILE_ATTRIBUTE_DATA[fileNames.Length], // Each element identifies the attributes of the corresponding file in rgpszMkDocuments                        
                        out verdict,
                        out moreInfo);
                    ErrorHandler.ThrowOnFailure(hr);
                    if (ErrorHandler.Succeeded(hr)) {
                        return (tagVSQueryEditResult)verdict;
                    }
                }
                // No query service means editing is refused.
                return tagVSQueryEditResult.QER_EditNotOK;
            } finally {
                mGettingCanEditFlag = false;
            }
        }

        /// <summary>
        /// Cascades a single query save file request from the app to the editor
        /// </summary>
        /// <returns></returns>
        protected tagVSQuerySaveResult QuerySaveFile() {
            return QuerySaveFile(DefaultQuerySaveFlags, FileName);
        }

        /// <summary>
        /// Cascades a query save files request from the app to the editor
        /// </summary>
        /// <returns></returns>
        protected tagVSQuerySaveResult QuerySaveFile(tagVSQuerySaveFlags querySaveFlags, params string[] fileNames) {
            // Same guard as for QueryEdit. A nested call returns QSR_NoSave_Continue, which
            // SaveDocData treats as a cancelled save.
            if (mGettingCanSaveFlag) {
                return tagVSQuerySaveResult.QSR_NoSave_Continue;
            }

            try {
                mGettingCanSaveFlag = true;

                IVsQueryEditQuerySave2 queryEditQuerySave = GetService(typeof(SVsQueryEditQuerySave)) as IVsQueryEditQuerySave2;
                if (queryEditQuerySave != null) {
                    uint verdict;
                    int hr = queryEditQuerySave.QuerySaveFiles(
                        (uint)querySaveFlags,
                        fileNames.Length,
                        fileNames,
                        new uint[fileNames.Length],
                        new VSQEQS_FILE_ATTRIBUTE_DATA[fileNames.Length],
                        out verdict);
                    ErrorHandler.ThrowOnFailure(hr);
                    if (ErrorHandler.Succeeded(hr)) {
                        return (tagVSQuerySaveResult)verdict;
                    }
                }
                // No query service means the save is cancelled, not forced.
                return tagVSQuerySaveResult.QSR_NoSave_Continue;
            } finally {
                mGettingCanSaveFlag = false;
            }
        }

        /// <summary>
        /// Throws an exception if the requested save flag is not supported by this domain. This also covers
        /// Save As and Save Silently. It is recommended not to modify the DocDataBase but the
        /// DocManager to support Save Silently correctly.
        /// </summary>
        /// <param name="dwSave">The requested save</param>
        /// <param name="extension">The extension of the filename</param>
        /// <remarks>
        /// If the requested save is not available and nothing else is possible, a NotSupportedException is thrown. Subclasses
        /// of this class can override OnDocumentSaving() and OnDocumentClosing() if they want to fail automatically.
        /// Otherwise, the user has the chance to modify the file to its needs. Changing a value of UnsupportedVsSaveFlags
        /// will not be affecting the UI.
        /// </remarks>
        protected void ThrowOnUnsupportedVsSaveFlag(VSSAVEFLAGS dwSave, string extension)
        {
            // Only flags listed in UnsupportedVsSaveFlags are checked. A listed flag that has no
            // moniker below yields an empty command name and no exception.
            if (UnsupportedVsSaveFlags.Contains(dwSave))
            {
                string saveCmd = string.Empty;
                switch (dwSave)
                {
                    case VSSAVEFLAGS.VSSAVE_Save:
                        saveCmd = Resources.SaveCmdMoniker;
                        break;
                    case VSSAVEFLAGS.VSSAVE_SaveCopyAs:
                        saveCmd = Resources.SaveCopyAsCmdMoniker;
                        break;
                    case VSSAVEFLAGS.VSSAVE_SaveAs:
                        saveCmd = Resources.SaveAsCmdMoniker;
                        break;
                    case VSSAVEFLAGS.VSSAVE_SilentSave:
                        saveCmd = Resources.SaveSilentCmdMoniker;
                        break;
                }

                string message = string.Empty;
                if (!string.IsNullOrWhiteSpace(saveCmd))
                {
                    if (!string.IsNullOrWhiteSpace(extension))
                    {
                        message = string.Format(Resources.SaveCmdNotSupportedForFileExtension, saveCmd, extension);
                    }
                    else
                    {
                        message = string.Format(Resources.SaveCmdNotSupportedForThisTypeOfFile, saveCmd);
                    }

                    throw new NotSupportedException(message);
                }
            }
        }

        #region IServiceProvider Members

        /// <summary>
        /// Gets a service object from the owning Service
        /// </summary>
        /// <param name="serviceType"></param>
        /// <returns></returns>
        public object GetService(Type serviceType) {
            if (mPackage != null) {
                // Returns null when there is no package, including after Dispose. Callers that use
                // as-casts skip their work in that case.
                return (mPackage as IServiceProvider).GetService(serviceType);
            }
            return null;
        }

        #endregion // IServiceProvide Members

        #region IVsPersistDocData2 Members

        /// <summary>
        /// Retrieves the class identifier (CLSID) of the editor type for this document.
        /// </summary>
        /// <param name="pClassID"></param>
        /// <returns></returns>
        int IVsPersistDocData2.GetGuidEditorType(out Guid pClassID) {
            return ((IVsPersistDocData)this).GetGuidEditorType(out pClassID);
        }

        /// <summary>
        /// This method is called by a Document Data object to determine if the document data has been changed since the last save.
        /// </summary>
        /// <param name="pfDirty"></param>
        /// <returns></returns>
        int IVsPersistDocData2.IsDocDataDirty(out int pfDirty) {
            return ((IVsPersistDocData)this).IsDocDataDirty(out pfDirty);
        }

        /// <summary>
        /// IVsPersistDocData2::SetUntitledDocPath sets the new path for the untitled document. If a new document is created,
        /// the editor creates a temporary path for the document. When the document is saved for the first time, it must be
        /// saved to a newly defined document with a new path. When saving the document for the first time, VS calls
        /// SetUntitledDocPath to set the new path for the document.
        /// </summary>
        /// <param name="pszDocDataPath"></param>
        /// <returns></returns>
        int IVsPersistDocData2.SetUntitledDocPath(string pszDocDataPath) {
            return ((IVsPersistDocData)this).SetUntitledDocPath(pszDocDataPath);
        }

        /// <summary>
        /// This method loads the document from the given file path when it is first opened or when it is reloaded.
        /// So called in-place editors are invoked to operate on an existing document by double-clicking a file
        /// in the solution explorer. In this case, this method is called before IPersistFileFormat::Load.
        /// </summary>
        /// <param name="pszMkDocument"></param>
        /// <returns></returns>
        int IVsPersistDocData2.LoadDocData(string pszMkDocument) {
            return ((IVsPersistDocData)this).LoadDocData(pszMkDocument);
        }

        /// <summary>
        /// IVsPersistDocData2::SaveDocData saves the document to the given location. This method is called when a user chooses
        /// File Save, File Save As, or File Save Copy As. The editor receives a flag for one of these commands.
        /// </summary>
        /// <param name="dwSave"></param>
        /// <param name="pbstrMkDocumentNew"></param>
        /// <param name="pfSaveCanceled"></param>
        /// <returns></returns>
        /// <remarks>
        /// When called with LastSaveAs query flag, a SaveAs is invoked, e.g. in the Designer when closing an new (unsaved) file.
        /// https://msdn.microsoft.com/en-us/library/bb166239.aspx
        /// </remarks>
        int IVsPersistDocData2.SaveDocData(VSSAVEFLAGS dwSave, out string pbstrMkDocumentNew, out int pfSaveCanceled) {
            return ((IVsPersistDocData)this).SaveDocData(dwSave, out pbstrMkDocumentNew, out pfSaveCanceled);
        }

        /// <summary>
        /// IVsPersistDocData2::Close called when document is closed. Tells the editor to commit any cached data and otherwise cleanup.
        /// </summary>
        /// <returns></returns>
        int IVsPersistDocData2.Close() {
            return ((IVsPersistDocData)this).Close();
        }

        /// <summary>
        /// Used by the App to inform the Document of its position in the hierarchy. This is called when the document is first opened.
        /// </summary>
        /// <param name="docCookie"></param>
        /// <param name="pHierNew"></param>
        /// <param name="itemidNew"></param>
        /// <returns></returns>
        int IVsPersistDocData2.OnRegisterDocData(uint docCookie, IVsHierarchy pHierNew, uint itemidNew) {
            return ((IVsPersistDocData)this).OnRegisterDocData(docCookie, pHierNew, itemidNew);
        }

        /// <summary>
        /// Used by the App to inform the Editor of changes in the item name of its source path due to a SaveAs, Save Copy As, or project rename.
        ///
        /// This is called after
        /// Document is opened normally (File.Open),
        /// Document is Reloaded (with File.Reload),
        /// File backing document is Renamed (F2) with no change in containing hierarchy (in place rename),
        /// File backing document is Renamed with change in containing hierarchy (moved in hierarchy),
        /// Document is saved with new name via File.SaveAs,
        /// Document is saved as copy with new name via File.SaveCopyAs,
        /// Document already opened with preexisting contents as non-storage file (such as in designer or data scenarios)
        /// </summary>
        /// <param name="grfAttribs"></param>
        /// <param name="pHierNew"></param>
        /// <param name="itemidNew"></param>
        /// <param name="pszMkDocumentNew"></param>
        /// <returns></returns>
        int IVsPersistDocData2.RenameDocData(uint grfAttribs, IVsHierarchy pHierNew, uint itemidNew, string pszMkDocumentNew) {
            return ((IVsPersistDocData)this).RenameDocData(grfAttribs, pHierNew, itemidNew, pszMkDocumentNew);
        }

        /// <summary>
        /// Used by the App to determine if document data is reloadable given current factory flags
        /// </summary>
        /// <param name="pfReloadable"></param>
        /// <returns></returns>
        int IVsPersistDocData2.IsDocDataReloadable(out int pfReloadable) {
            return ((IVsPersistDocData)this).IsDocDataReloadable(out pfReloadable);
        }

        /// <summary>
        /// Used by the App to cause the Editor to reload the Document from disk.
        /// </summary>
        /// <param name="grfFlags"></param>
        /// <returns>
        /// IVsPersistDocData2::ReloadDocData returns S_OK to indicate that the data was reloaded. Note that the editor is responsible
        /// for notifying the RDT of changes. VS calls ReloadDocData, for instance, when editing a file inside the editor, in VS,
        /// then switching to a command window and typing "p4 revert" to revert the file to the version in source control. VS will
        /// detect this change and will ask the user if they want to reload the document.
        /// </returns>
        int IVsPersistDocData2.ReloadDocData(uint grfFlags) {
            return ((IVsPersistDocData)this).ReloadDocData(grfFlags);
        }

        /// <summary>
        /// Used by the IDE to mark a document dirty, such as with the Invalidate command in the document table.
        /// </summary>
        /// <param name="fDirty"></param>
        /// <returns></returns>
        int IVsPersistDocData2.SetDocDataDirty(int fDirty) {
            var dirty = (fDirty != 0);
            // The shell set the flag itself, so no dirty feedback is sent back to it.
            // DocumentIsDirtyChanged still fires on a real change.
            SetIsDirty(dirty, true);
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Used by the IDE to find the current readonly setting (Read-Only Attribute, Read-Only Status) of the document.
        /// </summary>
        /// <param name="pfReadOnly"></param>
        /// <returns></returns>
        int IVsPersistDocData2.IsDocDataReadOnly(out int pfReadOnly) {
            pfReadOnly = IsReadOnly ? 1 : 0;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Used by the IDE to mark the document as readonly, such as when the Invalidate And ReadOnly command in the document table.
        /// </summary>
        /// <param name="fReadOnly"></param>
        /// <returns></returns>
        int IVsPersistDocData2.SetDocDataReadOnly(int fReadOnly) {
            var isReadOnly = (fReadOnly != 0);
            SetIsReadOnly(isReadOnly, true);
            return VSConstants.S_OK;
        }

        #endregion // IVsPersistDocData2 Members

        #region IVsPersistDocData Members

        /// <summary>
        /// Retrieves the class identifier (CLSID) of the editor type for this document. This method is used to determine the editor type when none was specified.
        /// </summary>
        /// <param name="clsid"></param>
        /// <returns></returns>
        /// <remarks>
        /// https://msdn.microsoft.com/en-us/library/bb147332.aspx
        /// </remarks>
        int IVsPersistDocData.GetGuidEditorType(out Guid clsid) {
            return ((IPersistFileFormat)this).GetClassID(out clsid);
        }

        /// <summary>
        /// IsDocDataDirty determines if any information changed since last save
        /// </summary>
        /// <param name="dirty"></param>
        /// <returns></returns>
        int IVsPersistDocData.IsDocDataDirty(out int dirty) {
            return ((IPersistFileFormat)this).IsDirty(out dirty);
        }

        /// <summary>
        /// This method is called when a new, untitled document is created.
        /// </summary>
        /// <param name="pszDocDataPath">A pointer to the new, untitled document pathname.</param>
        /// <returns>The result of IPersistFileFormat::InitNew</returns>
        int IVsPersistDocData.SetUntitledDocPath(string pszDocDataPath) {
            // An untitled path always yields E_INVALIDARG, because InitNew never succeeds for this
            // editor.
            return ((IPersistFileFormat)this).InitNew(0);
        }

        /// <summary>
        /// This method is called after the document is opened.
        /// </summary>
        /// <param name="pszMkDocument">The path of the document to load.</param>
        /// <returns>S_OK if the method succeeds</returns>
        int IVsPersistDocData.LoadDocData(string pszMkDocument) {
            OnDocumentLoading();

            // The file name and watch are set before the content is loaded. A path that does not
            // exist therefore throws before Load is called, once DocumentLoading has already
            // fired.
            SetFileName(pszMkDocument);
            Load(pszMkDocument, false);

            // A fresh load always starts clean and tells the shell so.
            SetIsDirty(isDirty: false, suppressNotify: false);

            OnDocumentLoaded();

            return VSConstants.S_OK;
        }

        /// <summary>
        /// Saves the document data based on the specified save flags.
        /// </summary>
        /// <param name="dwSave">Save flags see <see cref="VSSAVEFLAGS"/></param>
        /// <param name="pbstrMkDocumentNew">Returns the save document pathname if the file name is changed during the save operation</param>
        /// <param name="pfSaveCanceled">Returns TRUE if the operation fails</param>
        /// <returns>S_OK if the operation was completed otherwise a save com error</returns>
        int IVsPersistDocData.SaveDocData(VSSAVEFLAGS dwSave, out string pbstrMkDocumentNew, out int pfSaveCanceled) {
            // We ignore pszMkDocumentOld, it should be same as the one we remember from file load
            string fileNameOld = mFileName;
            // The out values start as the current name and "not cancelled", so the branches below
            // only overwrite them when the shell actually runs a save.
            pbstrMkDocumentNew = fileNameOld;
            pfSaveCanceled = 0;
            // The extension is only used for the message in ThrowOnUnsupportedVsSaveFlag. A null
            // name gives a null extension, which selects the message without an extension.
            string extension = mFileName != null ? Path.GetExtension(mFileName) : null;

            int hr = VSConstants.S_OK;
            // Fires before any query or dialog. A save that is later cancelled or refused still
            // raises DocumentSaving, but not DocumentSaved.
            OnDocumentSaving(fileNameOld, pbstrMkDocumentNew);

            IVsUIShell uiShell = (IVsUIShell)GetService(typeof(SVsUIShell));

            switch (dwSave) {
                case VSSAVEFLAGS.VSSAVE_Save:
                case VSSAVEFLAGS.VSSAVE_SaveCopyAs:
                    // Regular save, check if save is okay
                    tagVSQuerySaveResult qsr = QuerySaveFile();
                    // Both no-save results mark the save as cancelled, so DocumentSaved does not
                    // fire for them.
                    if (qsr == tagVSQuerySaveResult.QSR_NoSave_Continue || qsr == tagVSQuerySaveResult.QSR_NoSave_Cancel) {
                        pfSaveCanceled = 1;
                    } else if (qsr == tagVSQuerySaveResult.QSR_SaveOK) {
                        // The unsupported-flag check runs only after the query allowed the save,
                        // so a refused save never throws NotSupportedException.
                        ThrowOnUnsupportedVsSaveFlag(dwSave, extension);
                        hr = uiShell.SaveDocDataToFile(dwSave, this, fileNameOld, out pbstrMkDocumentNew, out pfSaveCanceled);
                        ErrorHandler.ThrowOnFailure(hr);
                    } else if (qsr == tagVSQuerySaveResult.QSR_ForceSaveAs) {
                        // The query asked for Save As instead, so the flag is switched before the
                        // check. The check and the shell then both see VSSAVE_SaveAs.
                        dwSave = VSSAVEFLAGS.VSSAVE_SaveAs;
                        ThrowOnUnsupportedVsSaveFlag(dwSave, extension);
                        hr = uiShell.SaveDocDataToFile(dwSave, this, fileNameOld, out pbstrMkDocumentNew, out pfSaveCanceled);
                        // OLE_E_PROMPTSAVECANCELLED, returned when the user cancels the Save As
                        // dialog, is not thrown but returned as hr. It is a failure code, so
                        // DocumentSaved is skipped.
                        ErrorHandler.ThrowOnFailure(hr, VSConstants.OLE_E_PROMPTSAVECANCELLED);
                    }
                    break;
                case VSSAVEFLAGS.VSSAVE_SaveAs:
                case VSSAVEFLAGS.VSSAVE_SilentSave:
                    // Save As, always call
                    ThrowOnUnsupportedVsSaveFlag(dwSave, extension);
                    hr = uiShell.SaveDocDataToFile(dwSave, this, fileNameOld, out pbstrMkDocumentNew, out pfSaveCanceled);
                    ErrorHandler.ThrowOnFailure(hr, VSConstants.OLE_E_PROMPTSAVECANCELLED);
                    break;
            }
            // Saved is raised only for a save that ran and was not cancelled. pbstrMkDocumentNew
            // then holds the name the shell actually saved to.
            if (0 == pfSaveCanceled && ErrorHandler.Succeeded(hr)) {
                OnDocumentSaved(fileNameOld, pbstrMkDocumentNew);
            }
            return hr;
        }

        /// <summary>
        /// Tells the editor to commit any cached data and otherwise cleanup.
        /// </summary>
        /// <returns>S_OK if the method succeeds</returns>
        int IVsPersistDocData.Close() {
            OnDocumentClosing();
            // Closing handlers run while the document is still intact. Dispose then clears the
            // file name, package and events. Closed runs last, so its handlers see a disposed
            // document.
            EventHandler closedHandlers = this.mDocumentClosed;
            Dispose(true);
            this.mDocumentClosed = closedHandlers;
            OnDocumentClosed();
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Informs the editor of its position in the hierarchy.
        /// </summary>
        /// <param name="docCookie">A VSDOCCOOKIE value that identifies the document in the editor. This value is maintained by the Running Document Table.</param>
        /// <param name="pHierNew">A pointer to the IVsHierarchy interface.</param>
        /// <param name="itemidNew">The item identifier of the document in the hierarchy.</param>
        /// <returns>S_OK if the method succeeds</returns>
        int IVsPersistDocData.OnRegisterDocData(uint docCookie, IVsHierarchy pHierNew, uint itemidNew) {
            this.mDocCookieRDT = docCookie;

            SetHierarchy(pHierNew, itemidNew);

            return VSConstants.S_OK;
        }

        /// <summary>
        /// Informs the editor that the document name has changed. A SaveAs, Save Copy As, or rename project item
        /// operation has occurred on the document data before this method gets called, and this method updates
        /// the Run Table Document accordingly
        /// 
        /// This is called after 
        /// Document is opened normally (File.Open), 
        /// Document is Reloaded (with File.Reload), 
        /// File backing document is Renamed (F2) with no change in containing hierarchy (in place rename), 
        /// File backing document is Renamed with change in containing hierarchy (moved in hierarchy), 
        /// Document is saved with new name via File.SaveAs, 
        /// Document is saved as copy with new name via File.SaveCopyAs,
        /// Document already opened with preexisting contents as non-storage file (such as in designer or data scenarios)
        /// </summary>
        /// <param name="grfAttribs">Rename flags that modify how the document is designated in the Running Document Table</param>
        /// <param name="pHierNew">A pointer to the IVsHierarchy interface</param>
        /// <param name="itemidNew">The item identifier of the document in the hierarchy</param>
        /// <param name="pszMkDocumentNew">A pointer to the document’s new pathname</param>
        /// <returns>S_OK if the method succeeds</returns>
        int IVsPersistDocData.RenameDocData(uint grfAttribs, IVsHierarchy pHierNew, uint itemidNew, string pszMkDocumentNew) {
            SetHierarchy(pHierNew, itemidNew);
            SetFileName(pszMkDocumentNew);
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Establishes whether a document can be reloaded
        /// </summary>
        /// <param name="fReloadable">It is true if a document can be reloaded</param>
        /// <returns>S_OK if the method succeeds</returns>
        int IVsPersistDocData.IsDocDataReloadable(out int fReloadable) {
            // Always reports the document as reloadable, so the shell may call ReloadDocData at
            // any time.
            fReloadable = 1;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Reloads the document data.
        /// </summary>
        /// <param name="grfFlags">One possible flag is RDD_RemoveUndoStack. Set this value to clear the undo stack when reloading the document data.</param>
        /// <returns>S_OK if the method succeeds</returns>
        /// <remarks>
        /// https://msdn.microsoft.com/en-us/library/bb145243.aspx
        /// When a file on disk changes, Visual Studio does the following:
        /// 1) Visual Studio first calls the IVsRunningDocumentTable.GetDocumentInfo
        ///    method to determine whether the document is open in an editor.
        ///    If the file is open, Visual Studio then calls the
        ///    IVsPersistDocData.IsDocDataReloadable method to determine whether this document is reloadable.
        ///    If the file is not open, the File Changed dialog box does not appear and Visual Studio
        ///    automatically reloads the file if it is not dirty.
        /// 2) If the document can be reloaded, Visual Studio calls the IVsPersistDocData.IsDocDataDirty method.
        ///    This method is where the editor determines whether the document is dirty.
        ///    For example, the user might have edited the file after Visual Studio saved it.
        /// 3) If the document is not dirty, Visual Studio calls the IVsPersistDocData.ReloadDocData method.
        /// 4) If the document is dirty, the File Changed dialog box appears.
        ///    If the user chooses the Yes button, Visual Studio calls IVsPersistDocData.ReloadDocData.
        ///    If the user chooses the No button, Visual Studio does not reload the file, and it is still dirty.
        /// If an editor reloads a document that is not dirty, this is what happens:
        /// a) The editor calls the IVsPersistDocData.ReloadDocData method, which calls a method such as
        ///    LoadFromFile to load the file.
        /// b) In the LoadFromFile method, the editor notifies Visual Studio that the document was reloaded
        ///    by calling IVsRunningDocumentTable.NotifyOnAfterSave.
        /// </remarks>
        int IVsPersistDocData.ReloadDocData(uint grfFlags) {
            var flags = (_VSRELOADDOCDATA)grfFlags;
            // Taken from the caller's flags on every reload, so a reload without the flag clears a
            // leftover request from an earlier one.
            mIgnoreNextFileChange = flags.HasFlag(_VSRELOADDOCDATA.RDD_IgnoreNextFileChange);
            OnDocumentReloading();
            Load(mFileName, true);
            // Content read from disk matches the file, so the document is clean. Unlike
            // LoadDocData, the file name and watch are not touched here.
            SetIsDirty(false);
            OnDocumentReloaded();
            return VSConstants.S_OK;
        }

        #endregion // IVsPersistDocData Members

        #region IPersistFileFormat Members

        /// <summary>
        /// This method retrieves the class identifier (CLSID) of an object, which is used to determine the editor type
        /// void IPersistFileFormat::GetClassID(CLSID *pClassID);
        /// </summary>
        /// <param name="pClassID"></param>
        /// <returns></returns>
        int IPersistFileFormat.GetClassID(out Guid pClassID) {
            // Routes through IPersist, so every GetClassID path returns the editor factory GUID
            // given to the constructor.
            ErrorHandler.ThrowOnFailure(((Microsoft.VisualStudio.OLE.Interop.IPersist)this).GetClassID(out pClassID));
            return VSConstants.S_OK;
        }

        /// <summary>
        /// This method determines whether a file has changed after it was last saved.
        /// </summary>
        /// <param name="pfIsDirty">TRUE indicates the file has changed since the last save operation.</param>
        /// <returns></returns>
        int IPersistFileFormat.IsDirty (out int pfIsDirty) {
            pfIsDirty = IsDirty ? 1 : 0;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// This method creates a new file by using the specified format.
        /// </summary>
        /// <param name="nFormatIndex">Zero-based index, available from IPersistFileFormat::GetFormatList, that specifies the file format.</param>
        /// <returns></returns>
        int IPersistFileFormat.InitNew(uint nFormatIndex) {
            // Creating a new document from a format index is not supported. Every call fails.
            return VSConstants.E_INVALIDARG;
        }

        /// <summary>
        /// This method opens the specified file and reinitializes an object from that file.
        /// </summary>
        /// <param name="pszFilename">The absolute path of the file to open.</param>
        /// <param name="grfMode">Access mode with which to open the file.</param>
        /// <param name="fReadOnly">Readonly or read/write mode.</param>
        /// <returns></returns>
        int IPersistFileFormat.Load(string pszFilename, uint grfMode, int fReadOnly) {
            // Loads without setting the file name, the watch or the read-only state. Only
            // LoadDocData and RenameDocData do that.
            Load(pszFilename, false);
            SetIsDirty(false);
            return VSConstants.S_OK;
        }

        /// <summary>
        /// This method saves changes to the specified file.
        /// </summary>
        /// <param name="pszFilename">The absolute path to the file in which to save the object. If pszFilename is NULL or points to the empty string, the file is saved to the current path.</param>
        /// <param name="fRemember">True specifies to make file the current working file; False to keep the current working file as is. When pszFilename is NULL, fRemember is ignored.</param>
        /// <param name="nFormatIndex">Zero-based index, available from IPersistFileFormat::GetFormatList, that specifies the file format into which the object is saved. When pszFilename is NULL, nFormatIndex is ignored.</param>
        /// <returns></returns>
        int IPersistFileFormat.Save(string pszFilename, int fRemember, uint nFormatIndex) {
            if (pszFilename == null)
                throw new ArgumentNullException("fileNamepszFilename");

            string oldFilename = this.mFileName;
            string newFilename = pszFilename;
            // An empty name means save to the current file. A null name throws before any
            // notification is suspended, so no suspend is left without its resume.
            if (pszFilename.Length == 0) {
                newFilename = FileName;
            }

            // This comparison is ordinal and case-sensitive, unlike SetFileName. Two paths that
            // differ only in case are treated as different here, so both of them get suspended and
            // resumed.
            bool sameFilename = (newFilename == oldFilename);

            // Notifications for the file being written are ignored for the duration of the save.
            // Otherwise this editor's own write would come back through FilesChanged as an outside
            // change and prompt the user to reload. When the target differs, both the old and the
            // new path are suppressed.
            SuspendFileChangeNotification(oldFilename);
            if (!sameFilename) {
                SuspendFileChangeNotification(newFilename);
            }

            // Now we call back the editor to let it save to the given path
            try {
                Save(newFilename);
            } finally {
                // In case of a failure in SaveFile, we should resume change
                // notification anyway, otherwise VS may stop getting changes
                // to this file.
                ResumeFileChangeNotification(oldFilename);
                // Resumes in the same pairs as the suspends above, in the finally block, so a
                // throwing Save still re-enables watching.
                if (!sameFilename) {
                    ResumeFileChangeNotification(newFilename);
                }
            }

            // If the caller specified a filename, we need to take it as the new one
            // even if we resulted in the same name anyway.
            var rememberFilename = ((fRemember != 0) && (pszFilename.Length > 0));
            if (rememberFilename) {
                SetFileName(pszFilename);
            }

            // The dirty flag is cleared only when the saved file is the one the document is bound
            // to. For example, a copy saved to another path without remembering leaves the
            // document dirty, because its own file still holds the old content.
            if (sameFilename || rememberFilename) {
                // Changed document was saved to current file, or new file with changes, allow dirty bit reset
                SetIsDirty(false, false);
            }

            return VSConstants.S_OK;
        }

        /// <summary>
        /// This method notifies the object that is responsible for defining file formats as to whether the file was saved successfully or not.
        /// </summary>
        /// <param name="pszFilename"></param>
        /// <returns></returns>
        int IPersistFileFormat.SaveCompleted(string pszFilename) {
            return VSConstants.S_OK;
        }

        /// <summary>
        /// This method retrieves the absolute path to the current file and the format of the current file.
        /// </summary>
        /// <param name="ppszFilename">[in,out] Returns the absolute path to the current file. If even string is empty, that means this is "Untitled" file.</param>
        /// <param name="pnFormatIndex">[in,out] Returns the variation of the current format for the returned filename. Can be zero-based index.</param>
        /// <returns></returns>
        int IPersistFileFormat.GetCurFile(out string ppszFilename, out uint pnFormatIndex) {
            ppszFilename = FileName;
            // Only a single format exists, so the index is always 0.
            pnFormatIndex = 0;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// This method retrieves a list of file formats that are specific to the object.
        /// </summary>
        /// <param name="ppszFormatList">[in,out] A string of lpstr-terminated format names; or a string containing only an lpstr-terminated empty string.</param>
        /// <returns></returns>
        int IPersistFileFormat.GetFormatList(out string ppszFormatList) {
            ppszFormatList = FormatList;
            // The documentation for Save As File Types in
            // https://msdn.microsoft.com/en-us/library/bb164971.aspx
            // is not accurate. It says the last double-null
            // terminated string is ignored and shall not contain characters;
            // however, it is required to be free of any | characters, so
            // we need an empty line to add the missing filter.
            ppszFormatList = ppszFormatList.Replace('|', '\n');
            // '|' separators become newlines. A trailing newline is added when missing, so the
            // last filter is terminated. FormatList must not be null, or Replace throws.
            if (!ppszFormatList.EndsWith("\n", StringComparison.Ordinal)) {
                ppszFormatList += "\n";
            }
            return VSConstants.S_OK;
        }

        #endregion // IPersistFileFormat Members

        #region IPersist Members

        /// <summary>
        /// This method retrieves the class identifier (CLSID) of an object, which is used to determine the editor type
        /// </summary>
        /// <param name="pClassID"></param>
        /// <returns></returns>
        int Microsoft.VisualStudio.OLE.Interop.IPersist.GetClassID(out Guid pClassID) {
            pClassID = mEditorFactoryGuid;
            return VSConstants.S_OK;
        }

        #endregion // IPersist Members

        #region IVsFileChangeEvents Members

        /// <summary>
        /// Notifies clients of changes made to one or more files. Not used by Visual Studio. Instead, it is intended for use by clients.
        /// https://msdn.microsoft.com/en-us/library/bb166909.aspx
        /// </summary>
        /// <param name="cChanges"></param>
        /// <param name="rgpszFile"></param>
        /// <param name="rggrfChange"></param>
        /// <returns></returns>
        int IVsFileChangeEvents.FilesChanged(uint cChanges, string[] rgpszFile, uint[] rggrfChange) {
            // Before a file name is set, and after Dispose, notifications are ignored.
            if (mFileName != null) {
                // The following lines ensure we really have a notification for the right file
                for (uint fileCounter = 0; fileCounter < cChanges; fileCounter++) {
                    // The service may report several files in one call. Only entries matching this
                    // document's path, ignoring case, are acted on. The comparison uses the same
                    // case rule as SetFileName.
                    if (string.Compare(mFileName, rgpszFile[fileCounter], StringComparison.OrdinalIgnoreCase) == 0) {
                        var attrsChanged = (rggrfChange[fileCounter] & (uint)_VSFILECHANGEFLAGS.VSFILECHG_Attr) != 0;
                        var timeChanged = (rggrfChange[fileCounter] & (uint)_VSFILECHANGEFLAGS.VSFILECHG_Time) != 0;
                        var sizeChanged = (rggrfChange[fileCounter] & (uint)_VSFILECHANGEFLAGS.VSFILECHG_Size) != 0;
                        // Refreshes the read-only state from disk through SetDocDataReadOnly. That
                        // path suppresses shell feedback, but DocumentReadOnlyChanged still fires
                        // when the value differs. GetAttributes throws if the file has been
                        // deleted.
                        if (attrsChanged) {
                            FileAttributes attrs = File.GetAttributes(mFileName);
                            var isReadOnly = (attrs & FileAttributes.ReadOnly) != 0;
                            ((IVsPersistDocData2)this).SetDocDataReadOnly(isReadOnly ? 1 : 0);
                        }

                        if (timeChanged || sizeChanged) {
                            // Swallows exactly one time or size notification after a reload that
                            // passed RDD_IgnoreNextFileChange. This check comes before the pending
                            // count, so the swallowed change never starts the timer.
                            if (mIgnoreNextFileChange) {
                                mIgnoreNextFileChange = false;
                            } else if (mIgnoreFileChangeCount == 0) {
                                // Counts the one reload prompt that is pending. While it is
                                // non-zero, further time or size changes are dropped, so a burst
                                // of writes ends in a single prompt. OnFileChangeTimerTick
                                // decrements it in its finally block, so it returns to zero even
                                // if the prompt or the reload throws.
                                ++mIgnoreFileChangeCount;

                                if (mFileChangeTimer == null) {
                                    mFileChangeTimer = new Timer();
                                    mFileChangeTimer.Tick += OnFileChangeTimerTick;
                                    // Creates the timer lazily on the first change and reuses it
                                    // afterwards. The 500 ms interval means the prompt only
                                    // appears once the writes have paused for that long. The timer
                                    // is a Windows Forms timer, so the tick runs on the UI thread
                                    // that owns the message loop.
                                    mFileChangeTimer.Interval = 500; //introduce some delay to filter-out intermediate filechanged notifications that are due to program running
                                }
                                // A notification that arrives while the timer is already running
                                // leaves it alone.
                                if (!mFileChangeTimer.Enabled) {
                                    mFileChangeTimer.Enabled = true;
                                }
                            }
                        }
                    }
                }
            }
            return VSConstants.S_OK;
        }

        /// <summary>
        /// This method notifies clients of changes that were made to the directory structure. Not used by Visual Studio. Instead, it is intended for use by clients.
        /// https://msdn.microsoft.com/en-us/library/bb166909.aspx
        /// </summary>
        /// <param name="pszDirectory"></param>
        /// <returns></returns>
        int IVsFileChangeEvents.DirectoryChanged(string pszDirectory) {
            return VSConstants.S_OK;
        }

        #endregion // IVsFileChangeEvents Members

        #region IDisposable Members

        /// <summary>
        /// Returns if object is disposed
        /// </summary>
        public bool IsDisposed {
            get { return this.mIsDisposed; }
        }

        /// <summary>
        /// Standard Dispose pattern - overrideable by subclass
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing) {
            // Dispose runs only once. A second call, for example from Close followed by Dispose,
            // does nothing.
            if (!this.mIsDisposed) {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.

                if (disposing) {
                    if (mFileChangeTimer != null) {
                        mFileChangeTimer.Dispose();
                        mFileChangeTimer = null;
                    }
                }

                // Unhook from file change events
                if (mFileChangeCookie != 0) {
                    var fileChange = GetService(typeof(IVsFileChangeEx)) as IVsFileChangeEx;
                    if (fileChange != null) {
                        ErrorHandler.ThrowOnFailure(fileChange.UnadviseFileChange(mFileChangeCookie));
                    }
                }

                // After this, GetService returns null, IsDirty and IsReadOnly read false, FileName
                // is null and DocViews is null.
                mDocCookieRDT = 0;
                mHierarchy = null;
                mItemId = 0;
                mFileName = null;
                mPackage = null;
                mIsReadOnly = false;
                mIsDirty = false;
                mDocViews = null;

                // Release events
                mDocumentLoading = null;
                mDocumentLoaded = null;
                mDocumentReloading = null;
                mDocumentReloaded = null;
                mDocumentSaving = null;
                mDocumentSaved = null;
                mDocumentClosing = null;
                mDocumentClosed = null;
                mDocumentIsDirtyChanged = null;
                mDocumentReadOnlyChanged = null;
                mFileNameChanged = null;
                mHierarchyChanged = null;

                mIsDisposed = true;
            }
        }

        /// <summary>
        /// Object Dispose
        /// </summary>
        public void Dispose() {
            // Do not change this code. Put cleanup code in
            // Dispose(bool disposing) above.
            Dispose(true);
        }

        #endregion IDisposable Members
    }
}
