/*
 * Event data for file model directory changes: a base class carries the affected hierarchy node,
 * and each change kind adds the models involved. Models are typed as object, so these arguments do
 * not depend on the directory's generic model type.
 */
using System;

using Microsoft.VisualStudio.Project;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase
{
    public class FileModelDirectoryEventArgs : EventArgs
    {
        /// <summary>
        /// The protected setter leaves assignment to the derived constructors.
        /// </summary>
        public HierarchyNode HierarchyNode { get; protected set; }
    }

    /// <summary>
    /// OldItem is a clone taken before reloading, or null if there was no model; NewItem is the
    /// model the reload produced.
    /// </summary>
    public class FileModelDirectoryItemReloadedEventArgs : FileModelDirectoryEventArgs
    {
        public object OldItem { get; private set; }
        public object NewItem { get; private set; }

        public FileModelDirectoryItemReloadedEventArgs(HierarchyNode node, object oldItem, object newItem)
        {
            HierarchyNode = node;
            OldItem = oldItem;
            NewItem = newItem;
        }
    }

    /// <summary>
    /// The added model can be null when loading the file failed.
    /// </summary>
    public class FileModelDirectoryItemAddedEventArgs : FileModelDirectoryEventArgs
    {
        public object AddedItem { get; private set; }

        public FileModelDirectoryItemAddedEventArgs(HierarchyNode node, object addedItem)
        {
            HierarchyNode = node;
            AddedItem = addedItem;
        }
    }

    /// <summary>
    /// Carries the saved model that was dropped from the directory.
    /// </summary>
    public class FileModelDirectoryItemRemovedEventArgs : FileModelDirectoryEventArgs
    {
        public object RemovedItem { get; private set; }

        public FileModelDirectoryItemRemovedEventArgs(HierarchyNode node, object removedItem)
        {
            HierarchyNode = node;
            RemovedItem = removedItem;
        }
    }

    /// <summary>
    /// OldItem is the saved model from before the write, and NewItem is the model reloaded from the
    /// file just written. Unlike the reload arguments, both have public setters, so a handler can
    /// replace them for handlers invoked after it.
    /// </summary>
    public class FileModelDirectoryItemSavedEventArgs : FileModelDirectoryEventArgs
    {
        public object OldItem { get; set; }
        public object NewItem { get; set; }

        public FileModelDirectoryItemSavedEventArgs(HierarchyNode node, object oldItem, object newItem)
        {
            HierarchyNode = node;
            OldItem = oldItem;
            NewItem = newItem;
        }
    }

    /// <summary>
    /// Holds the affected model together with its names before and after the rename.
    /// </summary>
    public class FileModelDirectoryItemRenamedEventArgs : FileModelDirectoryEventArgs
    {
        public object RenamedItem { get; set; }
        public string OldName { get; set; }
        public string NewName { get; set; }

        public FileModelDirectoryItemRenamedEventArgs(HierarchyNode node, object renamedItem, string oldName, string newName)
        {
            HierarchyNode = node;
            RenamedItem = renamedItem;
            OldName = oldName;
            NewName = newName;
        }
    }
}
