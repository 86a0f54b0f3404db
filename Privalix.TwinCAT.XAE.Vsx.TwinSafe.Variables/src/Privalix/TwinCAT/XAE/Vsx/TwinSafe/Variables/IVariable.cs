namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables
{
    using System;
    using System.Collections.Generic;
    using FenteFen.SALDesigner.SafetyApplicationLanguage;

    /// <summary>
    /// Variables are part of a variable container and are used by its consumer
    /// </summary>
    public interface IVariable
    {
        /// <summary>
        /// Gets the variable's unique id.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Gets or sets the variable's name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the variable's commenting
        /// </summary>
        string Comment { get; set; }

        /// <summary>
        /// Gets the scope of the variable
        /// </summary>
        VariableScope Scope { get; }

        /// <summary>
        /// Gets the variable container the variable belongs to
        /// </summary>
        IVariableContainer VariableContainer { get; }
        
        /// <summary>
        /// Gets a joint collection of <see cref="SourceUsages"/> and <see cref="TargetUsages"/>
        /// </summary>
        IEnumerable<IVariableUsages> Usages { get; }
        
        /// <summary>
        /// Gets the variable usages providing values using it.
        /// </summary>
        IVariableUsages SourceUsages { get; }
        
        /// <summary>
        /// Gets the variable usages consuming values from it.
        /// </summary>
        IVariableUsages TargetUsages { get; }

        /// <summary>
        /// Gets a value indicating whether the variable is in use or not
        /// </summary>
        bool IsInUse { get; }

        /// <summary>
        /// Gets the online values
        /// </summary>
        OnlineValue OnlineValue { get; }
        
        /// <summary>
        /// Adds an usage of this variable, which provides its values to a FB port
        /// </summary>
        /// <param name="fbPortSpecifier">the FB port specifier for the usage</param>
        /// <returns><c>true</c> if the add operation was successful; otherwise, <c>false</c></returns>
        bool AddUsage(IFbPortSpecifier fbPortSpecifier);

        /// <summary>
        /// Adds an usage of this variable, which provides its values to a group port
        /// </summary>
        /// <param name="groupPortSpecifier">the group port specifier for the usage</param>
        /// <returns><c>true</c> if the add operation was successful; otherwise, <c>false</c></returns>
        bool AddUsage(IGroupPortSpecifier groupPortSpecifier);
        
        /// <summary>
        /// Adds an input usage of this variable
        /// </summary>
        /// <param name="aliasDeviceIoSpecifier">the alias device IO specifier for the usage</param>
        /// <returns><c>true</c> if the add operation was successful; otherwise, <c>false</c></returns>
        bool AddUsage(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier);

        /// <summary>
        /// Removes an usage of this variable, which provides its values to a FB port
        /// </summary>
        /// <param name="fbPortSpecifier">the FB port specifier for the usage</param>
        /// <returns><c>true</c> if the remove operation was successful; otherwise, <c>false</c></returns>
        bool RemoveUsage(IFbPortSpecifier fbPortSpecifier);

        /// <summary>
        /// Removes an usage of this variable, which provides its values to a group port
        /// </summary>
        /// <param name="groupPortSpecifier">the group port specifier for the usage</param>
        /// <returns><c>true</c> if the remove operation was successful; otherwise, <c>false</c></returns>
        bool RemoveUsage(IGroupPortSpecifier groupPortSpecifier);

        /// <summary>
        /// Removes an usage of this variable, which provides its values to an alias device IO pin.
        /// </summary>
        /// <param name="aliasDeviceIoSpecifier">the alias device IO specifier for the usage</param>
        /// <returns><c>true</c> if the remove operation was successful; otherwise, <c>false</c></returns>
        bool RemoveUsage(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier);

        /// <summary>
        /// Removes the specified usage
        /// </summary>
        /// <param name="usage">The usage</param>
        /// <returns><c>True</c> if the remove operation was successful; otherwise, <c>false</c></returns>
        bool RemoveUsage(IVariableUsage usage);

        string GetDisplayName();
    }
}
