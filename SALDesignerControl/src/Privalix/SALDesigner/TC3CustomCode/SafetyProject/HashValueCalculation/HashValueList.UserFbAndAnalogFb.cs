/*
 * Builds a flat, ordered list of `ListItemLeaf` entries. Each entry points to its parent and to
 * the function block it navigates to, and together they describe user function blocks and analog
 * function blocks as a tree. `AppendTwinSAFEGroupLogicFB` creates a node per block and then calls
 * the general, specific and comment builders under it. `IsAnalogFB` sorts blocks by their domain
 * class Id, so that listed logic types are handled as normal blocks. For analog blocks,
 * `AppendTwinSAFEGroupLogicFBSpecificAnalog` adds port sections and then type-specific parameter
 * leaves. Because every builder calls `Add` on this collection in call order, a parent leaf is
 * always added before its children.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;



using System.Xaml;
using System.Windows.Markup;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation
{
	public partial class HashValueList : ObservableCollection<IListItem>
	{
		/// <summary>
		/// Groups the user block's ports into three sections keyed "_I", "_O" and "_P" under the
		/// given parent. A section leaf is created only when its port collection has at least one
		/// element. Every port is cast to `FunctionBlockPort` to read `ObjectIndex`, so the ports
		/// must be of that type or the cast throws.
		/// </summary>
		private void AppendTwinSAFEGroupLogicUserFBSpecific(IListItem parent, SafetyApplication safetyApplication, Network nw, UserFunctionBlock fb)
		{
			// Sorting does not change the count; this test only decides whether the "Inports"
			// section exists at all.
			if (fb.InPorts.OrderBy(p => ((FunctionBlockPort)p).ObjectIndex).Count() > 0)
			{
				ListItemLeaf inports = new ListItemLeaf(parent, "_I", "Inports", false, null, "Incoming ports of the User Function Block", NavigateToType.FunctionBlock, fb);
				Add(inports);

				// Ports are listed in ascending `ObjectIndex` order, so child order follows that
				// index rather than the order in the port collection.
				foreach (var ip in fb.InPorts.OrderBy(p => ((FunctionBlockPort)p).ObjectIndex))
				{
					AppendTwinSAFEGroupLogicUserFBSpecificInPort(inports, safetyApplication, nw, fb, ip);
				}
			}
			if (fb.OutPorts.OrderBy(p => ((FunctionBlockPort)p).ObjectIndex).Count() > 0)
			{
				ListItemLeaf outports = new ListItemLeaf(parent, "_O", "Outports", false, null, "Outgoing ports of the User Function Block", NavigateToType.FunctionBlock, fb);
				Add(outports);

				foreach (var op in fb.OutPorts.OrderBy(p => ((FunctionBlockPort)p).ObjectIndex))
				{
					AppendTwinSAFEGroupLogicUserFBSpecificOutPort(outports, safetyApplication, nw, fb, op);
				}
			}
			if (fb.ParameterPorts.OrderBy(p => ((FunctionBlockPort)p).ObjectIndex).Count() > 0)
			{
				ListItemLeaf pps = new ListItemLeaf(parent, "_P", "Parameter Ports", false, null, "Parameter ports of the User Function Block", NavigateToType.FunctionBlock, fb);
				Add(pps);

				foreach (var pp in fb.ParameterPorts.OrderBy(p => ((FunctionBlockPort)p).ObjectIndex))
				{
					AppendTwinSAFEGroupLogicUserFBSpecificParamPort(pps, safetyApplication, nw, fb, pp);
				}
			}
		}
		/// <summary>
		/// Adds a "General" node keyed "_" plus the block Id. Leaves "_0" to "_3" are added for
		/// every user block, and "_4" to "_9" only for library blocks.
		/// </summary>
		private void AppendTwinSAFEGroupLogicUserFBGeneral(IListItem parent, SafetyApplication safetyApplication, Network nw, UserFunctionBlock fb)
		{
			ListItemLeaf generalInfoItem = new ListItemLeaf(parent, "_" + fb.Id.ToString(), "General", false, null, "General information of the User Function Block", NavigateToType.FunctionBlock, fb);
			Add(generalInfoItem);
			ListItemLeaf instanceItem = new ListItemLeaf(generalInfoItem, "_0", "Name", true, fb.InstanceName, "Name of the User Function Block", NavigateToType.FunctionBlock, fb);
			Add(instanceItem);
			ListItemLeaf ufbTypeItem = new ListItemLeaf(generalInfoItem, "_1", "Type", true, fb.Name, "Type of the User Function Block", NavigateToType.FunctionBlock, fb);
			Add(ufbTypeItem);
			// The CRC is shown as hex padded to at least four digits; for example, a CRC of 18
			// becomes "0x0012", while wider values keep all their digits.
			ListItemLeaf ufbCrcItem = new ListItemLeaf(generalInfoItem, "_2", "User FB CRC", true, String.Format("0x{0:X4}", fb.UfbDefCrc), "CRC of the User Function Block", NavigateToType.FunctionBlock, fb);
			Add(ufbCrcItem);

			// Typed as object so that it can hold either `OrderOfExecution` or the display value
			// below, which need not be the same type.
			object coeValue = fb.OrderOfExecution;
			// Either show this fb also as number when it has multiple frequency groups
			if (fb.OrderOfExecutionSize > 1)
			{
				coeValue = fb.DisplayOrderOfExecution;
			}

			ListItemLeaf orderOfExecutionItem = new ListItemLeaf(generalInfoItem, "_3", "Order of Execution", true, coeValue, "Order of Execution of the User Function Block", NavigateToType.FunctionBlock, fb);
			Add(orderOfExecutionItem);

			//If we're dealing with a library function we need to collect additional information.
			if (fb.IsFromLibrary)
			{
				// Replaces the application's resolver with a new one built from
				// `mSafetyProjectNode` each time a library block is appended, and does so before
				// any of the library getters below are called.
				fb.Network.SafetyApplication.UserFunctionBlockResolver = new UserFunctionBlockResolver(mSafetyProjectNode);

				ListItemLeaf isFromLibraryItem = new ListItemLeaf(generalInfoItem, "_4", "Is Library Function", true, fb.IsFromLibrary, "User Function Block is part of a library", NavigateToType.FunctionBlock, fb);
				Add(isFromLibraryItem);

				ListItemLeaf libraryNameItem = new ListItemLeaf(generalInfoItem, "_5", "Library Name", true, fb.GetLibraryNameValue(), "Name of the library", NavigateToType.FunctionBlock, fb);
				Add(libraryNameItem);

				ListItemLeaf libraryCompanyItem = new ListItemLeaf(generalInfoItem, "_6", "Library Company", true, fb.GetLibraryCompanyValue(), "Company of the library", NavigateToType.FunctionBlock, fb);
				Add(libraryCompanyItem);

				ListItemLeaf libraryVersionItem = new ListItemLeaf(generalInfoItem, "_7", "Library Version", true, fb.GetLibraryVersionValue(), "Version of the library", NavigateToType.FunctionBlock, fb);
				Add(libraryVersionItem);

				ListItemLeaf libraryDebugItem = new ListItemLeaf(generalInfoItem, "_8", "Library Debug Version", true, fb.GetLibraryDebugValue(), "Library is a debug version", NavigateToType.FunctionBlock, fb);
				Add(libraryDebugItem);

				ListItemLeaf libraryGuidItem = new ListItemLeaf(generalInfoItem, "_9", "Library GUID", true, fb.LibraryGuid, "GUID of the library", NavigateToType.FunctionBlock, fb);
				Add(libraryGuidItem);
			}
		}
		/// <summary>
		/// Creates one node per function block, keyed "_" plus its Id and labelled with its
		/// instance name. It then appends general, specific and comment entries under that node in
		/// this order, which fixes their order in the list.
		/// </summary>
		private void AppendTwinSAFEGroupLogicFB(IListItem parent, SafetyApplication safetyApplication, Network nw, FunctionBlock fb)
		{
			ListItemLeaf fbNodeItem = new ListItemLeaf(parent, "_" + fb.Id.ToString(), fb.InstanceName, false, null, "Information of Function Block", NavigateToType.FunctionBlock, fb);

			Add(fbNodeItem);

			AppendTwinSAFEGroupLogicFBGeneral(fbNodeItem, safetyApplication, nw, fb);
			AppendTwinSAFEGroupLogicFBSpecific(fbNodeItem, safetyApplication, nw, fb);
			AppendTwinSAFEGroupLogicFBComments(fbNodeItem, safetyApplication, nw, fb);
		}
		/// <summary>
		/// Does an exact match on the block's domain class Id against 17 listed logic types and
		/// returns false for those. Every other class, including compare, scaling and speed blocks,
		/// returns true.
		/// </summary>
		private bool IsAnalogFB(FunctionBlock fb)
		{
			Guid fbType = fb.GetDomainClass().Id;
			/* The FBs that can be not analog, based on some parameters */
			if (fbType == FBAndBase.DomainClassId ||
				fbType == FBConnShutdownBase.DomainClassId ||
				fbType == FBDecoupleBase.DomainClassId ||
				fbType == FBEdmBase.DomainClassId ||
				fbType == FBEstopBase.DomainClassId ||
				fbType == FBMonBase.DomainClassId ||
				fbType == FBMutingBase.DomainClassId ||
				fbType == FBOpmodeBase.DomainClassId ||
				fbType == FBOrBase.DomainClassId ||
				fbType == FBRsBase.DomainClassId ||
				fbType == FBSrBase.DomainClassId ||
				fbType == FBTofBase.DomainClassId ||
				fbType == FBTonBase.DomainClassId ||
				fbType == FBTon2Base.DomainClassId ||
				fbType == FBTwohandBase.DomainClassId ||
				fbType == FBXorBase.DomainClassId ||
				fbType == FBAdvPosMonBase.DomainClassId
				)
			{
				// A match on any listed Id ends the check, so the order of the comparisons has no
				// effect on the result.
				return false;	// return false, so that it is handled as normal FB
			}
			return true;
		}
		/// <summary>
		/// Works like the user-block version for the "_I", "_O" and "_P" sections. It then adds
		/// extra parameter leaves that depend on the block's domain class.
		/// </summary>
		private void AppendTwinSAFEGroupLogicFBSpecificAnalog(IListItem parent, SafetyApplication safetyApplication, Network nw, FunctionBlock fb)
		{
			if (fb.InPorts.OrderBy(p => ((FunctionBlockPort)p).ObjectIndex).Count() > 0)
			{
				ListItemLeaf inports = new ListItemLeaf(parent, "_I", "Inports", false, null, "Incoming Ports of the Function Block", NavigateToType.FunctionBlock, fb);
				Add(inports);
				foreach (var ip in fb.InPorts.OrderBy(p => ((FunctionBlockPort)p).ObjectIndex))
				{
					AppendTwinSAFEGroupLogicFBSpecificInPortAnalog(inports, safetyApplication, nw, fb, ip);
				}
			}
			if (fb.OutPorts.OrderBy(p => ((FunctionBlockPort)p).ObjectIndex).Count() > 0)
			{
				ListItemLeaf outports = new ListItemLeaf(parent, "_O", "Outports", false, null, "Outgoing Ports of the Function Block", NavigateToType.FunctionBlock, fb);
				Add(outports);
				foreach (var op in fb.OutPorts.OrderBy(p => ((FunctionBlockPort)p).ObjectIndex))
				{
					AppendTwinSAFEGroupLogicFBSpecificOutPortAnalog(outports, safetyApplication, nw, fb, op);
				}
			}
			// The type Id is read once and used both in the parameter-port block and in the
			// Div/LoadSensing branch below.
			Guid fbTypeID = fb.GetDomainClass().Id;
			if (fb.ParameterPorts.OrderBy(p => ((FunctionBlockPort)p).ObjectIndex).Count() > 0)
			{
				ListItemLeaf pps = new ListItemLeaf(parent, "_P", "Parameter Ports", false, null, "Parameter Ports of the Function Block", NavigateToType.FunctionBlock, fb);
				Add(pps);
				foreach (var pp in fb.ParameterPorts.OrderBy(p => ((FunctionBlockPort)p).ObjectIndex))
				{
					AppendTwinSAFEGroupLogicFBSpecificParamPortAnalog(pps, safetyApplication, nw, fb, pp);
				}
				// The type-specific leaves are appended after the generic parameter ports under
				// the same "_P" node. They appear only when the block has at least one parameter
				// port; with none, these six checks are never reached.
				if (fbTypeID == FBCompareBase.DomainClassId)
				{
					AppendTwinSAFEGroupLogicFBSpecificInPortAnalogCompare(pps, safetyApplication, nw, fb);
				}
				if (fbTypeID == FBCamMonitorBase.DomainClassId)
				{
					AppendTwinSAFEGroupLogicFBSpecificInPortAnalogCamMonitor(pps, safetyApplication, nw, fb);
				}
				if (fbTypeID == FBScalingBase.DomainClassId)
				{
					AppendTwinSAFEGroupLogicFBSpecificInPortAnalogScale(pps, safetyApplication, nw, fb);
				}
				if (fbTypeID == FBSBTBase.DomainClassId)
				{
					AppendTwinSAFEGroupLogicFBSpecificInPortAnalogSBT(pps, safetyApplication, nw, fb);
				}
				if (fbTypeID == FBSLPBase.DomainClassId)
				{
					AppendTwinSAFEGroupLogicFBSpecificInPortAnalogSLP(pps, safetyApplication, nw, fb);
				}
				if (fbTypeID == FBSpeedBase.DomainClassId)
				{
					AppendTwinSAFEGroupLogicFBSpecificInPortAnalogSpeed(pps, safetyApplication, nw, fb);
				}
			}
			// This branch runs whatever the parameter-port count is, and creates its own "_P"
			// section for Div and LoadSensing blocks before adding their parameters.
			if (fbTypeID == FBDivBase.DomainClassId)
			{   ListItemLeaf pps = new ListItemLeaf(parent, "_P", "Parameter Ports", false, null, "Parameter Ports of the Function Block", NavigateToType.FunctionBlock, fb);
				Add(pps);
				AppendTwinSAFEGroupLogicFBSpecificInPortAnalogDiv(pps, safetyApplication, nw, fb);
			}
			else if (fbTypeID == FBLoadSensingBase.DomainClassId)
			{
				ListItemLeaf pps = new ListItemLeaf(parent, "_P", "Parameter Ports", false, null, "Parameter Ports of the Function Block", NavigateToType.FunctionBlock, fb);
				Add(pps);
				AppendTwinSAFEGroupLogicFBSpecificInPortAnalogLoadSensing(pps, safetyApplication, nw, fb);
			}
		}
		/// <summary>
		/// Lists the "Outside" value and a "Table" node. Each table row becomes an "Index" node
		/// with X, Y1, Y2, W1 and W2 value leaves. For example, the first row gets key "_0", label
		/// "Index 1", and children "_x0", "_y10", "_y20", "_w10" and "_w20".
		/// </summary>
		private void AppendTwinSAFEGroupLogicFBSpecificInPortAnalogLoadSensing(IListItem parent, SafetyApplication safetyApplication, Network nw, FunctionBlock fb)
		{
			// The double cast requires `fb` to be an `FBLoadSensing`. The caller reaches this
			// method only when the domain class Id matches `FBLoadSensingBase`.
			ListItemLeaf outside = new ListItemLeaf(parent, "FBLS_p0", "Outside", true, ((FBLoadSensingBase)((FBLoadSensing)fb)).Outside, "Outside function", NavigateToType.FunctionBlock, fb);
			Add(outside);
			ListItemLeaf table = new ListItemLeaf(parent, "FBLS_p1", "Table", false, null, "Value table", NavigateToType.FunctionBlock, fb);
			Add(table);
			// Counts rows in enumeration order. Keys use the zero-based count, and labels use
			// count plus one.
			int cnt = 0;
			foreach(LoadSensingTableRow ltr in ((FBLoadSensingBase)((FBLoadSensing)fb)).LoadSensingTableRows)
			{
				// Row leaves share the description "Value table", and their keys are unique only
				// within their own "Index" node.
				ListItemLeaf index = new ListItemLeaf(table, "_" + cnt.ToString(), "Index " + (cnt+1).ToString(), false, null, "Value table", NavigateToType.FunctionBlock, fb);
				Add(index);
				ListItemLeaf x = new ListItemLeaf(index, "_x" + cnt.ToString(), "X", true, ltr.X, "Value table", NavigateToType.FunctionBlock, fb);
				Add(x);
				ListItemLeaf y1 = new ListItemLeaf(index, "_y1" + cnt.ToString(), "Y1", true, ltr.Y1, "Value table", NavigateToType.FunctionBlock, fb);
				Add(y1);
				ListItemLeaf y2 = new ListItemLeaf(index, "_y2" + cnt.ToString(), "Y2", true, ltr.Y2, "Value table", NavigateToType.FunctionBlock, fb);
				Add(y2);
				// Leaves labelled W1 and W2 show the row's `WY1` and `WY2` values.
				ListItemLeaf w1 = new ListItemLeaf(index, "_w1" + cnt.ToString(), "W1", true, ltr.WY1, "Value table", NavigateToType.FunctionBlock, fb);
				Add(w1);
				ListItemLeaf w2 = new ListItemLeaf(index, "_w2" + cnt.ToString(), "W2", true, ltr.WY2, "Value table", NavigateToType.FunctionBlock, fb);
				Add(w2);
				cnt++;
			}
		}
		/// <summary>
		/// Adds seven camera-monitor parameter leaves, keyed "FBCamParam1" to "FBCamParam7" in
		/// fixed order, directly under the given "_P" section. `fb` must be an `FBCamMonitor` or
		/// the casts throw.
		/// </summary>
		private void AppendTwinSAFEGroupLogicFBSpecificInPortAnalogCamMonitor(IListItem parent, SafetyApplication safetyApplication, Network nw, FunctionBlock fb)
		{
			// Labels that end in "(ms)" show the stored value unchanged; no unit conversion is
			// done here.
			ListItemLeaf posJitter = new ListItemLeaf(parent, "FBCamParam1", "Allowed Position Jitter (ms)", true, ((FBCamMonitorBase)((FBCamMonitor)fb)).AllowedPositionJitter, "Allowed Position Jitter (ms)", NavigateToType.FunctionBlock, fb);
			Add(posJitter);
			ListItemLeaf minPosC = new ListItemLeaf(parent, "FBCamParam2", "Min Position Change", true, ((FBCamMonitorBase)((FBCamMonitor)fb)).MinPositionChange, "Min Position Change", NavigateToType.FunctionBlock, fb);
			Add(minPosC);
			ListItemLeaf moveDetTim = new ListItemLeaf(parent, "FBCamParam3", "Move Detection Time (ms)", true, ((FBCamMonitorBase)((FBCamMonitor)fb)).MoveDetectionTime, "Move Detection Time (ms)", NavigateToType.FunctionBlock, fb);
			Add(moveDetTim);
			// The two mode flags are passed as raw values, so the list shows them as they are
			// stored on the block.
			ListItemLeaf pendulu = new ListItemLeaf(parent, "FBCamParam4", "Pendulum Mode", true, ((FBCamMonitorBase)((FBCamMonitor)fb)).PendulumMode, "Function Block in pendulum mode", NavigateToType.FunctionBlock, fb);
			Add(pendulu);
			ListItemLeaf excentric = new ListItemLeaf(parent, "FBCamParam5", "Excentric Mode", true, ((FBCamMonitorBase)((FBCamMonitor)fb)).ExcentricMode, "Function Block in extrentic mode", NavigateToType.FunctionBlock, fb);
			Add(excentric);
			ListItemLeaf pressStartDelayTime = new ListItemLeaf(parent, "FBCamParam6", "Press Start Delay Time (ms)", true, ((FBCamMonitorBase)((FBCamMonitor)fb)).PressStartDelayTime, "Press Start Delay Time (ms)", NavigateToType.FunctionBlock, fb);
			Add(pressStartDelayTime);
			ListItemLeaf stopDetectionTime = new ListItemLeaf(parent, "FBCamParam7", "Stop Detection Time (ms)", true, ((FBCamMonitorBase)((FBCamMonitor)fb)).StopDetectionTime, "Stop Detection Time (ms)", NavigateToType.FunctionBlock, fb);
			Add(stopDetectionTime);
		}
	}
}
