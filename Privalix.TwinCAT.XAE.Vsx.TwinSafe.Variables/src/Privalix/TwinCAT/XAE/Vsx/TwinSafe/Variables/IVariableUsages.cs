namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables
{
    using System.Collections.Generic;

    /// <summary>
    /// A collection of usages of variables
    /// </summary>
    public interface IVariableUsages
    {
        /// <summary>
        /// Gets the variable the usages belong to
        /// </summary>
        IVariable Variable { get; }

        /// <summary>
        /// Gets the variable target used by the usages
        /// </summary>
        IVariable TargetVariable { get; }

        /// <summary>
        /// Gets the variable source used by the usages
        /// </summary>
        IVariable SourceVariable { get; }

        /// <summary>
        /// Gets all variable usages in here
        /// </summary>
        IEnumerable<IVariableUsage> Usages { get; }

        /// <summary>
        /// Gets a value indicating whether or not the variable usages are usages or assignments
        /// </summary>
        bool IsUsage { get; }

        /// <summary>
        /// Gets a value indicating whether or not the variable usages are indeed assignments
        /// </summary>
        bool IsAssignment { get; }

        /// <summary>
        /// Adds an FB port usage to the appropriate collection.
        /// </summary>
        /// <param name="fbPortSpecifier">the FB port specifier</param>
        /// <returns><c>true</c> if the usage was added successfully; otherwise, <c>false</c></returns>
        bool AddUsage(IFbPortSpecifier fbPortSpecifier);

        /// <summary>
        /// Adds an group port usage to the appropriate collection.
        /// </summary>
        /// <param name="groupPortSpecifier">the group port specifier</param>
        /// <returns><c>true</c> if the usage was added successfully; otherwise, <c>false</c></returns>
        bool AddUsage(IGroupPortSpecifier groupPortSpecifier);

        /// <summary>
        /// Adds an alias device IO pin usage to the appropriate collection.
        /// </summary>
        /// <param name="aliasDeviceIoSpecifier">the alias device IO pin specifier</param>
        /// <returns><c>true</c> if the usage was added successfully; otherwise, <c>false</c></returns>
        bool AddUsage(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier);

        /// <summary>
        /// Removes an FB port usage from this variable.
        /// </summary>
        /// <param name="fbPortSpecifier">the FB port specifier</param>
        /// <returns><c>true</c> if the usage was removed successfully; otherwise, <c>false</c></returns>
        bool RemoveUsage(IFbPortSpecifier fbPortSpecifier);

        /// <summary>
        /// Removes a group port usage from this variable.
        /// </summary>
        /// <param name="groupPortSpecifier">the group port specifier</param>
        /// <returns><c>true</c> if the usage was removed successfully; otherwise, <c>false</c></returns>
        bool RemoveUsage(IGroupPortSpecifier groupPortSpecifier);

        /// <summary>
        /// Removes an alias device IO pin usage from this variable.
        /// </summary>
        /// <param name="aliasDeviceIoSpecifier">the alias device IO pin address</param>
        /// <returns><c>true</c> if the usage was removed successfully; otherwise, <c>false</c></returns>
        bool RemoveUsage(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier);

        /// <summary>
        /// Removes the specified usage
        /// </summary>
        /// <param name="usage">The variable usage</param>
        /// <returns><c>True</c> if the remove operation was successful; otherwise, <c>false</c></returns>
        bool RemoveUsage(IVariableUsage usage);
    }
}
