/*
 * Builds the exported function blocks of one network from the designer network's function blocks.
 * InitializeFbs walks the designer blocks in order, creates an export block for each standard or
 * user block and gives it an id derived from the network id and a shared counter. InitializeFb
 * then copies the common settings, registers the parameter ports in the shared mExportInfos and
 * dispatches on the export block's runtime type to a per-type overload. Each per-type overload
 * copies the block's timing and option parameters and hands lists of named input, paired input and
 * output ports to InitializeFbPort.
 */
using System;
using System.Globalization;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal partial class Tc3XmlExporter : ISafetyProjectExporter
    {
        /// <summary>
        /// Fills the export network with one block per designer function block, keeping the
        /// designer's enumeration order. Blocks that are neither a standard FunctionBlock nor a
        /// UserFunctionBlock are skipped and do not advance the counter.
        /// </summary>
        private void InitializeFbs(Network network, FenteFen.SALDesigner.SafetyApplicationLanguage.Network net)
        {
            // One counter numbers both standard and user blocks, so numbers are unique within the
            // network whatever the kind. For example, with network id "N1", a standard, a user,
            // then a standard block get "N1_f1", "N1_u2" and "N1_f3".
            int functionBlockCounter = 1;
            // Iterate over all function blocks in the network.
            foreach (SafetyApplicationLanguage.FunctionBlockBase baseFb in net.FunctionBlockBases)
            {
                // This branch uses the designer FunctionBlock type, while the FunctionBlock
                // created below is the export type of the same simple name.
                if (baseFb is FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock)
                {
                    var fb = baseFb as FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock;
                    // Stays 0 when the domain class matches none of the branches below, and 0 is
                    // then passed to FunctionBlock.Create as is.
                    uint fbType = 0;
                    // The type code is chosen by exact domain class id, not by an is-test, so only
                    // the listed domain classes get a non-zero code.
                    Guid fbDomainClassId = fb.GetDomainClass().Id;
                    if (fbDomainClassId == FBEstopBase.DomainClassId)
                    {
                        // Each branch maps one designer domain class to the numeric type code that
                        // FunctionBlock.Create receives.
                        fbType = 32;
                    }
                    else if (fbDomainClassId == FBMonBase.DomainClassId)
                    {
                        fbType = 33;
                    }
                    else if (fbDomainClassId == FBTwohandBase.DomainClassId)
                    {
                        fbType = 38;
                    }
                    else if (fbDomainClassId == FBMutingBase.DomainClassId)
                    {
                        fbType = 40;
                    }
                    else if (fbDomainClassId == FBDecoupleBase.DomainClassId)
                    {
                        fbType = 36;
                    }
                    else if (fbDomainClassId == FBAndBase.DomainClassId)
                    {
                        fbType = 34;
                    }
                    else if (fbDomainClassId == FBOrBase.DomainClassId)
                    {
                        fbType = 35;
                    }
                    else if (fbDomainClassId == FBTofBase.DomainClassId)
                    {
                        fbType = 43;
                    }
                    else if (fbDomainClassId == FBTonBase.DomainClassId)
                    {
                        fbType = 44;
                    }
                    else if (fbDomainClassId == FBTon2Base.DomainClassId)
                    {
                        // Uses a four-digit code, unlike the two-digit codes of the other
                        // branches.
                        fbType = 4402;
                    }
                    else if (fbDomainClassId == FBSrBase.DomainClassId)
                    {
                        fbType = 42;
                    }
                    else if (fbDomainClassId == FBRsBase.DomainClassId)
                    {
                        fbType = 41;
                    }
                    else if (fbDomainClassId == FBOpmodeBase.DomainClassId)
                    {
                        fbType = 37;
                    }
                    else if (fbDomainClassId == FBConnShutdownBase.DomainClassId)
                    {
                        fbType = 45;
                    }
                    else if (fbDomainClassId == FBEdmBase.DomainClassId)
                    {
                        fbType = 39;
                    }
                    else if (fbDomainClassId == FBXorBase.DomainClassId)
                    {
                        fbType = 46;
                    }
                    else if (fbDomainClassId == FBAddBase.DomainClassId)
                    {
                        fbType = 65;
                    }
                    else if (fbDomainClassId == FBSubBase.DomainClassId)
                    {
                        fbType = 66;
                    }
                    else if (fbDomainClassId == FBDivBase.DomainClassId)
                    {
                        fbType = 68;
                    }
                    else if (fbDomainClassId == FBMulBase.DomainClassId)
                    {
                        fbType = 67;
                    }
                    else if (fbDomainClassId == FBCompareBase.DomainClassId)
                    {
                        fbType = 64;
                    }
                    else if (fbDomainClassId == FBLimitBase.DomainClassId)
                    {
                        fbType = 70;
                    }
                    else if (fbDomainClassId == FBCounterBase.DomainClassId)
                    {
                        fbType = 69;
                    }
                    else if (fbDomainClassId == FBCamMonitorBase.DomainClassId)
                    {
                        fbType = 72;
                    }
                    else if (fbDomainClassId == FBLoadSensingBase.DomainClassId)
                    {
                        fbType = 74;
                    }
                    else if (fbDomainClassId == FBSpeedBase.DomainClassId)
                    {
                        fbType = 73;
                    }
                    else if (fbDomainClassId == FBScalingBase.DomainClassId)
                    {
                        fbType = 71;
                    }
                    else if (fbDomainClassId == FBViolationCNTBase.DomainClassId)
                    {
                        fbType = 75;
                    }
                    else if (fbDomainClassId == FBSLIBase.DomainClassId)
                    {
                        fbType = 76;
                    }
                    else if (fbDomainClassId == FBSLI2Base.DomainClassId)
                    {
                        // Uses a four-digit code like the FBTon2Base branch.
                        fbType = 7602;
                    }
                    else if (fbDomainClassId == FBEnvelopeBase.DomainClassId)
                    {
                        fbType = 77;
                    }
                    else if (fbDomainClassId == FBSLPBase.DomainClassId)
                    {
                        fbType = 78;
                    }
                    else if (fbDomainClassId == FBSBTBase.DomainClassId)
                    {
                        fbType = 79;
                    }
                    else if (fbDomainClassId == FBAdvPosMonBase.DomainClassId)
                    {
                        fbType = 80;
                    }

                    // The concrete export type returned by Create decides which per-type overload
                    // the dispatch in InitializeFb calls later.
                    FunctionBlock functionBlock = FunctionBlock.Create(network, fbType);
                    // The post-increment uses the current counter value for this id and then
                    // advances it for the next block.
                    functionBlock.Id = string.Format("{0}_f{1}", network.Id, functionBlockCounter++);
                    // The id is set before InitializeFb runs because parameter port ids are built
                    // from functionBlock.Id.
                    InitializeFb(functionBlock, fb);
                    // The block is added to the network only after it is fully initialised.
                    network.Add(functionBlock);
                }
                else if (baseFb is FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock)
                {
                    // User blocks are built with the constructor instead of a type code and get a
                    // "u" id prefix.
                    var fb = baseFb as FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlock;
                    UserFunctionBlock functionBlock = new UserFunctionBlock(network);
                    // Shares and advances the same counter as the standard branch.
                    functionBlock.Id = string.Format("{0}_u{1}", network.Id, functionBlockCounter++);
                    // Resolved at compile time to the InitializeFb overload that matches the
                    // export and designer user-block types.
                    InitializeFb(functionBlock, fb);
                    network.Add(functionBlock);
                }
            }
        }

        /// <summary>
        /// Copies the settings that every standard block shares, registers its parameter ports,
        /// then passes control to the per-type overload. functionBlock.Id must already be set,
        /// because the parameter port ids are derived from it.
        /// </summary>
        private void InitializeFb(FunctionBlock functionBlock, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock fb)
        {
            functionBlock.MapDiag = fb.MapDiag;
            functionBlock.MapState = fb.MapState;
            functionBlock.Name = fb.InstanceName;
            // Casts the designer's execution order to int for the export block's OrderId.
            functionBlock.OrderId = (int)fb.OrderOfExecution;
            // When Notes is null or empty, Comment is left untouched and keeps whatever value the
            // export block started with.
            if (!string.IsNullOrEmpty(fb.Notes))
            {
                functionBlock.Comment = fb.Notes;
            }

            // Initialize parameter ports.
            int parameterPortCounter = 1;
            // Parameter ports are numbered from 1 in the designer's enumeration order. For block
            // id "N1_f3", the second port is "N1_f3_p2".
            foreach (var paramPort in fb.ParameterPorts)
            {
                // Each export parameter port is created with its owning block. Only its id is set
                // here.
                var parameterPort = new FbParameterPort(functionBlock);
                parameterPort.Id = string.Format("{0}_p{1}", functionBlock.Id, parameterPortCounter);

                // Records which export port stands for which designer port in the shared
                // mExportInfos, keyed by the designer port.
                mExportInfos.FbParamPortToExport.Add(paramPort, parameterPort);

                parameterPortCounter++;
            }

            // The first is-test that matches wins. A type that derived from a type listed earlier
            // would therefore take the earlier branch. A type matching none of the tests gets only
            // the common settings above.
            if (functionBlock is FBEStop)
            {
                // The as-cast picks the overload by static type. That overload then reads the
                // designer block's type-specific properties.
                InitializeFb(functionBlock as FBEStop, fb);
            }
            else if (functionBlock is FBMon)
            {
                InitializeFb(functionBlock as FBMon, fb);
            }
            else if (functionBlock is FBAnd)
            {
                InitializeFb(functionBlock as FBAnd, fb);
            }
            else if (functionBlock is FBOr)
            {
                InitializeFb(functionBlock as FBOr, fb);
            }
            else if (functionBlock is FBDecouple)
            {
                InitializeFb(functionBlock as FBDecouple, fb);
            }
            else if (functionBlock is FBOpmode)
            {
                InitializeFb(functionBlock as FBOpmode, fb);
            }
            else if (functionBlock is FBTwohand)
            {
                InitializeFb(functionBlock as FBTwohand, fb);
            }
            else if (functionBlock is FBEdm)
            {
                InitializeFb(functionBlock as FBEdm, fb);
            }
            else if (functionBlock is FBMuting)
            {
                InitializeFb(functionBlock as FBMuting, fb);
            }
            else if (functionBlock is FBRs)
            {
                InitializeFb(functionBlock as FBRs, fb);
            }
            else if (functionBlock is FBSr)
            {
                InitializeFb(functionBlock as FBSr, fb);
            }
            else if (functionBlock is FBTof)
            {
                InitializeFb(functionBlock as FBTof, fb);
            }
            else if (functionBlock is FBTon)
            {
                InitializeFb(functionBlock as FBTon, fb);
            }
            else if (functionBlock is FBTon2)
            {
                InitializeFb(functionBlock as FBTon2, fb);
            }
            else if (functionBlock is FBConnectionShutdown)
            {
                InitializeFb(functionBlock as FBConnectionShutdown, fb);
            }
            else if (functionBlock is FBXor)
            {
                InitializeFb(functionBlock as FBXor, fb);
            }
            else if (functionBlock is FBAdvPosMon)
            {
                InitializeFb(functionBlock as FBAdvPosMon, fb);
            }
            else if (functionBlock is FBAdd)
            {
                InitializeFb(functionBlock as FBAdd, fb);
            }
            else if (functionBlock is FBSub)
            {
                InitializeFb(functionBlock as FBSub, fb);
            }
            else if (functionBlock is FBMul)
            {
                InitializeFb(functionBlock as FBMul, fb);
            }
            else if (functionBlock is FBDiv)
            {
                InitializeFb(functionBlock as FBDiv, fb);
            }
            else if (functionBlock is FBCompare)
            {
                InitializeFb(functionBlock as FBCompare, fb);
            }
            else if (functionBlock is FBLimit)
            {
                InitializeFb(functionBlock as FBLimit, fb);
            }
            else if (functionBlock is FBScaling)
            {
                InitializeFb(functionBlock as FBScaling, fb);
            }
            else if (functionBlock is FBCounter)
            {
                InitializeFb(functionBlock as FBCounter, fb);
            }
            else if (functionBlock is FBSpeed)
            {
                InitializeFb(functionBlock as FBSpeed, fb);
            }
            else if (functionBlock is FBLoadSensing)
            {
                InitializeFb(functionBlock as FBLoadSensing, fb);
            }
            else if (functionBlock is FBCamMonitor)
            {
                InitializeFb(functionBlock as FBCamMonitor, fb);
            }
            else if (functionBlock is FBViolationCNT)
            {
                InitializeFb(functionBlock as FBViolationCNT, fb);
            }
            else if (functionBlock is FBSLI)
            {
                InitializeFb(functionBlock as FBSLI, fb);
            }
            else if (functionBlock is FBSLI2)
            {
                InitializeFb(functionBlock as FBSLI2, fb);
            }
            else if (functionBlock is FBEnvelope)
            {
                InitializeFb(functionBlock as FBEnvelope, fb);
            }
            else if (functionBlock is FBSLP)
            {
                InitializeFb(functionBlock as FBSLP, fb);
            }
            else if (functionBlock is FBSBT)
            {
                InitializeFb(functionBlock as FBSBT, fb);
            }
        }

        /// <summary>
        /// Exports an emergency-stop style block: two parameter values, three single inputs, four
        /// input pairs and three outputs. fb must be a designer FBEstop, otherwise the as-cast
        /// yields null and the next property access throws NullReferenceException.
        /// </summary>
        private void InitializeFb(FBEStop functionBlock, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock fb)
        {
            // The typed designer block is needed for SafeInputsAfterDiscError and for the pair
            // overload of InitializeFbPort.
            var eStopFb = fb as FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstop;

            // Initialize function block parameters.
            functionBlock.SafeInputsAfterDiscrepancyTimeError = eStopFb.SafeInputsAfterDiscError;
            // Takes the delay from the Timing text of parameter port 8. First throws
            // InvalidOperationException when no port has that number, and int.Parse throws
            // FormatException on non-integer text. InvariantCulture makes "500" parse to 500 on
            // every machine locale.
            functionBlock.OutputDelayTime = int.Parse(eStopFb.ParameterPorts.First(p => p.PortNum == 8).Timing, CultureInfo.InvariantCulture);

            // Initialize input ports.
            Tuple<string, InPort>[] inPortsToInitalize = { 
                new Tuple<string, InPort>("Restart", functionBlock.Restart),
                new Tuple<string, InPort>("EDM1", functionBlock.Edm1),
                new Tuple<string, InPort>("EDM2", functionBlock.Edm2) };
            // Single inputs are exported with the untyped designer block.
            foreach (var port in inPortsToInitalize)
            {
                InitializeFbPort(functionBlock, fb, port.Item1, port.Item2);
            }

            // Initialize multi input ports.
            Tuple<string, InPort, string, InPort>[] multiPortsToInitialize = { 
                new Tuple<string, InPort, string, InPort>("EStopIn1", functionBlock.EStopIn1, "EStopIn2", functionBlock.EStopIn2),
                new Tuple<string, InPort, string, InPort>("EStopIn3", functionBlock.EStopIn3, "EStopIn4", functionBlock.EStopIn4),
                new Tuple<string, InPort, string, InPort>("EStopIn5", functionBlock.EStopIn5, "EStopIn6", functionBlock.EStopIn6),
                new Tuple<string, InPort, string, InPort>("EStopIn7", functionBlock.EStopIn7, "EStopIn8", functionBlock.EStopIn8) };
            // Each entry hands two port names and their two export ports to one call, so the ports
            // of a pair are handled together. The typed designer block is passed for this
            // overload.
            foreach (var port in multiPortsToInitialize)
            {
                InitializeFbPort(functionBlock, eStopFb, port.Item1, port.Item2, port.Item3, port.Item4);
            }

            // Initialize output ports.
            Tuple<string, OutPort>[] outPortsToInitialize = { 
                new Tuple<string, OutPort>("Error", functionBlock.Error),
                new Tuple<string, OutPort>("EStopOut", functionBlock.EStopOut),
                new Tuple<string, OutPort>("EStopDelOut", functionBlock.EStopOutDel) };
            // The name strings need not match the property names. For example, "EStopDelOut" fills
            // EStopOutDel.
            foreach (var port in outPortsToInitialize)
            {
                InitializeFbPort(functionBlock, fb, port.Item1, port.Item2);
            }
        }
        
        /// <summary>
        /// Exports a monitoring block. It has the same shape as the emergency-stop export, plus the
        /// manual function test flag and the Secure pair. fb must be a designer FBMon, otherwise
        /// the as-cast yields null and the next line throws.
        /// </summary>
        private void InitializeFb(FBMon functionBlock, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock fb)
        {
            var safetyDoorFb = fb as FenteFen.SALDesigner.SafetyApplicationLanguage.FBMon;

            // Initialize function block parameters.
            functionBlock.ManualFunctionTestActive = safetyDoorFb.ManualFunctionTest;
            // The discrepancy option is copied from the designer flag of the same meaning, as in
            // the emergency-stop block.
            functionBlock.SafeInputsAfterDiscrepancyTimeError = safetyDoorFb.SafeInputsAfterDiscError;
            // Reads the delay from parameter port 8's Timing, with the same First and int.Parse
            // failure cases as the emergency-stop block.
            functionBlock.OutputDelayTime = int.Parse(safetyDoorFb.ParameterPorts.First(p => p.PortNum == 8).Timing, CultureInfo.InvariantCulture);

            // Initialize input ports.
            Tuple<string, InPort>[] inPortsToInitalize = { 
                new Tuple<string, InPort>("Restart", functionBlock.Restart),
                new Tuple<string, InPort>("EDM1", functionBlock.Edm1),
                new Tuple<string, InPort>("EDM2", functionBlock.Edm2) };
            // Restart and the two EDM inputs use the same names as in the emergency-stop block.
            foreach (var port in inPortsToInitalize)
            {
                InitializeFbPort(functionBlock, fb, port.Item1, port.Item2);
            }

            // Initialize multi input ports.
            Tuple<string, InPort, string, InPort>[] multiPortsToInitialize = { 
                new Tuple<string, InPort, string, InPort>("MonIn1", functionBlock.MonIn1, "MonIn2", functionBlock.MonIn2),
                new Tuple<string, InPort, string, InPort>("MonIn3", functionBlock.MonIn3, "MonIn4", functionBlock.MonIn4),
                new Tuple<string, InPort, string, InPort>("Secure1", functionBlock.Secure1, "Secure2", functionBlock.Secure2) };
            // Three pairs: MonIn1/MonIn2, MonIn3/MonIn4 and Secure1/Secure2.
            foreach (var port in multiPortsToInitialize)
            {
                InitializeFbPort(functionBlock, safetyDoorFb, port.Item1, port.Item2, port.Item3, port.Item4);
            }

            // Initialize output ports.
            Tuple<string, OutPort>[] outPortsToInitialize = { 
                new Tuple<string, OutPort>("Error", functionBlock.Error),
                new Tuple<string, OutPort>("MonOut", functionBlock.MonOut),
                new Tuple<string, OutPort>("MonDelOut", functionBlock.MonOutDel) };
            // "MonDelOut" fills the MonOutDel property.
            foreach (var port in outPortsToInitialize)
            {
                InitializeFbPort(functionBlock, fb, port.Item1, port.Item2);
            }
        }
        
        /// <summary>
        /// Exports an AND block: eight inputs and one output. It has no parameters, so the designer
        /// block is used only for port lookup, and any designer block type can be passed.
        /// </summary>
        private void InitializeFb(FBAnd functionBlock, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock fb)
        {
            // Initialize input ports.
            Tuple<string, InPort>[] inPortsToInitalize = { 
                new Tuple<string, InPort>("AndIn1", functionBlock.AndIn1),
                new Tuple<string, InPort>("AndIn2", functionBlock.AndIn2),
                new Tuple<string, InPort>("AndIn3", functionBlock.AndIn3),
                new Tuple<string, InPort>("AndIn4", functionBlock.AndIn4),
                new Tuple<string, InPort>("AndIn5", functionBlock.AndIn5),
                new Tuple<string, InPort>("AndIn6", functionBlock.AndIn6),
                new Tuple<string, InPort>("AndIn7", functionBlock.AndIn7),
                new Tuple<string, InPort>("AndIn8", functionBlock.AndIn8) };
            // Inputs are exported in order 1 to 8.
            foreach (var port in inPortsToInitalize)
            {
                InitializeFbPort(functionBlock, fb, port.Item1, port.Item2);
            }

            // Initialize output port.
            InitializeFbPort(functionBlock, fb, "AndOut", functionBlock.AndOut);
        }

        /// <summary>
        /// Exports an OR block with the same eight-input, one-output shape as the AND block and no
        /// parameters.
        /// </summary>
        private void InitializeFb(FBOr functionBlock, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock fb)
        {
            // Initialize input ports.
            Tuple<string, InPort>[] inPortsToInitalize = { 
                new Tuple<string, InPort>("OrIn1", functionBlock.OrIn1),
                new Tuple<string, InPort>("OrIn2", functionBlock.OrIn2),
                new Tuple<string, InPort>("OrIn3", functionBlock.OrIn3),
                new Tuple<string, InPort>("OrIn4", functionBlock.OrIn4),
                new Tuple<string, InPort>("OrIn5", functionBlock.OrIn5),
                new Tuple<string, InPort>("OrIn6", functionBlock.OrIn6),
                new Tuple<string, InPort>("OrIn7", functionBlock.OrIn7),
                new Tuple<string, InPort>("OrIn8", functionBlock.OrIn8) };
            // Inputs are exported in order 1 to 8.
            foreach (var port in inPortsToInitalize)
            {
                InitializeFbPort(functionBlock, fb, port.Item1, port.Item2);
            }

            // Initialize output port.
            InitializeFbPort(functionBlock, fb, "OrOut", functionBlock.OrOut);
        }

        /// <summary>
        /// Exports a decouple block with eight inputs and eight outputs numbered alike and no
        /// parameters.
        /// </summary>
        private void InitializeFb(FBDecouple functionBlock, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock fb)
        {
            // Initialize input ports.
            Tuple<string, InPort>[] inPortsToInitalize = { 
                new Tuple<string, InPort>("DecIn1", functionBlock.DecIn1),
                new Tuple<string, InPort>("DecIn2", functionBlock.DecIn2),
                new Tuple<string, InPort>("DecIn3", functionBlock.DecIn3),
                new Tuple<string, InPort>("DecIn4", functionBlock.DecIn4),
                new Tuple<string, InPort>("DecIn5", functionBlock.DecIn5),
                new Tuple<string, InPort>("DecIn6", functionBlock.DecIn6),
                new Tuple<string, InPort>("DecIn7", functionBlock.DecIn7),
                new Tuple<string, InPort>("DecIn8", functionBlock.DecIn8) };
            // Inputs are exported in order 1 to 8, before the outputs.
            foreach (var port in inPortsToInitalize)
            {
                InitializeFbPort(functionBlock, fb, port.Item1, port.Item2);
            }

            // Initialize output ports.
            Tuple<string, OutPort>[] outPortsToInitialize = { 
                new Tuple<string, OutPort>("DecOut1", functionBlock.DecOut1),
                new Tuple<string, OutPort>("DecOut2", functionBlock.DecOut2),
                new Tuple<string, OutPort>("DecOut3", functionBlock.DecOut3),
                new Tuple<string, OutPort>("DecOut4", functionBlock.DecOut4),
                new Tuple<string, OutPort>("DecOut5", functionBlock.DecOut5),
                new Tuple<string, OutPort>("DecOut6", functionBlock.DecOut6),
                new Tuple<string, OutPort>("DecOut7", functionBlock.DecOut7),
                new Tuple<string, OutPort>("DecOut8", functionBlock.DecOut8) };
            // Outputs are exported in order 1 to 8, after all the inputs.
            foreach (var port in outPortsToInitialize)
            {
                InitializeFbPort(functionBlock, fb, port.Item1, port.Item2);
            }
        }

        /// <summary>
        /// Exports an operating-mode block: a discrepancy time, Restart plus eight inputs, and
        /// Error plus eight outputs. fb must be a designer FBOpmode, otherwise the as-cast yields
        /// null.
        /// </summary>
        private void InitializeFb(FBOpmode functionBlock, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock fb)
        {
            // The typed designer block is used only to read the parameter port timing.
            var opFb = fb as FenteFen.SALDesigner.SafetyApplicationLanguage.FBOpmode;

            // Initialize function block parameters.
            functionBlock.DiscTime = int.Parse(opFb.ParameterPorts.First(p => p.PortNum == 2).Timing, CultureInfo.InvariantCulture);

            // Initialize input ports.
            Tuple<string, InPort>[] inPortsToInitalize = { 
                new Tuple<string, InPort>("Restart", functionBlock.Restart),            
                new Tuple<string, InPort>("OpIn1", functionBlock.OpIn1),
                new Tuple<string, InPort>("OpIn2", functionBlock.OpIn2),
                new Tuple<string, InPort>("OpIn3", functionBlock.OpIn3),
                new Tuple<string, InPort>("OpIn4", functionBlock.OpIn4),
                new Tuple<string, InPort>("OpIn5", functionBlock.OpIn5),
                new Tuple<string, InPort>("OpIn6", functionBlock.OpIn6),
                new Tuple<string, InPort>("OpIn7", functionBlock.OpIn7),
                new Tuple<string, InPort>("OpIn8", functionBlock.OpIn8) };
            // Restart is exported first, then OpIn1 to OpIn8.
            foreach (var port in inPortsToInitalize)
            {
                InitializeFbPort(functionBlock, fb, port.Item1, port.Item2);
            }

            // Initialize output ports.
            Tuple<string, OutPort>[] outPortsToInitialize = { 
                new Tuple<string, OutPort>("Error", functionBlock.Error),
                new Tuple<string, OutPort>("OpOut1", functionBlock.OpOut1),
                new Tuple<string, OutPort>("OpOut2", functionBlock.OpOut2),
                new Tuple<string, OutPort>("OpOut3", functionBlock.OpOut3),
                new Tuple<string, OutPort>("OpOut4", functionBlock.OpOut4),
                new Tuple<string, OutPort>("OpOut5", functionBlock.OpOut5),
                new Tuple<string, OutPort>("OpOut6", functionBlock.OpOut6),
                new Tuple<string, OutPort>("OpOut7", functionBlock.OpOut7),
                new Tuple<string, OutPort>("OpOut8", functionBlock.OpOut8) };
            // Error is exported first, then OpOut1 to OpOut8.
            foreach (var port in outPortsToInitialize)
            {
                InitializeFbPort(functionBlock, fb, port.Item1, port.Item2);
            }
        }

        /// <summary>
        /// Exports a two-hand block: a discrepancy time taken from parameter port 7, two input
        /// pairs and two outputs. fb must be a designer FBTwohand.
        /// </summary>
        private void InitializeFb(FBTwohand functionBlock, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock fb)
        {
            var twoHandFb = fb as FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohand;

            // Initialize function block parameters.
            functionBlock.DiscTime = int.Parse(twoHandFb.ParameterPorts.First(p => p.PortNum == 7).Timing, CultureInfo.InvariantCulture);

            // Initialize multi input ports.
            Tuple<string, InPort, string, InPort>[] multiPortsToInitialize = { 
                new Tuple<string, InPort, string, InPort>("TwoHand1", functionBlock.Twohand1, "TwoHand2", functionBlock.Twohand2),
                new Tuple<string, InPort, string, InPort>("TwoHand3", functionBlock.Twohand3, "TwoHand4", functionBlock.Twohand4) };
            // The name strings are spelled "TwoHand" while the export properties are spelled
            // Twohand. InitializeFbPort receives the strings as written.
            foreach (var port in multiPortsToInitialize)
            {
                InitializeFbPort(functionBlock, twoHandFb, port.Item1, port.Item2, port.Item3, port.Item4);
            }

            // Initialize output ports.
            Tuple<string, OutPort>[] outPortsToInitialize = { 
                new Tuple<string, OutPort>("Error", functionBlock.Error),
                new Tuple<string, OutPort>("TwoHandOut", functionBlock.TwohandOut) };
            // Error is exported first, then the combined output.
            foreach (var port in outPortsToInitialize)
            {
                InitializeFbPort(functionBlock, fb, port.Item1, port.Item2);
            }
        }

        /// <summary>
        /// Exports an EDM block. Its switch-on and switch-off times come from parameter ports 5 and
        /// 6, and it has one input pair and only an Error output. fb must be a designer FBEdm.
        /// </summary>
        private void InitializeFb(FBEdm functionBlock, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock fb)
        {
            var edmFb = fb as FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdm;

            // Initialize function block parameters.
            functionBlock.SwitchOnTime = int.Parse(edmFb.ParameterPorts.First(p => p.PortNum == 5).Timing, CultureInfo.InvariantCulture);
            // Uses the same parse rules as the switch-on time, so a missing port 6 or non-integer
            // Timing text throws.
            functionBlock.SwitchOffTime = int.Parse(edmFb.ParameterPorts.First(p => p.PortNum == 6).Timing, CultureInfo.InvariantCulture);

            // Initialize multi input ports.
            InitializeFbPort(functionBlock, edmFb, "Mon1", functionBlock.Mon1, "Mon2", functionBlock.Mon2);

            // Initialize output ports.
            InitializeFbPort(functionBlock, fb, "Error", functionBlock.Error);
        }

        /// <summary>
        /// Exports a muting block: one flag and three times, three single inputs, three input pairs
        /// and four outputs. fb must be a designer FBMuting, otherwise the as-cast yields null.
        /// </summary>
        private void InitializeFb(FBMuting functionBlock, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock fb)
        {
            var safetyDoorFb = fb as FenteFen.SALDesigner.SafetyApplicationLanguage.FBMuting;

            // Initialize function block parameters.
            functionBlock.SequentialInputsActive = safetyDoorFb.SequentialInputs;
            // The three times come from parameter ports 8, 3 and 2. Each Timing text is parsed as
            // an integer with InvariantCulture.
            functionBlock.OutputDelayTime = int.Parse(safetyDoorFb.ParameterPorts.First(p => p.PortNum == 8).Timing, CultureInfo.InvariantCulture);
            // This lookup uses Find instead of First.
            functionBlock.FilterTime = int.Parse(safetyDoorFb.ParameterPorts.Find(p => p.PortNum == 3).Timing, CultureInfo.InvariantCulture);
            functionBlock.MaxMutingTime = int.Parse(safetyDoorFb.ParameterPorts.First(p => p.PortNum == 2).Timing, CultureInfo.InvariantCulture);
            // The two remaining options are copied straight from the designer block, with no
            // conversion.
            functionBlock.BackwardsMode = safetyDoorFb.BackwardsMode;
            functionBlock.OSSDCheckOptional = safetyDoorFb.OSSDCheckOptional;

            // Initialize input ports.
            Tuple<string, InPort>[] inPortsToInitalize = { 
                new Tuple<string, InPort>("Enable", functionBlock.Enable),
                new Tuple<string, InPort>("EDM1", functionBlock.Edm1),
                new Tuple<string, InPort>("EDM2", functionBlock.Edm2) };
            // Enable takes the place that Restart has in the emergency-stop and monitoring blocks.
            // EDM1 and EDM2 follow it.
            foreach (var port in inPortsToInitalize)
            {
                InitializeFbPort(functionBlock, fb, port.Item1, port.Item2);
            }

            // Initialize multi input ports.
            Tuple<string, InPort, string, InPort>[] multiPortsToInitialize = { 
                new Tuple<string, InPort, string, InPort>("Muting1", functionBlock.Muting1, "Muting2", functionBlock.Muting2),
                new Tuple<string, InPort, string, InPort>("OSSDIn1", functionBlock.OSSDIn1, "OSSDIn2", functionBlock.OSSDIn2),
                new Tuple<string, InPort, string, InPort>("Muting3", functionBlock.Muting3, "Muting4", functionBlock.Muting4) };
            // The OSSD pair is exported between the two muting pairs, in the order listed.
            foreach (var port in multiPortsToInitialize)
            {
                InitializeFbPort(functionBlock, safetyDoorFb, port.Item1, port.Item2, port.Item3, port.Item4);
            }

            // Initialize output ports.
            Tuple<string, OutPort>[] outPortsToInitialize = { 
                new Tuple<string, OutPort>("Error", functionBlock.Error),
                new Tuple<string, OutPort>("MutingActive", functionBlock.MutingActive),
                new Tuple<string, OutPort>("MuteOut", functionBlock.MuteOut),
                new Tuple<string, OutPort>("MuteDelOut", functionBlock.MuteOutDel) };
            // "MuteDelOut" fills the MuteOutDel property. MutingActive is exported as a separate
            // output.
            foreach (var port in outPortsToInitialize)
            {
                InitializeFbPort(functionBlock, fb, port.Item1, port.Item2);
            }
        }

        /// <summary>
        /// Exports a reset-set block with two inputs, listed Reset before Set, and one output. It
        /// has no parameters.
        /// </summary>
        private void InitializeFb(FBRs functionBlock, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock fb)
        {
            // Initialize input ports.
            Tuple<string, InPort>[] inPortsToInitalize = { 
                new Tuple<string, InPort>("Reset", functionBlock.Reset),
                new Tuple<string, InPort>("Set", functionBlock.Set) };
            // Both inputs go through the single-port overload with the untyped designer block.
            foreach (var port in inPortsToInitalize)
            {
                InitializeFbPort(functionBlock, fb, port.Item1, port.Item2);
            }

            // Initialize output port.
            InitializeFbPort(functionBlock, fb, "RsOut", functionBlock.RsOut);
        }

        /// <summary>
        /// Exports a set-reset block. It mirrors the reset-set block with the input list in the
        /// opposite order, Set before Reset.
        /// </summary>
        private void InitializeFb(FBSr functionBlock, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock fb)
        {
            // Initialize input ports.
            Tuple<string, InPort>[] inPortsToInitalize = { 
                new Tuple<string, InPort>("Set", functionBlock.Set),
                new Tuple<string, InPort>("Reset", functionBlock.Reset) };
            // Both inputs go through the single-port overload with the untyped designer block.
            foreach (var port in inPortsToInitalize)
            {
                InitializeFbPort(functionBlock, fb, port.Item1, port.Item2);
            }

            // Initialize output port.
            InitializeFbPort(functionBlock, fb, "SrOut", functionBlock.SrOut);
        }
    }
}
