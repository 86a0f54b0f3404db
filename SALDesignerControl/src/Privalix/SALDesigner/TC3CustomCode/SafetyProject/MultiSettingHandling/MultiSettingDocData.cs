/*
 * Keeps a multi setting document in the Visual Studio shell in step with its file. It loads,
 * saves, reloads, backs up and closes a MultiSetting object obtained from the project's
 * MultiSettingHandler, and reports dirty and read-only state through the shell's persistence
 * interfaces. Most IVsPersistDocData2 members forward to IVsPersistDocData, which in turn uses
 * IPersistFileFormat for loading, dirty checks and the class ID. A save first passes the
 * query-save service, then the UI shell drives the write, which calls back into
 * IPersistFileFormat.Save. Model edits arrive through OnChanged, which marks the document dirty
 * and notifies the running document table by file name.
 */
using System;
using System.Globalization;
using System.IO;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    // Handles all file related operations for multi settings files.
    public class MultiSettingDocData : IVsPersistDocData2, IVsPersistDocData, IPersistFileFormat, Microsoft.VisualStudio.OLE.Interop.IPersist, IServiceProvider, IVsFileBackup
    {
        #region Private Members

        // The encapsulated multi setting.
        private MultiSetting mMultiSetting;

        // Service provider for retrieving VS services
        private IServiceProvider mServiceProvider;

        // The Editor factory Guid that created this object.
        private Guid mEditorFactoryGuid;

        // The docking cookie for this document
        private uint mDocCookieRDT;

        /// <summary>
        /// The hierarchy and item the document belongs to. Registration and rename replace them,
        /// and the AliasDeviceDirectory and MultiSettingHandler properties reach the safety project
        /// through whatever hierarchy is current.
        /// </summary>
        private IVsHierarchy mHierarchy;
        private uint mItemId;

        // A flag indicating if the backup file is obsolete
        private bool mIsBackupFileObsolete;

        // A value indicating that this docdata is readonly
        private bool mIsReadOnly;

        // The current filename
        private string mFileName;
        #endregion

        #region Constructor

        /// <summary>
        /// Only stores the service provider, hierarchy item and factory GUID; nothing is read here,
        /// so MultiSetting and the file name stay null until the shell calls LoadDocData.
        /// </summary>
        public MultiSettingDocData(IServiceProvider serviceProvider, IVsHierarchy pHier, uint itemid, Guid factoryGuid)
        {
            mServiceProvider = serviceProvider;
            mHierarchy = pHier;
            mItemId = itemid;
            mEditorFactoryGuid = factoryGuid;
        }
        #endregion

        #region Events

        // Raised when the document is closed.
        private event EventHandler mDocumentClosed;

        // Raised when the document is closed.
        public event EventHandler DocumentClosed
        {
            // Each public event wraps a private backing delegate so that the protected On...
            // raisers can read and invoke it; add and remove only change that backing field.
            add { mDocumentClosed += value; }
            remove { mDocumentClosed -= value; }
        }

        // Raised when the document is about to close
        private event EventHandler mDocumentClosing;

        // Raised when the document is about to close
        public event EventHandler DocumentClosing
        {
            add { mDocumentClosing += value; }
            remove { mDocumentClosing -= value; }
        }

        // Raised when the document has been loaded
        private event EventHandler mDocumentLoaded;

        // Raised when the document has been loaded
        public event EventHandler DocumentLoaded
        {
            add { mDocumentLoaded += value; }
            remove { mDocumentLoaded -= value; }
        }

        // Raised when the document is about to be loaded
        private event EventHandler mDocumentLoading;

        // Raised when the document is about to be loaded
        public event EventHandler DocumentLoading
        {
            add { mDocumentLoading += value; }
            remove { mDocumentLoading -= value; }
        }

        // Raised when the document read only status changes
        private event EventHandler mDocumentReadOnlyChanged;

        // Raised when the document read only status changes
        public event EventHandler DocumentReadOnlyChanged
        {
            add { mDocumentReadOnlyChanged += value; }
            remove { mDocumentReadOnlyChanged -= value; }
        }

        // Raised when the document has been reloaded
        private event EventHandler mDocumentReloaded;

        // Raised when the document has been reloaded
        public event EventHandler DocumentReloaded
        {
            add { mDocumentReloaded += value; }
            remove { mDocumentReloaded -= value; }
        }

        // Raised when the document is about to be be reloaded
        private event EventHandler mDocumentReloading;

        // Raised when the document is about to be be reloaded
        public event EventHandler DocumentReloading
        {
            add { mDocumentReloading += value; }
            remove { mDocumentReloading -= value; }
        }

        // Raised when the document has been saved
        private event EventHandler mDocumentSaved;

        // Raised when the document has been saved
        public event EventHandler DocumentSaved
        {
            add { mDocumentSaved += value; }
            remove { mDocumentSaved -= value; }
        }

        // Raised when the document is about to be saved
        private event EventHandler mDocumentSaving;

        // Raised when the document is about to be saved
        public event EventHandler DocumentSaving
        {
            add { mDocumentSaving += value; }
            remove { mDocumentSaving -= value; }
        }

        // Raised when the filename was changed
        private event EventHandler mFileNameChanged;

        // Raised when the filename was changed
        public event EventHandler FileNameChanged
        {
            add { mFileNameChanged += value; }
            remove { mFileNameChanged -= value; }
        }

        // Raised when the hierarchy changed
        private event EventHandler mHierarchyChanged;

        // Raised when the hierarchy changed
        public event EventHandler HierarchyChanged
        {
            add { mHierarchyChanged += value; }
            remove { mHierarchyChanged -= value; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Resolves the directory through the current hierarchy's safety project node. It returns
        /// null when the hierarchy is not an ISafetyHierarchyNode or has no project node, so
        /// callers must handle null.
        /// </summary>
        public AliasDeviceDirectory AliasDeviceDirectory
        {
            get
            {
                AliasDeviceDirectory adDirectory = null;
                if (mHierarchy is ISafetyHierarchyNode)
                {
                    ISafetyProjectNode projectNode = ((ISafetyHierarchyNode)mHierarchy).ISafetyProjectNode;
                    if (projectNode != null)
                    {
                        adDirectory = projectNode.AliasDeviceDirectory;
                    }
                }
                return adDirectory;
            }
        }

        /// <summary>
        /// Uses the same lookup as AliasDeviceDirectory. A null result makes Load skip building the
        /// model and makes ReloadDocData reload nothing, though both still return S_OK.
        /// </summary>
        public MultiSettingHandler MultiSettingHandler
        {
            get
            {
                MultiSettingHandler msHandler = null;
                if (mHierarchy is ISafetyHierarchyNode)
                {
                    ISafetyProjectNode projectNode = ((ISafetyHierarchyNode)mHierarchy).ISafetyProjectNode;
                    if (projectNode != null)
                    {
                        msHandler = projectNode.MultiSettingHandler;
                    }
                }
                return msHandler;
            }
        }

        public MultiSetting MultiSetting
        {
            get
            {
                return mMultiSetting;
            }
            // Moves the MultiSettingHandlerChanged subscription from the old multi setting's
            // handler to the new one, so this object listens only to the handler of the current
            // model. Assigning null, as Close does, just unsubscribes.
            protected set
            {
                if (mMultiSetting != null)
                {
                    mMultiSetting.MultiSettingHandler.MultiSettingHandlerChanged -= OnMultiSettingHandlerChanged;
                }
                mMultiSetting = value;
                if (mMultiSetting != null)
                {
                    mMultiSetting.MultiSettingHandler.MultiSettingHandlerChanged += OnMultiSettingHandlerChanged;
                }
            }
        }

        /// <value>Flag indicating if document needs saving</value>
        public Boolean IsDirty { get; protected set; }

        public Boolean IsReadOnly 
        {
            get
            {
                return mIsReadOnly;
            }
            // Only a real change raises DocumentReadOnlyChanged and marks the backup obsolete;
            // assigning the current value does nothing.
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
        #endregion

        #region Overloaded methods

        /// <summary>
        /// A dirty document counts as editable with no further checks. A clean one asks the multi
        /// setting whether it can save to the current file, and as a side effect it refreshes
        /// IsReadOnly from the file's read-only attribute. For example, a clean document whose file
        /// carries that attribute becomes IsReadOnly = true, while the return value still comes
        /// from CanSave alone. Without a multi setting the answer is false.
        /// </summary>
        public Boolean CanEditFile()
        {
            Boolean returnValue = false;
            if (!IsDirty)
            {
                if (MultiSetting == null)
                {
                    return false;
                }
                returnValue = MultiSetting.CanSave(mFileName);

                // File.GetAttributes throws when the path is null or the file does not exist, so
                // this branch needs mFileName to name an existing file.
                Boolean readOnly = (File.GetAttributes(mFileName) & FileAttributes.ReadOnly) ==
                                       FileAttributes.ReadOnly;

                IsReadOnly = readOnly;
                return returnValue;
            }
            return true;

        }

        #endregion

        #region IVsPersistDocData2 Members
        /// <summary>
        /// Most IVsPersistDocData2 members forward to the IVsPersistDocData implementation below,
        /// so the behaviour lives in one place.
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
            // Answers straight from IsReadOnly as 1 or 0; the interface's other read-only entry
            // point is SetDocDataReadOnly below.
            pfReadOnly = IsReadOnly ? 1 : 0;
            return 0;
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
            // The or-assignment lets a nonzero argument set IsDirty, but zero leaves it unchanged.
            // Within this class only a remembered, successful Save clears the flag.
            IsDirty |= (fDirty != 0);
            return 0;
        }

        int IVsPersistDocData2.SetDocDataReadOnly(int fReadOnly)
        {
            // Same rule as SetDocDataDirty: zero leaves the flag as it is. A change from false to
            // true goes through the setter, so it raises DocumentReadOnlyChanged and marks the
            // backup obsolete.
            IsReadOnly |= (fReadOnly != 0);
            return 0;
        }

        int IVsPersistDocData2.SetUntitledDocPath(string pszDocDataPath)
        {
            // This ends in InitNew, which returns E_INVALIDARG, so untitled documents are refused.
            return ((IVsPersistDocData)this).SetUntitledDocPath(pszDocDataPath);
        }
        #endregion

        #region IVsPersistDocData Members
        int IVsPersistDocData.Close()
        {
            // Raises DocumentClosing, ends editing on the multi setting and drops it, then raises
            // DocumentClosed. Setting the property to null also unsubscribes from the handler's
            // change event. The method returns 0 (S_OK) whether or not a model was loaded.
            OnDocumentClosing();
            if (MultiSetting != null)
            {
                MultiSetting.EndEdit();
                MultiSetting = null;
            }
            OnDocumentClosed();
            return 0;
        }

        int IVsPersistDocData.GetGuidEditorType(out Guid pClassID)
        {
            // The editor type is the class ID from IPersist.GetClassID, which is the factory GUID
            // passed to the constructor.
            return ((IPersistFileFormat)this).GetClassID(out pClassID);
        }

        int IVsPersistDocData.IsDocDataDirty(out int pfDirty)
        {
            return ((IPersistFileFormat)this).IsDirty(out pfDirty);
        }

        int IVsPersistDocData.IsDocDataReloadable(out int pfReloadable)
        {
            // Reloadable doc data means that the file can be reloaded through the Load function
            // even if it is dirty.
            pfReloadable = 1;
            return 0;
        }

        int IVsPersistDocData.LoadDocData(string pszMkDocument)
        {
            // First raise the OnDocumentLoading event
            OnDocumentLoading();

            // Load is called with grfMode 0 and fReadOnly 0. DocumentLoading has already fired
            // either way, but DocumentLoaded fires only when Load returns S_OK.
            int returnValue = ((IPersistFileFormat)this).Load(pszMkDocument, 0, 0 /*fReadOnly = false*/);

            if (returnValue == VSConstants.S_OK)
            {
                OnDocumentLoaded();
            }

            return returnValue;
        }

        int IVsPersistDocData.OnRegisterDocData(uint docCookie, IVsHierarchy pHierNew, uint itemidNew)
        {
            // The old pair is kept so that HierarchyChanged fires only when the hierarchy or the
            // item id actually differs. The cookie is stored whether or not they differ.
            IVsHierarchy oldHierarchy = mHierarchy;
            uint oldItemId = mItemId;

            mDocCookieRDT = docCookie;
            mHierarchy = pHierNew;
            mItemId = itemidNew;

            if (oldHierarchy != pHierNew || oldItemId != itemidNew)
            {
                OnHierarchyChanged(oldHierarchy, oldItemId, pHierNew, itemidNew);
            }

            return VSConstants.S_OK; ;
        }

        int IVsPersistDocData.ReloadDocData(uint grfFlags)
        {
            // Both reload events are raised on every call. returnValue is never reassigned, so the
            // check before DocumentReloaded always passes, even when a missing handler or model
            // means nothing was reloaded.
            OnDocumentReloading();
            int returnValue = (int)VSConstants.S_OK;
            if (MultiSettingHandler != null)
            {
                if (MultiSetting != null)
                {
                    MultiSettingHandler.Reload(MultiSetting.SafetyFileNode);
                }
            }
            if (returnValue == VSConstants.S_OK)
            {
                OnDocumentReloaded();
            }
            return returnValue;
        }

        int IVsPersistDocData.RenameDocData(uint grfAttribs, IVsHierarchy pHierNew, uint itemidNew, string pszMkDocumentNew)
        {
            // The fields are updated before any event is raised, so handlers see the new values.
            // The two events are independent, and each fires only if its own value changed. The
            // file name test is ordinal and case sensitive, so a rename that changes only letter
            // case still raises FileNameChanged.
            string oldFileName = mFileName;
            IVsHierarchy oldHierarchy = mHierarchy;
            uint oldItemId = mItemId;

            mHierarchy = pHierNew;
            mItemId = itemidNew;
            mFileName = pszMkDocumentNew;
            
            if (pHierNew != oldHierarchy || itemidNew != oldItemId)
            {
                OnHierarchyChanged(oldHierarchy, oldItemId, pHierNew, itemidNew);
            }

            if (oldFileName != pszMkDocumentNew)
            {
                OnFileNameChanged(oldFileName, pszMkDocumentNew);
            }

            return VSConstants.S_OK;
        }
        int IVsPersistDocData.SaveDocData(VSSAVEFLAGS saveFlags, out string pbstrMkDocumentNew, out int pfSaveCanceled)
        {
            // The outputs are preset to "no new name, not canceled", so the Continue branch and
            // any early return leave them in that state.
            pbstrMkDocumentNew = null;
            pfSaveCanceled = 0;
            int returnValue = (int)VSConstants.S_OK;

            // Only plain and silent saves are carried out. Save As and Save Copy As throw
            // NotSupportedException, and any other value throws ArgumentException. The switch
            // matches exact values, so a combination of flags falls to the default case.
            switch (saveFlags)
            {
                case VSSAVEFLAGS.VSSAVE_Save:
                case VSSAVEFLAGS.VSSAVE_SilentSave:
                    {
                        //Get the QueryEditQuerySave service
                        IVsQueryEditQuerySave2 queryEditQuerySave =
                            (IVsQueryEditQuerySave2)GetService(typeof(SVsQueryEditQuerySave));
                        //Call QueryEditQuerySave
                        uint result = 0;
                        // The query-save answer decides below whether to write, skip, cancel or
                        // refuse. A failing HRESULT is returned before any event is raised.
                        returnValue = queryEditQuerySave.QuerySaveFile(
                                                 mFileName,       // Name of the file 
                                                 0,               // Flags 
                                                 null,            // File attributes 
                                                 out result);     // Result 
                        if (ErrorHandler.Failed(returnValue))
                        {
                            return returnValue;
                        }

                        switch ((tagVSQuerySaveResult)result)
                        {
                            // Skips the write without reporting a cancel: S_OK is returned and the
                            // document stays dirty.
                            case tagVSQuerySaveResult.QSR_NoSave_Continue:
                                {
                                    break;
                                }
                            // ~0 is -1, with all bits set, which gives the caller a nonzero cancel
                            // flag.
                            case tagVSQuerySaveResult.QSR_NoSave_UserCanceled:
                                {
                                    // If the user cancels then return a canceled message.
                                    pfSaveCanceled = ~((int)0);
                                    break;
                                }
                            case tagVSQuerySaveResult.QSR_SaveOK:
                                {
                                    // DocumentSaving fires only after the save is approved. The
                                    // shell then calls IPersistFileFormat.Save on this object, and
                                    // DocumentSaved is skipped if that path fails.
                                    OnDocumentSaving();

                                    // Call the shell to do the save for us
                                    IVsUIShell shell = (IVsUIShell)GetService(typeof(SVsUIShell));
                                    returnValue = shell.SaveDocDataToFile(saveFlags,
                                                                   this as IPersistFileFormat,
                                                                   mFileName,
                                                                   out pbstrMkDocumentNew,
                                                                   out pfSaveCanceled);
                                    if (ErrorHandler.Failed(returnValue))
                                    {
                                        return returnValue;
                                    }

                                    OnDocumentSaved();
                                    break;
                                }
                            // A forced Save As cannot be honoured for this file type, so it
                            // surfaces as an exception whose message names the extension.
                            case tagVSQuerySaveResult.QSR_ForceSaveAs:
                                {
                                    //The QEQS returned QSR_ForceSaveAs, so notify the UI layer.
                                    throw new NotSupportedException(string.Format(Resources.SaveCmdNotSupportedForFileExtension, Resources.SaveAsCmdMoniker, MultiSetting.FILE_EXTENSION));
                                }
                            default:
                                throw new NotSupportedException("Unsupported result from QEQS");
                        }
                        break;
                    }
                case VSSAVEFLAGS.VSSAVE_SaveAs:
                case VSSAVEFLAGS.VSSAVE_SaveCopyAs:
                    {
                        //The SaveAs command is not supported.  Notify the UI layer with an exception.
                        throw new NotSupportedException(string.Format(Resources.SaveCmdNotSupportedForFileExtension, Resources.SaveAsCmdMoniker, MultiSetting.FILE_EXTENSION));
                    }
                default:
                    throw new ArgumentException("Unsupported Save flag");
            }
            return VSConstants.S_OK;
        }

        int IVsPersistDocData.SetUntitledDocPath(string pszDocDataPath)
        {
            return ((IPersistFileFormat)this).InitNew(0);
        }

        #endregion

        #region IPersistFileFormat Members
        int IPersistFileFormat.GetClassID(out Guid pClassID)
        {
            // Errors are thrown rather than returned. The IPersist implementation in this class
            // always returns S_OK, so this method returns S_OK.
            ErrorHandler.ThrowOnFailure((this as Microsoft.VisualStudio.OLE.Interop.IPersist).GetClassID(out pClassID));
            return VSConstants.S_OK;
        }

        int IPersistFileFormat.GetCurFile(out string ppszFilename, out uint pnFormatIndex)
        {
            // There is a single format, so the index is 0. The name is whatever Load, Save or
            // RenameDocData last stored, and it is null before the first load.
            pnFormatIndex = 0;
            ppszFilename = mFileName;
            return VSConstants.S_OK;
        }

        int IPersistFileFormat.GetFormatList(out string ppszFormatList)
        {

            char nullChar = '\n';
            // Layout is description, separator, pattern and a doubled separator at the end. With
            // FILE_EXTENSION ".ext" it reads "Safety Multi Setting (*.ext)", newline, "*.ext",
            // newline, newline.
            string filter = string.Format(CultureInfo.InvariantCulture,
                "Safety Multi Setting (*{0}){1}*{0}{1}{1}",
                MultiSetting.FILE_EXTENSION,
                nullChar);

            ppszFormatList = filter;

            return VSConstants.S_OK;
        }

        int IPersistFileFormat.InitNew(uint nFormatIndex)
        {
            // Creating a new, untitled document is not supported, so callers get E_INVALIDARG,
            // SetUntitledDocPath included.
            return VSConstants.E_INVALIDARG;
        }

        int IPersistFileFormat.IsDirty(out int pfIsDirty)
        {
            pfIsDirty = IsDirty ? 1 : 0;
            return VSConstants.S_OK;
        }

        int IPersistFileFormat.Load(string pszFilename, uint grfMode, int fReadOnly)
        {
            // A null path is rejected before any UI or model work.
            if (pszFilename == null)
            {
                return VSConstants.E_INVALIDARG;
            }

            // Show a wait cursor while loading
            IVsUIShell vsUIShell = (IVsUIShell)GetService(typeof(SVsUIShell));
            if (vsUIShell != null)
            {
                vsUIShell.SetWaitCursor();
            }
            // The model comes from the project's handler rather than from parsing pszFilename
            // here. The first load asks the handler for its multi setting, and later loads call
            // Reload on the one already held. Without a handler no model is built, but the name is
            // still recorded and S_OK is returned.
            if (MultiSettingHandler != null)
            {
                if (MultiSetting == null)
                {
                    MultiSetting = MultiSettingHandler.GetMultiSetting(true);
                }
                else
                {
                    MultiSetting.Reload();
                }

                mIsBackupFileObsolete = true;
                // The document is read-only if the file has the read-only attribute or the caller
                // passed a nonzero fReadOnly. For example, a writable file opened with fReadOnly 1
                // gives IsReadOnly = true. GetAttributes throws if the file is missing.
                Boolean readOnly = (File.GetAttributes(pszFilename) & FileAttributes.ReadOnly) ==
                                   FileAttributes.ReadOnly;
                if (!readOnly && fReadOnly == 0)
                {
                    IsReadOnly = false;
                }
                else
                {
                    IsReadOnly = true;
                }
            }

            // Notify that the file has changed
            if (String.IsNullOrEmpty(mFileName) || String.Compare(mFileName, pszFilename, true, CultureInfo.CurrentCulture) != 0)
            {
                // The check ignores case under the current culture. Loading "A.x" again as "a.x"
                // keeps the stored name and skips the notification, whereas the first load always
                // stores the name and notifies the running document table.
                mFileName = pszFilename;
                NotifyDocChanged();
            }

            return VSConstants.S_OK;
        }

        int IPersistFileFormat.Save(string pszFilename, int fRemember, uint nFormatIndex)
        {
            int returnValue = (int)VSConstants.S_OK;
            // The write goes through MultiSetting.Save, which takes no path, so pszFilename
            // affects only which name is remembered. A null name or the current name forces
            // fRemember to 1, so an in-place save that succeeds clears the dirty and read-only
            // flags.
            if (pszFilename == null || pszFilename == mFileName)
            {
                // save to the current file name - this should make the current DocData not dirty
                fRemember = 1;
            }
            // ArgumentException and IOException from the model become E_FAIL; any other exception
            // propagates to the shell.
            try
            {
                if (MultiSetting.CanSave())
                {
                    MultiSetting.Save();
                }
                else
                {
                    returnValue = VSConstants.E_ACCESSDENIED;
                }
            }
            catch (ArgumentException)
            {
                returnValue = VSConstants.E_FAIL;
            }
            catch (IOException)
            {
                returnValue = VSConstants.E_FAIL;
            }
            // Any failure, access denied included, returns here and keeps the dirty flag.
            if (ErrorHandler.Failed(returnValue))
            {
                return returnValue;
            }
            if (fRemember != 0)
            {
                // Here the names are compared ordinally and case sensitively, unlike in Load, so a
                // different letter case becomes the stored name.
                if (pszFilename != null && !mFileName.Equals(pszFilename))
                {
                    mFileName = pszFilename;
                }
                IsDirty = false;
                IsReadOnly = false;
            }
            // Any successful save, remembered or not, makes the backup current again.
            mIsBackupFileObsolete = false;
            return returnValue;
        }

        int IPersistFileFormat.SaveCompleted(string pszFilename)
        {
            return VSConstants.S_OK;
        }
        #endregion

        #region IVsFileBackup members
        // Backup file passed to us
        int IVsFileBackup.BackupFile(string pszBackupFileName)
        {
            // The copy goes to the backup path through SaveAs, after CanSave has approved that
            // path, and only a completed write marks the backup current. A refused path gives
            // E_ACCESSDENIED; argument and IO errors give E_FAIL.
            int returnValue = (int)VSConstants.S_OK;
            try
            {
                if (MultiSetting.CanSave(pszBackupFileName))
                {
                    MultiSetting.SaveAs(pszBackupFileName);
                    mIsBackupFileObsolete = false;
                }
                else
                {
                    returnValue = VSConstants.E_ACCESSDENIED;
                }
            }
            catch (ArgumentException)
            {
                return VSConstants.E_FAIL;
            }
            catch (IOException)
            {
                return VSConstants.E_FAIL;
            }
            return returnValue;
        }

        // Check if the backup file is still usable
        int IVsFileBackup.IsBackupFileObsolete(out int pbObsolete)
        {
            // The flag is set by edits, loads, handler reloads and read-only changes, and cleared
            // by a successful Save or BackupFile.
            pbObsolete = mIsBackupFileObsolete ? 1 : 0;
            return VSConstants.S_OK;
        }
        #endregion IVsFileBackup members

        #region IServiceProvider Members
        public object GetService(Type serviceType)
        {
            // The provider comes from the constructor. The query-save service, the UI shell and
            // the running document table are all fetched through it.
            return mServiceProvider.GetService(serviceType);
        }
        #endregion

        #region IPersist

        int Microsoft.VisualStudio.OLE.Interop.IPersist.GetClassID(out Guid pClassID)
        {
            // The factory passes its own GUID here, so the class ID identifies the editor factory
            // that created this document.
            pClassID = mEditorFactoryGuid;
            return VSConstants.S_OK;
        }

        #endregion

        #region static Events Firing

        /// <summary>
        /// Fires the OnChanged event
        /// </summary>
        public void OnChanged()
        {
            // A change reported on a document that cannot be edited throws instead of being
            // recorded. Note that CanEditFile may also update IsReadOnly. Otherwise the document
            // becomes dirty, the backup becomes obsolete, and the running document table is told.
            if (!CanEditFile())
            {
                throw new InvalidOperationException("Cannot edit file, but a change of the model has been reported");
            }
            IsDirty = true;
            mIsBackupFileObsolete = true;
            NotifyDocChanged();
        }

        private void NotifyDocChanged()
        {
            // The running document table is searched by file name, so an empty name means there is
            // nothing to notify.
            if (mFileName.Length == 0)
                return;

            // Make sure we notify the Running Document Table that the document has changed
            IVsRunningDocumentTable rdt = (IVsRunningDocumentTable)GetService(typeof(SVsRunningDocumentTable));

            uint flags;
            IVsHierarchy ppHier;
            uint docItem;
            IntPtr docData;
            // The read lock is taken to look up the document. Its cookie arrives in the last out
            // parameter, named flags here, and that cookie is what NotifyDocumentChanged and
            // UnlockDocument receive.
            int returnValue = rdt.FindAndLockDocument((uint)_VSRDTFLAGS.RDT_ReadLock, mFileName, out ppHier, out docItem, out docData, out flags);
            ErrorHandler.ThrowOnFailure(returnValue);

            returnValue = rdt.NotifyDocumentChanged(flags, (uint)__VSRDTATTRIB.RDTA_DocDataReloaded);

            // The lock is released before the notify result is checked, so a failed notification
            // still unlocks the document.
            ErrorHandler.ThrowOnFailure(rdt.UnlockDocument((uint)_VSRDTFLAGS.RDT_ReadLock, flags));

            ErrorHandler.ThrowOnFailure(returnValue);
        }

        private void OnMultiSettingHandlerChanged(object sender, MultiSettingHandlerChangedEventArgs e)
        {
            // If the multi setting was reloaded using an external editor, we need to reload our document data.
            if (e != null && e.ChangedType == MultiSettingHandlerChangedType.MultiSettingReloaded)
            {
                // Reacts only to reload events whose old value differs from the multi setting held
                // here. It then reloads through IPersistFileFormat.Load with the current file name
                // and throws if that load fails.
                if (e.OldValue != MultiSetting)
                {
                    ErrorHandler.ThrowOnFailure(((IPersistFileFormat)this).Load(mFileName, 0, 0));
                    mIsBackupFileObsolete = true;
                }
            }
        }

        #endregion

        #region Virtual Events Raise

        /// <summary>
        /// Fires the<see cref="DocumentClosed"/> event.
        /// </summary>
        protected void OnDocumentClosed()
        {
            // Each raiser copies the delegate to a local first, so a handler removed between the
            // null check and the call cannot cause a null invocation.
            EventHandler handler = mDocumentClosed;
            if (null != handler) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires the <see cref="DocumentClosing"/> event.
        /// </summary>
        protected void OnDocumentClosing()
        {
            EventHandler handler = mDocumentClosing;
            if (null != handler) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires the <see cref="DocumentLoaded"/> event.
        /// </summary>
        protected void OnDocumentLoaded()
        {
            EventHandler handler = mDocumentLoaded;
            if (null != handler) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires the <see cref="DocumentLoading"/> event.
        /// </summary>
        protected void OnDocumentLoading()
        {
            EventHandler handler = mDocumentLoading;
            if (null != handler) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires the <see cref="DocumentReadOnlyChanged"/> event.
        /// </summary>
        protected void OnDocumentReadOnlyChanged()
        {
            EventHandler handler = mDocumentReadOnlyChanged;
            if (null != handler) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires the <see cref="DocumentReloaded"/> event.
        /// </summary>
        protected void OnDocumentReloaded()
        {
            EventHandler handler = mDocumentReloaded;
            if (null != handler) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires the <see cref="DocumentReloading"/> event.
        /// </summary>
        protected void OnDocumentReloading()
        {
            EventHandler handler = mDocumentReloading;
            if (null != handler) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires the <see cref="DocumentSaved"/> event.
        /// </summary>
        protected void OnDocumentSaved()
        {
            EventHandler handler = mDocumentSaved;
            if (null != handler) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires the <see cref="DocumentSaving"/> event.
        /// </summary>
        protected void OnDocumentSaving()
        {
            EventHandler handler = mDocumentSaving;
            if (null != handler) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires the <see cref="FileNameChanged"/> event.
        /// </summary>
        protected void OnFileNameChanged(String oldFileName, string newFileName)
        {
            EventHandler handler = mFileNameChanged;
            // The old and new names are not passed on: listeners receive EventArgs.Empty and must
            // read the current name from this object.
            if (null != handler) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires the <see cref="HierarchyChanged"/> event.
        /// </summary>
        protected void OnHierarchyChanged(
            IVsHierarchy oldHierarchy, uint oldItemId,
            IVsHierarchy newHierarchy, uint newItemId)
        {
            EventHandler handler = mHierarchyChanged;
            // The hierarchy arguments are not passed on either; handlers get only the sender and
            // EventArgs.Empty.
            if (null != handler) handler(this, EventArgs.Empty);
        }
        #endregion
    }
}
