namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	
	/// <summary>
	/// Class ParamPortShapeBoundRules.
	/// </summary>
	public class ParamPortShapeBoundRules : BoundsRules
    {
		
		/// <summary>
		/// Method GetCompliantBounds.
		/// </summary>
		/// <param name="shape">Shape used as the geometry for the connection. The shape must be relative to the diagram, not its parent shape.</param>
		/// <param name="proposedBounds">The originally calculated bounds.</param>		
		/// <returns>RectangleD</returns>
		public override RectangleD GetCompliantBounds(ShapeElement shape, RectangleD proposedBounds)
        {
			ParameterPort modelElement = shape.ModelElement as ParameterPort;
			if (modelElement == null)
			{
				return proposedBounds;
			}

			ParamPortShape parameterPortShape = shape as ParamPortShape;
			if (parameterPortShape == null)
			{
				return proposedBounds;
			}

            FunctionBlockBaseShape parentShape = parameterPortShape.ParentShape as FunctionBlockBaseShape;
            if (parentShape == null)
            {
                return proposedBounds;
            }

			// This first read only serves the resize check, because the parent's layout can change
			// once its size is updated.
			PointD location = parentShape.GetTerminalLocation(modelElement);

			if (parentShape is UserFunctionBlockShape)
			{
				UpdateUserFunctionBlockShape((UserFunctionBlockShape)parentShape, parameterPortShape);
			}

			// The location is read again after the parent may have been resized, so the port sits
			// against the new layout.
			location = parentShape.GetTerminalLocation(modelElement);//Get again if shape needs redrawing
			if (location.X > 0 || location.Y> 0)
			{
				if (parentShape is UserFunctionBlockShape)
				{
					MetaParameterPort port = modelElement as MetaParameterPort;
					if(port!=null)
					{
						// Checked and unchecked meta ports get zero width, so only their height is
						// kept, offset 0.2 right and 0.3 down.
						if (port.Checkbox == (byte)CheckBox.Checked || port.Checkbox == (byte)CheckBox.Unchecked)
						{
							return new RectangleD(location.X + 0.2, location.Y + 0.3, 0, parameterPortShape.DefaultSize.Height); 
						}
					}
					if (port != null && port.Checkbox == (byte)CheckBox.Table)
					{
						// A table port with Table set takes up no size at all; otherwise it is
						// placed like a port on a standard block.
						if (port.Table == true)
						{
							return new RectangleD(location.X + 0.2, location.Y + 0.3, 0, 0);


						}
						else
						{
							// The 0.08 left and 0.025 upward shifts line up the port shape with
							// its terminal point.
							return new RectangleD(location.X - 0.08, location.Y - 0.025, parameterPortShape.DefaultSize.Width, parameterPortShape.DefaultSize.Height);
						}
					}
				}
				else
				{
					return new RectangleD(location.X - 0.08, location.Y - 0.025, parameterPortShape.DefaultSize.Width, parameterPortShape.DefaultSize.Height);	
				}
			}

			// On a user block, a port that is not a MetaParameterPort falls through to here and
			// keeps its proposed bounds.
			return proposedBounds;
        }

		

		/// <summary>
		/// Update shape of fb based on new port name
		/// </summary>
		/// <param name="userFunctionBlockShape">user function shape</param>
		/// <param name="parameterPortShape">parameter port shape</param>
		private void UpdateUserFunctionBlockShape(UserFunctionBlockShape userFunctionBlockShape, ParamPortShape parameterPortShape)
		{
			userFunctionBlockShape.GetTextWidthSizeByFunctionBlockPort(parameterPortShape);
			try
			{
				userFunctionBlockShape.Bounds = new RectangleD(userFunctionBlockShape.Bounds.Location, userFunctionBlockShape.CalculateGroupMinimumSize());
			}
			catch { }
		}


	}
}
