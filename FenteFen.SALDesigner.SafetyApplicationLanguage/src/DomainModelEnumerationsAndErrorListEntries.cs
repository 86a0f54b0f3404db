/*
 * Declares the enumerations and string tables of the safety application language model. They cover
 * operating modes for several function blocks, a flags enum describing what a port may connect to,
 * port data type codes, group alias port kinds, and error-list keys and messages. Several enums
 * name a string type converter by full type name and label members with Description or
 * DescriptionResource attributes. Explicit numbers give each member its value, so reordering
 * members changes nothing, but editing a number changes what the existing values mean.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;

using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Modeling;
using Microsoft.Win32;

using EnvDTE;

using FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.CustomConstants;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using FenteFen.SALDesigner.SafetyApplicationLanguage.CustomCode.AutoComplete;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using FenteFen.SALDesigner.SafetyApplicationLanguage.AutoLayout;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region Enumerations
	/// <summary>
	/// FBCompareMode enumeration.
	/// </summary>
	[CLSCompliant(true)]
	[TypeConverter("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompareModeToStringTypeConverter")]
	public enum FBCompareMode
	{
		/// <summary>
		/// Off.
		/// </summary>
		[Description("")]
		FBCompareMode_Off = 0,
		/// <summary>
		/// 1oo2.
		/// </summary>
		[Description("At least 1 out of 2 values must match")]
		FBCompareMode_1OutOf2 = 1,
		/// <summary>
		/// 2oo3.
		/// </summary>
		[Description("At least 2 out of 3 values must match")]
		FBCompareMode_2OutOf3 = 2,
		/// <summary>
		/// 3oo5.
		/// </summary>
		[Description("At least 3 out of 5 values must match")]
		FBCompareMode_3OutOf5 = 3,
		/// <summary>
		/// These three members carry no Description attribute, unlike members 0 to 3, and continue
		/// the numbering after them.
		/// </summary>
		Equal = 4,
		Greater = 5,
		Less = 6
	}

	/// <summary>
	/// FBCamMonitorMode enumeration.
	/// </summary>
	[CLSCompliant(true)]
	[TypeConverter("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorModeToStringTypeConverter")]
	public enum FBCamMonitorMode
	{
		/// <summary>
		/// No description available.
		/// </summary>
		[Description("Excentric Mode")]
		FBOperationMode_Excentric = 0,
		/// <summary>
		/// No description available.
		/// </summary>
		[Description("Pendulum Mode")]
		FBOperationMode_Pendulum = 1
	}

	/// <summary>
	/// FBSLPMode enumeration.
	/// </summary>
	[CLSCompliant(true)]
	[TypeConverter("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLPModeToStringTypeConverter")]
	public enum FBSLPMode
	{
		/// <summary>
		/// No description available.
		/// </summary>
		[Description("Multiturn")]
		Multiturn = 0,
		/// <summary>
		/// No description available.
		/// </summary>
		[Description("Singleturn")]
		Singleturn = 1
	}

	/// <summary>
	/// FBChannelFeedbackMode enumeration.
	/// </summary>
	[CLSCompliant(true)]
	[TypeConverter("FenteFen.SALDesigner.SafetyApplicationLanguage.FBChannelFeedbackModeToStringTypeConverter")]
	public enum FBChannelFeedbackMode : ushort
	{
		/// <summary>
		/// No description available.
		/// </summary>
		[Description("ChA Primary Feedback")]
		ChA_Primary_Feedback = 0,
		/// <summary>
		/// No description available.
		/// </summary>
		[Description("ChA Secondary Feedback")]
		ChA_Secondary_Feedback = 1,
		/// <summary>
		/// No description available.
		/// </summary>
		[Description("ChB Primary Feedback")]
		ChB_Primary_Feedback = 2,
		/// <summary>
		/// No description available.
		/// </summary>
		[Description("ChB Secondary Feedback")]
		ChB_Secondary_Feedback = 3
	}

	/// <summary>
	/// Scaling FB rounding mode enumeration.
	/// </summary>
	[CLSCompliant(true)]
	[TypeConverter("FenteFen.SALDesigner.SafetyApplicationLanguage.FBRoundingModeToStringTypeConverter")]
	public enum FBRoundingMode
	{
		/// <summary>
		/// Floor.
		/// </summary>
		[Description("Floor")]
		FBRoundingMode_Floor = 0,
		/// <summary>
		/// Ceil.
		/// </summary>
		[Description("Ceil")]
		FBRoundingMode_Ceil = 1,
		/// <summary>
		/// Round.
		/// </summary>
		[Description("Round")]
		FBRoundingMode_Round = 2
	}

	#endregion // Enumerations

	#region port connection enumeration

	/// <summary>
	/// The low three bits form a legacy block whose named members overlap, and the newer bits start
	/// at bit 8, leaving bits 3 to 7 and 14 to 15 unused.
	/// </summary>
	[Flags]
	public enum FunctionBlockPortConnectableFilter
	{
		/// <summary>
		/// Enum.HasFlag(None) returns true for every value, so a None test has to compare for
		/// equality instead.
		/// </summary>
		None = 0,
		Legacy_ConnectableTo_SafeBoolIn = 1 << 0, // 1
		Legacy_ConnectableTo_SafeBoolIn_FbOut = 1 << 1, // 2
		/// <summary>
		/// Value 3 is the union of the two members above it, so a flag test for either of them also
		/// matches 3.
		/// </summary>
		Legacy_ConnectableTo_SafeBoolIn_FbOut_StandardIn = 1 << 0 | 1 << 1, // 3
		Legacy_ConnectableTo_SafeBoolOut = 1 << 2, // 4
		/// <summary>
		/// Value 5 sets bit 0 as well as bit 2, so it also passes a HasFlag test for
		/// Legacy_ConnectableTo_SafeBoolIn despite its SafeBoolOut name.
		/// </summary>
		Legacy_ConnectableTo_SafeBoolOut_FbIn = 1 << 0 | 1 << 2, // 5
		Legacy_ConnectableTo_SafeBoolOut_FbIn_StandardOut = 1 << 1 | 1 << 2, // 6
		/// <summary>
		/// Value 7 sets all three legacy bits and so contains every other legacy member.
		/// </summary>
		Legacy_ConnectableTo_SafeBoolOut_FbIn_StandardOut_LocalOut = 1 << 0 | 1 << 1 | 1 << 2, // 7

		/// <summary>
		/// The bits fall into groups: safety level at bits 8 to 11, endpoint kind at 12 and 13,
		/// data type at 16 to 20, then bits 21 and 22. A value can combine bits from several
		/// groups. For example, Sil3 | FbPort | BOOL = 2048 + 4096 + 65536 = 71680.
		/// </summary>
		ConnectableTo_Standard = 1 << 8, // 256
		ConnectableTo_Sil1 = 1 << 9, // 512
		ConnectableTo_Sil2 = 1 << 10, // 1024
		ConnectableTo_Sil3 = 1 << 11, // 2048
		ConnectableTo_FbPort = 1 << 12,  // 4096
		ConnectableTo_LocalPort = 1 << 13, // 8192
		ConnectableTo_BOOL = 1 << 16, // 65536
		ConnectableTo_INT = 1 << 17, // 131072
		ConnectableTo_UINT = 1 << 18, // 262144
		ConnectableTo_DINT = 1 << 19, // 524288
		ConnectableTo_UDINT = 1 << 20, // 1048576
		ConnectableToTC3_NC = 1 << 21, // 2097152
		/// <summary>
		/// Marks the master (first channel) port of a port pair; no filter the model gives sets it.
		/// </summary>
		IsMasterPort = 1 << 22 // 4194304
	}

    #endregion // port connection enumeration

	#region Enumerations

	/// <summary>
	/// The codes are not in numeric order. INT and DINT equal the UINT and UDINT codes plus 256
	/// (258 = 256 + 2, 260 = 256 + 4). The two timer codes, 261 and 262, also have the 256 bit set.
	/// </summary>
	public enum TwinSAFEFBPortDataType
	{
		/// <summary>
		/// NONE is 0, so an uninitialized field of this type reads as NONE.
		/// </summary>
		NONE = 0,
		BOOL = 1,
		INT = 258,
		UINT = 2,
		DINT = 260,
		UDINT = 4,
		Safe16_TO_UINT = 3,
		Safe32_TO_UDINT = 5,
		ULINT = 6,
		AT15TIMER_INT = 261,
		AT15TIMER_DINT = 262,
	}

	/// <summary>
	/// TwinSAFEGroupAliasPortType enumeration.
	/// </summary>
	[CLSCompliant(true)]
	public enum TwinSAFEGroupAliasPortType
	{
		/// <summary>
		/// No description available.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType/ComErr.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		ComErr = 5,
		/// <summary>
		/// No description available.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType/ErrAck.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		ErrAck = 2,
		/// <summary>
		/// No description available.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType/FbErr.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		FbErr = 4,
		/// <summary>
		/// No description available.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType/OutErr.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		OutErr = 6,
		/// <summary>
		/// No description available.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType/RunStop.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		RunStop = 1,
		/// <summary>
		/// No description available.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType/ModuleFault.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		ModuleFault = 3,
		/// <summary>
		/// No description available.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType/OtherErr.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		OtherErr = 7,
		/// <summary>
		/// No description available.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType/ComStartup.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		ComStartup = 8,
		/// <summary>
		/// No description available.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType/FbDeactive.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		FbDeactive = 9,
		/// <summary>
		/// No description available.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType/FbRun.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		FbRun = 10,
		/// <summary>
		/// No description available.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"FenteFen.SALDesigner.SafetyApplicationLanguage.TwinSAFEGroupAliasPortType/InRun.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
		InRun = 11,
		// ModuleFaultInput is the module fault input under the name the verification rules use.
		// The values from RunInput on name port kinds of other group and device kinds that code
		// refers to; the ports a group holds are the ones above (see IsGroupPort).
		ModuleFaultInput = ModuleFault,
		/// <summary>
		/// Because ModuleFaultInput shares the value 3 with ModuleFault, parsing either name gives
		/// the same value, while turning 3 back into a name may return either one. From here the
		/// numbering runs without gaps from 12 to 51, after members 1 to 11 declared out of order.
		/// </summary>
		RunInput = 12,
		CycleTimeExpectedInput = 13,
		AnalogSafe_1_2_or_4_Input = 14,
		AnalogSafe_2_or_4_Input = 15,
		AnalogSafe_1_of_2_Input = 16,
		AnalogSafe_1_2_or_4_Output = 17,
		AnalogSafe_2_or_4_Output = 18,
		AnalogSafe_1_of_2_Output = 19,
		Standard_In = 20,
		Standard_Out = 21,
		InputGroup = 22,
		OutputGroup = 23,
		GroupOutput16 = 24,
		GroupOutput32 = 25,
		GroupOutput64 = 26,
		GroupOutput08Bit0_2 = 27,
		GroupOutput08Bit1_2 = 28,
		GroupOutput08Bit0_4 = 29,
		GroupOutput08Bit0_1 = 30,
		EstopBtn1Cu1_1A1_1 = 31,
		EstopBtn1Cu2_1A1_2 = 32,
		ResetBtnCu1_1A2_1 = 33,
		ErrorCu_1K1_1 = 34,
		ErrorEst_1K2_1 = 35,
		Active_1CA1_1 = 36,
		ErrorCuChannel1_1A1_1 = 37,
		ErrorEstChannel0_1A1_2 = 38,
		ErrorEstChannel1_1A1_3 = 39,
		WarnLampCu_1A1_4 = 40,
		TsGroupAliasPortTypeFbOutputData = 41,
		TsGroupAliasPortTypeComStatusMasterSlave = 42,
		TsGroupAliasPortTypeCyclicData = 43,
		TsGroupAliasPortTypePollingData = 44,
		TsGroupAliasPortTypePlcData = 45,
		TsGroupAliasPortTypeParallelFunct = 46,
		TsGroupAliasPortTypeSafetyInputs = 47,
		TsGroupAliasPortTypeSafetyOutputs = 48,
		TsGroupAliasPortTypeDiagnostics = 49,
		TsGroupAliasPortTypeInputStatus = 50,
		TsGroupAliasPortTypeOutputSwitch = 51,
	}

	#endregion // Enumerations	

	#region ErrorListEntries
	/// <summary>
	/// Each key's value spells its own member name, so a key string can be matched back to the
	/// constant by name.
	/// </summary>
	public static class ErrorListEntries
	{
		public const String OrderOfExecution = "OrderOfExecution";
		public const String NetworkOverflow = "NetworkOverflow";
		public const String VariableWithConnectionNotAllowed = "VariableWithConnectionNotAllowed";
		public const String InvalidReferenceLink = "InvalidReferenceLink";
		public const String StringNotAllowed = "StringNotAllowed";
		public const String RepeatNetworkName = "RepeatNetworkName";
		public const String RepeatFunctionBlockInstanceName = "RepeatFunctionBlockInstanceName";
		public const String RepeatAssignedVariable = "RepeatAssignedVariable";
		public const String CCompliantFunctionBlockInstanceName = "CCompliantFunctionBlockInstanceName";
		public const String CCompliantNetworkName = "CCompliantNetworkName";
		public const String CCompliantAssignedVariable = "CCompliantAssignedVariable";
		public const String SameFbPortDataTypes = "SameFbPortDataTypes";
		public const String VariablesUsageCounts = "VariablesUsageCounts";
	}

	/// <summary>
	/// This table holds messages for two of the keys above, plus four variants for
	/// SameFbPortDataTypes that name which kind of mismatch a wired link has.
	/// </summary>
	public static class ErrorListDescription
	{
		public const String NetworkOverflow = "Network is overflow";
		public const String StringNotAllowed = "String is not allowed";
		public const String SameFbPortDataTypes_NotConnectIOPort = "Wired link does not connect an OutPort with an InPort";
		public const String SameFbPortDataTypes_ConnectUnknowDataType = "Wired link connects a port with unknown data type to another port";
		public const String SameFbPortDataTypes_ConnectBoolToNonBool = "Wired link connects a port with a boolean data type to a port with a non boolean data type";
		public const String SameFbPortDataTypes_ConnectIntToNonInt = "Wired link connects a port with an integer data type to a port with a non integer data type";
	}
	#endregion	
}
