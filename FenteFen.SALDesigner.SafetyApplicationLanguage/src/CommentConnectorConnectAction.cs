#region Using Directives

using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;



#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region CommentConnectorConnectAction class
	/// <summary>
	/// Handles the creation of the CommentLink connection
	/// </summary>
	internal class CommentConnectorConnectAction : ConnectAction
	{
		#region Member variables
		private ConnectionType[] connectionTypes;  // All of the ConnectionTypes that CommentConnectorConnectAction supports.
		#endregion

		#region Constructor
		/// <summary>
		/// Creates a CommentConnectorConnectAction.
		/// </summary>
		/// <param name="diagram">The <see cref="Diagram"/> in which the newly created element will reside.</param>
		public CommentConnectorConnectAction(Diagram diagram) : base(diagram, true)
		{
		}
		#endregion // Constructor

		#region Methods
		/// <summary>
		/// Returns the current cursor.
		/// </summary>
		/// <param name="currentCursor">The current cursor.</param>        
		/// <param name="diagramClientView">The current <see cref="DiagramClientView"/> instance.</param>
		/// <param name="mousePosition">Describes the current position of the mouse cursor.</param>
		/// <returns>The current cursor, or an empty cursor if no connection is possible.</returns>
		public override Cursor GetCursor(Cursor currentCursor, DiagramClientView diagramClientView, PointD mousePosition)
		{
			// Only checks before the drag starts; once a shape has been pressed, the base action
			// takes over the cursor, and a cursor already set to No is left alone.
			if (MouseDownHitShape == null && currentCursor != Cursors.No)
			{
				DiagramHitTestInfo hitInfo = new DiagramHitTestInfo(diagramClientView);

				Diagram.DoHitTest(mousePosition, hitInfo);

				ShapeElement target = hitInfo.HitDiagramItem.Shape;
				string connectionMessage = string.Empty;
				// Only one connection type is ever returned, so index 0 is the comment link type;
				// the target is passed as null so only the source is judged.
				ConnectionType connectionType = GetConnectionTypes(target, null)[0];
				// Shows the No cursor over any shape that cannot start a comment link, which gives
				// feedback before the user presses the mouse.
				if (!connectionType.CanCreateConnection(target, null, ref connectionMessage))
				{
					return Cursors.No;
				}
			}

			return base.GetCursor(currentCursor, diagramClientView, mousePosition);
		}

        protected override ConnectionType[] GetConnectionTypes(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
        {
            // Built once on first use and reused for every later query on this action.
            if (connectionTypes == null)
            {
                connectionTypes = new ConnectionType[]
                    {
                        new CommentConnectorConnectionType(),
                    };
            }
            return connectionTypes;
        }
		#endregion
		
		#region CommentConnectorConnectionTypeBase class
		/// <summary>
		/// Holds the shared rules for comment links: pass-through shapes are resolved first, then the
		/// decision and the creation go to CommentReferencesFunctionBlockBasesBuilder.
		/// </summary>
		private class CommentConnectorConnectionTypeBase : ConnectionType
		{			
			protected CommentConnectorConnectionTypeBase()
			{			
			}

			/// <summary>
			/// Removes pass-through shapes from the shape reference.  Pass-through shapes are the Compartment
			/// shape and Simple swimlanes.  Passing a pass-through shape into the Connect method will result 
			/// in attempted connections from the parent shape in the case of a compartment shape, or to the 
			/// diagram in the case of a simple swimlane shape.
			/// </summary>
			/// <param name="shape">The shape reference to remove pass-through shapes from</param>
			/// <returns>The updated shape reference</returns>
			private static ShapeElement RemovePassThroughShapes(ShapeElement shape)
			{
				// If this is a compartment shape, we want to apply the opposite shape to the element's parent shape
				if (shape is Compartment)
				{
					// A compartment is resolved to its parent shape, so the link attaches to the
					// shape that owns the compartment.
					return shape.ParentShape;
				}
				else
				{
					SwimlaneShape swimlaneShape = shape as SwimlaneShape;

					// Apply the opposite shape to the element's parent shape if it's a simple swimlane 
					if (swimlaneShape != null && swimlaneShape.ForwardDragDropToParent)
					{
						return shape.ParentShape;
					}
				}

				return shape;
			}						

			/// <summary>
			/// Determines whether CommentLink can be connected between the two shape.
			/// </summary>			
			/// <param name="sourceShapeElement">The first shape to connect to CommentLink.</param>
			/// <param name="targetShapeElement">The second shape to connect to CommentLink.</param>
			/// <param name="connectionWarning">A parameter containing a warning message that will be presented to the user.</param>
			/// <returns>true if this instance of CommentLink can connect the shapes, otherwise false.</returns>
			public override bool CanCreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, ref string connectionWarning)
			{
				bool canConnect = true;
				
				// A null source throws here; a null target is allowed and means only the source is
				// being checked.
				if (sourceShapeElement == null)
				{
					throw new ArgumentNullException("sourceShapeElement");
				}

				sourceShapeElement = RemovePassThroughShapes(sourceShapeElement);

				ModelElement source = sourceShapeElement.ModelElement;
				// Uses the shape itself when it has no model element, so the builder always
				// receives a non-null element.
				if (source == null) source = sourceShapeElement;

				ModelElement target = null;
				if (targetShapeElement != null)
				{
					targetShapeElement = RemovePassThroughShapes(targetShapeElement);
					target = targetShapeElement.ModelElement;
					if (target == null) target = targetShapeElement;
				}

				// This is an assignment, not a comparison; if the base refuses, its false result
				// is returned and the builder is never asked.
				if (canConnect = base.CanCreateConnection(sourceShapeElement, targetShapeElement, ref connectionWarning))
				{
					// With no target yet, only asks whether the source may begin a comment link.
					if (targetShapeElement == null)
						return CommentReferencesFunctionBlockBasesBuilder.CanAcceptSource(source);
					else
						return CommentReferencesFunctionBlockBasesBuilder.CanAcceptSourceAndTarget(source, target);
				}

				return canConnect;
			}

			public override bool IsValidSourceAndTarget(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
			{
				// Always true, so only CanCreateConnection decides whether a pair is allowed.
				return true;
			}

			/// <summary>
			/// Creates a CommentLink connection between the two shapes.
			/// </summary>			
			/// <param name="sourceShapeElement">The source shape</param>
			/// <param name="targetShapeElement">The target shape</param>
			/// <param name="paintFeedbackArgs">PaintFeedbackArgs containing state about the connection creation</param>
			public override void CreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, PaintFeedbackArgs paintFeedbackArgs)
			{
				if (sourceShapeElement == null)
				{
					throw new ArgumentNullException("sourceShapeElement");
				}

				// Unlike the check above, creating a link needs both ends, so a null target
				// throws.
				if (targetShapeElement == null)
				{
					throw new ArgumentNullException("targetShapeElement");
				}
				
				// Resolved the same way as in CanCreateConnection, so the link is made between the
				// same elements that were checked.
				sourceShapeElement = RemovePassThroughShapes(sourceShapeElement);
				targetShapeElement = RemovePassThroughShapes(targetShapeElement);

				ModelElement source = sourceShapeElement.ModelElement;
				if (source == null) source = sourceShapeElement;

				ModelElement target = targetShapeElement.ModelElement;
				if (target == null) target = targetShapeElement;

				// The builder creates the model link; the connector shape is not made here.
				CommentReferencesFunctionBlockBasesBuilder.Connect(source, target);
			}
		}
		#endregion
		
		#region CommentConnectorConnectionType class
		private class CommentConnectorConnectionType : CommentConnectorConnectionTypeBase
		{
			public CommentConnectorConnectionType()
			{				
			}
		}
		#endregion
	}
	#endregion
}
