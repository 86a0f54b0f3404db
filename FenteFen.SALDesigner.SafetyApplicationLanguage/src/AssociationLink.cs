#region Using Directives

using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;


using System.Drawing;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Windows.Forms;
using System.ComponentModel;

#endregion

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region AssociationLink class
	/// <summary>
	/// Link shape that represents the Association instances on the diagram.
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AssociationLink.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AssociationLink.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("cd0ff604-d0ac-4763-a5d4-efe6b8dcb2d9")]
	public class AssociationLink : BinaryLinkShape
	{
		#region Member variables
		/// <summary>
		/// These three caches are static, so every AssociationLink on every diagram shares one
		/// style set, field list and decorator list.
		/// </summary>
		private static StyleSet classStyleSet;

		private static IList<ShapeField> shapeFields;

		private static IList<Decorator> decorators;
		#endregion //Member variables

		#region Constructor, domain properties
		/// <summary>
		/// Domain Class Id for AssociationLink
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0xCD0FF604u, 0xD0AC, 0x4763, 0xA5, 0xD4, 0xEF, 0xE6, 0xB8, 0xDC, 0xB2, 0xD9);
		
		/// <summary>
		/// AssociationLink Constructor
		/// </summary>
		/// <param name="store">Store in which this element should be created.</param>
		/// <param name="propertyAssignments">Initial property assignments for this element.</param>
		public AssociationLink(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartitionForClass(AssociationLink.DomainClassId) : null), propertyAssignments)
		{
		}

		/// <summary>
		/// AssociationLink Constructor
		/// </summary>
		/// <param name="partition">Partition in which this element should be created.</param>
		/// <param name="propertyAssignments">Initial property assignments for this element.</param>
		public AssociationLink(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion
		#region Properties
		/// <summary>
		/// The StyleSet for this link.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				// The style set is built only on the first access and reused afterwards, so
				// InitializeResources runs once for the class, not once per link.
				if (classStyleSet == null)
				{
					classStyleSet = this.CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}

		/// <summary>
		/// Returns <see cref="ShapeField"/>s on this link.
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				if (shapeFields == null)
				{
					shapeFields = CreateShapeFields();
				}
				return shapeFields;
			}
		}

		/// <summary>
		/// Raised when <see cref="Decorators"/> is accessed on an instance of this class.
		/// </summary>
		public static event EventHandler DecoratorsInitialized;

		/// <summary>
		/// Exposes the <see cref="IList{Decorator}"/> on this shape.
		/// </summary>
		public override IList<Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					decorators = CreateDecorators();
					// The event fires only once, when the shared list is first built; later reads
					// of Decorators do not raise it.
					if (DecoratorsInitialized != null)
					{
						DecoratorsInitialized(this, EventArgs.Empty);
					}
				}
				return decorators;
			}
		}

		/// <summary>
		/// Finds this decorator on this shape based on its decorator name. Decorator names are defined on
		/// a DomainModel using <see cref="DomainContextIdAttribute"/> on properties of type <see cref="Decorator"/>.
		/// Alternatively, they can also be added through <see cref="ShapeElement.InitializeDecorators"/>.
		/// </summary>
		/// <param name="decoratorName">Name of the decorator to find on this shape.</param>
		/// <returns>A <see cref="Decorator"/> instance or null if decorator was not found on this element.</returns>
		public static Decorator FindAssociationLinkDecorator(string decoratorName)
		{
			// Returns null until some instance has read Decorators, because the shared list is not
			// built before that.
			if (decorators == null)
			{
				return null;
			}
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}
		#endregion // Properties

		#region Overrides

		/// <summary>
		/// Called when this instance of an element is fully constructed and added to the ModelStore.
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize();

			// Each decorator that needs a host shape is tied to this link when it is created,
			// using the shared decorator list.
			foreach (Decorator decorator in this.Decorators)
			{
				if (decorator.RequiresHost) decorator.ConfigureHostShape(this);
			}
		}

		/// <summary>
		/// Called when this class is loaded by the DomainModel, allows you to set
		/// class-wide style properties.
		/// </summary>
		protected override void InitializeResources(StyleSet classStyleSet)
		{			
			base.InitializeResources(classStyleSet);
			
			PenSettings lineSetting = new PenSettings();
			// The same gray is used for the line, the arrowhead outline and the arrowhead fill, so
			// the whole link looks alike.
			lineSetting.Color = Color.FromArgb(255, 113, 111, 110);
			classStyleSet.OverridePen(DiagramPens.ConnectionLineDecorator, lineSetting);
			
			
			// The width is set only after the decorator pen is overridden, so the arrowhead keeps
			// the default width and only the line gets 0.01.
			lineSetting.Width = .01f;
			classStyleSet.OverridePen(DiagramPens.ConnectionLine, lineSetting);
			BrushSettings brushsetting = new BrushSettings();
			brushsetting.Color = Color.FromArgb(255, 113, 111, 110);
			classStyleSet.OverrideBrush(DiagramBrushes.ConnectionLineDecorator, brushsetting);
		}

		/// <summary>
		/// Called when an instance (i.e. ShapeElement) of this class is created on a diagram.
		/// </summary>
		protected override void InitializeInstanceResources()
		{
			base.InitializeInstanceResources();
		
			// Only the target end gets a decorator, an empty arrow sized 0.1 by 0.1; the source
			// end draws none.
			SetDecorators(null, new SizeD(0.1,0.1), LinkDecorator.DecoratorEmptyArrow, new SizeD(0.1,0.1),false);
		}

		/// <summary>
		/// Called when the model is loaded to fix up the Field settings.
		/// </summary>
		/// <param name="shapeFields">Collection of fields.</param>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);
		}

		/// <summary>
		/// Called when the model is loaded to set up decorators.
		/// </summary>
		/// <param name="shapeFields">Collection of fields to see if additional connector decorator needs to be generated.</param>
		/// <param name="decorators">Collection of decorators for attaching new decorators.</param>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);

			// Label at the top of the target end; it is hidden from accessibility tools, and the
			// minimum size of one line by one character keeps an empty name visible for editing.
			Decorator decorator0 = new ConnectorDecorator(new TextField("TargetRoleName") {DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("AssociationLinkTargetRoleNameDefaultText"),DefaultFocusable = true, DefaultAutoSize = true,AnchoringBehavior = { MinimumHeightInLines = 1, MinimumWidthInCharacters = 1 },DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible}, ConnectorDecoratorPosition.TargetTop, PointD.Empty);
			decorators.Add(decorator0);

			
	
			
			// Same settings as the target label, placed at the top of the source end.
			Decorator decorator1 = new ConnectorDecorator(new TextField("SourceRoleName") {DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("AssociationLinkSourceRoleNameDefaultText"),DefaultFocusable = true, DefaultAutoSize = true,AnchoringBehavior = { MinimumHeightInLines = 1, MinimumWidthInCharacters = 1 },DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible}, ConnectorDecoratorPosition.SourceTop, PointD.Empty);
			decorators.Add(decorator1);

			
			
		}		
		#endregion
	
	
		
		
		
	}
	#endregion
}
