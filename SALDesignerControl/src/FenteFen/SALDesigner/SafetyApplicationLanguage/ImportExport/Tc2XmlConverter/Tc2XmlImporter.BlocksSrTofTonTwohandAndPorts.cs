/*
 * Builds designer model objects from deserialized TwinSAFE export data. For SR, TOF, TON and
 * two-hand blocks it finds each block variable by its fixed Id and the designer port by its name.
 * It copies the port's safety application and the alias found in the exported links onto the
 * variable, then passes the variable's import info and the port to InitializePort or
 * InitializePorts. Those methods record the imported object, register the alias usage, and apply
 * activation, contact and two-channel settings through IInPortSettings. The remaining methods
 * create networks and route exported links to mapping methods, using the shared mImportInfos,
 * mExported, mTwinSafeGroups and mMakeContactDeactivatePorts. Every step returns
 * ConversionMessages, and callers stop at the first result whose Failed is set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
	internal partial class Tc2XmlImporter : ISafetyProjectImporter
	{
		/// <summary>
		/// Binds the SR block's Set input (var Id 1), Reset input (var Id 2) and SrOut output (var
		/// Id 4) to the ports of the same names on fbSr.
		/// </summary>
		private ConversionMessages InitializeModel(FBSr fbSr, FB functionBlock)
		{
			ConversionMessages conversionMessages = new ConversionMessages();
			try
			{
				// The query is deferred, so every later First re-enumerates the children. If no
				// var has the requested Id, First throws, and the catch below reports a critical
				// exception.
				IEnumerable<Var> vars = from x in functionBlock.Vars.Children.OfType<Var>()
				select x;
				Tuple<Var, string>[] inputs = new Tuple<Var, string>[]
				{
					new Tuple<Var, string>(vars.First((Var x) => x.Id == 1), "Set"),
					new Tuple<Var, string>(vars.First((Var x) => x.Id == 2), "Reset")
				};
				for (int i = 0; i < inputs.Length; i++)
				{
					Tuple<Var, string> input = inputs[i];
					// FirstOrDefault yields null when no port has this name. The next line then
					// dereferences it and throws, which ends up as a critical message rather than
					// the null-argument message from InitializePort.
					InPort inPort = (from InPort p in fbSr.InPorts
					where p.PortName == input.Item2
					select p).FirstOrDefault<InPort>();
					// The safety application and alias are set on the var before GetImportInfo
					// runs, so the import info is fetched for a var that already carries them.
					input.Item1.SafetyApplication = inPort.FunctionBlockBase.Network.SafetyApplication;
					input.Item1.Alias = this.GetAssignedVariable(input.Item1);
					Tc2XmlImporter.InPortImportInfo inImportInfo = this.mImportInfos.GetImportInfo(input.Item1);
					conversionMessages.AddMessages(this.InitializePort(inImportInfo, inPort));
					// Stops at the first input that fails. Ports handled before that keep whatever
					// settings were already applied to them.
					if (conversionMessages.Failed)
					{
						return conversionMessages;
					}
				}
				OutPort outPort = (from OutPort p in fbSr.OutPorts
				where p.PortName == "SrOut"
				select p).FirstOrDefault<OutPort>();
				// Var Id 4 is the SR output. It is looked up again for each use because vars is a
				// query rather than a list.
				vars.First((Var x) => x.Id == 4).SafetyApplication = outPort.FunctionBlockBase.Network.SafetyApplication;
				vars.First((Var x) => x.Id == 4).Alias = this.GetAssignedVariable(vars.First((Var x) => x.Id == 4));
				Tc2XmlImporter.OutPortImportInfo outImportInfo = this.mImportInfos.GetImportInfo(vars.First((Var x) => x.Id == 4), false);
				conversionMessages.AddMessages(this.InitializePort(outImportInfo, outPort));
				if (conversionMessages.Failed)
				{
					return conversionMessages;
				}
			}
			catch (Exception exc)
			{
				ImportMessages.CriticalExceptionCaught(conversionMessages, exc);
			}
			return conversionMessages;
		}
		/// <summary>
		/// Imports a TOF block: its delay parameter on parameter port 4, the TofIn input from var
		/// Id 1, and the TofOut output from var Id 4.
		/// </summary>
		private ConversionMessages InitializeModel(FBTof fbTof, FB functionBlock)
		{
			ConversionMessages conversionMessages = new ConversionMessages();
			try
			{
				// Reads the fourteenth ByteCubeData child and keeps its low 16 bits as tenths. For
				// example, a DataVal of 65586 masked with 65535 gives 50, and 50 × 0.1 becomes the
				// string "5.0". ElementAt throws if the block has fewer than 14 such children.
				int rawTiming = Convert.ToInt32(functionBlock.Children.OfType<ByteCubeData>().ElementAt(13).Data.DataVal) & 65535;
				// A missing parameter port gives null here, which InitializePort reports as an
				// invalid null argument. In that case the in and out ports are not bound.
				ParameterPort parameterPort = fbTof.ParameterPorts.FirstOrDefault((ParameterPort p) => p.PortNum == 4);
				conversionMessages.AddMessages(this.InitializePort(parameterPort, (double)rawTiming * 0.1));
				if (conversionMessages.Failed)
				{
					return conversionMessages;
				}
				IEnumerable<Var> vars = from x in functionBlock.Vars.Children.OfType<Var>()
				select x;
				InPort inPort = (from InPort p in fbTof.InPorts
				where p.PortName == "TofIn"
				select p).FirstOrDefault<InPort>();
				vars.First((Var x) => x.Id == 1).SafetyApplication = inPort.FunctionBlockBase.Network.SafetyApplication;
				vars.First((Var x) => x.Id == 1).Alias = this.GetAssignedVariable(vars.First((Var x) => x.Id == 1));
				Tc2XmlImporter.InPortImportInfo inImportInfo = this.mImportInfos.GetImportInfo(vars.First((Var x) => x.Id == 1));
				conversionMessages.AddMessages(this.InitializePort(inImportInfo, inPort));
				if (conversionMessages.Failed)
				{
					return conversionMessages;
				}
				OutPort outPort = (from OutPort p in fbTof.OutPorts
				where p.PortName == "TofOut"
				select p).FirstOrDefault<OutPort>();
				vars.First((Var x) => x.Id == 4).SafetyApplication = outPort.FunctionBlockBase.Network.SafetyApplication;
				vars.First((Var x) => x.Id == 4).Alias = this.GetAssignedVariable(vars.First((Var x) => x.Id == 4));
				Tc2XmlImporter.OutPortImportInfo outImportInfo = this.mImportInfos.GetImportInfo(vars.First((Var x) => x.Id == 4), false);
				conversionMessages.AddMessages(this.InitializePort(outImportInfo, outPort));
				if (conversionMessages.Failed)
				{
					return conversionMessages;
				}
			}
			catch (Exception exc)
			{
				ImportMessages.CriticalExceptionCaught(conversionMessages, exc);
			}
			return conversionMessages;
		}
		/// <summary>
		/// Imports a TON block the same way as the TOF overload: low 16 bits of the fourteenth
		/// ByteCubeData value as tenths on parameter port 4, TonIn from var Id 1, TonOut from var
		/// Id 4.
		/// </summary>
		private ConversionMessages InitializeModel(FBTon fbTon, FB functionBlock)
		{
			ConversionMessages conversionMessages = new ConversionMessages();
			try
			{
				// Same decoding as for TOF. For example, a masked value of 30 is written as "3.0".
				int rawTiming = Convert.ToInt32(functionBlock.Children.OfType<ByteCubeData>().ElementAt(13).Data.DataVal) & 65535;
				ParameterPort parameterPort = fbTon.ParameterPorts.FirstOrDefault((ParameterPort p) => p.PortNum == 4);
				conversionMessages.AddMessages(this.InitializePort(parameterPort, (double)rawTiming * 0.1));
				if (conversionMessages.Failed)
				{
					return conversionMessages;
				}
				IEnumerable<Var> vars = from x in functionBlock.Vars.Children.OfType<Var>()
				select x;
				InPort inPort = (from InPort p in fbTon.InPorts
				where p.PortName == "TonIn"
				select p).FirstOrDefault<InPort>();
				vars.First((Var x) => x.Id == 1).SafetyApplication = inPort.FunctionBlockBase.Network.SafetyApplication;
				vars.First((Var x) => x.Id == 1).Alias = this.GetAssignedVariable(vars.First((Var x) => x.Id == 1));
				Tc2XmlImporter.InPortImportInfo inImportInfo = this.mImportInfos.GetImportInfo(vars.First((Var x) => x.Id == 1));
				conversionMessages.AddMessages(this.InitializePort(inImportInfo, inPort));
				if (conversionMessages.Failed)
				{
					return conversionMessages;
				}
				OutPort outPort = (from OutPort p in fbTon.OutPorts
				where p.PortName == "TonOut"
				select p).FirstOrDefault<OutPort>();
				vars.First((Var x) => x.Id == 4).SafetyApplication = outPort.FunctionBlockBase.Network.SafetyApplication;
				vars.First((Var x) => x.Id == 4).Alias = this.GetAssignedVariable(vars.First((Var x) => x.Id == 4));
				Tc2XmlImporter.OutPortImportInfo outImportInfo = this.mImportInfos.GetImportInfo(vars.First((Var x) => x.Id == 4), false);
				conversionMessages.AddMessages(this.InitializePort(outImportInfo, outPort));
				if (conversionMessages.Failed)
				{
					return conversionMessages;
				}
			}
			catch (Exception exc)
			{
				ImportMessages.CriticalExceptionCaught(conversionMessages, exc);
			}
			return conversionMessages;
		}
		/// <summary>
		/// Imports a two-hand block. It sets the timing on parameter port 7, binds two master/slave
		/// input pairs (var Ids 1/2 and 3/4), then binds the Error output (var Id 5) and the
		/// TwoHandOut output (var Id 6).
		/// </summary>
		private ConversionMessages InitializeModel(FBTwohand fbTwohand, FB functionBlock)
		{
			ConversionMessages conversionMessages = new ConversionMessages();
			try
			{
				// The shift runs before the mask, so this takes bits 16 to 23. For example, a
				// DataVal of 327680 shifts to 5, stays 5 after the mask, and times 10 gives 50,
				// which the int overload writes as "50".
				int rawTiming = Convert.ToInt32(functionBlock.Children.OfType<ByteCubeData>().ElementAt(13).Data.DataVal) >> 16 & 255;
				ParameterPort parameterPort = fbTwohand.ParameterPorts.FirstOrDefault((ParameterPort p) => p.PortNum == 7);
				conversionMessages.AddMessages(this.InitializePort(parameterPort, rawTiming * 10));
				if (conversionMessages.Failed)
				{
					return conversionMessages;
				}
				IEnumerable<Var> vars = from x in functionBlock.Vars.Children.OfType<Var>()
				select x;
				// In each tuple, Item1 and Item2 are the master var and its port name, Item3 and
				// Item4 are the slave var and its port name. Item5 holds the master var's
				// DiscTime, and Item6 is true only when that DiscTime is specified and positive.
				Tuple<Var, string, Var, string, int, bool>[] inputPairs = new Tuple<Var, string, Var, string, int, bool>[]
				{
					new Tuple<Var, string, Var, string, int, bool>(vars.First((Var x) => x.Id == 1), "TwoHand1", vars.First((Var x) => x.Id == 2), "TwoHand2", vars.First((Var x) => x.Id == 1).DiscTime, vars.First((Var x) => x.Id == 1).DiscTimeSpecified && vars.First((Var x) => x.Id == 1).DiscTime > 0),
					new Tuple<Var, string, Var, string, int, bool>(vars.First((Var x) => x.Id == 3), "TwoHand3", vars.First((Var x) => x.Id == 4), "TwoHand4", vars.First((Var x) => x.Id == 3).DiscTime, vars.First((Var x) => x.Id == 3).DiscTimeSpecified && vars.First((Var x) => x.Id == 3).DiscTime > 0)
				};
				int pairFirstId = 1;
				Tuple<Var, string, Var, string, int, bool>[] pairs = inputPairs;
				int i = 0;
				while (i < pairs.Length)
				{
					Tuple<Var, string, Var, string, int, bool> pair = pairs[i];
					// The master and slave ports are looked up separately. Either one missing
					// makes the following dereference throw into the catch.
					InPort masterInPort = (from InPort p in fbTwohand.InPorts
					where p.PortName == pair.Item2
					select p).FirstOrDefault<InPort>();
					pair.Item1.SafetyApplication = masterInPort.FunctionBlockBase.Network.SafetyApplication;
					pair.Item1.Alias = this.GetAssignedVariable(pair.Item1);
					Tc2XmlImporter.InPortImportInfo masterImportInfo = this.mImportInfos.GetImportInfo(pair.Item1);
					InPort slaveInPort = (from InPort p in fbTwohand.InPorts
					where p.PortName == pair.Item4
					select p).FirstOrDefault<InPort>();
					pair.Item3.SafetyApplication = slaveInPort.FunctionBlockBase.Network.SafetyApplication;
					pair.Item3.Alias = this.GetAssignedVariable(pair.Item3);
					Tc2XmlImporter.InPortImportInfo slaveImportInfo = this.mImportInfos.GetImportInfo(pair.Item3);
					// Both ports of the pair go through InitializePorts, which decides whether the
					// master port switches to two-channel mode with a discrepancy time.
					conversionMessages.AddMessages(this.InitializePorts(masterImportInfo, masterInPort, slaveImportInfo, slaveInPort));
					if (conversionMessages.Failed)
					{
						return conversionMessages;
					}
					pairFirstId += 2;
					i++;
				}
				// Outputs are bound only after both input pairs succeed. Each output goes through
				// the out-port InitializePort, which only records the port and registers its
				// alias.
				Tuple<Var, string>[] outputs = new Tuple<Var, string>[]
				{
					new Tuple<Var, string>(vars.First((Var x) => x.Id == 5), "Error"),
					new Tuple<Var, string>(vars.First((Var x) => x.Id == 6), "TwoHandOut")
				};
				for (i = 0; i < outputs.Length; i++)
				{
					Tuple<Var, string> output = outputs[i];
					OutPort outPort = (from OutPort p in fbTwohand.OutPorts
					where p.PortName == output.Item2
					select p).FirstOrDefault<OutPort>();
					output.Item1.SafetyApplication = outPort.FunctionBlockBase.Network.SafetyApplication;
					output.Item1.Alias = this.GetAssignedVariable(output.Item1);
					Tc2XmlImporter.OutPortImportInfo outImportInfo = this.mImportInfos.GetImportInfo(output.Item1, false);
					conversionMessages.AddMessages(this.InitializePort(outImportInfo, outPort));
					if (conversionMessages.Failed)
					{
						return conversionMessages;
					}
				}
			}
			catch (Exception exc)
			{
				ImportMessages.CriticalExceptionCaught(conversionMessages, exc);
			}
			return conversionMessages;
		}
		/// <summary>
		/// Returns the alias of the first IO_Connection or Standard link in mExported whose OwnerId
		/// matches the block two parents above the var (Var, then Vars, then FB) and whose
		/// OwnerVarId matches the var's Id. Returns string.Empty when no link matches. If the
		/// grandparent is not an FB, the cast gives null and reading Id throws.
		/// </summary>
		private string GetAssignedVariable(Var var)
		{
			int ownerId = (var.Parent.Parent as FB).Id;
			int ownerVarId = var.Id;
			foreach (Link link in this.mExported.LinksInformation)
			{
				if (link.KindOfLink == KindOfLink.IO_Connection || link.KindOfLink == KindOfLink.Standard)
				{
					if (link.OwnerId == ownerId && link.OwnerVarId == ownerVarId)
					{
						return link.Alias;
					}
				}
			}
			return string.Empty;
		}
		/// <summary>
		/// Creates a Network element in the safety application's store from an exported FBs node,
		/// adds it to the application's networks, and stores it as the import info's
		/// ImportedObject.
		/// </summary>
		private ConversionMessages InitializeModel(FBs network, SafetyApplication safetyApplication)
		{
			ConversionMessages conversionMessages = new ConversionMessages();
			// Both arguments are checked before returning, so a call with two nulls reports two
			// messages.
			if (network == null)
			{
				ImportMessages.InvalidArgumentNull(conversionMessages, this.GetType().Name, "network");
			}
			if (safetyApplication == null)
			{
				ImportMessages.InvalidArgumentNull(conversionMessages, this.GetType().Name, "safetyApplication");
			}
			if (conversionMessages.Failed)
			{
				return conversionMessages;
			}
			try
			{
				Tc2XmlImporter.NetworkImportInfo importInfo = this.mImportInfos.GetImportInfo(network);
				if (importInfo == null)
				{
					// Only network.Name is used for this message. The import info itself is null
					// at this point.
					ImportMessages.GettingImportInfoObjectFailed(conversionMessages, typeof(Tc2XmlImporter.NetworkImportInfo), network.Name);
				}
				if (conversionMessages.Failed)
				{
					return conversionMessages;
				}
				List<PropertyAssignment> list = new List<PropertyAssignment>();
				// The order id is set only when the export specified one. The explicit short cast
				// keeps just the low 16 bits of larger ids.
				if (network.IdSpecified)
				{
					list.Add(new PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.Network.NetworkOrderIdDomainPropertyId, (short)network.Id));
				}
				// The element name and the network name both come from the import info, not
				// directly from the FBs node.
				list.Add(new PropertyAssignment(NamedElement.NameDomainPropertyId, importInfo.Name));
				list.Add(new PropertyAssignment(FenteFen.SALDesigner.SafetyApplicationLanguage.Network.NetworkNameDomainPropertyId, importInfo.Name));
				Network network2 = new Network(safetyApplication.Store, list.ToArray());
				safetyApplication.Networks.Add(network2);
				importInfo.ImportedObject = network2;
				return conversionMessages;
			}
			catch (Exception exc)
			{
				ImportMessages.CriticalExceptionCaught(conversionMessages, exc);
			}
			return conversionMessages;
		}
		/// <summary>
		/// Binds one input port. It records the port on the import info, registers the alias usage,
		/// and applies the activation and contact settings read from the export.
		/// </summary>
		private ConversionMessages InitializePort(Tc2XmlImporter.InPortImportInfo inPortImportInfo, InPort inPortImported)
		{
			ConversionMessages conversionMessages = new ConversionMessages();
			if (inPortImportInfo == null)
			{
				ImportMessages.InvalidArgumentNull(conversionMessages, this.GetType().Name, "inPortImportInfo");
			}
			if (conversionMessages.Failed)
			{
				return conversionMessages;
			}
			// ImportedObject must be set before SetInPortSettings runs, because that method reads
			// the port back from the import info.
			if (inPortImportInfo != null && inPortImported != null)
			{
				inPortImportInfo.ImportedObject = inPortImported;
			}
			if (inPortImported == null)
			{
				ImportMessages.InvalidArgumentNull(conversionMessages, this.GetType().Name, "inPortImported");
			}
			if (conversionMessages.Failed)
			{
				return conversionMessages;
			}
			try
			{
				// Alias usage is registered only when the export carried an alias for this port.
				if (inPortImportInfo.AliasSpecified)
				{
					inPortImported.SafetyApplication.AddVariableUsage(inPortImportInfo.Alias, inPortImported);
				}
				bool activate;
				bool makeContact;
				bool twoChannel;
				int discTime;
				conversionMessages.AddMessages(this.GetInPortSettings(inPortImportInfo, out activate, out makeContact, out twoChannel, out discTime));
				// A lone input port cannot take two-channel mode, so a two-channel setting only
				// produces a CannotActivateTwoChannelMode message. Activation and contact settings
				// are still applied afterwards.
				if (twoChannel)
				{
					ImportMessages.CannotActivateTwoChannelMode(conversionMessages, inPortImported.PortName);
				}
				conversionMessages.AddMessages(this.SetInPortSettings(inPortImportInfo, activate, makeContact));
			}
			catch (Exception exc)
			{
				ImportMessages.CriticalExceptionCaught(conversionMessages, exc);
			}
			return conversionMessages;
		}
		/// <summary>
		/// Binds one output port. A null import info is tolerated: the port is then neither
		/// recorded nor given an alias usage, and the result holds no message.
		/// </summary>
		private ConversionMessages InitializePort(Tc2XmlImporter.OutPortImportInfo outPortImportInfo, OutPort outPortImported)
		{
			ConversionMessages conversionMessages = new ConversionMessages();
			if (outPortImportInfo != null && outPortImported != null)
			{
				outPortImportInfo.ImportedObject = outPortImported;
			}
			if (outPortImported == null)
			{
				ImportMessages.InvalidArgumentNull(conversionMessages, this.GetType().Name, "outPortImported");
			}
			if (conversionMessages.Failed)
			{
				return conversionMessages;
			}
			if (outPortImportInfo != null && outPortImportInfo.AliasSpecified)
			{
				outPortImported.SafetyApplication.AddVariableUsage(outPortImportInfo.Alias, outPortImported);
			}
			return conversionMessages;
		}
		/// <summary>
		/// XmlConvert writes the integer without culture formatting, for example 50 becomes "50".
		/// </summary>
		private ConversionMessages InitializePort(ParameterPort parameterPort, int value)
		{
			return this.InitializePort(parameterPort, XmlConvert.ToString(value));
		}
		/// <summary>
		/// Formats with exactly one decimal using the invariant culture, so the separator is always
		/// a dot. For example, 5 becomes "5.0" and 12.34 becomes "12.3".
		/// </summary>
		private ConversionMessages InitializePort(ParameterPort parameterPort, double value)
		{
			return this.InitializePort(parameterPort, string.Format(CultureInfo.InvariantCulture, "{0:0.0}", new object[]
			{
				value
			}));
		}
		/// <summary>
		/// Writes the text to the port's Timing property. All null checks are reported before the
		/// method returns without writing anything.
		/// </summary>
		private ConversionMessages InitializePort(ParameterPort parameterPort, string value)
		{
			ConversionMessages conversionMessages = new ConversionMessages();
			if (parameterPort == null)
			{
				ImportMessages.InvalidArgumentNull(conversionMessages, this.GetType().Name, "parameterPort");
			}
			if (value == null)
			{
				ImportMessages.InvalidArgumentNull(conversionMessages, this.GetType().Name, "value");
			}
			if (conversionMessages.Failed)
			{
				return conversionMessages;
			}
			parameterPort.Timing = value;
			return conversionMessages;
		}
		/// <summary>
		/// Binds a master/slave input pair. Single-channel settings are applied to each port first;
		/// after that, two-channel mode may be switched on for the master port.
		/// </summary>
		private ConversionMessages InitializePorts(Tc2XmlImporter.InPortImportInfo masterImportInfo, InPort masterImported, Tc2XmlImporter.InPortImportInfo slaveImportInfo, InPort slaveImported)
		{
			ConversionMessages conversionMessages = new ConversionMessages();
			// Each import info records its port as soon as both are present, even when the null
			// checks below then fail for the other pair member.
			if (masterImportInfo != null && masterImported != null)
			{
				masterImportInfo.ImportedObject = masterImported;
			}
			if (slaveImportInfo != null && slaveImported != null)
			{
				slaveImportInfo.ImportedObject = slaveImported;
			}
			if (masterImported == null)
			{
				ImportMessages.InvalidArgumentNull(conversionMessages, this.GetType().Name, "masterImported");
			}
			if (slaveImported == null)
			{
				ImportMessages.InvalidArgumentNull(conversionMessages, this.GetType().Name, "slaveImported");
			}
			if (masterImportInfo == null)
			{
				ImportMessages.InvalidArgumentNull(conversionMessages, this.GetType().Name, "masterImportInfo");
			}
			if (slaveImportInfo == null)
			{
				ImportMessages.InvalidArgumentNull(conversionMessages, this.GetType().Name, "slaveImportInfo");
			}
			if (conversionMessages.Failed)
			{
				return conversionMessages;
			}
			try
			{
				if (masterImportInfo.AliasSpecified)
				{
					masterImported.SafetyApplication.AddVariableUsage(masterImportInfo.Alias, masterImported);
				}
				if (slaveImportInfo.AliasSpecified)
				{
					slaveImported.SafetyApplication.AddVariableUsage(slaveImportInfo.Alias, slaveImported);
				}
				bool masterActivate;
				bool masterMakeContact;
				bool masterTwoChannel;
				int masterDiscTime;
				// Both ports' settings are read before either is written. GetInPortSettings may
				// add a port to mMakeContactDeactivatePorts.
				conversionMessages.AddMessages(this.GetInPortSettings(masterImportInfo, out masterActivate, out masterMakeContact, out masterTwoChannel, out masterDiscTime));
				bool slaveActivate;
				bool slaveMakeContact;
				bool slaveTwoChannel;
				int slaveDiscTime;
				conversionMessages.AddMessages(this.GetInPortSettings(slaveImportInfo, out slaveActivate, out slaveMakeContact, out slaveTwoChannel, out slaveDiscTime));
				conversionMessages.AddMessages(this.SetInPortSettings(masterImportInfo, masterActivate, masterMakeContact));
				conversionMessages.AddMessages(this.SetInPortSettings(slaveImportInfo, slaveActivate, slaveMakeContact));
				// Two-channel mode is attempted only when both ports ask for it and the master
				// disc time is nonzero. That time is already scaled, for example an exported
				// DiscTime of 3 arrives as 30.
				if ((masterTwoChannel && slaveTwoChannel) && masterDiscTime != 0)
				{
					FunctionBlockBase functionBlockBase = masterImported.FunctionBlockBase;
					// Blocks of the listed types never get two-channel activation here, even when
					// both ports request it.
					if (!(functionBlockBase is FBAnd) && !(functionBlockBase is FBOr) && !(functionBlockBase is FBEdm) && !(functionBlockBase is FBRs) && !(functionBlockBase is FBSr) && !(functionBlockBase is FBTof) && !(functionBlockBase is FBTon))
					{
						IInPortSettings iInPortSettings = masterImported.FunctionBlock.GetIInPortSettings(masterImported);
						// The settings object is reloaded after SetInPortSettings has committed
						// the single-channel changes, and the two-channel change is committed by
						// SetCurrentState below.
						iInPortSettings.ReloadCurrentState();
						if (iInPortSettings.CanActivateTwoChannel)
						{
							iInPortSettings.ActivateTwoChannel();
							iInPortSettings.DiscrepancyTime = (uint)masterDiscTime;
						}
						else
						{
							ImportMessages.CannotActivateTwoChannelMode(conversionMessages, masterImported.PortName);
						}
						iInPortSettings.SetCurrentState();
					}
				}
			}
			catch (Exception exc)
			{
				ImportMessages.CriticalExceptionCaught(conversionMessages, exc);
			}
			return conversionMessages;
		}
		/// <summary>
		/// Reads the exported Active, Mode and DiscTime values into flags. Each flag defaults to
		/// false or 0 when its value is not specified or the mode text matches none of the four
		/// cases. The returned message set is always empty.
		/// </summary>
		private ConversionMessages GetInPortSettings(Tc2XmlImporter.InPortImportInfo inPortImportInfo, out bool activate, out bool makeContact, out bool twoChannel, out int discTime)
		{
			ConversionMessages result = new ConversionMessages();
			activate = false;
			if (inPortImportInfo.DeserializedElement.ActiveSpecified)
			{
				activate = Convert.ToBoolean(inPortImportInfo.DeserializedElement.Active);
			}
			makeContact = false;
			twoChannel = false;
			if (inPortImportInfo.DeserializedElement.ModeSpecified)
			{
				switch (inPortImportInfo.DeserializedElement.Mode)
				{
				case "One channel break":
					makeContact = false;
					twoChannel = false;
					break;
				case "One channel make":
					// A make-contact port that is not active is recorded once in
					// mMakeContactDeactivatePorts. The Contains check keeps duplicates out when
					// the same import info is read again.
					if (!activate && !this.mMakeContactDeactivatePorts.Contains(inPortImportInfo))
					{
						this.mMakeContactDeactivatePorts.Add(inPortImportInfo);
					}
					makeContact = true;
					twoChannel = false;
					break;
				case "Two channel break":
					makeContact = false;
					twoChannel = true;
					break;
				case "Two channel make":
					if (!activate && !this.mMakeContactDeactivatePorts.Contains(inPortImportInfo))
					{
						this.mMakeContactDeactivatePorts.Add(inPortImportInfo);
					}
					makeContact = true;
					twoChannel = true;
					break;
				}
			}
			discTime = 0;
			if (inPortImportInfo.DeserializedElement.DiscTimeSpecified)
			{
				// The exported disc time is multiplied by 10, so 3 becomes 30.
				discTime = inPortImportInfo.DeserializedElement.DiscTime * 10;
			}
			return result;
		}
		/// <summary>
		/// Brings the port's activation and contact type in line with the requested flags, making
		/// changes only where the current state differs and the settings object allows the change.
		/// It throws if the import info has no ImportedObject yet.
		/// </summary>
		private ConversionMessages SetInPortSettings(Tc2XmlImporter.InPortImportInfo inPortImportInfo, bool activate, bool makeContact)
		{
			ConversionMessages result = new ConversionMessages();
			InPort importedObject = inPortImportInfo.ImportedObject;
			IInPortSettings iInPortSettings = importedObject.FunctionBlock.GetIInPortSettings(importedObject);
			iInPortSettings.ReloadCurrentState();
			// Activation always uses single-channel mode; two-channel mode is applied only in
			// InitializePorts. An already active port is left as it is.
			if (activate && iInPortSettings.IsDeactivated)
			{
				if (iInPortSettings.CanActivateSingleChannel)
				{
					iInPortSettings.ActivateSingleChannel();
				}
			}
			else if (!activate && (iInPortSettings.IsActivatedSingleChannel || iInPortSettings.IsActivatedTwoChannel) && iInPortSettings.CanDeactivate)
			{
				iInPortSettings.Deactivate();
			}
			// Contact type is handled independently of activation. If the required Can… check is
			// false, the port keeps its current contact type and no message is added.
			if (makeContact && iInPortSettings.IsBreakContact)
			{
				if (iInPortSettings.CanMakeContact)
				{
					iInPortSettings.MakeContact();
				}
			}
			else if (!makeContact && iInPortSettings.IsMakeContact && iInPortSettings.CanBreakContact)
			{
				iInPortSettings.BreakContact();
			}
			// Commits the changes made through the settings object back to the port.
			iInPortSettings.SetCurrentState();
			return result;
		}
		/// <summary>
		/// Routes each exported link by its kind. Standard links whose owner is a TwinSAFE group
		/// use the group variant; other Standard links use InitializeStdMappings. IO_Connection
		/// links go to InitializeSafetyMappings. Indicator links are handled only when their
		/// direction is "Out". Messages from all links are collected without stopping at a failure.
		/// </summary>
		private ConversionMessages InitializeMappings(Tc2XmlHeaderNode exported)
		{
			ConversionMessages conversionMessages = new ConversionMessages();
			using (IEnumerator<Link> enumerator = exported.LinksInformation.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Link l = enumerator.Current;
					switch (l.KindOfLink)
					{
					case KindOfLink.Standard:
						if (this.mTwinSafeGroups.FirstOrDefault((Group x) => x.Id == l.OwnerId) != null)
						{
							conversionMessages.AddMessages(this.InitializeStdGroupMappings(l));
						}
						else
						{
							conversionMessages.AddMessages(this.InitializeStdMappings(l));
						}
						break;
					case KindOfLink.IO_Connection:
						if (this.mTwinSafeGroups.FirstOrDefault((Group x) => x.Id == l.OwnerId) != null)
						{
							conversionMessages.AddMessages(this.InitializeSafetyMappings(l));
						}
						else
						{
							conversionMessages.AddMessages(this.InitializeSafetyMappings(l));
						}
						break;
					case KindOfLink.Indicator:
						if (l.Direction.CompareTo("Out") == 0)
						{
							// Collects every FB under every FBs child of all TwinSAFE groups as
							// the candidate blocks for the wired-link mapping.
							IEnumerable<FB> altNetworks = this.mTwinSafeGroups.SelectMany((Group x) => x.Children)
								.Where((SerializationElement x) => x is FBs)
								.OfType<FBs>()
								.SelectMany((FBs x) => x.Children)
								.Where((SerializationElement x) => x is FB)
								.OfType<FB>();
							conversionMessages.AddMessages(this.InitializeWiredLinkMappings(l, altNetworks));
						}
						break;
					}
				}
			}
			return conversionMessages;
		}
		private ConversionMessages InitializeSafetyGroupMappings(Link l)
		{
			return new ConversionMessages();
		}
		/// <summary>
		/// Maps an IO_Connection link. It finds the connection whose Id equals the link's SlotId,
		/// stores that connection's group on the link, then resolves the owning FB and var inside
		/// the group's FBs children.
		/// </summary>
		private ConversionMessages InitializeSafetyMappings(Link l)
		{
			ConversionMessages conversionMessages = new ConversionMessages();
			// A slot with no matching connection gives null here, and the next line throws. This
			// method has no catch of its own.
			Connection connection = this.mExported.ConnectionsInformation.FirstOrDefault((Connection x) => x.Id == l.SlotId);
			l.Group = connection.Group;
			FB fb = l.Group.Children
				.Where((SerializationElement x) => x is FBs)
				.SelectMany((SerializationElement x) => x.Children)
				.OfType<FB>()
				.FirstOrDefault((FB x) => x.Id == l.OwnerId);
			// If no block or var matches, the link is skipped and the result holds no message.
			if (fb != null)
			{
				Var var = fb.Vars.Children.OfType<Var>().FirstOrDefault((Var x) => x.Id == l.OwnerVarId);
				if (fb != null && var != null)
				{
					if (l.Direction == "In")
					{
						// Links with direction "In" use the var's in-port import info and links
						// with "Out" use its out-port info. Any other direction is ignored. A
						// missing import info is reported, but it is still passed on to
						// InitializeSafetyMapping.
						Tc2XmlImporter.InPortImportInfo importInfo = this.mImportInfos.GetImportInfo(var);
						if (importInfo == null)
						{
							ImportMessages.GettingImportInfoObjectFailed(conversionMessages, typeof(Tc2XmlImporter.InPortImportInfo), "target");
						}
						conversionMessages.AddMessages(this.InitializeSafetyMapping(importInfo, l, connection));
					}
					else if (l.Direction == "Out")
					{
						Tc2XmlImporter.OutPortImportInfo importInfo2 = this.mImportInfos.GetImportInfo(var, false);
						if (importInfo2 == null)
						{
							ImportMessages.GettingImportInfoObjectFailed(conversionMessages, typeof(Tc2XmlImporter.OutPortImportInfo), "source");
						}
						conversionMessages.AddMessages(this.InitializeSafetyMapping(importInfo2, l, connection));
					}
				}
			}
			return conversionMessages;
		}
	}
}
