namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase
{
    using System;
    using Microsoft.VisualStudio.Project;

    /// <summary>
    /// Defines an object that wraps and manages FileModels.
    /// </summary>
    public interface IFileModelDirectory
    {
        /// <summary>
        /// Raised when a file model is reloaded from its file.
        /// </summary>
        event EventHandler<FileModelDirectoryItemReloadedEventArgs> ItemReloaded;
        event EventHandler<FileModelDirectoryItemAddedEventArgs> ItemAdded;
        event EventHandler<FileModelDirectoryItemRemovedEventArgs> ItemRemoved;
        event EventHandler<FileModelDirectoryItemSavedEventArgs> ItemSaved;
        event EventHandler<FileModelDirectoryItemRenamedEventArgs> ItemRenamed;

        /// <summary>
        /// The ProjectNode that owns the FileModelDirectory.
        /// </summary>
        ProjectNode ProjectNode { get; }

        #region FileModel Methods
        /// <summary>
        /// Retrieves a FileModel object from the cache (will load it from the file if required).
        /// </summary>
        object GetFileModel(FileNode node);

        /// <summary>
        /// Retrieves a FileModel object from the cache (it must have been loaded prior or the method will fail).  Options to edit or read-only.
        /// </summary>
        object GetFileModel(FileNode node, bool forEdit);

        /// <summary>
        /// Retrieves a FileModel object from the cache, using the ItemId (will load it from the file if required).
        /// </summary>
        object GetFileModel(uint itemId);

        /// <summary>
        /// Retrieves a FileModel object from the cache, using the ItemId (it must have been loaded prior or the method will fail).  Options to edit or read-only.
        /// </summary>
        object GetFileModel(uint itemId, bool forEdit);

        /// <summary>
        /// Reloads the FileModel# specified by the FileNode, from the file.
        /// </summary>
        void Reload(FileNode node);

        /// <summary>
        /// Reloads the FileModel# specified by the ItemId, from the file.
        /// </summary>
        void Reload(uint itemId);

        /// <summary>
        /// Reloads the given FileModel# from the file.
        /// </summary>
        void Reload(object fileModel);

        /// <summary>
        /// Saves the FileModel# specified by the FileNode, to the file.
        /// </summary>
        void Save(FileNode node);

        /// <summary>
        /// Saves the FileModel# specified by the ItemId, to the file.
        /// </summary>
        void Save(uint itemId);

        /// <summary>
        /// Saves the given FileModel#, to the file.
        /// </summary>
        void Save(object fileModel);

        /// <summary>
        /// Saves the FileModel# specified by the FileNode, to the given file.
        /// </summary>
        void SaveAs(FileNode node, string destination);

        /// <summary>
        /// Saves the FileModel# specified by the ItemId, to the given file.
        /// </summary>
        void SaveAs(uint itemId, string destination);

        /// <summary>
        /// Saves the given FileModel#, to the given file.
        /// </summary>
        void SaveAs(object fileModel, string destination);

        /// <summary>
        /// Ends editing the FileModel# specified by the FileNode.
        /// </summary>
        void EndEdit(FileNode node);

        /// <summary>
        /// Ends editing the FileModel# specified by the ItemId.
        /// </summary>
        void EndEdit(uint itemId);

        /// <summary>
        /// Ends editing the given FileModel#.
        /// </summary>
        void EndEdit(object fileModel);

        /// <summary>
        /// Update an add from template to make sure it has all the same elements as the updated template
        /// </summary>
        /// <remarks>This method is provided because a project can hold along side normal source files, any necessary templates. 
        /// The project references the templates but does not use them while they are in the project. When a template is added to the project 
        /// as a source file, it must be updated to include all aspects of the newest version of the template. This method provides that 
        /// ability. If a new plc054b.xtp was released that contains a new hwsub type it makes sense that anyone adding a template should
        /// also get the new hwsub type.</remarks>
        void AdaptTemplate(string filename);
        #endregion

        #region FileNode Methods ****************
        /// <summary>
        /// Adds to the FileModelDirectory the file specified by the FileNode.
        /// </summary>
        void Add(FileNode node);

        /// <summary>
        /// Removes from the FileModelDirectory the file specified by the FileNode.
        /// </summary>
        void Remove(FileNode node);

        /// <summary>
        /// Updates the FileModelDirectory after a file has had its ItemId changed (e.g. Solution rearranged, file added/removed).
        /// </summary>
        void Move(uint oldItemId, uint newItemId);
        #endregion
    }
}
