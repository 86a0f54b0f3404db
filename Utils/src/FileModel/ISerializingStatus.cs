namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel
{
    /// <summary>
    ///     Defines a serializing status.
    /// </summary>
    public interface ISerializingStatus
    {
        /// <summary>
        ///     Gets a value indicating whether the current text document of Visual Studio is serializing.
        /// </summary>
        bool IsSerializing { get; }
    }
}
