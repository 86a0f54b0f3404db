/*
 * Extension methods that let code holding the base verifier call the port-connection queries of
 * the hardware verifier. Each method casts the verifier with Hardware and forwards its arguments
 * unchanged, returning the hardware verifier's answer.
 */
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// The port checks the EL6910's data set builders call through the configuration's
    /// <c>Verifier</c> (typed as the base <see cref="TargetSystemConfig.VerifierSafetyPLC"/>): they are
    /// the hardware verifier's, which every hardware target system's verifier is.
    /// </summary>
    internal static class VerifierSafetyPLCExtensions
    {
        /// <summary>
        /// An explicit cast. A verifier of another type throws InvalidCastException here, before
        /// any query runs.
        /// </summary>
        private static TargetSystemConfigHSafetyPLC.VerifierHSafetyPLC Hardware(TargetSystemConfig.VerifierSafetyPLC verifier)
        {
            return (TargetSystemConfigHSafetyPLC.VerifierHSafetyPLC)verifier;
        }

        public static bool IsPortConnected(this TargetSystemConfig.VerifierSafetyPLC verifier, FunctionBlockPort port)
        {
            return Hardware(verifier).IsPortConnected(port);
        }

        public static bool IsPortConnected(this TargetSystemConfig.VerifierSafetyPLC verifier, FunctionBlockPort port, FunctionBlockWrapper fbw)
        {
            return Hardware(verifier).IsPortConnected(port, fbw);
        }

        public static bool IsPortConnectedToAnyGroupFbPorts(this TargetSystemConfig.VerifierSafetyPLC verifier, FunctionBlockPort port, FunctionBlockWrapper fbw)
        {
            return Hardware(verifier).IsPortConnectedToAnyGroupFbPorts(port, fbw);
        }

        public static bool IsPortConnectedToIAliasDeviceIO(this TargetSystemConfig.VerifierSafetyPLC verifier, FunctionBlockPort port, FunctionBlockWrapper fbw)
        {
            return Hardware(verifier).IsPortConnectedToIAliasDeviceIO(port, fbw);
        }

        public static bool IsPortConnectedToOtherGroup(this TargetSystemConfig.VerifierSafetyPLC verifier, FunctionBlockPort port, FunctionBlockWrapper fbw)
        {
            return Hardware(verifier).IsPortConnectedToOtherGroup(port, fbw);
        }

        /// <summary>
        /// The channel methods take the group's first channel, even the one for the second channel.
        /// </summary>
        public static bool IsInPortFirstChannelOfGroupActive(this TargetSystemConfig.VerifierSafetyPLC verifier, InPort firstChannel)
        {
            return Hardware(verifier).IsInPortFirstChannelOfGroupActive(firstChannel);
        }

        public static bool IsInPortSecondChannelOfGroupActive(this TargetSystemConfig.VerifierSafetyPLC verifier, InPort firstChannel)
        {
            return Hardware(verifier).IsInPortSecondChannelOfGroupActive(firstChannel);
        }

        public static bool IsInPortStandaloneActive(this TargetSystemConfig.VerifierSafetyPLC verifier, InPort port)
        {
            return Hardware(verifier).IsInPortStandaloneActive(port);
        }
    }
}
