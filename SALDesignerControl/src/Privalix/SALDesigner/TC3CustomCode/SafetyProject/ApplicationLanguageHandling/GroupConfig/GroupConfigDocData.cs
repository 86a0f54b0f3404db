/*
 * Serves as the Visual Studio document data for a group configuration file, so the running
 * document table and the shell can load, reload, save, rename, back up and close it. The
 * configuration object comes from the handler of the safety project that owns the current
 * hierarchy: the first load fetches it by item id, and later loads reload that same object in
 * place. Model edits arrive through OnChanged, which marks the document dirty and tells the
 * running document table. Most IVsPersistDocData2 members forward to IVsPersistDocData, which
 * forwards to IPersistFileFormat. Saving asks query-save first and then hands the write to the UI
 * shell.
 */
using System;
using System.Globalization;
using System.IO;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;

public class GroupConfigDocData : IVsPersistDocData2, IVsPersistDocData, IPersistFileFormat, Microsoft.VisualStudio.OLE.Interop.IPersist, System.IServiceProvider, IVsFileBackup
{
    /// <summary>
    /// Extension inserted into the file filter built by GetFormatList.
    /// </summary>
    protected const string GRP_EXTENSION = ".grp";

    private System.IServiceProvider mServiceProvider;

    /// <summary>
    /// Editor factory id, handed back as the class id and therefore as the editor type.
    /// </summary>
    private Guid mEditorFactoryGuid;

    /// <summary>
    /// Cookie received from the running document table in OnRegisterDocData.
    /// </summary>
    private uint mDocCookieRDT;

    /// <summary>
    /// Hierarchy and item id together decide which project node the handler properties resolve to
    /// and which configuration Load fetches.
    /// </summary>
    private IVsHierarchy mHierarchy;

    private uint mItemId;

    /// <summary>
    /// Set to true by edits, reloads and read-only changes, and set to false after a successful
    /// save or backup. It is reported to the shell through IsBackupFileObsolete.
    /// </summary>
    private bool mIsBackupFileObsolete;

    private bool mIsReadOnly;

    /// <summary>
    /// Stays null until the first Load. NotifyDocChanged reads its Length, so OnChanged needs a
    /// loaded document.
    /// </summary>
    private string mFileName;

    private GroupConfig mGroupConfig;

    /// <summary>
    /// Private backing delegates for the public events below, raised only by the matching On…
    /// methods.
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

    /// <summary>
    /// Returns null unless the hierarchy is a safety hierarchy node with a project node.
    /// </summary>
    public AliasDeviceDirectory AliasDeviceDirectory
    {
        get
        {
            AliasDeviceDirectory aliasDeviceDirectory = null;
            if (mHierarchy is ISafetyHierarchyNode)
            {
                ISafetyProjectNode projectNode = ((ISafetyHierarchyNode)mHierarchy).ISafetyProjectNode;
                if (projectNode != null)
                {
                    aliasDeviceDirectory = projectNode.AliasDeviceDirectory;
                }
            }
            return aliasDeviceDirectory;
        }
    }

    /// <summary>
    /// Resolved on every access from the current hierarchy, so it changes after OnRegisterDocData
    /// or RenameDocData supplies a new hierarchy.
    /// </summary>
    public GroupConfigHandler GroupConfigHandler
    {
        get
        {
            GroupConfigHandler groupConfigHandler = null;
            if (mHierarchy is ISafetyHierarchyNode)
            {
                ISafetyProjectNode projectNode = ((ISafetyHierarchyNode)mHierarchy).ISafetyProjectNode;
                if (projectNode != null)
                {
                    groupConfigHandler = projectNode.GroupConfigHandler;
                }
            }
            return groupConfigHandler;
        }
    }

    public GroupConfig GroupConfig
    {
        get
        {
            return mGroupConfig;
        }
        // Moves the change subscription from the old configuration's handler to the new one.
        // Setting null, as Close does, only unsubscribes.
        protected set
        {
            if (mGroupConfig != null)
            {
                mGroupConfig.GroupConfigHandler.GroupConfigHandlerChanged -= OnGroupConfigHandlerChanged;
            }
            mGroupConfig = value;
            if (mGroupConfig != null)
            {
                mGroupConfig.GroupConfigHandler.GroupConfigHandlerChanged += OnGroupConfigHandlerChanged;
            }
        }
    }

    public bool IsDirty { get; protected set; }

    public bool IsReadOnly
    {
        get
        {
            return mIsReadOnly;
        }
        // Raises the event and marks the backup obsolete only when the value actually changes, so
        // setting the same value again has no effect.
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
    /// Only stores the context. The file name and the configuration are first set by Load.
    /// </summary>
    public GroupConfigDocData(System.IServiceProvider serviceProvider, IVsHierarchy pHier, uint itemid, Guid factoryGuid)
    {
        mServiceProvider = serviceProvider;
        mHierarchy = pHier;
        mItemId = itemid;
        mEditorFactoryGuid = factoryGuid;
    }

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

    /// <summary>
    /// A dirty document counts as editable without further checks, and a document without a
    /// configuration is never editable. Otherwise the configuration decides for the current file.
    /// Re-reading the ReadOnly attribute here is a side effect that can raise
    /// DocumentReadOnlyChanged, and it does not affect the returned value.
    /// </summary>
    public bool CanEditFile()
    {
        if (IsDirty)
        {
            return true;
        }
        if (GroupConfig == null)
        {
            return false;
        }
        bool canSave = GroupConfig.CanSave(mFileName);
        IsReadOnly = (File.GetAttributes(mFileName) & FileAttributes.ReadOnly) != 0;
        return canSave;
    }

    public void OnChanged()
    {
        // A reported change on a document that cannot be edited is treated as an error rather than
        // ignored.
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
        // With an empty name there is nothing registered to look up.
        if (mFileName.Length == 0)
        {
            return;
        }
        IVsRunningDocumentTable runningDocumentTable = (IVsRunningDocumentTable)GetService(typeof(SVsRunningDocumentTable));
        IVsHierarchy hierarchy;
        uint itemId;
        IntPtr docData;
        uint docCookie;
        // The read lock is taken only to obtain the document cookie that NotifyDocumentChanged
        // needs.
        int hr = runningDocumentTable.FindAndLockDocument((uint)_VSRDTFLAGS.RDT_ReadLock, mFileName, out hierarchy, out itemId, out docData, out docCookie);
        ErrorHandler.ThrowOnFailure(hr);
        hr = runningDocumentTable.NotifyDocumentChanged(docCookie, (uint)__VSRDTATTRIB.RDTA_DocDataReloaded);
        // The unlock happens before the notify result is checked, so the lock is released even
        // when the notification failed.
        ErrorHandler.ThrowOnFailure(runningDocumentTable.UnlockDocument((uint)_VSRDTFLAGS.RDT_ReadLock, docCookie));
        ErrorHandler.ThrowOnFailure(hr);
    }

    private void OnGroupConfigHandlerChanged(object sender, GroupConfigHandlerChangedEventArgs e)
    {
        // Reloads only when this document's own project handler reports a reload of a
        // configuration with the same GroupOrderId, and the replaced configuration is not the
        // instance this document holds.
        if (sender as GroupConfigHandler == GroupConfigHandler
            && e.ChangedType == GroupConfigHandlerChangedType.GroupConfigReloaded
            && e.NewValue.GroupGeneralConfig.GroupOrderId == GroupConfig.GroupGeneralConfig.GroupOrderId
            && e.OldValue != GroupConfig)
        {
            // Grants no special reload flags. Because GroupConfig is already set, Load calls
            // GroupConfig.Reload on the existing object.
            ErrorHandler.ThrowOnFailure(((IVsPersistDocData)this).ReloadDocData(0u));
            mIsBackupFileObsolete = true;
        }
    }

    protected void OnDocumentClosed()
    {
        // The delegate is copied to a local so an unsubscribe between the null check and the call
        // cannot leave a null to invoke. All the On… raisers below follow the same pattern.
        EventHandler handler = mDocumentClosed;
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }
    }

    protected void OnDocumentClosing()
    {
        EventHandler handler = mDocumentClosing;
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }
    }

    protected void OnDocumentLoaded()
    {
        EventHandler handler = mDocumentLoaded;
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }
    }

    protected void OnDocumentLoading()
    {
        EventHandler handler = mDocumentLoading;
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }
    }

    protected void OnDocumentReadOnlyChanged()
    {
        EventHandler handler = mDocumentReadOnlyChanged;
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }
    }

    protected void OnDocumentReloaded()
    {
        EventHandler handler = mDocumentReloaded;
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }
    }

    protected void OnDocumentReloading()
    {
        EventHandler handler = mDocumentReloading;
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }
    }

    protected void OnDocumentSaved()
    {
        EventHandler handler = mDocumentSaved;
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }
    }

    protected void OnDocumentSaving()
    {
        EventHandler handler = mDocumentSaving;
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The old and new names are not passed on; handlers receive only EventArgs.Empty.
    /// </summary>
    protected void OnFileNameChanged(string oldFileName, string newFileName)
    {
        EventHandler handler = mFileNameChanged;
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The hierarchy and item ids are not passed on; handlers receive EventArgs.Empty.
    /// </summary>
    protected void OnHierarchyChanged(IVsHierarchy oldHierarchy, uint oldItemId, IVsHierarchy newHierarchy, uint newItemId)
    {
        EventHandler handler = mHierarchyChanged;
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Every member of this interface forwards to its IVsPersistDocData counterpart except the
    /// read-only query and the dirty and read-only setters.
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
        // The OR means this call can only set the flag. For example, with IsDirty true, passing 0
        // leaves it true. Only a remembered Save clears it.
        IsDirty |= fDirty != 0;
        return VSConstants.S_OK;
    }

    int IVsPersistDocData2.SetDocDataReadOnly(int fReadOnly)
    {
        // The flag can only be raised here; the property setter fires the event on a real change.
        IsReadOnly |= fReadOnly != 0;
        return VSConstants.S_OK;
    }

    int IVsPersistDocData2.SetUntitledDocPath(string pszDocDataPath)
    {
        return ((IVsPersistDocData)this).SetUntitledDocPath(pszDocDataPath);
    }

    /// <summary>
    /// Assumes a configuration was loaded. Ending the edit comes before the reference is dropped,
    /// and dropping it through the setter also removes the handler subscription.
    /// </summary>
    int IVsPersistDocData.Close()
    {
        OnDocumentClosing();
        GroupConfig.EndEdit();
        GroupConfig = null;
        OnDocumentClosed();
        return VSConstants.S_OK;
    }

    int IVsPersistDocData.GetGuidEditorType(out Guid pClassID)
    {
        // Resolves through IPersist.GetClassID to the editor factory id.
        return ((IPersistFileFormat)this).GetClassID(out pClassID);
    }

    int IVsPersistDocData.IsDocDataDirty(out int pfDirty)
    {
        return ((IPersistFileFormat)this).IsDirty(out pfDirty);
    }

    int IVsPersistDocData.IsDocDataReloadable(out int pfReloadable)
    {
        // Always reports the document as reloadable.
        pfReloadable = 1;
        return VSConstants.S_OK;
    }

    int IVsPersistDocData.LoadDocData(string pszMkDocument)
    {
        OnDocumentLoading();
        // Mode 0 and not read-only. Load returns S_OK for any non-null name, so Loaded fires
        // unless the name is null.
        int hr = ((IPersistFileFormat)this).Load(pszMkDocument, 0u, 0);
        if (hr == VSConstants.S_OK)
        {
            OnDocumentLoaded();
        }
        return hr;
    }

    int IVsPersistDocData.OnRegisterDocData(uint docCookie, IVsHierarchy pHierNew, uint itemidNew)
    {
        // The previous values are kept so the change event fires only when the hierarchy or item
        // id really differ.
        IVsHierarchy oldHierarchy = mHierarchy;
        uint oldItemId = mItemId;
        mDocCookieRDT = docCookie;
        mHierarchy = pHierNew;
        mItemId = itemidNew;
        if (oldHierarchy != pHierNew || oldItemId != itemidNew)
        {
            OnHierarchyChanged(oldHierarchy, oldItemId, pHierNew, itemidNew);
        }
        return VSConstants.S_OK;
    }

    int IVsPersistDocData.ReloadDocData(uint grfFlags)
    {
        OnDocumentReloading();
        // Reloads from the current file name and passes the flags through as the load mode.
        int hr = ((IPersistFileFormat)this).Load(mFileName, grfFlags, 0);
        if (hr == VSConstants.S_OK)
        {
            OnDocumentReloaded();
        }
        return hr;
    }

    int IVsPersistDocData.RenameDocData(uint grfAttribs, IVsHierarchy pHierNew, uint itemidNew, string pszMkDocumentNew)
    {
        // All three fields are updated before any event fires, so handlers already see the new
        // hierarchy and name. The name comparison is ordinal and case-sensitive.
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

    int IVsPersistDocData.SaveDocData(VSSAVEFLAGS dwSave, out string pbstrMkDocumentNew, out int pfSaveCanceled)
    {
        pbstrMkDocumentNew = null;
        pfSaveCanceled = 0;
        // Only plain Save and SaveCopyAs are accepted; any other flag throws.
        if (dwSave != VSSAVEFLAGS.VSSAVE_Save && dwSave != VSSAVEFLAGS.VSSAVE_SaveCopyAs)
        {
            throw new ArgumentException("Unsupported Save flag");
        }
        IVsQueryEditQuerySave2 queryEditQuerySave = (IVsQueryEditQuerySave2)GetService(typeof(SVsQueryEditQuerySave));
        uint result = 0u;
        int hr = queryEditQuerySave.QuerySaveFile(mFileName, 0u, null, out result);
        if (ErrorHandler.Failed(hr))
        {
            return hr;
        }
        // NoSave_Continue returns S_OK without writing. UserCanceled sets the cancel flag to ~0,
        // which is all bits set (-1), and still returns S_OK. SaveOK raises Saving, has the shell
        // write the file, and raises Saved unless the shell call failed.
        switch ((tagVSQuerySaveResult)result)
        {
            case tagVSQuerySaveResult.QSR_NoSave_Continue:
                break;
            case tagVSQuerySaveResult.QSR_NoSave_UserCanceled:
                pfSaveCanceled = ~0;
                break;
            case tagVSQuerySaveResult.QSR_SaveOK:
                OnDocumentSaving();
                hr = ((IVsUIShell)GetService(typeof(SVsUIShell))).SaveDocDataToFile(dwSave, this, mFileName, out pbstrMkDocumentNew, out pfSaveCanceled);
                if (ErrorHandler.Failed(hr))
                {
                    return hr;
                }
                OnDocumentSaved();
                break;
            default:
                throw new NotSupportedException("Unsupported result from QEQS");
        }
        return VSConstants.S_OK;
    }

    int IVsPersistDocData.SetUntitledDocPath(string pszDocDataPath)
    {
        // InitNew always rejects, so an untitled document path is never accepted.
        return ((IPersistFileFormat)this).InitNew(0u);
    }

    int IPersistFileFormat.GetClassID(out Guid pClassID)
    {
        ErrorHandler.ThrowOnFailure(((Microsoft.VisualStudio.OLE.Interop.IPersist)this).GetClassID(out pClassID));
        return VSConstants.S_OK;
    }

    int IPersistFileFormat.GetCurFile(out string ppszFilename, out uint pnFormatIndex)
    {
        pnFormatIndex = 0u;
        ppszFilename = mFileName;
        return VSConstants.S_OK;
    }

    int IPersistFileFormat.GetFormatList(out string ppszFormatList)
    {
        char separator = '\n';
        // With ".grp" and '\n' this yields "Safety Device Structure (*.grp)\n*.grp\n\n", a
        // description/pattern pair ended by an empty entry.
        ppszFormatList = string.Format(CultureInfo.InvariantCulture, "Safety Device Structure (*{0}){1}*{0}{1}{1}", GRP_EXTENSION, separator);
        return VSConstants.S_OK;
    }

    int IPersistFileFormat.InitNew(uint nFormatIndex)
    {
        // New untitled documents are not supported.
        return VSConstants.E_INVALIDARG;
    }

    int IPersistFileFormat.IsDirty(out int pfIsDirty)
    {
        pfIsDirty = IsDirty ? 1 : 0;
        return VSConstants.S_OK;
    }

    /// <summary>
    /// A null name returns E_INVALIDARG. Without a reachable handler no configuration is loaded,
    /// yet the name is still recorded and S_OK is returned. The file must exist, because
    /// File.GetAttributes reads it whenever a handler exists.
    /// </summary>
    int IPersistFileFormat.Load(string pszFilename, uint grfMode, int fReadOnly)
    {
        if (pszFilename == null)
        {
            return VSConstants.E_INVALIDARG;
        }
        IVsUIShell uiShell = (IVsUIShell)GetService(typeof(SVsUIShell));
        if (uiShell != null)
        {
            uiShell.SetWaitCursor();
        }
        if (GroupConfigHandler != null)
        {
            if (GroupConfig == null)
            {
                // The first load fetches the configuration by item id; the setter also subscribes
                // to the handler's change event.
                GroupConfig = GroupConfigHandler.GetGroupConfig(mItemId, true);
            }
            else
            {
                GroupConfig.Reload();
            }
            mIsBackupFileObsolete = true;
            bool fileIsReadOnly = (File.GetAttributes(pszFilename) & FileAttributes.ReadOnly) != 0;
            // The document is read-only if either the file attribute or the caller asks for it.
            IsReadOnly = fileIsReadOnly || fReadOnly != 0;
        }
        // The comparison ignores case in the current culture. For example, "C:\A.grp" after
        // "c:\a.grp" neither replaces the name nor notifies the running document table.
        if (string.IsNullOrEmpty(mFileName) || string.Compare(mFileName, pszFilename, true, CultureInfo.CurrentCulture) != 0)
        {
            mFileName = pszFilename;
            NotifyDocChanged();
        }
        return VSConstants.S_OK;
    }

    int IPersistFileFormat.Save(string pszFilename, int fRemember, uint nFormatIndex)
    {
        int hr = VSConstants.S_OK;
        // A null name or the current name counts as a plain save, so the result is always
        // remembered.
        if (pszFilename == null || pszFilename == mFileName)
        {
            fRemember = 1;
        }
        try
        {
            // The configuration writes itself through Save(). The path argument only decides which
            // name is remembered. Exceptions other than argument and IO errors propagate to the
            // caller.
            if (GroupConfig.CanSave())
            {
                GroupConfig.Save();
            }
            else
            {
                hr = VSConstants.E_ACCESSDENIED;
            }
        }
        catch (ArgumentException)
        {
            hr = VSConstants.E_FAIL;
        }
        catch (IOException)
        {
            hr = VSConstants.E_FAIL;
        }
        // Any failure, access denied included, returns early and leaves the dirty, read-only and
        // backup state untouched.
        if (ErrorHandler.Failed(hr))
        {
            return hr;
        }
        if (fRemember != 0)
        {
            // The name comparison here is ordinal, unlike the case-insensitive one in Load.
            if (pszFilename != null && !mFileName.Equals(pszFilename))
            {
                mFileName = pszFilename;
            }
            IsDirty = false;
            IsReadOnly = false;
        }
        // Any successful write counts as a fresh backup, whether or not the name was remembered.
        mIsBackupFileObsolete = false;
        return hr;
    }

    int IPersistFileFormat.SaveCompleted(string pszFilename)
    {
        return VSConstants.S_OK;
    }

    /// <summary>
    /// Used for the running document table, query-save and UI shell services; it relies on the
    /// provider given to the constructor.
    /// </summary>
    public object GetService(Type serviceType)
    {
        return mServiceProvider.GetService(serviceType);
    }

    int Microsoft.VisualStudio.OLE.Interop.IPersist.GetClassID(out Guid pClassID)
    {
        pClassID = mEditorFactoryGuid;
        return VSConstants.S_OK;
    }

    /// <summary>
    /// Writes a copy to the backup path without touching the file name or the dirty flag. The
    /// obsolete flag is cleared only after SaveAs succeeds. Argument and IO errors become E_FAIL.
    /// </summary>
    int IVsFileBackup.BackupFile(string pszBackupFileName)
    {
        int hr = VSConstants.S_OK;
        try
        {
            if (GroupConfig.CanSave(pszBackupFileName))
            {
                GroupConfig.SaveAs(pszBackupFileName);
                mIsBackupFileObsolete = false;
            }
            else
            {
                hr = VSConstants.E_ACCESSDENIED;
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
        return hr;
    }

    int IVsFileBackup.IsBackupFileObsolete(out int pbObsolete)
    {
        pbObsolete = mIsBackupFileObsolete ? 1 : 0;
        return VSConstants.S_OK;
    }
}
