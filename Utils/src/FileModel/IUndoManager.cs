using System;
using System.Linq;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel
{
    /// <summary>
    ///     Defines a undo manager.
    /// </summary>
    public interface IUndoManager
    {
        /// <summary>
        ///     Occurs when adding an IUndoItem to the top of undo stack.
        /// </summary>
        event EventHandler<UndoManagerEventArgs> UndoStackAdded;
        /// <summary>
        ///     Occurs when making an IUndoItem unavailable.
        /// </summary>
        event EventHandler<UndoManagerEventArgs> UndoStackDiscarded;
        /// <summary>
        ///     Occurs when clearing the empty undo stack.
        /// </summary>
        event EventHandler UndoStackCleared;
        /// <summary>
        ///     Occurs when adding an IUndoItem to the top of redo stack.
        /// </summary>
        event EventHandler<UndoManagerEventArgs> RedoStackAdded;
        /// <summary>
        ///     Occurs when making an IUndoItem unavailable.
        /// </summary>
        event EventHandler<UndoManagerEventArgs> RedoStackDiscarded;
        /// <summary>
        ///     Occurs when clearing the redo stack.
        /// </summary>
        event EventHandler<RedoStackClearedEventArgs> RedoStackCleared;

        /// <summary>
        ///     Gets a value indicating whether changes which have not been written 
        ///     to the underlying storage have been made to the object implementing this interface.
        /// </summary>
        bool IsDirty { get; }

        /// <summary>
        ///     Gets a value indicating if undo is being performed.
        /// </summary>
        bool IsInUndo { get; }

        /// <summary>
        ///     Gets a value indicating if redo is being performed.
        /// </summary>
        bool IsInRedo { get; }
    
        /// <summary>
        ///     Gets a value indicating if redo OR undo is being performed.
        /// </summary>
        bool IsInUndoOrRedo { get; }

        /// <summary>
        ///     Opens a context for creating of a new undo unit.
        /// </summary>
        /// <param name="name">The name of the operation.</param>
        /// <returns>A <see cref="IDisposable"/> which must be disposed to finish the new undo unit.</returns>
        IDisposable BeginCompositeUndoContext(string name);

        /// <summary>
        ///     Adds an undo item to the undo manager.
        /// </summary>
        /// <param name="undoItem">The undo item.</param>
        void Add(IUndoItem undoItem);

        /// <summary>
        ///     Roles back the store of undo item.
        /// </summary>
        /// <param name="undoItemId">The undo item identifier.</param>
        void Undo(Guid undoItemId);

        /// <summary>
        ///     Re-dos the re-do item.
        /// </summary>
        /// <param name="redoItemId">The redo item identifier.</param>
        void Redo(Guid redoItemId);

        /// <summary>
        ///     Marks as the current state as saved state. 
        /// </summary>
        /// <remarks>Gets called from <see cref="IFileModel"/> after the current file model was save to the underlying file storage.</remarks>
        void MarkAsClean();

        /// <summary>
        ///     Flushes all pending undo data.
        /// </summary>
        void Flush();
    }
}
