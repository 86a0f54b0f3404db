/*
 * Turns function blocks read from the XML project format into function-block elements of the
 * modeling store and places them in a given network. The general InitializeModel builds one shared
 * list of property assignments (name, instance name, execution order, notes and, for standard
 * blocks, two mapping flags). It then picks a type-specific overload by runtime type; that
 * overload appends its own properties, creates the model element, and adds it to the network. The
 * overload records the element in the block's import info from mImportInfos, then maps each XML
 * port to a model port by name. Problems are collected in ConversionMessages rather than thrown;
 * exceptions are caught and turned into a critical message, and the first failed step ends the
 * method early.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Designer.Interfaces;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.Xsl;
using TwinCAT.Ads;
using Process = System.Diagnostics.Process;
using Task = System.Threading.Tasks.Task;
using Thread = System.Threading.Thread;
using XmlFormat_v3 = FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter;
using EnvDTE;


namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    internal partial class Tc3XmlImporter : ISafetyProjectImporter
    {
        /// <summary>
        /// Entry point for one XML block. Argument and import-info checks come first, and an early
        /// return keeps later steps from dereferencing null. The properties common to all blocks
        /// are collected before the type-specific overload runs, because that overload passes the
        /// whole list to the model constructor in one go. Once the overload has stored the created
        /// element in fbInfo.ImportedObject, this method also registers an XML-side parameter port
        /// for each of the element's parameter ports.
        /// </summary>
        private ConversionMessages InitializeModel(FunctionBlockBase functionBlock, SafetyApplicationLanguage.Network network)
        {
            // Collects every message from this call and from the nested overloads; Failed reports
            // whether any error has been added so far.
            var res = new ConversionMessages();

            // Both null checks run before the single Failed test, so a call with two null
            // arguments reports both problems at once.
            if (functionBlock == null)
                ImportMessages.InvalidArgumentNull(res, GetType().Name, nameof(functionBlock));
            if (network == null)
                ImportMessages.InvalidArgumentNull(res, GetType().Name, nameof(network));

            if (res.Failed)
                return res;

            // The import info for this XML object must already be registered in mImportInfos; a
            // null result means the block was never registered, and conversion stops after the
            // error is recorded.
            var fbInfo = mImportInfos.GetImportInfo(functionBlock);
            if (fbInfo == null)
                ImportMessages.GettingImportInfoObjectFailed(res, typeof(FunctionBlockImportInfo),
                    functionBlock.Name);

            if (res.Failed)
                return res;

            try
            {
                // Assignments in this list are passed as an array to the model element's
                // constructor by the overload, so all of them are applied when the element is
                // created rather than afterwards.
                var fbProps = new List<PropertyAssignment>();
                // Both the element name and the instance name come from the import info's Name,
                // not from functionBlock.Name, which is used only in error messages.
                fbProps.Add(new PropertyAssignment(NamedElement.NameDomainPropertyId, fbInfo.Name));
                fbProps.Add(new PropertyAssignment(SafetyApplicationLanguage.FunctionBlockBase.InstanceNameDomainPropertyId, fbInfo.Name));
                // OrderId is cast to long to supply the value for the execution-order property.
                fbProps.Add(
                    new PropertyAssignment(SafetyApplicationLanguage.FunctionBlockBase.OrderOfExecutionDomainPropertyId,
                        (long)functionBlock.OrderId));
                // When no comment is specified the notes property is set to null, not to whatever
                // Comment holds.
                fbProps.Add(
                    new PropertyAssignment(SafetyApplicationLanguage.FunctionBlockBase.NotesDomainPropertyId,
                        functionBlock.CommentSpecified ? functionBlock.Comment : null));

                // Only standard blocks get the mapping flags, the type dispatch and the
                // parameter-port registration below; a UserFunctionBlock goes straight to its own
                // overload with just the common properties.
                if (functionBlock is XmlFormat_v3.FunctionBlock)
                {
                    var fb = functionBlock as XmlFormat_v3.FunctionBlock;
                    // Each flag follows the XmlSerializer "Specified" pattern: a value counts only
                    // when its Specified partner is true. For example, MapDiagSpecified false with
                    // MapDiag true yields false.
                    fbProps.Add(new PropertyAssignment(SafetyApplicationLanguage.FunctionBlock.MapDiagDomainPropertyId,
                        fb.MapDiagSpecified && fb.MapDiag));
                    fbProps.Add(new PropertyAssignment(SafetyApplicationLanguage.FunctionBlock.MapStateDomainPropertyId,
                        fb.MapStateSpecified && fb.MapState));

                    // The first matching "is" test wins, so a type deriving from another listed
                    // type reaches its own overload only if it is tested before its base. An
                    // unlisted type throws NotImplementedException, which the catch below turns
                    // into a critical message.
                    if (functionBlock is XmlFormat_v3.FBEStop)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBEStop, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBMon)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBMon, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBAnd)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBAnd, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBOr)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBOr, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBDecouple)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBDecouple, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBOpmode)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBOpmode, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBTwohand)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBTwohand, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBEdm)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBEdm, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBMuting)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBMuting, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBRs)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBRs, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBSr)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBSr, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBTof)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBTof, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBTon)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBTon, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBTon2)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBTon2, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBConnectionShutdown)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBConnectionShutdown, network,
                            fbProps));
                    else if (functionBlock is XmlFormat_v3.FBXor)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBXor, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBAdvPosMon)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBAdvPosMon, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBCompare)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBCompare, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBAdd)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBAdd, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBSub)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBSub, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBMul)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBMul, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBDiv)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBDiv, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBCounter)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBCounter, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBLimit)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBLimit, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBScaling)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBScaling, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBCamMonitor)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBCamMonitor, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBSpeed)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBSpeed, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBLoadSensing)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBLoadSensing, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBViolationCNT)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBViolationCNT, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBSLI)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBSLI, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBSLI2)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBSLI2, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBEnvelope)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBEnvelope, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBSLP)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBSLP, network, fbProps));
                    else if (functionBlock is XmlFormat_v3.FBSBT)
                        res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.FBSBT, network, fbProps));
                    else
                        throw new NotImplementedException($"FB of type '{functionBlock.GetType().Name}'.");

                    // ImportedObject stays null when the overload returned before creating the
                    // element, so no parameter ports are registered in that case.
                    if (fbInfo.ImportedObject != null)
                    {
                        // Numbering starts at 1 and follows the enumeration order of the model's
                        // parameter ports, so the n-th model port is paired with the id suffix
                        // "_pn".
                        int i = 1;
                        foreach (var pp in fbInfo.ImportedObject.ParameterPorts)
                        {
                            // A parameter port is created for each model parameter port, owned by
                            // the XML block. Its Id is built from the block's Id; for a block with
                            // Id "FB3" and two parameter ports this gives "FB3_p1" and "FB3_p2".
                            var port = new FbParameterPort(functionBlock);
                            port.Id = $"{functionBlock.Id}_p{i}";
                            // Links the import info of the new XML-side port to the matching model
                            // parameter port, so later steps can go from the XML port to the model
                            // port.
                            mImportInfos.GetImportInfo(port).ImportedObject = pp;
                            i++;
                        }
                    }

                }
                else if (functionBlock is XmlFormat_v3.UserFunctionBlock)
                    res.AddMessages(InitializeModel(functionBlock as XmlFormat_v3.UserFunctionBlock, network, fbProps));
            }

            catch (Exception ex)
            {
                // Any exception in the try block, including the NotImplementedException from the
                // dispatch, is recorded as a message. Elements already added to the network before
                // the exception are not removed here.
                ImportMessages.CriticalExceptionCaught(res, ex);
            }

            return res;
        }

        /// <summary>
        /// Builds an emergency-stop model block. fbProps must already hold the common properties
        /// from the general InitializeModel; this overload appends one flag before construction.
        /// The mapping covers the optional output-delay parameter, three single inputs, four input
        /// pairs with discrepancy times, and three outputs, in that order, and it stops at the
        /// first failure.
        /// </summary>
        private ConversionMessages InitializeModel(XmlFormat_v3.FBEStop functionBlock, SafetyApplicationLanguage.Network network,
            List<PropertyAssignment> fbProps)
        {
            var res = new ConversionMessages();

            // All three arguments are checked before the single Failed test so every null argument
            // is reported together.
            if (functionBlock == null)
                ImportMessages.InvalidArgumentNull(res, GetType().Name, nameof(functionBlock));
            if (network == null)
                ImportMessages.InvalidArgumentNull(res, GetType().Name, nameof(network));
            if (fbProps == null)
                ImportMessages.InvalidArgumentNull(res, GetType().Name, nameof(fbProps));
            if (res.Failed)
                return res;

            var fbInfo = mImportInfos.GetImportInfo(functionBlock);
            if (fbInfo == null)
                ImportMessages.GettingImportInfoObjectFailed(res, typeof(FunctionBlockImportInfo),
                    functionBlock.Name);
            if (res.Failed)
                return res;

            try
            {
                // Like the other flags, this is true only when the XML value is both specified and
                // true.
                fbProps.Add(new PropertyAssignment(FBEstopBase.SafeInputsAfterDiscErrorDomainPropertyId,
                    functionBlock.SafeInputsAfterDiscrepancyTimeErrorSpecified &&
                    functionBlock.SafeInputsAfterDiscrepancyTimeError));
                // The model type FBEstop differs in spelling from the XML type FBEStop, so it
                // resolves without a namespace prefix. The store comes from the target network.
                var fbImported = new FBEstop(network.Store, fbProps.ToArray());
                // Runs before the port lookups below, which search fbImported's port collections
                // by name or number.
                new FunctionBlockInitializer().createBlock(fbImported);
                network.FunctionBlocks.Add(fbImported);

                // Stored before any port mapping, so the general caller still sees the created
                // element even if a later port step fails.
                fbInfo.ImportedObject = fbImported;

                // The output delay is applied only when the XML gives one. The model parameter
                // port is found by PortNum 8, not by name; if none has that number, null is passed
                // on to InitializePort.
                if (functionBlock.OutputDelayTimeSpecified)
                {
                    var parOutDelay = fbImported.ParameterPorts.FirstOrDefault(p => p.PortNum == 8);
                    res.AddMessages(InitializePort(parOutDelay, functionBlock.OutputDelayTime));
                    if (res.Failed)
                        return res;
                }

                // Maps single inputs by model port name. The model names can differ in case from
                // the XML property names, for example Edm1 is mapped to "EDM1".
                foreach (var inPort in new[]
                {
                    new Tuple<XmlFormat_v3.InPort, string>(functionBlock.Restart, "Restart"),
                    new Tuple<XmlFormat_v3.InPort, string>(functionBlock.Edm1, "EDM1"),
                    new Tuple<XmlFormat_v3.InPort, string>(functionBlock.Edm2, "EDM2")
                })
                {
                    // The lookup runs on the XML port object itself, so a port absent from the XML
                    // reaches InitializePort as whatever GetImportInfo returns for it.
                    var importPort = mImportInfos.GetImportInfo(inPort.Item1);
                    var port = fbImported.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);
                    res.AddMessages(InitializePort(importPort, port));
                    if (res.Failed)
                        return res;
                }

                // Each tuple holds the two XML ports (Item1, Item3), their model port names
                // (Item2, Item4), the discrepancy time (Item5) and a boolean (Item6). The boolean
                // is true only if the time is specified and above zero; for example,
                // DiscTime2Specified true with DiscTime2 0 gives false, while 50 gives true.
                foreach (var inPorts in new[]
                {
                    new Tuple<XmlFormat_v3.InPort, string, XmlFormat_v3.InPort, string, int, bool>(
                        functionBlock.EStopIn1, "EStopIn1", functionBlock.EStopIn2, "EStopIn2",
                        functionBlock.DiscTime1, functionBlock.DiscTime1Specified && functionBlock.DiscTime1 > 0),
                    new Tuple<XmlFormat_v3.InPort, string, XmlFormat_v3.InPort, string, int, bool>(
                        functionBlock.EStopIn3, "EStopIn3", functionBlock.EStopIn4, "EStopIn4",
                        functionBlock.DiscTime2, functionBlock.DiscTime2Specified && functionBlock.DiscTime2 > 0),
                    new Tuple<XmlFormat_v3.InPort, string, XmlFormat_v3.InPort, string, int, bool>(
                        functionBlock.EStopIn5, "EStopIn5", functionBlock.EStopIn6, "EStopIn6",
                        functionBlock.DiscTime3, functionBlock.DiscTime3Specified && functionBlock.DiscTime3 > 0),
                    new Tuple<XmlFormat_v3.InPort, string, XmlFormat_v3.InPort, string, int, bool>(
                        functionBlock.EStopIn7, "EStopIn7", functionBlock.EStopIn8, "EStopIn8", functionBlock.DiscTime4,
                        functionBlock.DiscTime4Specified && functionBlock.DiscTime4 > 0)
                })
                {
                    var importPort1 = mImportInfos.GetImportInfo(inPorts.Item1);
                    var port1 = fbImported.InPorts.FirstOrDefault(p => p.PortName == inPorts.Item2);
                    var importPort2 = mImportInfos.GetImportInfo(inPorts.Item3);
                    var port2 = fbImported.InPorts.FirstOrDefault(p => p.PortName == inPorts.Item4);
                    var discTime = inPorts.Item5;
                    var hideDiscParam = inPorts.Item6;
                    // Both ports of a pair are handled in one call, together with the pair's time
                    // and boolean.
                    res.AddMessages(InitializePorts(importPort1, port1, importPort2, port2, hideDiscParam,
                        discTime));
                    if (res.Failed)
                        return res;
                }

                // The model output names do not all match the XML property names: EStopOutDel maps
                // to "EStopDelOut".
                foreach (var outPort in new[]
                {
                    new Tuple<XmlFormat_v3.OutPort, string>(functionBlock.Error, "Error"),
                    new Tuple<XmlFormat_v3.OutPort, string>(functionBlock.EStopOut, "EStopOut"),
                    new Tuple<XmlFormat_v3.OutPort, string>(functionBlock.EStopOutDel, "EStopDelOut")
                })
                {
                    var importPort = mImportInfos.GetImportInfo(outPort.Item1);
                    var port = fbImported.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);
                    // The first failing port ends the method, so the remaining outputs of this
                    // block are left unmapped.
                    res.AddMessages(InitializePort(importPort, port));
                    if (res.Failed)
                        return res;
                }
            }

            catch (Exception ex)
            {
                // Exceptions from construction or port mapping are reported through res instead of
                // reaching the caller.
                ImportMessages.CriticalExceptionCaught(res, ex);
            }

            return res;
        }

        /// <summary>
        /// Builds a monitoring model block. It follows the same steps and order as the
        /// emergency-stop overload, but adds a manual-function-test flag and maps three input pairs
        /// instead of four; the third pair is Secure1/Secure2 with DiscTime3.
        /// </summary>
        private ConversionMessages InitializeModel(XmlFormat_v3.FBMon functionBlock, SafetyApplicationLanguage.Network network,
            List<PropertyAssignment> fbProps)
        {
            var res = new ConversionMessages();

            // All three arguments are validated before the single Failed test, so every null
            // argument is reported together.
            if (functionBlock == null)
                ImportMessages.InvalidArgumentNull(res, GetType().Name, nameof(functionBlock));
            if (network == null)
                ImportMessages.InvalidArgumentNull(res, GetType().Name, nameof(network));
            if (fbProps == null)
                ImportMessages.InvalidArgumentNull(res, GetType().Name, nameof(fbProps));
            if (res.Failed)
                return res;

            var fbInfo = mImportInfos.GetImportInfo(functionBlock);
            if (fbInfo == null)
                ImportMessages.GettingImportInfoObjectFailed(res, typeof(FunctionBlockImportInfo),
                    functionBlock.Name);
            if (res.Failed)
                return res;

            try
            {
                // The manual-function-test property is true only when the XML value is specified
                // and true; the discrepancy-error flag after it follows the same rule.
                fbProps.Add(new PropertyAssignment(FBMonBase.ManualFunctionTestDomainPropertyId,
                    functionBlock.ManualFunctionTestActiveSpecified && functionBlock.ManualFunctionTestActive));
                fbProps.Add(new PropertyAssignment(FBMonBase.SafeInputsAfterDiscErrorDomainPropertyId,
                    functionBlock.SafeInputsAfterDiscrepancyTimeErrorSpecified &&
                    functionBlock.SafeInputsAfterDiscrepancyTimeError));
                // The model type is qualified because the unqualified name FBMon, inside this
                // namespace, refers to the XML class.
                var fbImported = new SafetyApplicationLanguage.FBMon(network.Store, fbProps.ToArray());
                new FunctionBlockInitializer().createBlock(fbImported);
                network.FunctionBlocks.Add(fbImported);

                // Set before port mapping so the general caller can register parameter ports even
                // after a later failure here.
                fbInfo.ImportedObject = fbImported;

                if (functionBlock.OutputDelayTimeSpecified)
                {
                    // As with the emergency-stop block, the output-delay parameter is found by
                    // PortNum 8.
                    var parOutDelay = fbImported.ParameterPorts.FirstOrDefault(p => p.PortNum == 8);
                    res.AddMessages(InitializePort(parOutDelay, functionBlock.OutputDelayTime));
                    if (res.Failed)
                        return res;
                }

                foreach (var inPort in new[]
                {
                    new Tuple<XmlFormat_v3.InPort, string>(functionBlock.Restart, "Restart"),
                    new Tuple<XmlFormat_v3.InPort, string>(functionBlock.Edm1, "EDM1"),
                    new Tuple<XmlFormat_v3.InPort, string>(functionBlock.Edm2, "EDM2")
                })
                {
                    // Restart and the two EDM inputs are mapped exactly as in the emergency-stop
                    // overload.
                    var importPort = mImportInfos.GetImportInfo(inPort.Item1);
                    var port = fbImported.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);

                    res.AddMessages(InitializePort(importPort, port));
                    if (res.Failed)
                        return res;
                }

                // The tuple layout matches the emergency-stop overload; the boolean is true only
                // for a specified time above zero.
                foreach (var inPorts in new[]
                {
                    new Tuple<XmlFormat_v3.InPort, string, XmlFormat_v3.InPort, string, int, bool>(
                        functionBlock.MonIn1, "MonIn1", functionBlock.MonIn2, "MonIn2", functionBlock.DiscTime1,
                        functionBlock.DiscTime1Specified && functionBlock.DiscTime1 > 0),
                    new Tuple<XmlFormat_v3.InPort, string, XmlFormat_v3.InPort, string, int, bool>(
                        functionBlock.MonIn3, "MonIn3", functionBlock.MonIn4, "MonIn4", functionBlock.DiscTime2,
                        functionBlock.DiscTime2Specified && functionBlock.DiscTime2 > 0),
                    new Tuple<XmlFormat_v3.InPort, string, XmlFormat_v3.InPort, string, int, bool>(
                        functionBlock.Secure1, "Secure1", functionBlock.Secure2, "Secure2", functionBlock.DiscTime3,
                        functionBlock.DiscTime3Specified && functionBlock.DiscTime3 > 0)
                })
                {
                    var importPort1 = mImportInfos.GetImportInfo(inPorts.Item1);
                    var port1 = fbImported.InPorts.FirstOrDefault(p => p.PortName == inPorts.Item2);
                    var importPort2 = mImportInfos.GetImportInfo(inPorts.Item3);
                    var port2 = fbImported.InPorts.FirstOrDefault(p => p.PortName == inPorts.Item4);
                    var discTime = inPorts.Item5;
                    var hideDiscParam = inPorts.Item6;
                    res.AddMessages(InitializePorts(importPort1, port1, importPort2, port2, hideDiscParam,
                        discTime));
                    if (res.Failed)
                        return res;
                }

                // MonOutDel maps to the model output "MonDelOut".
                foreach (var outPort in new[]
                {
                    new Tuple<XmlFormat_v3.OutPort, string>(functionBlock.Error, "Error"),
                    new Tuple<XmlFormat_v3.OutPort, string>(functionBlock.MonOut, "MonOut"),
                    new Tuple<XmlFormat_v3.OutPort, string>(functionBlock.MonOutDel, "MonDelOut")
                })
                {
                    var importPort = mImportInfos.GetImportInfo(outPort.Item1);
                    var port = fbImported.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);
                    // Each output is mapped in turn, and the method returns at the first failure.
                    res.AddMessages(InitializePort(importPort, port));
                    if (res.Failed)
                        return res;
                }
            }

            catch (Exception ex)
            {
                // Any exception ends up as a critical message in res.
                ImportMessages.CriticalExceptionCaught(res, ex);
            }

            return res;
        }

        /// <summary>
        /// Builds an AND model block. No properties are added beyond the common ones, and no
        /// parameter port is set here. Eight inputs are then mapped in order, followed by the
        /// single output.
        /// </summary>
        private ConversionMessages InitializeModel(XmlFormat_v3.FBAnd functionBlock, SafetyApplicationLanguage.Network network,
            List<PropertyAssignment> fbProps)
        {
            var res = new ConversionMessages();

            // Null arguments are reported together before the method stops.
            if (functionBlock == null)
                ImportMessages.InvalidArgumentNull(res, GetType().Name, nameof(functionBlock));
            if (network == null)
                ImportMessages.InvalidArgumentNull(res, GetType().Name, nameof(network));
            if (fbProps == null)
                ImportMessages.InvalidArgumentNull(res, GetType().Name, nameof(fbProps));
            if (res.Failed)
                return res;

            var fbInfo = mImportInfos.GetImportInfo(functionBlock);
            if (fbInfo == null)
                ImportMessages.GettingImportInfoObjectFailed(res, typeof(FunctionBlockImportInfo),
                    functionBlock.Name);
            if (res.Failed)
                return res;

            try
            {
                // Qualified for the same reason as FBMon: the unqualified FBAnd is the XML class
                // in this namespace.
                var fbImported = new SafetyApplicationLanguage.FBAnd(network.Store, fbProps.ToArray());
                new FunctionBlockInitializer().createBlock(fbImported);
                network.FunctionBlocks.Add(fbImported);

                fbInfo.ImportedObject = fbImported;

                // Inputs AndIn1 to AndIn8 map to model ports of the same names; a failure at any
                // input skips the rest and the output.
                foreach (var inPort in new[]
                {
                    new Tuple<XmlFormat_v3.InPort, string>(functionBlock.AndIn1, "AndIn1"),
                    new Tuple<XmlFormat_v3.InPort, string>(functionBlock.AndIn2, "AndIn2"),
                    new Tuple<XmlFormat_v3.InPort, string>(functionBlock.AndIn3, "AndIn3"),
                    new Tuple<XmlFormat_v3.InPort, string>(functionBlock.AndIn4, "AndIn4"),
                    new Tuple<XmlFormat_v3.InPort, string>(functionBlock.AndIn5, "AndIn5"),
                    new Tuple<XmlFormat_v3.InPort, string>(functionBlock.AndIn6, "AndIn6"),
                    new Tuple<XmlFormat_v3.InPort, string>(functionBlock.AndIn7, "AndIn7"),
                    new Tuple<XmlFormat_v3.InPort, string>(functionBlock.AndIn8, "AndIn8")
                })
                {
                    var importPort = mImportInfos.GetImportInfo(inPort.Item1);
                    var port = fbImported.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);
                    res.AddMessages(InitializePort(importPort, port));
                    if (res.Failed)
                        return res;
                }

                // The single output is handled outside a loop, but its lookup and failure check
                // follow the same pattern as the inputs.
                var importPortOut = mImportInfos.GetImportInfo(functionBlock.AndOut);
                var portOut = fbImported.OutPorts.FirstOrDefault(p => p.PortName == "AndOut");
                res.AddMessages(InitializePort(importPortOut, portOut));
                if (res.Failed)
                    return res;
            }

            catch (Exception ex)
            {
                // Exceptions are converted into a critical message in res.
                ImportMessages.CriticalExceptionCaught(res, ex);
            }

            // The result carries every message gathered in this call; the general caller adds them
            // to its own result.
            return res;
        }
    }
}
