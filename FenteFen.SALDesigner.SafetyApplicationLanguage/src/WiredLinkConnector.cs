using System;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Models the appance of a wired link connector shape. This is the connector that connets variables and function blocks with wired links.
	/// </summary>
	[CLSCompliant(true)]
	public class WiredLinkConnector : WiredLinkConnectorBase
	{
		/// <summary>
		/// <para>The ModifyLuminosity method is called when a presentation element is either hot or being pressed in a view. It starts with the value provided by the base call.</para>
		/// 
		/// <para>When the highlighting option is enabled and either the source or target port is selected and highlighted, this method sets the luminosity to 200 if the
		/// connector has the top level color, otherwise to 130.</para>
		/// </summary>
		/// <param name="currentLuminosity">The luminosity being displayed by the shape prior to calling ModifyLuminisoty in the base class.</param>
		/// <param name="view">The DiagramClientView being rendered.</param>
		/// <returns>A value representing how much to modify the luminosity of this element.</returns>
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnector.#ModifyLuminosity(System.Int32,Microsoft.VisualStudio.Modeling.Diagrams.DiagramClientView)", Justification = "The color string value may never be translated as it is an HTML coded color and not a name for the color.")]
	    protected override int ModifyLuminosity(int currentLuminosity, DiagramClientView view)
		{
			// The base value is returned unchanged whenever any of the checks below stops
			// processing.
			int result = base.ModifyLuminosity(currentLuminosity, view);

			// Do not apply additional highlighting during is option is in the options.
			if (view != null && view.Diagram != null && view.Diagram.ModelElement != null && (view.Diagram.ModelElement as SafetyApplication).HighlightFbPortsAndConnectorsCallback.Invoke() == false)
			{
				// The callback result decides whether highlighting applies at all. When it returns
				// false, no port or selection checks are made.
				return result;
			}

			// Highlighting is skipped during undo, redo, rollback and serialization, and the base
			// value is kept.
			if (this.Store != null &&
				this.Store.InUndoRedoOrRollback == false && this.Store.InSerializationTransaction == false)
			{
				// A connector whose element is not a WiredLink keeps the base luminosity.
				WiredLink link = this.ModelElement as WiredLink;

				if (link == null)
				{
					return result;
				}

				// Only links with a function block port at both ends are highlighted. Links that
				// have a variable at either end keep the base value.
				if (link.SourceFunctionBlockPort != null && link.TargetFunctionBlockPort != null)
				{
					// Only the first presentation of each port is considered. If a port has no
					// shape, or its shape is not a FunctionBlockPortShape, the link is left at the
					// base value.
					FunctionBlockPortShape sourceFunctionBlockPortShape = PresentationViewsSubject.GetPresentation(link.SourceFunctionBlockPort).FirstOrDefault() as FunctionBlockPortShape;
					FunctionBlockPortShape targetFunctionBlockPortShape = PresentationViewsSubject.GetPresentation(link.TargetFunctionBlockPort).FirstOrDefault() as FunctionBlockPortShape;

					// Can't process without shapes.
					if (sourceFunctionBlockPortShape == null || targetFunctionBlockPortShape == null)
					{
						return result;
					}

					// Either end is enough. The selected port must also have HighlightPort set;
					// selection alone does not highlight the link.
					if ((sourceFunctionBlockPortShape.Selected(view) && link.SourceFunctionBlockPort.HighlightPort) || (targetFunctionBlockPortShape.Selected(view) && link.TargetFunctionBlockPort.HighlightPort))
					{
						// The chosen value replaces the base result instead of adjusting it. A
						// connector with exactly this color gets 200, and any other color gets
						// 130.
						if (Color.Equals(Color.FromArgb(0, 204, 0)))
						{
							// The connector is on the top level.
							result = 200;
						}
						else
						{
							// The connector is nested.
							result = 130;
						}
					}
				}
			}

			return result;
		}

		#region Constructors
		/// <summary>
		/// Constructor called by CreateInstance. Internal constructor called by the Shape types that will host an instance of this shape type.
		/// </summary>
		/// <param name="store">The store where the new ShapeElement is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and values to be assigned as part of the create.</param>
		public WiredLinkConnector(Store store, params PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartitionForClass(WiredLinkConnectorBase.DomainClassId) : null, propertyAssignments)
		{
		}

		/// <summary>
		/// Constructor called by CreateInstance. Internal constructor called by the Shape types that will host an instance of this shape type.
		/// </summary>
		/// <param name="partition">The partition where the new ShapeElement is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and values to be assigned as part of the create.</param>
		public WiredLinkConnector(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion
	}
}
