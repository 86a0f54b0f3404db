using System;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel
{
    /// <summary>
    ///     Defines an undo item.
    /// </summary>
    public interface IUndoItem
    {
        /// <summary>
        ///     Gets the name of the undo operation.
        /// </summary>
        string Name { get; }
        
        /// <summary>
        ///     Gets the id of the undo item.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        ///     Gets the undo action.
        /// </summary>
        Action UndoAction { get; }

        /// <summary>
        ///     Gets the redo action.
        /// </summary>
        Action RedoAction { get; }

        /// <summary>
        ///     Determines whether the specified undo item can be merged with this undo item.
        /// </summary>
        /// <param name="item">The undo item.</param>
        /// <returns>
        ///   <c>true</c> there the items can be merged; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>Currently the last added item is used to trigger the merge operation.</remarks>
        bool CanMergeWith(IUndoItem item);

        /// <summary>
        ///     Merges the specified undo item with this undo item.
        /// </summary>
        /// <param name="item">The undo item.</param>
        void MergeWith(IUndoItem item);
    }
}
