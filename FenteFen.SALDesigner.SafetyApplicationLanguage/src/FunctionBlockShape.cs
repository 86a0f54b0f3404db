namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	
	/// <summary>
	/// FunctionBlockShape is a GeometryShape that keeps track of its supporting
	/// environment: the Diagram it lives in and its ShapeFields and Decorators.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("61b5a697-6590-4c96-acde-a8580fafce44")]
	public abstract class FunctionBlockShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseShape
	{
		#region Constructor, domain class Id
		
		/// <summary>
		/// FunctionBlockShape domain class Id.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0x61b5a697, 0x6590, 0x4c96, 0xac, 0xde, 0xa8, 0x58, 0xf, 0xaf, 0xce, 0x44);
		
		/// <summary>
		/// FunctionBlockShape domain class constructor.
		/// Must be protected, as this class is abstract.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		protected FunctionBlockShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		#endregion
		#region Shape Fields
		/// <summary>
		/// Initialize ShapeFields collection for FunctionBlockShape.
		/// 
		/// Be sure to call the base class to ensure that base classfields are added.
		/// </summary>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			#region ShowDiagnosticsInGeneratedCode
			// The base class fields come first, so the icon is added after them and is not
			// replaced.
			base.InitializeShapeFields(shapeFields);
			#endregion
			// The field name "tc3Icon" is also the key used by InitializeDecorators to find this
			// field, so both places must change together.
			ImageField imageFieldtc3Icon = new ImageField("tc3Icon");
			imageFieldtc3Icon.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FunctionBlockShapetc3IconDefaultImage"));
			shapeFields.Add(imageFieldtc3Icon);
		}
		#endregion
		#region Decorator support
		/// <summary>
		/// Initialize Decorators on FunctionBlockShape.
		///
		/// Be sure to call the base class to ensure that base classdecorators are added.
		/// </summary>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			#region ShowDiagnosticsInGeneratedCode
			base.InitializeDecorators(shapeFields, decorators);
			#endregion
			// The icon is placed in the top right corner with no offset. The base decorators added
			// first are kept.
			Decorator shapeDecoratortc3Icon = new ShapeDecorator(FindShapeField(shapeFields, @"tc3Icon"), ShapeDecoratorPosition.InnerTopRight, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(shapeDecoratortc3Icon);
		}
		#endregion
		#region Style dereferencing properties
		/// <summary>
		/// Returns the currently resolved Image.
		/// </summary>
		protected override global::System.Drawing.Image Image
		{
			get
			{
				// The image is fetched from the resources each time the property is read; nothing
				// here caches it.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FunctionBlockShapeImage"));
			}
		}
		#endregion
	}
	
	/// <summary>
	/// This is the class that derived shapes extend; it adds nothing to the base class, so any
	/// hand-written additions for the shape belong here.
	/// </summary>
	[CLSCompliant(true)]
	public abstract class FunctionBlockShape : FunctionBlockShapeBase
	{
		
		protected FunctionBlockShape(Microsoft.VisualStudio.Modeling.Partition partition, Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
	}
}
