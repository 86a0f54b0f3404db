/*
 * Tracks debugging state for one safety project node. It keeps an execution-order number that
 * callers set and read back, and reports whether the target system's debugger view is active. It
 * also pushes a port's online value onto every connected input alias IO.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System.Linq;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;

    public class DebuggerResolver : IDebuggerResolver
    {
        private SafetyProjectNode mSafetyProjectNode = null;
        /// <summary>
        /// Starts at 0 and changes only through SetOrderOfExecution; CurrentFbInDebugging returns
        /// it as is.
        /// </summary>
        private int mNumberOfExecutionInDebugging = 0;

        public DebuggerResolver(SafetyProjectNode spn)
        {
            mSafetyProjectNode = spn;
        }

        public int CurrentFbInDebugging()
        {
            return mNumberOfExecutionInDebugging;
        }

        public bool IsDebugging()
        {
            return mSafetyProjectNode.TargetSystemHandler.IsDebuggerViewActivated;
        }

        public void SetOrderOfExecution(int numberOfExecution)
        {
            mNumberOfExecutionInDebugging = numberOfExecution;
        }

        public void TryForceValue(FunctionBlockPort port)
        {
            // Returns early when the debugger view is off, so no resolvers are built and nothing
            // is forced.
            if (!mSafetyProjectNode.TargetSystemHandler.IsDebuggerViewActivated)
                return;

            var globalVarRefResolver = new GlobalVariableReferenceResolver(mSafetyProjectNode);
            var aliasDeviceUsageResolver = new AliasDeviceIoUsageResolver(mSafetyProjectNode);

            // ToList materializes the connected IOs before any value is forced.
            foreach (IAliasDeviceIO aliasIo in port.GetConnectedIAliasDeviceIOs(aliasDeviceUsageResolver, globalVarRefResolver).ToList())
            {
                if (aliasIo.Direction == IoDirection.In)
                {
                    // Reads the config through the alias device's own project node, not
                    // mSafetyProjectNode. When that node has no active config, the IO is skipped.
                    TargetSystemConfig targetSystemConfig = aliasIo.AliasDevice.AliasDeviceDirectory.SafetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig;
                    if (targetSystemConfig != null)
                        targetSystemConfig.Debugger.ForceValue(aliasIo, port.OnlineValue);
                }
            }
        }
    }
}
