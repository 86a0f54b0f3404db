/*
 * Builds the diagram appearance of an analog function block shape for the FBSLI2 domain class: two
 * fonts, a set of text and image fields, and the decorators that place those fields on a 3.35 by
 * 3.42 default outline. The style set, field list and decorator list are each built lazily on
 * first request and then kept in static fields, so instances share one copy rather than building
 * their own. InitializeResources, InitializeShapeFields and InitializeDecorators each call the
 * base class first and then append this shape's entries, and the decorators look up their fields
 * by the exact names given when the fields were created. OnInitialize and OnBoundsFixup walk the
 * shared decorator list to configure and reposition any decorator that hosts another shape.
 */
#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System.Drawing;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	
	/// <summary>
	/// Shape for the FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2 domain class.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2Shape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLI2Shape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("831b7199-285c-4b0b-a04c-8b2d14869cea")]
	public abstract class FBSLI2ShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockShape
	{
		#region Shape-scope Properties and Styles

		#region ClassStyleSet override

		/// <summary>
		/// Static cache of the style set, filled on the first read of ClassStyleSet and reused by
		/// every later read from any instance.
		/// </summary>
		private static StyleSet classStyleSet;

		/// <summary>
		/// Overrides <see cref="ShapeElement.ClassStyleSet"/>.
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			get
			{
				// Null means no instance has asked yet; CreateClassStyleSet runs only on that
				// first request, and InitializeResources below adds this shape's fonts to the set
				// it builds.
				if ((FBSLI2ShapeBase.classStyleSet == null))
				{
					FBSLI2ShapeBase.classStyleSet = this.CreateClassStyleSet();
				}
				return FBSLI2ShapeBase.classStyleSet;
			}
		}
		#endregion
		
		#region ShapeFields override

		/// <summary>
		/// Static cache of the field list; it stays null until the first read of ShapeFields, after
		/// which all instances return the same list object.
		/// </summary>
		private static global::System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;

		/// <summary>
		/// Overrides <see cref="ShapeElement.ShapeFields"/>.
		/// </summary>
		public  override global::System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
		{
			get
			{
				if ((FBSLI2ShapeBase.shapeFields == null))
				{
					// Built through the base class, which gives InitializeShapeFields below a list
					// to fill; later reads return the cached list without running that
					// initialization again.
					FBSLI2ShapeBase.shapeFields = base.CreateShapeFields();
				}
				return FBSLI2ShapeBase.shapeFields;
			}
		}
		#endregion
		
		#region Decorators override

		/// <summary>
		/// Static cache of the decorator list, shared like the field list and created only on the
		/// first read of Decorators.
		/// </summary>
		private static global::System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;

		/// <summary>
		/// Raised when class decorators are created. This event is raised only once for the shape.
		/// </summary>
		public static event System.EventHandler DecoratorsInitialized;

		/// <summary>
		/// Overrides <see cref="ShapeElement.Decorators"/>.
		/// </summary>
		public  override global::System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				// Decorators are created once; the DecoratorsInitialized event fires inside this
				// branch, so handlers run on that first creation only and never on later reads.
				if ((FBSLI2ShapeBase.decorators == null))
				{
					FBSLI2ShapeBase.decorators = base.CreateDecorators();
					// Copying the event to a local first means a handler removed between the null
					// check and the call cannot turn the call into a null invocation.
					var decoratorsInitialized = FBSLI2ShapeBase.DecoratorsInitialized;
					if ((decoratorsInitialized != null))
					{
						decoratorsInitialized(this, System.EventArgs.Empty);
					}
				}
				return FBSLI2ShapeBase.decorators;
			}
		}

		/// <summary>
		/// Returns a previously created Decorator. Decorators are created on first request for the
		/// <see cref="Decorators"/> property.
		/// </summary>
		/// <param name="decoratorName">The name of the decorator.</param>
		/// <returns>A created decorator with the given name, or null if the decorator is not found or
		/// <see cref="Decorators"/> has not yet been called.</returns>
		public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindFBSLI2ShapeDecorator(string decoratorName)
		{
			// Returns null until some instance has read Decorators, because the cache is only
			// filled there; callers must force creation first if they need a result.
			if (FBSLI2ShapeBase.decorators == null)
			{
				return null;
			}
			return ShapeElement.FindDecorator(FBSLI2ShapeBase.decorators, decoratorName);
		}
		#endregion
				
		/// <summary>
		/// Overrides <see cref="ShapeElement.OnInitialize"/>.
		/// </summary>
		public override void OnInitialize()
		{
			// The base initialization runs before the decorator pass so the shape is set up when
			// decorators are asked to configure hosts on it.
			base.OnInitialize();
			
			// Reading Decorators here creates the shared list if it does not exist yet, so
			// OnInitialize can be the point where DecoratorsInitialized first fires.
			foreach (Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in this.Decorators)
			{
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}
		#endregion
		
		#region Size override
		/// <summary>
		/// Gets the suggested size of the shape.
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD DefaultSize
		{
			get
			{
				// Width 3.35 and height 3.42 in diagram units; the decorator offsets below, up to
				// 1.84 down from center, are laid out against this size.
				return new global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD(3.35, 3.42);
			}
		}
		#endregion
		
		#region Custom Code
		
		#region InitializeResources override
		
		/// <summary>
		/// Overrides <see cref="ShapeElement.InitializeResources"/>.
		/// </summary>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			// Base fonts are registered first; the two fonts added next use their own resource ids
			// so they add to the set rather than reuse the base entries.
			base.InitializeResources(classStyleSet);

			// Bold font registered under the id "ShapeTextBold8", which the FunctionName field
			// later names as its DefaultFontId, so the id strings must match exactly.
			global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings fontSettings0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			fontSettings0.Style = global::System.Drawing.FontStyle.Bold;
			fontSettings0.Size = 0.111111111f;
			classStyleSet.AddFont(new Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, "ShapeTextBold8"), Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontSettings0);
			global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings fontSettings1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			// Regular font registered under "ShapeTextRegular9", shared by the InstanceName and
			// OrderOfExecutionNumber fields below.
			fontSettings1.Style = global::System.Drawing.FontStyle.Regular;
			fontSettings1.Size = 0.125f;
			classStyleSet.AddFont(new Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, "ShapeTextRegular9"), Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontSettings1);
		}
		#endregion
		
		#region InitializeShapeFields override
		
		/// <summary>
		/// Overrides <see cref="ShapeElement.InitializeShapeFields"/>.
		/// </summary>
		protected override void InitializeShapeFields(global::System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
		{
			// Base fields come first, so this shape's fields are appended after whatever the base
			// class adds.
			base.InitializeShapeFields(shapeFields);

			// The string passed to the TextField constructor is the field's name, which
			// InitializeDecorators passes to FindShapeField; renaming it here requires the same
			// change there.
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textField0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("FunctionName");
			textField0.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBSLI2ShapeFunctionNameDefaultText");
			// The field can take focus and resizes to its text, but never shrinks below one line
			// high and one character wide.
			textField0.DefaultFocusable = true;
			textField0.DefaultAutoSize = true;
			textField0.AnchoringBehavior.MinimumHeightInLines = 1.0000000000000000D;
			textField0.AnchoringBehavior.MinimumWidthInCharacters = 1.0000000000000000D;
			// Marked invisible to accessibility tools; the same settings repeat for the other two
			// text fields.
			textField0.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			textField0.DefaultFontId = new Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, "ShapeTextBold8");
			shapeFields.Add(textField0);
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textField1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("InstanceName");
			textField1.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBSLI2ShapeInstanceNameDefaultText");
			textField1.DefaultFocusable = true;
			textField1.DefaultAutoSize = true;
			textField1.AnchoringBehavior.MinimumHeightInLines = 1.0000000000000000D;
			textField1.AnchoringBehavior.MinimumWidthInCharacters = 1.0000000000000000D;
			textField1.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			textField1.DefaultFontId = new Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(textField1);
			// Image fields take their default picture from the domain model's resource manager
			// under a key built from the shape name and field name.
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("fbIcon");
			imageField0.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSLI2ShapefbIconDefaultImage"));
			shapeFields.Add(imageField0);
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textField2 = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("OrderOfExecutionNumber");
			textField2.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBSLI2ShapeOrderOfExecutionNumberDefaultText");
			textField2.DefaultFocusable = true;
			textField2.DefaultAutoSize = true;
			textField2.AnchoringBehavior.MinimumHeightInLines = 1.0000000000000000D;
			textField2.AnchoringBehavior.MinimumWidthInCharacters = 1.0000000000000000D;
			textField2.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			textField2.DefaultFontId = new Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(textField2);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("innerBlock");
			imageField1.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSLI2ShapeinnerBlockDefaultImage"));
			shapeFields.Add(imageField1);
			// Six output image fields, Out_0 through Out_5, each with its own resource image;
			// InitializeDecorators places them in three pairs.
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField2 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_0");
			imageField2.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSLI2ShapeOut_0DefaultImage"));
			shapeFields.Add(imageField2);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField3 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_1");
			imageField3.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSLI2ShapeOut_1DefaultImage"));
			shapeFields.Add(imageField3);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField4 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_2");
			imageField4.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSLI2ShapeOut_2DefaultImage"));
			shapeFields.Add(imageField4);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField5 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_3");
			imageField5.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSLI2ShapeOut_3DefaultImage"));
			shapeFields.Add(imageField5);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField6 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_4");
			imageField6.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSLI2ShapeOut_4DefaultImage"));
			shapeFields.Add(imageField6);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField7 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_5");
			imageField7.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSLI2ShapeOut_5DefaultImage"));
			shapeFields.Add(imageField7);
		}
		#endregion

		#region InitializeDecorators override

		/// <summary>
		/// Overrides <see cref="Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.InitializeDecorators"/>
		/// </summary>
		protected override void InitializeDecorators(global::System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields, global::System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
		{
			// Base decorators come first; each decorator added here wraps one field found by name
			// in the list InitializeShapeFields filled.
			base.InitializeDecorators(shapeFields, decorators);

			// FunctionName and InstanceName share the horizontal offset 0.3 from center, with
			// InstanceName 0.15 lower, so the two names sit stacked one above the other.
			Decorator decorator0 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "FunctionName"),
				ShapeDecoratorPosition.Center,
				new PointD(0.3, 0));
			decorators.Add(decorator0);
			Decorator decorator1 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "InstanceName"),
				ShapeDecoratorPosition.Center,
				new PointD(0.3, 0.15));
			decorators.Add(decorator1);
			Decorator decorator2 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "fbIcon"),
				ShapeDecoratorPosition.Center,
				PointD.Empty);
			decorators.Add(decorator2);
			// Anchored at the bottom center with no offset, unlike the other decorators, which are
			// positioned relative to the center.
			Decorator decorator3 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"),
				ShapeDecoratorPosition.BottomCenter,
				PointD.Empty);
			decorators.Add(decorator3);
			// The innerBlock image is offset 0.27 right and 0.45 down from center.
			Decorator decorator4 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "innerBlock"),
				ShapeDecoratorPosition.Center,
				new PointD(0.27, 0.45));
			decorators.Add(decorator4);
			// Out_0 and Out_1 get the identical offset (1.35, 1.3), so both images are drawn at
			// the same place on top of each other.
			Decorator decorator5 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "Out_0"),
				ShapeDecoratorPosition.Center,
				new PointD(1.35, 1.3));
			decorators.Add(decorator5);
			Decorator decorator6 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "Out_1"),
				ShapeDecoratorPosition.Center,
				new PointD(1.35, 1.3));
			decorators.Add(decorator6);
			// Out_2 and Out_3 share (1.35, 1.57), one row step lower: 1.57 - 1.3 = 0.27.
			Decorator decorator7 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "Out_2"),
				ShapeDecoratorPosition.Center,
				new PointD(1.35, 1.57));
			decorators.Add(decorator7);
			Decorator decorator8 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "Out_3"),
				ShapeDecoratorPosition.Center,
				new PointD(1.35, 1.57));
			decorators.Add(decorator8);
			// Out_4 and Out_5 share (1.35, 1.84), another 0.27 step down, so the three pairs form
			// a column at x = 1.35 spaced 0.27 apart.
			Decorator decorator9 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "Out_4"),
				ShapeDecoratorPosition.Center,
				new PointD(1.35, 1.84));
			decorators.Add(decorator9);
			Decorator decorator10 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "Out_5"),
				ShapeDecoratorPosition.Center,
				new PointD(1.35, 1.84));
			decorators.Add(decorator10);
		}
		#endregion

		
		/// <summary>
		/// Overrides <see cref="ShapeElement.OnBoundsFixup"/>.
		/// </summary>
		public override void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			// The base fixup runs first so the shape's own bounds are settled before hosted shapes
			// are moved to match them.
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);
			
			// Fix up decorators positions that host other shapes
			if (iteration == 0)
			{	
				// Only iteration 0 does this, so repeated fixup passes do not move hosted shapes
				// again; decorators that host no shape are skipped.
				foreach (Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in this.Decorators)
				{
					if (decorator.RequiresHost)
					{
						decorator.RepositionHostShape(decorator.GetHostShape(this));
					}
				}
			}
		}
		
		
		/// <summary>
		/// Gets the image that will be displayed in the toolbox for this shape.
		/// </summary>
		protected override global::System.Drawing.Image Image
		{
			get
			{
				// Looked up from the resource manager on every read; nothing is cached, unlike the
				// style set, fields and decorators above.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSLI2ShapeImage"));
			}
		}
		#endregion
			
		#region Constructor, domain class Id
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		protected FBSLI2ShapeBase(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		
		/// <summary>
		/// This shape is associated with the FBSLI2 domain class. The domain class Id is a well known id for same concept in different versions of DSL.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid("831b7199-285c-4b0b-a04c-8b2d14869cea");
		#endregion
	}
	
}
#pragma warning restore 1591
