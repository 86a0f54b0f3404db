/*
 * Pins an output-port shape to the terminal point that its parent function-block shape computes
 * for it. Unless the model element, the shape and the parent all have the expected types, the
 * proposed bounds are kept. For user function blocks, the port text is re-measured and the block
 * is resized first.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	
	/// <summary>
	/// Class OutPortShapeBoundRules.
	/// </summary>
	public class OutPortShapeBoundRules : BoundsRules
	{
		
		/// <summary>
		/// Method GetCompliantBounds.
		/// </summary>
		/// <param name="shape">Shape used as the geometry for the connection. The shape must be relative to the diagram, not its parent shape.</param>
		/// <param name="proposedBounds">The originally calculated bounds.</param>		
		/// <returns>RectangleD</returns>
		public override RectangleD GetCompliantBounds(ShapeElement shape, RectangleD proposedBounds)
		{
			OutPort modelElement = shape.ModelElement as OutPort;
			if (modelElement == null)
			{
				return proposedBounds;
			}

			OutPortShape outPortShape = shape as OutPortShape;
			if (outPortShape == null)
			{
				return proposedBounds;
			}

            FunctionBlockBaseShape parentShape = outPortShape.ParentShape as FunctionBlockBaseShape;
            if (parentShape == null)
            {
                return proposedBounds;
            }

            // This location is read before any parent resize below, so it reflects the parent's
            // earlier geometry.
            PointD location = parentShape.GetTerminalLocation(modelElement);
			if(parentShape is UserFunctionBlockShape)
			{
				UpdateUserFunctionBlockShape((UserFunctionBlockShape)parentShape, outPortShape);
			}
			// A point not above zero on both axes is treated as having no terminal. Example: (1.0,
			// 0.5) gives a default-size rectangle at (1.0, 0.475).
			if (location.X > 0 || location.Y > 0)
			{
				return new RectangleD(location.X, location.Y-0.025, outPortShape.DefaultSize.Width, outPortShape.DefaultSize.Height);
			}

			return proposedBounds;
        }

		private void UpdateUserFunctionBlockShape(UserFunctionBlockShape userFunctionBlockShape, OutPortShape outPortShape)
		{
			userFunctionBlockShape.GetTextWidthSizeByFunctionBlockPort(outPortShape);
            try
            {
			    // Any exception here is swallowed, leaving the block's bounds unchanged.
			    userFunctionBlockShape.Bounds = new RectangleD(userFunctionBlockShape.Bounds.Location, userFunctionBlockShape.CalculateGroupMinimumSize());
            }catch{}
		}


	}
}
