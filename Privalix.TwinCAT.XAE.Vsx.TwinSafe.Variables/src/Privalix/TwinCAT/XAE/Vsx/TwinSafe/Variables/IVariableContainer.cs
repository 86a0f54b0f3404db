namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Variable container
    /// </summary>
    public interface IVariableContainer
    {
        /// <summary>
        /// Is raised when the container's name changes
        /// </summary>
        event EventHandler<VariableContainerNameChangedEventArgs> VariableContainerNameChanged;

        /// <summary>
        /// Gets the container's unique id
        /// </summary>
        Guid Id { get; }
        
        /// <summary>
        /// Gets the container's scope
        /// </summary>
        VariableScope Scope { get; }

        /// <summary>
        /// Gets the container's name
        /// </summary>
        string VariableContainerName { get; }

        /// <summary>
        /// Gets an enumerable containing all variables in this variable container
        /// </summary>
        IEnumerable<IVariable> Variables { get; }

        /// <summary>
        /// Indicates whether a new variable can be added or not 
        /// </summary>
        /// <returns><c>true</c> if a new variable can be added; otherwise, <c>false</c></returns>
        bool CanAddNewVariable();

        /// <summary>
        /// Adds a new variable
        /// </summary>
        /// <returns>the newly created variable</returns>
        IVariable AddNewVariable();

        /// <summary>
        /// Indicates whether a variable can be removed or not. This is depending on control's configuration.
        /// </summary>
        /// <param name="variable">The variable</param>
        /// <returns><c>true</c> if the variable can be removed; otherwise, <c>false</c></returns>
        bool CanRemoveVariable(IVariable variable);

        /// <summary>
        /// Removes a variable from the variable container
        /// </summary>
        /// <param name="variable">the variable to be removed</param>
        /// <returns><c>true</c> if the variable was removed; otherwise, <c>false</c></returns>
        bool RemoveVariable(IVariable variable);

        /// <summary>
        /// Indicates whether it is possible to clean up unused variables or not
        /// </summary>
        /// <returns><c>true</c> if unused variables can be cleaned up; otherwise, <c>false</c></returns>
        bool CanCleanupUnusedVariables();

        /// <summary>
        /// Removes all unused variables from the container regardless the variable's scope
        /// </summary>
        void CleanupUnusedVariables();
    }
}
