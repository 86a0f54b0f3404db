/*
 * Turns parsed source descriptions of five function block kinds (Ton2, ConnectionShutdown, Xor,
 * AdvPosMon, Compare) into model blocks inside a network's store, one InitializeModel overload per
 * kind. Each overload follows the same path: check the arguments, fetch the
 * FunctionBlockImportInfo for the source block from mImportInfos, build the model block from the
 * fbProps assignments (Ton2 and Compare first append their own property to the caller's list), run
 * FunctionBlockInitializer.createBlock, add the block to network.FunctionBlocks and store it as
 * the info's ImportedObject. Only after that are parameter, input and output ports matched by
 * number or name and handed to InitializePort or InitializePorts. Results build up in one
 * ConversionMessages object; after each step a failure returns it at once, and any exception
 * inside the try becomes a critical-exception message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal partial class Tc3XmlImporter : ISafetyProjectImporter
    {
        #region FunctionBlock Initialization
        // ****************************************************************************
        // Ton2
        // ****************************************************************************
        private ConversionMessages InitializeModel(FBTon2 functionBlock, FenteFen.SALDesigner.SafetyApplicationLanguage.Network network, List<PropertyAssignment> fbProps)
        {
            // Every check adds to this one message object, and the three null checks all run
            // before the first return, so a caller sees every null argument in one result rather
            // than only the first.
            ConversionMessages messages = new ConversionMessages();

            if (functionBlock == null)
            {
                ImportMessages.InvalidArgumentNull(messages, this.GetType().Name, nameof(functionBlock));
            }
            if (network == null)
            {
                ImportMessages.InvalidArgumentNull(messages, this.GetType().Name, nameof(network));
            }
            if (fbProps == null)
            {
                ImportMessages.InvalidArgumentNull(messages, this.GetType().Name, nameof(fbProps));
            }
            if (messages.Failed)
            {
                return messages;
            }

            // The import info links the source block to the model block created below; when it is
            // missing the method stops before anything is added to the store, because
            // ImportedObject could not be recorded.
            FunctionBlockImportInfo fbImportInfo = mImportInfos.GetImportInfo(functionBlock);
            if (fbImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(FunctionBlockImportInfo), functionBlock.Name);
            }
            if (messages.Failed)
            {
                return messages;
            }

            // Work after the checks runs inside a try, so an exception from the store, the
            // initializer or a port lookup is reported as a critical message and returned instead
            // of reaching the caller.
            try
            {
                // Create function block
                bool startsWithRemainingTime = false;
                // StartsWithRemainingTime counts only when its Specified flag is set, otherwise
                // false is used; for example, a value of true with Specified false still yields
                // false.
                if(functionBlock.StartsWithRemainingTimeSpecified)
                {
                    startsWithRemainingTime = functionBlock.StartsWithRemainingTime;
                }
                // The property is appended to the caller's fbProps list before ToArray, so it
                // becomes part of the construction assignments; the caller's list is changed as a
                // side effect of this call.
                fbProps.Add(new PropertyAssignment(FBTon2Base.StartsWithRemainingTimeDomainPropertyId, startsWithRemainingTime));
                FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2 fbTon2 = new FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2(network.Store, fbProps.ToArray());
                // Port lookups below search the block's ParameterPorts, InPorts and OutPorts as
                // they stand after this call, so the block is initialized before any port is
                // looked up.
                new FunctionBlockInitializer().createBlock(fbTon2);
                network.FunctionBlocks.Add(fbTon2);
                // The block is added to the network and recorded on the import info before ports
                // are wired, so an early return from a port failure still leaves it in both
                // places.
                fbImportInfo.ImportedObject = fbTon2;

                // Init parameter TonTime
                if(functionBlock.TonTimeSpecified)
                {
                    // TonTime goes to the parameter port with PortNum 4; FirstOrDefault yields
                    // null when no port has that number, and that null is passed to InitializePort
                    // as is. The whole step is skipped when TonTime is not specified.
                    ParameterPort portTonTime = fbTon2.ParameterPorts.FirstOrDefault(p => p.PortNum == 4);
                    messages.AddMessages(InitializePort(portTonTime, functionBlock.TonTime));
                    if (messages.Failed)
                    {
                        return messages;
                    }
                }

                // Init port TonIn
                InPortImportInfo portInfoTonIn = mImportInfos.GetImportInfo(functionBlock.TonIn);
                // Input ports are matched by PortName; the source port's import info and the model
                // port are paired and given to InitializePort, whose failure ends the method.
                FenteFen.SALDesigner.SafetyApplicationLanguage.InPort portTonIn = fbTon2.InPorts.FirstOrDefault(p => p.PortName == "TonIn");
                messages.AddMessages(InitializePort(portInfoTonIn, portTonIn));
                if (messages.Failed)
                {
                    return messages;
                }

                // Init port Enable
                InPortImportInfo portInfoEnable = mImportInfos.GetImportInfo(functionBlock.Enable);
                // Enable is wired the same way as TonIn, after it, so a TonIn failure leaves
                // Enable and TonOut untouched.
                FenteFen.SALDesigner.SafetyApplicationLanguage.InPort portEnable = fbTon2.InPorts.FirstOrDefault(p => p.PortName == "Enable");
                messages.AddMessages(InitializePort(portInfoEnable, portEnable));
                if (messages.Failed)
                {
                    return messages;
                }

                // Init port TonOut
                OutPortImportInfo portInfoTonOut = mImportInfos.GetImportInfo(functionBlock.TonOut);
                // Output ports use the OutPortImportInfo overload of the lookup and of
                // InitializePort.
                FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort portTonOut = fbTon2.OutPorts.FirstOrDefault(p => p.PortName == "TonOut");
                messages.AddMessages(InitializePort(portInfoTonOut, portTonOut));
                if (messages.Failed)
                {
                    return messages;
                }
            }
            catch(Exception ex)
            {
                // After the exception message is added, control falls through to the same return
                // as a normal run, so callers tell failure only from the messages.
                ImportMessages.CriticalExceptionCaught(messages, ex);
            }

            return messages;
        }
        #endregion

        #region FunctionBlock Initialization
        // ****************************************************************************
        // ConnectionShutdown
        // ****************************************************************************
        private ConversionMessages InitializeModel(FBConnectionShutdown functionBlock, FenteFen.SALDesigner.SafetyApplicationLanguage.Network network, List<PropertyAssignment> fbProps)
        {
            ConversionMessages messages = new ConversionMessages();

            if (functionBlock == null)
            {
                ImportMessages.InvalidArgumentNull(messages, this.GetType().Name, nameof(functionBlock));
            }
            if (network == null)
            {
                ImportMessages.InvalidArgumentNull(messages, this.GetType().Name, nameof(network));
            }
            if (fbProps == null)
            {
                ImportMessages.InvalidArgumentNull(messages, this.GetType().Name, nameof(fbProps));
            }
            if (messages.Failed)
            {
                return messages;
            }

            FunctionBlockImportInfo fbImportInfo = mImportInfos.GetImportInfo(functionBlock);
            if (fbImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(FunctionBlockImportInfo), functionBlock.Name);
            }
            if (messages.Failed)
            {
                return messages;
            }

            try
            {
                // Create function block
                FBConnShutdown fbConnShutdown = new FBConnShutdown(network.Store, fbProps.ToArray());
                // No block-specific property is added here, so the caller's fbProps are used
                // unchanged.
                new FunctionBlockInitializer().createBlock(fbConnShutdown);
                network.FunctionBlocks.Add(fbConnShutdown);
                fbImportInfo.ImportedObject = fbConnShutdown;

                // Init parameter ConnId
                if (functionBlock.ConnIdSpecified)
                {
                    // ConnId goes to the parameter port numbered 4, the same number Ton2 uses for
                    // TonTime, and is skipped when not specified.
                    ParameterPort portConnId = fbConnShutdown.ParameterPorts.FirstOrDefault(p => p.PortNum == 4);
                    messages.AddMessages(InitializePort(portConnId, functionBlock.ConnId));
                    if (messages.Failed)
                    {
                        return messages;
                    }
                }

                // Init ports
                InPortImportInfo portInfoDeactivate1 = mImportInfos.GetImportInfo(functionBlock.Deactivate1);
                // Deactivate1 and Deactivate2 are not wired one by one but passed together as a
                // pair to InitializePorts along with the DiscTime1 settings.
                FenteFen.SALDesigner.SafetyApplicationLanguage.InPort portDeactivate1 = fbConnShutdown.InPorts.FirstOrDefault(p => p.PortName == "Deactivate1");
                InPortImportInfo portInfoDeactivate2 = mImportInfos.GetImportInfo(functionBlock.Deactivate2);
                FenteFen.SALDesigner.SafetyApplicationLanguage.InPort portDeactivate2 = fbConnShutdown.InPorts.FirstOrDefault(p => p.PortName == "Deactivate2");
                // DiscTime1 is read even when it is not specified; hasDiscTime carries its
                // Specified flag so InitializePorts gets both the value and whether it counts.
                int discTime = functionBlock.DiscTime1;
                bool hasDiscTime = functionBlock.DiscTime1Specified;
                messages.AddMessages(InitializePorts(portInfoDeactivate1, portDeactivate1, portInfoDeactivate2, portDeactivate2, hasDiscTime, discTime));
                if (messages.Failed)
                {
                    return messages;
                }

                // Each tuple pairs a source output port with the name of the model port it maps
                // to; adding an entry here is enough to wire another output.
                var outPorts = new[] 
                {
                    Tuple.Create<OutPort, string>(functionBlock.Error, "Error"),
                    Tuple.Create<OutPort, string>(functionBlock.Deactivated, "Deactivated"),
                };

                // Outputs are processed in array order, Error before Deactivated, and the first
                // failure returns and leaves the later ones unwired.
                for (int i = 0; i < outPorts.Length; i++)
                {
                    var outPort = outPorts[i];

                    OutPortImportInfo portInfoOutPort = mImportInfos.GetImportInfo(outPort.Item1);
                    FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort portOutPort = fbConnShutdown.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);
                    messages.AddMessages(InitializePort(portInfoOutPort, portOutPort));
                    if (messages.Failed)
                    {
                        return messages;
                    }
                }
            }
            catch (Exception ex)
            {
                // Same reporting as the other overloads: the exception becomes a critical message
                // and the collected messages are returned.
                ImportMessages.CriticalExceptionCaught(messages, ex);
            }

            return messages;
        }
        #endregion

        #region FunctionBlock Initialization
        // ****************************************************************************
        // Xor
        // ****************************************************************************
        private ConversionMessages InitializeModel(FBXor functionBlock, FenteFen.SALDesigner.SafetyApplicationLanguage.Network network, List<PropertyAssignment> fbProps)
        {
            ConversionMessages messages = new ConversionMessages();

            if (functionBlock == null)
            {
                ImportMessages.InvalidArgumentNull(messages, this.GetType().Name, nameof(functionBlock));
            }
            if (network == null)
            {
                ImportMessages.InvalidArgumentNull(messages, this.GetType().Name, nameof(network));
            }
            if (fbProps == null)
            {
                ImportMessages.InvalidArgumentNull(messages, this.GetType().Name, nameof(fbProps));
            }
            if (messages.Failed)
            {
                return messages;
            }

            FunctionBlockImportInfo fbImportInfo = mImportInfos.GetImportInfo(functionBlock);
            if (fbImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(FunctionBlockImportInfo), functionBlock.Name);
            }
            if (messages.Failed)
            {
                return messages;
            }

            try
            {
                // Create function block
                FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor fbXor = new FenteFen.SALDesigner.SafetyApplicationLanguage.FBXor(network.Store, fbProps.ToArray());
                // As in the other overloads, the block is initialized and then added to the
                // network before its ports are looked up.
                new FunctionBlockInitializer().createBlock(fbXor);
                network.FunctionBlocks.Add(fbXor);
                fbImportInfo.ImportedObject = fbXor;

                // Each row pairs input n of the Xor1 group with input n of the Xor2 group and
                // passes them together to InitializePorts, always with time 0 and hasDiscTime
                // false, so no time value is given, unlike ConnectionShutdown, which passes
                // DiscTime1.
                var inPorts = new[] 
                {
                    Tuple.Create<InPort, string, InPort, string, int, bool>(functionBlock.Xor1In1, "Xor1In1", functionBlock.Xor2In1, "Xor2In1", 0, false),
                    Tuple.Create<InPort, string, InPort, string, int, bool>(functionBlock.Xor1In2, "Xor1In2", functionBlock.Xor2In2, "Xor2In2", 0, false),
                    Tuple.Create<InPort, string, InPort, string, int, bool>(functionBlock.Xor1In3, "Xor1In3", functionBlock.Xor2In3, "Xor2In3", 0, false),
                    Tuple.Create<InPort, string, InPort, string, int, bool>(functionBlock.Xor1In4, "Xor1In4", functionBlock.Xor2In4, "Xor2In4", 0, false),
                    Tuple.Create<InPort, string, InPort, string, int, bool>(functionBlock.Xor1In5, "Xor1In5", functionBlock.Xor2In5, "Xor2In5", 0, false),
                    Tuple.Create<InPort, string, InPort, string, int, bool>(functionBlock.Xor1In6, "Xor1In6", functionBlock.Xor2In6, "Xor2In6", 0, false),
                    Tuple.Create<InPort, string, InPort, string, int, bool>(functionBlock.Xor1In7, "Xor1In7", functionBlock.Xor2In7, "Xor2In7", 0, false),
                    Tuple.Create<InPort, string, InPort, string, int, bool>(functionBlock.Xor1In8, "Xor1In8", functionBlock.Xor2In8, "Xor2In8", 0, false),                    
                };

                // The eight pairs are wired in order; for example, i = 2 looks up Xor1In3 and
                // Xor2In3 and initializes them as one pair.
                for (int i = 0; i < inPorts.Length; i++)
                {
                    var inPort = inPorts[i];

                    InPortImportInfo portInfoInPort1 = mImportInfos.GetImportInfo(inPort.Item1);
                    // A name with no matching model port gives null, which is passed on to
                    // InitializePorts unchanged.
                    FenteFen.SALDesigner.SafetyApplicationLanguage.InPort portInPort1 = fbXor.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);

                    InPortImportInfo portInfoInPort2 = mImportInfos.GetImportInfo(inPort.Item3);
                    FenteFen.SALDesigner.SafetyApplicationLanguage.InPort portInPort2 = fbXor.InPorts.FirstOrDefault(p => p.PortName == inPort.Item4);

                    int discTime = inPort.Item5;
                    bool hasDiscTime = inPort.Item6;

                    messages.AddMessages(InitializePorts(portInfoInPort1, portInPort1, portInfoInPort2, portInPort2, hasDiscTime, discTime));
                    if (messages.Failed)
                    {
                        return messages;
                    }
                }

                // The eight outputs XorOut1 to XorOut8 are wired singly after all input pairs
                // succeed.
                var outPorts = new[] 
                {
                    Tuple.Create<OutPort, string>(functionBlock.XorOut1, "XorOut1"),
                    Tuple.Create<OutPort, string>(functionBlock.XorOut2, "XorOut2"),
                    Tuple.Create<OutPort, string>(functionBlock.XorOut3, "XorOut3"),
                    Tuple.Create<OutPort, string>(functionBlock.XorOut4, "XorOut4"),
                    Tuple.Create<OutPort, string>(functionBlock.XorOut5, "XorOut5"),
                    Tuple.Create<OutPort, string>(functionBlock.XorOut6, "XorOut6"),
                    Tuple.Create<OutPort, string>(functionBlock.XorOut7, "XorOut7"),
                    Tuple.Create<OutPort, string>(functionBlock.XorOut8, "XorOut8"),
                };

                for (int i = 0; i < outPorts.Length; i++)
                {
                    var outPort = outPorts[i];

                    OutPortImportInfo portInfoOutPort = mImportInfos.GetImportInfo(outPort.Item1);
                    FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort portOutPort = fbXor.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);
                    messages.AddMessages(InitializePort(portInfoOutPort, portOutPort));
                    if (messages.Failed)
                    {
                        return messages;
                    }
                }
            }
            catch (Exception ex)
            {
                ImportMessages.CriticalExceptionCaught(messages, ex);
            }

            return messages;
        }
        #endregion

        #region FunctionBlock Initialization
        // ****************************************************************************
        // FBAdvPosMon
        // ****************************************************************************
        private ConversionMessages InitializeModel(FBAdvPosMon functionBlock, FenteFen.SALDesigner.SafetyApplicationLanguage.Network network, List<PropertyAssignment> fbProps)
        {
            ConversionMessages messages = new ConversionMessages();

            if (functionBlock == null)
            {
                ImportMessages.InvalidArgumentNull(messages, this.GetType().Name, nameof(functionBlock));
            }
            if (network == null)
            {
                ImportMessages.InvalidArgumentNull(messages, this.GetType().Name, nameof(network));
            }
            if (fbProps == null)
            {
                ImportMessages.InvalidArgumentNull(messages, this.GetType().Name, nameof(fbProps));
            }
            if (messages.Failed)
            {
                return messages;
            }

            FunctionBlockImportInfo fbImportInfo = mImportInfos.GetImportInfo(functionBlock);
            if (fbImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(FunctionBlockImportInfo), functionBlock.Name);
            }
            if (messages.Failed)
            {
                return messages;
            }

            try
            {
                // Create function block
                FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMon fbAdvPosMon = new FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMon(network.Store, fbProps.ToArray());
                new FunctionBlockInitializer().createBlock(fbAdvPosMon);
                network.FunctionBlocks.Add(fbAdvPosMon);
                fbImportInfo.ImportedObject = fbAdvPosMon;

                // Feedback is copied to ChannelFeedback only when specified; otherwise the value
                // the block has after construction and createBlock stays.
                if(functionBlock.FeedbackSpecified)
                {
                    fbAdvPosMon.ChannelFeedback = functionBlock.Feedback;
                }

                // Restart and Enable are wired one by one through InitializePort, not as a pair.
                var inPorts = new[] 
                {
                    Tuple.Create<InPort, string>(functionBlock.Restart, "Restart"),
                    Tuple.Create<InPort, string>(functionBlock.Enable, "Enable"),
                };

                for (int i = 0; i < inPorts.Length; i++)
                {
                    var inPort = inPorts[i];

                    InPortImportInfo portInfoInPort = mImportInfos.GetImportInfo(inPort.Item1);
                    FenteFen.SALDesigner.SafetyApplicationLanguage.InPort portInPort = fbAdvPosMon.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);
                    messages.AddMessages(InitializePort(portInfoInPort, portInPort));
                    if (messages.Failed)
                    {
                        return messages;
                    }
                }

                // Four outputs are wired in order Error, Active, Wait, OverRange, and the first
                // failure stops the rest.
                var outPorts = new[] 
                {
                    Tuple.Create<OutPort, string>(functionBlock.Error, "Error"),
                    Tuple.Create<OutPort, string>(functionBlock.Active, "Active"),
                    Tuple.Create<OutPort, string>(functionBlock.Wait, "Wait"),
                    Tuple.Create<OutPort, string>(functionBlock.OverRange, "OverRange"),
                };

                for (int i = 0; i < outPorts.Length; i++)
                {
                    var outPort = outPorts[i];

                    OutPortImportInfo portInfoOutPort = mImportInfos.GetImportInfo(outPort.Item1);
                    FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort portOutPort = fbAdvPosMon.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);
                    messages.AddMessages(InitializePort(portInfoOutPort, portOutPort));
                    if (messages.Failed)
                    {
                        return messages;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from property setting or port wiring are reported here and the
                // messages are returned.
                ImportMessages.CriticalExceptionCaught(messages, ex);
            }

            return messages;
        }
        #endregion

        #region FunctionBlock Initialization
        // ****************************************************************************
        // Compare
        // ****************************************************************************
        private ConversionMessages InitializeModel(FBCompare functionBlock, FenteFen.SALDesigner.SafetyApplicationLanguage.Network network, List<PropertyAssignment> fbProps)
        {
            ConversionMessages messages = new ConversionMessages();

            if (functionBlock == null)
            {
                ImportMessages.InvalidArgumentNull(messages, this.GetType().Name, nameof(functionBlock));
            }
            if (network == null)
            {
                ImportMessages.InvalidArgumentNull(messages, this.GetType().Name, nameof(network));
            }
            if (fbProps == null)
            {
                ImportMessages.InvalidArgumentNull(messages, this.GetType().Name, nameof(fbProps));
            }
            if (messages.Failed)
            {
                return messages;
            }

            FunctionBlockImportInfo fbImportInfo = mImportInfos.GetImportInfo(functionBlock);
            if (fbImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(FunctionBlockImportInfo), functionBlock.Name);
            }
            if (messages.Failed)
            {
                return messages;
            }

            try
            {
                // The compare mode decides how many of CompIn1 to CompIn5 are active. For example,
                // FBCompareMode_2OutOf3 gives 3, so CompIn1 to CompIn3 become "Activated" and CompIn4
                // and CompIn5 become "Deactivated".
                int numberOfActivatedChannels = 0;
                // CompareMode in the source is an int matched against the enum values cast to int;
                // Off is not among the cases, so only the three listed modes get past the switch
                // and the Off starting value is never written to fbProps.
                FBCompareMode tcCompareMode = FBCompareMode.FBCompareMode_Off;
                switch (functionBlock.CompareMode)
                {
                    // 1OutOf2 activates two channels, CompIn1 and CompIn2.
                    case ((int)FBCompareMode.FBCompareMode_1OutOf2):
                        {
                            numberOfActivatedChannels = 2;
                            tcCompareMode = FBCompareMode.FBCompareMode_1OutOf2;
                            break;
                        }
                    case ((int)FBCompareMode.FBCompareMode_2OutOf3):
                        {
                            numberOfActivatedChannels = 3;
                            tcCompareMode = FBCompareMode.FBCompareMode_2OutOf3;
                            break;
                        }
                    // 3OutOf5 activates all five channels, so no CompIn port is marked
                    // Deactivated.
                    case ((int)FBCompareMode.FBCompareMode_3OutOf5):
                        {
                            numberOfActivatedChannels = 5;
                            tcCompareMode = FBCompareMode.FBCompareMode_3OutOf5;
                            break;
                        }
                    // Any other value, Off included, records a parameter failure, and the check
                    // below returns before a block is created.
                    default:
                        {
                            ImportMessages.SettingFunctionBlockParameterFailed(messages, functionBlock.Name, "CompareMode");
                            break;
                        }
                }

                if (messages.Failed)
                {
                    return messages;
                }

                // The mode has to be settled before construction because it is part of the
                // assignments passed to the constructor; it is appended to the caller's fbProps
                // list, which the caller sees afterwards.
                fbProps.Add(new PropertyAssignment(FBCompareBase.CompareModeDomainPropertyId, (int)tcCompareMode));
                FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare fbCompare = new FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompare(network.Store, fbProps.ToArray());
                new FunctionBlockInitializer().createBlock(fbCompare);
                network.FunctionBlocks.Add(fbCompare);
                fbImportInfo.ImportedObject = fbCompare;

                // Init "AllowedDeviation"
                if (functionBlock.AllowedDeviationSpecified)
                {
                    // AllowedDeviation goes to the parameter port numbered 6; the variable name
                    // portTonTime is reused here and does not refer to a TonTime port.
                    ParameterPort portTonTime = fbCompare.ParameterPorts.FirstOrDefault(p => p.PortNum == 6);
                    messages.AddMessages(InitializePort(portTonTime, functionBlock.AllowedDeviation));
                    if (messages.Failed)
                    {
                        return messages;
                    }
                }
                // Init "ToleranceTime"
                if (functionBlock.ToleranceTimeSpecified)
                {
                    // ToleranceTime goes to the parameter port numbered 7 and, like
                    // AllowedDeviation, is set only when specified.
                    ParameterPort portTonTime = fbCompare.ParameterPorts.FirstOrDefault(p => p.PortNum == 7);
                    messages.AddMessages(InitializePort(portTonTime, functionBlock.ToleranceTime));
                    if (messages.Failed)
                    {
                        return messages;
                    }
                }

                // The third item is the channel's 1-based number, compared below with
                // numberOfActivatedChannels to decide whether the port is activated.
                var inPorts = new[] 
                {
                    Tuple.Create<InPort, string, int>(functionBlock.CompIn1, "CompIn1", 1),
                    Tuple.Create<InPort, string, int>(functionBlock.CompIn2, "CompIn2", 2),
                    Tuple.Create<InPort, string, int>(functionBlock.CompIn3, "CompIn3", 3),
                    Tuple.Create<InPort, string, int>(functionBlock.CompIn4, "CompIn4", 4),
                    Tuple.Create<InPort, string, int>(functionBlock.CompIn5, "CompIn5", 5),
                };

                for (int i = 0; i < inPorts.Length; i++)
                {
                    var inPort = inPorts[i];

                    InPortImportInfo portInfoInPort = mImportInfos.GetImportInfo(inPort.Item1);
                    FenteFen.SALDesigner.SafetyApplicationLanguage.InPort portInPort = fbCompare.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);
                    messages.AddMessages(InitializePort(portInfoInPort, portInPort));
                    if (messages.Failed)
                    {
                        return messages;
                    }

                    // With 1OutOf2, numberOfActivatedChannels is 2, so CompIn1 and CompIn2 get
                    // Activated and CompIn3 to CompIn5 get Deactivated. If no port has the name,
                    // portInPort is null and this assignment throws unless InitializePort already
                    // failed, and the catch reports it as a critical exception.
                    if(0 < inPort.Item3 && inPort.Item3 <= numberOfActivatedChannels)
                    {
                        portInPort.ChannelInterface = "Activated";
                    }
                    else
                    {
                        portInPort.ChannelInterface = "Deactivated";
                    }
                }

                // Error, IsValid and CompOut are wired singly once all five inputs have their
                // channel interface set.
                var outPorts = new[] 
                {
                    Tuple.Create<OutPort, string>(functionBlock.Error, "Error"),
                    Tuple.Create<OutPort, string>(functionBlock.IsValid, "IsValid"),
                    Tuple.Create<OutPort, string>(functionBlock.CompOut, "CompOut"),
                };

                for (int i = 0; i < outPorts.Length; i++)
                {
                    var outPort = outPorts[i];

                    OutPortImportInfo portInfoOutPort = mImportInfos.GetImportInfo(outPort.Item1);
                    FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort portOutPort = fbCompare.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);
                    messages.AddMessages(InitializePort(portInfoOutPort, portOutPort));
                    if (messages.Failed)
                    {
                        return messages;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception becomes a critical message and the collected messages are returned
                // as in the other overloads.
                ImportMessages.CriticalExceptionCaught(messages, ex);
            }

            return messages;
        }
        #endregion
    }
}
