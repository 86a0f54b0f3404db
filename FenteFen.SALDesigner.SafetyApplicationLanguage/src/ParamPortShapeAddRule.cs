namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	
	/// <summary>
	/// AddRule on 'ParamPortShape'.
	/// </summary>
	/// <remarks>
	/// This rule fires when a new shape is created. 
	/// </remarks>
	[RuleOn(typeof(ParamPortShape), FireTime=TimeToFire.LocalCommit)]
	public sealed class ParamPortShapeAddRule : AddRule
	{
		/// <summary>
		/// Called when a shape is added to a view.
		/// </summary>
		/// <param name="e">Event args.</param>
		public override void ElementAdded(ElementAddedEventArgs e)
		{
			// The rule runs at local commit, so the shapes of sibling ports already exist when it
			// runs.
			base.ElementAdded(e);
			ParamPortShape paramPortShape = e.ModelElement as ParamPortShape;
			UserFunctionBlockShape userFunctionBlockShape = paramPortShape.ParentShape as UserFunctionBlockShape;
			if (userFunctionBlockShape != null)
			{
				UserFunctionBlock functionBlock = userFunctionBlockShape.ModelElement as UserFunctionBlock;
				if (functionBlock != null)
				{
					// Each parameter port's first ParamPortShape is pushed right to match the new
					// shape's X, so no port sits left of the newest one.
					foreach (ParameterPort port in functionBlock.ParameterPorts)
					{
						ParamPortShape pPortShape = null;
						foreach (PresentationElement pElm in PresentationViewsSubject.GetPresentation(port))
						{
							pPortShape = pElm as ParamPortShape;
							if (pPortShape != null)
							{
								break;
							}
						}
						if (pPortShape != null)
						{
							if (pPortShape.Bounds.X < paramPortShape.Bounds.X)
							{
								// Only X changes; Y and size stay the same, so ports line up in a
								// column without being resized.
								pPortShape.Bounds = new RectangleD(new PointD(paramPortShape.Bounds.X, pPortShape.Bounds.Y), pPortShape.Bounds.Size);
							}
						}
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Collection of helper functions.
	/// </summary>
	public static class ParamPortShapeRulesHelper
	{
		/// <summary>
		/// Gets the custom rule types defined for ParamPortShape.
		/// </summary>
		/// <returns>An array containing the types of the custom rules.</returns>
		public static Type[] GetCustomParamPortShapeRules()
		{
			// New custom rules for ParamPortShape must be listed here as well.
			return new Type[] { typeof(ParamPortShapeAddRule) };
		}
	}
}
