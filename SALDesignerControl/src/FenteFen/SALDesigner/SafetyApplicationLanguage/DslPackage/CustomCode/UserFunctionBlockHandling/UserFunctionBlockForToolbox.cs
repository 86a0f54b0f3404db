using System.Collections.Generic;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.CustomCode.UserFunctionBlockHandling
{
    /// <summary>
    /// INTERNAL USE ONLY
    /// Builds the user function block of a definition for the toolbox: the block is made in the
    /// given application's store the same way as when it is placed into a network, but into no
    /// network (the network passed is null); the toolbox item or the temporary diagram takes it.
    /// </summary>
    internal class UserFunctionBlockForToolbox : UserFunctionBlockRetrieval
    {
        public UserFunctionBlockForToolbox(SafetyProjectNode safetyProjectNode, SafetyApplication safety, Network net, List<FunctionBlockBase> fbbs,
            SafetyApplication ufb, UserFbLibrary ufbLib) : base(safetyProjectNode, safety, net, fbbs, ufb, ufbLib)
        {
        }
    }
}
