/*
 * Imports three kinds of function block (scaling, cam monitor, speed) from the deserialized TC3
 * XML types into the SAL model network. Each InitializeModel overload follows the same path: it
 * checks its arguments, looks up the import info for the source block, appends the block's own
 * property assignments to fbProps, and creates the model element in the network's store from them.
 * It then lets FunctionBlockInitializer create the element's ports, adds the element to the
 * network, and records it in the import info. After that it sets parameter port values that the
 * source marks as specified, and links each in and out port through its import info. Results
 * collect in one ConversionMessages object, and each step checks Failed and returns early.
 * Exceptions inside the main body become a critical message instead of propagating.
 */
using System;
using System.Linq;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using System.Collections.Generic;
using System.Xml.Serialization;
using SAFfileTypes = FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    /// <summary>
    /// Helper class administrating data about the scheme analysis for the XML import of a SAF file.
    /// </summary>
    internal partial class Tc3XmlImporter : ISafetyProjectImporter
    {
    #region Import functionblocks from Tc3

    /// <summary>
    /// Import a function block of type scaling.
    /// </summary>
    /// <param name="functionBlock">
    /// The function block to initialize.
    /// </param>
    /// <param name="network">
    /// The network to add the functionBlock to.
    /// </param>
    /// <param name="fbProps">
    /// Property assigment list for the functionBlock.
    /// </param>
    /// <returns>
    /// The conversion result object.
    /// </returns>
    private ConversionMessages InitializeModel(
      SAFfileTypes.FBScaling functionBlock,
      SafetyApplicationLanguage.Network network,
      List<PropertyAssignment> fbProps)
    {
      // Problems are recorded in this object rather than thrown, and the caller reads Failed on
      // the returned instance.
      ConversionMessages conversionMessages = new ConversionMessages();

      // All three null checks run before the first return, so a call with several null arguments
      // reports every one of them in a single result.
      if (functionBlock == null)
        ImportMessages.InvalidArgumentNull(conversionMessages, this.GetType().Name, "functionBlock");
      if (network == null)
        ImportMessages.InvalidArgumentNull(conversionMessages, this.GetType().Name, "network");
      if (fbProps == null)
        ImportMessages.InvalidArgumentNull(conversionMessages, this.GetType().Name, "fbProps");
      // Returning here is what keeps functionBlock.Name and network.Store from being read when an
      // argument is null.
      if (conversionMessages.Failed)
        return conversionMessages;

      // The import info for this source block must already exist. Without it there is no place to
      // record the created element, so the import of this block stops below.
      Tc3XmlImporter.FunctionBlockImportInfo fbInfo = mImportInfos.GetImportInfo(functionBlock);
      if (fbInfo == null)
        ImportMessages.GettingImportInfoObjectFailed(conversionMessages, typeof(Tc3XmlImporter.FunctionBlockImportInfo), functionBlock.Name);
      if (conversionMessages.Failed)
        return conversionMessages;

      // Everything from here works on the model store. Any exception is caught at the end and
      // turned into a critical message, so the method always returns a result.
      try
      {  
        // Set the propertyassignments for the function block.

        // Conversion of SafeDivisionRoundingType to FBRoundingMode
        FBRoundingMode fbRoundingMode = FBRoundingMode.FBRoundingMode_Round;
        // Any rounding type that has no matching FBRoundingMode falls back to Round, so an
        // unknown value never aborts the import.
        if (!TryGetFBRoundingMode(functionBlock.DivisionRounding, out fbRoundingMode))
          fbRoundingMode = FBRoundingMode.FBRoundingMode_Round;
        // The enum is stored in the property assignment as its integer value.
        fbProps.Add(new PropertyAssignment(FBScalingBase.DivisionRoundingDomainPropertyId, (int)fbRoundingMode));

        fbProps.Add(new PropertyAssignment(FBScalingBase.MultiplicationFirstDomainPropertyId, functionBlock.MultiplicationFirst));

        // All property assignments are passed in one constructor call, so fbProps must be complete
        // at this point. Entries the caller already placed in the list are applied together with
        // the ones added above.
        SafetyApplicationLanguage.FBScaling fbScale = new SafetyApplicationLanguage.FBScaling(network.Store, fbProps.ToArray());
        
        // Set the template name, this creates the correct ports.
        FunctionBlockInitializer initializer = new FunctionBlockInitializer();
        // The port lookups below search the ports this call creates, so it has to run before any
        // port handling. Otherwise every FirstOrDefault lookup finds nothing and passes null on.
        initializer.createBlock(fbScale);

        network.FunctionBlocks.Add(fbScale);
        // Storing the element in the import info maps the XML block to its model counterpart.
        fbInfo.ImportedObject = fbScale;

        // Set the port values.
        if (functionBlock.ScalingFactorMulSpecified)
        {
          // Parameter ports are found by fixed number: 5 takes the multiplication factor, 6 the
          // division factor, 7 the offset and 8 the watchdog. The Specified flags follow the
          // XmlSerializer pattern for optional values, so an absent value leaves its port
          // untouched.
          ParameterPort port = fbScale.ParameterPorts.FirstOrDefault(p => p.PortNum == 5);
          conversionMessages.AddMessages(InitializePort(port, (int)functionBlock.ScalingFactorMul));
          // A failed port stops this block at once, but the element has already been added to the
          // network and recorded in the import info by then.
          if (conversionMessages.Failed) return conversionMessages;
        }
        if (functionBlock.ScalingFactorDivSpecified)
        {
          ParameterPort port = fbScale.ParameterPorts.FirstOrDefault(p => p.PortNum == 6);
          conversionMessages.AddMessages(InitializePort(port, (int)functionBlock.ScalingFactorDiv));
          if (conversionMessages.Failed) return conversionMessages;
        }
        if (functionBlock.ScalingOffsetSpecified)
        {
          ParameterPort port = fbScale.ParameterPorts.FirstOrDefault(p => p.PortNum == 7);
          conversionMessages.AddMessages(InitializePort(port, functionBlock.ScalingOffset));
          if (conversionMessages.Failed) return conversionMessages;
        }
        if (functionBlock.WatchdogSpecified)
        {
          ParameterPort port = fbScale.ParameterPorts.FirstOrDefault(p => p.PortNum == 8);
          conversionMessages.AddMessages(InitializePort(port, functionBlock.Watchdog));
          if (conversionMessages.Failed) return conversionMessages;
        }

        // Scaling ports are paired with the port name on the model block rather than a number.
        // Each tuple holds the XML port and the name to search for.
        Tuple<SAFfileTypes.InPort, string>[] inPorts = new Tuple<SAFfileTypes.InPort, string>[]
        {
          new Tuple<SAFfileTypes.InPort, string>(functionBlock.AnalogIn, "AnalogIn"),
        };
        foreach (var inPort in inPorts)
        {
          // If there is no import info or no port with the given name, null reaches
          // InitializePort, which decides how to report it.
          Tc3XmlImporter.InPortImportInfo portImportInfo = mImportInfos.GetImportInfo(inPort.Item1);
          SafetyApplicationLanguage.InPort port = fbScale.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);
          conversionMessages.AddMessages(InitializePort(portImportInfo, port));
          if (conversionMessages.Failed) return conversionMessages;
        }

        // The three out ports are linked in the listed order, and the first failure stops the
        // rest.
        Tuple<SAFfileTypes.OutPort, string>[] outPorts = new Tuple<SAFfileTypes.OutPort, string>[]
        {
          new Tuple<SAFfileTypes.OutPort, string>(functionBlock.Error, "Error"),
          new Tuple<SAFfileTypes.OutPort, string>(functionBlock.StuckAtError, "StuckAtError"),
          new Tuple<SAFfileTypes.OutPort, string>(functionBlock.AnalogOut, "AnalogOut"),
        };
        foreach (var outPort in outPorts)
        {
          Tc3XmlImporter.OutPortImportInfo portImportInfo = mImportInfos.GetImportInfo(outPort.Item1);
          SafetyApplicationLanguage.OutPort port = fbScale.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);
          conversionMessages.AddMessages(InitializePort(portImportInfo, port));
          if (conversionMessages.Failed) return conversionMessages;
        }
      }
      catch (Exception ex)
      {
        // The exception is recorded in the same message object, so messages gathered before it are
        // kept in the result.
        ImportMessages.CriticalExceptionCaught(conversionMessages, ex);
      }

      return conversionMessages;
    }

    /// <summary>
    /// Import a function block of type cam monitor.
    /// </summary>
    /// <param name="functionBlock">
    /// The function block to initialize.
    /// </param>
    /// <param name="network">
    /// The network to add the functionBlock to.
    /// </param>
    /// <param name="fbProps">
    /// Property assigment list for the functionBlock.
    /// </param>
    /// <returns>
    /// The conversion result object.
    /// </returns>
    private ConversionMessages InitializeModel(
      SAFfileTypes.FBCamMonitor functionBlock,
      SafetyApplicationLanguage.Network network,
      List<PropertyAssignment> fbProps)
    {
      // The cam monitor import uses the same message handling and early returns as the scaling
      // import above.
      ConversionMessages conversionMessages = new ConversionMessages();

      if (functionBlock == null)
        ImportMessages.InvalidArgumentNull(conversionMessages, this.GetType().Name, "functionBlock");
      if (network == null)
        ImportMessages.InvalidArgumentNull(conversionMessages, this.GetType().Name, "network");
      if (fbProps == null)
        ImportMessages.InvalidArgumentNull(conversionMessages, this.GetType().Name, "fbProps");
      if (conversionMessages.Failed)
        return conversionMessages;

      // The lookup key is the XML block object itself, so the same instance must have been
      // registered earlier.
      Tc3XmlImporter.FunctionBlockImportInfo fbInfo = mImportInfos.GetImportInfo(functionBlock);
      if (fbInfo == null)
        ImportMessages.GettingImportInfoObjectFailed(conversionMessages, typeof(Tc3XmlImporter.FunctionBlockImportInfo), functionBlock.Name);
      if (conversionMessages.Failed)
        return conversionMessages;
      
      // Cam monitor properties are collected first and applied in the constructor call below.
      try
      {
        // Set the propertyassignments for the function block.

        // Map bool valued "excentricmode" from tc to an enum of FBCamMonitorMode
        FBCamMonitorMode opMode = functionBlock.ExcentricMode ? FBCamMonitorMode.FBOperationMode_Excentric : FBCamMonitorMode.FBOperationMode_Pendulum;
        // Only two modes can come out of the boolean: true gives excentric mode and false gives
        // pendulum mode.
        fbProps.Add(new PropertyAssignment(FBCamMonitorBase.OperationModeDomainPropertyId, (int)opMode));

        // Times, jitter and position change are copied from the XML as they are, with no range
        // checks in this method.
        fbProps.Add(new PropertyAssignment(FBCamMonitorBase.StopDetectionTimeDomainPropertyId,functionBlock.StopDetectionTime));
        fbProps.Add(new PropertyAssignment(FBCamMonitorBase.AllowedPositionJitterDomainPropertyId, functionBlock.AllowedPositionJitter));
        fbProps.Add(new PropertyAssignment(FBCamMonitorBase.MoveDetectionTimeDomainPropertyId,functionBlock.MoveDetectionTime));
        fbProps.Add(new PropertyAssignment(FBCamMonitorBase.MinPositionChangeDomainPropertyId, functionBlock.MinPositionChange));
        fbProps.Add(new PropertyAssignment(FBCamMonitorBase.PressStartDelayTimeDomainPropertyId, functionBlock.PressStartDelayTime));

        // The element takes the operation mode and the five timing and position properties
        // appended above, along with whatever fbProps already held.
        SafetyApplicationLanguage.FBCamMonitor fbCamMon = new SafetyApplicationLanguage.FBCamMonitor(network.Store, fbProps.ToArray());
        
        // Set the template name, this creates the correct ports.
        FunctionBlockInitializer initializer = new FunctionBlockInitializer();
        // Cam monitor ports are matched by number below, so they must exist before the lookups
        // run.
        initializer.createBlock(fbCamMon);

        network.FunctionBlocks.Add(fbCamMon);
        fbInfo.ImportedObject = fbCamMon;

        // Set the port values.
        if (functionBlock.MaxPositionSpecified)
        {
          // Parameter ports 5 and 7 through 13 are set from the XML, and each one only when its
          // Specified flag is true. Port 6 is not assigned in this method.
          ParameterPort port = fbCamMon.ParameterPorts.FirstOrDefault(p => p.PortNum == 5);
          conversionMessages.AddMessages(InitializePort(port, functionBlock.MaxPosition));
          if (conversionMessages.Failed) return conversionMessages;
        }
        if (functionBlock.Tdc1LowerLimitSpecified)
        {
          ParameterPort port = fbCamMon.ParameterPorts.FirstOrDefault(p => p.PortNum == 7);
          conversionMessages.AddMessages(InitializePort(port, functionBlock.Tdc1LowerLimit));
          if (conversionMessages.Failed) return conversionMessages;
        }
        if (functionBlock.Tdc1UpperLimitSpecified)
        {
          ParameterPort port = fbCamMon.ParameterPorts.FirstOrDefault(p => p.PortNum == 8);
          conversionMessages.AddMessages(InitializePort(port, functionBlock.Tdc1UpperLimit));
          if (conversionMessages.Failed) return conversionMessages;
        }
        if (functionBlock.Tdc2LowerLimitSpecified)
        {
          ParameterPort port = fbCamMon.ParameterPorts.FirstOrDefault(p => p.PortNum == 9);
          conversionMessages.AddMessages(InitializePort(port, functionBlock.Tdc2LowerLimit));
          if (conversionMessages.Failed) return conversionMessages;
        }
        if (functionBlock.Tdc2UpperLimitSpecified)
        {
          ParameterPort port = fbCamMon.ParameterPorts.FirstOrDefault(p => p.PortNum == 10);
          conversionMessages.AddMessages(InitializePort(port, functionBlock.Tdc2UpperLimit));
          if (conversionMessages.Failed) return conversionMessages;
        }
        if (functionBlock.BdcLowerLimitSpecified)
        {
          ParameterPort port = fbCamMon.ParameterPorts.FirstOrDefault(p => p.PortNum == 11);
          conversionMessages.AddMessages(InitializePort(port, functionBlock.BdcLowerLimit));
          if (conversionMessages.Failed) return conversionMessages;
        }
        if (functionBlock.BdcUpperLimitSpecified)
        {
          ParameterPort port = fbCamMon.ParameterPorts.FirstOrDefault(p => p.PortNum == 12);
          conversionMessages.AddMessages(InitializePort(port, functionBlock.BduUpperLimit));
          if (conversionMessages.Failed) return conversionMessages;
        }
        if (functionBlock.OverrunMaxSpecified)
        {
          ParameterPort port = fbCamMon.ParameterPorts.FirstOrDefault(p => p.PortNum == 13);
          conversionMessages.AddMessages(InitializePort(port, functionBlock.OverrunMax));
          if (conversionMessages.Failed) return conversionMessages;
        }

        // Cam monitor ports are matched by PortNum, and in ports and out ports are numbered
        // separately. For example, in port 12 is fed by the BDC upper limit input, while out port
        // 12 carries the TDC output.
        Tuple<SAFfileTypes.InPort, int>[] inPorts = new Tuple<SAFfileTypes.InPort, int>[]
        {
          new Tuple<SAFfileTypes.InPort, int>(functionBlock.CamMonitorAutomatic, 2),
          new Tuple<SAFfileTypes.InPort, int>(functionBlock.CamMonitorSettingMode, 3),
          new Tuple<SAFfileTypes.InPort, int>(functionBlock.CamMonitorPosition, 4),
          new Tuple<SAFfileTypes.InPort, int>(functionBlock.CamMonitorReset, 5),
          new Tuple<SAFfileTypes.InPort, int>(functionBlock.CamMonitorPressStarted, 6),
          new Tuple<SAFfileTypes.InPort, int>(functionBlock.CamMonitorTdc1LowerLimit, 7),
          new Tuple<SAFfileTypes.InPort, int>(functionBlock.CamMonitorTdc1UpperLimit, 8),
          new Tuple<SAFfileTypes.InPort, int>(functionBlock.CamMonitorTdc2LowerLimit, 9),
          new Tuple<SAFfileTypes.InPort, int>(functionBlock.CamMonitorTdc2UpperLimit, 10),
          new Tuple<SAFfileTypes.InPort, int>(functionBlock.CamMonitorBdcLowerLimit, 11),
          new Tuple<SAFfileTypes.InPort, int>(functionBlock.CamMonitorBdcUpperLimit, 12),
          new Tuple<SAFfileTypes.InPort, int>(functionBlock.CamMonitorOverrunmax, 13),
          new Tuple<SAFfileTypes.InPort, int>(functionBlock.CamMonitorBackwardsMove, 14),
          new Tuple<SAFfileTypes.InPort, int>(functionBlock.CamMonitorOverrunCam, 15),
          new Tuple<SAFfileTypes.InPort, int>(functionBlock.CamMonitorUpwardCam, 16),
        };
        // Ports are linked in the listed order, from in port 2 to 16, and the loop stops at the
        // first failure.
        foreach (var inPort in inPorts)
        {
          Tc3XmlImporter.InPortImportInfo portImportInfo = mImportInfos.GetImportInfo(inPort.Item1);
          // The number lookup searches only InPorts, so the same number used among the out ports
          // is never confused with it.
          SafetyApplicationLanguage.InPort port = fbCamMon.InPorts.FirstOrDefault(p => p.PortNum == inPort.Item2);
          conversionMessages.AddMessages(InitializePort(portImportInfo, port));
          if (conversionMessages.Failed) return conversionMessages;
        }

        // Out ports 3 and 12 through 17 are linked. Any other out port numbers on the element are
        // left unconnected by this method.
        Tuple<SAFfileTypes.OutPort, int>[] outPorts = new Tuple<SAFfileTypes.OutPort, int>[]
        {
          new Tuple<SAFfileTypes.OutPort, int>(functionBlock.CamMonitorError, 3),
          new Tuple<SAFfileTypes.OutPort, int>(functionBlock.CamMonitorTdc, 12),
          new Tuple<SAFfileTypes.OutPort, int>(functionBlock.CamMonitorBdc, 13),
          new Tuple<SAFfileTypes.OutPort, int>(functionBlock.CamMonitorCamMonOk, 14),
          new Tuple<SAFfileTypes.OutPort, int>(functionBlock.CamMonitorUpwardsMove, 15),
          new Tuple<SAFfileTypes.OutPort, int>(functionBlock.CamMonitorOverrunTdc, 16),
          new Tuple<SAFfileTypes.OutPort, int>(functionBlock.CamMonitorOverrunStop, 17),
        };
        foreach (var outPort in outPorts)
        {
          Tc3XmlImporter.OutPortImportInfo portImportInfo = mImportInfos.GetImportInfo(outPort.Item1);
          // If no out port with this number exists, null is passed on and InitializePort decides
          // the outcome.
          SafetyApplicationLanguage.OutPort port = fbCamMon.OutPorts.FirstOrDefault(p => p.PortNum == outPort.Item2);
          conversionMessages.AddMessages(InitializePort(portImportInfo, port));
          if (conversionMessages.Failed) return conversionMessages;
        }
      }
      catch (Exception ex)
      {
        // Any exception from the store or the port setup is recorded here instead of being
        // rethrown.
        ImportMessages.CriticalExceptionCaught(conversionMessages, ex);
      }

      return conversionMessages;
    }

    /// <summary>
    /// Import a function block of type speed.
    /// </summary>
    /// <param name="functionBlock">
    /// The function block to initialize.
    /// </param>
    /// <param name="network">
    /// The network to add the functionBlock to.
    /// </param>
    /// <param name="fbProps">
    /// Property assigment list for the functionBlock.
    /// </param>
    /// <returns>
    /// The conversion result object.
    /// </returns>
    private ConversionMessages InitializeModel(
      SAFfileTypes.FBSpeed functionBlock,
      SafetyApplicationLanguage.Network network,
      List<PropertyAssignment> fbProps)
    {
      // The speed import follows the same argument checks and message flow as the other two
      // overloads.
      ConversionMessages conversionMessages = new ConversionMessages();

      if (functionBlock == null)
        ImportMessages.InvalidArgumentNull(conversionMessages, this.GetType().Name, "functionBlock");
      if (network == null)
        ImportMessages.InvalidArgumentNull(conversionMessages, this.GetType().Name, "network");
      if (fbProps == null)
        ImportMessages.InvalidArgumentNull(conversionMessages, this.GetType().Name, "fbProps");
      if (conversionMessages.Failed)
        return conversionMessages;

      // The speed block's import info must already be registered, just as for the other blocks.
      Tc3XmlImporter.FunctionBlockImportInfo fbInfo = mImportInfos.GetImportInfo(functionBlock);
      if (fbInfo == null)
        ImportMessages.GettingImportInfoObjectFailed(conversionMessages, typeof(Tc3XmlImporter.FunctionBlockImportInfo), functionBlock.Name);
      if (conversionMessages.Failed)
        return conversionMessages;

      try
      {
        // Overflow is the only property specific to the speed block, and it is added to the
        // caller's list before the element is built.
        fbProps.Add(new PropertyAssignment(FBSpeedBase.OverflowDomainPropertyId, functionBlock.Overflow));

        // The element is created from the complete property list, including Overflow.
        SafetyApplicationLanguage.FBSpeed fbSpeed = new SafetyApplicationLanguage.FBSpeed(network.Store, fbProps.ToArray());
        
        // Set the template name, this creates the correct ports.
        FunctionBlockInitializer initializer = new FunctionBlockInitializer();
        // The Position, Error and Speed lookups below depend on the ports this creates.
        initializer.createBlock(fbSpeed);

        network.FunctionBlocks.Add(fbSpeed);
        // From here the XML speed block maps to the new model element.
        fbInfo.ImportedObject = fbSpeed;

        // Set the port values.
        if (functionBlock.TimeIntervalSpecified)
        {
          // Port 4 takes the time interval, cast to int, and only when the XML marks it as
          // specified.
          ParameterPort port = fbSpeed.ParameterPorts.FirstOrDefault(p => p.PortNum == 4);
          // No Failed check follows this call. A failure here shows up at the Failed check in the
          // first in-port iteration, after the Position port has been handled.
          conversionMessages.AddMessages(InitializePort(port, (int)functionBlock.TimeInterval));
        }

        // The speed block has a single in port, found by the name Position.
        Tuple<SAFfileTypes.InPort, string>[] inPorts = new Tuple<SAFfileTypes.InPort, string>[]
        {
          new Tuple<SAFfileTypes.InPort, string>(functionBlock.Position, "Position"),
        };
        foreach (var inPort in inPorts)
        {
          Tc3XmlImporter.InPortImportInfo portImportInfo = mImportInfos.GetImportInfo(inPort.Item1);
          SafetyApplicationLanguage.InPort port = fbSpeed.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);
          conversionMessages.AddMessages(InitializePort(portImportInfo, port));
          if (conversionMessages.Failed) return conversionMessages;
        }

        // Error and Speed are linked in that order, and the first failure returns.
        Tuple<SAFfileTypes.OutPort, string>[] outPorts = new Tuple<SAFfileTypes.OutPort, string>[]
        {
          new Tuple<SAFfileTypes.OutPort, string>(functionBlock.Error, "Error"),
          new Tuple<SAFfileTypes.OutPort, string>(functionBlock.Speed, "Speed")
        };
        foreach (var outPort in outPorts)
        {
          Tc3XmlImporter.OutPortImportInfo portImportInfo = mImportInfos.GetImportInfo(outPort.Item1);
          SafetyApplicationLanguage.OutPort port = fbSpeed.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);
          conversionMessages.AddMessages(InitializePort(portImportInfo, port));
          if (conversionMessages.Failed) return conversionMessages;
        }
      }
      catch (Exception ex)
      {
        ImportMessages.CriticalExceptionCaught(conversionMessages, ex);
      }

      // The same result object is returned whether the import succeeded, stopped early or caught
      // an exception.
      return conversionMessages;
    }

        #endregion
    }
}
