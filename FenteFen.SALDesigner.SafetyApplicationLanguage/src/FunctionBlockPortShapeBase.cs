namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	
	/// <summary>
	/// FunctionBlockPortShape is a GeometryShape that keeps track of its supporting
	/// environment: the Diagram it lives in and its ShapeFields and Decorators.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("9ea3cb71-e46c-4586-ae85-e58c1459b03e")]
	public abstract class FunctionBlockPortShapeBase : global::Microsoft.VisualStudio.Modeling.Diagrams.Port
	{
		#region Constructor, domain class Id
		
		/// <summary>
		/// FunctionBlockPortShape domain class Id.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0x9ea3cb71, 0xe46c, 0x4586, 0xae, 0x85, 0xe5, 0x8c, 0x14, 0x59, 0xb0, 0x3e);
		
		/// <summary>
		/// FunctionBlockPortShape domain class constructor.
		/// Must be protected, as this class is abstract.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		protected FunctionBlockPortShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		#endregion
		#region StyleSet methods
		
		/// <summary>
		/// ShapeElement ClassStyleSet.
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;
		
		/// <summary>
		/// ShapeElement ClassStyleSet. 
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				// The style set is static and belongs to this class, so it is shared by every port
				// shape. No resources are overridden here, so the inherited defaults are used.
				if ((classStyleSet == null))
				{
					classStyleSet = this.CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}
		#endregion
		#region Shape Fields
		/// <summary>
		/// ShapeField store for FunctionBlockPortShape.
		/// </summary>
		private static global::System.Collections.Generic.IList<ShapeField> shapeFields;
		
		/// <summary>
		/// ShapeField Properties for FunctionBlockPortShape.
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				// No InitializeShapeFields override appears in this class, so the list holds
				// whatever the base classes provide, built once and shared.
				if ((shapeFields == null))
				{
					shapeFields = this.CreateShapeFields();
				}
				return shapeFields;
			}
		}
		#endregion
		#region Decorator storage and support
		/// <summary>
		/// ShapeElement Decorators store.
		/// </summary>
		private static global::System.Collections.Generic.IList<Decorator> decorators;
		
		/// <summary>
		/// Supports event handlers for the DecoratorsInitialized
		/// event. This event is fired when the Decorators getter
		/// completes. Static DecoratorsInitialized handlers will
		/// be removed when the last shape instance is destroyed.
		/// </summary>
		public static event global::System.EventHandler DecoratorsInitialized;
		
		/// <summary>
		/// ShapeElement Decorators collection.
		/// </summary>
		public override IList<Decorator> Decorators
		{
			get
			{
				if ((decorators == null))
				{
					// The decorators are created on first read, and the DecoratorsInitialized
					// handlers are raised only at that moment.
					decorators = this.CreateDecorators();
					global::System.EventHandler initializedHandlers = FunctionBlockPortShapeBase.DecoratorsInitialized;
					if ((initializedHandlers != null))
					{
						initializedHandlers(this, global::System.EventArgs.Empty);
					}
				}
				return decorators;
			}
		}
		
		/// <summary>
		/// Find a Decorator on FunctionBlockPortShape.
		/// </summary>
		public static Decorator FindFunctionBlockPortShapeDecorator(string decoratorName)
		{
			// This returns null until some port shape has read Decorators.
			if ((decorators == null))
			{
				return null;
			}
			return FindDecorator(decorators, decoratorName);
		}
		#endregion
		#region Inheritance methods
		#region Default shape size
		/// <summary>
		/// Default NodeShape Size
		/// </summary>
		public override SizeD DefaultSize
		{
			get
			{
				// The default port size is 0.5 by 0.5 inch.
				return new SizeD(0.5F, 0.5F);
			}
		}
		#endregion
		#region Style dereferencing properties
		/// <summary>
		/// If the shape has a gradient background brush assigned to it this property specifies whether the
		/// gradient is drawn at all.
		/// </summary>
		public override bool HasBackgroundGradient
		{
			get
			{
				// The gradient is drawn from the shape's background brush, and with Horizontal it
				// runs from left to right.
				return true;
			}
		}
		
		/// <summary>
		/// If the shape has a gradient background brush assigned to it this property specifies
		/// the direction of the gradient.
		/// </summary>
		public override global::System.Drawing.Drawing2D.LinearGradientMode BackgroundGradientMode
		{
			get
			{
				return global::System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			}
		}
		#endregion
		#endregion
	}
}
