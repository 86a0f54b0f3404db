/*
 * State and services handed to checks while one variable is verified: the file and project nodes,
 * the container and variable names, and report methods for each severity. AddResolvedObjectAndNode
 * stores an object and a hierarchy node for a usage. The TryGet methods read these back, either
 * singly or as a source and target pair, typed by their generic class parameters.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Microsoft.VisualStudio.Shell;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public interface IVariableConstraintCheckerContext
    {
        SafetyFileNode VariableContainerFileNode { get; }
        SafetyProjectNode ProjectNode { get; }
        string VariableContainerName { get; }
        string VariableContainerTypeName { get; }
        string VariableName { get; }
        IVariable Variable { get; }
        /// <summary>
        /// Records which alias device I/O a variable uses, by device id, channel, direction and
        /// function id.
        /// </summary>
        void ReportAliasDeviceIoUsage(int sdsId, int channelId, bool isInput, int functionId, object at);
        void ReportError(string message, params object[] objects);
        void ReportMessage(string message, params object[] objects);
        void ReportWarning(string message, params object[] objects);
        void Report(TaskErrorCategory category, string message, params object[] objects);
        void AddResolvedObjectAndNode(IVariableUsage usage, object resolvedObject, ISafetyHierarchyNode node);
        bool TryGetResolvedObjectAndNode<T>(IVariableUsage usage, out T resolvedObject, out ISafetyHierarchyNode resolvedNode) where T : class;
        bool TryGetResolvedObjectsAndNodes<T, U>(IVariableUsage source, IVariableUsage target, out T resolvedObjectSource, out ISafetyHierarchyNode resolvedSourceNode, out U resolvedObjectTarget, out ISafetyHierarchyNode resolvedTargetNode) where T : class where U : class;
    }
}
