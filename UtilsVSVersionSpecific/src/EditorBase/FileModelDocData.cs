namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase
{
	using System;
	using System.ComponentModel;
	using System.Linq;

	using Microsoft.VisualStudio;
	using Microsoft.VisualStudio.OLE.Interop;
	using Microsoft.VisualStudio.Shell;

	using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel;

	/// <summary>
	/// FileModel types within the specific editor will need to implement the IUndoableFileModel, and implement the specific parts of their code that deal with the existing undo/redo commands.  All other undo/redo functionality (i.e. cross-document, and tracking all actions throughout the XAE) is handled by this UndoManager object, which is initialized at construction time.
	/// How to use this class/object:
	/// ------ To add info to the undo manager 
	///   With Undo/Redo you can get to a point where the FileModel is in 'Not Dirty' but it has Undo Actions.  
	///   Add undo/redo actions through the IUndoableFileModel interface; used within the FileModel.
	///   Command Table checking for enabling undo & redo is taken care of as well as the DiscardUndoableItem and related internal stuff.  
	///   Nothing in the editor will ever need to call any methods on this object.  
	///   
	/// ------ Dirty flag handling
	///   When the dirty flag is cleared by anything other than an undo or redo notification (e.g. saving),
	///   the undoable FileModel's undo manager is marked as clean.
	/// </summary>
	public abstract class FileModelDocData<T> : DocDataBase , IOleCommandTarget, INotifyPropertyChanged where T : class, FileModel.IFileModel, new()
	{
		/// <summary>
		/// The model the editor works on; it is the one wired to the undo events and the
		/// edit-permission callback.
		/// </summary>
		private T mEditingFileModel;
		/// <summary>
		/// Only released on dispose here; it is never connected to undo events.
		/// </summary>
		private T mSavedFileModel;

		// true while the dirty flag is being set from undo/redo notifications
		private bool mIsSettingDirtyByUndoRedoActions;
		// determined at construction time.
		private bool mIsUndoableFileModel;
		// remains null if the FileModel does not implement IUndoableFileModel; constructed if the fileModel does implement IUndoableFileModel.
		private UndoManager mUndoManager;

		#region FileModel Events	

		public event EventHandler ChangingFileModel
		{
			add
			{
				mChangingFileModel += value;
			}
			remove
			{
				mChangingFileModel -= value;
			}
		}

		public event EventHandler ChangedFileModel
		{
			add
			{
				mChangedFileModel += value;
			}
			remove
			{
				mChangedFileModel -= value;
			}
		}

		/// <summary>ChangingFileModel</summary>
		private event EventHandler mChangingFileModel;

		/// <summary>ChangedFileModel</summary>
		private event EventHandler mChangedFileModel;

		#endregion

		#region Properties

		/// <summary>
		/// Setting a different model raises ChangingFileModel, unhooks the old model, hooks the new
		/// one, then raises ChangedFileModel and PropertyChanged. Assigning the same instance does
		/// nothing.
		/// </summary>
		public T FileModel
        {
            get
            {
                return mEditingFileModel;
            }
            set
            {
                if (value != mEditingFileModel)
                {
                    OnChangingFileModel();

                    // Disconnecting first flushes the shared undo history, so entries from the old
                    // model never stay linked to the new one.
                    DisconnectFileModel(mEditingFileModel);
                    mEditingFileModel = value;
                    ConnectFileModel(mEditingFileModel);

                    OnChangedFileModel();

                    this.OnPropertyChanged("FileModel");
                }
            }
        }

		/// <summary>
		/// All child classes will need to know whether an undoable object is managing the model.  That is in constructor time.
		/// </summary>
		protected bool IsUndoableFileModel
		{
			get
			{
				return this.mIsUndoableFileModel;
			}
		}

		/// <summary>
		/// Useful only within the child class.  Null if the FileModel does not implement IUndoableFileModel.
		/// </summary>
		protected UndoManager UndoManager
		{
			get
			{
				return mUndoManager;
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Whether T is undoable is fixed here from its type, so the IDE undo manager exists only
		/// for undoable model types and stays null otherwise.
		/// </summary>
		public FileModelDocData(Package package, Guid factoryGuid)
            : base(package, factoryGuid)
        {
			this.mIsSettingDirtyByUndoRedoActions = false;
			// Checks the declared type T, not the runtime instance, so a subclass instance of a
			// non-undoable T is still treated as non-undoable.
			this.mIsUndoableFileModel = typeof(T).GetInterfaces().Contains(typeof(FileModel.IUndoableFileModel));

			if (this.mIsUndoableFileModel)
			{
				this.mUndoManager = new UndoManager(this.Package);
			}
        }
        #endregion

		#region Methods
		/// <summary>
		/// Reverses ConnectFileModel: clears the edit callback, unhooks every undo event and
		/// empties the IDE undo history. Null models are ignored.
		/// </summary>
		protected virtual void DisconnectFileModel(T fileModel)
		{
			if (fileModel != null)
			{
                fileModel.QueryCanChangeCallback = null;
								
				if (mIsUndoableFileModel)
				{
					var undoableFileModel = (FileModel.IUndoableFileModel)fileModel;
					if (undoableFileModel.UndoManager != null)
					{
						undoableFileModel.UndoManager.UndoStackAdded -= this.UndoManager_UndoStackAdded;
						undoableFileModel.UndoManager.RedoStackAdded -= this.UndoManager_RedoStackAdded;
						undoableFileModel.UndoManager.UndoStackDiscarded -= this.UndoManager_UndoStackDiscarded;
						undoableFileModel.UndoManager.RedoStackDiscarded -= this.UndoManager_RedoStackDiscarded;
						undoableFileModel.UndoManager.UndoStackCleared -= this.UndoManager_UndoStackCleared;
						undoableFileModel.UndoManager.RedoStackCleared -= this.UndoManager_RedoStackCleared;
					}
					if (this.mUndoManager != null)
					{
						// The IDE history holds units pointing at the old model's undo manager, so
						// it must be emptied once that model is detached.
						this.mUndoManager.Flush();
					}
				}
			}
		}

		/// <summary>
		/// Hooks a model into the IDE: edits are gated by CanEdit and every change to the model's
		/// undo and redo stacks is mirrored into the IDE undo manager.
		/// </summary>
		protected virtual void ConnectFileModel(T fileModel)
		{
			if (fileModel != null)
			{
                fileModel.QueryCanChangeCallback = CanEdit;

				if (mIsUndoableFileModel)
				{
					var undoableFileModel = (FileModel.IUndoableFileModel)fileModel;
					if (undoableFileModel.UndoManager != null)
					{
						// The model's own stacks are emptied before subscribing so both histories
						// start from the same empty state.
						undoableFileModel.UndoManager.Flush();
						undoableFileModel.UndoManager.UndoStackAdded += this.UndoManager_UndoStackAdded;
						undoableFileModel.UndoManager.RedoStackAdded += this.UndoManager_RedoStackAdded;
						undoableFileModel.UndoManager.UndoStackDiscarded += this.UndoManager_UndoStackDiscarded;
						undoableFileModel.UndoManager.RedoStackDiscarded += this.UndoManager_RedoStackDiscarded;
						undoableFileModel.UndoManager.UndoStackCleared += this.UndoManager_UndoStackCleared;
						undoableFileModel.UndoManager.RedoStackCleared += this.UndoManager_RedoStackCleared;
					}
				}
			}
		}
		#endregion

			#region SubObject Event Handlers
		/// <summary>
		/// A new undo entry in the model becomes an IDE unit whose next Do performs undo; the dirty
		/// flag then follows the model's own dirty state.
		/// </summary>
		private void UndoManager_UndoStackAdded(object sender, FileModel.UndoManagerEventArgs e)
		{
			FileModel.IUndoManager undoManager = sender as FileModel.IUndoManager;
			if (undoManager != null && mUndoManager != null)
			{
				mUndoManager.Add(new UndoUnit(undoManager, e.ItemId, e.ItemName, true));
				// The previous value is restored instead of false so nested notifications do not
				// clear the flag early.
				bool orig = this.mIsSettingDirtyByUndoRedoActions;
				try
				{
					this.mIsSettingDirtyByUndoRedoActions = true;
					// Marking this as an undo/redo change stops OnDirtyChanged from treating a
					// clean state as a save and calling MarkAsClean.
					this.SetIsDirty(undoManager.IsDirty, false); // wait till full notification
				}
				finally
				{
					this.mIsSettingDirtyByUndoRedoActions = orig;
				}
			}
		}

		/// <summary>
		/// A redo entry becomes an IDE unit whose next Do performs redo, so one IDE unit flips
		/// direction between undo and redo.
		/// </summary>
		private void UndoManager_RedoStackAdded(object sender, FileModel.UndoManagerEventArgs e)
		{
			FileModel.IUndoManager undoManager = sender as FileModel.IUndoManager;
			if(undoManager != null && mUndoManager != null)
			{
				mUndoManager.Add(new UndoUnit(undoManager, e.ItemId, e.ItemName, false));
				bool orig = this.mIsSettingDirtyByUndoRedoActions;
				try
				{
					this.mIsSettingDirtyByUndoRedoActions = true;
					this.SetIsDirty(undoManager.IsDirty, false); // wait till full notification
				}
				finally
				{
					this.mIsSettingDirtyByUndoRedoActions = orig;
				}
			}
		}

		private void UndoManager_UndoStackDiscarded(object sender, FileModel.UndoManagerEventArgs e)
		{
			FileModel.IUndoManager undoManager = sender as FileModel.IUndoManager;
			if (undoManager != null && mUndoManager != null)
			{
				mUndoManager.DiscardUndoItem();
			}
		}

		private void UndoManager_RedoStackDiscarded(object sender, FileModel.UndoManagerEventArgs e)
		{
			FileModel.IUndoManager undoManager = sender as FileModel.IUndoManager;
			if (undoManager != null && mUndoManager != null)
			{
				mUndoManager.DiscardRedoItem();
			}
		}

		private void UndoManager_UndoStackCleared(object sender, EventArgs e)
		{
			FileModel.IUndoManager undoManager = sender as FileModel.IUndoManager;
			if(undoManager != null && mUndoManager != null)
			{
				mUndoManager.FlushUndoItems();
			}
		}

		/// <summary>
		/// When the undo stack changed too, the redo items are left in place; clearing them here
		/// would remove IDE units that are still needed.
		/// </summary>
		private void UndoManager_RedoStackCleared(object sender, FileModel.RedoStackClearedEventArgs e)
		{
			FileModel.IUndoManager undoManager = sender as FileModel.IUndoManager;
			if (undoManager != null 
				&& mUndoManager != null 
				&& !e.HasUndoStackAlsoChanged)
			{
				this.mUndoManager.FlushRedoItems();
			}
		}
		#endregion

        #region Event Generation Methods

        protected virtual void OnChangingFileModel()
        {
            EventHandler eventHandler = this.mChangingFileModel;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnChangedFileModel()
        {
            EventHandler eventHandler = this.mChangedFileModel;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

		/// <summary>
		/// A clean flag that did not come from undo or redo, for example a save, becomes the
		/// model's new clean point so later undo or redo can mark it dirty again.
		/// </summary>
		protected override void OnDirtyChanged()
		{
			base.OnDirtyChanged();
			// the dirty flag was cleared outside of undo/redo (e.g. on save), so the undo manager is clean now.
			if(IsDirty == false 
				&& this.mIsUndoableFileModel 
				&& !mIsSettingDirtyByUndoRedoActions
				&& this.FileModel != null)
			{
				var undoable = this.FileModel as FileModel.IUndoableFileModel;
				if(undoable != null && undoable.UndoManager != null)
				{
					undoable.UndoManager.MarkAsClean();
				}
			}
		}

		#endregion

		#region Dispose Method
		/// <summary>
		/// The editing model is disconnected before being disposed so the undo events are unhooked
		/// and the history flushed while it is still valid. The base dispose always runs, even if
		/// this throws.
		/// </summary>
		protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (this.mEditingFileModel != null)
                    {
                        this.DisconnectFileModel(this.mEditingFileModel);

                        // Get rid of the FileModel if possible and forget about it
                        if (this.mEditingFileModel is IDisposable)
                        {
                            ((IDisposable)this.mEditingFileModel).Dispose();
                        }
                        this.mEditingFileModel = null;
                    }

                    if (this.mSavedFileModel != null)
                    {
                        // Get rid of the FileModel if possible and forget about it
                        if (this.mSavedFileModel is IDisposable)
                        {
                            ((IDisposable)this.mSavedFileModel).Dispose();
                        }
                        this.mSavedFileModel = null;
                    }

					if(this.mUndoManager != null)
					{
						if(this.mUndoManager != null) { this.mUndoManager.Dispose(); }
						this.mUndoManager = null;
					}

                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        #endregion

		#region IOleCommandTarget Methods
		/// <summary>
		/// Only the undo and redo commands of the standard set are handed to the undo manager, and
		/// only when the model is undoable; all others report not supported. Only the first command
		/// in the array is checked.
		/// </summary>
		public virtual int QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
		{
			if (Guid.Empty == pguidCmdGroup)
			{
				return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_UNKNOWNGROUP;
			}

			if (prgCmds == null)
			{
				throw new ArgumentNullException("prgCmds");
			}

			if (prgCmds.Length == 0)
			{
				throw new ArgumentException("prgCmds");
			}

			if (pguidCmdGroup == VSConstants.GUID_VSStandardCommandSet97 && (prgCmds[0].cmdID == (uint)VSConstants.VSStd97CmdID.Undo ||
				 prgCmds[0].cmdID == (uint)VSConstants.VSStd97CmdID.MultiLevelUndo ||
				 prgCmds[0].cmdID == (uint)VSConstants.VSStd97CmdID.MultiLevelUndoList ||
				 prgCmds[0].cmdID == (uint)VSConstants.VSStd97CmdID.Redo ||
				 prgCmds[0].cmdID == (uint)VSConstants.VSStd97CmdID.MultiLevelRedo ||
				 prgCmds[0].cmdID == (uint)VSConstants.VSStd97CmdID.MultiLevelRedoList))
			{
				if (this.mIsUndoableFileModel && mUndoManager != null)
				{
					return mUndoManager.QueryStatus(ref pguidCmdGroup, cCmds, prgCmds, pCmdText);
				}
			}

			return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
		}

		/// <summary>
		/// Sends the undo and redo commands to the IDE undo manager, which calls UndoUnit.Do on the
		/// matching entry.
		/// </summary>
		public virtual int Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
		{
			if (Guid.Empty == pguidCmdGroup)
			{
				return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_UNKNOWNGROUP;
			}

			
			if (pguidCmdGroup == VSConstants.GUID_VSStandardCommandSet97 && (nCmdID == (uint)VSConstants.VSStd97CmdID.Undo ||
				 nCmdID == (uint)VSConstants.VSStd97CmdID.MultiLevelUndo ||
				 nCmdID == (uint)VSConstants.VSStd97CmdID.MultiLevelUndoList ||
				 nCmdID == (uint)VSConstants.VSStd97CmdID.Redo ||
				 nCmdID == (uint)VSConstants.VSStd97CmdID.MultiLevelRedo ||
				 nCmdID == (uint)VSConstants.VSStd97CmdID.MultiLevelRedoList))
			{
				if (this.mIsUndoableFileModel && mUndoManager != null)
				{
					return mUndoManager.Exec(ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
				}
			}

			return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
		}
		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(params string[] propertyNames)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null && propertyNames != null)
			{
				foreach (string propertyName in propertyNames)
				{
					handler(this, new PropertyChangedEventArgs(propertyName));
				}
			}
		}
		#endregion
	}
}
