/*
 * Binds text and visibility decorators on several function-block shapes to domain properties of
 * the element each shape presents, so the shapes show those property values. Each nested static
 * class holds one handler, OnDecoratorsInitialized, which receives the shape as sender. The
 * handler first runs the analog function-block handler to apply the shared bindings, then adds its
 * own. Value bindings make a decorator show a property's current value, while visibility bindings
 * add filter strings so that a decorator appears only when the property's value matches. Pairs of
 * decorators filtered on "True" and "False" act as a two-state indicator for one property, and the
 * handlers keep no state of their own.
 */
using System;
using System.Drawing.Design;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region SafetyApplicationLanguageDiagramBase
	/// <summary>
	/// Base generated diagram class.
	/// </summary>
	public abstract partial class SafetyApplicationLanguageDiagramBase : Diagram
	{
		/// <summary>
		/// Holds the bindings for one kind of shape: the shared name and execution-order texts plus
		/// a two-state output indicator driven by FBMulBase.OutValueDomainPropertyId.
		/// </summary>
		internal static class FBMulShapeDecoratorMap
		{
			/// <summary>
			/// Must be called with the shape as sender once its decorators exist, since every
			/// binding looks a decorator up by name in shape.Decorators; the EventArgs argument is
			/// not read here.
			/// </summary>
			public static void OnDecoratorsInitialized(Object sender, EventArgs e)
			{
				// Runs the analog function-block handler with the same arguments before anything
				// else, so the shared bindings are in place before the ones specific to this shape
				// are added.
				FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagramBase.AnalogFunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				// A sender that is not a ShapeElement makes this cast throw InvalidCastException;
				// the shape supplies both the decorator collection and the Store that each binding
				// is made against.
				ShapeElement shape = (ShapeElement)sender;
				// Each binding below constructs a new instance, so filter strings added for one
				// decorator stay on that instance only.
				AssociatedPropertyInfo info;
				// FunctionNameDomainPropertyId comes from FunctionBlock, while the instance name
				// and execution order come from FunctionBlockBase; the identifier decides which
				// domain property's value the decorator shows.
				info = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				// FindDecorator matches by the name string, so renaming a decorator in the shape
				// definition means changing this literal too; AssociateValueWith makes the
				// decorator display the property's value.
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				// OrderOfExecutionNumber shows the DisplayOrderOfExecution property as stored; no
				// value is computed here.
				ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FBMulBase.OutValueDomainPropertyId);
				// The filter string is compared with the property value in its text form; with
				// only "False" listed, Out_0 is shown when OutValue is false and hidden otherwise.
				info.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_0").AssociateVisibilityWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FBMulBase.OutValueDomainPropertyId);
				// Out_1 takes the opposite filter, so whenever OutValue is True or False exactly
				// one of Out_0 and Out_1 is visible: for True, Out_1 shows and Out_0 hides.
				info.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_1").AssociateVisibilityWith(shape.Store, info);
			}
		}
		/// <summary>
		/// Besides the output pair, binds three rounding-mode indicators, one pair of Activated and
		/// Deactivated decorators for each of the Ceil, Floor and Round properties.
		/// </summary>
		internal static class FBScalingShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(Object sender, EventArgs e)
			{
				FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagramBase.AnalogFunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				ShapeElement shape = (ShapeElement)sender;
				AssociatedPropertyInfo info;
				// Each rounding property drives its own pair on its own; nothing here limits how
				// many of Ceil, Floor and Round are True, so the shape shows whatever combination
				// the element holds.
				info = new AssociatedPropertyInfo(FBScalingBase.DivisionRounding_CeilDomainPropertyId);
				// With DivisionRounding_Ceil set to True, Ceil_Activated passes this filter and
				// Ceil_Deactivated, filtered on "False" below, is hidden.
				info.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Ceil_Activated").AssociateVisibilityWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FBScalingBase.DivisionRounding_CeilDomainPropertyId);
				info.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Ceil_Deactivated").AssociateVisibilityWith(shape.Store, info);
				// Floor follows the same pattern: Floor_Activated for "True" and Floor_Deactivated
				// for "False".
				info = new AssociatedPropertyInfo(FBScalingBase.DivisionRounding_FloorDomainPropertyId);
				info.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Floor_Activated").AssociateVisibilityWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FBScalingBase.DivisionRounding_FloorDomainPropertyId);
				info.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Floor_Deactivated").AssociateVisibilityWith(shape.Store, info);
				// Round completes the three pairs; for example, Ceil False, Floor False and Round
				// True leaves Ceil_Deactivated, Floor_Deactivated and Round_Activated visible.
				info = new AssociatedPropertyInfo(FBScalingBase.DivisionRounding_RoundDomainPropertyId);
				info.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Round_Activated").AssociateVisibilityWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FBScalingBase.DivisionRounding_RoundDomainPropertyId);
				info.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Round_Deactivated").AssociateVisibilityWith(shape.Store, info);
				// The text bindings from here on use the same property identifiers as the other
				// handlers, so execution order, function name and instance name read from
				// properties shared across function blocks.
				info = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, info);
				// The output pair reads FBScalingBase's OutValue, so this indicator follows this
				// block's own output property rather than another block's.
				info = new AssociatedPropertyInfo(FBScalingBase.OutValueDomainPropertyId);
				info.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_0").AssociateVisibilityWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FBScalingBase.OutValueDomainPropertyId);
				info.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_1").AssociateVisibilityWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, info);
			}
		}
		/// <summary>
		/// Adds only the shared text bindings and the OutValue indicator pair, reading OutValue
		/// from FBSubBase.
		/// </summary>
		internal static class FBSubShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(Object sender, EventArgs e)
			{
				FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagramBase.AnalogFunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				ShapeElement shape = (ShapeElement)sender;
				AssociatedPropertyInfo info;
				info = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, info);
				// The decorator names Out_0 and Out_1 match those in the other handlers, but the
				// property identifier is FBSubBase's, so this shape reads its own OutValue.
				info = new AssociatedPropertyInfo(FBSubBase.OutValueDomainPropertyId);
				info.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_0").AssociateVisibilityWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FBSubBase.OutValueDomainPropertyId);
				info.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_1").AssociateVisibilityWith(shape.Store, info);
			}
		}
		/// <summary>
		/// Adds the shared text bindings and an OutValue indicator pair read from FBSpeedBase, with
		/// no further decorators.
		/// </summary>
		internal static class FBSpeedShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(Object sender, EventArgs e)
			{
				FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagramBase.AnalogFunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				ShapeElement shape = (ShapeElement)sender;
				AssociatedPropertyInfo info;
				info = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, info);
				// False shows Out_0 and True shows Out_1, the same pairing used by the other
				// output indicators in this class.
				info = new AssociatedPropertyInfo(FBSpeedBase.OutValueDomainPropertyId);
				info.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_0").AssociateVisibilityWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FBSpeedBase.OutValueDomainPropertyId);
				info.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_1").AssociateVisibilityWith(shape.Store, info);
			}
		}
		/// <summary>
		/// Adds no output pair; instead it binds two separate mode indicators, one for PendulumMode
		/// and one for ExcentricMode, each a decorator pair shown on "True" and "False".
		/// </summary>
		internal static class FBCamMonitorShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(Object sender, EventArgs e)
			{
				FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagramBase.AnalogFunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				ShapeElement shape = (ShapeElement)sender;
				AssociatedPropertyInfo info;
				info = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, info);
				// With PendulumMode True and ExcentricMode False, PendulumModeAct and
				// ExcentricModeDeact are visible while PendulumModeDeact and ExcentricModeAct are
				// hidden.
				info = new AssociatedPropertyInfo(FBCamMonitorBase.PendulumModeDomainPropertyId);
				info.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "PendulumModeAct").AssociateVisibilityWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FBCamMonitorBase.PendulumModeDomainPropertyId);
				info.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "PendulumModeDeact").AssociateVisibilityWith(shape.Store, info);
				// ExcentricMode is filtered independently of PendulumMode, so both Act decorators
				// can be shown at once if both properties are True.
				info = new AssociatedPropertyInfo(FBCamMonitorBase.ExcentricModeDomainPropertyId);
				info.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "ExcentricModeAct").AssociateVisibilityWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FBCamMonitorBase.ExcentricModeDomainPropertyId);
				info.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "ExcentricModeDeact").AssociateVisibilityWith(shape.Store, info);
			}
		}
		/// <summary>
		/// Adds the shared text bindings plus one indicator pair keyed on the Outside property,
		/// whose decorators are named activate and deactivate instead of Out_0 and Out_1.
		/// </summary>
		internal static class FBLoadSensingShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(Object sender, EventArgs e)
			{
				FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagramBase.AnalogFunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				ShapeElement shape = (ShapeElement)sender;
				AssociatedPropertyInfo info;
				info = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, info);
				// When Outside is True the activate decorator shows; when it is False, deactivate
				// shows instead.
				info = new AssociatedPropertyInfo(FBLoadSensingBase.OutsideDomainPropertyId);
				info.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "activate").AssociateVisibilityWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FBLoadSensingBase.OutsideDomainPropertyId);
				info.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "deactivate").AssociateVisibilityWith(shape.Store, info);
			}
		}
		/// <summary>
		/// Follows the same layout as the Mul handler: the shared text values first, then an
		/// OutValue pair read from FBViolationCNTBase.
		/// </summary>
		internal static class FBViolationCNTShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(Object sender, EventArgs e)
			{
				FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDiagramBase.AnalogFunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				ShapeElement shape = (ShapeElement)sender;
				AssociatedPropertyInfo info;
				info = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, info);
				// Out_0 appears for False and Out_1 for True, so a change of OutValue swaps which
				// of the two decorators the shape displays.
				info = new AssociatedPropertyInfo(FBViolationCNTBase.OutValueDomainPropertyId);
				info.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_0").AssociateVisibilityWith(shape.Store, info);
				info = new AssociatedPropertyInfo(FBViolationCNTBase.OutValueDomainPropertyId);
				info.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_1").AssociateVisibilityWith(shape.Store, info);
			}
		}
	}
	#endregion // SafetyApplicationLanguageDiagramBase
}
