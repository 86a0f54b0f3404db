/*
 * Builds the designer models of five function-block kinds from an imported FB description, with
 * one InitializeModel overload per model type. Each overload first writes parameter ports, either
 * from scalar FB fields or from packed ByteCubeData words, and then walks fixed tables that pair a
 * Var found by its Id with a port found by its name. For every pair the Var is attached to the
 * SafetyApplication of the port's network, given an alias by GetAssignedVariable, looked up in the
 * shared mImportInfos and handed to InitializePort or InitializePorts. Results collect in one
 * ConversionMessages object per call, processing stops at the first failed step, and any exception
 * becomes a critical message.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    internal partial class Tc2XmlImporter : ISafetyProjectImporter
    {
        #region FB Initialization

        /// <summary>
        /// Inputs are handled in three groups. First come the single inputs Restart, EDM1 and EDM2
        /// (Var Ids 1, 13 and 14). Then come the input pairs MonIn1/MonIn2 (Ids 4 and 5),
        /// MonIn3/MonIn4 (Ids 6 and 7) and Secure1/Secure2 (Ids 9 and 10). Last come the outputs
        /// Error, MonOut and MonDelOut (Ids 16, 23 and 25).
        /// </summary>
        private ConversionMessages InitializeModel(FBMon fbMon, FB functionBlock)
        {
            // One message collection gathers the result of every port step; because each step
            // returns as soon as Failed is set, the ports after a failing one are left untouched.
            ConversionMessages messages = new ConversionMessages();
            // Every lookup below can throw: vars.First throws when no Var has the given Id, and a
            // port name that matches nothing makes FirstOrDefault return null, so the next member
            // access throws; both cases end in the catch block.
            try
            {
                /////////// Parameters ///////////
                // Offset
                var paraOffset = fbMon.ParameterPorts.FirstOrDefault(p => p.PortNum == 8);
                // Parameter port 8 gets the FB's DelayTime scaled by ten, so a DelayTime of 5 is
                // written as 50.
                messages.AddMessages(this.InitializePort(paraOffset, functionBlock.DelayTime * 10));
                if (messages.Failed) return messages;

                /////////// Inputs ///////////
                IEnumerable<Var> vars = functionBlock.Vars.Children.OfType<Var>();
                
                // Restart (bool)
                // EDM1 (bool)
                // EDM2 (bool)
                var boolInPortsVars = new[]
                {
                    new Tuple<Var, string>(vars.First(x => x.Id == (ushort)1), "Restart"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)13), "EDM1"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)14), "EDM2")
                };
                // Each entry pairs a Var with the name of the in-port it feeds; the Var is changed
                // in place, so its SafetyApplication and Alias are already set when mImportInfos
                // is queried.
                for(int i = 0; i < boolInPortsVars.Length; i++)
                {
                    var inPort = boolInPortsVars[i];
                    var inPortInstance = fbMon.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);
                    // The Var takes the SafetyApplication of the network that owns the target
                    // port, and GetAssignedVariable is then called on that attached Var to produce
                    // its alias.
                    inPort.Item1.SafetyApplication = inPortInstance.FunctionBlockBase.Network.SafetyApplication;
                    inPort.Item1.Alias = this.GetAssignedVariable(inPort.Item1);

                    // Inputs use the default form of GetImportInfo, while outputs further down
                    // pass false as the second argument.
                    var importInfo = mImportInfos.GetImportInfo(inPort.Item1);
                    messages.AddMessages(this.InitializePort(importInfo, inPortInstance));
                    if (messages.Failed) return messages;
                }

                // MonIn1 + Word1 (Var and discTime)
                // MonIn2 + WORD2 (Var)
                // MonIn3 + WORD3 (Var and discTime)
                // MonIn4 + WORD4 (Var)
                // Secure1 + WORD5 (Var and discTime)
                // Secure2 + WORD6 (Var)
                var wordInPortVars = new[]
                {
                   new Tuple<Var, string, Var, string, int, bool>(
                       vars.First(x => x.Id == (ushort)4), 
                       "MonIn1", 
                       vars.First(x => x.Id == (ushort)5),
                       "MonIn2",
                       vars.First(x => x.Id == (ushort)4).DiscTime,
                       vars.First(x => x.Id == (ushort)4).DiscTimeSpecified && vars.First(x => x.Id == (ushort)4).DiscTime > 0),
                   new Tuple<Var, string, Var, string, int, bool>(
                       vars.First(x => x.Id == (ushort)6),
                       "MonIn3",
                       vars.First(x => x.Id == (ushort)7),
                       "MonIn4",
                       vars.First(x => x.Id == (ushort)6).DiscTime,
                       vars.First(x => x.Id == (ushort)6).DiscTimeSpecified && vars.First(x => x.Id == (ushort)6).DiscTime > 0),
                   new Tuple<Var, string, Var, string, int, bool>(
                       vars.First(x => x.Id == (ushort)9), 
                       "Secure1", 
                       vars.First(x => x.Id == (ushort)10),
                       "Secure2",
                       vars.First(x => x.Id == (ushort)9).DiscTime,
                       vars.First(x => x.Id == (ushort)9).DiscTimeSpecified && vars.First(x => x.Id == (ushort)9).DiscTime > 0)
                };
                int wordIndex = 4;
                // Each tuple holds two Vars and two port names; both Vars are prepared the same
                // way as the single inputs, and the two ports are then initialized together.
                for (int i = 0; i < wordInPortVars.Length; i++)
                {
                    var inPorts = wordInPortVars[i];
                    var inPort1Instance = fbMon.InPorts.FirstOrDefault(p => p.PortName == inPorts.Item2);
                    inPorts.Item1.SafetyApplication = inPort1Instance.FunctionBlockBase.Network.SafetyApplication;
                    inPorts.Item1.Alias = this.GetAssignedVariable(inPorts.Item1);
                    var importInfo1 = mImportInfos.GetImportInfo(inPorts.Item1);
                    var inPort2Instance = fbMon.InPorts.FirstOrDefault(p => p.PortName == inPorts.Item4);
                    inPorts.Item3.SafetyApplication = inPort2Instance.FunctionBlockBase.Network.SafetyApplication;
                    inPorts.Item3.Alias = this.GetAssignedVariable(inPorts.Item3);
                    var importInfo2 = mImportInfos.GetImportInfo(inPorts.Item3);

                    if (wordIndex == 8) wordIndex++; // Skip word number 8 in the script

                    // The pair goes through InitializePorts as one unit, so messages from both
                    // ports arrive in a single batch and a failure in either port stops the loop.
                    messages.AddMessages(InitializePorts(importInfo1, inPort1Instance, importInfo2, inPort2Instance));

                    if (messages.Failed) return messages;
                    wordIndex += 2;
                }

                /////////// Output ///////////
                // Error port
                // MonOut
                // MonOutDelayed
                var boolOutPortVars = new[]
                {
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)16), "Error"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)23), "MonOut"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)25), "MonDelOut")
                };
                // Outputs are matched against OutPorts rather than InPorts, and each name must
                // equal the model's port name exactly, for example MonDelOut for Var Id 25.
                for (int i = 0; i < boolOutPortVars.Length; i++)
                {
                    var outPort = boolOutPortVars[i];
                    var outPortInstance = fbMon.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);
                    outPort.Item1.SafetyApplication = outPortInstance.FunctionBlockBase.Network.SafetyApplication;
                    outPort.Item1.Alias = this.GetAssignedVariable(outPort.Item1);

                    // Passing false sets this lookup apart from the input lookups above, which
                    // rely on the default second argument.
                    var importInfo = mImportInfos.GetImportInfo(outPort.Item1, false);
                    messages.AddMessages(this.InitializePort(importInfo, outPortInstance));
                    if (messages.Failed) return messages;
                }
            }
            catch (Exception ex)
            {
                // The exception is recorded in the same messages object, so the caller gets
                // whatever was reported before the throw plus the critical entry, and no exception
                // reaches it.
                ImportMessages.CriticalExceptionCaught(messages, ex);
            }
            return messages;
        }

        /// <summary>
        /// Unlike the monitoring overload, the parameters here are unpacked by position from the
        /// FB's ByteCubeData children before the Vars are mapped to ports.
        /// </summary>
        private ConversionMessages InitializeModel(FBMuting fbMuting, FB functionBlock)
        {
            ConversionMessages messages = new ConversionMessages();
            // If there are fewer than fifteen ByteCubeData children, ElementAt throws, and this is
            // reported through the catch block like any other failed lookup.
            try
            {
                /////////// Parameters ///////////
                var paraData = functionBlock.Children.OfType<ByteCubeData>();

                // Offset
                var startUpDelay = (Convert.ToInt32(paraData.ElementAt(14).Data.DataVal) >> 16) & 0xffff;
                // Port 8 receives the upper 16 bits of the ByteCubeData entry at index 14, times
                // ten. For a word of 0x00C80064 the shift and mask give 0x00C8, which is 200, and
                // 2000 is written.
                var paraOffset = fbMuting.ParameterPorts.FirstOrDefault(p => p.PortNum == 8);
                messages.AddMessages(this.InitializePort(paraOffset, startUpDelay * 10));
                if (messages.Failed) return messages;


                // DiscTime
                var lampTestTime = (Convert.ToInt32(paraData.ElementAt(13).Data.DataVal) >> 24) & 0xff;
                // Port 3 receives the top byte of the entry at index 13, times ten, so 0x0A000000
                // gives 10 and then 100. The mask keeps the byte positive when the word is
                // negative: 0xFF000000 as an int shifts to -1, and & 0xff turns that into 255.
                var paraLampTestTime = fbMuting.ParameterPorts.FirstOrDefault(p => p.PortNum == 3);
                messages.AddMessages(this.InitializePort(paraLampTestTime, lampTestTime * 10));
                if (messages.Failed) return messages;

                // SupervisionTime
                var extOutOffDelay = Convert.ToInt32(paraData.ElementAt(14).Data.DataVal) & 0xffff;
                // Port 2 receives the low 16 bits of the same index-14 word divided by 60 with
                // integer division: 0x00C80064 gives 100, and 100 / 60 writes 1, while any value
                // below 60 writes 0.
                var paraExtOutOffDelay = fbMuting.ParameterPorts.FirstOrDefault(p => p.PortNum == 2);
                messages.AddMessages(this.InitializePort(paraExtOutOffDelay, extOutOffDelay / 60));
                if (messages.Failed) return messages;

                /////////// Inputs ///////////
                IEnumerable<Var> vars = functionBlock.Vars.Children.OfType<Var>();

                // Enable (bool)
                // EDM1 (bool)
                // EDM2 (bool)
                var boolInPortsVars = new[]
                {
                    new Tuple<Var, string>(vars.First(x => x.Id == (ushort)1), "Enable"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)2), "EDM1"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)3), "EDM2")
                };
                // Enable, EDM1 and EDM2 come from Var Ids 1, 2 and 3; each one goes through the
                // same attach, alias, lookup and initialize steps as in the monitoring overload.
                for (int i = 0; i < boolInPortsVars.Length; i++)
                {
                    var inPort = boolInPortsVars[i];
                    var inPortInstance = fbMuting.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);
                    inPort.Item1.SafetyApplication = inPortInstance.FunctionBlockBase.Network.SafetyApplication;
                    inPort.Item1.Alias = this.GetAssignedVariable(inPort.Item1);

                    var importInfo = mImportInfos.GetImportInfo(inPort.Item1);
                    messages.AddMessages(this.InitializePort(importInfo, inPortInstance));
                    if (messages.Failed) return messages;
                }

                // Muting1 + WORD1 (Var and discTime)
                // Muting2 + WORD2 (Var)
                // Muting3 + WORD3 (Var and discTime)
                // Muting4 + WORD4 (Var)
                // OSSDIn1 + WORD5 (Var and discTime)
                // OSSDIn2 + WORD6 (Var)
                var wordInPortVars = new[]
                {
                   new Tuple<Var, string, Var, string, int, bool>(
                       vars.First(x => x.Id == (ushort)4),
                       "Muting1",
                       vars.First(x => x.Id == (ushort)5),
                       "Muting2",
                       vars.First(x => x.Id == (ushort)4).DiscTime,
                       vars.First(x => x.Id == (ushort)4).DiscTimeSpecified && vars.First(x => x.Id == (ushort)4).DiscTime > 0),
                   new Tuple<Var, string, Var, string, int, bool>(
                       vars.First(x => x.Id == (ushort)6),
                       "OSSDIn1",
                       vars.First(x => x.Id == (ushort)7),
                       "OSSDIn2",
                       vars.First(x => x.Id == (ushort)6).DiscTime,
                       vars.First(x => x.Id == (ushort)6).DiscTimeSpecified && vars.First(x => x.Id == (ushort)6).DiscTime > 0),
                   new Tuple<Var, string, Var, string, int, bool>(
                       vars.First(x => x.Id == (ushort)8),
                       "Muting3",
                       vars.First(x => x.Id == (ushort)9),
                       "Muting4",
                       vars.First(x => x.Id == (ushort)8).DiscTime,
                       vars.First(x => x.Id == (ushort)8).DiscTimeSpecified && vars.First(x => x.Id == (ushort)8).DiscTime > 0)
                };
                
                int wordIndex = 4;
                // The pairs run in table order: Muting1/Muting2 from Ids 4 and 5, then
                // OSSDIn1/OSSDIn2 from Ids 6 and 7, then Muting3/Muting4 from Ids 8 and 9, and
                // each pair is initialized through one InitializePorts call.
                for (int i = 0; i < wordInPortVars.Length; i++)
                {
                    var inPorts = wordInPortVars[i];
                    var inPort1Instance = fbMuting.InPorts.FirstOrDefault(p => p.PortName == inPorts.Item2);
                    inPorts.Item1.SafetyApplication = inPort1Instance.FunctionBlockBase.Network.SafetyApplication;
                    inPorts.Item1.Alias = this.GetAssignedVariable(inPorts.Item1);
                    var importInfo1 = mImportInfos.GetImportInfo(inPorts.Item1);
                    var inPort2Instance = fbMuting.InPorts.FirstOrDefault(p => p.PortName == inPorts.Item4);
                    inPorts.Item3.SafetyApplication = inPort2Instance.FunctionBlockBase.Network.SafetyApplication;
                    inPorts.Item3.Alias = this.GetAssignedVariable(inPorts.Item3);
                    var importInfo2 = mImportInfos.GetImportInfo(inPorts.Item3);
                    messages.AddMessages(InitializePorts(importInfo1, inPort1Instance, importInfo2, inPort2Instance));

                    if (messages.Failed) return messages;
                    wordIndex += 2;
                }

                /////////// Output ///////////
                // Error port
                // MutingActive
                // MutingOut
                // MutingOutDelay
                var boolOutPortVars = new[]
                {
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)10), "Error"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)11), "MutingActive"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)12), "MuteOut"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)13), "MuteDelOut")
                };
                // Four outputs are mapped: Error, MutingActive, MuteOut and MuteDelOut from Ids 10
                // to 13. The lookup must find these exact names, so any other spelling in the
                // model leaves the port null and the next line throws.
                for (int i = 0; i < boolOutPortVars.Length; i++)
                {
                    var outPort = boolOutPortVars[i];
                    var outPortInstance = fbMuting.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);
                    outPort.Item1.SafetyApplication = outPortInstance.FunctionBlockBase.Network.SafetyApplication;
                    outPort.Item1.Alias = this.GetAssignedVariable(outPort.Item1);

                    var importInfo = mImportInfos.GetImportInfo(outPort.Item1, false);
                    messages.AddMessages(this.InitializePort(importInfo, outPortInstance));
                    if (messages.Failed) return messages;
                }
            }
            catch (Exception ex)
            {
                ImportMessages.CriticalExceptionCaught(messages, ex);
            }
            return messages;
        }

        /// <summary>
        /// This overload has one parameter and no paired inputs: nine single inputs and nine
        /// outputs, each handled one port at a time in table order.
        /// </summary>
        private ConversionMessages InitializeModel(FBOpmode fbOpmode, FB functionBlock)
        {
            ConversionMessages messages = new ConversionMessages();
            try
            {
                /////////// Parameters ///////////
                // DiscTime (OutRetentionTime)
                var paraOutRetentionTime = fbOpmode.ParameterPorts.FirstOrDefault(p => p.PortNum == 2);
                // Port 2 receives the FB's DiscTime scaled by ten, so a DiscTime of 3 becomes 30.
                messages.AddMessages(this.InitializePort(paraOutRetentionTime, functionBlock.DiscTime * 10));
                if (messages.Failed) return messages;

                /////////// Input ///////////
                IEnumerable<Var> vars = functionBlock.Vars.Children.OfType<Var>();
                
                // Restart (bool)
                var boolInPortsVars = new[]
                {
                    new Tuple<Var, string>(vars.First(x => x.Id == (ushort)1), "Restart"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)6), "OpIn1"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)7), "OpIn2"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)8), "OpIn3"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)9), "OpIn4"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)10), "OpIn5"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)11), "OpIn6"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)12), "OpIn7"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)13), "OpIn8")
                };
                // Restart comes from Id 1, and OpIn1 to OpIn8 come from the consecutive Ids 6 to
                // 13; Ids 2 to 5 are not read here.
                for (int i = 0; i < boolInPortsVars.Length; i++)
                {
                    var inPort = boolInPortsVars[i];
                    var inPortInstance = fbOpmode.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);
                    inPort.Item1.SafetyApplication = inPortInstance.FunctionBlockBase.Network.SafetyApplication;
                    inPort.Item1.Alias = this.GetAssignedVariable(inPort.Item1);

                    var importInfo = mImportInfos.GetImportInfo(inPort.Item1);
                    messages.AddMessages(this.InitializePort(importInfo, inPortInstance));
                    if (messages.Failed) return messages;
                }

                /////////// Output ///////////
                // Error port
                // OpOut1
                // OpOut2
                // OpOut3
                // OpOut4
                // OpOut5
                // OpOut6
                // OpOut7
                // OpOut8
                var boolOutPortVars = new[]
                {
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)16), "Error"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)18), "OpOut1"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)19), "OpOut2"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)20), "OpOut3"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)21), "OpOut4"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)22), "OpOut5"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)23), "OpOut6"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)24), "OpOut7"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)25), "OpOut8")
                };
                // Error comes from Id 16, and OpOut1 to OpOut8 come from Ids 18 to 25. The table
                // order decides which output is the last one written when a failure stops the
                // loop.
                for (int i = 0; i < boolOutPortVars.Length; i++)
                {
                    var outPort = boolOutPortVars[i];
                    var outPortInstance = fbOpmode.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);
                    outPort.Item1.SafetyApplication = outPortInstance.FunctionBlockBase.Network.SafetyApplication;
                    outPort.Item1.Alias = this.GetAssignedVariable(outPort.Item1);

                    var importInfo = mImportInfos.GetImportInfo(outPort.Item1, false);
                    messages.AddMessages(this.InitializePort(importInfo, outPortInstance));
                    if (messages.Failed) return messages;
                }
            }
            catch (Exception ex)
            {
                ImportMessages.CriticalExceptionCaught(messages, ex);
            }
            return messages;
        }

        /// <summary>
        /// Maps eight inputs, OrIn1 to OrIn8, from Var Ids 2 to 9 and the single output OrOut from
        /// Id 20; there are no parameter ports to fill.
        /// </summary>
        private ConversionMessages InitializeModel(FBOr fbOr, FB functionBlock)
        {
            ConversionMessages messages = new ConversionMessages();
            try
            {
                IEnumerable<Var> vars = functionBlock.Vars.Children.OfType<Var>();

                // Inputs
                var boolInPortsVars = new[]
                {
                    new Tuple<Var, string>(vars.First(x => x.Id == (ushort)2), "OrIn1"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)3), "OrIn2"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)4), "OrIn3"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)5), "OrIn4"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)6), "OrIn5"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)7), "OrIn6"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)8), "OrIn7"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)9), "OrIn8")
                };
                for (int i = 0; i < boolInPortsVars.Length; i++)
                {
                    var inPort = boolInPortsVars[i];
                    var inPortInstance = fbOr.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);
                    inPort.Item1.SafetyApplication = inPortInstance.FunctionBlockBase.Network.SafetyApplication;
                    inPort.Item1.Alias = this.GetAssignedVariable(inPort.Item1);

                    var importInfo = mImportInfos.GetImportInfo(inPort.Item1);
                    messages.AddMessages(this.InitializePort(importInfo, inPortInstance));
                    if (messages.Failed) return messages;
                }

                // Outputs
                var outPort = fbOr.OutPorts.FirstOrDefault(p => p.PortName == "OrOut");
                // The single output needs no table: the Var with Id 20 is looked up for each use,
                // attached to the application of OrOut's network, given an alias, and fetched with
                // the output form of GetImportInfo.
                vars.First(x => x.Id == (ushort)20).SafetyApplication = outPort.FunctionBlockBase.Network.SafetyApplication;
                vars.First(x => x.Id == (ushort)20).Alias = this.GetAssignedVariable(vars.First(x => x.Id == (ushort)20));

                var importInfoOut = mImportInfos.GetImportInfo(vars.First(x => x.Id == (ushort)20), false);
                messages.AddMessages(this.InitializePort(importInfoOut, outPort));
                if (messages.Failed) return messages;
            }
            catch (Exception ex)
            {
                ImportMessages.CriticalExceptionCaught(messages, ex);
            }
            return messages;
        }

        /// <summary>
        /// Same shape as the OR overload but smaller: the inputs Reset and Set come from Ids 1 and
        /// 2, in that order, and the output RsOut comes from Id 4.
        /// </summary>
        private ConversionMessages InitializeModel(FBRs fbRs, FB functionBlock)
        {
            ConversionMessages messages = new ConversionMessages();
            try
            {
                IEnumerable<Var> vars = functionBlock.Vars.Children.OfType<Var>();

                // Inputs
                var boolInPortsVars = new[]
                {
                    new Tuple<Var, string>(vars.First(x => x.Id == (ushort)1), "Reset"),
                   new Tuple<Var, string>(vars.First(x => x.Id == (ushort)2), "Set")
                };
                for (int i = 0; i < boolInPortsVars.Length; i++)
                {
                    var inPort = boolInPortsVars[i];
                    var inPortInstance = fbRs.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);
                    inPort.Item1.SafetyApplication = inPortInstance.FunctionBlockBase.Network.SafetyApplication;
                    inPort.Item1.Alias = this.GetAssignedVariable(inPort.Item1);

                    var importInfo = mImportInfos.GetImportInfo(inPort.Item1);
                    messages.AddMessages(this.InitializePort(importInfo, inPortInstance));
                    if (messages.Failed) return messages;
                }

                // Outputs
                var outPort = fbRs.OutPorts.FirstOrDefault(p => p.PortName == "RsOut");
                // The output keeps the same order as the loops and attaches the Var with Id 4 to
                // RsOut's network before its alias and import info are obtained; if no RsOut port
                // exists, outPort is null and this line throws into the catch block.
                vars.First(x => x.Id == (ushort)4).SafetyApplication = outPort.FunctionBlockBase.Network.SafetyApplication;
                vars.First(x => x.Id == (ushort)4).Alias = this.GetAssignedVariable(vars.First(x => x.Id == (ushort)4));

                var importInfoOut = mImportInfos.GetImportInfo(vars.First(x => x.Id == (ushort)4), false);
                messages.AddMessages(this.InitializePort(importInfoOut, outPort));
                if (messages.Failed) return messages;
            }
            catch (Exception ex)
            {
                ImportMessages.CriticalExceptionCaught(messages, ex);
            }
            return messages;
        }

        #endregion
    }
}
