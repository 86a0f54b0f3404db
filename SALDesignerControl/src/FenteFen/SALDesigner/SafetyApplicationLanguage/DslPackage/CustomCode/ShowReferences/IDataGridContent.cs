/*
 * Defines how an item supplies grid headers and one row of cell texts, along with the kinds of
 * variable reference the grid can show. Each kind carries a localized description that is looked
 * up by resource key through the Resources type.
 */
using System.Collections.Generic;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System.Globalization;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.ShowReferences
{
    public interface IDataGridContent
    {
        List<string> GetHeaders();
        /// <summary>
        /// The row is built on each call, so the same item can be rendered with or without double
        /// quotes and for whichever culture the caller passes.
        /// </summary>
        List<string> GetRow(bool withDoubleQuots, CultureInfo cultureInfo);
    }

    /// <summary>
    /// Values run from 0 to 4 and are set explicitly, so reordering the members does not change the
    /// stored numbers.
    /// </summary>
    public enum VariableType
    {
        [LocalizedDescription("VariableType_LocalReference", typeof(Resources))]
        LocalReference = 0,
        [LocalizedDescription("VariableType_GlobalReference", typeof(Resources))]
        GlobalReference = 1,
        [LocalizedDescription("VariableType_LocalVariable", typeof(Resources))]
        LocalVariable = 2,
        [LocalizedDescription("VariableType_GlobalVariable", typeof(Resources))]
        GlobalVariable = 3,
        [LocalizedDescription("VariableType_WiredLink", typeof(Resources))]
        WiredLink = 4
    }
}
