/*
 * Declares the service contracts the designer model calls into for work outside the diagram. These
 * cover global variable and cross-application port references, alias device I/O details, user
 * function block libraries, debugger state, port assignment editing, input port channel settings,
 * group state texts, keyboard navigation between shapes and automatic layout. IInPortSettings
 * merges a state interface with a property-descriptor helper, so one object answers queries,
 * applies changes and supplies property grid data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using Microsoft.VisualStudio.Modeling.Diagrams;

	public interface IGroupStateToTextConverter
	{
		string GetMessage(Int32 groupState);
		Color GetMessageBackColor(Int32 groupState);
		Color GetMessageForeColor(Int32 groupState);
	}

	/// <summary>
	/// Most overloads take either a reference object or a Guid id. The string overload of Resolve
	/// returns a sequence and requires only that T be a class, not an IVariable.
	/// </summary>
	public interface IGlobalVariableReferenceResolver
	{
		T Resolve<T>(GlobalVariableReference globalVariableReference)
			where T : class, IVariable;
		T Resolve<T>(Guid id)
			where T : class, IVariable;

		IEnumerable<T> Resolve<T>(string reference)
			where T : class;
		T Open<T>(GlobalVariableReference globalVariableReference)
			where T : class, IVariable;
		T Open<T>(Guid id)
			where T : class, IVariable;

		T Open<T>(IVariable variable)
			where T : class, IVariable;
		T Open<T>(IVariableContainer variableContainer)
			where T : class, IVariableContainer;

		Boolean JumpTo(GlobalVariableReference globalVariableReference);
		Boolean JumpTo(Guid id);
		Boolean JumpTo<T>(T globalVariable)
			where T : class, IVariable;

		String ToString(GlobalVariableReference globalVariableReference);
		String ToString(Guid id);
		String ToString(IVariable globalVariable);

		List<string> GlobalVariablePaths();
	}

	public interface IDebuggerResolver
	{
		Boolean IsDebugging();
		Int32 CurrentFbInDebugging();
		void TryForceValue(FunctionBlockPort port);
		void SetOrderOfExecution(Int32 numberOfExecution);
	}

	/// <summary>
	/// GetBatchQueryContext returns an IDisposable, so the caller ends the batch scope by disposing
	/// it, for example with a using block.
	/// </summary>
	public interface IGlobalRefLinkResolver
	{
		T Resolve<T>(SafetyApplication localSafetyApplication, Guid elementId)
			where T : class;

		T Resolve<T>(SafetyApplication localSafetyApplication, String refLink)
			where T : class;

		FunctionBlockPort Resolve(FunctionBlockPortReference toResolve);

		String ToString(FunctionBlockPortReference toResolve);
		String ToString(FunctionBlockPort port);

		FunctionBlockPort Open(FunctionBlockPortReference toOpen);
		FunctionBlockPort Open(FunctionBlockPort port);
		IDisposable GetBatchQueryContext();
		List<KeyValuePair<string, string>> PossibleGlobalRefLinksAndComments(FunctionBlockPort fbp);
	}

	/// <summary>
	/// GetDataType and GetIsSafeIo return a Boolean together with an out value; C# requires the out
	/// argument to be assigned on every return, so the Boolean is what says whether that value
	/// applies.
	/// </summary>
	public interface IAliasDeviceIoUsageResolver
	{
		Boolean GetDataType(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier, out TwinSAFEFBPortDataType dataType);
		Boolean GetIsSafeIo(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier, out Boolean isSafe);

		Object Resolve(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier);
		T Resolve<T>(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier)
			where T : class;

		String ToString(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier);
		String ToString(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier, String format);
		/// <summary>
		/// Takes the online value as raw bytes and leaves the byte interpretation to the
		/// implementation, keyed by the same specifier as the other members.
		/// </summary>
		String ConvertOnlineValueToString(IAliasDeviceIoSpecifier aliasDeviceIoSpecifier, IEnumerable<Byte> value);
	}

	/// <summary>
	/// Optional defaults such as recursive = true are compiled into each call site from the
	/// declaration the caller sees, so an implementation's own default is not used when it is
	/// called through this interface.
	/// </summary>
	public interface IUserFunctionBlockResolver
	{
		List<FunctionBlockPort> GetBasePortsFromMetaPort(FunctionBlockPort fbp, Boolean recursive = true);
		List<FunctionBlockPort> GetBasePortsFromMetaPort(FunctionBlockPort fbp, Guid libraryGuid, Boolean recursive = true);
		Color ToColor(Guid elementId, Guid libId);
		String ToString(Guid elementId, Guid libId);
		String ToToolboxFilterString(String toolboxItemId);
		Boolean IsCopiedOrDropedToSameProject(Guid libId, Guid elementId);
		Boolean IsApplModelValid(Guid elementId);
		String ToLibraryCompany(Guid libGuid);
		String ToLibraryName(Guid libGuid);
		String ToLibraryVersion(Guid libGuid);
		Boolean ToLibraryDebug(Guid libGuid);
	}

	public interface IFbPortAssignmentEditor
	{
		Boolean CanEdit(FunctionBlockPort port);
		void Edit(FunctionBlockPort port);
	}

	/// <summary>
	/// Each action here pairs with a Can or Is property in IInPortSettingsState, which callers can
	/// query before invoking it.
	/// </summary>
	public interface IInPortSettings : IInPortSettingsState, IInPortSettingsPropertyDescriptorHelper
	{
		void ActivateSingleChannel();
		void ActivateTwoChannel();
		void Deactivate();
		
		void MakeContact();
		void BreakContact();

		void ReloadCurrentState();
		void SetCurrentState();
	}

	/// <summary>
	/// DiscrepancyTime is unsigned, so a value can never be negative; any upper or lower bound for
	/// the increase and decrease steps belongs to the implementation.
	/// </summary>
	public interface IInPortSettingsState
	{
		Boolean IsActivatedSingleChannel { get; }
		Boolean IsActivatedTwoChannel { get; }
		Boolean IsDeactivated { get; }
		Boolean IsBreakContact { get; }
		Boolean IsMakeContact { get; }
		Boolean CanActivateSingleChannel { get; }
		Boolean CanActivateTwoChannel { get; }
		Boolean CanDeactivate { get; }
		Boolean CanBreakContact { get; }
		Boolean CanMakeContact { get; }
		UInt32 DiscrepancyTime { get; set; }

		void IncreaseDiscrepancyTime();
		void DecreaseDiscrepancyTime();
	}

	public interface IInPortSettingsPropertyDescriptorHelper
	{
		void EnsureChannelInterfaceInitialized();

		PropertyDescriptorStateFlagsCollection GetPropertyDescriptorStateFlagsCollection();
		IEnumerable<String> GetExclusiveChannelInterfaceValues();
		IEnumerable<String> GetExclusiveDeactivate1Values();
		IEnumerable<String> GetExclusiveDeactivate2Values();
	}

	/// <summary>
	/// Internal, so these two strings are visible only inside this assembly.
	/// </summary>
	internal static class SingleChannelInterfaceEntries
	{
		public const String Deactivated = "Deactivated";
		public const String Activated = "Activated";
	}

	internal interface IShapeNavigator
	{
		void MoveFocus(ShapeElement parent, DiagramKeyEventArgs e);
	}
}

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.AutoLayout
{
	/// <summary>
	/// Both methods take the whole application; they differ only in their names' claim about
	/// transactions, which the implementation must honor.
	/// </summary>
	public interface ILayoutCreator
	{
		void Layout(SafetyApplication application);
		void LayoutWithoutTransaction(SafetyApplication application);
	}
}
