namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling
{
    using System.Collections.Generic;
    using Microsoft.VisualStudio.Shell;

    /// <summary>
    /// Untyped form, so callers can use a converter without knowing its result type.
    /// </summary>
    public interface IErrorListHandlerConverter
    {
        /// <summary>
        /// Gets or sets the filter taskerrorcategories.
        /// </summary>
        ICollection<TaskErrorCategory> FilterTaskErrorCategories { get; set; }

        /// <summary>
        /// Expands a given errorListHandler's info into a new object.
        /// </summary>
        object Convert(ErrorListHandler errorListHandler);
    }

    /// <summary>
    /// Defines an object that can expand an ErrorListHandler's info into a new object.
    /// </summary>
    public interface IErrorListHandlerConverter<T> : IErrorListHandlerConverter
    {
        /// <summary>
        /// Expands a given errorListHandler's info into a new object.
        /// </summary>
        new T Convert(ErrorListHandler errorListHandler);
    }
}
