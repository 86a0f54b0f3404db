using System;
using System.Linq;
using System.IO;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.FileModel
{
    /// <summary>
    ///     Defines a file model.
    /// </summary>
    public interface IFileModel : ICloneable
    {
        /// <summary>
        ///     Gets or sets the callback method to check whether the file model can be changed.
        /// </summary>
        /// <remarks>If the callback is not set, changes are allowed in all cases.</remarks>
        Func<bool> QueryCanChangeCallback { get; set; }

        /// <summary>
        ///     Serializes the object instance into a <see cref="MemoryStream"/>.
        /// </summary>
        /// <returns>The <see cref="MemoryStream"/> whith a binary representation of the object instance.</returns>
        MemoryStream SaveToMemoryStream();

        /// <summary>
        ///     Deserializes the object instance from a <see cref="MemoryStream"/>.
        /// </summary>
        /// <param name="memStream">The binary representation of the object instance.</param>
        void LoadFromMemoryStream(MemoryStream memStream);
    }
}
