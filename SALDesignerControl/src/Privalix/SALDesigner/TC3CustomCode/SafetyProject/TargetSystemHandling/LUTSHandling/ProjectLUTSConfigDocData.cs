/*
 * Backs a .pluts document in the Visual Studio shell. The running document table, the editor
 * factory and the file-backup service call it through the persistence interfaces, and it maps
 * those calls onto a ProjectLUTSConfig obtained from the project node reached through the owning
 * hierarchy. LoadDocData and ReloadDocData go through IPersistFileFormat.Load, which fetches or
 * reloads the configuration and settles the read-only state. Edits reported via OnChanged mark the
 * document dirty and push a dirty notification to the running document table. SaveDocData asks the
 * query-save service for permission before handing the write to the shell, and BackupFile writes a
 * copy; mIsBackupFileObsolete records whether the last save or backup still matches memory.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.LUTSHandling
{
	#region ProjectLUTSConfigDocData
	public class ProjectLUTSConfigDocData : IVsPersistDocData2, IPersistFileFormat, System.IServiceProvider, IVsFileBackup
	{
		#region Fields
		/// <summary>
		/// Feeds the filter string built in GetFormatList.
		/// </summary>
		protected const string PLUTS_EXTENSION = ".pluts";
		private System.IServiceProvider mServiceProvider;

		private Guid mEditorFactoryGuid;

		/// <summary>
		/// Cookie stored by OnRegisterDocData.
		/// </summary>
		private uint mDocCookieRDT;

		private IVsHierarchy mHierarchy;
		private uint mItemId;

		/// <summary>
		/// Set true by any edit, load, reload or actual read-only change, and cleared only by a
		/// successful Save or BackupFile; IsBackupFileObsolete reports it to the shell.
		/// </summary>
		private bool mIsBackupFileObsolete;
		private bool mIsReadOnly;

		/// <summary>
		/// Document moniker set by Load, a remembered Save or RenameDocData; used for the
		/// running-table lookup, the query-save call, reloads and the read-only attribute check.
		/// </summary>
		private string mFileName;
		#endregion

		#region Properties
		/// <summary>
		/// Resolved on every read rather than cached, so it follows hierarchy changes made by
		/// OnRegisterDocData or RenameDocData; yields null when the hierarchy is not an
		/// ISafetyHierarchyNode or has no project node.
		/// </summary>
		public AliasDeviceDirectory AliasDeviceDirectory
		{
			get
			{
				AliasDeviceDirectory aliasDeviceDirectory = null;
				if(mHierarchy is ISafetyHierarchyNode)
				{
					ISafetyProjectNode iSafetyProjectNode = ((ISafetyHierarchyNode)mHierarchy).ISafetyProjectNode;
					if(iSafetyProjectNode != null)
					{
						aliasDeviceDirectory = iSafetyProjectNode.AliasDeviceDirectory;
					}
				}
				return aliasDeviceDirectory;
			}
		}

		/// <summary>
		/// Same lookup as AliasDeviceDirectory. Load needs a non-null handler to obtain a
		/// configuration, and OnProjectLUTSConfigHandlerChanged compares event senders against it.
		/// </summary>
		public ProjectLUTSConfigHandler ProjectLUTSConfigHandler
		{
			get
			{
				ProjectLUTSConfigHandler projectLUTSConfigHandler = null;
				if(mHierarchy is ISafetyHierarchyNode)
				{
					ISafetyProjectNode iSafetyProjectNode = ((ISafetyHierarchyNode)mHierarchy).ISafetyProjectNode;
					if(iSafetyProjectNode != null)
					{
						projectLUTSConfigHandler = iSafetyProjectNode.ProjectLUTSConfigHandler;
					}
				}
				return projectLUTSConfigHandler;
			}
		}

		private ProjectLUTSConfig mProjectLUTSConfig;
		public ProjectLUTSConfig ProjectLUTSConfig
		{
			get { return mProjectLUTSConfig; }
			// Moves the handler-change subscription from the old configuration's handler to the
			// new one, so at most one subscription is held; assigning null, as Close does, only
			// detaches.
			protected set
			{
				if(mProjectLUTSConfig != null)
				{
					mProjectLUTSConfig.ProjectLUTSConfigHandler.ProjectLUTSConfigHandlerChanged -= OnProjectLUTSConfigHandlerChanged;
				}
				mProjectLUTSConfig = value;
				if(mProjectLUTSConfig != null)
				{
					mProjectLUTSConfig.ProjectLUTSConfigHandler.ProjectLUTSConfigHandlerChanged += OnProjectLUTSConfigHandlerChanged;
				}
			}
		}

		/// <summary>
		/// Set by OnChanged and SetDocDataDirty, and cleared only by a remembered Save.
		/// </summary>
		public bool IsDirty { get; protected set; }

		public bool IsReadOnly
		{
			get { return mIsReadOnly; }
			// Raises DocumentReadOnlyChanged and marks the backup obsolete only on an actual
			// change; assigning the current value does nothing.
			protected set
			{
				if(mIsReadOnly != value)
				{
					mIsReadOnly = value;
					OnDocumentReadOnlyChanged();
					mIsBackupFileObsolete = true;
				}
			}
		}
		#endregion

		#region CTor
		/// <summary>
		/// OnRegisterDocData and RenameDocData may replace the hierarchy and item id later;
		/// factoryGuid becomes both the class ID and the editor type.
		/// </summary>
		public ProjectLUTSConfigDocData(System.IServiceProvider serviceProvider, IVsHierarchy pHier, uint itemid, Guid factoryGuid)
		{
			mServiceProvider = serviceProvider;
			mHierarchy = pHier;
			mItemId = itemid;
			mEditorFactoryGuid = factoryGuid;
		}
		#endregion

		#region Events
		/// <summary>
		/// Each public event wraps a private backing event whose raiser below copies it to a local
		/// before the null check, so a handler removed between check and call cannot cause a null
		/// invocation.
		/// </summary>
		private event EventHandler mDocumentClosed;
		public event EventHandler DocumentClosed
		{
			add { mDocumentClosed += value; }
			remove { mDocumentClosed -= value; }
		}

		private event EventHandler mDocumentClosing;
		public event EventHandler DocumentClosing
		{
			add { mDocumentClosing += value; }
			remove { mDocumentClosing -= value; }
		}

		private event EventHandler mDocumentLoaded;
		public event EventHandler DocumentLoaded
		{
			add { mDocumentLoaded += value; }
			remove { mDocumentLoaded -= value; }
		}

		private event EventHandler mDocumentLoading;
		public event EventHandler DocumentLoading
		{
			add { mDocumentLoading += value; }
			remove { mDocumentLoading -= value; }
		}

		private event EventHandler mDocumentReadOnlyChanged;
		public event EventHandler DocumentReadOnlyChanged
		{
			add { mDocumentReadOnlyChanged += value; }
			remove { mDocumentReadOnlyChanged -= value; }
		}

		private event EventHandler mDocumentReloaded;
		public event EventHandler DocumentReloaded
		{
			add { mDocumentReloaded += value; }
			remove { mDocumentReloaded -= value; }
		}

		private event EventHandler mDocumentReloading;
		public event EventHandler DocumentReloading
		{
			add { mDocumentReloading += value; }
			remove { mDocumentReloading -= value; }
		}

		private event EventHandler mDocumentSaved;
		public event EventHandler DocumentSaved
		{
			add { mDocumentSaved += value; }
			remove { mDocumentSaved -= value; }
		}

		private event EventHandler mDocumentSaving;
		public event EventHandler DocumentSaving
		{
			add { mDocumentSaving += value; }
			remove { mDocumentSaving -= value; }
		}

		private event EventHandler mFileNameChanged;
		public event EventHandler FileNameChanged
		{
			add { mFileNameChanged += value; }
			remove { mFileNameChanged -= value; }
		}

		private event EventHandler mHierarchyChanged;
		public event EventHandler HierarchyChanged
		{
			add { mHierarchyChanged += value; }
			remove { mHierarchyChanged -= value; }
		}
		#endregion

		#region Member Functions

		#region Public Functions
		/// <summary>
		/// A dirty document counts as editable without further checks. Otherwise the configuration
		/// decides through CanSave(mFileName), and as a side effect IsReadOnly is refreshed from
		/// the file's read-only attribute; with no configuration loaded the answer is false.
		/// </summary>
		public bool CanEditFile()
		{
			if(!IsDirty)
			{
				if(ProjectLUTSConfig == null)
				{
					return false;
				}
				bool save = this.ProjectLUTSConfig.CanSave(mFileName);
				bool fileIsReadonly = (File.GetAttributes(mFileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
				IsReadOnly = fileIsReadonly;
				return save;
			}
			return true;
		}

		/// <summary>
		/// Entry point for model edits: throws instead of marking dirty when CanEditFile refuses,
		/// otherwise sets the dirty and backup-obsolete flags before telling the running document
		/// table.
		/// </summary>
		public void OnChanged()
		{
			if(!this.CanEditFile())
			{
				throw new InvalidOperationException("Cannot edit file, but a change of the model has been reported");
			}
			this.IsDirty = true;
			mIsBackupFileObsolete = true;

			NotifyDocChanged();
		}
		#endregion

		#region Private/Protected Functions
		private void NotifyDocChanged()
		{
			// Do not notify to the RDT server a change in an untitled Docdata (this may be an assertion in debug
			// build)
			if(mFileName.Length == 0)
				return;

			// The cookie comes from read-locking the document under mFileName, and the
			// notification reports a change of the RDTA_DocDataIsDirty attribute for that cookie.
			IVsRunningDocumentTable runningDocumentTable = (IVsRunningDocumentTable)GetService(typeof(SVsRunningDocumentTable));
			IntPtr docData;
			uint cookie;
			IVsHierarchy hier;
			uint itemId;
			int hr = runningDocumentTable.FindAndLockDocument((uint)_VSRDTFLAGS.RDT_ReadLock, mFileName, out hier, out itemId, out docData, out cookie);
			ErrorHandler.ThrowOnFailure(hr);

			hr = runningDocumentTable.NotifyDocumentChanged(cookie,
													(uint)__VSRDTATTRIB.RDTA_DocDataIsDirty);

			// Unlock the document.
			// Note that we have to unlock the document even if the previous call failed.
			ErrorHandler.ThrowOnFailure(runningDocumentTable.UnlockDocument((uint)_VSRDTFLAGS.RDT_ReadLock, cookie));

			// Check ff the call to NotifyDocChanged failed.
			ErrorHandler.ThrowOnFailure(hr);
		}

		/// <summary>
		/// Acts only when the sender is the handler currently reached through the hierarchy and the
		/// change is a reload. If the replaced configuration is not the one held here, the document
		/// is reloaded from mFileName via Load, which calls Reload on the held configuration; a
		/// failing HRESULT is thrown.
		/// </summary>
		private void OnProjectLUTSConfigHandlerChanged(object sender, ProjectLUTSConfigHandlerChangedEventArgs e)
		{
			if(sender as ProjectLUTSConfigHandler == this.ProjectLUTSConfigHandler)
			{
				if(e.ChangedType == ProjectLUTSConfigHandlerChangedType.ProjectLUTSConfigReloaded)
				{
					if(!ReferenceEquals(e.OldValue, mProjectLUTSConfig))
					{
						ErrorHandler.ThrowOnFailure(((IVsPersistDocData)this).ReloadDocData((uint)_VSRDTFLAGS.RDT_NoLock));
						mIsBackupFileObsolete = true;
					}
				}
			}
		}

		protected void OnDocumentClosed()
		{
			var ev = mDocumentClosed;
			if(ev != null)
			{
				ev(this, EventArgs.Empty);
			}
		}

		protected void OnDocumentClosing()
		{
			var ev = mDocumentClosing;
			if(ev != null)
			{
				ev(this, EventArgs.Empty);
			}
		}

		protected void OnDocumentLoaded()
		{
			var ev = mDocumentLoaded;
			if(ev != null)
			{
				ev(this, EventArgs.Empty);
			}
		}

		protected void OnDocumentLoading()
		{
			var ev = mDocumentLoading;
			if(ev != null)
			{
				ev(this, EventArgs.Empty);
			}
		}

		protected void OnDocumentReadOnlyChanged()
		{
			var ev = mDocumentReadOnlyChanged;
			if(ev != null)
			{
				ev(this, EventArgs.Empty);
			}
		}

		protected void OnDocumentReloaded()
		{
			var ev = mDocumentReloaded;
			if(ev != null)
			{
				ev(this, EventArgs.Empty);
			}
		}

		protected void OnDocumentReloading()
		{
			var ev = mDocumentReloading;
			if(ev != null)
			{
				ev(this, EventArgs.Empty);
			}
		}

		protected void OnDocumentSaved()
		{
			var ev = mDocumentSaved;
			if(ev != null)
			{
				ev(this, EventArgs.Empty);
			}
		}

		protected void OnDocumentSaving()
		{
			var ev = mDocumentSaving;
			if(ev != null)
			{
				ev(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The old and new names are not forwarded; subscribers receive EventArgs.Empty.
		/// </summary>
		protected void OnFileNameChanged(string oldFileName, string newFileName)
		{
			var ev = mFileNameChanged;
			if(ev != null)
			{
				ev(this, EventArgs.Empty);
			}
		}

		protected void OnHierarchyChanged(IVsHierarchy oldHierarchy, uint oldItemId, IVsHierarchy newHierarchy, uint newItemId)
		{
			var ev = mHierarchyChanged;
			if(ev != null)
			{
				ev(this, EventArgs.Empty);
			}
		}

		#region Explicit implementations
		/// <summary>
		/// IVsPersistDocData2 members forward to their IVsPersistDocData counterparts, except the
		/// read-only query and the dirty and read-only setters, which answer directly.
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

		/// <summary>
		/// Combines with |=, so a zero argument never clears the flag: IsDirty true with fDirty 0
		/// stays true, and IsDirty false with fDirty 1 becomes true.
		/// </summary>
		int IVsPersistDocData2.SetDocDataDirty(int fDirty)
		{
			IsDirty |= fDirty != 0;
			return VSConstants.S_OK;
		}

		/// <summary>
		/// Same |= rule: a zero argument cannot clear read-only, while a nonzero one raises
		/// DocumentReadOnlyChanged if the flag was clear.
		/// </summary>
		int IVsPersistDocData2.SetDocDataReadOnly(int fReadOnly)
		{
			IsReadOnly |= fReadOnly != 0;
			return VSConstants.S_OK;
		}

		int IVsPersistDocData2.SetUntitledDocPath(string pszDocDataPath)
		{
			return ((IVsPersistDocData)this).SetUntitledDocPath(pszDocDataPath);
		}
		
		/// <summary>
		/// Ends editing on the configuration before clearing it; clearing also removes the
		/// handler-change subscription, so later reload events from that handler are no longer
		/// received.
		/// </summary>
		int IVsPersistDocData.Close()
		{
			this.OnDocumentClosing();

			this.ProjectLUTSConfig.EndEdit();
			this.ProjectLUTSConfig = null;

			this.OnDocumentClosed();

			return VSConstants.S_OK;
		}

		/// <summary>
		/// Resolves through IPersistFileFormat.GetClassID to IPersist.GetClassID, which returns the
		/// factory GUID given to the constructor.
		/// </summary>
		int IVsPersistDocData.GetGuidEditorType(out Guid pClassID)
		{
			IPersistFileFormat persistFileFormat = this as IPersistFileFormat;
			return persistFileFormat.GetClassID(out pClassID);
		}

		int IVsPersistDocData.IsDocDataDirty(out int pfDirty)
		{
			IPersistFileFormat persistFileFormat = this as IPersistFileFormat;
			return persistFileFormat.IsDirty(out pfDirty);
		}

		/// <summary>
		/// Always reports reloadable; ReloadDocData reads from mFileName again.
		/// </summary>
		int IVsPersistDocData.IsDocDataReloadable(out int pfReloadable)
		{
			pfReloadable = 1;
			return VSConstants.S_OK;
		}

		/// <summary>
		/// DocumentLoaded fires only for exactly S_OK; any other result returns without raising it.
		/// </summary>
		int IVsPersistDocData.LoadDocData(string pszMkDocument)
		{
			this.OnDocumentLoading();

			int hr = ((IPersistFileFormat)this).Load(pszMkDocument, 0, 0);

			if(VSConstants.S_OK == hr)
				this.OnDocumentLoaded();

			return hr;
		}

		/// <summary>
		/// Stores the running-table cookie and the final hierarchy and item id; HierarchyChanged
		/// fires only when the hierarchy reference or item id differs, so re-registering with the
		/// same values raises nothing.
		/// </summary>
		int IVsPersistDocData.OnRegisterDocData(uint docCookie, IVsHierarchy pHierNew, uint itemidNew)
		{
			IVsHierarchy previousHier = mHierarchy;
			uint previousItemId = mItemId;

			mDocCookieRDT = docCookie;
			mHierarchy = pHierNew;
			mItemId = itemidNew;

			if(!ReferenceEquals(previousHier, pHierNew) || previousItemId != itemidNew)
			{
				OnHierarchyChanged(previousHier, previousItemId, pHierNew, itemidNew);
			}
			return VSConstants.S_OK;
		}

		/// <summary>
		/// grfFlags is passed to Load as grfMode, and DocumentReloaded fires only on S_OK.
		/// </summary>
		int IVsPersistDocData.ReloadDocData(uint grfFlags)
		{
			this.OnDocumentReloading();

			int  hr = ((IPersistFileFormat)this).Load(mFileName, grfFlags, 0);
			
			if(VSConstants.S_OK == hr)
				this.OnDocumentReloaded();

			return hr;
		}

		/// <summary>
		/// Updates all three identities before raising events, so HierarchyChanged handlers already
		/// see the new file name. The name comparison here is ordinal and case-sensitive, unlike
		/// the case-insensitive one in Load.
		/// </summary>
		int IVsPersistDocData.RenameDocData(uint grfAttribs, IVsHierarchy pHierNew, uint itemidNew, string pszMkDocumentNew)
		{
			string oldFileName = mFileName;
			IVsHierarchy previousHier = mHierarchy;
			uint previousItemId = mItemId;

			mHierarchy = pHierNew;
			mItemId = itemidNew;
			mFileName = pszMkDocumentNew;

			if(!ReferenceEquals(pHierNew, previousHier) || itemidNew != previousItemId)
			{
				OnHierarchyChanged(previousHier, previousItemId, pHierNew, itemidNew);
			}

			if(oldFileName != pszMkDocumentNew)
			{
				OnFileNameChanged(oldFileName, pszMkDocumentNew);
			}

			return VSConstants.S_OK;
		}

		/// <summary>
		/// Only plain Save and SaveCopyAs are accepted; any other flag throws ArgumentException. A
		/// failed query returns its HRESULT; cancel and force-save-as set pfSaveCanceled;
		/// no-save-continue does nothing; save-ok raises DocumentSaving, hands this object and
		/// mFileName to the shell, and raises DocumentSaved only if that succeeds.
		/// </summary>
		int IVsPersistDocData.SaveDocData(VSSAVEFLAGS dwSave, out string pbstrMkDocumentNew, out int pfSaveCanceled)
		{
			pbstrMkDocumentNew = null;
			pfSaveCanceled = 0;
			int hr = VSConstants.S_OK;

			if(VSSAVEFLAGS.VSSAVE_Save == dwSave || VSSAVEFLAGS.VSSAVE_SaveCopyAs == dwSave)
			{
				IVsQueryEditQuerySave2 queryEditQuerySave = (IVsQueryEditQuerySave2)GetService(typeof(SVsQueryEditQuerySave));

				// Call QueryEditQuerySave
				uint result;
				hr = queryEditQuerySave.QuerySaveFile(mFileName,         // Name of the file to be saved
															 0,                     // Flags
															 null,                  // File attributes
															 out result);           // Result of the call

				if(ErrorHandler.Failed(hr))
					return hr;

				switch((tagVSQuerySaveResult)result)
				{
					case tagVSQuerySaveResult.QSR_NoSave_Cancel:
					// ~0 is -1 with all bits set, which reads as a nonzero canceled flag.
					pfSaveCanceled = ~0;
					break;

					case tagVSQuerySaveResult.QSR_SaveOK:
					{
						this.OnDocumentSaving();

						IVsUIShell shell = (IVsUIShell)GetService(typeof(SVsUIShell));

						hr = shell.SaveDocDataToFile(dwSave, this, mFileName, out pbstrMkDocumentNew, out pfSaveCanceled);
						if(ErrorHandler.Failed(hr))
							return hr;

						this.OnDocumentSaved();
					}
					break;

					case tagVSQuerySaveResult.QSR_NoSave_Continue:
					// In this case there is nothing to do.
					break;

					case tagVSQuerySaveResult.QSR_ForceSaveAs:
					// Nothing is written here, so the save is reported as canceled.
					pfSaveCanceled = ~0;
					break;

					// Any query result outside these four values throws.
					default:
					throw new NotSupportedException("Unsupported result from QEQS");
				}
			}
			else
				throw new ArgumentException("Unsupported Save flag");

			// Returns S_OK even when the save was canceled; the cancellation travels only in
			// pfSaveCanceled.
			return VSConstants.S_OK;
		}

		/// <summary>
		/// Untitled documents are not supported: InitNew answers every call with E_INVALIDARG.
		/// </summary>
		int IVsPersistDocData.SetUntitledDocPath(string pszDocDataPath)
		{
			return ((IPersistFileFormat)this).InitNew(0);
		}

		int IPersistFileFormat.GetClassID(out Guid pClassID)
		{
			ErrorHandler.ThrowOnFailure(((IPersist)this).GetClassID(out pClassID));
			return VSConstants.S_OK;
		}

		int IPersistFileFormat.GetCurFile(out string ppszFilename, out uint pnFormatIndex)
		{
			// Only one format is offered, so the index is 0.
			pnFormatIndex = 0;
			ppszFilename = mFileName;
			return VSConstants.S_OK;
		}

		int IPersistFileFormat.GetFormatList(out string ppszFormatList)
		{
			var endl = '\n';
			// With PLUTS_EXTENSION ".pluts" this yields the description "Safety Device Structure
			// (*.pluts)", a newline, the pattern "*.pluts", then two closing newlines.
			string strList = string.Format(CultureInfo.InvariantCulture, "Safety Device Structure (*{0}){1}*{0}{1}{1}", PLUTS_EXTENSION, endl);
			ppszFormatList = strList;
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
		/// Without a reachable handler nothing is loaded and read-only is left untouched, yet the
		/// file name is still recorded and S_OK is returned. The first load gets the configuration
		/// from the handler, creating it if missing; later calls reload the existing one.
		/// </summary>
		int IPersistFileFormat.Load(string pszFilename, uint grfMode, int fReadOnly)
		{
			if(pszFilename == null)
			{
				return VSConstants.E_INVALIDARG;
			}

			IVsUIShell shell = (IVsUIShell)GetService(typeof(SVsUIShell));
			if(shell != null)
				shell.SetWaitCursor();

			if(this.ProjectLUTSConfigHandler != null)
			{
				// if the ProjectLUTSConfig is not null, we already loaded this document
				if(this.ProjectLUTSConfig == null)
				{
					this.ProjectLUTSConfig = this.ProjectLUTSConfigHandler.GetProjectLUTSConfig(createIfMissing: true);
				}
				else
				{
					this.ProjectLUTSConfig.Reload();
				}
				mIsBackupFileObsolete = true;
				// Read-only when either the file attribute is set or the caller passed a nonzero
				// fReadOnly; for example, a writable file loaded with fReadOnly 1 still becomes
				// read-only.
				bool fileIsReadonly = (File.GetAttributes(pszFilename) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
				if(!fileIsReadonly && fReadOnly == 0)
				{
					IsReadOnly = false;
				}
				else
				{
					IsReadOnly = true;
				}
			}
			// Compared case-insensitively, so "A.pluts" after "a.pluts" neither replaces the name
			// nor notifies the running table; a new name is stored before NotifyDocChanged, which
			// looks the document up by it.
			if(string.IsNullOrEmpty(mFileName) || string.Compare(mFileName, pszFilename, true, CultureInfo.CurrentCulture) != 0)
			{
				mFileName = pszFilename;
				NotifyDocChanged();
			}
			return VSConstants.S_OK;
		}

		/// <summary>
		/// pszFilename does not choose the target: the configuration is written by its own
		/// parameterless Save once CanSave() agrees, and the name only affects what is remembered
		/// afterwards. A null name or the current name forces fRemember to 1.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
		int IPersistFileFormat.Save(string pszFilename, int fRemember, uint nFormatIndex)
		{
			int hr = VSConstants.S_OK;

			if(pszFilename == null || pszFilename == mFileName)
				fRemember = 1;

			try
			{
				if(this.ProjectLUTSConfig.CanSave())
					this.ProjectLUTSConfig.Save();
				else
					hr = VSConstants.E_ACCESSDENIED;
			}
			catch(System.ArgumentException)
			{
				// Only ArgumentException and IOException become E_FAIL; any other exception
				// propagates to the caller.
				hr = VSConstants.E_FAIL;
			}
			catch(System.IO.IOException)
			{
				hr = VSConstants.E_FAIL;
			}

			// Any failure, access denied included, returns early: the document stays dirty and
			// the backup obsolete.
			if(ErrorHandler.Failed(hr))
				return hr;

			// A remembered save adopts the new name and clears dirty and read-only; a save that is
			// not remembered leaves both flags as they were, yet the backup is still marked
			// current.
			if(fRemember != 0)
			{
				if(pszFilename != null && !mFileName.Equals(pszFilename))
					mFileName = pszFilename;
				IsDirty = false;
				IsReadOnly = false;
			}
			mIsBackupFileObsolete = false;
			return hr;
		}

		int IPersistFileFormat.SaveCompleted(string pszFilename)
		{
			// Acknowledges the completion notice without acting on it.
			return VSConstants.S_OK;
		}
		#endregion

		#endregion

		#endregion

		#region Interface
		public object GetService(Type serviceType)
		{
			// Provider given at construction; the running-table, query-save and UI-shell lookups
			// in this class all go through here.
			return mServiceProvider.GetService(serviceType);
		}

		#region Explicit implementations
		int IPersist.GetClassID(out Guid pClassID)
		{
			pClassID = mEditorFactoryGuid;
			return VSConstants.S_OK;
		}

		/// <summary>
		/// Writes a copy to the backup path with SaveAs once CanSave for that path agrees, and only
		/// that success clears the obsolete flag. A refusal yields E_ACCESSDENIED, and
		/// ArgumentException or IOException yields E_FAIL, all leaving the flag unchanged.
		/// </summary>
		int IVsFileBackup.BackupFile(string pszBackupFileName)
		{
			int hr = VSConstants.S_OK;
			try
			{
				if(this.ProjectLUTSConfig.CanSave(pszBackupFileName))
				{
					this.ProjectLUTSConfig.SaveAs(pszBackupFileName);
					mIsBackupFileObsolete = false;
				}
				else
				{
					hr = VSConstants.E_ACCESSDENIED;
				}
			}
			catch(System.ArgumentException)
			{
				return VSConstants.E_FAIL;
			}
			catch(System.IO.IOException)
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
		#endregion
		#endregion
	}
	#endregion
}
