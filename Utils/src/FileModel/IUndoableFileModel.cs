namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel
{
    /// <summary>
    ///     Defines a un/redoable file model.
    /// </summary>
    public interface IUndoableFileModel : IFileModel
    {
        /// <summary>
        ///     Gets or sets the <see cref="IUndoManager"/> of the file model.
        /// </summary>
        IUndoManager UndoManager { get; set; }
    }
}
