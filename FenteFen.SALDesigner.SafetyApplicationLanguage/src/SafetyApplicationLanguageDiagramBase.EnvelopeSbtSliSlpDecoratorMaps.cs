/*
 * Binds the decorators of five function-block shape kinds to domain properties of the model
 * elements they display, so each decorator's text or visibility follows the Store. Each nested
 * static class holds one DecoratorsInitialized handler, and each handler first passes its sender
 * and arguments to AnalogFunctionBlockShapeDecoratorMap's handler. It then casts the sender to a
 * ShapeElement and looks up decorators by name. The name and order decorators get value bindings,
 * while the output decorators Out_0 to Out_5 get visibility bindings filtered on "False" or
 * "True", so each output property drives a pair of decorators. The handlers share no state and
 * touch only the shape's decorator list and its Store.
 */
using System;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage {
	#region Diagram class
	public abstract partial class SafetyApplicationLanguageDiagramBase : Diagram {
		#region Helper classes
		#region FBEnvelopeShapeDecoratorMap
		/// <summary>
		/// Maps decorators to elements.
		/// </summary>
		internal static class FBEnvelopeShapeDecoratorMap {
			/// <summary>
			/// Handles the DecoratorsInitialized, and causes per-instance information to be
			/// initialized for the diagram elements.
			/// </summary> 
			/// <param name="sender">The shape for which decorators were initialized.</param>
			/// <param name="e">The arguments.</param>
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e) {
				#region Custom code before shape decorator initialization
				// Runs before any binding below, with the same sender and arguments, so whatever
				// that handler sets up on the shape is already in place; every handler in this
				// file opens with this same call.
				SafetyApplicationLanguageDiagramBase.AnalogFunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				#endregion
				// The cast throws InvalidCastException if this handler is attached to anything
				// other than a ShapeElement; the shape supplies both the decorator list searched
				// by name and the Store the bindings read from.
				ShapeElement shape = (ShapeElement)sender;
				// One variable is reused, but every binding gets a freshly constructed
				// AssociatedPropertyInfo, so filtering values added for one decorator never carry
				// over into the next binding.
				AssociatedPropertyInfo associatedInfo;
				associatedInfo = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				// The result of FindDecorator is used without a null check, so each string must
				// match a decorator name defined on this shape; renaming a decorator in the shape
				// definition means changing the string here too.
				ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, associatedInfo);
				associatedInfo = new AssociatedPropertyInfo(FBEnvelopeBase.OutValueDomainPropertyId);
				// A visibility binding shows the decorator only while the property's value, as a
				// string, matches one of its filtering values; for example, an OutValue of false
				// gives "False", so Out_0 is shown.
				associatedInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_0").AssociateVisibilityWith(shape.Store, associatedInfo);
				associatedInfo = new AssociatedPropertyInfo(FBEnvelopeBase.OutValueDomainPropertyId);
				associatedInfo.FilteringValues.Add("True");
				// Out_1 is the partner of Out_0 on the same property but filtered on "True", so an
				// OutValue of true shows Out_1 and hides Out_0, and the two never show at once.
				ShapeElement.FindDecorator(shape.Decorators, "Out_1").AssociateVisibilityWith(shape.Store, associatedInfo);
				associatedInfo = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				// Value bindings add no filtering values, so the decorator's text follows every
				// value the property takes; FunctionName is read through FunctionBlock's property
				// id, while the instance name and order ids come from FunctionBlockBase.
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, associatedInfo);
				associatedInfo = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, associatedInfo);
				associatedInfo = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, associatedInfo);
			}
		}
		#endregion // FBEnvelopeShapeDecoratorMap
		#region FBSBTShapeDecoratorMap
		/// <summary>
		/// Maps decorators to elements.
		/// </summary>
		internal static class FBSBTShapeDecoratorMap {
			/// <summary>
			/// Handles the DecoratorsInitialized, and causes per-instance information to be
			/// initialized for the diagram elements.
			/// </summary> 
			/// <param name="sender">The shape for which decorators were initialized.</param>
			/// <param name="e">The arguments.</param>
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e) {
				#region Custom code before shape decorator initialization
				// Same leading call as the envelope handler, so the analog block's handler also
				// runs first for SBT shapes.
				SafetyApplicationLanguageDiagramBase.AnalogFunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				#endregion
				ShapeElement shape = (ShapeElement)sender;
				AssociatedPropertyInfo associatedInfo;
				// Here the three text bindings come before the output bindings; each binding
				// targets a different decorator, so reordering these groups does not change what
				// the shape displays.
				associatedInfo = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, associatedInfo);
				associatedInfo = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, associatedInfo);
				associatedInfo = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, associatedInfo);
				// SBT has two output properties, each driving one pair: OutValue_01 controls Out_0
				// and Out_1, and OutValue_23 controls Out_2 and Out_3.
				associatedInfo = new AssociatedPropertyInfo(FBSBTBase.OutValue_01DomainPropertyId);
				associatedInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_0").AssociateVisibilityWith(shape.Store, associatedInfo);
				associatedInfo = new AssociatedPropertyInfo(FBSBTBase.OutValue_01DomainPropertyId);
				associatedInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_1").AssociateVisibilityWith(shape.Store, associatedInfo);
				// Example: OutValue_01 true and OutValue_23 false leave Out_1 and Out_2 visible,
				// with Out_0 and Out_3 hidden.
				associatedInfo = new AssociatedPropertyInfo(FBSBTBase.OutValue_23DomainPropertyId);
				associatedInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_2").AssociateVisibilityWith(shape.Store, associatedInfo);
				associatedInfo = new AssociatedPropertyInfo(FBSBTBase.OutValue_23DomainPropertyId);
				associatedInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_3").AssociateVisibilityWith(shape.Store, associatedInfo);
			}
		}
		#endregion // FBSBTShapeDecoratorMap
		#region FBSLIShapeDecoratorMap
		/// <summary>
		/// Maps decorators to elements.
		/// </summary>
		internal static class FBSLIShapeDecoratorMap {
			/// <summary>
			/// Handles the DecoratorsInitialized, and causes per-instance information to be
			/// initialized for the diagram elements.
			/// </summary> 
			/// <param name="sender">The shape for which decorators were initialized.</param>
			/// <param name="e">The arguments.</param>
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e) {
				#region Custom code before shape decorator initialization
				// The analog block's handler runs first here too, before the SLI bindings are
				// made.
				SafetyApplicationLanguageDiagramBase.AnalogFunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				#endregion
				ShapeElement shape = (ShapeElement)sender;
				AssociatedPropertyInfo associatedInfo;
				associatedInfo = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, associatedInfo);
				// SLI matches the envelope handler's layout: one OutValue property read through
				// FBSLIBase, with Out_0 filtered on "False" and Out_1 on "True".
				associatedInfo = new AssociatedPropertyInfo(FBSLIBase.OutValueDomainPropertyId);
				associatedInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_0").AssociateVisibilityWith(shape.Store, associatedInfo);
				associatedInfo = new AssociatedPropertyInfo(FBSLIBase.OutValueDomainPropertyId);
				associatedInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_1").AssociateVisibilityWith(shape.Store, associatedInfo);
				// The same three text decorators as the other shapes are bound here, so all five
				// shape kinds show function name, instance name and execution order the same way.
				associatedInfo = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, associatedInfo);
				associatedInfo = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, associatedInfo);
				associatedInfo = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, associatedInfo);
			}
		}
		#endregion // FBSLIShapeDecoratorMap
		#region FBSLI2ShapeDecoratorMap
		/// <summary>
		/// Maps decorators to elements.
		/// </summary>
		internal static class FBSLI2ShapeDecoratorMap {
			/// <summary>
			/// Handles the DecoratorsInitialized, and causes per-instance information to be
			/// initialized for the diagram elements.
			/// </summary> 
			/// <param name="sender">The shape for which decorators were initialized.</param>
			/// <param name="e">The arguments.</param>
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e) {
				#region Custom code before shape decorator initialization
				// The analog block's handler runs first, as in every handler in this file.
				SafetyApplicationLanguageDiagramBase.AnalogFunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				#endregion
				ShapeElement shape = (ShapeElement)sender;
				AssociatedPropertyInfo associatedInfo;
				associatedInfo = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, associatedInfo);
				associatedInfo = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, associatedInfo);
				associatedInfo = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, associatedInfo);
				// SLI2 has three output properties, each driving a pair: OutValue_01 for Out_0 and
				// Out_1, OutValue_23 for Out_2 and Out_3, and OutValue_45 for Out_4 and Out_5.
				associatedInfo = new AssociatedPropertyInfo(FBSLI2Base.OutValue_01DomainPropertyId);
				associatedInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_0").AssociateVisibilityWith(shape.Store, associatedInfo);
				associatedInfo = new AssociatedPropertyInfo(FBSLI2Base.OutValue_01DomainPropertyId);
				associatedInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_1").AssociateVisibilityWith(shape.Store, associatedInfo);
				// Each pair needs both its "False" and its "True" binding; the two filters
				// together cover both values of the property, so exactly one decorator of the pair
				// is shown.
				associatedInfo = new AssociatedPropertyInfo(FBSLI2Base.OutValue_23DomainPropertyId);
				associatedInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_2").AssociateVisibilityWith(shape.Store, associatedInfo);
				associatedInfo = new AssociatedPropertyInfo(FBSLI2Base.OutValue_23DomainPropertyId);
				associatedInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_3").AssociateVisibilityWith(shape.Store, associatedInfo);
				// Example: OutValue_01 true, OutValue_23 true and OutValue_45 false show Out_1,
				// Out_3 and Out_4, and hide Out_0, Out_2 and Out_5.
				associatedInfo = new AssociatedPropertyInfo(FBSLI2Base.OutValue_45DomainPropertyId);
				associatedInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_4").AssociateVisibilityWith(shape.Store, associatedInfo);
				associatedInfo = new AssociatedPropertyInfo(FBSLI2Base.OutValue_45DomainPropertyId);
				associatedInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_5").AssociateVisibilityWith(shape.Store, associatedInfo);
			}
		}
		#endregion // FBSLI2ShapeDecoratorMap
		#region FBSLPShapeDecoratorMap
		/// <summary>
		/// Maps decorators to elements.
		/// </summary>
		internal static class FBSLPShapeDecoratorMap {
			/// <summary>
			/// Handles the DecoratorsInitialized, and causes per-instance information to be
			/// initialized for the diagram elements.
			/// </summary> 
			/// <param name="sender">The shape for which decorators were initialized.</param>
			/// <param name="e">The arguments.</param>
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e) {
				#region Custom code before shape decorator initialization
				// The analog block's handler runs first for SLP shapes as well.
				SafetyApplicationLanguageDiagramBase.AnalogFunctionBlockShapeDecoratorMap.OnDecoratorsInitialized(sender, e);
				#endregion
				ShapeElement shape = (ShapeElement)sender;
				AssociatedPropertyInfo associatedInfo;
				associatedInfo = new AssociatedPropertyInfo(FunctionBlock.FunctionNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "FunctionName").AssociateValueWith(shape.Store, associatedInfo);
				associatedInfo = new AssociatedPropertyInfo(FunctionBlockBase.InstanceNameDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "InstanceName").AssociateValueWith(shape.Store, associatedInfo);
				associatedInfo = new AssociatedPropertyInfo(FunctionBlockBase.DisplayOrderOfExecutionDomainPropertyId);
				ShapeElement.FindDecorator(shape.Decorators, "OrderOfExecutionNumber").AssociateValueWith(shape.Store, associatedInfo);
				// The bindings have the same layout as SLI2's, but the property ids come from
				// FBSLPBase, so SLP shapes read their own output properties rather than those of
				// SLI2.
				associatedInfo = new AssociatedPropertyInfo(FBSLPBase.OutValue_01DomainPropertyId);
				associatedInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_0").AssociateVisibilityWith(shape.Store, associatedInfo);
				associatedInfo = new AssociatedPropertyInfo(FBSLPBase.OutValue_01DomainPropertyId);
				associatedInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_1").AssociateVisibilityWith(shape.Store, associatedInfo);
				// OutValue_23 drives the middle pair: a false value shows Out_2, a true value
				// shows Out_3.
				associatedInfo = new AssociatedPropertyInfo(FBSLPBase.OutValue_23DomainPropertyId);
				associatedInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_2").AssociateVisibilityWith(shape.Store, associatedInfo);
				associatedInfo = new AssociatedPropertyInfo(FBSLPBase.OutValue_23DomainPropertyId);
				associatedInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_3").AssociateVisibilityWith(shape.Store, associatedInfo);
				// The last pair: an OutValue_45 of true shows Out_5 and hides Out_4, while false
				// does the reverse.
				associatedInfo = new AssociatedPropertyInfo(FBSLPBase.OutValue_45DomainPropertyId);
				associatedInfo.FilteringValues.Add("False");
				ShapeElement.FindDecorator(shape.Decorators, "Out_4").AssociateVisibilityWith(shape.Store, associatedInfo);
				associatedInfo = new AssociatedPropertyInfo(FBSLPBase.OutValue_45DomainPropertyId);
				associatedInfo.FilteringValues.Add("True");
				ShapeElement.FindDecorator(shape.Decorators, "Out_5").AssociateVisibilityWith(shape.Store, associatedInfo);
			}
		}
		#endregion // FBSLPShapeDecoratorMap
		#endregion // Helper classes
	}
	#endregion // Diagram class
}
