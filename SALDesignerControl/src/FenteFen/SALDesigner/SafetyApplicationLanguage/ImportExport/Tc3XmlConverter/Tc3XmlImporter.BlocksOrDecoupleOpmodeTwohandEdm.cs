/*
 * Turns five kinds of source function block (Or, Decouple, Opmode, Twohand and Edm) into new
 * SafetyApplicationLanguage blocks inside a target network. Each InitializeModel overload runs the
 * same steps: it checks its arguments, looks up the block's import info in the shared mImportInfos
 * lookup, builds the new block in the network's Store from the given property assignments, runs
 * FunctionBlockInitializer on it, adds it to the network and records it as the imported object. It
 * then pairs each source port with the new block's port of a given name and passes both to
 * InitializePort or InitializePorts, along with any optional timing parameters. Results collect in
 * one ConversionMessages, and the method returns at the first failure.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;

using Microsoft.VisualStudio.Modeling;

using FenteFen.SALDesigner.SafetyApplicationLanguage;

using System.Xml.Schema;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// Class Tc3XmlImporter.
    /// </summary>
    internal partial class Tc3XmlImporter : ISafetyProjectImporter
    {
        /// <summary>
        /// Initializes the model.
        /// </summary>
        /// <param name="functionBlock">The function block.</param>
        /// <param name="network">The network.</param>
        /// <param name="fbProps">The fb props.</param>
        /// <returns>ConversionMessages.</returns>
        private ConversionMessages InitializeModel(FBOr functionBlock, SafetyApplicationLanguage.Network network, List<PropertyAssignment> fbProps)
        {
            //funcs
            ConversionMessages messages = new ConversionMessages();

            //check args
            if (functionBlock == null)
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, ("functionBlock"));
            // Each null check only records a message and does not return. That way one call
            // reports every null argument at once, for example both a null network and a null
            // fbProps.
            if (network == null)
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, ("network"));
            if (fbProps == null)
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, ("fbProps"));
            // This single exit after all three checks stops any later step from dereferencing a
            // null argument.
            if (messages.Failed)
                return messages;

            //get import info
            FunctionBlockImportInfo fbImportInfo = mImportInfos.GetImportInfo(functionBlock);
            // The lookup runs only after the early return above, so functionBlock is known to be
            // non-null here and functionBlock.Name in the message below cannot throw.
            if (fbImportInfo == null)
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(FunctionBlockImportInfo), functionBlock.Name);
            // Without this return, a missing import info would fail later at
            // fbImportInfo.ImportedObject inside the try block, and the user would see a generic
            // critical exception instead of the specific lookup message.
            if (messages.Failed)
                return messages;

            //try
            try
            {
                //create and initialize new object
                SafetyApplicationLanguage.FBOr saFB = new SafetyApplicationLanguage.FBOr(network.Store, fbProps.ToArray());
                // The port lookups below search saFB.InPorts and saFB.OutPorts only after
                // createBlock has run on the block. Moving them above this call would search the
                // block before that initialization.
                FunctionBlockInitializer fbInitializer = new FunctionBlockInitializer();
                fbInitializer.createBlock(saFB);
                // The block is attached to the network before its ports are initialized. If a
                // later step fails or throws, the block is not removed here and stays in
                // network.FunctionBlocks.
                network.FunctionBlocks.Add(saFB);
                // Recording the new block on its import info links the source block to the model
                // element it became, through the shared mImportInfos lookup.
                fbImportInfo.ImportedObject = saFB;

                // Each tuple pairs a source input with the PortName of the matching input on the
                // new block, so a single loop can handle all eight inputs in the order listed.
                Tuple<InPort, string>[] ins = new Tuple<InPort, string>[]
                {
                    new Tuple<InPort, string>(functionBlock.OrIn1, "OrIn1"),
                    new Tuple<InPort, string>(functionBlock.OrIn2, "OrIn2"),
                    new Tuple<InPort, string>(functionBlock.OrIn3, "OrIn3"),
                    new Tuple<InPort, string>(functionBlock.OrIn4, "OrIn4"),
                    new Tuple<InPort, string>(functionBlock.OrIn5, "OrIn5"),
                    new Tuple<InPort, string>(functionBlock.OrIn6, "OrIn6"),
                    new Tuple<InPort, string>(functionBlock.OrIn7, "OrIn7"),
                    new Tuple<InPort, string>(functionBlock.OrIn8, "OrIn8"),
                };

                // For each pair, the import info of the source port is fetched and the target port
                // is found by exact, case-sensitive name. FirstOrDefault yields null if no port on
                // saFB has that name, and that null is passed on to InitializePort as is.
                foreach (var inPort in ins)
                {
                    //get import info
                    InPortImportInfo inPortImportInfo = mImportInfos.GetImportInfo(inPort.Item1);

                    //initialize port
                    SafetyApplicationLanguage.InPort saInPort = saFB.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);
                    // AddMessages merges the port's messages into the method's result. The failure
                    // check that follows reads the combined state, so a failure from any port
                    // stops the loop.
                    messages.AddMessages(InitializePort(inPortImportInfo, saInPort));

                    //check for error
                    if (messages.Failed)
                        return messages;
                }

                //get import info
                OutPortImportInfo outPortImportInfo = mImportInfos.GetImportInfo(functionBlock.OrOut);

                //initialize port
                SafetyApplicationLanguage.OutPort saOutPort = saFB.OutPorts.FirstOrDefault(p => p.PortName == "OrOut");
                // The single output is matched by the literal name "OrOut", in the same way as the
                // inputs.
                messages.AddMessages(InitializePort(outPortImportInfo, saOutPort));

                //check for error
                if (messages.Failed)
                    return messages;
            }
            catch (Exception ex)
            {
                // Any exception thrown while building the block or its ports becomes a critical
                // message, so the caller always gets a ConversionMessages result rather than an
                // exception. Messages added before the throw are kept.
                ImportMessages.CriticalExceptionCaught(messages, ex);
            }

            // This point is reached on success, or after an exception has been turned into a
            // message.
            return messages;
        }

        /// <summary>
        /// Initializes the model.
        /// </summary>
        /// <param name="functionBlock">The function block.</param>
        /// <param name="network">The network.</param>
        /// <param name="fbProps">The fb props.</param>
        /// <returns>ConversionMessages.</returns>
        private ConversionMessages InitializeModel(FBDecouple functionBlock, SafetyApplicationLanguage.Network network, List<PropertyAssignment> fbProps)
        {
            //funcs
            ConversionMessages messages = new ConversionMessages();

            //check args
            if (functionBlock == null)
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, ("functionBlock"));
            // These are the same non-returning argument checks as in the other overloads. All null
            // arguments are reported together, and then a single return follows.
            if (network == null)
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, ("network"));
            if (fbProps == null)
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, ("fbProps"));
            if (messages.Failed)
                return messages;

            //get import info
            FunctionBlockImportInfo fbImportInfo = mImportInfos.GetImportInfo(functionBlock);
            // As in the Or overload, functionBlock is known to be non-null here because of the
            // return above.
            if (fbImportInfo == null)
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(FunctionBlockImportInfo), functionBlock.Name);
            if (messages.Failed)
                return messages;

            //try
            try
            {
                //create and initialize new object
                SafetyApplicationLanguage.FBDecouple saFB = new SafetyApplicationLanguage.FBDecouple(network.Store, fbProps.ToArray());
                FunctionBlockInitializer fbInitializer = new FunctionBlockInitializer();
                fbInitializer.createBlock(saFB);
                network.FunctionBlocks.Add(saFB);
                fbImportInfo.ImportedObject = saFB;

                // The Decouple block has eight inputs, DecIn1 to DecIn8, and eight outputs. The
                // inputs are all handled before any output is touched.
                Tuple<InPort, string>[] ins = new Tuple<InPort, string>[]
                {
                    new Tuple<InPort, string>(functionBlock.DecIn1, "DecIn1"),
                    new Tuple<InPort, string>(functionBlock.DecIn2, "DecIn2"),
                    new Tuple<InPort, string>(functionBlock.DecIn3, "DecIn3"),
                    new Tuple<InPort, string>(functionBlock.DecIn4, "DecIn4"),
                    new Tuple<InPort, string>(functionBlock.DecIn5, "DecIn5"),
                    new Tuple<InPort, string>(functionBlock.DecIn6, "DecIn6"),
                    new Tuple<InPort, string>(functionBlock.DecIn7, "DecIn7"),
                    new Tuple<InPort, string>(functionBlock.DecIn8, "DecIn8"),
                };

                // An index-based loop that does the same work as the foreach in the Or overload.
                // It goes through the pairs in array order and stops at the first failure, so the
                // later inputs are left unprocessed.
                for (int indexInPort = 0; indexInPort < ins.Length; indexInPort++)
                {
                    Tuple<InPort, string> inPort = ins[indexInPort];
                    //get import info
                    InPortImportInfo inPortImportInfo = mImportInfos.GetImportInfo(inPort.Item1);

                    //initialize port
                    SafetyApplicationLanguage.InPort saInPort = saFB.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);
                    // The lambda above captures inPort, which is declared inside the loop body, so
                    // each lookup uses the name for its own iteration.
                    messages.AddMessages(InitializePort(inPortImportInfo, saInPort));

                    //check for error
                    if (messages.Failed)
                        return messages;
                }

                // The output pairs work the same way, matching DecOut1 to DecOut8 to the block's
                // OutPorts by name.
                Tuple<OutPort, string>[] outs = new Tuple<OutPort, string>[]
                {
                    new Tuple<OutPort, string>(functionBlock.DecOut1, "DecOut1"),
                    new Tuple<OutPort, string>(functionBlock.DecOut2, "DecOut2"),
                    new Tuple<OutPort, string>(functionBlock.DecOut3, "DecOut3"),
                    new Tuple<OutPort, string>(functionBlock.DecOut4, "DecOut4"),
                    new Tuple<OutPort, string>(functionBlock.DecOut5, "DecOut5"),
                    new Tuple<OutPort, string>(functionBlock.DecOut6, "DecOut6"),
                    new Tuple<OutPort, string>(functionBlock.DecOut7, "DecOut7"),
                    new Tuple<OutPort, string>(functionBlock.DecOut8, "DecOut8"),
                };

                // Outputs are reached only if all eight inputs succeeded. A failure on input five,
                // for example, returns before any output is initialized.
                for (int indexOutPort = 0; indexOutPort < outs.Length; indexOutPort++)
                {
                    Tuple<OutPort, string> outPort = outs[indexOutPort];
                    //get import info
                    OutPortImportInfo outPortImportInfo = mImportInfos.GetImportInfo(outPort.Item1);

                    //initialize port
                    SafetyApplicationLanguage.OutPort saOutPort = saFB.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);
                    messages.AddMessages(InitializePort(outPortImportInfo, saOutPort));

                    //check for error
                    if (messages.Failed)
                        return messages;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any step in the try block, including the constructor and
                // createBlock, end up here as one critical message.
                ImportMessages.CriticalExceptionCaught(messages, ex);
            }

            // The result holds the merged messages of every port that was processed.
            return messages;
        }

        /// <summary>
        /// Initializes the model.
        /// </summary>
        /// <param name="functionBlock">The function block.</param>
        /// <param name="network">The network.</param>
        /// <param name="fbProps">The fb props.</param>
        /// <returns>ConversionMessages.</returns>
        private ConversionMessages InitializeModel(FBOpmode functionBlock, SafetyApplicationLanguage.Network network, List<PropertyAssignment> fbProps)
        {
            //funcs
            ConversionMessages messages = new ConversionMessages();

            //check args
            if (functionBlock == null)
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, ("functionBlock"));
            if (network == null)
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, ("network"));
            if (fbProps == null)
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, ("fbProps"));
            if (messages.Failed)
                return messages;

            //get import info
            FunctionBlockImportInfo fbImportInfo = mImportInfos.GetImportInfo(functionBlock);
            if (fbImportInfo == null)
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(FunctionBlockImportInfo), functionBlock.Name);
            if (messages.Failed)
                return messages;

            //try
            try
            {
                //create and initialize new object
                SafetyApplicationLanguage.FBOpmode saFB = new SafetyApplicationLanguage.FBOpmode(network.Store, fbProps.ToArray());
                FunctionBlockInitializer fbInitializer = new FunctionBlockInitializer();
                fbInitializer.createBlock(saFB);
                network.FunctionBlocks.Add(saFB);
                fbImportInfo.ImportedObject = saFB;

                //initialize parameter port "DiscTime"
                if (functionBlock.DiscTimeSpecified)
                {
                    // The parameter port is chosen by its fixed PortNum rather than by name.
                    // DiscTime is applied only when the source marks it as specified. Otherwise
                    // the port keeps whatever value the block's initialization gave it.
                    ParameterPort saInitialStateInPort = saFB.ParameterPorts.FirstOrDefault(p => p.PortNum == 2);
                    // This is the overload of InitializePort that takes a parameter port and a
                    // value, not a port import info.
                    messages.AddMessages(InitializePort(saInitialStateInPort, functionBlock.DiscTime));

                    //check for error
                    if (messages.Failed)
                        return messages;
                }

                // Restart comes first among the inputs, followed by OpIn1 to OpIn8. These are nine
                // pairs, handled in this order.
                Tuple<InPort, string>[] ins = new Tuple<InPort, string>[]
                {
                    new Tuple<InPort, string>(functionBlock.Restart, "Restart"),
                    new Tuple<InPort, string>(functionBlock.OpIn1, "OpIn1"),
                    new Tuple<InPort, string>(functionBlock.OpIn2, "OpIn2"),
                    new Tuple<InPort, string>(functionBlock.OpIn3, "OpIn3"),
                    new Tuple<InPort, string>(functionBlock.OpIn4, "OpIn4"),
                    new Tuple<InPort, string>(functionBlock.OpIn5, "OpIn5"),
                    new Tuple<InPort, string>(functionBlock.OpIn6, "OpIn6"),
                    new Tuple<InPort, string>(functionBlock.OpIn7, "OpIn7"),
                    new Tuple<InPort, string>(functionBlock.OpIn8, "OpIn8"),
                };

                // If the parameter port was set, that has already happened by this point, so a
                // failing input still leaves the DiscTime parameter applied to the block.
                foreach (var inPort in ins)
                {
                    //get import info
                    InPortImportInfo inPortImportInfo = mImportInfos.GetImportInfo(inPort.Item1);

                    //initialize port
                    SafetyApplicationLanguage.InPort saInPort = saFB.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);
                    messages.AddMessages(InitializePort(inPortImportInfo, saInPort));

                    //check for error
                    if (messages.Failed)
                        return messages;
                }

                // Nine output pairs: Error first, then OpOut1 to OpOut8.
                Tuple<OutPort, string>[] outs = new Tuple<OutPort, string>[]
                {
                    new Tuple<OutPort, string>(functionBlock.Error, "Error"),
                    new Tuple<OutPort, string>(functionBlock.OpOut1, "OpOut1"),
                    new Tuple<OutPort, string>(functionBlock.OpOut2, "OpOut2"),
                    new Tuple<OutPort, string>(functionBlock.OpOut3, "OpOut3"),
                    new Tuple<OutPort, string>(functionBlock.OpOut4, "OpOut4"),
                    new Tuple<OutPort, string>(functionBlock.OpOut5, "OpOut5"),
                    new Tuple<OutPort, string>(functionBlock.OpOut6, "OpOut6"),
                    new Tuple<OutPort, string>(functionBlock.OpOut7, "OpOut7"),
                    new Tuple<OutPort, string>(functionBlock.OpOut8, "OpOut8"),
                };

                // Each output is resolved by name and initialized in array order. The first
                // failure returns at once.
                for (int indexOutPort = 0; indexOutPort < outs.Length; indexOutPort++)
                {
                    Tuple<OutPort, string> outPort = outs[indexOutPort];
                    //get import info
                    OutPortImportInfo outPortImportInfo = mImportInfos.GetImportInfo(outPort.Item1);

                    //initialize port
                    SafetyApplicationLanguage.OutPort saOutPort = saFB.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);
                    messages.AddMessages(InitializePort(outPortImportInfo, saOutPort));

                    //check for error
                    if (messages.Failed)
                        return messages;
                }
            }
            catch (Exception ex)
            {
                // As in the other overloads, an exception becomes a critical message, and the
                // partly initialized block is left as it is.
                ImportMessages.CriticalExceptionCaught(messages, ex);
            }

            return messages;
        }

        /// <summary>
        /// Initializes the model.
        /// </summary>
        /// <param name="functionBlock">The function block.</param>
        /// <param name="network">The network.</param>
        /// <param name="fbProps">The fb props.</param>
        /// <returns>ConversionMessages.</returns>
        private ConversionMessages InitializeModel(FBTwohand functionBlock, SafetyApplicationLanguage.Network network, List<PropertyAssignment> fbProps)
        {
            //funcs
            ConversionMessages messages = new ConversionMessages();

            //check args
            if (functionBlock == null)
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, ("functionBlock"));
            if (network == null)
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, ("network"));
            if (fbProps == null)
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, ("fbProps"));
            if (messages.Failed)
                return messages;

            //get import info
            FunctionBlockImportInfo fbImportInfo = mImportInfos.GetImportInfo(functionBlock);
            if (fbImportInfo == null)
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(FunctionBlockImportInfo), functionBlock.Name);
            if (messages.Failed)
                return messages;

            //try
            try
            {
                //create and initialize new object
                SafetyApplicationLanguage.FBTwohand saFB = new SafetyApplicationLanguage.FBTwohand(network.Store, fbProps.ToArray());
                FunctionBlockInitializer fbInitializer = new FunctionBlockInitializer();
                fbInitializer.createBlock(saFB);
                network.FunctionBlocks.Add(saFB);
                fbImportInfo.ImportedObject = saFB;

                //initialize parameter port "DiscTime"
                if (functionBlock.DiscTimeSpecified)
                {
                    // The Twohand block's DiscTime parameter is found by a different PortNum than
                    // the Opmode one. The number belongs to the block type, not to the parameter
                    // name.
                    ParameterPort saInitialStateInPort = saFB.ParameterPorts.FirstOrDefault(p => p.PortNum == 7);
                    messages.AddMessages(InitializePort(saInitialStateInPort, functionBlock.DiscTime));

                    //check for error
                    if (messages.Failed)
                        return messages;
                }

                // Each tuple describes one pair of two-hand inputs: the first source port and its
                // target name, the second source port and its target name, the discrepancy time,
                // and whether that time is enabled. The enabled flag is true only when the time is
                // both specified and greater than zero. For example, DiscTime1Specified with
                // DiscTime1 = 0 gives false, while a specified value of 500 gives true with 500.
                Tuple<InPort, string, InPort, string, int, bool>[] ins =
                    new Tuple<InPort, string, InPort, string, int, bool>[]
                {
                    new Tuple<InPort, string, InPort, string, int, bool>(functionBlock.Twohand1, "TwoHand1",
                                                                         functionBlock.Twohand2, "TwoHand2",
                                                                         functionBlock.DiscTime1,
                                                                         functionBlock.DiscTime1Specified &&
                                                                         functionBlock.DiscTime1 > 0),
                    new Tuple<InPort, string, InPort, string, int, bool>(functionBlock.Twohand3, "TwoHand3",
                                                                         functionBlock.Twohand4, "TwoHand4",
                                                                         functionBlock.DiscTime2,
                                                                         functionBlock.DiscTime2Specified &&
                                                                         functionBlock.DiscTime2 > 0),
                };

                // The two pairs are initialized together through InitializePorts, so both inputs
                // of a pair and their shared discrepancy setting are handled in one call.
                foreach (var inPorts in ins)
                {
                    //get import infos
                    InPortImportInfo inPortImportInfo1 = mImportInfos.GetImportInfo(inPorts.Item1);
                    // The target names use "TwoHand" spelling, while the source properties are
                    // named Twohand. The lookup compares against these literals exactly as
                    // written.
                    SafetyApplicationLanguage.InPort saInPort1 = saFB.InPorts.FirstOrDefault(p => p.PortName == inPorts.Item2);

                    InPortImportInfo inPortImportInfo2 = mImportInfos.GetImportInfo(inPorts.Item3);
                    SafetyApplicationLanguage.InPort saInPort2 = saFB.InPorts.FirstOrDefault(p => p.PortName == inPorts.Item4);

                    // The time is passed along even when discEnable is false, for example an
                    // unspecified DiscTime2 with its default value. The flag tells InitializePorts
                    // whether the time should take effect.
                    int discTime = inPorts.Item5;
                    bool discEnable = inPorts.Item6;

                    //initialize ports
                    messages.AddMessages(InitializePorts(inPortImportInfo1, saInPort1, inPortImportInfo2, saInPort2,
                                                         discEnable, discTime));

                    //check for error
                    if (messages.Failed)
                        return messages;
                }

                //output ports
                Tuple<OutPort, string>[] outs = new Tuple<OutPort, string>[]
                {
                    new Tuple<OutPort, string>(functionBlock.Error, "Error"),
                    new Tuple<OutPort, string>(functionBlock.TwohandOut, "TwoHandOut"),
                };

                // There are two outputs, Error and TwoHandOut, and they are initialized only after
                // both input pairs have succeeded.
                for (int indexOutPort = 0; indexOutPort < outs.Length; indexOutPort++)
                {
                    Tuple<OutPort, string> outPort = outs[indexOutPort];
                    //get import info
                    OutPortImportInfo outPortImportInfo = mImportInfos.GetImportInfo(outPort.Item1);

                    //initialize port
                    SafetyApplicationLanguage.OutPort saOutPort = saFB.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);
                    messages.AddMessages(InitializePort(outPortImportInfo, saOutPort));

                    //check for error
                    if (messages.Failed)
                        return messages;
                }
            }
            catch (Exception ex)
            {
                ImportMessages.CriticalExceptionCaught(messages, ex);
            }

            return messages;
        }

        /// <summary>
        /// Initializes the model.
        /// </summary>
        /// <param name="functionBlock">The function block.</param>
        /// <param name="network">The network.</param>
        /// <param name="fbProps">The fb props.</param>
        /// <returns>ConversionMessages.</returns>
        private ConversionMessages InitializeModel(FBEdm functionBlock, SafetyApplicationLanguage.Network network, List<PropertyAssignment> fbProps)
        {
            //funcs
            ConversionMessages messages = new ConversionMessages();

            //check args
            if (functionBlock == null)
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, ("functionBlock"));
            if (network == null)
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, ("network"));
            if (fbProps == null)
                ImportMessages.InvalidArgumentNull(messages, GetType().Name, ("fbProps"));
            if (messages.Failed)
                return messages;

            //get import info
            FunctionBlockImportInfo fbImportInfo = mImportInfos.GetImportInfo(functionBlock);
            if (fbImportInfo == null)
                ImportMessages.GettingImportInfoObjectFailed(messages, typeof(FunctionBlockImportInfo), functionBlock.Name);
            if (messages.Failed)
                return messages;

            //try
            try
            {
                //create and initialize new object
                SafetyApplicationLanguage.FBEdm saFB = new SafetyApplicationLanguage.FBEdm(network.Store, fbProps.ToArray());
                FunctionBlockInitializer fbInitializer = new FunctionBlockInitializer();
                fbInitializer.createBlock(saFB);
                network.FunctionBlocks.Add(saFB);
                fbImportInfo.ImportedObject = saFB;

                //initialize parameter port "SwitchOnTime"
                if (functionBlock.SwitchOnTimeSpecified)
                {
                    // SwitchOnTime and SwitchOffTime are separate optional parameters, each found
                    // by its own PortNum. Either one, both, or neither may be applied, depending
                    // on the Specified flags.
                    ParameterPort saInitialStateInPort = saFB.ParameterPorts.FirstOrDefault(p => p.PortNum == 5);
                    messages.AddMessages(InitializePort(saInitialStateInPort, functionBlock.SwitchOnTime));

                    //check for error
                    if (messages.Failed)
                        return messages;
                }

                //initialize parameter port "SwitchOffTime"
                if (functionBlock.SwitchOffTimeSpecified)
                {
                    // This check runs after SwitchOnTime has been handled, so a failure here
                    // leaves the switch-on parameter already applied.
                    ParameterPort saInitialStateInPort = saFB.ParameterPorts.FirstOrDefault(p => p.PortNum == 6);
                    messages.AddMessages(InitializePort(saInitialStateInPort, functionBlock.SwitchOffTime));

                    //check for error
                    if (messages.Failed)
                        return messages;
                }

                //import info mon1
                InPortImportInfo inPortInfoMon1 = mImportInfos.GetImportInfo(functionBlock.Mon1);
                //get sa InPort Mon1
                SafetyApplicationLanguage.InPort saInPortMon1 = saFB.InPorts.FirstOrDefault(p => p.PortName == "Mon1");

                //import info mon2
                InPortImportInfo inPortInfoMon2 = mImportInfos.GetImportInfo(functionBlock.Mon2);
                //get saInPort mon2
                SafetyApplicationLanguage.InPort saInPortMon2 = saFB.InPorts.FirstOrDefault(p => p.PortName == "Mon2");

                // Mon1 and Mon2 go through the same paired InitializePorts call as the two-hand
                // inputs. Here, though, discrepancy is always disabled and its time is always 0,
                // whatever the source data says.
                int discTime = 0;
                bool discEnabled = false;

                //initialize ports
                messages.AddMessages(InitializePorts(inPortInfoMon1, saInPortMon1, inPortInfoMon2, saInPortMon2, discEnabled,
                                                     discTime));

                //check for error
                if (messages.Failed)
                    return messages;

                //error port
                OutPortImportInfo outPortInfoError = mImportInfos.GetImportInfo(functionBlock.Error);
                // Error is the only output the Edm block gets from this method. It is matched by
                // name, like every other port.
                SafetyApplicationLanguage.OutPort saOutPortError = saFB.OutPorts.FirstOrDefault(p => p.PortName == "Error");
                messages.AddMessages(InitializePort(outPortInfoError, saOutPortError));

                //check for error
                if (messages.Failed)
                    return messages;
            }
            catch (Exception ex)
            {
                // This is the same handling as in every other overload: an exception becomes a
                // critical message and is not thrown again.
                ImportMessages.CriticalExceptionCaught(messages, ex);
            }

            // The caller receives the merged messages from the parameters, the monitor pair and
            // the Error port.
            return messages;
        }
    }
}
