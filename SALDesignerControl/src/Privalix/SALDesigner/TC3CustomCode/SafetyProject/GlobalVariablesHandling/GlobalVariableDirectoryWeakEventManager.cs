/*
 * Specializes the generic FileModelDirectoryChangedWeakEventManager for GlobalVariablesDirectory
 * and adds no members, so all of its behaviour comes from that base class.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.EditorBase;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.GlobalVariablesHandling
{
    internal class GlobalVariableDirectoryWeakEventManager : FileModelDirectoryChangedWeakEventManager<GlobalVariablesDirectory>  
    {
        public GlobalVariableDirectoryWeakEventManager()
            : base()
        {
        }
    }
}
