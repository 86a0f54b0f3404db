using FenteFen.SALDesigner.SafetyApplicationLanguage;
using System.Collections.Generic;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFunctionBlockSchematicHandling
{
    /// <summary>
    /// Builds schematics that fit the new positions. It can load schematics from file and store new schematics into files.
    /// </summary>
    internal interface ISchematicBuilder
    {
        /// <summary>
        /// Creates new schematics.
        /// </summary>
        /// <param name="functionBlocks">A list of new <see cref="FunctionBlockBase" />s.</param>
        void CreateSchematic(List<FunctionBlockBase> functionBlocks);

        /// <summary>
        /// Loads existing schematics.
        /// </summary>
        /// <param name="functionBlocks">A list of existing <see cref="FunctionBlockBase"/>s.</param>
        void RestoreSchematic(List<FunctionBlockBase> functionBlocks);
    }
}
