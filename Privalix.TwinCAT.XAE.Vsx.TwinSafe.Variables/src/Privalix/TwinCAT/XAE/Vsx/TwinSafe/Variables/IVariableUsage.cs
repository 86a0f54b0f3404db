namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables
{
    using System.Collections.Generic;
    using FenteFen.SALDesigner.SafetyApplicationLanguage;

    /// <summary>
    /// An usage of a particular variable
    /// </summary>
    public interface IVariableUsage
    {
        /// <summary>
        /// Gets the VariableUsages containing this VariableUsage
        /// </summary>
        IVariableUsages VariableUsages { get; }
        
        /// <summary>
        /// Gets the display name of this variable usage
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets a value indicating whether or not the usage targets a port
        /// </summary>
        bool IsUsage { get; }

        /// <summary>
        /// Gets a value indicating whether or not the usage provides a value
        /// </summary>
        bool IsAssignment { get; }

        /// <summary>
        /// Gets the object this IVariableUser is representing
        /// </summary>
        object UsingObject { get; }

        /// <summary>
        /// Gets the online values
        /// </summary>
        OnlineValue OnlineValue { get; }

        /// <summary>
        /// Gets all counter parts for the assigned/used variables
        /// </summary>
        IEnumerable<IVariableUsage> GetCounterParts();

        /// <summary>
        /// Get the typed counter parts
        /// </summary>
        /// <typeparam name="T">type of result object</typeparam>
        /// <returns>typed counter parts</returns>
        IEnumerable<T> GetCounterParts<T>() where T : IVariableUsage;
    }
}
