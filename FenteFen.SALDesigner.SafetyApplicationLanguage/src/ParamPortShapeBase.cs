#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	
	/// <summary>
	/// Shape ParamPortShape is used to present the FunctionBlock Port on the designer surface.
	/// </summary>
	[System.CLSCompliant(true)]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.ParamPortShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.ParamPortShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[DomainObjectId("806c7ebc-5d9e-416f-b45b-05408118a472")]
	public abstract class ParamPortShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortShape
	{
		#region Constructor
		
		/// <summary>
		/// ParamPortShape domain class id.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid(2154593980u, ((ushort)(23966)), ((ushort)(16751)), ((byte)(180)), ((byte)(91)), ((byte)(5)), ((byte)(64)), ((byte)(129)), ((byte)(24)), ((byte)(164)), ((byte)(114)));
		
		/// <summary>
		/// Initializes a new instance of ParamPortShape
		/// </summary>
		/// <param name="partition">Partition where ParamPortShape instance should be created.</param>
		/// <param name="propertyAssignments">New element property assignments.</param>
		protected ParamPortShapeBase(Partition partition, PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		#endregion

		#region Attached styles

		/// <summary>
		/// Return ClassStyleSet for this shape class.
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			get
			{
				// The style set is built once per class and cached in a static field, so every
				// ParamPortShape shares it; two threads racing here could each build one, and the
				// last write wins.
				StyleSet classStyleSet = ParamPortShapeBase.classStyleSet;
				if (classStyleSet == null)
				{
					classStyleSet = this.CreateClassStyleSet();
					ParamPortShapeBase.classStyleSet = classStyleSet;
				}
				return classStyleSet;
			}
		}
		
		#endregion
		
		#region Shape fields

		/// <summary>
		/// Returns list of shape fields.
		/// </summary>
		public override global::System.Collections.Generic.IList<ShapeField> ShapeFields
		{
			get
			{
				// Shape fields are shared by all instances of this class; the list is created on
				// first access and reused, so per-instance changes to it would affect every port
				// shape.
				global::System.Collections.Generic.IList<ShapeField> shapeFields = ParamPortShapeBase.shapeFields;
				if (shapeFields == null)
				{
					shapeFields = base.CreateShapeFields();
					ParamPortShapeBase.shapeFields = shapeFields;
				}
				return shapeFields;
			}
		}
		#endregion
		
		#region Decorators
		
		private static global::System.EventHandler DecoratorsInitializedEvent;
		
		/// <summary>
		/// DecoratorsInitialized event is raised when decorators collection is initialized.
		/// </summary>
		public static event global::System.EventHandler DecoratorsInitialized
		{
			add
			{
				DecoratorsInitializedEvent += value;
			}
			remove
			{
				DecoratorsInitializedEvent -= value;
			}
		}
		
		/// <summary>
		/// Returns list of shape decorators.
		/// </summary>
		public override global::System.Collections.Generic.IList<Decorator> Decorators
		{
			get
			{
				// Decorators are cached statically like the shape fields, so DecoratorsInitialized
				// fires only on the first access, not once per shape; handlers added after that
				// never see it.
				global::System.Collections.Generic.IList<Decorator> decorators = ParamPortShapeBase.decorators;
				if (decorators == null)
				{
					decorators = base.CreateDecorators();
					ParamPortShapeBase.decorators = decorators;
					if (DecoratorsInitializedEvent != null)
					{
						DecoratorsInitializedEvent(this, global::System.EventArgs.Empty);
					}
				}
				return decorators;
			}
		}
		
		/// <summary>
		/// Helper method to find decorator by decorator name.
		/// </summary>
		/// <param name="decoratorName">Decorator name.</param>
		/// <returns>ParamPortShape decorator corresponding to the decorator name, null if not found.</returns>
		public static Decorator FindParamPortShapeDecorator(string decoratorName)
		{
			// Returns null until some shape has read Decorators, because this helper does not
			// trigger creation of the cached list.
			global::System.Collections.Generic.IList<Decorator> decorators = ParamPortShapeBase.decorators;
			if (decorators == null)
			{
				return null;
			}
			return ParamPortShapeBase.FindDecorator(decorators, decoratorName);
		}

		/// <summary>
		/// OnInitialize is called after shape construction and after establishing links to model element and presentation diagram, but before it is initialized by model and presentation data in OnInitialize processing pass.
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize();
			// Reading Decorators here forces the shared list to exist before host shapes are
			// configured for this instance.
			foreach (Decorator decorator in Decorators)
			{
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}
		#endregion
		#region Size computation

		/// <summary>
		/// Returns the default shape size in inches.
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD DefaultSize
		{
			get
			{
				// The size is in inches: 0.7 wide by 0.2 tall.
				return new global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD(0.7d, 0.2d);
			}
		}
		
		#endregion
		
		#region Styles and resources

		/// <summary>
		/// Initialize element's class styles and resources like pens and brushes. Called once before creation of instances of the class.
		/// </summary>
		/// <param name="classStyleSet">Class style set to add resources to.</param>
		protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			global::Microsoft.VisualStudio.Modeling.Diagrams.PenSettings shapeOutlinePen = new global::Microsoft.VisualStudio.Modeling.Diagrams.PenSettings();
			shapeOutlinePen.Color = global::System.Drawing.Color.FromKnownColor(global::System.Drawing.KnownColor.DarkGray);
			shapeOutlinePen.Width = 0.01f;
			classStyleSet.OverridePen(DiagramPens.ShapeOutline, shapeOutlinePen);
			global::Microsoft.VisualStudio.Modeling.Diagrams.BrushSettings shapeBackgroundBrush = new global::Microsoft.VisualStudio.Modeling.Diagrams.BrushSettings();
			shapeBackgroundBrush.Color = global::System.Drawing.Color.FromKnownColor(global::System.Drawing.KnownColor.WhiteSmoke);
			classStyleSet.OverrideBrush(DiagramBrushes.ShapeBackground, shapeBackgroundBrush);
			global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings shapeTextRegular9FontSettings = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			shapeTextRegular9FontSettings.Style = global::System.Drawing.FontStyle.Regular;
			// Font sizes are in inches; 0.125 inch is 9 points at 72 points per inch, matching the
			// "ShapeTextRegular9" id.
			shapeTextRegular9FontSettings.Size = 0.125f;
			// The "ShapeTextRegular9" id is referenced by the Value and PortName fields below, so
			// renaming it here means renaming it in both places.
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextRegular9"), DiagramFonts.ShapeText, shapeTextRegular9FontSettings);
		}

		/// <summary>
		/// Determines that shape is painted with a background gradient. Returns true when the value of the DiagramBrushes.ShapeBackground brush is a gradient brush.
		/// </summary>
		public override bool HasBackgroundGradient { get{ return false; }}
		#endregion
		
		#region ShapeFields implementation				

		/// <summary>
		/// Create shape field objects and add to shapeFields list.
		/// </summary>
		/// <param name="shapeFields">List to add shape fields to.</param>
		protected override void InitializeShapeFields(global::System.Collections.Generic.IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField valueShapeField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("Value");
			// The default text comes from the domain model's resource manager; a missing resource
			// key gives null rather than an exception.
			valueShapeField.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("ParamPortShapeValueDefaultText");
			valueShapeField.DefaultFocusable = true;
			valueShapeField.DefaultAutoSize = true;
			valueShapeField.AnchoringBehavior.MinimumHeightInLines = 1;
			valueShapeField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			valueShapeField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			valueShapeField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(valueShapeField);
		}
		#endregion
		
		#region Decorators implementation
		/// <summary>
		/// Create decorator objects for this shape.
		/// </summary>
		/// <remarks>We create decorators in this method because decorators can contain references to shape fields.</remarks>
		/// <param name="shapeFields">List of shape fields to use.</param>
		/// <param name="decorators">List to add decorators to.</param>
		protected override void InitializeDecorators(global::System.Collections.Generic.IList<ShapeField> shapeFields, global::System.Collections.Generic.IList<Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);
			// Looks up "Value" by name from the list filled in InitializeShapeFields, so that
			// field has to be added before decorators are created.
			Decorator shapeDecorator8 = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Value"), ShapeDecoratorPosition.Center, PointD.Empty);
			decorators.Add(shapeDecorator8);
			// PortName sits outside the shape, above its top edge, offset by 0.07 inch; the field
			// is built inline and is never added to the shape field list.
			Decorator shapeDecorator9 = new ShapeDecorator(new TextField("PortName") { DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("ParamPortShapePortNameDefaultText"), DefaultFocusable = true, DefaultAutoSize = true, AnchoringBehavior = { MinimumHeightInLines = 1, MinimumWidthInCharacters = 1 }, DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible, DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9") }, ShapeDecoratorPosition.OuterTopCenter, new PointD(0, 0.07));
			decorators.Add(shapeDecorator9);
			// Both activate and deactivate are placed at OuterMiddleLeft with no offset, so if
			// both are visible they draw over each other.
			Decorator shapeDecorator10 = new ShapeDecorator(new ImageField("activate"){DefaultImage = ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("ParamPortShapeactivateDefaultImage"))}, ShapeDecoratorPosition.OuterMiddleLeft, PointD.Empty);
			decorators.Add(shapeDecorator10);
			Decorator shapeDecorator11 = new ShapeDecorator(new ImageField("deactivate"){DefaultImage = ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("ParamPortShapedeactivateDefaultImage"))}, ShapeDecoratorPosition.OuterMiddleLeft, PointD.Empty);
			decorators.Add(shapeDecorator11);
			// The table icon shares the OuterTopCenter anchor with PortName but is offset by 0.35
			// inch instead of 0.07, so the two stack instead of overlapping.
			Decorator shapeDecorator12 = new ShapeDecorator(new ImageField("TableIcon"){DefaultImage = ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("ParamPortShapeTableIconDefaultImage"))}, ShapeDecoratorPosition.OuterTopCenter, new PointD(0, 0.35));
			decorators.Add(shapeDecorator12);
		}
		#endregion
		#region Layout

		/// <summary>
		/// OnBoundsFixup is called from ResizeTo when bounds change to fix up routed connections and reposition nested shapes, afer OnBoundsChange is called. OnBoundsFixup itself updates the host connections.
		/// </summary>
		/// <param name="fixupState">Fixup context state.</param>
		/// <param name="iteration">Which pass through host shapes this is: 0, first pass, 1, second pass, and so on.</param>
		/// <param name="createdDuringViewFixup">Whether the shape was created during view fixup operation.</param>
		public override void OnBoundsFixup(global::Microsoft.VisualStudio.Modeling.Diagrams.BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);
			// Host shapes are repositioned only on the first fixup pass, so later passes do not
			// move them again.
			if (iteration == 0)
			{
				foreach (Decorator decorator in Decorators)
				{
					if (decorator.RequiresHost)
					{
						decorator.RepositionHostShape(decorator.GetHostShape(this));
					}
				}
			}
		}
		#endregion

		#region Static fields
		private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;
		private static global::System.Collections.Generic.IList<ShapeField> shapeFields;
		private static global::System.Collections.Generic.IList<Decorator> decorators;
		#endregion
	}
}
#pragma warning restore 1591
