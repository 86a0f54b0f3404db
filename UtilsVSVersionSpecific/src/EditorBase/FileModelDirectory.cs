/*
 * Tracks, for one project, the file model of each file node that IsFileModelNode accepts, together
 * with separate cloned copies handed out for editing. The saved list is filled at construction by
 * walking the whole hierarchy and is kept in step through Add, Remove and Move. GetFileModel with
 * forEdit clones a saved entry into the editing list, where the copy stays until EndEdit. SaveAs
 * writes only editing copies; when the target is the item's own file, it reloads the saved model
 * from disk and raises ItemSaved. Entries are found by item id or by model reference, and
 * EntryRequest chooses which list is searched.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.VisualStudio.Project;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase
{
    public abstract class FileModelDirectory<T> : IFileModelDirectory
        where T : class, IFileModel, new()
    {
        /// <summary>
        /// The saved list has one entry per known item, including items whose load returned null.
        /// The editing list holds at most one clone per item id, because GetFileModel reuses an
        /// existing copy.
        /// </summary>
        private List<Entry> mEntriesSaved, mEntriesEditing;

        public event EventHandler<FileModelDirectoryItemReloadedEventArgs> ItemReloaded;
        public event EventHandler<FileModelDirectoryItemAddedEventArgs> ItemAdded;
        public event EventHandler<FileModelDirectoryItemRemovedEventArgs> ItemRemoved;
        public event EventHandler<FileModelDirectoryItemSavedEventArgs> ItemSaved;
        public event EventHandler<FileModelDirectoryItemRenamedEventArgs> ItemRenamed;

        public ProjectNode ProjectNode { get; protected set; }

        protected IEnumerable<Entry> EntriesSaved { get { return mEntriesSaved; } }
        protected IEnumerable<Entry> EntriesEditing { get { return mEntriesEditing; } }

        /// <summary>
        /// Initialize runs the abstract IsFileModelNode and LoadFileModel from this base
        /// constructor, so derived overrides run before the derived constructor body.
        /// </summary>
        public FileModelDirectory(ProjectNode projectNode)
        {
            ProjectNode = projectNode;
            Initialize();
        }

        private void Initialize()
        {
            // Building the List runs the lazy iterator to the end, so every file is loaded during
            // construction.
            mEntriesSaved = new List<Entry>(Initialize(ProjectNode, recursive: true));
            mEntriesEditing = new List<Entry>();
        }

        /// <summary>
        /// Depth-first walk: a node is yielded before its descendants, and children follow sibling
        /// order. An accepted node yields an entry even if LoadFileModel returns null, leaving
        /// FileModel null as a failed load that Add can later retry. With recursive false, the loop
        /// condition skips all children.
        /// </summary>
        private IEnumerable<Entry> Initialize(HierarchyNode node, bool recursive)
        {
            if(node != null)
            {
                FileNode file = node as FileNode;
                if (file != null && IsFileModelNode(file))
                {
                    Entry element = new Entry();
                    element.FileNode = file;
                    T fileModel = LoadFileModel(file);
                    if (fileModel != null)
                    {
                        element.FileModel = fileModel;
                    }

                    yield return element;
                }

                HierarchyNode child = node.FirstChild;
                while (child != null && recursive)
                {
                    foreach (Entry entry in Initialize(child, recursive))
                    {
                        if (entry != null)
                        {
                            yield return entry;
                        }
                    }
                    child = child.NextSibling;
                }
            }
        }

        protected abstract bool IsFileModelNode(FileNode candidate);
        protected abstract T LoadFileModel(FileNode candidate);
        protected abstract T ReloadFileModel(T fileModel, FileNode candidate);
        protected abstract void SaveFileModel(T fileModel, string filename);
        public abstract void AdaptTemplate(string filename);
        public abstract string CreateUniqueNewFilename(HierarchyNode parent);

        public T GetFileModel(FileNode node)
        {
            return GetFileModel(node, false);
        }

        public T GetFileModel(FileNode node, bool forEdit)
        {
            if (node == null)
            {
                return null;
            }
            return GetFileModel(node.ID, forEdit);
        }

        public T GetFileModel(uint itemId)
        {
            return GetFileModel(itemId, false);
        }

        /// <summary>
        /// Without a saved entry the result is null even for edit. The first forEdit request clones
        /// the saved entry, and later requests return that same copy. For example, GetFileModel(5,
        /// true) twice gives one object, distinct from the model GetFileModel(5) returns.
        /// </summary>
        public T GetFileModel(uint itemId, bool forEdit)
        {
            T fileModel = default(T);
            Entry entry = GetEntry(itemId, EntryRequest.SavedOnly);
            if (entry != null)
            {
                if (forEdit)
                {
                    Entry entryForEdit = GetEntry(itemId, EntryRequest.EditingOnly);
                    if (entryForEdit == null)
                    {
                        // Clone copies the model through ICloneable, so a non-null model of type T
                        // must implement it or this throws InvalidCastException.
                        entryForEdit = (Entry)entry.Clone();
                        mEntriesEditing.Add(entryForEdit);
                    }

                    fileModel = entryForEdit.FileModel;
                }
                else
                {
                    fileModel = entry.FileModel;
                }
            }
            return fileModel;
        }

        /// <summary>
        /// Searching editing entries first makes the lookup work for both an editing copy and a
        /// saved model.
        /// </summary>
        public FileNode GetFileNode(T fileModel)
        {
            FileNode node = null;
            Entry entry = GetEntry(fileModel, EntryRequest.EditingBeforeSaved);
            if (entry != null)
            {
                node = entry.FileNode;
            }
            return node;
        }

        protected Entry GetEntry(uint itemId)
        {
            return GetEntry(itemId, EntryRequest.SavedOnly);
        }

        /// <summary>
        /// One entry per saved item as the request asks (EditingBeforeSaved: the editing copy where
        /// there is one); with loadedFileModelAndName only the entries whose model loaded and whose
        /// node is there, otherwise only those whose model failed to load.
        /// </summary>
        protected IEnumerable<Entry> GetEntriesPrefiltered(EntryRequest request = EntryRequest.Stored, bool loadedFileModelAndName = true)
        {
            if (request > EntryRequest.EditingBeforeSaved)
            {
                throw new NotImplementedException(String.Format("request={0}", request));
            }

            // For the other requests, each saved entry is mapped through GetEntry, so results keep
            // the saved order and an editing copy replaces its saved entry.
            IEnumerable<Entry> entries = request == EntryRequest.EditingOnly
                ? mEntriesEditing
                : mEntriesSaved.Select(saved => GetEntry(saved.ItemId, request)).Where(e => e != null);
            // ToList takes a snapshot, so callers can change the lists while iterating the result.
            return entries.Where(e => loadedFileModelAndName ? e.FileModel != null && e.FileNode != null : e.FileModel == null).ToList();
        }

        protected Entry GetEntry(uint itemId, EntryRequest request)
        {
            // Stored and ReloadedLatest alias the first and third values, so only a value cast
            // from outside 0 to 2 reaches this throw.
            if (request > EntryRequest.EditingBeforeSaved)
            {
                throw new NotImplementedException(String.Format("request={0}", request));
            }

            Entry entry = null;

            if (request == EntryRequest.EditingBeforeSaved || request == EntryRequest.EditingOnly)
            {
                entry = mEntriesEditing.FirstOrDefault(e => e.ItemId == itemId);
                if (entry != null)
                {
                    return entry;
                }
            }

            if (request == EntryRequest.EditingBeforeSaved || request == EntryRequest.SavedOnly)
            {
                entry = mEntriesSaved.FirstOrDefault(e => e.ItemId == itemId);
                if (entry != null)
                {
                    return entry;
                }
            }

            return null;
        }

        /// <summary>
        /// Because T is constrained to class, == here compares references, so only the exact saved
        /// or editing object matches. A null model returns before the request is checked.
        /// </summary>
        protected Entry GetEntry(T fileModel, EntryRequest request)
        {
            if (fileModel == null)
            {
                return null;
            }

            if (request > EntryRequest.EditingBeforeSaved)
            {
                throw new NotImplementedException(String.Format("request={0}", request));
            }

            Entry entry = null;

            if (request == EntryRequest.EditingBeforeSaved || request == EntryRequest.EditingOnly)
            {
                entry = mEntriesEditing.FirstOrDefault(e => e.FileModel == fileModel);
                if (entry != null)
                {
                    return entry;
                }
            }

            if (request == EntryRequest.EditingBeforeSaved || request == EntryRequest.SavedOnly)
            {
                entry = mEntriesSaved.FirstOrDefault(e => e.FileModel == fileModel);
                if (entry != null)
                {
                    return entry;
                }
            }

            return null;
        }

        public void Reload(FileNode node)
        {
            if (node != null)
            {
                Reload(node.ID);
            }
        }

        public void Reload(uint itemId)
        {
            // By id only the saved entry reloads; an editing copy is reached only by passing that
            // copy itself.
            Entry entry = GetEntry(itemId, EntryRequest.SavedOnly);
            Reload(entry);
        }

        public void Reload(T fileModel)
        {
            Entry entry = GetEntry(fileModel, EntryRequest.EditingBeforeSaved);
            Reload(entry);
        }

        private void Reload(Entry entry)
        {
            if(entry != null)
            {
                bool saved = mEntriesSaved.Contains(entry);
                bool editing = mEntriesEditing.Contains(entry);

                // The previous state is cloned before ReloadFileModel receives the current model,
                // so the event's old state stays separate from the object handed to the hook.
                T oldState = entry.FileModel != null
                                        ? (T)((ICloneable)entry.FileModel).Clone()
                                        : default(T);
                T newState = ReloadFileModel(entry.FileModel, entry.FileNode);
                entry.FileModel = newState;
                // Reloading an editing copy replaces its model silently; only saved entries raise
                // ItemReloaded.
                if (saved)
                {
                    OnItemReloaded(entry.FileNode, oldState, newState);
                }
            }
        }

        public void Save(FileNode node)
        {
            if(node == null)
            {
                return;
            }
            Save(node.ID);
        }

        public void Save(uint itemId)
        {
            Entry entry = GetEntry(itemId, EntryRequest.EditingBeforeSaved);
            Save(entry);
        }

        public void Save(T fileModel)
        {
            Entry entry = GetEntry(fileModel, EntryRequest.EditingBeforeSaved);
            Save(entry);
        }

        /// <summary>
        /// Saving by item id or node finds the editing copy where there is one; only a model
        /// obtained for edit is actually written.
        /// </summary>
        private void Save(Entry entry)
        {
            if(entry != null)
            {
                SaveAs(entry, entry.FileNode.Url);
            }
        }

        public void SaveAs(FileNode node, string destination)
        {
            if (node == null)
            {
                return;
            }
            SaveAs(node.ID, destination);
        }

        public void SaveAs(uint itemId, string destination)
        {
            Entry entry = GetEntry(itemId, EntryRequest.EditingBeforeSaved);
            SaveAs(entry, destination);
        }

        public void SaveAs(T fileModel, string destination)
        {
            Entry entry = GetEntry(fileModel, EntryRequest.EditingBeforeSaved);
            SaveAs(entry, destination);
        }

        private void SaveAs(Entry entry, string destination)
        {
            // Entries outside the editing list, including a null entry, are not written at all.
            if (!mEntriesEditing.Contains(entry))
            {
                return;
            }

            // Saving onto the item's own file suppresses the node's file change handling during
            // the write, and the finally block turns it back on even if SaveFileModel throws.
            bool blockItemAddedEvent = NativeMethods.IsSamePath(entry.FileNode.Url, destination);
            if (blockItemAddedEvent)
            {
                entry.FileNode.IgnoreItemFileChanges(true);
            }
            try
            {
                SaveFileModel(entry.FileModel, destination);
            }
            finally
            {
                if (blockItemAddedEvent)
                {
                    entry.FileNode.IgnoreItemFileChanges(false);
                }
            }

            // Only a save onto the item's own file refreshes the saved entry and raises ItemSaved.
            // A save elsewhere just writes the file, and the editing copy stays listed until
            // EndEdit.
            if (blockItemAddedEvent)
            {
                Entry savedEntry = GetEntry(entry.ItemId, EntryRequest.SavedOnly);
                // The clone keeps the pre-save model as the event's old state, while the saved
                // entry receives the model reloaded from disk.
                Entry oldSavedEntry = (Entry)savedEntry.Clone();

                T newFileModel = ReloadFileModel(savedEntry.FileModel, savedEntry.FileNode);
                savedEntry.FileModel = newFileModel;
                OnItemSaved(entry.FileNode, oldSavedEntry.FileModel, savedEntry.FileModel);
            }
        }

        public void EndEdit(FileNode node)
        {
            if(node == null)
            {
                return;
            }
            EndEdit(node.ID);
        }

        public void EndEdit(uint itemId)
        {
            Entry entry = GetEntry(itemId, EntryRequest.EditingOnly);
            EndEdit(entry);
        }

        public void EndEdit(T fileModel)
        {
            Entry entry = GetEntry(fileModel, EntryRequest.EditingOnly);
            EndEdit(entry);
        }

        /// <summary>
        /// Dropping the copy discards unsaved changes; the next forEdit request clones the saved
        /// model afresh.
        /// </summary>
        private void EndEdit(Entry entry)
        {
            if (entry == null)
            {
                return;
            }
            mEntriesEditing.Remove(entry);
        }

        public void Add(FileNode node)
        {
            if (node == null)
            {
                return;
            }

            // An existing saved entry whose load failed gets a second attempt, announced as an
            // added item. No new entry is appended for an item id that is already listed.
            Entry entrySaved = GetEntry(node.ID, EntryRequest.SavedOnly);
            if (entrySaved != null)
            {
                if (entrySaved.FileModel == null)
                {
                    entrySaved.FileModel = LoadFileModel(node);
                    OnItemAdded(node, entrySaved.FileModel);
                }
                return;
            }

            // A new item is listed and announced even when LoadFileModel returns null.
            Entry entry = new Entry();
            entry.FileModel = LoadFileModel(node);
            entry.FileNode = node;
            mEntriesSaved.Add(entry);
            OnItemAdded(node, entry.FileModel);
        }

        /// <summary>
        /// Only the saved entry is removed; an editing copy with the same id stays in the editing
        /// list.
        /// </summary>
        public void Remove(FileNode node)
        {
            if (node == null)
            {
                return;
            }
            Entry entry = GetEntry(node.ID, EntryRequest.SavedOnly);
            if (entry == null)
            {
                return;
            }
            mEntriesSaved.Remove(entry);
            OnItemRemoved(node, entry.FileModel);
        }

        /// <summary>
        /// Both lists are updated because each Entry resolves its FileNode from the id. After the
        /// move, both entries follow the node that now has newItemId.
        /// </summary>
        public void Move(uint oldItemId, uint newItemId)
        {
            Entry savedEntry = GetEntry(oldItemId, EntryRequest.SavedOnly);
            if (savedEntry != null)
            {
                savedEntry.ItemId = newItemId;
            }
            Entry editingEntry = GetEntry(oldItemId, EntryRequest.EditingOnly);
            if (editingEntry != null)
            {
                editingEntry.ItemId = newItemId;
            }
        }

        #region Event Methods

        /// <summary>
        /// Listeners are notified before the node's icon and source-control state are redrawn; the
        /// handler is copied to a local so it cannot change between the check and the call.
        /// </summary>
        protected virtual void OnItemReloaded(FileNode node, T oldState, T newState)
        {
            EventHandler<FileModelDirectoryItemReloadedEventArgs> eh = ItemReloaded;
            if (eh != null)
            {
                eh(this, new FileModelDirectoryItemReloadedEventArgs(node, oldState, newState));
            }

            if (node != null)
            {
                node.ReDraw(UIHierarchyElement.Icon | UIHierarchyElement.SccState);
            }
        }
        protected virtual void OnItemAdded(FileNode node, T added)
        {
            EventHandler<FileModelDirectoryItemAddedEventArgs> eh = ItemAdded;
            if (eh != null)
            {
                eh(this, new FileModelDirectoryItemAddedEventArgs(node, added));
            }
        }
        protected virtual void OnItemRemoved(FileNode node, T removed)
        {
            EventHandler<FileModelDirectoryItemRemovedEventArgs> eh = ItemRemoved;
            if (eh != null)
            {
                eh(this, new FileModelDirectoryItemRemovedEventArgs(node, removed));
            }
        }
        /// <summary>
        /// Unlike a reload, a save redraws only the node's icon.
        /// </summary>
        protected virtual void OnItemSaved(FileNode node, T oldState, T newState)
        {
            EventHandler<FileModelDirectoryItemSavedEventArgs> eh = ItemSaved;
            if (eh != null)
            {
                eh(this, new FileModelDirectoryItemSavedEventArgs(node, oldState, newState));
            }

            if (node != null)
            {
                node.ReDraw(UIHierarchyElement.Icon);
            }
        }
        protected virtual void OnItemRenamed(FileNode node, T renamed, string oldName, string newName)
        {
            EventHandler<FileModelDirectoryItemRenamedEventArgs> eh = ItemRenamed;
            if (eh != null)
            {
                eh(this, new FileModelDirectoryItemRenamedEventArgs(node, renamed, oldName, newName));
            }
        }

        #endregion Event Methods

        #region IFileModelDirectory

        object IFileModelDirectory.GetFileModel(FileNode node)
        {
            return GetFileModel(node);
        }

        object IFileModelDirectory.GetFileModel(FileNode node, bool forEdit)
        {
            return GetFileModel(node, forEdit);
        }

        object IFileModelDirectory.GetFileModel(uint itemId)
        {
            return GetFileModel(itemId);
        }

        object IFileModelDirectory.GetFileModel(uint itemId, bool forEdit)
        {
            return GetFileModel(itemId, forEdit);
        }

        /// <summary>
        /// Null is passed on as default(T), which finds no entry, so Reload, Save, SaveAs and
        /// EndEdit all do nothing for it. Any other non-T object throws InvalidCastException.
        /// </summary>
        void IFileModelDirectory.Reload(object fileModel)
        {
            if(fileModel is T)
            {
                T typedFileModel = fileModel as T;
                Reload(typedFileModel);
                return;
            }
            if(fileModel == null)
            {
                Reload(default(T));
                return;
            }
            throw new InvalidCastException();
        }

        void IFileModelDirectory.Save(object fileModel)
        {
            if (fileModel is T)
            {
                T typedFileModel = fileModel as T;
                Save(typedFileModel);
                return;
            }
            if (fileModel == null)
            {
                Save(default(T));
                return;
            }
            throw new InvalidCastException();
        }

        void IFileModelDirectory.SaveAs(object fileModel, string destination)
        {
            if (fileModel is T)
            {
                T typedFileModel = fileModel as T;
                SaveAs(typedFileModel, destination);
                return;
            }
            if (fileModel == null)
            {
                SaveAs(default(T), destination);
                return;
            }
            throw new InvalidCastException();
        }

        void IFileModelDirectory.EndEdit(object fileModel)
        {
            if (fileModel is T)
            {
                T typedFileModel = fileModel as T;
                EndEdit(typedFileModel);
                return;
            }
            if (fileModel == null)
            {
                EndEdit(default(T));
                return;
            }
            throw new InvalidCastException();
        }

        #endregion IFileModelDirectory

        #region Entry

        /// <summary>
        /// An entry stores the project and item id instead of a node reference. FileNode is
        /// resolved on every read, so it becomes null once the id no longer names a FileNode.
        /// </summary>
        protected class Entry : ICloneable
        {
            private uint mItemId;

            /// <summary>
            /// Without a project, the id reads as 0. For example, setting FileNode to null stores
            /// uint.MaxValue, yet ItemId returns 0.
            /// </summary>
            public uint ItemId
            {
                get
                {
                    if(ProjectNode == null)
                    {
                        return 0;
                    }
                    return mItemId;
                }
                internal set { mItemId = value; }
            }
            public ProjectNode ProjectNode { get; private set; }
            public FileNode FileNode
            {
                get
                {
                    if (ProjectNode == null)
                    {
                        return null;
                    }
                    return ProjectNode.NodeFromItemId(ItemId) as FileNode;
                }
                set
                {
                    if (value != null && value.ProjectMgr != null)
                    {
                        ProjectNode = value.ProjectMgr;
                        ItemId = value.ID;
                    }
                    else
                    {
                        ProjectNode = null;
                        ItemId = uint.MaxValue;
                    }
                }
            }
            public T FileModel { get; set; }

            /// <summary>
            /// The clone shares the project and id but holds its own model from the model's Clone,
            /// so edits to the copy leave the saved model unchanged.
            /// </summary>
            public virtual object Clone()
            {
                Entry clone = new Entry();
                clone.CopyFrom(this);
                return clone;
            }

            public virtual void CopyFrom(Entry copyFrom)
            {
                ProjectNode = copyFrom.ProjectNode;
                ItemId = copyFrom.ItemId;
                FileModel = copyFrom.FileModel != null
                                        ? (T)((ICloneable)copyFrom.FileModel).Clone()
                                        : default(T);
            }
        }

        #endregion Entry

        #region EntryType

        /// <summary>
        /// Stored and ReloadedLatest are alias names for SavedOnly and EditingBeforeSaved, not
        /// further cases.
        /// </summary>
        protected enum EntryRequest
        {
            SavedOnly,
            EditingOnly,
            EditingBeforeSaved,
            Stored = SavedOnly,
            ReloadedLatest = EditingBeforeSaved,
        }

        #endregion EntryType
    }
    
}
