/*
 * Releases the diagram's mouse creation and connection actions when it is disposed, and binds the
 * text and images drawn on port, comment and network shapes to properties of their model elements.
 * Dispose checks each action field, disposes it and clears it, and always hands over to the base
 * Diagram disposal through a finally block. Each nested map class holds one handler that casts the
 * sender to a ShapeElement, looks up named decorators on it, and ties each decorator's shown value
 * or its visibility to a domain property in the shape's Store. A visibility binding that carries
 * filtering values shows its decorator only while the property's value, compared as a string, is
 * one of those values. The handlers expect every decorator name they look up to already exist in
 * the shape's Decorators collection, because no lookup result is checked before it is used.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using FenteFen.SALDesigner;			// Optional
using Microsoft.VisualStudio.Modeling.Validation;	// Optional
using Microsoft.VisualStudio.Modeling.Diagrams.GraphObject;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// The diagram.
	/// </summary>
	public abstract partial class SafetyApplicationLanguageDiagramBase : Microsoft.VisualStudio.Modeling.Diagrams.Diagram
	{
		#region Dispose

		/// <summary>
		/// Disposes the mouse actions held by the diagram.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The try/finally makes base.Dispose run even if one of the action Dispose calls
			// throws; in that case the actions later in the list are not disposed, but the base
			// class still releases its own resources.
			try
			{
				// Under the standard dispose pattern, disposing is true only for an explicit
				// Dispose call; on the finalizer path it is false and the managed action objects
				// are left alone, because they may already have been finalized.
				if (disposing)
				{
					// The null check skips an action that was never assigned or was already
					// released, so each block is harmless on a diagram that never created that
					// tool.
					if (this.safeAdvPosMonCreateAction != null)
					{
						this.safeAdvPosMonCreateAction.Dispose();
						// Clearing the field after disposing it makes a second Dispose call a
						// no-op for this action instead of disposing the same object twice, and
						// drops the diagram's reference so the object can be collected.
						this.safeAdvPosMonCreateAction = null;
					}
					// Every block below follows the same check, dispose, clear sequence; when
					// adding a new tool action field, add a matching block here so its resources
					// are released along with the others.
					if (this.safeAndCreateAction != null)
					{
						this.safeAndCreateAction.Dispose();
						this.safeAndCreateAction = null;
					}
					if (this.safeConnShutdownCreateAction != null)
					{
						this.safeConnShutdownCreateAction.Dispose();
						this.safeConnShutdownCreateAction = null;
					}
					if (this.safeDecoupleCreateAction != null)
					{
						this.safeDecoupleCreateAction.Dispose();
						this.safeDecoupleCreateAction = null;
					}
					if (this.safeEdmCreateAction != null)
					{
						this.safeEdmCreateAction.Dispose();
						this.safeEdmCreateAction = null;
					}
					if (this.safeEstopCreateAction != null)
					{
						this.safeEstopCreateAction.Dispose();
						this.safeEstopCreateAction = null;
					}
					if (this.safeMonCreateAction != null)
					{
						this.safeMonCreateAction.Dispose();
						this.safeMonCreateAction = null;
					}
					if (this.safeMutingCreateAction != null)
					{
						this.safeMutingCreateAction.Dispose();
						this.safeMutingCreateAction = null;
					}
					if (this.safeOpmodeCreateAction != null)
					{
						this.safeOpmodeCreateAction.Dispose();
						this.safeOpmodeCreateAction = null;
					}
					if (this.safeOrCreateAction != null)
					{
						this.safeOrCreateAction.Dispose();
						this.safeOrCreateAction = null;
					}
					if (this.safeRsCreateAction != null)
					{
						this.safeRsCreateAction.Dispose();
						this.safeRsCreateAction = null;
					}
					if (this.safeSrCreateAction != null)
					{
						this.safeSrCreateAction.Dispose();
						this.safeSrCreateAction = null;
					}
					if (this.safeTofCreateAction != null)
					{
						this.safeTofCreateAction.Dispose();
						this.safeTofCreateAction = null;
					}
					if (this.safeTonCreateAction != null)
					{
						this.safeTonCreateAction.Dispose();
						this.safeTonCreateAction = null;
					}
					if (this.safeTon2CreateAction != null)
					{
						this.safeTon2CreateAction.Dispose();
						this.safeTon2CreateAction = null;
					}
					if (this.safeTwohandCreateAction != null)
					{
						this.safeTwohandCreateAction.Dispose();
						this.safeTwohandCreateAction = null;
					}
					if (this.safeXorCreateAction != null)
					{
						this.safeXorCreateAction.Dispose();
						this.safeXorCreateAction = null;
					}
					// From here on the list covers actions whose fields are not prefixed "safe";
					// their order in this sequence does not matter, since each block touches only
					// its own field.
					if (this.commentCreateAction != null)
					{
						this.commentCreateAction.Dispose();
						this.commentCreateAction = null;
					}
					if (this.networkCreateAction != null)
					{
						this.networkCreateAction.Dispose();
						this.networkCreateAction = null;
					}
					if (this.safeAddCreateAction != null)
					{
						this.safeAddCreateAction.Dispose();
						this.safeAddCreateAction = null;
					}
					if (this.safeCamMonitorCreateAction != null)
					{
						this.safeCamMonitorCreateAction.Dispose();
						this.safeCamMonitorCreateAction = null;
					}
					if (this.safeCompareCreateAction != null)
					{
						this.safeCompareCreateAction.Dispose();
						this.safeCompareCreateAction = null;
					}
					if (this.safeCounterCreateAction != null)
					{
						this.safeCounterCreateAction.Dispose();
						this.safeCounterCreateAction = null;
					}
					if (this.safeDivCreateAction != null)
					{
						this.safeDivCreateAction.Dispose();
						this.safeDivCreateAction = null;
					}
					if (this.safeEnvelopeCreateAction != null)
					{
						this.safeEnvelopeCreateAction.Dispose();
						this.safeEnvelopeCreateAction = null;
					}
					if (this.safeLimitCreateAction != null)
					{
						this.safeLimitCreateAction.Dispose();
						this.safeLimitCreateAction = null;
					}
					if (this.safeLoadSensingCreateAction != null)
					{
						this.safeLoadSensingCreateAction.Dispose();
						this.safeLoadSensingCreateAction = null;
					}
					if (this.safeMulCreateAction != null)
					{
						this.safeMulCreateAction.Dispose();
						this.safeMulCreateAction = null;
					}
					if (this.safeSBTCreateAction != null)
					{
						this.safeSBTCreateAction.Dispose();
						this.safeSBTCreateAction = null;
					}
					if (this.safeScalingCreateAction != null)
					{
						this.safeScalingCreateAction.Dispose();
						this.safeScalingCreateAction = null;
					}
					if (this.safeSLICreateAction != null)
					{
						this.safeSLICreateAction.Dispose();
						this.safeSLICreateAction = null;
					}
					if (this.safeSLI2CreateAction != null)
					{
						this.safeSLI2CreateAction.Dispose();
						this.safeSLI2CreateAction = null;
					}
					if (this.safeSLPCreateAction != null)
					{
						this.safeSLPCreateAction.Dispose();
						this.safeSLPCreateAction = null;
					}
					if (this.safeSpeedCreateAction != null)
					{
						this.safeSpeedCreateAction.Dispose();
						this.safeSpeedCreateAction = null;
					}
					if (this.safeSubCreateAction != null)
					{
						this.safeSubCreateAction.Dispose();
						this.safeSubCreateAction = null;
					}
					if (this.safeViolationCNTCreateAction != null)
					{
						this.safeViolationCNTCreateAction.Dispose();
						this.safeViolationCNTCreateAction = null;
					}
					// The last two blocks release connect actions, used for drawing connectors
					// between shapes, as opposed to the create actions above that place new
					// elements.
					if (this.commentConnectorConnectAction != null)
					{
						this.commentConnectorConnectAction.Dispose();
						this.commentConnectorConnectAction = null;
					}
					if (this.wiredLinkConnectAction != null)
					{
						this.wiredLinkConnectAction.Dispose();
						this.wiredLinkConnectAction = null;
					}
				}
			}
			finally
			{
				// Runs last, after the derived fields are cleared, so the base Diagram's cleanup
				// happens whether or not disposing is true and whether or not an earlier step
				// threw.
				base.Dispose(disposing);
			}
		}

		#endregion

		#region Constructor, domain class Id

		// If I provide any toolbox filters, the .tbd files will automatically include a list showing which
		// tools I expect to be available in my diagram. Normally that represents a restriction on my diagram
		// but here it seems to serve only to group the tools in certain categories:
		private static System.ComponentModel.ToolboxItemFilterAttribute[] toolboxFilters = new System.ComponentModel.ToolboxItemFilterAttribute[] { new System.ComponentModel.ToolboxItemFilterAttribute("SafetyApplicationLanguage.1.5", System.ComponentModel.ToolboxItemFilterType.Require) };

		/// <summary>
		/// SafetyApplicationLanguageDiagram domain-specific API
		/// </summary>
		/// <param name="partition">Generated code - do not use</param>
		/// <param name="propertyAssignments">Generated code - do not use</param>
		protected SafetyApplicationLanguageDiagramBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
		 : base(partition, propertyAssignments)
		{
		}

		/// <summary>
		/// Domain Model Id; primarily used by generated code.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid("263a9427-8cfd-47b4-9946-3df8738baec1");

		#endregion

		#region Decorator Maps

		#region InPortShape decorator map

		/// <summary>
		/// Wires the decorators of the input port shape: name, assigned variable, discrepancy time,
		/// online value, image and line variants, two-channel marker, negation marks and warning
		/// overlay.
		/// </summary>
		internal static class InPortShapeDecoratorMap
		{
			/// <summary>
			/// The (object, EventArgs) signature lets this method be subscribed as a plain
			/// EventHandler; the event arguments are not read, and all state comes from the sender.
			/// </summary>
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e)
			{
				// The direct cast throws InvalidCastException if the handler is attached to
				// anything that is not a ShapeElement; the shape supplies both the decorator list
				// and the Store used for every binding below.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement associatedShape = (global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement)sender;
				// The variable is reused, but each decorator gets a freshly constructed
				// AssociatedPropertyInfo; reusing one instance would pile up filtering values, so
				// Image1 would for example see both "0" and "1" and show for either.
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo propertyInfo;
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: AssignedVariable
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.AssignedVariableDomainPropertyId);
				// AssociateValueWith makes the decorator display the current value of the given
				// property on the shape's model element and follow later changes to it, rather
				// than showing a fixed string.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "AssignedVariable").AssociateValueWith(associatedShape.Store, propertyInfo);
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: DiscrepancyTime
				// DiscrepancyTime is Text Decorator of InPort.DiscrepancyTime
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort.DiscrepancyTimeDomainPropertyId);
				// One decorator can carry two bindings: its text comes from DiscrepancyTime here,
				// while the next two lines decide whether it is shown at all.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "DiscrepancyTime").AssociateValueWith(associatedShape.Store, propertyInfo);
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort.TwoChannelModeDomainPropertyId);
				// No filtering values are added to this visibility binding, unlike the TwoChannel
				// decorator below, which explicitly lists "True"; the shown or hidden outcome is
				// left to the library's default handling of the TwoChannelMode property.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "DiscrepancyTime").AssociateVisibilityWith(associatedShape.Store, propertyInfo);
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: PortName
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.PortNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "PortName").AssociateValueWith(associatedShape.Store, propertyInfo);
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: Image0
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.PortImageDomainPropertyId);
				// Image0, Image1 and Image2 are alternatives bound to the same PortImage property
				// with one value each, so at most one is visible: with PortImage equal to 1, only
				// "1" matches, so Image1 shows and Image0 and Image2 stay hidden; a value outside
				// 0 to 2 hides all three.
				propertyInfo.FilteringValues.Add("0");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "Image0").AssociateVisibilityWith(associatedShape.Store, propertyInfo);
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: Image1
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.PortImageDomainPropertyId);
				propertyInfo.FilteringValues.Add("1");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "Image1").AssociateVisibilityWith(associatedShape.Store, propertyInfo);
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: Image2
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.PortImageDomainPropertyId);
				propertyInfo.FilteringValues.Add("2");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "Image2").AssociateVisibilityWith(associatedShape.Store, propertyInfo);
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: Line_0
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort.LineDomainPropertyId);
				// Line_0 and Line_1 split on the Line property the same way as the images: Line
				// equal to 0 shows only Line_0, Line equal to 1 shows only Line_1.
				propertyInfo.FilteringValues.Add("0");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "Line_0").AssociateVisibilityWith(associatedShape.Store, propertyInfo);
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: Line_1
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort.LineDomainPropertyId);
				propertyInfo.FilteringValues.Add("1");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "Line_1").AssociateVisibilityWith(associatedShape.Store, propertyInfo);
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: TwoChannel
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort.TwoChannelModeDomainPropertyId);
				// Filtering values are matched against the property's string form, so a boolean
				// property is tested with "True" or "False", as here: the TwoChannel marker shows
				// only while TwoChannelMode is true.
				propertyInfo.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "TwoChannel").AssociateVisibilityWith(associatedShape.Store, propertyInfo);
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: Negation_0
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort.NegationDomainPropertyId);
				// Negation_0 and Negation_1 are a pair on the Negation property; a value of 0
				// shows only the first mark and a value of 1 only the second.
				propertyInfo.FilteringValues.Add("0");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "Negation_0").AssociateVisibilityWith(associatedShape.Store, propertyInfo);
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: Negation_1
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPort.NegationDomainPropertyId);
				propertyInfo.FilteringValues.Add("1");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "Negation_1").AssociateVisibilityWith(associatedShape.Store, propertyInfo);
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: OnlineValue
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.OnlineValueDomainPropertyId);
				// The text of OnlineValue follows the OnlineValue property, while its visibility
				// is keyed to a different property, ShowAlwaysOnlineValue, in the next lines.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "OnlineValue").AssociateValueWith(associatedShape.Store, propertyInfo);
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.ShowAlwaysOnlineValueDomainPropertyId);
				// With this filter the online value is drawn only while ShowAlwaysOnlineValue is
				// true; otherwise the decorator is hidden even if OnlineValue holds a value.
				propertyInfo.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "OnlineValue").AssociateVisibilityWith(associatedShape.Store, propertyInfo);
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: WarningOverlay
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.HasWarningTextDomainPropertyId);
				// The warning overlay image appears only while HasWarningText is true, so clearing
				// the warning property on the model element is enough to remove it from the drawn
				// port.
				propertyInfo.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "WarningOverlay").AssociateVisibilityWith(associatedShape.Store, propertyInfo);
			}

		}
		#endregion

		#region OutPortShape decorator map

		/// <summary>
		/// Wires the decorators of the output port shape; it shares the name, assigned variable,
		/// image and online value bindings with the input port map and adds the OutCircuit_1
		/// marker.
		/// </summary>
		internal static class OutPortShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e)
			{
				// The same cast as in the input port handler; a sender of another type throws
				// InvalidCastException before any binding is made.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement associatedShape = (global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement)sender;
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo propertyInfo;
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: AssignedVariable
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.AssignedVariableDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "AssignedVariable").AssociateValueWith(associatedShape.Store, propertyInfo);
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: PortName
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.PortNameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "PortName").AssociateValueWith(associatedShape.Store, propertyInfo);
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: AssignedVariable
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.AssignedVariableDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "AssignedVariable").AssociateValueWith(associatedShape.Store, propertyInfo);
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: Image0
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.PortImageDomainPropertyId);
				// As on input ports, PortImage selects one of the three image decorators by exact
				// string match: a value of 2 shows only Image2.
				propertyInfo.FilteringValues.Add("0");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "Image0").AssociateVisibilityWith(associatedShape.Store, propertyInfo);
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: Image1
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.PortImageDomainPropertyId);
				propertyInfo.FilteringValues.Add("1");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "Image1").AssociateVisibilityWith(associatedShape.Store, propertyInfo);
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: Image2
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.PortImageDomainPropertyId);
				propertyInfo.FilteringValues.Add("2");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "Image2").AssociateVisibilityWith(associatedShape.Store, propertyInfo);
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: OutCircuit_1
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort.OutCircuitDomainPropertyId);
				// OutCircuit_1 is shown only while the output port's OutCircuit property is true.
				propertyInfo.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "OutCircuit_1").AssociateVisibilityWith(associatedShape.Store, propertyInfo);
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: OnlineValue
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.OnlineValueDomainPropertyId);
				// The online value text and its visibility rule match the input port map: the text
				// follows OnlineValue and is shown only while ShowAlwaysOnlineValue is true.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "OnlineValue").AssociateValueWith(associatedShape.Store, propertyInfo);
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.ShowAlwaysOnlineValueDomainPropertyId);
				propertyInfo.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "OnlineValue").AssociateVisibilityWith(associatedShape.Store, propertyInfo);
			}

		}
		#endregion

		#region CommentBoxShape decorator map

		/// <summary>
		/// Wires the comment box shape, whose single text decorator shows the Text property of the
		/// comment element.
		/// </summary>
		internal static class CommentBoxShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e)
			{
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement associatedShape = (global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement)sender;
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo propertyInfo;
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: Comment
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Comment.TextDomainPropertyId);
				// The decorator is looked up by the name "Comment"; that name must match the
				// decorator defined on the shape or the chained call fails.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "Comment").AssociateValueWith(associatedShape.Store, propertyInfo);
			}

		}
		#endregion

		#region ParamPortShape decorator map

		/// <summary>
		/// Wires the parameter port shape: its name, its timing value, a pair of checkbox images
		/// and a table icon, each shown or hidden by a property of the parameter port.
		/// </summary>
		internal static class ParamPortShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e)
			{
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement associatedShape = (global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement)sender;
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo propertyInfo;
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: PortName
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort.PortNameDomainPropertyId);
				// The port name is bound twice: its text comes from PortName, and the following
				// lines hide it whenever IsPortNameEmpty is true.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "PortName").AssociateValueWith(associatedShape.Store, propertyInfo);
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort.IsPortNameEmptyDomainPropertyId);
				// With "False" as the only filtering value, the name decorator is visible only
				// when IsPortNameEmpty is false, so a port with an empty name shows no name
				// decorator at all.
				propertyInfo.FilteringValues.Add("False");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "PortName").AssociateVisibilityWith(associatedShape.Store, propertyInfo);
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: Value
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort.TimingDomainPropertyId);
				// The Value decorator displays the Timing property, not a property called Value;
				// its name and its data source differ.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "Value").AssociateValueWith(associatedShape.Store, propertyInfo);
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort.IsIconDomainPropertyId);
				// Value is hidden while IsIcon is true and shown only while it is false, so a port
				// drawn as an icon shows no timing text.
				propertyInfo.FilteringValues.Add("False");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "Value").AssociateVisibilityWith(associatedShape.Store, propertyInfo);
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: activate
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort.CheckboxDomainPropertyId);
				// activate and deactivate split on the Checkbox property: with Checkbox equal to 1
				// only activate shows, with 0 only deactivate shows, and any other value hides
				// both.
				propertyInfo.FilteringValues.Add("1");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "activate").AssociateVisibilityWith(associatedShape.Store, propertyInfo);
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: deactivate
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort.CheckboxDomainPropertyId);
				propertyInfo.FilteringValues.Add("0");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "deactivate").AssociateVisibilityWith(associatedShape.Store, propertyInfo);
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: TableIcon
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.ParameterPort.TableDomainPropertyId);
				// The table icon appears only while the Table property is true.
				propertyInfo.FilteringValues.Add("True");
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "TableIcon").AssociateVisibilityWith(associatedShape.Store, propertyInfo);
			}

		}
		#endregion

		#region NetworkSwimLane decorator map

		/// <summary>
		/// Wires the swim lane used for networks, whose single text decorator shows the network's
		/// name.
		/// </summary>
		internal static class NetworkSwimLaneDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, System.EventArgs e)
			{
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement associatedShape = (global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement)sender;
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo propertyInfo;
				/////////////////////////////////////////////////////////////////////////////////
				// Decorator: NetworkName
				propertyInfo = new Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo(global::FenteFen.SALDesigner.SafetyApplicationLanguage.Network.NetworkNameDomainPropertyId);
				// The lane's NetworkName decorator follows the NetworkName property, so renaming
				// the network element updates the drawn lane title without any further code.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(associatedShape.Decorators, "NetworkName").AssociateValueWith(associatedShape.Store, propertyInfo);
			}

		}
		#endregion

		#endregion
	}
}
