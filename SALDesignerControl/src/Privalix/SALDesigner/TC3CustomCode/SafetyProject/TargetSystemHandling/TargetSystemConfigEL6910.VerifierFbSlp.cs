/*
 * Checks one FBSLP function block for the EL6910 target and returns whether it is valid, recording
 * each problem as an error or warning on a safety file node. A first pass walks the block's input
 * port pairs and dispatches on the second port's ObjectIndex. Indices 0 and 16 get generic input
 * checks, 17 gets a check that depends on the operation mode, and 18 to 21 are recorded as the
 * four position ports along with whether each is connected. After the loop, those connection flags
 * are checked in pairs in multiturn mode. Then the four position parameters are range-checked,
 * parsed and compared according to the mode. Finally the encoder mask and sub mask are compared
 * and scanned for gaps, which only ever add warnings.
 */
using System;
using System.Diagnostics.CodeAnalysis;



using Microsoft.VisualStudio.Modeling.Diagrams;

using FenteFen.SALDesigner.SafetyApplicationLanguage;

using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Collections;
using Microsoft.VisualStudio.Modeling;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    #region class TargetSystemConfigEL6910
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        #region class VerifierEL6910
        protected partial class VerifierEL6910 : VerifierHSafetyPLC
        {
            /// <summary>
            /// Requires fbw to wrap an FBSLP whose ParameterPorts contain entries named
            /// SingleturnPosLL, SingleturnPosUL, MultiturnPosLL and MultiturnPosUL, since each is
            /// fetched with First, which throws InvalidOperationException when no element matches.
            /// Error paths assign VerificationResult.Invalid directly. Calls to the shared verify
            /// helpers are folded in with &amp;=, and warnings do not assign Invalid.
            /// </summary>
            VerificationResult VerifyFbSlp(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                //Return value
                var result = VerificationResult.Valid;

                // The as-cast gives null for any other block type, and fbSlp is dereferenced later
                // without a check, so callers must only route FBSLP wrappers here.
                var fbSlp = fbw.FunctionBlock as FBSLP;

                // Reused scratch buffer for every formatted message below; each branch overwrites
                // it before passing it on, so its earlier contents never leak into a later report.
                var errorTemp = string.Empty;
                // Passed by ref to every VerifyInPorts call, so the count builds up across all
                // port pairs of this block rather than restarting for each pair.
                var countErrorDuplicateInputConnected = 0;

                // Each entry is keyed by a pair of ports with a safety file node as value. The
                // second port's ObjectIndex selects the check, while the first port is the one
                // named in messages and passed to the error helpers.
                var iPortTuples = GetInPorts(fbw, safetyFileNode);

                // These connection flags and the ports below stay false or null unless the loop
                // meets the matching ObjectIndex (18 to 21). The multiturn pair checks after the
                // loop read them.
                var multiturnPosLLPortConnected = false;
                var multiturnPosULPortConnected = false;
                var singleturnPosLLPortConnected = false;
                var singleturnPosULPortConnected = false;
                InPort multiturnPosLLPort = null;
                InPort multiturnPosULPort = null;
                InPort singleturnPosLLPort = null;
                InPort singleturnPosULPort = null;

                // {inPort1, inPort2, sfn}
                foreach (var iPortTuple in iPortTuples)
                {
                    // Port used for activation and connection queries, for message text and as the
                    // error sender.
                    var inPort1 = iPortTuple.Key.Item1;
                    var inPort2 = iPortTuple.Key.Item2;
                    // Local copy of the entry's file node, so reassigning it for meta ports below
                    // affects only this iteration.
                    var sfn = iPortTuple.Value;

                    // Indices 0 and 16 get only the generic input verification, whatever the
                    // operation mode.
                    if (inPort2.ObjectIndex == 0 ||
                        inPort2.ObjectIndex == 16)
                    {
                        // Shares the duplicate-connection counter with the other VerifyInPorts
                        // calls through ref.
                        result &= VerifyInPorts(iPortTuple.Key, fbw, sfn, ref countErrorDuplicateInputConnected);
                    }
                    else if (inPort2.ObjectIndex == 17)
                    {
                        // In multiturn mode index 17 is handled like an ordinary input and must
                        // also pass the activation check; in any other mode it is judged by its
                        // active and connected state.
                        if (fbSlp.OperationMode == (int)FBSLPMode.Multiturn)
                        {
                            // Both helper results are combined into result, so a failure in either
                            // makes the block invalid.
                            result &= VerifyInPorts(iPortTuple.Key, fbw, sfn, ref countErrorDuplicateInputConnected);
                            result &= VerifyInPortsActivated(iPortTuple.Key, fbw, sfn);
                        }
                        else
                        {
                            // Both states are read once and drive the three outcomes below: both
                            // true is an error, exactly one true depends on the verification
                            // policy, neither true reports nothing.
                            var active = IsInPortStandaloneActive(inPort1);
                            var connect = IsPortConnected(inPort1, fbw);

                            if (active && connect)
                            {
                                // Active and connected together outside multiturn mode is always
                                // an error, whatever mFbInPortActivationVerification is set to.
                                errorTemp = string.Format(
                                    ErrorLists.TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosDisconInSingleturnMode,
                                    inPort1.PortName);

                                // For a meta port the error is filed against the file node of the
                                // user function block's network application instead of the node
                                // from the tuple.
                                if (inPort1.IsMetaPort)
                                {
                                    sfn = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.UserFunctionBlock.Network.SafetyApplication);
                                }
                                AddFunctionBlockError(errorTemp, sfn, fbw, inPort1);
                                result = VerificationResult.Invalid;
                            }
                            else if (active || connect)
                            {
                                // Exactly one of active and connected holds here; the message
                                // names the port and the block instance, and only its wording
                                // differs between the two cases.
                                if (active)
                                {
                                    errorTemp = string.Format(
                                        ErrorLists.TargetSystemConfigHSafetyPLC_ActiveNotConnect,
                                        inPort1.PortName, inPort1.FbBase.InstanceName);
                                }
                                else
                                {
                                    // Attention: In this case the connected port has to be exchanged.
                                    // The standard implementation shows the FB name as error sender
                                    // Take this into consideration when implementing your HW Support package!

                                    if (((FunctionBlockPort)(inPort1)).IsMetaPort)
                                    {
                                        // Same meta-port redirection as above, applied only in the
                                        // connected-but-inactive case.
                                        sfn = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.UserFunctionBlock.Network.SafetyApplication);
                                    }

                                    errorTemp = string.Format(
                                        ErrorLists.TargetSystemConfigHSafetyPLC_NotActiveConnect,
                                        inPort1.PortName, inPort1.FbBase.InstanceName);
                                }

                                // Policy switch: Strict turns the mismatch into an error and
                                // invalidates the block, while ActivatedOrConnectedAllowed only
                                // adds a warning. Any other enum value throws, so adding a new
                                // policy value requires a new case here.
                                switch (mFbInPortActivationVerification)
                                {
                                    case FbInPortActivationVerificationType.Strict:
                                        AddFunctionBlockError(errorTemp, sfn, fbw, inPort1);
                                        result = VerificationResult.Invalid;
                                        break;
                                    case FbInPortActivationVerificationType.ActivatedOrConnectedAllowed:
                                        AddFunctionBlockWarning(errorTemp, sfn, fbw, inPort1);
                                        // Combining with Valid keeps whatever result already
                                        // holds, so a warning never invalidates the block on its
                                        // own.
                                        result &= VerificationResult.Valid;
                                        break;
                                    default:
                                        // The thrown message takes its format from a resource key
                                        // with another block's name, with the policy value filled
                                        // in.
                                        throw new Exception(
                                            string.Format(
                                                ErrorLists.TargetSystemConfigEL6910_VerifyFbLimit_NotImplemented,
                                                mFbInPortActivationVerification));
                                }
                            }
                        }
                    }
                    else if (inPort2.ObjectIndex == 18)
                    {
                        // Index 18 is only recorded here; it is checked against the multiturn LL
                        // port after the loop, and only in multiturn mode.
                        singleturnPosLLPort = inPort1;
                        singleturnPosLLPortConnected = IsPortConnected(inPort1, fbw);
                    }
                    else if (inPort2.ObjectIndex == 19)
                    {
                        // Index 19 is recorded for the pair check after the loop and also checked
                        // right away against singleturn mode.
                        multiturnPosLLPort = inPort1;
                        multiturnPosLLPortConnected = IsPortConnected(inPort1, fbw);

                        // Attention: In this case the connected port has to be exchanged.
                        // The standard implementation shows the FB name as error sender
                        // Take this into consideration when implementing your HW Support package!
                        if (multiturnPosLLPortConnected && fbSlp.OperationMode == (int)FBSLPMode.Singleturn)
                        {
                            errorTemp = string.Format(
                                ErrorLists.TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosLLDisconInSingleturnMode,
                                inPort1.PortName);

                            // Meta-port redirection of the file node, as for index 17.
                            if (inPort1.IsMetaPort)
                            {
                                sfn = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.UserFunctionBlock.Network.SafetyApplication);
                            }
                            AddFunctionBlockError(errorTemp, sfn, fbw, inPort1);
                            result = VerificationResult.Invalid;
                        }
                    }
                    else if (inPort2.ObjectIndex == 20)
                    {
                        // Index 20 is only recorded for the UL pair check after the loop.
                        singleturnPosULPort = inPort1;
                        singleturnPosULPortConnected = IsPortConnected(inPort1, fbw);
                    }
                    else if (inPort2.ObjectIndex == 21)
                    {
                        // Index 21 mirrors index 19 for the UL side: recorded, then reported when
                        // connected in singleturn mode.
                        multiturnPosULPort = inPort1;
                        multiturnPosULPortConnected = IsPortConnected(inPort1, fbw);

                        // Attention: In this case the connected port has to be exchanged.
                        // The standard implementation shows the FB name as error sender
                        // Take this into consideration when implementing your HW Support package!
                        if (multiturnPosULPortConnected && fbSlp.OperationMode == (int)FBSLPMode.Singleturn)
                        {
                            errorTemp = string.Format(
                                ErrorLists.TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosULDisconInSingleturnmode,
                                inPort1.PortName);

                            if (inPort1.IsMetaPort)
                            {
                                sfn = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.UserFunctionBlock.Network.SafetyApplication);
                            }
                            AddFunctionBlockError(errorTemp, sfn, fbw, inPort1);
                            result = VerificationResult.Invalid;
                        }
                    }
                }

                // In multiturn mode the multiturn and singleturn ports of each pair must be both
                // connected or both unconnected. When exactly one is connected, the error goes to
                // the unconnected port. Example: multiturn LL connected and singleturn LL not
                // gives an error on the singleturn LL port, naming both ports.
                if (fbSlp.OperationMode == (int)FBSLPMode.Multiturn)
                {
                    // A flag can only be true if its port was seen in the loop, but the partner
                    // port is dereferenced for its name; this relies on GetInPorts yielding all
                    // four indices.
                    if (multiturnPosLLPortConnected && !singleturnPosLLPortConnected)
                    {
                        errorTemp = string.Format(
                            ErrorLists.TargetSystemConfigEL6910_VerifyFbSlp_SingleturnPosLLConIfMultiturnPosLLCon,
                            singleturnPosLLPort.PortName,
                            multiturnPosLLPort.PortName);

                        // Errors here default to the method's own safetyFileNode, not to any
                        // per-tuple node from the loop.
                        var tempSFN = safetyFileNode;
                        if (singleturnPosLLPort.IsMetaPort)
                        {
                            tempSFN = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.UserFunctionBlock.Network.SafetyApplication);
                        }

                        AddFunctionBlockError(errorTemp, tempSFN, fbw, singleturnPosLLPort);
                        result = VerificationResult.Invalid;
                    }
                    else if (!multiturnPosLLPortConnected && singleturnPosLLPortConnected)
                    {
                        errorTemp = string.Format(
                            ErrorLists.TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosLLConIfSingleturnPosLLCon,
                            multiturnPosLLPort.PortName,
                            singleturnPosLLPort.PortName);

                        var tempSFN = safetyFileNode;
                        if (multiturnPosLLPort.IsMetaPort)
                        {
                            tempSFN = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.UserFunctionBlock.Network.SafetyApplication);
                        }
                        AddFunctionBlockError(errorTemp, tempSFN, fbw, multiturnPosLLPort);
                        result = VerificationResult.Invalid;
                    }
                    // An independent if, not else-if, so a block can get both an LL pair error and
                    // a UL pair error in one run.
                    if (multiturnPosULPortConnected && !singleturnPosULPortConnected)
                    {
                        errorTemp = string.Format(
                            ErrorLists.TargetSystemConfigEL6910_VerifyFbSlp_SingleturnPosULConIfMultiturnPosULCon,
                            singleturnPosULPort.PortName,
                            multiturnPosULPort.PortName);

                        var tempSFN = safetyFileNode;
                        if (singleturnPosULPort.IsMetaPort)
                        {
                            tempSFN = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.UserFunctionBlock.Network.SafetyApplication);
                        }

                        AddFunctionBlockError(errorTemp, tempSFN, fbw, singleturnPosULPort);
                        result = VerificationResult.Invalid;
                    }
                    else if (!multiturnPosULPortConnected && singleturnPosULPortConnected)
                    {
                        errorTemp = string.Format(
                            ErrorLists.TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosULConIfSingleturnPosULCon,
                            multiturnPosULPort.PortName,
                            singleturnPosULPort.PortName);

                        var tempSFN = safetyFileNode;
                        if (multiturnPosULPort.IsMetaPort)
                        {
                            tempSFN = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.UserFunctionBlock.Network.SafetyApplication);
                        }
                        AddFunctionBlockError(errorTemp, tempSFN, fbw, multiturnPosULPort);
                        result = VerificationResult.Invalid;
                    }
                }

                // Each of the four position parameters follows the same pattern: fetch the port by
                // name, validate its Timing string against a range, and parse it only if
                // validation passes. A value that fails stays null, which makes the later
                // comparisons skip it while result is still set to Invalid.
                var singleturnPosLL = default(uint?);
                var singleturnPosParameterPortLL = fbw.ParameterPort(fbSlp.ParameterPorts.First(p => p.Name == "SingleturnPosLL"));
                // Singleturn positions are checked against the range 0 to uint.MaxValue, matching
                // the uint parse below.
                if (VerificationResult.Valid == IsGivenValueValid(
                   false,
                   singleturnPosParameterPortLL.Timing,
                   true,
                   true,
                   0d,
                   uint.MaxValue,
                   singleturnPosParameterPortLL,
                   0,
                   singleturnPosParameterPortLL.PortName,
                   fbw))
                {
                    // Parsing with the invariant culture runs only after IsGivenValueValid has
                    // returned Valid for the same string.
                    singleturnPosLL = uint.Parse(singleturnPosParameterPortLL.Timing, CultureInfo.InvariantCulture);
                }
                else
                {
                    result = VerificationResult.Invalid;
                }

                var singleturnPosUL = default(uint?);
                var singleturnPosParameterPortUL = fbw.ParameterPort(fbSlp.ParameterPorts.First(p => p.Name == "SingleturnPosUL"));
                if (VerificationResult.Valid == IsGivenValueValid(
                   false,
                   singleturnPosParameterPortUL.Timing,
                   true,
                   true,
                   0d,
                   uint.MaxValue,
                   singleturnPosParameterPortUL,
                   0,
                   singleturnPosParameterPortUL.PortName,
                   fbw))
                {
                    singleturnPosUL = uint.Parse(singleturnPosParameterPortUL.Timing, CultureInfo.InvariantCulture);
                }
                else
                {
                    result = VerificationResult.Invalid;
                }

                // Multiturn positions are signed and are validated across the full int range
                // before the int parse below.
                var multiturnPosLL = default(int?);
                var multiturnPosParameterPortLL = fbw.ParameterPort(fbSlp.ParameterPorts.First(p => p.Name == "MultiturnPosLL"));
                if (VerificationResult.Valid == IsGivenValueValid(
                    false,
                    multiturnPosParameterPortLL.Timing,
                    true,
                    true,
                    int.MinValue,
                    int.MaxValue,
                    multiturnPosParameterPortLL,
                    0,
                    multiturnPosParameterPortLL.PortName,
                    fbw))
                {
                    multiturnPosLL = int.Parse(multiturnPosParameterPortLL.Timing, CultureInfo.InvariantCulture);
                }
                else
                {
                    result = VerificationResult.Invalid;
                }

                var multiturnPosUL = default(int?);
                var multiturnPosParameterPortUL = fbw.ParameterPort(fbSlp.ParameterPorts.First(p => p.Name == "MultiturnPosUL"));
                if (VerificationResult.Valid == IsGivenValueValid(
                    false,
                    multiturnPosParameterPortUL.Timing,
                    true,
                    true,
                    int.MinValue,
                    int.MaxValue,
                    multiturnPosParameterPortUL,
                    0,
                    multiturnPosParameterPortUL.PortName,
                    fbw))
                {
                    multiturnPosUL = int.Parse(multiturnPosParameterPortUL.Timing, CultureInfo.InvariantCulture);
                }
                else
                {
                    result = VerificationResult.Invalid;
                }

                // In singleturn mode both multiturn parameters must be 0 or unparsed. Each nonzero
                // value adds a multi-setting error on its own port. Example: MultiturnPosLL = 0
                // and MultiturnPosUL = 3 reports only the UL port.
                if (fbSlp.OperationMode == (int)FBSLPMode.Singleturn)
                {
                    if (multiturnPosLL.HasValue && multiturnPosLL.Value != 0)
                    {
                        // Messages prefer the port's PortName and fall back to its Name when
                        // PortName is null or empty; the same rule is used for every parameter
                        // name below.
                        var temp = string.IsNullOrEmpty(multiturnPosParameterPortLL.PortName) ? multiturnPosParameterPortLL.Name : multiturnPosParameterPortLL.PortName;
                        errorTemp = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosLL0InSingleturnMode, temp);

                        var tempSFN = safetyFileNode;
                        // For meta parameter ports the file node depends on the application.
                        // Without the SAL callback file extension it is looked up by UserFbId
                        // through the project's UserFbHandler; otherwise it is the node of the
                        // user function block's network application.
                        if (multiturnPosParameterPortLL.IsMetaPort)
                        {
                            if (!multiturnPosParameterPortLL.SafetyApplication.IsFileExtensionSalCallback())
                            {
                                tempSFN = mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeByGuid(multiturnPosParameterPortLL.SafetyApplication.UserFbId);
                            }
                            else
                            {
                                tempSFN = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.UserFunctionBlock.Network.SafetyApplication);
                            }
                        }
                        AddFunctionBlockMultiSettingError(errorTemp, tempSFN, fbw, multiturnPosParameterPortLL);
                        result = VerificationResult.Invalid;
                    }

                    if (multiturnPosUL.HasValue && multiturnPosUL.Value != 0)
                    {
                        var temp = string.IsNullOrEmpty(multiturnPosParameterPortUL.PortName) ? multiturnPosParameterPortUL.Name : multiturnPosParameterPortUL.PortName;
                        errorTemp = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosUL0InSingleturnMode, temp);

                        var tempSFN = safetyFileNode;
                        if (multiturnPosParameterPortUL.IsMetaPort)
                        {
                            if (!multiturnPosParameterPortUL.SafetyApplication.IsFileExtensionSalCallback())
                            {
                                tempSFN = mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeByGuid(multiturnPosParameterPortUL.SafetyApplication.UserFbId);
                            }
                            else
                            {
                                tempSFN = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.UserFunctionBlock.Network.SafetyApplication);
                            }
                        }

                        AddFunctionBlockMultiSettingError(errorTemp, tempSFN, fbw, multiturnPosParameterPortUL);
                        result = VerificationResult.Invalid;
                    }
                }
                else
                {
                    // Order checks run only when both multiturn values parsed and none of the four
                    // position inputs is connected, presumably because connected inputs supply the
                    // limits at runtime. A single connected port skips both comparisons below.
                    if (multiturnPosLL.HasValue && multiturnPosUL.HasValue &&
                        !multiturnPosLLPortConnected && !multiturnPosULPortConnected &&
                        !singleturnPosLLPortConnected && !singleturnPosULPortConnected)
                    {
                        // Multiturn LL must not exceed multiturn UL. Example: LL = 5 and UL = 2
                        // reports the error on both ports, UL first, with UL's name as the first
                        // format argument.
                        if (multiturnPosLL.Value > multiturnPosUL.Value)
                        {
                            var minMulti = string.IsNullOrEmpty(multiturnPosParameterPortUL.PortName) ? multiturnPosParameterPortUL.Name : multiturnPosParameterPortUL.PortName;
                            var maxMulti = string.IsNullOrEmpty(multiturnPosParameterPortLL.PortName) ? multiturnPosParameterPortLL.Name : multiturnPosParameterPortLL.PortName;
                            errorTemp = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosSmallerMultiturnPosLL, minMulti, maxMulti);

                            var paramPorts = new List<ParameterPort>();
                            paramPorts.Add(multiturnPosParameterPortUL);
                            paramPorts.Add(multiturnPosParameterPortLL);

                            // Each port in the list gets its own error entry, so the message
                            // appears once per involved parameter, each filed against the node
                            // chosen for that port.
                            foreach (var port in paramPorts)
                            {
                                if (port.IsMetaPort)
                                {
                                    var tempSFN = safetyFileNode;
                                    if (!port.SafetyApplication.IsFileExtensionSalCallback())
                                    {
                                        tempSFN = mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeByGuid(port.SafetyApplication.UserFbId);
                                    }
                                    else
                                    {
                                        // This branch takes the network application from the
                                        // port's own user function block, whereas the single-port
                                        // cases above use fbw's.
                                        tempSFN = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(port.UserFunctionBlock.Network.SafetyApplication);
                                    }

                                    AddFunctionBlockMultiSettingError(errorTemp, tempSFN, fbw, port);
                                }
                                else
                                {
                                    AddFunctionBlockMultiSettingError(errorTemp, safetyFileNode, fbw, port);
                                }
                            }

                            result = VerificationResult.Invalid;
                        }

                        // Singleturn order is compared only when the multiturn values are equal.
                        // Example: multiturn LL = UL = 5 with singleturn LL = 300 and UL = 100
                        // reports an error on all four ports. Multiturn LL = 4 and UL = 5 with the
                        // same singleturn values is accepted, and so is the case where a
                        // singleturn value failed to parse.
                        if (singleturnPosLL.HasValue && singleturnPosUL.HasValue && multiturnPosUL.Value == multiturnPosLL.Value &&
                            singleturnPosLL.Value > singleturnPosUL.Value)
                        {
                            var minSingle = string.IsNullOrEmpty(singleturnPosParameterPortLL.PortName) ? singleturnPosParameterPortLL.Name : singleturnPosParameterPortLL.PortName;
                            var minMulti = string.IsNullOrEmpty(multiturnPosParameterPortLL.PortName) ? multiturnPosParameterPortLL.Name : multiturnPosParameterPortLL.PortName;
                            var maxSingle = string.IsNullOrEmpty(singleturnPosParameterPortUL.PortName) ? singleturnPosParameterPortUL.Name : singleturnPosParameterPortUL.PortName;
                            var maxMulti = string.IsNullOrEmpty(multiturnPosParameterPortUL.PortName) ? multiturnPosParameterPortUL.Name : multiturnPosParameterPortUL.PortName;
                            errorTemp = string.Format(
                                ErrorLists.TargetSystemConfigEL6910_VerifyFbSlp_SingleturnPosSmallerSingleturnPosLL,
                                minSingle, maxSingle, minMulti, maxMulti);

                            var paramPorts = new List<ParameterPort>();
                            paramPorts.Add(singleturnPosParameterPortUL);
                            paramPorts.Add(singleturnPosParameterPortLL);
                            paramPorts.Add(multiturnPosParameterPortUL);
                            paramPorts.Add(multiturnPosParameterPortLL);

                            foreach (var port in paramPorts)
                            {
                                if (port.IsMetaPort)
                                {
                                    var tempSFN = safetyFileNode;
                                    if (!port.SafetyApplication.IsFileExtensionSalCallback())
                                    {
                                        tempSFN = mSafetyProjectNode.UserFbHandler.GetSafetyFileNodeByGuid(port.SafetyApplication.UserFbId);
                                    }
                                    else
                                    {
                                        tempSFN = mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(port.UserFunctionBlock.Network.SafetyApplication);
                                    }

                                    AddFunctionBlockMultiSettingError(errorTemp, tempSFN, fbw, port);
                                }
                                else
                                {
                                    AddFunctionBlockMultiSettingError(errorTemp, safetyFileNode, fbw, port);
                                }
                            }

                            result = VerificationResult.Invalid;
                        }
                    }
                }
                // A numeric comparison of the two masks. A sub mask larger than the mask only adds
                // a warning, so result is left unchanged.
                if (fbSlp.EncoderMask < fbSlp.EncoderSubMask)
                {
                    var warningTemp =
                        string.Format(
                            ErrorLists.TargetSystemConfigEL6910_VerifyFbSlp_EncoderSubMaskGreaterEncoderMask,
                            fbSlp.InstanceName);
                    AddFunctionBlockWarning(warningTemp, safetyFileNode, fbw, fbSlp);
                }

                // BitArray takes the bytes in order with bit 0 as the least significant bit of
                // each byte. With the little-endian byte order BitConverter gives on x86 and x64,
                // the highest index is the mask's most significant bit.
                var encoderMaskBits = new BitArray(BitConverter.GetBytes(fbSlp.EncoderMask));
                var encoderSubMaskBits = new BitArray(BitConverter.GetBytes(fbSlp.EncoderSubMask));

                var countEncoderMask = 0;
                var encoderMaskContainsGaps = false;
                // Scans from the most significant bit down and flags a gap at the first clear bit
                // found after any set bit. Only masks whose set bits form one run that ends at bit
                // 0 pass: 0b0111 passes, while 0b1100 is flagged because bit 1 is clear below the
                // run. A zero mask also passes.
                for (int i = encoderMaskBits.Count - 1; i >= 0; i--)
                {
                    if (encoderMaskBits.Get(i))
                    {
                        countEncoderMask++;
                    }
                    else
                    {
                        if (countEncoderMask > 0)
                        {
                            encoderMaskContainsGaps = true;
                            break;
                        }
                    }
                }

                var countEncoderSubMask = 0;
                var encoderSubMaskContainsGaps = false;
                // Same scan for the sub mask, so the same contiguous-run-to-bit-0 rule applies
                // independently of the main mask.
                for (int i = encoderSubMaskBits.Count - 1; i >= 0; i--)
                {
                    if (encoderSubMaskBits.Get(i))
                    {
                        countEncoderSubMask++;
                    }
                    else
                    {
                        if (countEncoderSubMask > 0)
                        {
                            encoderSubMaskContainsGaps = true;
                            break;
                        }
                    }
                }

                // Gaps in either mask only add warnings on the block itself, filed against the
                // method's safetyFileNode; result is not changed by them.
                if (encoderMaskContainsGaps)
                {
                    var temp =
                        string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbSlp_EncoderMaskContainsGaps, fbSlp.InstanceName);
                    AddFunctionBlockWarning(temp, safetyFileNode, fbw, fbSlp);
                }

                if (encoderSubMaskContainsGaps)
                {
                    var temp =
                        string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbSlp_EncoderSubMaskContainsGaps, fbSlp.InstanceName);
                    AddFunctionBlockWarning(temp, safetyFileNode, fbw, fbSlp);
                }

                // Invalid if any error path above was taken or any combined helper check failed;
                // warnings alone leave the result as it was.
                return result;
            }
        }
        #endregion class VerifierEL6910
    }
    #endregion class TargetSystemConfigEL6910
}
