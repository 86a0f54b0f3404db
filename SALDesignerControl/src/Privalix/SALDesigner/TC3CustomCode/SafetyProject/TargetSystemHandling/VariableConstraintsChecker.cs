/*
 * Runs registered checks over one variable of a container and combines their results. Builders
 * register checks, resolvers and reporters in chained calls. Verify then works in a fixed order:
 * it flattens the variable's usages, lets the matching resolvers store what each usage stands for
 * in a Context created for this call, and then runs the variable, usage and pair checks, which can
 * read those resolved objects back. Messages from the checks go through the same Context to the
 * reporters that accept the variable's type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Shell;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Checks the variables of one container (a TwinSAFE group or a global variable list). For a
    /// variable the resolvers first record what each usage stands for; then the variable checks,
    /// the checks of each usage and the checks of each pair of an assignment (source) and a usage
    /// (target) run, each only on the types it names. Every check runs, so one pass reports all
    /// problems.
    /// </summary>
    internal class VariableConstraintsChecker : IVariableConstraintsChecker
    {
        private readonly IVariableContainer mVariableContainer;
        private readonly SafetyFileNode mVariableContainerFileNode;
        private readonly string mVariableContainerName;
        /// <summary>
        /// May be null; Context.ReportAliasDeviceIoUsage then does nothing.
        /// </summary>
        private readonly Action<int, int, bool, int, object> mReportAliasDeviceIoUsage;

        /// <summary>
        /// The lists below are filled by the Add methods. Within each kind, entries run in the
        /// order they were added.
        /// </summary>
        private readonly List<IVariableConstraintCheck> mVariableChecks = new List<IVariableConstraintCheck>();
        private readonly List<IVariableUsageConstraintCheck> mUsageChecks = new List<IVariableUsageConstraintCheck>();
        private readonly List<IVariableUsagesConstraintCheck> mUsagesChecks = new List<IVariableUsagesConstraintCheck>();
        private readonly List<IVariableUsageObjectResolver> mResolvers = new List<IVariableUsageObjectResolver>();
        private readonly List<IVariableConstraintCheckReporter> mReporters = new List<IVariableConstraintCheckReporter>();

        public VariableConstraintsChecker(IVariableContainer variableContainer, SafetyFileNode variableContainerFileNode, string variableContainerName, Action<int, int, bool, int, object> reportAliasDeviceIoUsage)
        {
            mVariableContainer = variableContainer;
            mVariableContainerFileNode = variableContainerFileNode;
            mVariableContainerName = variableContainerName;
            mReportAliasDeviceIoUsage = reportAliasDeviceIoUsage;
        }

        /// <summary>
        /// Returns this so that registrations can be chained. The overload used depends on the
        /// static type of the argument.
        /// </summary>
        public IVariableConstraintsChecker AddConstraint(IVariableConstraintCheck variableConstraintCheck)
        {
            mVariableChecks.Add(variableConstraintCheck);
            return this;
        }

        public IVariableConstraintsChecker AddConstraint(IVariableUsageConstraintCheck usageConstraintCheck)
        {
            mUsageChecks.Add(usageConstraintCheck);
            return this;
        }

        public IVariableConstraintsChecker AddConstraint(IVariableUsagesConstraintCheck usagesConstraintCheck)
        {
            mUsagesChecks.Add(usagesConstraintCheck);
            return this;
        }

        public IVariableConstraintsChecker AddResolver(IVariableUsageObjectResolver usageObjectResolver)
        {
            mResolvers.Add(usageObjectResolver);
            return this;
        }

        public IVariableConstraintsChecker AddReporter(IVariableConstraintCheckReporter reporter)
        {
            mReporters.Add(reporter);
            return this;
        }

        public VerificationResult Verify(IVariable variable)
        {
            if (variable == null)
                throw new ArgumentNullException("variable");

            // A new Context for each call, so resolved objects never carry over from one variable
            // to the next.
            var context = new Context(this, variable);
            // Each entry of variable.Usages holds its own usages; they are flattened into one
            // list. ToList enumerates them once, because the list is walked by several loops
            // below.
            var usages = variable.Usages.SelectMany(u => u.Usages).ToList();

            // Resolvers must all run before any check, since the checks look their objects up
            // through TryGetResolvedObjectAndNode. The type test uses IsInstanceOfType, so a
            // resolver for a base type also gets derived usages.
            foreach (var usage in usages)
                foreach (var resolver in mResolvers.Where(r => r.ResolvesVariableUsageType.IsInstanceOfType(usage)))
                    resolver.Resolve(usage, context);

            // Each check's result is folded in with &=. The right operand is always evaluated, so
            // every check runs even after a failure.
            var result = VerificationResult.Valid;
            foreach (var check in mVariableChecks.Where(c => c.VerifiesVariableType.IsInstanceOfType(variable)))
                result &= check.Verify(variable, context);

            foreach (var usage in usages)
                foreach (var check in mUsageChecks.Where(c => c.VerifiesVariableUsageType.IsInstanceOfType(usage)))
                    result &= check.Verify(usage, context);

            // Pairs every assignment with every usage. For example, 2 assignments and 3 usages
            // give 6 pairs for each pair check. An entry that is both an assignment and a usage is
            // paired with itself.
            foreach (var source in usages.Where(u => u.IsAssignment))
            {
                foreach (var target in usages.Where(u => u.IsUsage))
                {
                    foreach (var check in mUsagesChecks)
                    {
                        // If a check's types fit in the given order, only that order runs. The
                        // swapped order is tried only when the direct one does not fit and the
                        // check allows it; the usage is then passed as the source.
                        if (check.VerifiesSourceVariableUsageType.IsInstanceOfType(source) && check.VerifiesTargetVariableUsageType.IsInstanceOfType(target))
                            result &= check.Verify(source, target, context);
                        else if (check.CanBeUsedWithSwappedSourceAndTarget && check.VerifiesSourceVariableUsageType.IsInstanceOfType(target) && check.VerifiesTargetVariableUsageType.IsInstanceOfType(source))
                            result &= check.Verify(target, source, context);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The state of checking one variable: the objects the usages were resolved to and the
        /// reporters of the variable's type.
        /// </summary>
        private class Context : IVariableConstraintCheckerContext
        {
            private readonly VariableConstraintsChecker mChecker;
            /// <summary>
            /// Keyed by usage; holds the resolved object together with the hierarchy node it was
            /// found in.
            /// </summary>
            private readonly Dictionary<IVariableUsage, Tuple<object, ISafetyHierarchyNode>> mResolved = new Dictionary<IVariableUsage, Tuple<object, ISafetyHierarchyNode>>();

            public Context(VariableConstraintsChecker checker, IVariable variable)
            {
                mChecker = checker;
                Variable = variable;
            }

            public SafetyFileNode VariableContainerFileNode { get { return mChecker.mVariableContainerFileNode; } }

            /// <summary>
            /// Null when the file node's ProjectMgr is not a SafetyProjectNode.
            /// </summary>
            public SafetyProjectNode ProjectNode { get { return mChecker.mVariableContainerFileNode.ProjectMgr as SafetyProjectNode; } }

            public string VariableContainerName { get { return mChecker.mVariableContainerName; } }

            public string VariableContainerTypeName
            {
                // Any container that is not a GlobalVariableList is named a TwinSAFE group.
                get { return mChecker.mVariableContainer is GlobalVariableList ? "global variable list" : "TwinSAFE group"; }
            }

            public string VariableName { get { return Variable.Name; } }

            public IVariable Variable { get; private set; }

            public void ReportAliasDeviceIoUsage(int sdsId, int channelId, bool isInput, int functionId, object at)
            {
                if (mChecker.mReportAliasDeviceIoUsage != null)
                    mChecker.mReportAliasDeviceIoUsage(sdsId, channelId, isInput, functionId, at);
            }

            public void ReportError(string message, params object[] objects)
            {
                Report(TaskErrorCategory.Error, message, objects);
            }

            public void ReportMessage(string message, params object[] objects)
            {
                Report(TaskErrorCategory.Message, message, objects);
            }

            public void ReportWarning(string message, params object[] objects)
            {
                Report(TaskErrorCategory.Warning, message, objects);
            }

            public void Report(TaskErrorCategory category, string message, params object[] objects)
            {
                // Only reporters whose ReportsVariableType fits the variable receive the message.
                // With no match, the message is dropped.
                foreach (var reporter in mChecker.mReporters.Where(r => r.ReportsVariableType.IsInstanceOfType(Variable)))
                    reporter.Report(category, message, Variable, objects);
            }

            public void AddResolvedObjectAndNode(IVariableUsage usage, object resolvedObject, ISafetyHierarchyNode node)
            {
                // A second resolution of the same usage replaces the first, so among resolvers
                // that match a usage, the last one added wins.
                mResolved[usage] = Tuple.Create(resolvedObject, node);
            }

            public bool TryGetResolvedObjectAndNode<T>(IVariableUsage usage, out T resolvedObject, out ISafetyHierarchyNode resolvedNode) where T : class
            {
                Tuple<object, ISafetyHierarchyNode> resolved;
                mResolved.TryGetValue(usage, out resolved);
                // A stored object of another type than T counts as not found. For example, if a
                // usage was resolved to a port but T is a function block wrapper, the call returns
                // false and both outs are null.
                resolvedObject = resolved != null ? resolved.Item1 as T : null;
                resolvedNode = resolvedObject != null ? resolved.Item2 : null;
                return resolvedObject != null;
            }

            public bool TryGetResolvedObjectsAndNodes<T, U>(IVariableUsage source, IVariableUsage target, out T resolvedObjectSource, out ISafetyHierarchyNode resolvedSourceNode, out U resolvedObjectTarget, out ISafetyHierarchyNode resolvedTargetNode)
                where T : class
                where U : class
            {
                // Both lookups always run, so all four outs are set even when the source is
                // missing. The result is true only if both were found.
                bool sourceFound = TryGetResolvedObjectAndNode(source, out resolvedObjectSource, out resolvedSourceNode);
                bool targetFound = TryGetResolvedObjectAndNode(target, out resolvedObjectTarget, out resolvedTargetNode);
                return sourceFound && targetFound;
            }
        }
    }
}
