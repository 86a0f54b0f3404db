/*
 * Builds SAL Designer function blocks from imported muting, RS, SR, TOF and TON blocks, with one
 * InitializeModel overload per source type. Every overload follows the same path. It checks its
 * arguments and fetches the block's FunctionBlockImportInfo from mImportInfos, then creates the
 * designer block in the network's Store from fbProps. It runs FunctionBlockInitializer.createBlock
 * on the block, adds it to network.FunctionBlocks and records it as the import info's
 * ImportedObject. Finally it wires parameter, input and output ports through InitializePort or
 * InitializePorts. Messages gather in one ConversionMessages that is returned at the first
 * failure, and exceptions are reported into it rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.VisualStudio.Modeling;

using FenteFen.SALDesigner;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport;
using CE15 = FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal partial class Tc3XmlImporter : ISafetyProjectImporter
    {
        #region Private Methods

        #region Initialize models (SAL Designer)

        /// <summary>
        /// Muting overload: besides the common steps, it adds three boolean property assignments to
        /// the caller's fbProps list before the block is built. It then sets up to three parameter
        /// ports, three single inputs, three input pairs and four outputs.
        /// </summary>
        private ConversionMessages InitializeModel(CE15.FBMuting functionBlock, SafetyApplicationLanguage.Network network, List<PropertyAssignment> fbProps)
        {
            // All three null checks run before the first Failed test, so a caller that passes
            // several nulls gets one message for each in the same result.
            ConversionMessages msg = new ConversionMessages();

            if (functionBlock == null)
            {
                ImportMessages.InvalidArgumentNull(msg, GetType().Name, "functionBlock");
            }
            if (network == null)
            {
                ImportMessages.InvalidArgumentNull(msg, GetType().Name, "network");
            }
            if (fbProps == null)
            {
                ImportMessages.InvalidArgumentNull(msg, GetType().Name, "fbProps");
            }

            // Returning here keeps the code below from dereferencing a null functionBlock, network
            // or fbProps.
            if(msg.Failed)
            {
                return msg;
            }

            // The import info is looked up by the source block object; a null result is reported
            // instead of being dereferenced when ImportedObject is set.
            FunctionBlockImportInfo fbImportInfo = mImportInfos.GetImportInfo(functionBlock);

            if (fbImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(msg, typeof(FunctionBlockImportInfo), functionBlock.Name);
            }

            if (msg.Failed)
            {
                return msg;
            }

            try
            {
                // Each flag is true only when the source marks it specified and its value is true.
                // For example, SequentialInputsActiveSpecified = false with SequentialInputsActive
                // = true yields false. These entries are appended to the caller's list, so the
                // list is longer after the call.
                fbProps.Add(new PropertyAssignment(FBMutingBase.SequentialInputsDomainPropertyId,
                                                   functionBlock.SequentialInputsActiveSpecified && functionBlock.SequentialInputsActive)
                           );

                fbProps.Add(new PropertyAssignment(FBMutingBase.BackwardsModeDomainPropertyId,
                                                   functionBlock.BackwardsModeSpecified && functionBlock.BackwardsMode)
                           );

                fbProps.Add(new PropertyAssignment(FBMutingBase.OSSDCheckOptionalDomainPropertyId, 
                                                   functionBlock.OSSDCheckOptionalSpecified && functionBlock.OSSDCheckOptional)
                           );

                // The constructor receives every assignment in fbProps, including the three just
                // added. Ports are looked up on fbMuting only after createBlock has run on it.
                SafetyApplicationLanguage.FBMuting fbMuting = new SafetyApplicationLanguage.FBMuting(network.Store, fbProps.ToArray());
                new FunctionBlockInitializer().createBlock(fbMuting);
                network.FunctionBlocks.Add(fbMuting);

                // ImportedObject is assigned before any port wiring. If a later step fails and
                // returns early, the block still stays in the network and is still recorded here.
                fbImportInfo.ImportedObject = fbMuting;

                #region Initialize Parameter Ports


                // Parameter ports are found by PortNum, not by name: output delay time uses 8,
                // filter time 3 and max muting time 2. Only values the source marks as specified
                // are written; the others are left as the block has them. If no port has the
                // number, FirstOrDefault yields null and that null is passed on to InitializePort.
                if (functionBlock.OutputDelayTimeSpecified)
                {
                    // The cast succeeds on null. On a port of another type it throws
                    // InvalidCastException, which the catch below turns into a critical message.
                    var blockPort = (ParameterPort)fbMuting.ParameterPorts.FirstOrDefault(p => p.PortNum == 8);
                    msg.AddMessages(InitializePort(blockPort, functionBlock.OutputDelayTime));

                    if (msg.Failed)
                    {
                        return msg;
                    }
                }

                if (functionBlock.FilterTimeSpecified)
                {
                    var blockPort = (ParameterPort)fbMuting.ParameterPorts.FirstOrDefault(p => p.PortNum == 3);
                    msg.AddMessages(InitializePort(blockPort, functionBlock.FilterTime));

                    if (msg.Failed)
                    {
                        return msg;
                    }
                }

                if (functionBlock.MaxMutingTimeSpecified)
                {
                    var blockPort = (ParameterPort)fbMuting.ParameterPorts.FirstOrDefault(p => p.PortNum == 2);
                    msg.AddMessages(InitializePort(blockPort, functionBlock.MaxMutingTime));

                    if (msg.Failed)
                    {
                        return msg;
                    }
                }

                #endregion

                #region Initialize In Ports

                // Each tuple pairs a source in-port with the designer port name it fills. Names
                // are matched with ==, so case matters: the source's Edm1 goes to "EDM1". An
                // unmatched name gives a null blockPort.
                Tuple<CE15.InPort, string>[] 
                inputPorts = new Tuple<CE15.InPort, string>[]{
                                                                new Tuple<CE15.InPort,string>(functionBlock.Enable,"Enable"),
                                                                new Tuple<CE15.InPort,string>(functionBlock.Edm1,"EDM1"),
                                                                new Tuple<CE15.InPort,string>(functionBlock.Edm2,"EDM2"),
                                                           };
                for (int i = 0; i < inputPorts.Length; i++)
		        {
                    var inPort = inputPorts[i];

                    // req can be null when the source port has no import info; the call below
                    // receives it as it is.
                    var req = mImportInfos.GetImportInfo(inPort.Item1);
                    var blockPort = fbMuting.InPorts.FirstOrDefault((p) => p.PortName == inPort.Item2);
                    // Ports are wired in array order, so a failure on Enable returns before EDM1
                    // and EDM2 are touched.
                    msg.AddMessages(InitializePort(req, blockPort));

                    if (msg.Failed)
                    {
                        return msg;
                    }
		        }

                #endregion

                #region Initialize In Port Sets
                
                // Each tuple holds a first port and its name, a second port and its name, the
                // DiscTime value and a flag. The flag is true only when the DiscTime is specified
                // and above zero. For example, DiscTime1Specified = true with DiscTime1 = 0 gives
                // false. With DiscTime1 = 500 it gives true, and 500 is passed along.
                Tuple<CE15.InPort, string, CE15.InPort, string, int, bool>[]
                inputPortSets = new Tuple<CE15.InPort, string, CE15.InPort, string, int, bool>[]{
                                                                                       
                                                                                          new Tuple<CE15.InPort,string,CE15.InPort,string, int, bool>(functionBlock.Muting1,"Muting1",functionBlock.Muting2,"Muting2",functionBlock.DiscTime1, 
                                                                                              functionBlock.DiscTime1Specified && functionBlock.DiscTime1 > 0),
                                                                                          new Tuple<CE15.InPort,string,CE15.InPort,string, int, bool>(functionBlock.OSSDIn1,"OSSDIn1",functionBlock.OSSDIn2,"OSSDIn2",functionBlock.DiscTime2,
                                                                                              functionBlock.DiscTime2Specified && functionBlock.DiscTime2 > 0),
                                                                                          new Tuple<CE15.InPort,string,CE15.InPort,string,int, bool>(functionBlock.Muting3,"Muting3",functionBlock.Muting4,"Muting4",functionBlock.DiscTime3,
                                                                                              functionBlock.DiscTime3Specified && functionBlock.DiscTime3 > 0),
                                                                                      };
                for (int i = 0; i < inputPortSets.Length; i++)
		        {
                    // The DiscTime value goes into the tuple even when its flag is false, so
                    // InitializePorts always gets a number and must rely on the flag.
                    var inPorts = inputPortSets[i];    
                    var fst = mImportInfos.GetImportInfo(inPorts.Item1);
                    var fstBlockPort= fbMuting.InPorts.FirstOrDefault((p) => p.PortName == inPorts.Item2);
                    var snd = mImportInfos.GetImportInfo(inPorts.Item3);
                    var sndBlockPort = fbMuting.InPorts.FirstOrDefault((p) => p.PortName == inPorts.Item4);
                    var KOTime = inPorts.Item5;
                    var KOTimeSpecified = inPorts.Item6;
                    
                    // InitializePorts takes the flag before the time, the reverse of the tuple's
                    // Item5/Item6 order. Swapping these arguments would not compile only because
                    // the types differ.
                    msg.AddMessages(InitializePorts(fst,fstBlockPort,snd,sndBlockPort,KOTimeSpecified,KOTime));

                    if (msg.Failed)
                    {
                        return msg;
                    }
		        }

                #endregion

                #region Initialize OutPorts

                // The strings must match the designer port names, not the source property names.
                // The source MuteOutDel goes to the port named "MuteDelOut".
                Tuple<CE15.OutPort, string>[] 
                outputPorts = new Tuple<CE15.OutPort, string>[]{
                                                                new Tuple<CE15.OutPort,string>(functionBlock.Error,"Error"),
                                                                new Tuple<CE15.OutPort,string>(functionBlock.MutingActive,"MutingActive"),
                                                                new Tuple<CE15.OutPort,string>(functionBlock.MuteOut,"MuteOut"),
                                                                new Tuple<CE15.OutPort,string>(functionBlock.MuteOutDel,"MuteDelOut"),
                                                           };
                for (int i = 0; i < outputPorts.Length; i++)
		        {
                    var outPort = outputPorts[i];

                    // As with inputs, a missing import info or an unmatched port name is passed to
                    // InitializePort as null.
                    var out_ = mImportInfos.GetImportInfo(outPort.Item1);
                    var blockPort = fbMuting.OutPorts.FirstOrDefault((p) => p.PortName == outPort.Item2);
                    msg.AddMessages(InitializePort(out_, blockPort));

                    if (msg.Failed)
                    {
                        return msg;
                    }
		        }

                #endregion
            }
            catch (Exception ex)
            {
                // Any exception inside the try, such as a failed cast or a store error, becomes a
                // critical message, and msg is returned normally. By then the block may already be
                // in the network and recorded as ImportedObject.
                ImportMessages.CriticalExceptionCaught(msg, ex);
            }



            return msg;
        }

        /// <summary>
        /// RS overload: fbProps is passed unchanged, with no parameter ports, two inputs and the
        /// single output RsOut.
        /// </summary>
        private ConversionMessages InitializeModel(CE15.FBRs functionBlock, SafetyApplicationLanguage.Network network, List<PropertyAssignment> fbProps)
        {
            ConversionMessages msg = new ConversionMessages();

            if (functionBlock == null)
            {
                ImportMessages.InvalidArgumentNull(msg, GetType().Name, "functionBlock");
            }
            if (network == null)
            {
                ImportMessages.InvalidArgumentNull(msg, GetType().Name, "network");
            }
            if (fbProps == null)
            {
                ImportMessages.InvalidArgumentNull(msg, GetType().Name, "fbProps");
            }

            if (msg.Failed)
            {
                return msg;
            }

            FunctionBlockImportInfo fbImportInfo = mImportInfos.GetImportInfo(functionBlock);

            if (fbImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(msg, typeof(FunctionBlockImportInfo), functionBlock.Name);
            }

            if (msg.Failed)
            {
                return msg;
            }

            try
            {
                SafetyApplicationLanguage.FBRs fbRs = new SafetyApplicationLanguage.FBRs(network.Store, fbProps.ToArray());
                new FunctionBlockInitializer().createBlock(fbRs);
                network.FunctionBlocks.Add(fbRs);

                fbImportInfo.ImportedObject = fbRs;

               
                #region Initialize In Ports

                // Reset is wired before Set, so a failure on Reset leaves Set unwired.
                Tuple<CE15.InPort, string>[]
                inputPorts = new Tuple<CE15.InPort, string>[]{
                                                                new Tuple<CE15.InPort,string>(functionBlock.Reset,"Reset"),
                                                                new Tuple<CE15.InPort,string>(functionBlock.Set,"Set"),
                                                           };
                for (int i = 0; i < inputPorts.Length; i++)
                {
                    var inPort = inputPorts[i];

                    var req = mImportInfos.GetImportInfo(inPort.Item1);
                    var blockPort = fbRs.InPorts.FirstOrDefault((p) => p.PortName == inPort.Item2);
                    msg.AddMessages(InitializePort(req, blockPort));

                    if (msg.Failed)
                    {
                        return msg;
                    }
                }

                #endregion
                #region Initialize Out Ports

                // There is only one output, so it is wired directly instead of in a loop; the name
                // "RsOut" must match the designer port exactly.
                var outPort = mImportInfos.GetImportInfo(functionBlock.RsOut);
                var blockOutPort = fbRs.OutPorts.FirstOrDefault((p) => p.PortName == "RsOut");
                msg.AddMessages(InitializePort(outPort, blockOutPort));

                if (msg.Failed)
                {
                    return msg;
                }

                #endregion


            }
            catch (Exception ex)
            {
                // As in the muting overload, an exception leaves the partly wired block in the
                // network and is reported through msg.
                ImportMessages.CriticalExceptionCaught(msg, ex);
            }

            return msg;
        }

        /// <summary>
        /// SR overload: the same steps as the RS overload, with Set wired before Reset and the
        /// single output SrOut.
        /// </summary>
        private ConversionMessages InitializeModel(CE15.FBSr functionBlock, SafetyApplicationLanguage.Network network, List<PropertyAssignment> fbProps)
        {
            ConversionMessages msg = new ConversionMessages();

            if (functionBlock == null)
            {
                ImportMessages.InvalidArgumentNull(msg, GetType().Name, "functionBlock");
            }
            if (network == null)
            {
                ImportMessages.InvalidArgumentNull(msg, GetType().Name, "network");
            }
            if (fbProps == null)
            {
                ImportMessages.InvalidArgumentNull(msg, GetType().Name, "fbProps");
            }

            if (msg.Failed)
            {
                return msg;
            }

            FunctionBlockImportInfo fbImportInfo = mImportInfos.GetImportInfo(functionBlock);

            if (fbImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(msg, typeof(FunctionBlockImportInfo), functionBlock.Name);
            }

            if (msg.Failed)
            {
                return msg;
            }

            try
            {
                SafetyApplicationLanguage.FBSr fbSr = new SafetyApplicationLanguage.FBSr(network.Store, fbProps.ToArray());
                new FunctionBlockInitializer().createBlock(fbSr);
                network.FunctionBlocks.Add(fbSr);

                fbImportInfo.ImportedObject = fbSr;


                #region Initialize In Ports

                Tuple<CE15.InPort, string>[]
                inputPorts = new Tuple<CE15.InPort, string>[]{
                                                                new Tuple<CE15.InPort,string>(functionBlock.Set,"Set"),
                                                                new Tuple<CE15.InPort,string>(functionBlock.Reset,"Reset"),
                                                           };
                for (int i = 0; i < inputPorts.Length; i++)
                {
                    var inPort = inputPorts[i];

                    var req = mImportInfos.GetImportInfo(inPort.Item1);
                    // A designer port missing the expected name yields null here, and handling it
                    // is left to InitializePort.
                    var blockPort = fbSr.InPorts.FirstOrDefault((p) => p.PortName == inPort.Item2);
                    msg.AddMessages(InitializePort(req, blockPort));

                    if (msg.Failed)
                    {
                        return msg;
                    }
                }

                #endregion
                #region Initialize Out Ports

                // The source's SrOut is looked up in the import infos and matched to the designer
                // port named "SrOut".
                var outPort = mImportInfos.GetImportInfo(functionBlock.SrOut);
                var blockOutPort = fbSr.OutPorts.FirstOrDefault((p) => p.PortName == "SrOut");
                msg.AddMessages(InitializePort(outPort, blockOutPort));

                if (msg.Failed)
                {
                    return msg;
                }

                #endregion


            }
            catch (Exception ex)
            {
                // Exceptions are turned into a critical message, so the caller always receives a
                // ConversionMessages instead of an exception.
                ImportMessages.CriticalExceptionCaught(msg, ex);
            }

            return msg;
        }

        /// <summary>
        /// TOF overload: fbProps is passed unchanged. It sets one optional parameter port, then the
        /// single input TofIn and the single output TofOut.
        /// </summary>
        private ConversionMessages InitializeModel(CE15.FBTof functionBlock, SafetyApplicationLanguage.Network network, List<PropertyAssignment> fbProps)
        {
            ConversionMessages msg = new ConversionMessages();

            if (functionBlock == null)
            {
                ImportMessages.InvalidArgumentNull(msg, GetType().Name, "functionBlock");
            }
            if (network == null)
            {
                ImportMessages.InvalidArgumentNull(msg, GetType().Name, "network");
            }
            if (fbProps == null)
            {
                ImportMessages.InvalidArgumentNull(msg, GetType().Name, "fbProps");
            }

            if (msg.Failed)
            {
                return msg;
            }

            FunctionBlockImportInfo fbImportInfo = mImportInfos.GetImportInfo(functionBlock);

            if (fbImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(msg, typeof(FunctionBlockImportInfo), functionBlock.Name);
            }

            if (msg.Failed)
            {
                return msg;
            }

            try
            {
                SafetyApplicationLanguage.FBTof fbTof = new SafetyApplicationLanguage.FBTof(network.Store, fbProps.ToArray());
                new FunctionBlockInitializer().createBlock(fbTof);
                network.FunctionBlocks.Add(fbTof);

                fbImportInfo.ImportedObject = fbTof;

                #region Initialize Parameter Ports


                // The time parameter goes to PortNum 4 only when TofTimeSpecified is set;
                // otherwise the port keeps the value the block already has.
                if (functionBlock.TofTimeSpecified)
                {
                    var blockPort = (ParameterPort)fbTof.ParameterPorts.FirstOrDefault(p => p.PortNum == 4);
                    // blockPort is null when the block has no parameter port numbered 4, and that
                    // null is passed on.
                    msg.AddMessages(InitializePort(blockPort, functionBlock.TofTime));

                    if (msg.Failed)
                    {
                        return msg;
                    }
                }

                #endregion

                #region Initialize In Ports

                // The input is wired only after the parameter step succeeds, because the step
                // above returns on failure.
                var input = mImportInfos.GetImportInfo(functionBlock.TofIn);
                var inBlockPort = fbTof.InPorts.FirstOrDefault((p) => p.PortName == "TofIn");
                msg.AddMessages(InitializePort(input, inBlockPort));

                if (msg.Failed)
                {
                    return msg;
                }
                #endregion
                #region Initialize Out Ports

                // The output is the last step; a failure here still leaves the block, its
                // parameter and its input in place.
                var output = mImportInfos.GetImportInfo(functionBlock.TofOut);
                var outBlockPort = fbTof.OutPorts.FirstOrDefault((p) => p.PortName == "TofOut");
                msg.AddMessages(InitializePort(output, outBlockPort));

                if (msg.Failed)
                {
                    return msg;
                }

                #endregion


            }
            catch (Exception ex)
            {
                // Exceptions are reported as critical in msg instead of propagating to the caller.
                ImportMessages.CriticalExceptionCaught(msg, ex);
            }

            return msg;
        }

        /// <summary>
        /// TON overload: the same shape as the TOF overload, with TonTime, TonIn and TonOut.
        /// </summary>
        private ConversionMessages InitializeModel(CE15.FBTon functionBlock, SafetyApplicationLanguage.Network network, List<PropertyAssignment> fbProps)
        {
            ConversionMessages msg = new ConversionMessages();

            if (functionBlock == null)
            {
                ImportMessages.InvalidArgumentNull(msg, GetType().Name, "functionBlock");
            }
            if (network == null)
            {
                ImportMessages.InvalidArgumentNull(msg, GetType().Name, "network");
            }
            if (fbProps == null)
            {
                ImportMessages.InvalidArgumentNull(msg, GetType().Name, "fbProps");
            }

            if (msg.Failed)
            {
                return msg;
            }

            FunctionBlockImportInfo fbImportInfo = mImportInfos.GetImportInfo(functionBlock);

            if (fbImportInfo == null)
            {
                ImportMessages.GettingImportInfoObjectFailed(msg, typeof(FunctionBlockImportInfo), functionBlock.Name);
            }

            if (msg.Failed)
            {
                return msg;
            }

            try
            {
                SafetyApplicationLanguage.FBTon fbTon = new SafetyApplicationLanguage.FBTon(network.Store, fbProps.ToArray());
                new FunctionBlockInitializer().createBlock(fbTon);
                network.FunctionBlocks.Add(fbTon);

                fbImportInfo.ImportedObject = fbTon;

                #region Initialize Parameter Ports


                // TonTime is written only when specified, and it also targets parameter PortNum 4.
                if (functionBlock.TonTimeSpecified)
                {
                    var blockPort = (ParameterPort)fbTon.ParameterPorts.FirstOrDefault(p => p.PortNum == 4);
                    msg.AddMessages(InitializePort(blockPort, functionBlock.TonTime));

                    if (msg.Failed)
                    {
                        return msg;
                    }
                }

                #endregion

                #region Initialize In Ports

                // A null import info for TonIn is not checked here; InitializePort receives it
                // together with the matched port.
                var input = mImportInfos.GetImportInfo(functionBlock.TonIn);
                var inBlockPort = fbTon.InPorts.FirstOrDefault((p) => p.PortName == "TonIn");
                msg.AddMessages(InitializePort(input, inBlockPort));

                if (msg.Failed)
                {
                    return msg;
                }
                #endregion
                #region Initialize Out Ports

                // Matching is by the exact name "TonOut"; a renamed designer port would yield
                // null.
                var output = mImportInfos.GetImportInfo(functionBlock.TonOut);
                var outBlockPort = fbTon.OutPorts.FirstOrDefault((p) => p.PortName == "TonOut");
                msg.AddMessages(InitializePort(output, outBlockPort));

                if (msg.Failed)
                {
                    return msg;
                }

                #endregion


            }
            catch (Exception ex)
            {
                // As in the other overloads, the exception becomes a critical message and msg is
                // still returned.
                ImportMessages.CriticalExceptionCaught(msg, ex);
            }

            // msg holds every message gathered so far, including any from the catch.
            return msg;
        }

	    #endregion initialize models (SAL Designer)

        #endregion
    }
}
