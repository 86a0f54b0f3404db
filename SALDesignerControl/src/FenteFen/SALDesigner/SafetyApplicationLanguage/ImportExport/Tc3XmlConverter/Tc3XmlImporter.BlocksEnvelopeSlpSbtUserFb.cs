/*
 * Imports TC3 function blocks into a SAL network, covering envelope, SLP and SBT blocks with a
 * fixed port layout and user-defined function blocks. Each InitializeModel overload checks its
 * arguments and fetches the import info of the TC3 element. It then creates the SAL element in the
 * network's store from the given property assignments, adds it to the network and records it on
 * that import info. After that it copies optional TC3 values and wires ports. Fixed-layout blocks
 * find their existing ports by number or name, while user blocks get new meta ports numbered from
 * 1. All results travel in a ConversionMessages list, the first failure stops further work on the
 * block, and any exception becomes a critical message.
 */
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using System;
using System.Collections.Generic;
using System.Linq;
using Sal = FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal partial class Tc3XmlImporter : ISafetyProjectImporter
    {
        /// <summary>
        /// Builds a SAL FBEnvelope for a TC3 envelope block and adds it to the network. The
        /// returned messages hold every problem found; a Failed result can mean the block was never
        /// created or was added with only some ports initialized.
        /// </summary>
        private ConversionMessages InitializeModel(FBEnvelope functionBlock, Sal.Network network, List<PropertyAssignment> fbProps)
        {
            // A fresh list is used for each call, and the checks below append to it instead of
            // throwing.
            ConversionMessages messages = new ConversionMessages();

            // The three null checks run one after another without returning, so a call with both a
            // null block and a null network reports two messages at once.
            if (functionBlock == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "functionBlock");
            }
            if (network == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "network");
            }
            if (fbProps == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "fbProps");
            }

            // Returning here matters because the import info step below reads functionBlock.Name
            // in its error path.
            if (messages.Failed) return messages;

            // Fetches the record that pairs this TC3 element with the SAL element about to be
            // created.
            var fbImportInfo = mImportInfos.GetImportInfo(functionBlock);
            
            if (fbImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(FunctionBlockImportInfo), functionBlock.Name);
            }

            if (messages.Failed) return messages;

            // Construction, initialization and port wiring all sit inside this try, so an
            // exception from any of them is turned into a message rather than leaving the
            // importer.
            try
            {
                // The property assignments are applied as the element is created in the network's
                // own store, which ties it to the same model as the network.
                var envelope = new Sal.FBEnvelope(network.Store, fbProps.ToArray());
                FunctionBlockInitializer fi = new FunctionBlockInitializer();
                fi.createBlock(envelope);
                network.FunctionBlocks.Add(envelope);

                //register model element in importer-infos
                fbImportInfo.ImportedObject = envelope;

                // Each optional TC3 value is copied only when its Specified flag is set, so unset
                // values keep whatever the block already holds. The target parameter port is
                // chosen by PortNum, not by name.
                if (functionBlock.TargetValueSpecified)
                {
                    // FirstOrDefault yields null when no parameter port has this number, and that
                    // null is passed to InitializePort as it is.
                    var paramPort = envelope.ParameterPorts.FirstOrDefault(p => p.PortNum == 6);
                    messages.AddMessages(InitializePort(paramPort, functionBlock.TargetValue));
                }
                if (functionBlock.TimeAfterInTargetSpecified)
                {
                    var paramPort = envelope.ParameterPorts.FirstOrDefault(p => p.PortNum == 7);
                    // The casts make these three values reach InitializePort as int, while
                    // TargetValue goes in its own type.
                    messages.AddMessages(InitializePort(paramPort, (int)functionBlock.TimeAfterInTarget));
                }
                if (functionBlock.OffsetSpecified)
                {
                    var paramPort = envelope.ParameterPorts.FirstOrDefault(p => p.PortNum == 8);
                    messages.AddMessages(InitializePort(paramPort, (int)functionBlock.Offset));
                }
                if (functionBlock.MaxTimeSpecified)
                {
                    var paramPort = envelope.ParameterPorts.FirstOrDefault(p => p.PortNum == 9);
                    messages.AddMessages(InitializePort(paramPort, (int)functionBlock.MaxTime));
                }

                // Each pair ties a TC3 port to the name of the SAL port it maps to. The loop
                // searches InPorts by that name, so each string must equal the SAL PortName
                // exactly.
                var inputPortPairs = new Tuple<InPort, string>[]{ new Tuple<InPort, string>(functionBlock.SafeFunction, "SafeFunction"),
                                                                  new Tuple<InPort, string>(functionBlock.InValue, "InValue")};
                for (int i = 0; i < inputPortPairs.Length; ++i)
                {
                    var tc3Port = inputPortPairs[i].Item1;
                    var portName = inputPortPairs[i].Item2;
                    // The import info of the TC3 port, not the port itself, is passed on together
                    // with the SAL port found by name.
                    var portImportInfo = mImportInfos.GetImportInfo(tc3Port);
                    var port = envelope.InPorts.FirstOrDefault(p => p.PortName == portName);
                    messages.AddMessages(InitializePort(portImportInfo, port));
                    // The first failing port ends the import of this block. The envelope stays in
                    // the network with the ports before it initialized and the ones after it
                    // untouched.
                    if (messages.Failed)
                    {
                        return messages;
                    }
                }

                // Output ports use the same name-matching scheme, searched in OutPorts.
                var outputPortPairs = new Tuple<OutPort, string>[]{ new Tuple<OutPort, string>(functionBlock.Error, "Error"),
                                                                    new Tuple<OutPort, string>(functionBlock.SafeFunctionOut, "SafeFunctionOut")};

                for (int i = 0; i < outputPortPairs.Length; ++i)
                {
                    var tc3Port = outputPortPairs[i].Item1;
                    var portName = outputPortPairs[i].Item2;
                    var portImportInfo = mImportInfos.GetImportInfo(tc3Port);
                    var port = envelope.OutPorts.FirstOrDefault(p => p.PortName == portName);
                    messages.AddMessages(InitializePort(portImportInfo, port));
                    if (messages.Failed)
                    {
                        return messages;
                    }
                }
            }
            catch(Exception e)
            {
                // Messages gathered before the exception are kept, the exception is added as a
                // critical entry, and the method still returns normally.
                ImportMessages.CriticalExceptionCaught(messages, e);
            }
            
            return messages;
        }
        /// <summary>
        /// Builds a SAL FBSLP in the same steps as the envelope overload. Here several TC3 values
        /// go straight into block properties, while four position limits go to parameter ports.
        /// </summary>
        private ConversionMessages InitializeModel(FBSLP functionBlock, Sal.Network network, List<PropertyAssignment> fbProps)
        {
            ConversionMessages messages = new ConversionMessages();

            if (functionBlock == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "functionBlock");
            }
            if (network == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "network");
            }
            if (fbProps == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "fbProps");
            }

            if (messages.Failed) return messages;

            var fbImportInfo = mImportInfos.GetImportInfo(functionBlock);

            if (fbImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(FunctionBlockImportInfo), functionBlock.Name);
            }

            if (messages.Failed) return messages;

            try
            {
                var slp = new Sal.FBSLP(network.Store, fbProps.ToArray());
                FunctionBlockInitializer fi = new FunctionBlockInitializer();
                fi.createBlock(slp);
                network.FunctionBlocks.Add(slp);

                //register model element in importer-infos
                fbImportInfo.ImportedObject = slp;

                if (functionBlock.MultiturnModeSpecified)
                {
                    // The flag is inverted: MultiturnMode true stores OperationMode 0 and false
                    // stores 1.
                    slp.OperationMode = functionBlock.MultiturnMode ? 0 : 1;
                }
                // Nominator and denominator are copied on their own flags, so one can be imported
                // while the other keeps the block's value.
                if (functionBlock.ScalingFactorNominatorSpecified)
                {
                    slp.ScalingFactorNominator = functionBlock.ScalingFactorNominator;
                }
                if (functionBlock.ScalingFactorDenominatorSpecified)
                {
                    slp.ScalingFactorDenominator = functionBlock.ScalingFactorDenominator;
                }
                if (functionBlock.ScalingUnitSpecified)
                {
                    slp.ScalingUnit = functionBlock.ScalingUnit;
                }
                if (functionBlock.EncoderMaskSpecified)
                {
                    slp.EncoderMask = functionBlock.EncoderMask;
                }
                if (functionBlock.EncoderSubMaskSpecified)
                {
                    slp.EncoderSubMask = functionBlock.EncoderSubMask;
                }
                // The limits go to parameter ports 8, 9, 12 and 13 by number; this method sets no
                // other parameter port numbers.
                if (functionBlock.SingleturnPosULSpecified)
                {
                    var paramPort = slp.ParameterPorts.FirstOrDefault(p => p.PortNum == 8);
                    messages.AddMessages(InitializePort(paramPort, functionBlock.SingleturnPosUL));
                }
                if (functionBlock.MultiturnPosULSpecified)
                {
                    var paramPort = slp.ParameterPorts.FirstOrDefault(p => p.PortNum == 9);
                    messages.AddMessages(InitializePort(paramPort, functionBlock.MultiturnPosUL));
                }
                if (functionBlock.SingleturnPosLLSpecified)
                {
                    var paramPort = slp.ParameterPorts.FirstOrDefault(p => p.PortNum == 12);
                    messages.AddMessages(InitializePort(paramPort, functionBlock.SingleturnPosLL));
                }
                if (functionBlock.MultiturnPosLLSpecified)
                {
                    var paramPort = slp.ParameterPorts.FirstOrDefault(p => p.PortNum == 13);
                    messages.AddMessages(InitializePort(paramPort, functionBlock.MultiturnPosLL));
                }

                // Each limit value can arrive both as a parameter above and as an input here. The
                // TC3 members ending in InPort map to SAL in ports that share the parameter's
                // name, for example MultiturnPosUL.
                var inputPortPairs = new Tuple<InPort, string>[]{ new Tuple<InPort, string>(functionBlock.MultiturnPos,       "MultiturnPos"),
                                                                  new Tuple<InPort, string>(functionBlock.SingleturnPos,       "SingleturnPos"),
                                                                  new Tuple<InPort, string>(functionBlock.SafePosValid,        "SafePosValid"),
                                                                  new Tuple<InPort, string>(functionBlock.MultiturnPosULInPort,"MultiturnPosUL"),
                                                                  new Tuple<InPort, string>(functionBlock.SingleturnPosULInPort,"SingleturnPosUL"),
                                                                  new Tuple<InPort, string>(functionBlock.MultiturnPosLLInPort,"MultiturnPosLL"),
                                                                  new Tuple<InPort, string>(functionBlock.SingleturnPosLLInPort,"SingleturnPosLL")};
                for (int i = 0; i < inputPortPairs.Length; ++i)
                {
                    var tc3Port = inputPortPairs[i].Item1;
                    var portName = inputPortPairs[i].Item2;
                    var portImportInfo = mImportInfos.GetImportInfo(tc3Port);
                    var port = slp.InPorts.FirstOrDefault(p => p.PortName == portName);
                    messages.AddMessages(InitializePort(portImportInfo, port));
                    if (messages.Failed)
                    {
                        return messages;
                    }
                }

                var outputPortPairs = new Tuple<OutPort, string>[]{ new Tuple<OutPort, string>(functionBlock.Error,             "Error"),
                                                                    new Tuple<OutPort, string>(functionBlock.PositionInLimit,  "PositionInLimit"),
                                                                    new Tuple<OutPort, string>(functionBlock.BelowMin,         "BelowMin"),
                                                                    new Tuple<OutPort, string>(functionBlock.AboveMax,         "AboveMax")};

                // The output loop also stops at the first failure, leaving later outputs of the
                // SLP block uninitialized.
                for (int i = 0; i < outputPortPairs.Length; ++i)
                {
                    var tc3Port = outputPortPairs[i].Item1;
                    var portName = outputPortPairs[i].Item2;
                    var portImportInfo = mImportInfos.GetImportInfo(tc3Port);
                    var port = slp.OutPorts.FirstOrDefault(p => p.PortName == portName);
                    messages.AddMessages(InitializePort(portImportInfo, port));
                    if (messages.Failed)
                    {
                        return messages;
                    }
                }
            }
            catch (Exception e)
            {
                ImportMessages.CriticalExceptionCaught(messages, e);
            }
            
            return messages;
        }
        /// <summary>
        /// Builds a SAL FBSBT in the same steps as the other fixed-layout overloads, and returns
        /// the collected messages.
        /// </summary>
        private ConversionMessages InitializeModel(FBSBT functionBlock, Sal.Network network, List<PropertyAssignment> fbProps)
        {
            ConversionMessages messages = new ConversionMessages();

            if (functionBlock == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "functionBlock");
            }
            if (network == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "network");
            }
            if (fbProps == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "fbProps");
            }

            if (messages.Failed) return messages;

            var fbImportInfo = mImportInfos.GetImportInfo(functionBlock);

            if (fbImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(FunctionBlockImportInfo), functionBlock.Name);
            }

            if (messages.Failed) return messages;

            try
            {
                var sbt = new Sal.FBSBT(network.Store, fbProps.ToArray());
                FunctionBlockInitializer fi = new FunctionBlockInitializer();
                fi.createBlock(sbt);
                network.FunctionBlocks.Add(sbt);

                //register model element in importer-infos
                fbImportInfo.ImportedObject = sbt;

                // Four timing and deviation settings become block properties. Only MinCurrentIq
                // goes through a parameter port, number 7.
                if (functionBlock.BrakeTestIntervalSpecified)
                {
                    sbt.BrakeTestInterval = functionBlock.BrakeTestInterval;
                }
                if (functionBlock.MaxPositionDeviationSpecified)
                {
                    sbt.MaxPositionDeviation = functionBlock.MaxPositionDeviation;
                }
                if (functionBlock.MinDurationSpecified)
                {
                    sbt.MinDuration = functionBlock.MinDuration;
                }
                if (functionBlock.MaxDurationSpecified)
                {
                    sbt.MaxDuration = functionBlock.MaxDuration;
                }
                if (functionBlock.MinCurrentIqSpecified)
                {
                    var paramPort = sbt.ParameterPorts.FirstOrDefault(p => p.PortNum == 7);
                    messages.AddMessages(InitializePort(paramPort, functionBlock.MinCurrentIq));
                }

                // "SBC In" contains a space. Ports are matched by exact PortName, so this string
                // must match the SAL port character for character.
                var inputPortPairs = new Tuple<InPort, string>[]{ new Tuple<InPort, string>(functionBlock.SBT,            "SBT"),
                                                                  new Tuple<InPort, string>(functionBlock.SBCIn,          "SBC In"),
                                                                  new Tuple<InPort, string>(functionBlock.SingleturnPos,  "SingleturnPos"),
                                                                  new Tuple<InPort, string>(functionBlock.ActCurrentIq,   "ActCurrentIq"),
                                                                  new Tuple<InPort, string>(functionBlock.MinCurrentIqInPort,"MinCurrentIq")};
                for (int i = 0; i < inputPortPairs.Length; ++i)
                {
                    var tc3Port = inputPortPairs[i].Item1;
                    var portName = inputPortPairs[i].Item2;
                    var portImportInfo = mImportInfos.GetImportInfo(tc3Port);
                    var port = sbt.InPorts.FirstOrDefault(p => p.PortName == portName);
                    messages.AddMessages(InitializePort(portImportInfo, port));
                    if (messages.Failed)
                    {
                        return messages;
                    }
                }

                // The three SBT outputs are paired by name in the same way and stop at the first
                // failure.
                var outputPortPairs = new Tuple<OutPort, string>[]{ new Tuple<OutPort, string>(functionBlock.TestError,       "TestError"),
                                                                    new Tuple<OutPort, string>(functionBlock.BrakeValid,       "BrakeValid"),
                                                                    new Tuple<OutPort, string>(functionBlock.RemainingTime,    "RemainingTime")};

                for (int i = 0; i < outputPortPairs.Length; ++i)
                {
                    var tc3Port = outputPortPairs[i].Item1;
                    var portName = outputPortPairs[i].Item2;
                    var portImportInfo = mImportInfos.GetImportInfo(tc3Port);
                    var port = sbt.OutPorts.FirstOrDefault(p => p.PortName == portName);
                    messages.AddMessages(InitializePort(portImportInfo, port));
                    if (messages.Failed)
                    {
                        return messages;
                    }
                }
            }
            catch (Exception e)
            {
                ImportMessages.CriticalExceptionCaught(messages, e);
            }

            return messages;
        }

        /// <summary>
        /// Creates a user function block through the store's element factory by domain class id
        /// rather than through a typed constructor. Its meta parameter, in and out ports are then
        /// built from the TC3 lists instead of being looked up. Unlike the other overloads, no
        /// FunctionBlockInitializer runs here.
        /// </summary>
        private ConversionMessages InitializeModel(UserFunctionBlock userFunctionBlock, Sal.Network network, List<PropertyAssignment> fbProps)
        {
            ConversionMessages messages = new ConversionMessages();

            if (userFunctionBlock == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "userFunctionBlock");
            }
            if (network == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "network");
            }
            if (fbProps == null)
            {
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, "fbProps");
            }

            if (messages.Failed) return messages;

            var fbImportInfo = mImportInfos.GetImportInfo(userFunctionBlock);

            if (fbImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(FunctionBlockImportInfo), userFunctionBlock.Name);
            }

            if (messages.Failed) return messages;

            try
            {
                //create user function block
                var userFb = network.Store.ElementFactory.CreateElement(UserFunctionBlockBase.DomainClassId, fbProps.ToArray()) as Sal.UserFunctionBlock;
                // OrderOfExecution takes the TC3 OrderId as it is.
                userFb.OrderOfExecution = userFunctionBlock.OrderId;
                // The size counts the ids in the inclusive range; with MinOrderId 3 and MaxOrderId
                // 7 it is 1 + (7 - 3) = 5, and equal bounds give 1.
                userFb.OrderOfExecutionSize = 1 + (userFunctionBlock.MaxOrderId - userFunctionBlock.MinOrderId);

                //add user function block to network
                network.UserFunctionBlocks.Add(userFb);

                //register model element in importer-infos
                fbImportInfo.ImportedObject = userFb;


                //create and register meta user fb parameter ports
                if (userFunctionBlock.ParameterPortsSpecified)
                {
                    // Parameter ports are numbered 1, 2, 3 in the order the TC3 list yields them,
                    // with a counter separate from the in and out ports.
                    int paramPortNum = 1;
                    foreach (UserFbParameterPort parameterPort in userFunctionBlock.ParameterPorts)
                    {
                        var parameterPortImportInfo = mImportInfos.GetImportInfo(parameterPort);

                        // This meta port is created in the user block's store and added to
                        // ParameterPorts before its fields are filled, unlike the in and out ports
                        // below.
                        var metaParameterInPort = new MetaParameterPort(userFb.Store);

                        //add meta parameter port to user fb
                        userFb.ParameterPorts.Add(metaParameterInPort);

                        metaParameterInPort.Name = parameterPort.Name;
                        metaParameterInPort.PortName = parameterPort.PortName;
                        // The TC3 Override flag becomes UseInUserFb.
                        metaParameterInPort.UseInUserFb = parameterPort.Override;

                        // ParentName is stored as UserFbPortName and the TC3 Value as Timing.
                        metaParameterInPort.UserFbPortName = parameterPort.ParentName;
                        metaParameterInPort.Timing = parameterPort.Value;

                        // Notes keeps its default when the TC3 port has no comment.
                        if(parameterPort.CommentSpecified)
                        { 
                            metaParameterInPort.Notes = parameterPort.Comment;
                        }

                        // Uses the running counter, so the first parameter port gets 1.
                        metaParameterInPort.PortNum = paramPortNum;

                        parameterPortImportInfo.ImportedObject = metaParameterInPort;

                        ++paramPortNum;
                    }

                    if (messages.Failed) return messages;
                }


                //create and register meta user fb inports
                if (userFunctionBlock.InportsSpecified)
                {
                    // In ports are numbered from 1 with their own counter; two in ports give
                    // PortNum 1 and 2.
                    int inPortNum = 1;
                    foreach (UserFbInPort inPort in userFunctionBlock.Inports)
                    {
                        var inPortImportInfo = mImportInfos.GetImportInfo(inPort);

                        var metaInPort = new MetaInPort(userFb.Store);

                        // Name and PortName both come from the TC3 PortName.
                        metaInPort.Name = inPort.PortName;
                        metaInPort.PortName = metaInPort.Name;
                        metaInPort.PortNum = inPortNum;
                        // Each meta in port gets the ConnectableToTC3_NC filter, stored as its int
                        // value.
                        FunctionBlockPortConnectableFilter connFilter = FunctionBlockPortConnectableFilter.ConnectableToTC3_NC;
                        metaInPort.Filter = (int)connFilter;

                        // InitializePort runs before the port joins InPorts. A port whose
                        // initialization fails is therefore never attached to the user block, and
                        // its import info is not set.
                        messages.AddMessages(InitializePort(inPortImportInfo, metaInPort));
                        if(messages.Failed)
                        {
                            return messages;
                        }

                        // Because registration follows a successful initialization, the import
                        // info only ever points to a port that is attached.
                        userFb.InPorts.Add(metaInPort);
                        inPortImportInfo.ImportedObject = metaInPort;

                        ++inPortNum;
                    }
                }

                //create and register meta user fb outports
                if (userFunctionBlock.OutportsSpecified)
                {
                    // Out ports are numbered from 1 with their own counter, regardless of how many
                    // in ports exist.
                    int outPortNum = 1;
                    foreach (UserFbOutPort outPort in userFunctionBlock.Outports)
                    {
                        var outPortImportInfo = mImportInfos.GetImportInfo(outPort);

                        var metaOutPort = new MetaOutPort(userFb.Store);

                        metaOutPort.Name = outPort.PortName;
                        // Unlike in ports, out ports also carry the TC3 ObjectIndex value.
                        metaOutPort.ObjectIndex = outPort.ObjectIndex.Value;
                        metaOutPort.PortName = metaOutPort.Name;
                        metaOutPort.PortNum = outPortNum;
                        FunctionBlockPortConnectableFilter connFilter = FunctionBlockPortConnectableFilter.ConnectableToTC3_NC;
                        // Out ports get the same connectable filter as in ports.
                        metaOutPort.Filter = (int)connFilter;

                        // The same order as for in ports applies: initialize first, and attach and
                        // register only on success.
                        messages.AddMessages(InitializePort(outPortImportInfo, metaOutPort));
                        if(messages.Failed)
                        {
                            return messages;
                        }

                        userFb.OutPorts.Add(metaOutPort);
                        outPortImportInfo.ImportedObject = metaOutPort;

                        ++outPortNum;
                    }
                }
            }
            catch(Exception e)
            {
                // An exception thrown partway leaves whatever was already added to the network and
                // the user block in place, and the method reports it as a critical message.
                ImportMessages.CriticalExceptionCaught(messages, e);
            }

            return messages;
        }
    }
}
