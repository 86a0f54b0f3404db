/*
 * Carries the settings and variables of an imported FB element over to the ports of an
 * FBConnShutdown, FBDecouple, FBEdm or FBEstop block, with one InitializeModel overload per block
 * type. Each overload first writes any parameter values it reads from the FB into parameter ports
 * chosen by PortNum. It then takes each Var by a fixed Id, finds the port with the matching name,
 * sets the Var's SafetyApplication from that port's network and its Alias from
 * GetAssignedVariable, and passes the import info from mImportInfos to InitializePort, or to
 * InitializePorts for paired inputs. All messages collect in one ConversionMessages object, and
 * the first step that leaves it Failed ends the overload early. Any exception thrown on the way is
 * recorded in that object as a critical message and returned with the rest.
 */
using FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport;
using System;
using System.ComponentModel.Design;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    internal partial class Tc2XmlImporter : ISafetyProjectImporter
    {
        #region Private Methods

        /// <summary>
        /// Sets up an FBConnShutdown from its FB: one delay parameter, the inputs Deactivate1 and
        /// Deactivate2 as a pair, and the outputs Error and Deactivated.
        /// </summary>
        private ConversionMessages InitializeModel(FBConnShutdown fbConnShutdown, FB functionBlock)
        {
            // One message collection is shared by every step below and returned by each early
            // exit, so earlier messages are kept when a later step fails.
            var conversionMessages = new ConversionMessages();

            // Every lookup below uses First, ElementAt or member access on a FirstOrDefault
            // result, so a missing Var, data entry or port throws and ends in the catch block.
            try
            {
                //Ports are linked through variables
                //FunctionBlockConnection connections are not contained in XML

                //function block
                int delay;
                // The delay is the upper 16 bits of the fifteenth ByteCubeData entry, for example
                // 0x00320000 >> 16 gives 0x32, which is 50. If there are fewer than fifteen
                // entries, ElementAt throws.
                delay = (Convert.ToInt32(functionBlock.Children.OfType<ByteCubeData>().ElementAt(14).Data.DataVal) >> 16) & 0xFFFF;

                // The delay goes to the parameter port with PortNum 4 as it is, without the factor
                // of 10 used by the other block types.
                var parameterPort = fbConnShutdown.ParameterPorts.FirstOrDefault(p => p.PortNum == 4);

                conversionMessages.AddMessages(InitializePort(parameterPort, delay));

                // If the parameter step failed, the ports are left as they are and the messages
                // are returned.
                if (conversionMessages.Failed)
                {
                    return conversionMessages;
                }

                // OfType is evaluated lazily, so each First call below enumerates the FB's Vars
                // again.
                var allVars = functionBlock.Vars.Children.OfType<Var>();

                //InPort Deactivate1
                var inPort = fbConnShutdown.InPorts.FirstOrDefault(p => p.PortName == "Deactivate1");

                // Var Id 1 belongs to Deactivate1 and Var Id 2 to Deactivate2.
                var inVar = allVars.First(x => { return x.Id == 1; });

                // The Var takes the safety application of the network that holds the port, and its
                // Alias is then filled in before the Var is passed to GetImportInfo.
                inVar.SafetyApplication = inPort.FunctionBlockBase.Network.SafetyApplication;
                inVar.Alias = GetAssignedVariable(inVar);

                // This is the same Var as inVar, found again by Id 1.
                var importInfo = mImportInfos.GetImportInfo(allVars.First(x => { return x.Id == 1; }));

                //InPort Deactivate2
                var inPort2 = fbConnShutdown.InPorts.FirstOrDefault(p => p.PortName == "Deactivate2");

                var inVar2 = allVars.First(x => { return x.Id == 2; });

                inVar2.SafetyApplication = inPort2.FunctionBlockBase.Network.SafetyApplication;
                inVar2.Alias = GetAssignedVariable(inVar2);

                var importInfo2 = mImportInfos.GetImportInfo(allVars.First(x => { return x.Id == 2; }));

                // The two deactivation inputs go together to one InitializePorts call rather than
                // through InitializePort one at a time.
                conversionMessages.AddMessages(InitializePorts(importInfo, inPort, importInfo2, inPort2));

                if (conversionMessages.Failed)
                {
                    return conversionMessages;
                }

                // Each output pairs the Var that feeds it with the port name it maps to, so Id 3
                // maps to Error and Id 4 to Deactivated.
                Tuple<Var, string>[] outputs = new Tuple<Var, string>[]
                {
                    new Tuple<Var, string>(allVars.First(x => x.Id == 3), "Error"),
                    new Tuple<Var, string>(allVars.First(x => x.Id == 4), "Deactivated"),
                };

                for (int i = 0; i < outputs.Length; i++)
                {
                    var curOutPort = new Tuple<Var, string>(outputs[i].Item1, outputs[i].Item2);

                    // Output ports are matched by PortName against the name in the tuple.
                    var outPort = fbConnShutdown.OutPorts.FirstOrDefault(p => p.PortName == curOutPort.Item2);

                    curOutPort.Item1.SafetyApplication = outPort.FunctionBlockBase.Network.SafetyApplication;
                    curOutPort.Item1.Alias = GetAssignedVariable(curOutPort.Item1);

                    // Output Vars pass false to GetImportInfo, while the input Vars use the call
                    // without that argument.
                    var exportInfo = mImportInfos.GetImportInfo(curOutPort.Item1, false);

                    conversionMessages.AddMessages(InitializePort(exportInfo, outPort));

                    // The loop stops at the first output whose initialization fails, so any
                    // outputs after it are not set up.
                    if (conversionMessages.Failed)
                    {
                        return conversionMessages;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is recorded in the shared messages and is not rethrown, so the
                // method still returns through the line below.
                ImportMessages.CriticalExceptionCaught(conversionMessages, ex);
            }

            return conversionMessages;
        }

        /// <summary>
        /// Sets up an FBDecouple from its FB: eight inputs and eight outputs, each set up on its
        /// own, with no parameter ports.
        /// </summary>
        private ConversionMessages InitializeModel(FBDecouple fbDecouple, FB functionBlock)
        {
            var conversionMessages = new ConversionMessages();

            // Here no parameter value is read from the FB's byte data.
            try
            {
                //Ports are not linked through variables
                //FunctionBlockConnection connections are tracked in XML

                //decouple

                var allVars = functionBlock.Vars.Children.OfType<Var>();

                // Input Vars Ids 5 to 12 map in order to DecIn1 to DecIn8, for example Id 9 to
                // DecIn5.
                Tuple<Var, string>[] inVars = new Tuple<Var, string>[]
                {
                    new Tuple<Var, string>(allVars.First(x => x.Id == 5), "DecIn1"),
                    new Tuple<Var, string>(allVars.First(x => x.Id == 6), "DecIn2"),
                    new Tuple<Var, string>(allVars.First(x => x.Id == 7), "DecIn3"),
                    new Tuple<Var, string>(allVars.First(x => x.Id == 8), "DecIn4"),
                    new Tuple<Var, string>(allVars.First(x => x.Id == 9), "DecIn5"),
                    new Tuple<Var, string>(allVars.First(x => x.Id == 10), "DecIn6"),
                    new Tuple<Var, string>(allVars.First(x => x.Id == 11), "DecIn7"),
                    new Tuple<Var, string>(allVars.First(x => x.Id == 12), "DecIn8")
                };

                for (int i = 0; i < inVars.Length; i++)
                {
                    var curInPort = new Tuple<Var, string>(inVars[i].Item1, inVars[i].Item2);

                    var inPort = fbDecouple.InPorts.FirstOrDefault(p => p.PortName == curInPort.Item2);

                    curInPort.Item1.SafetyApplication = inPort.FunctionBlockBase.Network.SafetyApplication;
                    curInPort.Item1.Alias = GetAssignedVariable(curInPort.Item1);

                    // For inputs, GetImportInfo is called without the false argument used for
                    // outputs.
                    var exportInfo = mImportInfos.GetImportInfo(curInPort.Item1);

                    conversionMessages.AddMessages(InitializePort(exportInfo, inPort));

                    // A failure on one input returns at once, so no later inputs and none of the
                    // outputs are set up.
                    if (conversionMessages.Failed)
                    {
                        return conversionMessages;
                    }
                }

                //OutPort
                Tuple<Var, string>[] outVars = new Tuple<Var, string>[]
                {
                    new Tuple<Var, string>(allVars.First(x => x.Id == 17), "DecOut1"),
                    new Tuple<Var, string>(allVars.First(x => x.Id == 18), "DecOut2"),
                    new Tuple<Var, string>(allVars.First(x => x.Id == 19), "DecOut3"),
                    new Tuple<Var, string>(allVars.First(x => x.Id == 20), "DecOut4"),
                    new Tuple<Var, string>(allVars.First(x => x.Id == 21), "DecOut5"),
                    new Tuple<Var, string>(allVars.First(x => x.Id == 22), "DecOut6"),
                    new Tuple<Var, string>(allVars.First(x => x.Id == 23), "DecOut7"),
                    new Tuple<Var, string>(allVars.First(x => x.Id == 24), "DecOut8")
                };

                // Output Vars Ids 17 to 24 map in order to DecOut1 to DecOut8, and each is
                // initialized on its own like the inputs.
                for (int i = 0; i < outVars.Length; i++)
                {
                    var curOutPort = new Tuple<Var, string>(outVars[i].Item1, outVars[i].Item2);

                    var outPort = fbDecouple.OutPorts.FirstOrDefault(p => p.PortName == curOutPort.Item2);

                    curOutPort.Item1.SafetyApplication = outPort.FunctionBlockBase.Network.SafetyApplication;
                    curOutPort.Item1.Alias = GetAssignedVariable(curOutPort.Item1);

                    var exportInfo = mImportInfos.GetImportInfo(curOutPort.Item1, false);

                    conversionMessages.AddMessages(InitializePort(exportInfo, outPort));

                    if (conversionMessages.Failed)
                    {
                        return conversionMessages;
                    }
                }
            }
            catch (Exception ex)
            {
                // As in the other overloads, the exception becomes a critical message in the
                // returned collection.
                ImportMessages.CriticalExceptionCaught(conversionMessages, ex);
            }

            return conversionMessages;
        }

        /// <summary>
        /// Sets up an FBEdm from its FB: two parameters packed into one data word, the inputs Mon1
        /// and Mon2 as a pair, and the output Error.
        /// </summary>
        private ConversionMessages InitializeModel(FBEdm fbEdm, FB functionBlock)
        {
            var conversionMessages = new ConversionMessages();

            try
            {
                //Ports are linked through variables
                //FunctionBlockConnection connections are not contained in XML

                var byteCubeData = functionBlock.Children.OfType<ByteCubeData>();

                // The fourteenth ByteCubeData entry holds both parameters in one integer.
                var dt = Convert.ToInt32(byteCubeData.ElementAt(13).Data.DataVal);

                //parameter
                var dt1 = (dt >> 16) & 0xFFF;

                var parameterPort = fbEdm.ParameterPorts.FirstOrDefault(p => p.PortNum == 5);

                // Bits 16 to 27 give the value for parameter port 5, scaled by 10. For example dt
                // = 0x00050003 gives dt1 = 5, and 50 is written.
                conversionMessages.AddMessages(InitializePort(parameterPort, dt1 * 10));

                if (conversionMessages.Failed)
                {
                    return conversionMessages;
                }

                // Bits 0 to 11 give the second value. With dt = 0x00050003, dt2 = 3, and 30 goes
                // to parameter port 6.
                var dt2 = (dt & 0xFFF);

                var parameterPort2 = fbEdm.ParameterPorts.FirstOrDefault(p => p.PortNum == 6);

                conversionMessages.AddMessages(InitializePort(parameterPort2, dt2 * 10));

                // The second parameter is written only if the first one succeeded, and the ports
                // are set up only if both did.
                if (conversionMessages.Failed)
                {
                    return conversionMessages;
                }

                var allVars = functionBlock.Vars.Children.OfType<Var>();

                //InPort
                var inPort = fbEdm.InPorts.FirstOrDefault(p => p.PortName == "Mon1");

                // Var Id 1 feeds Mon1 and Var Id 2 feeds Mon2. Both get their SafetyApplication
                // and Alias before their import info is fetched.
                var inVar = allVars.First(x => { return x.Id == 1; });

                inVar.SafetyApplication = inPort.FunctionBlockBase.Network.SafetyApplication;
                inVar.Alias = GetAssignedVariable(inVar);

                var importInfo = mImportInfos.GetImportInfo(allVars.First(x => { return x.Id == 1; }));

                //InPort2
                var inPort2 = fbEdm.InPorts.FirstOrDefault(p => p.PortName == "Mon2");

                var inVar2 = allVars.First(x => { return x.Id == 2; });

                inVar2.SafetyApplication = inPort2.FunctionBlockBase.Network.SafetyApplication;
                inVar2.Alias = GetAssignedVariable(inVar2);

                var importInfo2 = mImportInfos.GetImportInfo(allVars.First(x => { return x.Id == 2; }));

                // The two monitoring inputs are initialized together through InitializePorts.
                conversionMessages.AddMessages(InitializePorts(importInfo, inPort, importInfo2, inPort2));

                if (conversionMessages.Failed)
                {
                    return conversionMessages;
                }

                //outPort
                var outPort = fbEdm.OutPorts.FirstOrDefault(p => p.PortName == "Error");

                var outVar = allVars.First(x => { return x.Id == 3; });

                outVar.SafetyApplication = outPort.FunctionBlockBase.Network.SafetyApplication;
                outVar.Alias = GetAssignedVariable(outVar);

                // The Error output is Var Id 3, and it uses false like the other outputs.
                var importInfoOut = mImportInfos.GetImportInfo(allVars.First(x => { return x.Id == 3; }), false);

                conversionMessages.AddMessages(InitializePort(importInfoOut, outPort));

                if (conversionMessages.Failed)
                {
                    return conversionMessages;
                }
            }
            catch (Exception ex)
            {
                ImportMessages.CriticalExceptionCaught(conversionMessages, ex);
            }

            return conversionMessages;
        }

        /// <summary>
        /// Sets up an FBEstop from its FB: one delay parameter, three single inputs, four input
        /// pairs and three outputs, in that order.
        /// </summary>
        private ConversionMessages InitializeModel(FBEstop fbEstop, FB functionBlock)
        {
            var conversionMessages = new ConversionMessages();

            try
            {
                //Ports are linked through variables
                //FunctionBlockConnection connections are not contained in XML

                //parameter
                var parameterPort = fbEstop.ParameterPorts.FirstOrDefault(p => p.PortNum == 8);

                // The delay is read from the FB's DelayTime property, not from ByteCubeData, and
                // multiplied by 10, so a DelayTime of 25 writes 250 to parameter port 8.
                conversionMessages.AddMessages(InitializePort(parameterPort, functionBlock.DelayTime * 10));

                if (conversionMessages.Failed)
                {
                    return conversionMessages;
                }

                // Var Ids that none of the tables below name are left untouched.
                var allVars = functionBlock.Vars.Children.OfType<Var>();

                //inports
                Tuple<Var, string>[] inports = new Tuple<Var, string>[]
                {
                    new Tuple<Var, string>(allVars.First(x => x.Id == 1), "Restart"),
                    new Tuple<Var, string>(allVars.First(x => x.Id == 12), "EDM1"),
                    new Tuple<Var, string>(allVars.First(x => x.Id == 13), "EDM2")
                };

                // Restart is Id 1, EDM1 is Id 12 and EDM2 is Id 13, and each is initialized on its
                // own.
                for (int i = 0; i < inports.Length; i++)
                {
                    var curInPort = new Tuple<Var, string>(inports[i].Item1, inports[i].Item2);

                    var inPort = fbEstop.InPorts.FirstOrDefault(p => p.PortName == curInPort.Item2);

                    curInPort.Item1.SafetyApplication = inPort.FunctionBlockBase.Network.SafetyApplication;
                    curInPort.Item1.Alias = GetAssignedVariable(curInPort.Item1);

                    var exportInfo = mImportInfos.GetImportInfo(curInPort.Item1);

                    conversionMessages.AddMessages(InitializePort(exportInfo, inPort));

                    if (conversionMessages.Failed)
                    {
                        return conversionMessages;
                    }
                }

                // Each entry pairs two input Vars with their port names: Ids 3 and 4, 5 and 6, 7
                // and 8, and 9 and 10. The last two items hold the first Var's DiscTime and
                // whether that time is both specified and above zero. For example,
                // DiscTimeSpecified true with DiscTime 0 gives false.
                Tuple<Var, string, Var, string, int, bool>[] inports2 = new Tuple<Var, string, Var, string, int, bool>[]
                {
                    new Tuple<Var, string, Var, string, int, bool>(allVars.First(x => x.Id == 3), "EStopIn1", allVars.First(x => x.Id == 4), "EStopIn2",  allVars.First(x => x.Id == 3).DiscTime,  allVars.First(x => x.Id == 3).DiscTimeSpecified && (allVars.First(x => x.Id == 3).DiscTime > 0)),
                    new Tuple<Var, string, Var, string, int, bool>(allVars.First(x => x.Id == 5), "EStopIn3", allVars.First(x => x.Id == 6), "EStopIn4",  allVars.First(x => x.Id == 5).DiscTime, allVars.First(x => x.Id == 5).DiscTimeSpecified && (allVars.First(x => x.Id == 5).DiscTime > 0)),
                    new Tuple<Var, string, Var, string, int, bool>(allVars.First(x => x.Id == 7), "EStopIn5", allVars.First(x => x.Id == 8), "EStopIn6",  allVars.First(x => x.Id == 7).DiscTime, allVars.First(x => x.Id == 7).DiscTimeSpecified && (allVars.First(x => x.Id == 7).DiscTime > 0)),
                    new Tuple<Var, string, Var, string, int, bool>(allVars.First(x => x.Id == 9), "EStopIn7", allVars.First(x => x.Id == 10), "EStopIn8", allVars.First(x => x.Id == 9).DiscTime, allVars.First(x => x.Id == 9).DiscTimeSpecified && (allVars.First(x => x.Id == 9).DiscTime > 0))
                };

                // For each pair, both Vars are given their network's SafetyApplication and an
                // Alias before their import infos go together to InitializePorts.
                foreach (var curInports in inports2)
                {
                    var inPort = fbEstop.InPorts.FirstOrDefault(p => p.PortName == curInports.Item2);

                    curInports.Item1.SafetyApplication = inPort.FunctionBlockBase.Network.SafetyApplication;
                    curInports.Item1.Alias = GetAssignedVariable(curInports.Item1);

                    var importInfo = mImportInfos.GetImportInfo(curInports.Item1);

                    // The second port of a pair is looked up by its own name, so the two inputs
                    // may come from different networks.
                    var inPort2 = fbEstop.InPorts.FirstOrDefault(p => p.PortName == curInports.Item4);

                    curInports.Item3.SafetyApplication = inPort2.FunctionBlockBase.Network.SafetyApplication;
                    curInports.Item3.Alias = GetAssignedVariable(curInports.Item3);

                    var importInfo2 = mImportInfos.GetImportInfo(curInports.Item3);

                    conversionMessages.AddMessages(InitializePorts(importInfo, inPort, importInfo2, inPort2));

                    if (conversionMessages.Failed)
                    {
                        return conversionMessages;
                    }
                }

                // The outputs are Error (Id 16), EStopOut (Id 23) and EStopDelOut (Id 26).
                Tuple<Var, string>[] outputs = new Tuple<Var, string>[]
                {
                    new Tuple<Var, string>(allVars.First(x => x.Id == 16), "Error"),
                    new Tuple<Var, string>(allVars.First(x => x.Id == 23), "EStopOut"),
                    new Tuple<Var, string>(allVars.First(x => x.Id == 26), "EStopDelOut")
                };

                for (int i = 0; i < outputs.Length; i++)
                {
                    var curOutport = new Tuple<Var, string>(outputs[i].Item1, outputs[i].Item2);

                    var outPort = fbEstop.OutPorts.FirstOrDefault(p => p.PortName == curOutport.Item2);

                    curOutport.Item1.SafetyApplication = outPort.FunctionBlockBase.Network.SafetyApplication;
                    curOutport.Item1.Alias = GetAssignedVariable(curOutport.Item1);

                    // Output Vars pass false to GetImportInfo, as in the other overloads.
                    var exportInfo = mImportInfos.GetImportInfo(curOutport.Item1, false);

                    conversionMessages.AddMessages(InitializePort(exportInfo, outPort));

                    if (conversionMessages.Failed)
                    {
                        return conversionMessages;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception at any stage, whether parameter, inputs or outputs, ends the setup
                // here, and whatever messages were collected so far are returned with the critical
                // one.
                ImportMessages.CriticalExceptionCaught(conversionMessages, ex);
            }

            return conversionMessages;
        }
        #endregion Private Methods
    }
}
