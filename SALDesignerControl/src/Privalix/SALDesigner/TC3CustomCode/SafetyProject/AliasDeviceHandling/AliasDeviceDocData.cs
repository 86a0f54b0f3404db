/*
 * Adapts one alias device to the Visual Studio document persistence interfaces, so that the
 * running document table can load, save, reload, rename, close and back up the device like a
 * file-backed document while the device does the actual reading and writing. The IDE registers the
 * object through OnRegisterDocData, which records the table cookie and the hierarchy item. Load
 * then resolves the device by item id from the directory of the hierarchy's safety project, and
 * later calls work on that device and on mFileName. Edits arrive through OnChanged or
 * NotifyAliasChanged, which set the dirty flag and tell the IDE; a remembered Save clears it. The
 * IVsPersistDocData2 members mostly forward to the IVsPersistDocData ones, which in turn use
 * IPersistFileFormat, and the class also listens to the directory for reloads of its device.
 */
using System;
using System.Globalization;
using System.IO;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.Resources;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    /// <summary>
    /// This class is a delegate class. It implements all the persist interfaces required to make a saveable aliasdevice.
    /// Hence it delegates the actual save functionality to the aliasdevice.
    /// </summary>
    public class AliasDeviceDocData : IPersistFileFormat, IVsPersistDocData, IVsPersistDocData2, IPersist, System.IServiceProvider, IVsFileBackup
    {
        /// <summary>
        /// Used only in the format list and in the messages that reject save-as and save-copy-as.
        /// </summary>
        protected const string SdsExtension = ".sds";

        private readonly System.IServiceProvider mServiceProvider;
        private readonly Guid mEditorFactoryGuid;

        /// <summary>
        /// Running document table cookie. It is zero until OnRegisterDocData supplies one, and
        /// while it is zero IsDirty skips the IDE feedback.
        /// </summary>
        private uint mDocCookieRDT;
        private IVsHierarchy mHierarchy;
        /// <summary>
        /// Hierarchy item id of the document; Load uses it to look the device up in the directory.
        /// </summary>
        private uint mItemId;

        private bool mIsDirty;
        /// <summary>
        /// Reported by IsBackupFileObsolete. Loads, reload events, edits and read-only changes set
        /// it, and a successful save or backup clears it.
        /// </summary>
        private bool mIsBackupFileObsolete;

        private bool mIsReadOnly;
        private string mFileName;

        /// <summary>
        /// Backing delegates for the public events below, whose accessors only add and remove
        /// handlers; the protected On methods raise them.
        /// </summary>
        private event EventHandler mDocumentClosed;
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
        private event EventHandler mAliasDeviceHasChanged;

        private AliasDevice mAliasDevice;

        /// <summary>
        /// Reaches the directory through the safety project node of the hierarchy. It is null when
        /// the hierarchy is not an ISafetyHierarchyNode or has no project node, and Load then
        /// leaves the device unset.
        /// </summary>
        protected AliasDeviceDirectory AliasDeviceDirectory
        {
            get
            {
                AliasDeviceDirectory result = null;
                var hierarchy = mHierarchy as ISafetyHierarchyNode;
                if (hierarchy != null)
                {
                    var node = hierarchy.ISafetyProjectNode;
                    if (node != null)
                    {
                        result = node.AliasDeviceDirectory;
                    }
                }
                return result;
            }
        }

        public AliasDevice AliasDevice
        {
            get { return mAliasDevice; }
            // Moves the subscription from the old device's directory to the new device's
            // directory, so only the current device's directory can trigger a reload. Setting
            // null, as Close does, only unsubscribes.
            protected set
            {
                // if the previous value is set
                if (mAliasDevice != null)
                {
                    mAliasDevice.AliasDeviceDirectory.AliasDeviceDirectoryChanged -= OnAliasDeviceDirectoryChanged;
                }
                mAliasDevice = value;
                // if the new value is set
                if (mAliasDevice != null)
                {
                    mAliasDevice.AliasDeviceDirectory.AliasDeviceDirectoryChanged += OnAliasDeviceDirectoryChanged;
                }
            }
        }

        public bool IsDirty
        {
            get { return mIsDirty; }
            // Only a real change reaches the shell, so setting the same value again does nothing.
            protected set
            {
                if (value != mIsDirty)
                {
                    mIsDirty = value;
                    // The IDE needs to be updated so the dirty indicator (*) is appropriately
                    // updated in the Doc tab.

                    IVsUIShell vsUIShell = GetService(typeof(SVsUIShell)) as IVsUIShell;
                    // Before registration the cookie is zero and the shell call is skipped. After
                    // registration, a failing HRESULT throws.
                    if (vsUIShell != null && mDocCookieRDT > 0)
                        ErrorHandler.ThrowOnFailure(
                            vsUIShell.UpdateDocDataIsDirtyFeedback(mDocCookieRDT, mIsDirty ? 1 : 0));
                }
            }
        }

        public bool IsReadOnly
        {
            get { return mIsReadOnly; }
            // A change raises DocumentReadOnlyChanged and marks the backup obsolete; setting the
            // same value does neither.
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
        /// Only stores its inputs. The device and the file name stay unset until Load, and the
        /// cookie stays zero until OnRegisterDocData.
        /// </summary>
        public AliasDeviceDocData(System.IServiceProvider serviceProvider, IVsHierarchy pHier,uint itemid,Guid factoryGuid)
        {
            mServiceProvider = serviceProvider;
            mHierarchy = pHier;
            mItemId = itemid;
            mEditorFactoryGuid = factoryGuid;
        }

        // Events raised:
        public event EventHandler DocumentClosed
        {
            add { mDocumentClosed += value; }
            remove { mDocumentClosed -= value; }
        }

        public event EventHandler DocumentClosing
        {
            add { mDocumentClosing += value; }
            remove { mDocumentClosing -= value; }
        }

        public event EventHandler DocumentLoaded
        {
            add { mDocumentLoaded += value; }
            remove { mDocumentLoaded -= value; }
        }

        public event EventHandler DocumentLoading
        {
            add { mDocumentLoading += value; }
            remove { mDocumentLoading -= value; }
        }

        public event EventHandler DocumentReadOnlyChanged
        {
            add { mDocumentReadOnlyChanged += value; }
            remove { mDocumentReadOnlyChanged -= value; }
        }

        public event EventHandler DocumentReloaded
        {
            add { mDocumentReloaded += value; }
            remove { mDocumentReloaded -= value; }
        }

        public event EventHandler DocumentReloading
        {
            add { mDocumentReloading += value; }
            remove { mDocumentReloading -= value; }
        }

        public event EventHandler DocumentSaved
        {
            add { mDocumentSaved += value; }
            remove { mDocumentSaved -= value; }
        }

        public event EventHandler DocumentSaving
        {
            add { mDocumentSaving += value; }
            remove { mDocumentSaving -= value; }
        }

        public event EventHandler FileNameChanged
        {
            add { mFileNameChanged += value; }
            remove { mFileNameChanged -= value; }
        }

        public event EventHandler HierarchyChanged
        {
            add { mHierarchyChanged += value; }
            remove { mHierarchyChanged -= value; }
        }

        internal event EventHandler AliasDeviceHasChanged
        {
            add { mAliasDeviceHasChanged += value; }
            remove { mAliasDeviceHasChanged -= value; }
        }

        /// <summary>
        /// A dirty document counts as editable, so the device and file checks only run while it is
        /// clean. It returns false when no device is loaded yet, and otherwise returns the device's
        /// CanSave for the current file. As a side effect it refreshes IsReadOnly from the file's
        /// read-only attribute, which does not change the return value.
        /// </summary>
        public bool CanEditFile()
        {
            // verify the safety project is both checked out and readable
            if (!IsDirty)
            {
                if (AliasDevice == null)
                {
                    return false;
                }
                bool canSave = AliasDevice.CanSave(mFileName);

                // File.GetAttributes throws if the path does not name an existing file, so this
                // step needs a loaded document.
                int uAttributes = (int)File.GetAttributes(mFileName);
                var isReadOnly = (uAttributes & (int)FileAttributes.ReadOnly) != 0;
                IsReadOnly = isReadOnly;
                return canSave;
            }
            return true;
        }

        /// <summary>
        /// Entry point for model edits. It throws InvalidOperationException when CanEditFile
        /// refuses; otherwise it marks the document dirty, makes the backup obsolete and pushes the
        /// dirty state to the IDE.
        /// </summary>
        public void OnChanged()
        {
            if (!CanEditFile())
            {
                throw new InvalidOperationException("Cannot edit file, but a change of the model has been reported");
            }
            IsDirty = true;
            mIsBackupFileObsolete = true;

            NotifyDocChanged();
        }

        /// <summary>
        /// Finds the document by file name in the running document table to get its cookie. It then
        /// shows the dirty marker through the shell or, when there is no shell, raises the dirty
        /// attribute change on the table.
        /// </summary>
        private void NotifyDocChanged()
        {
            // An empty name leaves nothing to look up, so nothing is reported.
            if (mFileName.Length == 0)
            {
                return;
            }

            var rdt = (IVsRunningDocumentTable)(GetService(typeof (SVsRunningDocumentTable)));
            uint cookie;
            IVsHierarchy ivsHierarchy;
            uint itemId;
            IntPtr pDocData;

            int hr = rdt.FindAndLockDocument((uint) _VSRDTFLAGS.RDT_ReadLock, mFileName, out ivsHierarchy, out itemId,
                out pDocData, out cookie);

            ErrorHandler.ThrowOnFailure(hr);

            // Notify the critical document change to IDE
            var uiShell = (IVsUIShell)(GetService(typeof(SVsUIShell)));
            if (uiShell != null)
            {
                hr = uiShell.UpdateDocDataIsDirtyFeedback(cookie, 1);
            }
            else
            {
                hr = rdt.NotifyDocumentChanged(cookie, (uint) __VSRDTATTRIB.RDTA_DocDataIsDirty);
            }

            // The read lock taken by FindAndLockDocument is released before the notification
            // result is checked, so a failed notification does not leave the document locked.
            ErrorHandler.ThrowOnFailure(rdt.UnlockDocument((uint) _VSRDTFLAGS.RDT_ReadLock, cookie));
            ErrorHandler.ThrowOnFailure(hr);
        }

        /// <summary>
        /// Reacts only to an AliasReloaded event from this document's own directory whose new
        /// device has the same SdsId as the current one; other kinds and other directories are
        /// ignored. The reference test skips the reload when the old value is this document's
        /// current device object. In every other matching case Load runs, and because a device is
        /// already set, Load reloads that device.
        /// </summary>
        private void OnAliasDeviceDirectoryChanged(object sender, AliasDeviceDirectoryChangedEventArgs e)
        {
            var aliasDeviceDirectory = sender as AliasDeviceDirectory;
            if (aliasDeviceDirectory == AliasDeviceDirectory &&
                e.ChangedType == AliasDeviceDirectoryChangedType.AliasReloaded &&
                e.NewValue.SdsId == AliasDevice.SdsId && e.OldValue != AliasDevice)
            {
                ErrorHandler.ThrowOnFailure(((IPersistFileFormat)this).Load(mFileName, 0, 0));
                mIsBackupFileObsolete = true;
            }
        }

        /// <summary>
        /// Runs the dirty handling of OnChanged first, so a refused edit throws before the internal
        /// AliasDeviceHasChanged event is raised.
        /// </summary>
        internal void NotifyAliasChanged()
        {
            OnChanged();
            OnAliasDeviceHasChanged();
        }

        /// <summary>
        /// Copies the delegate into a local before the null test, so a handler removed in between
        /// cannot lead to a call on null; the other raisers below follow the same pattern.
        /// </summary>
        protected void OnDocumentClosed()
        {
            EventHandler handler = mDocumentClosed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected void OnDocumentClosing()
        {
            EventHandler handler = mDocumentClosing;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected void OnDocumentLoaded()
        {
            EventHandler handler = mDocumentLoaded;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected void OnDocumentLoading()
        {
            EventHandler handler = mDocumentLoading;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected void OnDocumentReadOnlyChanged()
        {
            EventHandler handler = mDocumentReadOnlyChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected void OnDocumentReloaded()
        {
            EventHandler handler = mDocumentReloaded;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected void OnDocumentReloading()
        {
            EventHandler handler = mDocumentReloading;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected void OnDocumentSaved()
        {
            EventHandler handler = mDocumentSaved;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected void OnDocumentSaving()
        {
            EventHandler handler = mDocumentSaving;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected void OnFileNameChanged(string oldFileName, string newFileName)
        {
            EventHandler handler = mFileNameChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected void OnHierarchyChanged(IVsHierarchy oldHierarchy, uint oldItemId, IVsHierarchy newHierarchy, uint newItemId)
        {
            EventHandler handler = mHierarchyChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected void OnAliasDeviceHasChanged()
        {
            EventHandler handler = mAliasDeviceHasChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        #region IVsPersistDocData2 Members

        /// <summary>
        /// Each member forwards to its IVsPersistDocData counterpart, except IsDocDataReadOnly,
        /// SetDocDataDirty and SetDocDataReadOnly, which work on the properties directly.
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
            pfReadOnly = IsReadOnly ? 1 : 0;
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
            // The OR means this call can only set the dirty flag; passing zero leaves a dirty
            // document dirty. Only Load or a remembered Save clear the flag.
            IsDirty |= fDirty != 0;
            return VSConstants.S_OK;
        }

        int IVsPersistDocData2.SetDocDataReadOnly(int fReadOnly)
        {
            // Likewise, this can only turn read-only on. CanEditFile, Load and a remembered Save
            // are the calls that can turn it off.
            IsReadOnly |= fReadOnly != 0;
            return VSConstants.S_OK;
        }

        int IVsPersistDocData2.SetUntitledDocPath(string pszDocDataPath)
        {
            return ((IVsPersistDocData)this).SetUntitledDocPath(pszDocDataPath);
        }

        #endregion

        #region IVsPersistDocData Members

        /// <summary>
        /// Raises DocumentClosing, calls EndEdit on the device, then clears the device, which also
        /// unsubscribes from the directory, and raises DocumentClosed. A device must be loaded,
        /// since AliasDevice is used here without a null test.
        /// </summary>
        int IVsPersistDocData.Close()
        {
            OnDocumentClosing();
            AliasDevice.EndEdit();
            AliasDevice = null;
            OnDocumentClosed();
            return VSConstants.S_OK;
        }

        /// <summary>
        /// The editor type is the factory GUID, reached through IPersistFileFormat and then
        /// IPersist.
        /// </summary>
        int IVsPersistDocData.GetGuidEditorType(out Guid pClassID)
        {
            return ((IPersistFileFormat)this).GetClassID(out pClassID);
        }

        int IVsPersistDocData.IsDocDataDirty(out int pfDirty)
        {
            return ((IPersistFileFormat)this).IsDirty(out pfDirty);
        }

        int IVsPersistDocData.IsDocDataReloadable(out int pfReloadable)
        {
            pfReloadable = 1;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// DocumentLoading is raised in every case, but DocumentLoaded only when Load returns S_OK.
        /// </summary>
        int IVsPersistDocData.LoadDocData(string pszMkDocument)
        {
            OnDocumentLoading();
            int result = ((IPersistFileFormat)this).Load(pszMkDocument, 0, 0);
            if (result == VSConstants.S_OK)
            {
                OnDocumentLoaded();
            }
            return result;
        }

        /// <summary>
        /// Stores the table cookie, which IsDirty needs before it can update the tab marker, and
        /// adopts the hierarchy and item id. HierarchyChanged is raised only when the hierarchy
        /// object or the item id differs from what was stored before.
        /// </summary>
        int IVsPersistDocData.OnRegisterDocData(uint docCookie, IVsHierarchy pHierNew, uint itemidNew)
        {
            IVsHierarchy oldHierarchy = mHierarchy;
            uint oldItemId = mItemId;
            mDocCookieRDT = docCookie;

            mHierarchy = pHierNew;
            mItemId = itemidNew;

            if (!ReferenceEquals(oldHierarchy, pHierNew) || oldItemId != itemidNew)
            {
                OnHierarchyChanged(oldHierarchy, oldItemId, pHierNew, itemidNew);
            }
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Does not read the file here; it hands the reload of the device's file node to the
        /// directory, between the Reloading and Reloaded events.
        /// </summary>
        int IVsPersistDocData.ReloadDocData(uint grfFlags)
        {
            OnDocumentReloading();
            int result = VSConstants.S_OK;
            AliasDeviceDirectory.Reload(AliasDevice.SafetyFileNode);
            if (result == VSConstants.S_OK)
            {
                OnDocumentReloaded();
            }
            return result;
        }

        /// <summary>
        /// Updates the hierarchy, item id and file name first, then raises HierarchyChanged and
        /// FileNameChanged only for the parts that changed. The name comparison here is
        /// case-sensitive, unlike the one in Load.
        /// </summary>
        int IVsPersistDocData.RenameDocData(uint grfAttribs, IVsHierarchy pHierNew, uint itemidNew, string pszMkDocumentNew)
        {
            string oldFileName = mFileName;
            var oldHierarchy = mHierarchy;
            uint oldItemId = mItemId;
            mHierarchy = pHierNew;
            mItemId = itemidNew;
            mFileName = pszMkDocumentNew;
            // Notify the hierarchy changes.

            if ((!ReferenceEquals(pHierNew, oldHierarchy) || itemidNew != oldItemId))
            {
                OnHierarchyChanged(oldHierarchy, oldItemId, pHierNew, itemidNew);
            }

            if (oldFileName != pszMkDocumentNew)
            {
                // Notify the filename changes.
                OnFileNameChanged(oldFileName, pszMkDocumentNew);
            }
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Only plain and silent saves go ahead, and only after the query-save service agrees;
        /// QSR_SaveOK hands the write to the shell's SaveDocDataToFile. Save-as, save-copy-as and a
        /// forced save-as throw NotSupportedException, and any other flag throws ArgumentException.
        /// </summary>
        int IVsPersistDocData.SaveDocData(VSSAVEFLAGS dwSave, out string pbstrMkDocumentNew, out int pfSaveCanceled)
        {
            pbstrMkDocumentNew = null;
            pfSaveCanceled = 0;
            int result = VSConstants.S_OK;
            switch (dwSave)
            {
                case VSSAVEFLAGS.VSSAVE_Save:
                case VSSAVEFLAGS.VSSAVE_SilentSave:
                    var queryEditQuerySave = (IVsQueryEditQuerySave2)(GetService(typeof(SVsQueryEditQuerySave)));
                    // Call QueryEditFile/QuerySaveFile
                    uint querySaveResult;
                    result = queryEditQuerySave.QuerySaveFile(
                        mFileName,  // full path to the file
                        0,          // flags
                        null,       // file attributes
                        out querySaveResult // result of the checkout
                        );
                    if (ErrorHandler.Failed(result))
                    {
                        return result;
                    }
                    switch ((tagVSQuerySaveResult)querySaveResult)
                    {
                        case tagVSQuerySaveResult.QSR_NoSave_Cancel:
                            // ~0 has every bit set, a nonzero value that tells the caller the save
                            // was cancelled.
                            pfSaveCanceled = ~0;
                            break;
                        case tagVSQuerySaveResult.QSR_NoSave_Continue:
                            // Nothing is saved, and the caller's operation goes on.
                            break;
                        case tagVSQuerySaveResult.QSR_SaveOK:
                            OnDocumentSaving();
                            result = ((IVsUIShell)(GetService(typeof(SVsUIShell)))).SaveDocDataToFile(
                                dwSave,         // how to save
                                this,           // <in>  The object identifying the document  <out> or it new one
                                mFileName,      // <in>  The filename (null if no filename) <out> or it new one
                                out pbstrMkDocumentNew,     // <out> The new DocData
                                out pfSaveCanceled          // whether it succeeded (one of - S_OK, OLE_E_PROMPTSAVECANCELLED, E_ABORT, E_UNEXPECTED)
                                );                          // if it fails, then do not report OnDocumentSaved event
                            // A failed shell save returns at once, so DocumentSaved is raised only
                            // after success.
                            if (ErrorHandler.Failed(result))
                            {
                                return result;
                            }
                            OnDocumentSaved();
                            break;
                        case tagVSQuerySaveResult.QSR_ForceSaveAs:
                            throw new NotSupportedException(string.Format(Resources.SaveCmdNotSupportedForThisTypeOfFile, Resources.SaveAsCmdMoniker, SdsExtension));
                        default:
                            throw new NotSupportedException("Unsupported result from QEQS");
                    }
                    break;
                case VSSAVEFLAGS.VSSAVE_SaveAs:
                    throw new NotSupportedException(string.Format(Resources.SaveCmdNotSupportedForFileExtension, Resources.SaveAsCmdMoniker, SdsExtension));
                case VSSAVEFLAGS.VSSAVE_SaveCopyAs:
                    throw new NotSupportedException(string.Format(Resources.SaveCmdNotSupportedForFileExtension, Resources.SaveCopyAsCmdMoniker, SdsExtension));
                default:
                    throw new ArgumentException("Unsupported Save flag");
            }
            return VSConstants.S_OK;
        }

        int IVsPersistDocData.SetUntitledDocPath(string pszDocDataPath)
        {
            // Untitled documents are not supported: InitNew answers E_INVALIDARG, and that result
            // is returned.
            return ((IPersistFileFormat)this).InitNew(0);
        }

        #endregion

        #region IPersistFileFormat Members

        int IPersistFileFormat.GetClassID(out Guid pClassID)
        {
            ErrorHandler.ThrowOnFailure(((IPersist)this).GetClassID(out pClassID));
            return VSConstants.S_OK;
        }

        int IPersistFileFormat.GetCurFile(out string ppszFilename, out uint pnFormatIndex)
        {
            pnFormatIndex = 0;
            ppszFilename = mFileName;
            return VSConstants.S_OK;
        }

        int IPersistFileFormat.GetFormatList(out string ppszFormatList)
        {
            // With the extension and a newline, the result is "Safety Device Structure (*.sds)", a
            // newline, the filter "*.sds", and two closing newlines.
            char Delimiter = '\n';

            const string formatList = "Safety Device Structure (*{0}){1}*{0}{1}{1}";
            string list = string.Format(CultureInfo.InvariantCulture, formatList, SdsExtension, Delimiter);
            ppszFormatList = list;
            return VSConstants.S_OK;
        }

        int IPersistFileFormat.InitNew(uint nFormatIndex)
        {
            return VSConstants.E_INVALIDARG;
        }

        int IPersistFileFormat.IsDirty(out int pfIsDirty)
        {
            pfIsDirty = IsDirty ? 1 : 0;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// On the first load it gets the device from the directory by item id, and on later loads
        /// it reloads the existing device. It then clears the dirty flag and sets IsReadOnly. When
        /// no directory can be reached, only the file name handling below runs. A null name returns
        /// E_INVALIDARG before anything changes.
        /// </summary>
        int IPersistFileFormat.Load(string pszFilename, uint grfMode, int fReadOnly)
        {
            if (pszFilename == null)
            {
                return VSConstants.E_INVALIDARG;
            }
            var shell = (IVsUIShell)(GetService(typeof(SVsUIShell)));
            if(shell != null)
                shell.SetWaitCursor();

            if (AliasDeviceDirectory != null)
            {
                if (AliasDevice == null)
                {
                    AliasDevice = AliasDeviceDirectory.GetAliasDevice(mItemId,true);
                }
                // Reload the file contents.
                else
                {
                    AliasDevice.Reload();
                }

                IsDirty = false;
                mIsBackupFileObsolete = true;

                // A file attribute of 0 together with fReadOnly 0 is the only case that leaves the
                // document writable. A writable file opened with fReadOnly 1, or a read-only file
                // opened with fReadOnly 0, both become read-only.
                int uAttributes = (int)File.GetAttributes(pszFilename);
                var isReadOnly = (uAttributes & (int)FileAttributes.ReadOnly);
                // Ignore read-only unless the input fReadOnly flags
                // tell us to respect it.
                if (!(isReadOnly == 0 && fReadOnly == 0))
                {
                    IsReadOnly = true;
                }
                else
                {
                    IsReadOnly = false;
                }
            }

            // The comparison ignores case, so the same path in different casing neither replaces
            // mFileName nor notifies the IDE again.
            if (String.IsNullOrEmpty(mFileName) || String.Compare(mFileName, pszFilename, true, CultureInfo.CurrentCulture) != 0)
            {
                mFileName = pszFilename;
                NotifyDocChanged();
            }

            return VSConstants.S_OK;
        }

        /// <summary>
        /// Calls the device's Save without a path, and only if CanSave allows it. A refusal maps to
        /// E_ACCESSDENIED, and argument or IO exceptions map to E_FAIL; other exceptions propagate.
        /// A null name or the current name counts as remember, so a normal save always clears the
        /// dirty and read-only flags.
        /// </summary>
        int IPersistFileFormat.Save(string pszFilename, int fRemember, uint nFormatIndex)
        {
            int retVal = VSConstants.S_OK;
            if (pszFilename == null || pszFilename == mFileName)
            {
                fRemember = 1;
            }

            try
            {
                if (AliasDevice.CanSave())
                {
                    AliasDevice.Save();
                }
                else
                {
                    retVal = VSConstants.E_ACCESSDENIED;
                }
            }
            catch (ArgumentException)
            {
                retVal = VSConstants.E_FAIL;
            }
            catch (IOException)
            {
                retVal = VSConstants.E_FAIL;
            }

            // A failed or refused save (E_FAIL, E_ACCESSDENIED) wrote nothing, so it returns early
            // and leaves the dirty, read-only and backup state as they were.
            if (ErrorHandler.Failed(retVal))
            {
                return retVal;
            }

            if (fRemember != 0)
            {
                // A remembered save under a different name adopts that name as mFileName.
                if (pszFilename != null && !mFileName.Equals(pszFilename))
                {
                    mFileName = pszFilename;
                }
                IsDirty = false;
                IsReadOnly = false;
            }

            // Any successful save, remembered or not, brings the backup up to date.
            mIsBackupFileObsolete = false;

            return retVal;
        }

        int IPersistFileFormat.SaveCompleted(string pszFilename)
        {
            // Nothing to do here
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Every service lookup in this class goes through the provider given to the constructor.
        /// </summary>
        public object GetService(Type serviceType)
        {
            return mServiceProvider.GetService(serviceType);
        }

        #endregion

        #region IPersist Members

        /// <summary>
        /// The class id is the editor factory GUID given to the constructor.
        /// </summary>
        int IPersist.GetClassID(out Guid pClassID)
        {
            pClassID = mEditorFactoryGuid;
            return VSConstants.S_OK;
        }

        #endregion

        #region IVsFileBackup Members

        /// <summary>
        /// Writes a copy to the backup path through the device's SaveAs, without changing mFileName
        /// or the dirty flag. Only a successful copy marks the backup as current. A refusal gives
        /// E_ACCESSDENIED, and argument or IO exceptions give E_FAIL.
        /// </summary>
        int IVsFileBackup.BackupFile(string pszBackupFileName)
        {
            int retVal = VSConstants.S_OK;
            try
            {
                if (AliasDevice.CanSave(pszBackupFileName))
                {
                    AliasDevice.SaveAs(pszBackupFileName);
                    mIsBackupFileObsolete = false;
                }
                else
                {
                    retVal = VSConstants.E_ACCESSDENIED;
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

            return retVal;
        }

        int IVsFileBackup.IsBackupFileObsolete(out int pbObsolete)
        {
            pbObsolete = mIsBackupFileObsolete ? 1 : 0;
            return VSConstants.S_OK;
        }

        #endregion
    }
}
