/*
 * Imports four kinds of function block from the Tc3 XML model into a designer network, with one
 * InitializeModel overload for each kind. Every overload runs the same sequence: validate
 * arguments, look up the XML block's import info, construct the designer block in the network's
 * store from the given property assignments, create its ports with FunctionBlockInitializer, add
 * it to the network, and record it as the import info's ImportedObject. The overloads then copy
 * optional parameters and wire named input and output ports through InitializePort. Messages from
 * every step collect in one ConversionMessages, which is returned early once Failed is set.
 * mImportInfos is the shared lookup from XML objects to their import infos.
 */
using Microsoft.VisualStudio.Modeling;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
	partial class Tc3XmlImporter : ISafetyProjectImporter
	{

        /// <summary>
        /// Handles the load-sensing block. Along with the common steps, it passes the Outside flag
        /// as a constructor property and rebuilds the 25-row load-sensing table.
        /// </summary>
        private ConversionMessages InitializeModel(FBLoadSensing functionBlock, SafetyApplicationLanguage.Network network, List<PropertyAssignment> fbProps)
		{
			// All three null checks run before the first return, so every null argument is
			// reported in a single pass.
			ConversionMessages importMessages = new ConversionMessages();

			if (functionBlock == null)
				ImportMessages.InvalidArgumentNull(importMessages, GetType().Name, "functionBlock");
			if (network == null)
				ImportMessages.InvalidArgumentNull(importMessages, GetType().Name, "network");
			if (fbProps == null)
				ImportMessages.InvalidArgumentNull(importMessages, GetType().Name, "fbProps");
			if (importMessages.Failed)
				return importMessages;

			// ImportedObject is set on this info further down, so a null result is reported here
			// and the method stops before any block is created.
			var funcBlockImportInfo = mImportInfos.GetImportInfo(functionBlock);
			if (funcBlockImportInfo == null)
				ImportMessages.GettingImportInfoObjectFailed(importMessages, typeof(FunctionBlockImportInfo), functionBlock.Name);
			if (importMessages.Failed)
				return importMessages;

			// An exception anywhere below becomes a critical message. Nothing already added to the
			// network is removed in the catch, so a partly initialized block can remain there.
			try
			{
				// overhgive parameters to generated constructor
				fbProps.Add(new PropertyAssignment(FBLoadSensingBase.OutsideDomainPropertyId, functionBlock.Outside));
				// Outside is appended to the caller's fbProps before ToArray, so it is among the
				// constructor's assignments. The caller's list keeps the extra entry afterwards.
				var saFuncBlock = new FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensing(network.Store, fbProps.ToArray());
				// initialize function block - must be called here, because the ports are normally created in the FunctionBlockInitializer.createBlock(FunctionBlock functionBlock) method in the setup process
				new FunctionBlockInitializer().createBlock(saFuncBlock);
				// add function block
				network.FunctionBlocks.Add(saFuncBlock);
				// The block is added to the network and recorded before its ports are wired, so it
				// exists even if port initialization fails later.
				funcBlockImportInfo.ImportedObject = saFuncBlock;

				// Each pair links an XML port to the name of the designer port that createBlock
				// made. The names must match exactly, or the FirstOrDefault lookup below returns
				// null.
				List<Tuple<InPort, string>> searchInPorts = new List<Tuple<InPort, string>>
				{
					new Tuple<InPort, string>(functionBlock.Inactive, "Inactive"),
					new Tuple<InPort, string>(functionBlock.AnalogInX, "AnalogInX"),
					new Tuple<InPort, string>(functionBlock.AnalogInY, "AnalogInY")
				};

				foreach (var inPort in searchInPorts)
				{
					var xmlPortImportInfo = mImportInfos.GetImportInfo(inPort.Item1);
					// This lookup only works after createBlock has run, because the port
					// collections are filled there.
					FenteFen.SALDesigner.SafetyApplicationLanguage.InPort saPort = saFuncBlock.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);
					importMessages.AddMessages(InitializePort(xmlPortImportInfo, saPort));
					// Stops at the first failing port, so the ports later in the list are left
					// unwired.
					if (importMessages.Failed)
						return importMessages;
				}

				List<Tuple<OutPort, string>> searchOutPorts = new List<Tuple<OutPort, string>>
				{
					new Tuple<OutPort, string>(functionBlock.Valid, "Valid"),
					new Tuple<OutPort, string>(functionBlock.Warning, "Warning"),
				};

				foreach (var outPort in searchOutPorts)
				{
					var portImportInfo = mImportInfos.GetImportInfo(outPort.Item1);
					FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort saPort = saFuncBlock.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);
					importMessages.AddMessages(InitializePort(portImportInfo, saPort));
					if (importMessages.Failed)
						return importMessages;
				}

                // When the table is specified, all 25 rows are always created with Index values 1
                // to 25, in order. For example, if the XML has rows with Index 1 and 3, then row 2
                // and rows 4 to 25 get zero for X, Y1, Y2, WY1 and WY2.
                if (functionBlock.LoadSensingTableSpecified)
                {
                    for (int id = 1; id <= 25; id++)
                    {
                        // XML rows whose Index is outside 1 to 25 are ignored. If an Index appears
                        // twice, the first matching row wins.
                        var row = functionBlock.LoadSensingTable.FirstOrDefault(r => r.Index == id);

                        // create PropertyAssignment array for all properties of the row
                        var loadSensingTableRowProperties = new PropertyAssignment[]
                        {
                            new PropertyAssignment(LoadSensingTableRow.IndexDomainPropertyId,  id),
                            new PropertyAssignment(LoadSensingTableRow.XDomainPropertyId,      row != null ? row.X   : 0L),
                            new PropertyAssignment(LoadSensingTableRow.Y1DomainPropertyId,     row != null ? row.Y1  : 0L),
                            new PropertyAssignment(LoadSensingTableRow.Y2DomainPropertyId,     row != null ? row.Y2  : 0L),
                            new PropertyAssignment(LoadSensingTableRow.WY1DomainPropertyId,    row != null ? row.WY1 : 0L),
                            new PropertyAssignment(LoadSensingTableRow.WY2DomainPropertyId,    row != null ? row.WY2 : 0L)
                        };

                        // create a new LoadSensingTableRow and add it to the fb's LoadSensingTableRows
                        var saLoadSensingTableRow = new FenteFen.SALDesigner.SafetyApplicationLanguage.LoadSensingTableRow(network.Store, loadSensingTableRowProperties);
                        // Rows are appended in ascending id order, so their position in
                        // LoadSensingTableRows matches their Index.
                        saFuncBlock.LoadSensingTableRows.Add(saLoadSensingTableRow);
                    }
                }

            }
			catch (Exception e)
			{
				// The exception is recorded as a message rather than rethrown, so the caller
				// learns of it only through the returned messages.
				ImportMessages.CriticalExceptionCaught(importMessages, e);
			}

			// Callers inspect Failed on the returned messages to decide whether the import
			// succeeded.
			return importMessages;
		}

		/// <summary>
		/// Handles the violation counter block. It sets three optional parameter ports by port
		/// number and then wires two inputs and two outputs.
		/// </summary>
		private ConversionMessages InitializeModel(FBViolationCNT functionBlock, SafetyApplicationLanguage.Network network, List<PropertyAssignment> fbProps)
		{
			ConversionMessages importMessages = new ConversionMessages();

			if (functionBlock == null)
				ImportMessages.InvalidArgumentNull(importMessages, GetType().Name, "functionBlock");
			if (network == null)
				ImportMessages.InvalidArgumentNull(importMessages, GetType().Name, "network");
			if (fbProps == null)
				ImportMessages.InvalidArgumentNull(importMessages, GetType().Name, "fbProps");
			if (importMessages.Failed)
				return importMessages;

			var funcBlockImportInfo = mImportInfos.GetImportInfo(functionBlock);
			if (funcBlockImportInfo == null)
				ImportMessages.GettingImportInfoObjectFailed(importMessages, typeof(FunctionBlockImportInfo), functionBlock.Name);
			if (importMessages.Failed)
				return importMessages;

			try
			{
				// overhgive parameters to generated constructor
				var saFuncBlock = new FenteFen.SALDesigner.SafetyApplicationLanguage.FBViolationCNT(network.Store, fbProps.ToArray());
				// initialize function block - must be called here, because the ports are normally created in the FunctionBlockInitializer.createBlock(FunctionBlock functionBlock) method in the setup process
				new FunctionBlockInitializer().createBlock(saFuncBlock);
				// add function block
				network.FunctionBlocks.Add(saFuncBlock);
				funcBlockImportInfo.ImportedObject = saFuncBlock;

				// initialize optional paramter inputs
				if (functionBlock.IncValueSpecified)
				{
					// Parameter ports are found by PortNum rather than by name: IncValue goes to
					// 6, DecValue to 8, CounterLimit to 7. If no port has that number,
					// FirstOrDefault yields null, which is passed on to InitializePort.
					var paramPort = saFuncBlock.ParameterPorts.FirstOrDefault(p => p.PortNum == 6);
					// IncValue is explicitly cast to int to pick the integer InitializePort
					// overload.
					importMessages.AddMessages(InitializePort(paramPort, (int)functionBlock.IncValue));
				}

				// Messages from these parameter ports are not checked right away. A failure here
				// is caught only by the Failed check inside the input-port loop, after that loop
				// has handled its first port.
				if (functionBlock.DecValueSpecified)
				{
					var paramPort = saFuncBlock.ParameterPorts.FirstOrDefault(p => p.PortNum == 8);
					// DecValue is cast to int here in the same way as IncValue.
					importMessages.AddMessages(InitializePort(paramPort, (int)functionBlock.DecValue));
				}

				// CounterLimit is passed without a cast, unlike the other two parameters.
				if (functionBlock.CounterLimitSpecified)
				{
					var paramPort = saFuncBlock.ParameterPorts.FirstOrDefault(p => p.PortNum == 7);
					importMessages.AddMessages(InitializePort(paramPort, functionBlock.CounterLimit));
				}

				// The two input ports are named Input and Enable on the designer block.
				List<Tuple<InPort, string>> searchInPorts = new List<Tuple<InPort, string>>
				{
					new Tuple<InPort, string>(functionBlock.Input, "Input"),
					new Tuple<InPort, string>(functionBlock.Enable, "Enable")
				};

				foreach (var inPort in searchInPorts)
				{
					var xmlPortImportInfo = mImportInfos.GetImportInfo(inPort.Item1);
					FenteFen.SALDesigner.SafetyApplicationLanguage.InPort saPort = saFuncBlock.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);
					importMessages.AddMessages(InitializePort(xmlPortImportInfo, saPort));
					if (importMessages.Failed)
						return importMessages;
				}

				// The two output ports are named InputOK and ActViolationCnt on the designer
				// block.
				List<Tuple<OutPort, string>> searchOutPorts = new List<Tuple<OutPort, string>>
				{
					new Tuple<OutPort, string>(functionBlock.InputOK, "InputOK"),
					new Tuple<OutPort, string>(functionBlock.ActViolationCnt, "ActViolationCnt")
				};

				foreach (var outPort in searchOutPorts)
				{
					var portImportInfo = mImportInfos.GetImportInfo(outPort.Item1);
					FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort saPort = saFuncBlock.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);
					importMessages.AddMessages(InitializePort(portImportInfo, saPort));
					if (importMessages.Failed)
						return importMessages;
				}
			}
			catch (Exception e)
			{
				// Any exception is recorded as a critical message instead of propagating.
				ImportMessages.CriticalExceptionCaught(importMessages, e);
			}

			return importMessages;
		}

		/// <summary>
		/// Handles the SLI block. The optional positive and negative limits go to parameter ports 6
		/// and 7, then two inputs and three outputs are wired.
		/// </summary>
		private ConversionMessages InitializeModel(FBSLI functionBlock, SafetyApplicationLanguage.Network network, List<PropertyAssignment> fbProps)
		{
			ConversionMessages importMessages = new ConversionMessages();

			if (functionBlock == null)
				ImportMessages.InvalidArgumentNull(importMessages, GetType().Name, "functionBlock");
			if (network == null)
				ImportMessages.InvalidArgumentNull(importMessages, GetType().Name, "network");
			if (fbProps == null)
				ImportMessages.InvalidArgumentNull(importMessages, GetType().Name, "fbProps");
			if (importMessages.Failed)
				return importMessages;

			var funcBlockImportInfo = mImportInfos.GetImportInfo(functionBlock);
			if (funcBlockImportInfo == null)
				ImportMessages.GettingImportInfoObjectFailed(importMessages, typeof(FunctionBlockImportInfo), functionBlock.Name);
			if (importMessages.Failed)
				return importMessages;

			try
			{
				// overhgive parameters to generated constructor
				var saFuncBlock = new FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI(network.Store, fbProps.ToArray());
				// initialize function block - must be called here, because the ports are normally created in the FunctionBlockInitializer.createBlock(FunctionBlock functionBlock) method in the setup process
				new FunctionBlockInitializer().createBlock(saFuncBlock);
				// add function block
				network.FunctionBlocks.Add(saFuncBlock);
				funcBlockImportInfo.ImportedObject = saFuncBlock;

				// initialize optional parameter inputs
				if (functionBlock.LimitPosSpecified)
				{
					// LimitPos goes to the parameter port with PortNum 6, passed without a cast.
					var paramPort = saFuncBlock.ParameterPorts.FirstOrDefault(p => p.PortNum == 6);
					importMessages.AddMessages(InitializePort(paramPort, functionBlock.LimitPos));
				}

				if (functionBlock.LimitNegSpecified)
				{
					// LimitNeg goes to PortNum 7. As in the other overloads, its messages are
					// checked for failure only inside the next loop.
					var paramPort = saFuncBlock.ParameterPorts.FirstOrDefault(p => p.PortNum == 7);
					importMessages.AddMessages(InitializePort(paramPort, functionBlock.LimitNeg));
				}

				List<Tuple<InPort, string>> searchInPorts = new List<Tuple<InPort, string>>
				{
					new Tuple<InPort, string>(functionBlock.SLI, "SLI"),
					new Tuple<InPort, string>(functionBlock.Position, "Position")
				};

				foreach (var inPort in searchInPorts)
				{
					var xmlPortImportInfo = mImportInfos.GetImportInfo(inPort.Item1);
					FenteFen.SALDesigner.SafetyApplicationLanguage.InPort saPort = saFuncBlock.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);
					importMessages.AddMessages(InitializePort(xmlPortImportInfo, saPort));
					if (importMessages.Failed)
						return importMessages;
				}

				// The output ports are named Error, SLIActive and PositionDiff on the designer
				// block.
				List<Tuple<OutPort, string>> searchOutPorts = new List<Tuple<OutPort, string>>
				{
					new Tuple<OutPort, string>(functionBlock.Error, "Error"),	
					new Tuple<OutPort, string>(functionBlock.SLIActive, "SLIActive"),	
					new Tuple<OutPort, string>(functionBlock.PositionDiff, "PositionDiff")
				};

				foreach (var outPort in searchOutPorts)
				{
					var portImportInfo = mImportInfos.GetImportInfo(outPort.Item1);
					FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort saPort = saFuncBlock.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);
					importMessages.AddMessages(InitializePort(portImportInfo, saPort));
					if (importMessages.Failed)
						return importMessages;
				}
			}
			catch (Exception e)
			{
				// Exceptions are turned into a critical message the same way as in the other
				// overloads.
				ImportMessages.CriticalExceptionCaught(importMessages, e);
			}

			return importMessages;
		}

		/// <summary>
		/// Handles the SLI2 block. It repeats the SLI steps, also copies two optional boolean-style
		/// settings directly onto the block, and wires the extra BelowMin and AboveMax outputs.
		/// </summary>
		private ConversionMessages InitializeModel(FBSLI2 functionBlock, SafetyApplicationLanguage.Network network, List<PropertyAssignment> fbProps)
		{
			ConversionMessages importMessages = new ConversionMessages();

			if (functionBlock == null)
				ImportMessages.InvalidArgumentNull(importMessages, GetType().Name, "functionBlock");
			if (network == null)
				ImportMessages.InvalidArgumentNull(importMessages, GetType().Name, "network");
			if (fbProps == null)
				ImportMessages.InvalidArgumentNull(importMessages, GetType().Name, "fbProps");
			if (importMessages.Failed)
				return importMessages;

			var funcBlockImportInfo = mImportInfos.GetImportInfo(functionBlock);
			if (funcBlockImportInfo == null)
				ImportMessages.GettingImportInfoObjectFailed(importMessages, typeof(FunctionBlockImportInfo), functionBlock.Name);
			if (importMessages.Failed)
				return importMessages;

			try
			{
				// overhgive parameters to generated constructor
				var saFuncBlock = new FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2(network.Store, fbProps.ToArray());
				// initialize function block - must be called here, because the ports are normally created in the FunctionBlockInitializer.createBlock(FunctionBlock functionBlock) method in the setup process
				new FunctionBlockInitializer().createBlock(saFuncBlock);
				// add function block
				network.FunctionBlocks.Add(saFuncBlock);
				funcBlockImportInfo.ImportedObject = saFuncBlock;

				// These two settings are assigned as properties after construction, not through
				// fbProps. When a setting is not specified, the block keeps whatever value it got
				// at construction.
				if (functionBlock.OverflowAllowedSpecified)
				{
					saFuncBlock.OverflowAllowed = functionBlock.OverflowAllowed;
				}

				if (functionBlock.ExceededSupportSpecified)
				{
					saFuncBlock.ExceededSupport = functionBlock.ExceededSupport;
				}

				// initialize optional parameter inputs
				if (functionBlock.LimitPosSpecified)
				{
					// The same parameter-port mapping as the SLI block is used: LimitPos goes to
					// PortNum 6.
					var paramPort = saFuncBlock.ParameterPorts.FirstOrDefault(p => p.PortNum == 6);
					importMessages.AddMessages(InitializePort(paramPort, functionBlock.LimitPos));
				}

				if (functionBlock.LimitNegSpecified)
				{
					// LimitNeg goes to PortNum 7.
					var paramPort = saFuncBlock.ParameterPorts.FirstOrDefault(p => p.PortNum == 7);
					importMessages.AddMessages(InitializePort(paramPort, functionBlock.LimitNeg));
				}

				List<Tuple<InPort, string>> searchInPorts = new List<Tuple<InPort, string>>
				{
					new Tuple<InPort, string>(functionBlock.SLI, "SLI"),
					new Tuple<InPort, string>(functionBlock.Position, "Position")
				};

				foreach (var inPort in searchInPorts)
				{
					var xmlPortImportInfo = mImportInfos.GetImportInfo(inPort.Item1);
					FenteFen.SALDesigner.SafetyApplicationLanguage.InPort saPort = saFuncBlock.InPorts.FirstOrDefault(p => p.PortName == inPort.Item2);
					importMessages.AddMessages(InitializePort(xmlPortImportInfo, saPort));
					if (importMessages.Failed)
						return importMessages;
				}

				// Five outputs are wired here, in list order. A failure stops the loop before the
				// remaining entries are handled.
				List<Tuple<OutPort, string>> searchOutPorts = new List<Tuple<OutPort, string>>
				{
					new Tuple<OutPort, string>(functionBlock.Error, "Error"),	
					new Tuple<OutPort, string>(functionBlock.SLIActive, "SLIActive"),	
					new Tuple<OutPort, string>(functionBlock.BelowMin, "BelowMin"),	
					new Tuple<OutPort, string>(functionBlock.AboveMax, "AboveMax"),
					new Tuple<OutPort, string>(functionBlock.PositionDiff, "PositionDiff")
					
				};

				foreach (var outPort in searchOutPorts)
				{
					var portImportInfo = mImportInfos.GetImportInfo(outPort.Item1);
					FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort saPort = saFuncBlock.OutPorts.FirstOrDefault(p => p.PortName == outPort.Item2);
					importMessages.AddMessages(InitializePort(portImportInfo, saPort));
					if (importMessages.Failed)
						return importMessages;
				}
			}
			catch (Exception e)
			{
				// Exceptions are recorded here as a critical message, and the collected messages
				// are returned just below.
				ImportMessages.CriticalExceptionCaught(importMessages, e);
			}

			return importMessages;
		}
    }
}
