/*
 * Turns six kinds of imported TC3 XML function blocks (add, subtract, multiply, divide, counter,
 * limit) into model blocks in a network's store and connects their ports. Each InitializeModel
 * overload checks its arguments, looks up the source block's import info, and builds the model
 * block from the given property assignments. It then runs FunctionBlockInitializer.createBlock on
 * the block, adds it to the network and stores it as the import info's ImportedObject. Finally it
 * matches parameter, input and output ports by port number or name and passes each pair to
 * InitializePort. All messages go into one ConversionMessages that is returned, and any exception
 * is caught and recorded there instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using Microsoft.VisualStudio.Modeling;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    #region Internal Types

    internal partial class Tc3XmlImporter : ISafetyProjectImporter
    {
        #region Initialize Model with imported Information

        #region Initialize FB_Add

        /// <summary>
        /// Builds the FB_Add model block; the result is a message list, so callers learn of failure
        /// from its Failed state rather than from an exception.
        /// </summary>
        private ConversionMessages InitializeModel(FBAdd functionBlock, SafetyApplicationLanguage.Network network,
            List<PropertyAssignment> fbProps)
        {
            // This single message collection gathers the argument errors, the lookup error and
            // every message returned by InitializePort, so the caller gets one combined result.
            var conversionMessages = new ConversionMessages();
            // The three null checks do not return one by one, so a call with several null
            // arguments reports every one of them before the shared Failed check stops the method.
            if (functionBlock == null)
            {
                ImportMessages.InvalidArgumentNull(conversionMessages, GetType().Name, "functionBlock");
            }
            if (network == null)
            {
                ImportMessages.InvalidArgumentNull(conversionMessages, GetType().Name, "network");
            }
            if (fbProps == null)
            {
                ImportMessages.InvalidArgumentNull(conversionMessages, GetType().Name, "fbProps");
            }
            if (conversionMessages.Failed)
            {
                return conversionMessages;
            }

            // A null import info is only recorded here; the Failed check that follows returns
            // before fbImportInfo or the store could be used.
            var fbImportInfo = mImportInfos.GetImportInfo(functionBlock);
            if (fbImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(
                    conversionMessages, typeof(FunctionBlockImportInfo), functionBlock.Name);
            }
            if (conversionMessages.Failed)
            {
                return conversionMessages;
            }

            try
            {
                // Initialize FB_Add
                var fbAdd = new SafetyApplicationLanguage.FBAdd(network.Store, fbProps.ToArray());
                // The port searches below read fbAdd.InPorts and fbAdd.OutPorts, so they run only
                // after createBlock; if no port has the wanted name, FirstOrDefault yields null
                // and that null is what InitializePort receives.
                new FunctionBlockInitializer().createBlock(fbAdd);
                // The block joins the network before its ports are wired, so a later port failure
                // or exception leaves it in the network with only part of its ports set up.
                network.FunctionBlocks.Add(fbAdd);
                // ImportedObject is set before port wiring and is not cleared on a later failure.
                fbImportInfo.ImportedObject = fbAdd;

                // Initialize FB_Add Ports
                var inPortNames = new[]
                {
                    new Tuple<InPort, String>(functionBlock.AnalogIn1, "AnalogIn1"),
                    new Tuple<InPort, String>(functionBlock.AnalogIn2, "AnalogIn2")
                };
                // Each tuple pairs a source port with the model port name it maps to, and the
                // order counts: if AnalogIn1 fails, the loop returns before AnalogIn2 is looked
                // at.
                foreach (var inPort in inPortNames)
                {
                    // The import info for the port is passed to InitializePort without a null
                    // check here.
                    var tc3XmlInPort = this.mImportInfos.GetImportInfo(inPort.Item1);
                    // The == on strings is an exact, case-sensitive match; if two ports share a
                    // name, the first one in InPorts is used.
                    var salInPort = fbAdd.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);

                    // AddMessages merges the port's messages into the running result, so Failed
                    // becomes true as soon as any failure has been added, including one from an
                    // earlier step.
                    conversionMessages.AddMessages(InitializePort(tc3XmlInPort, salInPort));
                    if (conversionMessages.Failed)
                    {
                        return conversionMessages;
                    }
                }

                // Output ports are handled after all inputs with the same early return, so a
                // failing input means no output port of this block is wired.
                var outPortNames = new[]
                {
                    new Tuple<OutPort, String>(functionBlock.Error, "Error"),
                    new Tuple<OutPort, String>(functionBlock.AnalogOut, "AnalogOut"),
                };
                foreach (var outPort in outPortNames)
                {
                    var tc3XmlOutPort = this.mImportInfos.GetImportInfo(outPort.Item1);
                    var salOutPort = fbAdd.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);

                    conversionMessages.AddMessages(InitializePort(tc3XmlOutPort, salOutPort));
                    if (conversionMessages.Failed)
                    {
                        return conversionMessages;
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions from the store, createBlock or port wiring end up here; the block and
                // ImportedObject stay as they were when the exception was thrown.
                ImportMessages.CriticalExceptionCaught(conversionMessages, e);
            }

            // Reached on success or after a caught exception, so this return alone does not say
            // whether the block is complete; the caller checks Failed.
            return conversionMessages;
        }

        #endregion

        #region Initialize FB_Sub

        /// <summary>
        /// Builds the FB_Sub model block in the same steps as the FB_Add overload; only the created
        /// model type differs, and the port names are the same.
        /// </summary>
        private ConversionMessages InitializeModel(FBSub functionBlock, SafetyApplicationLanguage.Network network,
            List<PropertyAssignment> fbProps)
        {
            var conversionMessages = new ConversionMessages();
            if (functionBlock == null)
            {
                ImportMessages.InvalidArgumentNull(conversionMessages, GetType().Name, "functionBlock");
            }
            if (network == null)
            {
                ImportMessages.InvalidArgumentNull(conversionMessages, GetType().Name, "network");
            }
            if (fbProps == null)
            {
                ImportMessages.InvalidArgumentNull(conversionMessages, GetType().Name, "fbProps");
            }
            if (conversionMessages.Failed)
            {
                return conversionMessages;
            }

            // A missing import info stops the method before any model element is created in
            // network.Store.
            var fbImportInfo = mImportInfos.GetImportInfo(functionBlock);
            if (fbImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(
                    conversionMessages, typeof(FunctionBlockImportInfo), functionBlock.Name);
            }
            if (conversionMessages.Failed)
            {
                return conversionMessages;
            }

            try
            {
                // Initialize FB_Sub
                var fbSub = new SafetyApplicationLanguage.FBSub(network.Store, fbProps.ToArray());
                // createBlock runs before the block is added to the network and before its ports
                // are searched by name.
                new FunctionBlockInitializer().createBlock(fbSub);
                network.FunctionBlocks.Add(fbSub);
                fbImportInfo.ImportedObject = fbSub;

                // Initialize FB_Sub Ports
                var inPortNames = new[]
                {
                    new Tuple<InPort, String>(functionBlock.AnalogIn1, "AnalogIn1"),
                    new Tuple<InPort, String>(functionBlock.AnalogIn2, "AnalogIn2")
                };
                foreach (var inPort in inPortNames)
                {
                    var tc3XmlInPort = this.mImportInfos.GetImportInfo(inPort.Item1);
                    var salInPort = fbSub.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);

                    // A failure on either input port returns at once, leaving the output ports
                    // unwired.
                    conversionMessages.AddMessages(InitializePort(tc3XmlInPort, salInPort));
                    if (conversionMessages.Failed)
                    {
                        return conversionMessages;
                    }
                }

                var outPortNames = new[]
                {
                    new Tuple<OutPort, String>(functionBlock.Error, "Error"),
                    new Tuple<OutPort, String>(functionBlock.AnalogOut, "AnalogOut"),
                };
                foreach (var outPort in outPortNames)
                {
                    var tc3XmlOutPort = this.mImportInfos.GetImportInfo(outPort.Item1);
                    var salOutPort = fbSub.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);

                    // Error is wired before AnalogOut, so a failure on Error leaves AnalogOut
                    // unwired.
                    conversionMessages.AddMessages(InitializePort(tc3XmlOutPort, salOutPort));
                    if (conversionMessages.Failed)
                    {
                        return conversionMessages;
                    }
                }
            }
            catch (Exception e)
            {
                ImportMessages.CriticalExceptionCaught(conversionMessages, e);
            }

            return conversionMessages;
        }

        #endregion

        #region Initialize FB_Mul

        /// <summary>
        /// Builds the FB_Mul model block in the same steps as the FB_Add overload; only the created
        /// model type differs.
        /// </summary>
        private ConversionMessages InitializeModel(FBMul functionBlock, SafetyApplicationLanguage.Network network,
            List<PropertyAssignment> fbProps)
        {
            var conversionMessages = new ConversionMessages();
            if (functionBlock == null)
            {
                ImportMessages.InvalidArgumentNull(conversionMessages, GetType().Name, "functionBlock");
            }
            if (network == null)
            {
                ImportMessages.InvalidArgumentNull(conversionMessages, GetType().Name, "network");
            }
            if (fbProps == null)
            {
                ImportMessages.InvalidArgumentNull(conversionMessages, GetType().Name, "fbProps");
            }
            if (conversionMessages.Failed)
            {
                return conversionMessages;
            }

            // The import info found here is the one whose ImportedObject is set to the new FBMul
            // below.
            var fbImportInfo = mImportInfos.GetImportInfo(functionBlock);
            if (fbImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(
                    conversionMessages, typeof(FunctionBlockImportInfo), functionBlock.Name);
            }
            if (conversionMessages.Failed)
            {
                return conversionMessages;
            }

            try
            {
                // Initialize FB_Mul
                var fbMul = new SafetyApplicationLanguage.FBMul(network.Store, fbProps.ToArray());
                // The port lookups in both loops depend on the ports present on fbMul after this
                // call.
                new FunctionBlockInitializer().createBlock(fbMul);
                network.FunctionBlocks.Add(fbMul);
                fbImportInfo.ImportedObject = fbMul;

                // Initialize FB_Mul Ports
                var inPortNames = new[]
                {
                    new Tuple<InPort, String>(functionBlock.AnalogIn1, "AnalogIn1"),
                    new Tuple<InPort, String>(functionBlock.AnalogIn2, "AnalogIn2")
                };
                foreach (var inPort in inPortNames)
                {
                    var tc3XmlInPort = this.mImportInfos.GetImportInfo(inPort.Item1);
                    var salInPort = fbMul.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);

                    // Messages from each input port are added even when they hold no failure, so
                    // warnings from earlier ports remain in the result.
                    conversionMessages.AddMessages(InitializePort(tc3XmlInPort, salInPort));
                    if (conversionMessages.Failed)
                    {
                        return conversionMessages;
                    }
                }

                var outPortNames = new[]
                {
                    new Tuple<OutPort, String>(functionBlock.Error, "Error"),
                    new Tuple<OutPort, String>(functionBlock.AnalogOut, "AnalogOut"),
                };
                foreach (var outPort in outPortNames)
                {
                    var tc3XmlOutPort = this.mImportInfos.GetImportInfo(outPort.Item1);
                    var salOutPort = fbMul.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);

                    // The output loop returns on the first failure; otherwise all messages are
                    // kept for the final return.
                    conversionMessages.AddMessages(InitializePort(tc3XmlOutPort, salOutPort));
                    if (conversionMessages.Failed)
                    {
                        return conversionMessages;
                    }
                }
            }
            catch (Exception e)
            {
                ImportMessages.CriticalExceptionCaught(conversionMessages, e);
            }

            return conversionMessages;
        }

        #endregion

        #region Initialize FB_Div

        /// <summary>
        /// Builds the FB_Div model block; unlike the other arithmetic overloads, it adds a division
        /// rounding property to fbProps before creating the block.
        /// </summary>
        private ConversionMessages InitializeModel(FBDiv functionBlock, SafetyApplicationLanguage.Network network,
            List<PropertyAssignment> fbProps)
        {
            var conversionMessages = new ConversionMessages();
            if (functionBlock == null)
            {
                ImportMessages.InvalidArgumentNull(conversionMessages, GetType().Name, "functionBlock");
            }
            if (network == null)
            {
                ImportMessages.InvalidArgumentNull(conversionMessages, GetType().Name, "network");
            }
            if (fbProps == null)
            {
                ImportMessages.InvalidArgumentNull(conversionMessages, GetType().Name, "fbProps");
            }
            if (conversionMessages.Failed)
            {
                return conversionMessages;
            }

            // The import info is needed both for the failure message and to record the created
            // FBDiv.
            var fbImportInfo = mImportInfos.GetImportInfo(functionBlock);
            if (fbImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(
                    conversionMessages, typeof (FunctionBlockImportInfo), functionBlock.Name);
            }
            if (conversionMessages.Failed)
            {
                return conversionMessages;
            }

            try
            {
                // DivisionRounding
                var divisionRoundingMode = FBRoundingMode.FBRoundingMode_Round;
                // If TryGetFBRoundingMode fails, the out value can't be relied on, so the mode is
                // set back to Round; for example, an unrecognized DivisionRounding value yields
                // FBRoundingMode_Round.
                if (!TryGetFBRoundingMode(functionBlock.DivisionRounding, out divisionRoundingMode))
                {
                    divisionRoundingMode = FBRoundingMode.FBRoundingMode_Round;
                }
                // The mode is stored as its int value, and it is added to the caller's own fbProps
                // list, so that list still holds the entry after this method returns.
                fbProps.Add(new PropertyAssignment(
                    FBDivBase.DivisionRoundingDomainPropertyId, (int)divisionRoundingMode));

                // Initialize FB_Div
                var fbDiv = new SafetyApplicationLanguage.FBDiv(network.Store, fbProps.ToArray());
                // fbDiv is built from fbProps after the rounding entry is added, so the rounding
                // property is part of the block when createBlock runs.
                new FunctionBlockInitializer().createBlock(fbDiv);
                network.FunctionBlocks.Add(fbDiv);
                fbImportInfo.ImportedObject = fbDiv;

                // Initialize FB_Div Ports
                var inPortNames = new[]
                {
                    new Tuple<InPort, String>(functionBlock.AnalogIn1, "AnalogIn1"),
                    new Tuple<InPort, String>(functionBlock.AnalogIn2, "AnalogIn2")
                };
                foreach (var inPort in inPortNames)
                {
                    var tc3XmlInPort = this.mImportInfos.GetImportInfo(inPort.Item1);
                    var salInPort = fbDiv.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);

                    // Input port handling matches the other arithmetic blocks: AnalogIn1, then
                    // AnalogIn2, returning on the first failure.
                    conversionMessages.AddMessages(InitializePort(tc3XmlInPort, salInPort));
                    if (conversionMessages.Failed)
                    {
                        return conversionMessages;
                    }
                }

                var outPortNames = new[]
                {
                    new Tuple<OutPort, String>(functionBlock.Error, "Error"),
                    new Tuple<OutPort, String>(functionBlock.AnalogOut, "AnalogOut"),
                };
                foreach (var outPort in outPortNames)
                {
                    var tc3XmlOutPort = this.mImportInfos.GetImportInfo(outPort.Item1);
                    var salOutPort = fbDiv.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);

                    // Error and AnalogOut are wired in that order, with a return on the first
                    // failure.
                    conversionMessages.AddMessages(InitializePort(tc3XmlOutPort, salOutPort));
                    if (conversionMessages.Failed)
                    {
                        return conversionMessages;
                    }
                }
            }
            catch (Exception e)
            {
                ImportMessages.CriticalExceptionCaught(conversionMessages, e);
            }

            return conversionMessages;
        }

        #endregion

        #region Initialize FB_Counter

        /// <summary>
        /// Builds the FB_Counter model block, sets its preset and limit parameter ports when the
        /// source gives those values, and then wires three input and four output ports.
        /// </summary>
        private ConversionMessages InitializeModel(FBCounter functionBlock, SafetyApplicationLanguage.Network network,
            List<PropertyAssignment> fbProps)
        {
            var conversionMessages = new ConversionMessages();
            if (functionBlock == null)
            {
                ImportMessages.InvalidArgumentNull(conversionMessages, GetType().Name, "functionBlock");
            }
            if (network == null)
            {
                ImportMessages.InvalidArgumentNull(conversionMessages, GetType().Name, "network");
            }
            if (fbProps == null)
            {
                ImportMessages.InvalidArgumentNull(conversionMessages, GetType().Name, "fbProps");
            }
            if (conversionMessages.Failed)
            {
                return conversionMessages;
            }

            // The counter's import info must exist before anything is created; a null result stops
            // the method.
            var fbImportInfo = mImportInfos.GetImportInfo(functionBlock);
            if (fbImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(
                    conversionMessages, typeof(FunctionBlockImportInfo), functionBlock.Name);
            }
            if (conversionMessages.Failed)
            {
                return conversionMessages;
            }

            try
            {
                // Initialize FB_Counter
                var fbCounter = new SafetyApplicationLanguage.FBCounter(network.Store, fbProps.ToArray());
                // The ParameterPorts searched below by port number must exist after this call; if
                // none has the number, parameter is null and goes to InitializePort as is.
                new FunctionBlockInitializer().createBlock(fbCounter);
                network.FunctionBlocks.Add(fbCounter);
                fbImportInfo.ImportedObject = fbCounter;

                // Parameter Ports
                if (functionBlock.PresetValueSpecified)
                {
                    // Port number 5 takes PresetValue; it is only touched when
                    // PresetValueSpecified is true, otherwise the parameter keeps whatever
                    // createBlock gave it.
                    var parameter = fbCounter.ParameterPorts.FirstOrDefault(
                        p => p.PortNum == 5);
                    // This InitializePort overload takes a parameter port and a value, unlike the
                    // port-to-port overload used in the loops.
                    conversionMessages.AddMessages(InitializePort(parameter, functionBlock.PresetValue));
                    if (conversionMessages.Failed)
                    {
                        return conversionMessages;
                    }
                }
                // Port number 6 takes CounterLimit, again only when the source flags it as
                // specified.
                if (functionBlock.CounterLimitSpecified)
                {
                    var parameter = fbCounter.ParameterPorts.FirstOrDefault(
                        p => p.PortNum == 6);
                    // No Failed check follows this call, so if the counter limit fails, the Reset
                    // port is still processed and the input loop returns after it.
                    conversionMessages.AddMessages(InitializePort(parameter, functionBlock.CounterLimit));
                }

                // In Ports
                var inPortNames = new[]
                {
                    new Tuple<InPort, String>(functionBlock.Reset, "Reset"),
                    new Tuple<InPort, String>(functionBlock.CountUp, "CountUp"),
                    new Tuple<InPort, String>(functionBlock.CountDown, "CountDown"),
                };
                // Inputs are Reset, CountUp and CountDown in that order, and a failure on one
                // skips the rest.
                foreach (var inPort in inPortNames)
                {
                    var tc3XmlInPort = this.mImportInfos.GetImportInfo(inPort.Item1);
                    var salInPort = fbCounter.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);

                    conversionMessages.AddMessages(InitializePort(tc3XmlInPort, salInPort));
                    if (conversionMessages.Failed)
                    {
                        return conversionMessages;
                    }
                }

                // Out Ports
                var outPortNames = new[]
                {
                    new Tuple<OutPort, String>(functionBlock.Error, "Error"),
                    new Tuple<OutPort, String>(functionBlock.CounterOut, "CounterOut"),
                    new Tuple<OutPort, String>(functionBlock.CounterZero, "CounterZero"),
                    new Tuple<OutPort, String>(functionBlock.ActValue, "ActValue"),
                };
                foreach (var outPort in outPortNames)
                {
                    var tc3XmlOutPort = this.mImportInfos.GetImportInfo(outPort.Item1);
                    // Names such as CounterZero and ActValue must match the model port names
                    // exactly, or the lookup yields null.
                    var salOutPort = fbCounter.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);

                    // Messages are merged after each output port, so a failure on Error skips
                    // CounterOut, CounterZero and ActValue.
                    conversionMessages.AddMessages(InitializePort(tc3XmlOutPort, salOutPort));
                    if (conversionMessages.Failed)
                    {
                        return conversionMessages;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception here can leave the counter in the network with some parameter ports
                // or connections already set.
                ImportMessages.CriticalExceptionCaught(conversionMessages, e);
            }

            return conversionMessages;
        }


        #endregion

        #region FB_Limit

        /// <summary>
        /// Builds the FB_Limit model block, sets minimum and maximum parameter ports when given,
        /// and wires three input and four output ports.
        /// </summary>
        private ConversionMessages InitializeModel(FBLimit functionBlock, SafetyApplicationLanguage.Network network,
            List<PropertyAssignment> fbProps)
        {
            var conversionMessages = new ConversionMessages();
            if (functionBlock == null)
            {
                ImportMessages.InvalidArgumentNull(conversionMessages, GetType().Name, "functionBlock");
            }
            if (network == null)
            {
                ImportMessages.InvalidArgumentNull(conversionMessages, GetType().Name, "network");
            }
            if (fbProps == null)
            {
                ImportMessages.InvalidArgumentNull(conversionMessages, GetType().Name, "fbProps");
            }
            if (conversionMessages.Failed)
            {
                return conversionMessages;
            }

            // A null import info for the limit block is recorded and stops the method before any
            // block is created.
            var fbImportInfo = mImportInfos.GetImportInfo(functionBlock);
            if (fbImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(
                    conversionMessages, typeof(FunctionBlockImportInfo), functionBlock.Name);
            }
            if (conversionMessages.Failed)
            {
                return conversionMessages;
            }

            try
            {
                // Initialize FB_Limit
                var fbLimit = new SafetyApplicationLanguage.FBLimit(network.Store, fbProps.ToArray());
                // createBlock must run before the ParameterPorts and port name searches that
                // follow.
                new FunctionBlockInitializer().createBlock(fbLimit);
                network.FunctionBlocks.Add(fbLimit);
                fbImportInfo.ImportedObject = fbLimit;

                // Parameter Ports
                if (functionBlock.MinimumValueSpecified)
                {
                    // Port number 5 takes MinimumValue when MinimumValueSpecified is true; if no
                    // port has that number, parameter is null.
                    var parameter = fbLimit.ParameterPorts.FirstOrDefault(
                        p => p.PortNum == 5);
                    conversionMessages.AddMessages(InitializePort(parameter, functionBlock.MinimumValue));
                    if (conversionMessages.Failed)
                    {
                        return conversionMessages;
                    }
                }
                // Port number 6 takes MaximumValue; unlike the counter's limit, a failure here
                // returns before any input port is wired.
                if (functionBlock.MaximumValueSpecified)
                {
                    var parameter = fbLimit.ParameterPorts.FirstOrDefault(
                        p => p.PortNum == 6);
                    conversionMessages.AddMessages(InitializePort(parameter, functionBlock.MaximumValue));
                    if (conversionMessages.Failed)
                    {
                        return conversionMessages;
                    }
                }

                // In Ports
                var inPortNames = new[]
                {
                    new Tuple<InPort, String>(functionBlock.AnalogIn, "AnalogIn"),
                    new Tuple<InPort, String>(functionBlock.MinValue, "MinValue"),
                    new Tuple<InPort, String>(functionBlock.MaxValue, "MaxValue")
                };
                // Inputs are AnalogIn, MinValue and MaxValue in that order, with a return on the
                // first failure.
                foreach (var inPort in inPortNames)
                {
                    var tc3XmlInPort = this.mImportInfos.GetImportInfo(inPort.Item1);
                    var salInPort = fbLimit.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);

                    conversionMessages.AddMessages(InitializePort(tc3XmlInPort, salInPort));
                    if (conversionMessages.Failed)
                    {
                        return conversionMessages;
                    }
                }

                // Out Ports
                var outPortNames = new[]
                {
                    new Tuple<OutPort, String>(functionBlock.Error, "Error"),
                    new Tuple<OutPort, String>(functionBlock.InLimit, "InLimit"),
                    new Tuple<OutPort, String>(functionBlock.BelowMin, "BelowMin"),
                    new Tuple<OutPort, String>(functionBlock.AboveMax, "AboveMax"),
                };
                // Outputs Error, InLimit, BelowMin and AboveMax are wired in order; a failure on
                // one leaves the later ones unwired.
                foreach (var outPort in outPortNames)
                {
                    var tc3XmlOutPort = this.mImportInfos.GetImportInfo(outPort.Item1);
                    var salOutPort = fbLimit.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);

                    conversionMessages.AddMessages(InitializePort(tc3XmlOutPort, salOutPort));
                    if (conversionMessages.Failed)
                    {
                        return conversionMessages;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is turned into a critical message, so this method, like the other
                // overloads, reports failure only through its returned messages.
                ImportMessages.CriticalExceptionCaught(conversionMessages, e);
            }

            return conversionMessages;
        }

        #endregion

        #endregion
    }

    #endregion
}
