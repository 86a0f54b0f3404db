namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	
	/// <summary>
	/// ComponentShape is a GeometryShape that keeps track of its supporting
	/// environment: the Diagram it lives in and its ShapeFields and Decorators.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.ComponentShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("59d46a1a-2708-4898-8e53-72a955689d96")]
	public class ComponentShape : global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape
	{
		#region Constructor, domain class Id
		
		/// <summary>
		/// ComponentShape domain class Id.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0x59d46a1a, 0x2708, 0x4898, 0x8e, 0x53, 0x72, 0xa9, 0x55, 0x68, 0x9d, 0x96);
		
		/// <summary>
		/// ComponentShape domain class constructor.
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public ComponentShape(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				this((store == null) ? null : store.DefaultPartitionForClass(DomainClassId), propertyAssignments)
		{
		}
		
		/// <summary>
		/// ComponentShape domain class constructor.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public ComponentShape(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		#endregion
		#region Fixup support
		
		/// <summary>
		/// Your element fixup logic here.
		///
		/// This method is called whenever an element needs to adjust or update its
		/// own bounding box.  That could be because the subject or selection
		/// changed so that child shapes are expanded or collapsed, or it could
		/// be because your shape requested a fixup more explicitly via
		/// DiagramElement.RequestFixup. The 'fixupState' parameter indicates
		/// why the fixup was requested.
		///
		/// Typically your new size or new position will depend entirely on your
		/// default size (DefaultSize property), your anchoring behavior
		/// (AnchoringBehavior property on the Diagram class), and the amount of
		/// text if your shape contains any (via text fields and decorators), but you can
		/// override this to contruct any layout you like.
		///
		/// </summary>
		/// <param name="fixupState">This indicates the reason for the fixup.</param>
		/// <param name="iteration">The iteration number of the call. This method may be called more than
		/// once for each fixup, so care must be taken in your implementation to avoid
		/// infinite loops.</param>
		/// <param name="createdDuringViewFixup">True, if this fixup was requested during an active
		/// view-fixup pass. This can happen under certain circumstances, for example, when a fixup is
		/// run for a link.</param>
		public override void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			#region ShowDiagnosticsInGeneratedCode
			// The base fixup runs first so that the bounds are already settled before any hosted
			// decorator shapes are moved to follow them.
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);
			#region Iteration 0 only fixups
			// The decorator host shapes are repositioned only on the first pass, because this
			// method may be called several times for one fixup and repeating the move on later
			// passes could keep requesting further fixups.
			if (iteration == 0)
			{
				#region Reposition decorator's host shapes
				global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator currentDecorator;
				for (global::System.Collections.Generic.IEnumerator<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators = this.Decorators.GetEnumerator(); decorators.MoveNext(); )
				{
					currentDecorator = decorators.Current;
					// Only decorators that sit in their own host shape need moving; plain
					// decorators are drawn relative to this shape and follow it without help.
					if (currentDecorator.RequiresHost)
					{
						currentDecorator.RepositionHostShape(currentDecorator.GetHostShape(this));
					}
				}
				
				#endregion
			}
			#endregion
			#endregion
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
				// The style set is held in a static field, so one instance is built and then
				// shared by every ComponentShape; changes made to it reach all of them.
				if ((classStyleSet == null))
				{
					classStyleSet = this.CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}
		#endregion
		/// <summary>
		/// Initialize non-type static shape resources for my class named StyleSet.
		///
		/// Resource references can be made using 'new
		/// StyleSetResourceId(null,&lt;resource that you want&gt;'.
		///
		/// Be sure to call the base class to ensure that base classresources are added.
		/// </summary>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			#region ShowDiagnosticsInGeneratedCode
			// The base resources are added first, so the pen, brush and font overrides below
			// replace the inherited defaults instead of being overwritten by them.
			base.InitializeResources(classStyleSet);
			#endregion
			#region Custom code
			PenSettings shapeOutlinePen = new PenSettings();
			shapeOutlinePen.Color = System.Drawing.Color.FromArgb(255, 113, 111, 110);
			// Diagram units are inches, so 0.01 draws a thin outline whatever the zoom level.
			shapeOutlinePen.Width = 0.01F; // width in inches
			classStyleSet.OverridePen(DiagramPens.ShapeOutline, shapeOutlinePen);
			BrushSettings shapeBackgroundBrush = new BrushSettings();
			shapeBackgroundBrush.Color = System.Drawing.Color.FromArgb(255, 227, 226, 231);   //     #E3E2E7
			classStyleSet.OverrideBrush(DiagramBrushes.ShapeBackground, shapeBackgroundBrush);
			FontSettings shapeTextRegular9 = new FontSettings();
			shapeTextRegular9.Style = System.Drawing.FontStyle.Regular;
			// Font sizes are also in inches: 0.125 inch is 9 points at 72 points per inch, which
			// is where the name ShapeTextRegular9 comes from.
			shapeTextRegular9.Size = 0.125F;
			// The text fields look this font up through the same resource id string, so the two
			// names have to stay identical.
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextRegular9"), DiagramFonts.ShapeText, shapeTextRegular9);
			#endregion
		}
		#region Style dereferencing properties
		/// <summary>
		/// If the shape has a gradient background brush assigned to it this property specifies whether the
		/// gradient is drawn at all.
		/// </summary>
		public override bool HasBackgroundGradient
		{
			get
			{
				// The gradient is drawn from the ShapeBackground brush that InitializeResources
				// sets.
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
		#region Shape Fields
		/// <summary>
		/// ShapeField store for ComponentShape.
		/// </summary>
		private static global::System.Collections.Generic.IList<ShapeField> shapeFields;
		
		/// <summary>
		/// ShapeField Properties for ComponentShape.
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				// The field list is static and built once, so every instance shares the same field
				// objects; per-instance values are held elsewhere, not on the fields.
				if ((shapeFields == null))
				{
					shapeFields = this.CreateShapeFields();
				}
				return shapeFields;
			}
		}
		
		/// <summary>
		/// Initialize ShapeFields collection for ComponentShape.
		/// 
		/// Be sure to call the base class to ensure that base classfields are added.
		/// </summary>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			#region ShowDiagnosticsInGeneratedCode
			base.InitializeShapeFields(shapeFields);
			#endregion
			TextField textFieldName = new TextField("Name");
			// The default text is read from the domain model resources, so changing the text shown
			// on a new shape means editing the resource and not this code.
			textFieldName.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("ComponentShapeNameDefaultText");
			#region Default characteristics
			textFieldName.DefaultFocusable = true;
			#endregion
			#region AutoSize
			textFieldName.DefaultAutoSize = true;
			#endregion
			// A minimum of one line and one character keeps the field from shrinking to zero size
			// when the name is empty.
			textFieldName.AnchoringBehavior.MinimumHeightInLines = 1;
			textFieldName.AnchoringBehavior.MinimumWidthInCharacters = 1;
			#region Role and accessibility
			// The field is marked invisible to accessibility tools.
			textFieldName.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
			#endregion
			// This must match the id registered in InitializeResources; if no font is registered
			// under this id, the field has no font of its own.
			textFieldName.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(textFieldName);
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
				// The list is built once for the whole class, and the DecoratorsInitialized
				// handlers are raised only on that first build, not on every read.
				if ((decorators == null))
				{
					decorators = this.CreateDecorators();
					// The handlers are copied into a local variable first, so the null check and
					// the call both use the same snapshot.
					global::System.EventHandler initializedHandlers = ComponentShape.DecoratorsInitialized;
					if ((initializedHandlers != null))
					{
						initializedHandlers(this, global::System.EventArgs.Empty);
					}
				}
				return decorators;
			}
		}
		
		/// <summary>
		/// Find a Decorator on ComponentShape.
		/// </summary>
		public static Decorator FindComponentShapeDecorator(string decoratorName)
		{
			// This returns null until some instance has read Decorators, because the static list
			// is created only on that first access.
			if ((decorators == null))
			{
				return null;
			}
			return FindDecorator(decorators, decoratorName);
		}
		
		/// <summary>
		/// Initialize Decorators on ComponentShape.
		///
		/// Be sure to call the base class to ensure that base classdecorators are added.
		/// </summary>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			#region ShowDiagnosticsInGeneratedCode
			base.InitializeDecorators(shapeFields, decorators);
			#endregion
			// The Name field must already have been added by InitializeShapeFields, because the
			// decorator finds it by that exact string.
			Decorator shapeDecorator = new ShapeDecorator(FindShapeField(shapeFields, @"Name"), ShapeDecoratorPosition.InnerTopCenter, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(shapeDecorator);
		}
		
		/// <summary>
		/// Local method used to initialize ComponentShape host shape.
		/// </summary>
		public override void OnInitialize()
		{
			#region ShowDiagnosticsInGeneratedCode
			base.OnInitialize();
			Decorator currentDecorator;
			// The host shapes of decorators are configured here, after base initialization;
			// OnBoundsFixup then keeps those host shapes in position.
			for (global::System.Collections.Generic.IEnumerator<Decorator> decorators = this.Decorators.GetEnumerator(); decorators.MoveNext(); )
			{
				currentDecorator = decorators.Current;
				if (currentDecorator.RequiresHost)
				{
					currentDecorator.ConfigureHostShape(this);
				}
			}
			#endregion
		}
		#endregion
		#region Default shape size
		/// <summary>
		/// Default NodeShape Size
		/// </summary>
		public override SizeD DefaultSize
		{
			get
			{
				// The size is in inches: 1.5 wide by 0.5 high.
				return new SizeD(1.5F, 0.5F);
			}
		}
		#endregion
	}
}
