// Stand-in for the DSL Tools modeling framework (not served by any registry): document data of the
// modeling editors. Loading runs for real: the store is made from the designer's domain models,
// the file is read in a serializing transaction by the designer's Load, and the loaded events run.
// A reload (the running document table's, after a change on disk) reads the file afresh into a new
// store, the old one with its model and diagrams disposed, raises the reloaded event and loads the
// document's views again, which take the new diagram.
// Saving writes through the designer's Save; a change committed to the store makes the document
// dirty. A save goes through the UI shell's SaveDocDataToFile (to the document's IPersistFileFormat),
// so the file change service takes the saved file as seen; a file the document writes while its
// notification is suspended is ignored by that service, and synced on resume. Shell services
// (running document table, error list, file change notifications, UI shell) are asked for through
// the service provider and skipped when absent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Modeling.Shell
{
	public class DocumentSavedEventArgs : EventArgs
	{
		public DocumentSavedEventArgs(string oldFileName, string newFileName)
		{
			this.OldFileName = oldFileName;
			this.NewFileName = newFileName;
		}

		public string OldFileName { get; private set; }
		public string NewFileName { get; private set; }
	}

	/// <summary>A document open in an editor: its file, its dirty state and its views.</summary>
	public abstract class DocData : IVsPersistDocData, IPersistFileFormat, IDisposable, IServiceProvider
	{
		private readonly List<object> docViews = new List<object>();
		private readonly List<object> errorListItems = new List<object>();
		private bool dirty;
		private int errorListSuspended;

		protected DocData(IServiceProvider serviceProvider, Guid editorFactoryId)
		{
			this.ServiceProvider = serviceProvider;
			this.EditorFactoryId = editorFactoryId;
		}

		public IServiceProvider ServiceProvider { get; private set; }
		public Guid EditorFactoryId { get; private set; }

		/// <summary>The services of the provider the document was made with.</summary>
		public object GetService(Type serviceType)
		{
			return this.ServiceProvider == null ? null : this.ServiceProvider.GetService(serviceType);
		}

		public string FileName { get; private set; }
		public IVsHierarchy Hierarchy { get; set; }
		public uint ItemId { get; set; }
		public uint Cookie { get; set; }
		public virtual Encoding Encoding { get { return Encoding.UTF8; } }
		public bool IsLoading { get; private set; }
		/// <summary>Whether a file has been read into this document.</summary>
		public bool IsLoaded { get; private set; }
		/// <summary>Whether changes of the file on disk are to be ignored (set by IgnoreFileChanges).</summary>
		public bool FileChangesIgnored { get; private set; }

		public int IsDirty(out int isDirty)
		{
			return this.IsDocDataDirty(out isDirty);
		}

		public int IgnoreFileChanges(int ignoreFlag)
		{
			this.FileChangesIgnored = ignoreFlag != 0;
			return VSConstants.S_OK;
		}

		/// <summary>The views showing this document.</summary>
		public IList<object> DocViews { get { return this.docViews; } }

		protected virtual string FormatList { get { return string.Empty; } }

		/// <summary>The serialized text of the model (for backup).</summary>
		protected virtual string SerializedModel { get { return string.Empty; } }

		#region Load and save

		/// <summary>Reads the file into this document.</summary>
		protected abstract void Load(string fileName, bool isReload);

		protected abstract void Save(string fileName);

		protected virtual bool CanSave(bool allowUserInterface)
		{
			return true;
		}

		/// <summary>Loads <paramref name="fileName"/> and raises the loaded event.</summary>
		public void Load(string fileName)
		{
			this.LoadCore(fileName, false);
		}

		public void Reload()
		{
			this.LoadCore(this.FileName, true);
		}

		internal virtual void LoadCore(string fileName, bool isReload)
		{
			this.IsLoading = true;
			try
			{
				this.FileName = fileName;
				this.Load(fileName, isReload);
			}
			finally
			{
				this.IsLoading = false;
			}
			this.dirty = false;
			this.IsLoaded = true;
			if (isReload)
			{
				this.OnDocumentReloaded(EventArgs.Empty);
			}
			else
			{
				this.OnDocumentLoaded(EventArgs.Empty);
			}
		}

		/// <summary>Saves the document to <paramref name="fileName"/> when it may be saved; false when it was not.</summary>
		public bool SaveAs(string fileName)
		{
			if (!this.CanSave(false))
			{
				return false;
			}
			string oldFileName = this.FileName;
			this.OnDocumentSaving(EventArgs.Empty);
			this.Save(fileName);
			this.FileName = fileName;
			this.dirty = false;
			this.OnDocumentSaved(new DocumentSavedEventArgs(oldFileName, fileName));
			return true;
		}

		/// <summary>
		/// Saves through the UI shell (which saves through IPersistFileFormat and syncs the file
		/// change service), else directly; a save the document refuses is canceled.
		/// </summary>
		protected virtual int SaveDocDataToFile(VSSAVEFLAGS saveOptions, out string fileName, out int saveCanceled, IVsUIShell uiShell)
		{
			if (uiShell != null)
			{
				int hr = uiShell.SaveDocDataToFile(saveOptions, this, this.FileName, out fileName, out saveCanceled);
				if (hr != VSConstants.OLE_E_PROMPTSAVECANCELLED)
				{
					return hr;
				}
				saveCanceled = 1;
				return VSConstants.S_OK;
			}
			fileName = this.FileName;
			saveCanceled = this.SaveAs(this.FileName) ? 0 : 1;
			return VSConstants.S_OK;
		}

		protected virtual void SaveSubordinateFile(DocData subordinateDocument, string fileName)
		{
		}

		public virtual void MarkDocumentChangedForBackup()
		{
		}

		/// <summary>Asks the shell's source control service whether the file may be saved; yes when there is none.</summary>
		public virtual QuerySaveResult QuerySaveFile(string fileName, tagVSQuerySaveFlags querySaveFlags)
		{
			IVsQueryEditQuerySave2 service = this.ServiceProvider == null ? null : this.ServiceProvider.GetService(typeof(SVsQueryEditQuerySave)) as IVsQueryEditQuerySave2;
			uint result = (uint)tagVSQuerySaveResult.QSR_SaveOK;
			if (service != null)
			{
				ErrorHandler.ThrowOnFailure(service.QuerySaveFile(fileName, (uint)querySaveFlags, null, out result));
			}
			return new QuerySaveResult((tagVSQuerySaveResult)result);
		}

		/// <summary>Asks the shell's source control service whether the file may be edited; yes when there is none.</summary>
		public virtual QueryEditResult QueryEditFile(string fileName, tagVSQueryEditFlags vsQueryEditFlags)
		{
			IVsQueryEditQuerySave2 service = this.ServiceProvider == null ? null : this.ServiceProvider.GetService(typeof(SVsQueryEditQuerySave)) as IVsQueryEditQuerySave2;
			uint result = (uint)tagVSQueryEditResult.QER_EditOK;
			uint flags = 0;
			if (service != null)
			{
				ErrorHandler.ThrowOnFailure(service.QueryEditFiles((uint)vsQueryEditFlags, 1, new[] { fileName }, null, null, out result, out flags));
			}
			return new QueryEditResult((tagVSQueryEditResult)result, (tagVSQueryEditResultFlags)flags);
		}

		public int SetDocDataDirty(int dirtyFlag)
		{
			this.dirty = dirtyFlag != 0;
			return VSConstants.S_OK;
		}

		#endregion

		#region Events

		public event EventHandler DocumentLoaded;
		public event EventHandler DocumentReloaded;
		public event EventHandler DocumentSaved;
		public event EventHandler DocumentClosing;

		protected virtual void OnDocumentLoaded(EventArgs e)
		{
			if (this.DocumentLoaded != null) { this.DocumentLoaded(this, e); }
		}

		protected virtual void OnDocumentReloaded(EventArgs e)
		{
			if (this.DocumentReloaded != null) { this.DocumentReloaded(this, e); }
		}

		protected virtual void OnDocumentSaving(EventArgs e)
		{
		}

		protected virtual void OnDocumentSaved(EventArgs e)
		{
			if (this.DocumentSaved != null) { this.DocumentSaved(this, e); }
		}

		protected virtual void OnDocumentClosing(EventArgs e)
		{
			if (this.DocumentClosing != null) { this.DocumentClosing(this, e); }
		}

		#endregion

		#region File change notifications and error list

		/// <summary>Has the file change service ignore the file while this document writes it.</summary>
		protected void SuspendFileChangeNotification(string fileName)
		{
			IVsFileChangeEx fileChange = this.GetService(typeof(SVsFileChangeEx)) as IVsFileChangeEx;
			if (fileChange != null) { ErrorHandler.ThrowOnFailure(fileChange.IgnoreFile(0, fileName, 1)); }
		}

		/// <summary>Has the file change service take the file as written (synced) and watch it again.</summary>
		protected void ResumeFileChangeNotification(string fileName)
		{
			IVsFileChangeEx fileChange = this.GetService(typeof(SVsFileChangeEx)) as IVsFileChangeEx;
			if (fileChange != null) { ErrorHandler.ThrowOnFailure(fileChange.SyncFile(fileName)); ErrorHandler.ThrowOnFailure(fileChange.IgnoreFile(0, fileName, 0)); }
		}

		/// <summary>The items this document put in the error list.</summary>
		public IList<object> ErrorListItems { get { return this.errorListItems; } }

		public void AddErrorListItem(object item)
		{
			this.errorListItems.Add(item);
		}

		public void ClearErrorListItems()
		{
			this.errorListItems.Clear();
		}

		public bool HasErrorListItems { get { return this.errorListItems.Count > 0; } }

		protected void SuspendErrorListRefresh() { this.errorListSuspended++; }
		protected void ResumeErrorListRefresh() { if (this.errorListSuspended > 0) { this.errorListSuspended--; } }

		#endregion

		#region IVsPersistDocData

		int IVsPersistDocData.GetGuidEditorType(out Guid pClassID)
		{
			pClassID = this.EditorFactoryId;
			return VSConstants.S_OK;
		}

		public int IsDocDataDirty(out int pfDirty)
		{
			pfDirty = this.dirty ? 1 : 0;
			return VSConstants.S_OK;
		}

		int IVsPersistDocData.SetUntitledDocPath(string pszDocDataPath)
		{
			this.FileName = pszDocDataPath;
			return VSConstants.S_OK;
		}

		public int LoadDocData(string pszMkDocument)
		{
			this.Load(pszMkDocument);
			return VSConstants.S_OK;
		}

		public int SaveDocData(VSSAVEFLAGS dwSave, out string pbstrMkDocumentNew, out int pfSaveCanceled)
		{
			return this.SaveDocDataToFile(dwSave, out pbstrMkDocumentNew, out pfSaveCanceled, this.ServiceProvider == null ? null : this.ServiceProvider.GetService(typeof(SVsUIShell)) as IVsUIShell);
		}

		int IVsPersistDocData.Close()
		{
			this.OnDocumentClosing(EventArgs.Empty);
			this.Dispose();
			return VSConstants.S_OK;
		}

		int IVsPersistDocData.OnRegisterDocData(uint docCookie, IVsHierarchy pHierNew, uint itemidNew)
		{
			this.Cookie = docCookie;
			this.Hierarchy = pHierNew;
			this.ItemId = itemidNew;
			return VSConstants.S_OK;
		}

		int IVsPersistDocData.RenameDocData(uint grfAttribs, IVsHierarchy pHierNew, uint itemidNew, string pszMkDocumentNew)
		{
			this.Hierarchy = pHierNew;
			this.ItemId = itemidNew;
			this.FileName = pszMkDocumentNew;
			return VSConstants.S_OK;
		}

		int IVsPersistDocData.IsDocDataReloadable(out int pfReloadable)
		{
			pfReloadable = 1;
			return VSConstants.S_OK;
		}

		int IVsPersistDocData.ReloadDocData(uint grfFlags)
		{
			this.Reload();
			return VSConstants.S_OK;
		}

		#endregion

		#region IPersistFileFormat (the UI shell's save)

		int IPersistFileFormat.GetClassID(out Guid pClassID) { pClassID = this.EditorFactoryId; return VSConstants.S_OK; }
		int Microsoft.VisualStudio.OLE.Interop.IPersist.GetClassID(out Guid pClassID) { pClassID = this.EditorFactoryId; return VSConstants.S_OK; }
		int IPersistFileFormat.InitNew(uint nFormatIndex) { return VSConstants.E_NOTIMPL; }
		int IPersistFileFormat.Load(string pszFilename, uint grfMode, int fReadOnly) { return this.LoadDocData(pszFilename); }
		int IPersistFileFormat.SaveCompleted(string pszFilename) { return VSConstants.S_OK; }
		int IPersistFileFormat.GetCurFile(out string ppszFilename, out uint pnFormatIndex) { ppszFilename = this.FileName; pnFormatIndex = 0; return VSConstants.S_OK; }
		int IPersistFileFormat.GetFormatList(out string ppszFormatList) { ppszFormatList = this.FormatList; return VSConstants.S_OK; }

		/// <summary>Saves to the file; OLE_E_PROMPTSAVECANCELLED when the document may not be saved.</summary>
		int IPersistFileFormat.Save(string pszFilename, int fRemember, uint nFormatIndex)
		{
			return this.SaveAs(pszFilename ?? this.FileName) ? VSConstants.S_OK : VSConstants.OLE_E_PROMPTSAVECANCELLED;
		}

		#endregion

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}

	/// <summary>The answer of the source control check before a save.</summary>
	public sealed class QuerySaveResult
	{
		public QuerySaveResult(tagVSQuerySaveResult result)
		{
			this.Result = result;
		}

		public tagVSQuerySaveResult Result { get; private set; }
	}

	/// <summary>The answer of the source control check before an edit.</summary>
	public sealed class QueryEditResult
	{
		public QueryEditResult(tagVSQueryEditResult result, tagVSQueryEditResultFlags flags)
		{
			this.Result = result;
			this.Flags = flags;
		}

		public tagVSQueryEditResult Result { get; private set; }
		public tagVSQueryEditResultFlags Flags { get; private set; }
	}

	/// <summary>The document data of a modeling editor: a store holding the model read from the file.</summary>
	public abstract class ModelingDocData : DocData
	{
		private ModelElement rootElement;

		protected ModelingDocData(IServiceProvider serviceProvider, Guid editorFactoryId)
			: base(serviceProvider, editorFactoryId)
		{
		}

		public Store Store { get; private set; }
		public ModelingDocStore ModelingDocStore { get; private set; }
		public ModelElement RootElement { get { return this.rootElement; } }

		/// <summary>The encoding the document was read in, once the store knows it.</summary>
		public override Encoding Encoding
		{
			get { return this.ModelingDocStore != null && this.ModelingDocStore.Encoding != null ? this.ModelingDocStore.Encoding : base.Encoding; }
		}

		protected void SetRootElement(ModelElement root)
		{
			this.rootElement = root;
		}

		/// <summary>The domain models the store is made from.</summary>
		protected abstract IList<Type> GetDomainModels();

		/// <summary>Makes the store of this document from its domain models and those of the design surface.</summary>
		protected virtual Store CreateStore()
		{
			List<Type> models = new List<Type> { typeof(CoreDesignSurfaceDomainModel) };
			models.AddRange(this.GetDomainModels().Where(t => !models.Contains(t)));
			return new Store(this.ServiceProvider, models.ToArray());
		}

		protected virtual ModelingDocStore CreateModelingDocStore(Store store)
		{
			return new ModelingDocStore(this.ServiceProvider, store);
		}

		/// <summary>Makes (or takes) the store; runs before the first load.</summary>
		public virtual void Initialize(Store sharedStore)
		{
			this.Store = sharedStore ?? this.CreateStore();
			this.ModelingDocStore = this.CreateModelingDocStore(this.Store);
			this.ModelingDocStore.ModelingDocuments.Add(this);
			this.Store.EventManagerDirectory.TransactionCommitted.Add(this.OnTransactionCommitted);
		}

		/// <summary>A change committed to the model (not read from the file) makes the document dirty.</summary>
		private void OnTransactionCommitted(object sender, TransactionCommitEventArgs e)
		{
			if (!this.IsLoading && !e.IsSerializing && e.Transaction.HasPendingChanges)
			{
				this.SetDocDataDirty(1);
			}
		}

		/// <summary>
		/// Loads inside a serializing transaction of the document's store, as the designers' Load expects.
		/// A reload reads into a new store (the old one, with the model and diagrams read before, is
		/// disposed) and then loads the document's views again, so that they take the new diagram.
		/// </summary>
		internal override void LoadCore(string fileName, bool isReload)
		{
			if (isReload && this.Store != null)
			{
				this.DisposeStore();
				this.Store = null;
			}
			if (this.Store == null)
			{
				this.Initialize(null);
			}
			using (Transaction transaction = this.Store.TransactionManager.BeginTransaction("Load " + Path.GetFileName(fileName), true))
			{
				base.LoadCore(fileName, isReload);
				if (transaction.IsActive)
				{
					transaction.Commit();
				}
			}
			if (isReload)
			{
				foreach (ModelingDocView view in this.DocViews.OfType<ModelingDocView>().ToList())
				{
					view.Load();
				}
			}
		}

		/// <summary>The elements validated on open and save: the model's, not the diagrams'.</summary>
		public virtual IEnumerable<ModelElement> GetAllElementsForValidation()
		{
			return this.Store.ElementDirectory.AllElements.Where(e => !(e is PresentationElement) && !(e is ElementLink)).ToList();
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					this.DisposeStore();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>Takes this document off its store's documents and disposes the store.</summary>
		private void DisposeStore()
		{
			if (this.ModelingDocStore != null)
			{
				this.ModelingDocStore.ModelingDocuments.Remove(this);
			}
			if (this.Store != null)
			{
				this.Store.Dispose();
			}
		}
	}

	/// <summary>The shell's side of a modeling document's store.</summary>
	public class ModelingDocStore
	{
		public ModelingDocStore(IServiceProvider serviceProvider, Store store)
		{
			this.ServiceProvider = serviceProvider;
			this.Store = store;
		}

		public IServiceProvider ServiceProvider { get; private set; }
		public Store Store { get; private set; }
		public Encoding Encoding { get; private set; }

		/// <summary>The documents whose model this store holds.</summary>
		public ICollection<ModelingDocData> ModelingDocuments { get; } = new List<ModelingDocData>();

		public ModelingPackage ModelingPackage
		{
			get { return this.ServiceProvider == null ? null : this.ServiceProvider.GetService(typeof(Microsoft.VisualStudio.Shell.Package)) as ModelingPackage; }
		}

		protected virtual bool CanRefreshPropertyBrowser
		{
			get { return true; }
		}

		public void SetEncoding(Encoding encoding)
		{
			this.Encoding = encoding;
		}
	}
}
