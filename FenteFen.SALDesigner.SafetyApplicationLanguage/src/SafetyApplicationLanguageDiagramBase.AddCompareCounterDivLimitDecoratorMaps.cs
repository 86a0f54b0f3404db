/*
 * Ties the text and visibility of decorators on five function-block shape types (Add, Compare,
 * Counter, Div, Limit) to domain properties of the model element each shape shows. Each nested
 * static class has one handler that takes the shape as sender and first runs the shared analog
 * function-block map. It then finds decorators by name on that shape and binds them through the
 * shape's Store. Text decorators show the function name, instance name and displayed execution
 * order. Paired decorators are made visible by a boolean property being True or False, so one of
 * each pair shows at a time, and the handlers keep no state of their own.
 */
#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	public abstract partial class SafetyApplicationLanguageDiagramBase : global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram
	{
		/// <summary>
		/// Decorator bindings for the Add block shape: the common text fields plus an Out_0/Out_1
		/// pair that reflects the block's output value.
		/// </summary>
		internal static class FBAddShapeDecoratorMap 
		{
			/// <summary>
			/// Event handler for the shape's decorators-initialized event; sender is cast to
			/// ShapeElement, so any other sender type throws InvalidCastException before anything
			/// is bound.
			/// </summary>
			public static void OnDecoratorsInitialized(object sender, EventArgs e)
			{
				// The shared analog map runs first so its bindings exist before the block-specific
				// ones are added on top.
				AnalogFunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				ShapeElement element = (ShapeElement)sender;
				AssociatedPropertyInfo propertyInfo;
				// AssociateValueWith makes the decorator's displayed text follow the named domain
				// property, so renaming the function in the model updates the shape without extra
				// code.
				propertyInfo = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				// The decorator names passed to FindDecorator must match the names declared on the
				// shape exactly, or no decorator is found to bind.
				ShapeElement.FindDecorator(element.Decorators, "FunctionName").AssociateValueWith(element.Store, propertyInfo);
				propertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(element.Decorators, "InstanceName").AssociateValueWith(element.Store, propertyInfo);
				propertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(element.Decorators, "OrderOfExecutionNumber").AssociateValueWith(element.Store, propertyInfo);
				propertyInfo = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(element.Decorators, "FunctionName").AssociateValueWith(element.Store, propertyInfo);
				propertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(element.Decorators, "InstanceName").AssociateValueWith(element.Store, propertyInfo);
				propertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(element.Decorators, "OrderOfExecutionNumber").AssociateValueWith(element.Store, propertyInfo);
			
				// A new AssociatedPropertyInfo is built for every binding because FilteringValues
				// accumulates; reusing one would carry the earlier filter value along and the
				// decorator would match both states.
				propertyInfo = new AssociatedPropertyInfo(FBAddBase.OutValueDomainPropertyId);
				// With a filtering value, the decorator is shown only while the property's value
				// matches it, so Out_0 shows only when OutValue is False.
				propertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(element.Decorators, "Out_0").AssociateVisibilityWith(element.Store, propertyInfo);
			
				// Paired with the binding above: if OutValue is True, Out_1 is visible and Out_0
				// hidden; if False, the reverse, so exactly one output marker appears.
				propertyInfo = new AssociatedPropertyInfo(FBAddBase.OutValueDomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(element.Decorators, "Out_1").AssociateVisibilityWith(element.Store, propertyInfo);
			}
		}
		
		/// <summary>
		/// Decorator bindings for the Compare block shape: the common text fields, an
		/// activated/deactivated pair for each of three comparison modes, and an output pair.
		/// </summary>
		internal static class FBCompareShapeDecoratorMap 
		{
			/// <summary>
			/// Handler for the Compare shape's decorators-initialized event; sender must be a
			/// ShapeElement carrying every decorator name used below.
			/// </summary>
			public static void OnDecoratorsInitialized(object sender, EventArgs e)
			{
				// Shared analog bindings are applied before the Compare-specific ones.
				AnalogFunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				ShapeElement element = (ShapeElement)sender;
				AssociatedPropertyInfo propertyInfo;
				// Binds the three text decorators to the function name, instance name and display
				// order of execution.
				propertyInfo = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(element.Decorators, "FunctionName").AssociateValueWith(element.Store, propertyInfo);
				propertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(element.Decorators, "InstanceName").AssociateValueWith(element.Store, propertyInfo);
				propertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(element.Decorators, "OrderOfExecutionNumber").AssociateValueWith(element.Store, propertyInfo);
				propertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(element.Decorators, "OrderOfExecutionNumber").AssociateValueWith(element.Store, propertyInfo);
			
				// The 1oo2 mode is shown by a pair of decorators: the Activated one is visible
				// while CompareMode_1oo2 is True, the Deactivated one below while it is False.
				propertyInfo = new AssociatedPropertyInfo(FBCompareBase.CompareMode_1oo2DomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(element.Decorators, "FBCompareMode_1oo2_Activated").AssociateVisibilityWith(element.Store, propertyInfo);
			
				// Filter False on the same property, so for any value of CompareMode_1oo2 exactly
				// one of the two 1oo2 decorators is visible.
				propertyInfo = new AssociatedPropertyInfo(FBCompareBase.CompareMode_1oo2DomainPropertyId);
				propertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(element.Decorators, "FBCompareMode_1oo2_Deactivated").AssociateVisibilityWith(element.Store, propertyInfo);
			
				// Same pairing for the 2oo3 mode: CompareMode_2oo3 True shows
				// FBCompareMode_2oo3_Activated and hides FBCompareMode_2oo3_Deactivated.
				propertyInfo = new AssociatedPropertyInfo(FBCompareBase.CompareMode_2oo3DomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(element.Decorators, "FBCompareMode_2oo3_Activated").AssociateVisibilityWith(element.Store, propertyInfo);
			
				propertyInfo = new AssociatedPropertyInfo(FBCompareBase.CompareMode_2oo3DomainPropertyId);
				propertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(element.Decorators, "FBCompareMode_2oo3_Deactivated").AssociateVisibilityWith(element.Store, propertyInfo);
			
				// Same pairing for the 3oo5 mode; each mode has its own property, so these
				// bindings alone let several Activated decorators show at once if several mode
				// properties are True.
				propertyInfo = new AssociatedPropertyInfo(FBCompareBase.CompareMode_3oo5DomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(element.Decorators, "FBCompareMode_3oo5_Activated").AssociateVisibilityWith(element.Store, propertyInfo);
			
				propertyInfo = new AssociatedPropertyInfo(FBCompareBase.CompareMode_3oo5DomainPropertyId);
				propertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(element.Decorators, "FBCompareMode_3oo5_Deactivated").AssociateVisibilityWith(element.Store, propertyInfo);
			
				propertyInfo = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(element.Decorators, "FunctionName").AssociateValueWith(element.Store, propertyInfo);
				propertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(element.Decorators, "InstanceName").AssociateValueWith(element.Store, propertyInfo);
				propertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(element.Decorators, "OrderOfExecutionNumber").AssociateValueWith(element.Store, propertyInfo);
			
				// Output pair driven by the Compare block's own OutValue property: False shows
				// Out_0, True shows Out_1.
				propertyInfo = new AssociatedPropertyInfo(FBCompareBase.OutValueDomainPropertyId);
				propertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(element.Decorators, "Out_0").AssociateVisibilityWith(element.Store, propertyInfo);
			
				propertyInfo = new AssociatedPropertyInfo(FBCompareBase.OutValueDomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(element.Decorators, "Out_1").AssociateVisibilityWith(element.Store, propertyInfo);
			}
		}
		
		/// <summary>
		/// Decorator bindings for the Counter block shape: the common text fields plus three output
		/// pairs, each driven by its own boolean property.
		/// </summary>
		internal static class FBCounterShapeDecoratorMap 
		{
			/// <summary>
			/// Handler for the Counter shape's decorators-initialized event; sender must be a
			/// ShapeElement with decorators Out_0 to Out_5 as well as the text decorators.
			/// </summary>
			public static void OnDecoratorsInitialized(object sender, EventArgs e)
			{
				// Shared analog bindings are applied before the Counter-specific ones.
				AnalogFunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				ShapeElement element = (ShapeElement)sender;
				AssociatedPropertyInfo propertyInfo;
				// Binds the three text decorators to the function name, instance name and display
				// order of execution.
				propertyInfo = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(element.Decorators, "FunctionName").AssociateValueWith(element.Store, propertyInfo);
				propertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(element.Decorators, "InstanceName").AssociateValueWith(element.Store, propertyInfo);
				propertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(element.Decorators, "OrderOfExecutionNumber").AssociateValueWith(element.Store, propertyInfo);
			
				// OutValue_01 drives decorators Out_0 and Out_1: False shows Out_0, True shows
				// Out_1.
				propertyInfo = new AssociatedPropertyInfo(FBCounterBase.OutValue_01DomainPropertyId);
				propertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(element.Decorators, "Out_0").AssociateVisibilityWith(element.Store, propertyInfo);
			
				propertyInfo = new AssociatedPropertyInfo(FBCounterBase.OutValue_01DomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(element.Decorators, "Out_1").AssociateVisibilityWith(element.Store, propertyInfo);
			
				// OutValue_23 drives Out_2 and Out_3 the same way; for example OutValue_23 True
				// with OutValue_01 False shows Out_0 and Out_3.
				propertyInfo = new AssociatedPropertyInfo(FBCounterBase.OutValue_23DomainPropertyId);
				propertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(element.Decorators, "Out_2").AssociateVisibilityWith(element.Store, propertyInfo);
			
				propertyInfo = new AssociatedPropertyInfo(FBCounterBase.OutValue_23DomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(element.Decorators, "Out_3").AssociateVisibilityWith(element.Store, propertyInfo);
			
				// OutValue_45 drives the last pair, Out_4 for False and Out_5 for True, giving
				// three independent visible markers in all.
				propertyInfo = new AssociatedPropertyInfo(FBCounterBase.OutValue_45DomainPropertyId);
				propertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(element.Decorators, "Out_4").AssociateVisibilityWith(element.Store, propertyInfo);
			
				propertyInfo = new AssociatedPropertyInfo(FBCounterBase.OutValue_45DomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(element.Decorators, "Out_5").AssociateVisibilityWith(element.Store, propertyInfo);
			}
		}
		
		/// <summary>
		/// Decorator bindings for the Div block shape: the common text fields, an output pair, and
		/// an activated/deactivated pair for each of three rounding properties.
		/// </summary>
		internal static class FBDivShapeDecoratorMap 
		{
			/// <summary>
			/// Handler for the Div shape's decorators-initialized event; sender must be a
			/// ShapeElement carrying the Ceil, Round and Floor decorators as well as the output and
			/// text ones.
			/// </summary>
			public static void OnDecoratorsInitialized(object sender, EventArgs e)
			{
				// Shared analog bindings are applied before the Div-specific ones.
				AnalogFunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				ShapeElement element = (ShapeElement)sender;
				AssociatedPropertyInfo propertyInfo;
				// Binds the three text decorators to the function name, instance name and display
				// order of execution.
				propertyInfo = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(element.Decorators, "FunctionName").AssociateValueWith(element.Store, propertyInfo);
				propertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(element.Decorators, "InstanceName").AssociateValueWith(element.Store, propertyInfo);
				propertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(element.Decorators, "OrderOfExecutionNumber").AssociateValueWith(element.Store, propertyInfo);
			
				// Output pair driven by the Div block's OutValue property: False shows Out_0, True
				// shows Out_1.
				propertyInfo = new AssociatedPropertyInfo(FBDivBase.OutValueDomainPropertyId);
				propertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(element.Decorators, "Out_0").AssociateVisibilityWith(element.Store, propertyInfo);
			
				propertyInfo = new AssociatedPropertyInfo(FBDivBase.OutValueDomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(element.Decorators, "Out_1").AssociateVisibilityWith(element.Store, propertyInfo);
			
				// DivisionRounding_Ceil True shows Ceil_Activated; the binding below shows
				// Ceil_Deactivated for False, so one Ceil decorator is always visible.
				propertyInfo = new AssociatedPropertyInfo(FBDivBase.DivisionRounding_CeilDomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(element.Decorators, "Ceil_Activated").AssociateVisibilityWith(element.Store, propertyInfo);
			
				propertyInfo = new AssociatedPropertyInfo(FBDivBase.DivisionRounding_CeilDomainPropertyId);
				propertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(element.Decorators, "Ceil_Deactivated").AssociateVisibilityWith(element.Store, propertyInfo);
			
				// Round follows the same pattern through its own property, DivisionRounding_Round.
				propertyInfo = new AssociatedPropertyInfo(FBDivBase.DivisionRounding_RoundDomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(element.Decorators, "Round_Activated").AssociateVisibilityWith(element.Store, propertyInfo);
			
				propertyInfo = new AssociatedPropertyInfo(FBDivBase.DivisionRounding_RoundDomainPropertyId);
				propertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(element.Decorators, "Round_Deactivated").AssociateVisibilityWith(element.Store, propertyInfo);
			
				// Floor follows the same pattern through DivisionRounding_Floor; the three
				// rounding properties are bound independently, so these bindings do not force only
				// one rounding mode to appear active.
				propertyInfo = new AssociatedPropertyInfo(FBDivBase.DivisionRounding_FloorDomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(element.Decorators, "Floor_Activated").AssociateVisibilityWith(element.Store, propertyInfo);
			
				propertyInfo = new AssociatedPropertyInfo(FBDivBase.DivisionRounding_FloorDomainPropertyId);
				propertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(element.Decorators, "Floor_Deactivated").AssociateVisibilityWith(element.Store, propertyInfo);
			
				propertyInfo = new AssociatedPropertyInfo(FBDivBase.DivisionRounding_CeilDomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(element.Decorators, "Ceil_Activated").AssociateVisibilityWith(element.Store, propertyInfo);
			
				propertyInfo = new AssociatedPropertyInfo(FBDivBase.DivisionRounding_CeilDomainPropertyId);
				propertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(element.Decorators, "Ceil_Deactivated").AssociateVisibilityWith(element.Store, propertyInfo);
			
				propertyInfo = new AssociatedPropertyInfo(FBDivBase.DivisionRounding_FloorDomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(element.Decorators, "Floor_Activated").AssociateVisibilityWith(element.Store, propertyInfo);
			
				propertyInfo = new AssociatedPropertyInfo(FBDivBase.DivisionRounding_FloorDomainPropertyId);
				propertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(element.Decorators, "Floor_Deactivated").AssociateVisibilityWith(element.Store, propertyInfo);
			
				propertyInfo = new AssociatedPropertyInfo(FBDivBase.DivisionRounding_RoundDomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(element.Decorators, "Round_Activated").AssociateVisibilityWith(element.Store, propertyInfo);
			
				propertyInfo = new AssociatedPropertyInfo(FBDivBase.DivisionRounding_RoundDomainPropertyId);
				propertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(element.Decorators, "Round_Deactivated").AssociateVisibilityWith(element.Store, propertyInfo);
			}
		}
		
		/// <summary>
		/// Decorator bindings for the Limit block shape: the common text fields plus three output
		/// pairs driven by separate boolean properties.
		/// </summary>
		internal static class FBLimitShapeDecoratorMap 
		{
			/// <summary>
			/// Handler for the Limit shape's decorators-initialized event; sender must be a
			/// ShapeElement with decorators Out_0 to Out_5 as well as the text decorators.
			/// </summary>
			public static void OnDecoratorsInitialized(object sender, EventArgs e)
			{
				// Shared analog bindings are applied before the Limit-specific ones.
				AnalogFunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				ShapeElement element = (ShapeElement)sender;
				AssociatedPropertyInfo propertyInfo;
				// Binds the three text decorators to the function name, instance name and display
				// order of execution.
				propertyInfo = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(element.Decorators, "FunctionName").AssociateValueWith(element.Store, propertyInfo);
				propertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(element.Decorators, "InstanceName").AssociateValueWith(element.Store, propertyInfo);
				propertyInfo = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(element.Decorators, "OrderOfExecutionNumber").AssociateValueWith(element.Store, propertyInfo);
			
				// OutValue_01 drives Out_0 (shown when False) and Out_1 (shown when True).
				propertyInfo = new AssociatedPropertyInfo(FBLimitBase.OutValue_01DomainPropertyId);
				propertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(element.Decorators, "Out_0").AssociateVisibilityWith(element.Store, propertyInfo);
			
				propertyInfo = new AssociatedPropertyInfo(FBLimitBase.OutValue_01DomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(element.Decorators, "Out_1").AssociateVisibilityWith(element.Store, propertyInfo);
			
				// OutValue_23 drives Out_2 and Out_3 in the same False/True order.
				propertyInfo = new AssociatedPropertyInfo(FBLimitBase.OutValue_23DomainPropertyId);
				propertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(element.Decorators, "Out_2").AssociateVisibilityWith(element.Store, propertyInfo);
			
				propertyInfo = new AssociatedPropertyInfo(FBLimitBase.OutValue_23DomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(element.Decorators, "Out_3").AssociateVisibilityWith(element.Store, propertyInfo);
			
				// OutValue_45 drives Out_4 and Out_5; for example all three properties True leaves
				// Out_1, Out_3 and Out_5 visible and the even-numbered markers hidden.
				propertyInfo = new AssociatedPropertyInfo(FBLimitBase.OutValue_45DomainPropertyId);
				propertyInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(element.Decorators, "Out_4").AssociateVisibilityWith(element.Store, propertyInfo);
			
				propertyInfo = new AssociatedPropertyInfo(FBLimitBase.OutValue_45DomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(element.Decorators, "Out_5").AssociateVisibilityWith(element.Store, propertyInfo);
			}
		}
	}
	
}
#pragma warning restore 1591
