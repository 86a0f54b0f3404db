/*
 * Defines the abstract diagram shape for the FBTon2 element, extending FunctionBlockShape with its
 * own fonts, shape fields, decorators, default size and icon. The ClassStyleSet, ShapeFields and
 * Decorators getters each build their list once, on first access, and keep it in a static field,
 * so all instances of the class share one copy. Building goes through the base Create methods,
 * which call back into the InitializeResources, InitializeShapeFields and InitializeDecorators
 * overrides below. Decorators find their shape fields by name, so the names added in
 * InitializeShapeFields must match the ones looked up in InitializeDecorators. OnInitialize then
 * binds any decorator that needs a host to each new shape instance.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Drawing.Drawing2D;
	using System.Diagnostics.CodeAnalysis;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;

	/// <summary>
	/// The display name and description come from the DomainModelResx resources, looked up under
	/// the keys given here.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2Shape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTon2Shape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainObjectId("c47b9f8e-d5c2-4875-9dd8-28527a4be2a0")]
	[CLSCompliant(true)]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
		Justification = "Generated code.")]
	public abstract class FBTon2ShapeBase : FunctionBlockShape
	{
		#region Constructor, domain class Id

		/// <summary>
		/// The class is abstract, so only derived classes call this constructor; it hands the
		/// partition and initial property values to FunctionBlockShape unchanged.
		/// </summary>
		protected FBTon2ShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
				: base(partition, propertyAssignments)
		{
		}

		/// <summary>
		/// Uses the same GUID as the DomainObjectId attribute above, and the new modifier hides the
		/// base class's DomainClassId, so lookups through this type get the FBTon2 shape's id.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("DslDirectiveProcessor", "1.0.0.0.")]
		new public static readonly System.Guid DomainClassId = new System.Guid(0xc47b9f8e,0xd5c2,0x4875,0x9d,0xd8,0x28,0x52,0x7a,0x4b,0xe2,0xa0);
		#endregion
		#region ClassStyleSet override
		/// <summary>
		/// Static cache, so every FBTon2 shape shares one style set, created the first time any
		/// instance reads ClassStyleSet.
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;

		protected override global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				if (classStyleSet == null)
				{
					// CreateClassStyleSet ends up in the InitializeResources override, which
					// registers the two fonts the text fields use.
					classStyleSet = this.CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}
		#endregion
		#region ShapeFields override
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;

		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
		{
			get
			{
				if (shapeFields == null)
				{
					// CreateShapeFields calls the InitializeShapeFields override, so the six
					// fields below are built only once per class.
					shapeFields = base.CreateShapeFields();
				}
				return shapeFields;
			}
		}
		#endregion
		#region Decorators override
		/// <summary>
		/// Holds the shared decorator list; FindFBTon2ShapeDecorator reads it directly, so it stays
		/// null until some instance has read Decorators.
		/// </summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;

	    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Any exception may be handled by the user code.")]
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					// CreateDecorators passes the cached shape fields into InitializeDecorators,
					// so the fields must exist before this runs.
					decorators = base.CreateDecorators();
					// The event fires only when the list is first built, so a handler added after
					// that point is never called.
					if (DecoratorsInitialized != null)
						{
						DecoratorsInitialized(this, EventArgs.Empty);
					}
				}
				return decorators;
			}
		}

		public static event EventHandler DecoratorsInitialized;

		/// <param name="decoratorName">
		/// 	The name of the decorator to find.
		/// </param>
		public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindFBTon2ShapeDecorator(string decoratorName)
		{
			// Returns null when no shape of this class has built its decorators yet, rather than
			// building them here.
			if (decorators == null)
			{
				return null;
			}
			return global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(
				decorators,
				decoratorName);
		}

		public override void OnInitialize()
		{
			base.OnInitialize();

			// Reading Decorators here may trigger the one-time build; the list is shared, but
			// ConfigureHostShape is called again for each new instance.
			foreach (Decorator decorator in this.Decorators)
			{
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}
		#endregion
		#region DefaultSize override

		public override SizeD DefaultSize
		{
			get
			{
				// Gives a new shape a width of 3.35 and a height of 2.25 world units, which is
				// room for the decorator offsets set below, the largest being 1.37 by 0.89.
				return new SizeD(3.35, 2.25);
			}
		}
		#endregion
		#region Resource intialization

		/// <summary>
		/// Initializes the fonts used by this shape class.
		/// </summary>
		/// <param name="classStyleSet">
		/// 	The StyleSet for this class
		/// </param>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
			Justification = "Generated code.")]
		[SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocalsCheckUsage",
			Justification = "Generated code.")]
	    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Any exceptions should be handled by custom code.")]
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			// The base fonts are registered first, and the two fonts below are added on top of
			// them.
			base.InitializeResources(classStyleSet);
			FontSettings boldTestFontSettings;
			boldTestFontSettings = new FontSettings();
			boldTestFontSettings.Style = FontStyle.Bold;
			// Font sizes are in inches of world space: 0.11111111 × 72 ≈ 8 points and 0.125 × 72 =
			// 9 points, which matches the 8 and 9 in the resource ids.
			boldTestFontSettings.Size = 0.11111111f;
			// This id is later set as DefaultFontId on the FunctionName field; the regular 9 id is
			// used by the other two text fields.
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty,"ShapeTextBold8"), DiagramFonts.ShapeText, boldTestFontSettings);
			FontSettings regularTestFontSettings;
			regularTestFontSettings = new FontSettings();
			regularTestFontSettings.Style = FontStyle.Regular;
			regularTestFontSettings.Size = 0.125f;
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty,"ShapeTextRegular9"), DiagramFonts.ShapeText, regularTestFontSettings);
		}
		#endregion
		#region Shape Field intialization

		/// <summary>
		/// Initializes ShapeFields collection
		/// </summary>
	    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Any exceptions may be handled by custom code.")]
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);

			ImageField imageField;
			
			TextField textField;

			// Each field name given here is used as the lookup key in InitializeDecorators, so
			// renaming a field means renaming it there as well.
			imageField = new ImageField("fbIcon");
			imageField.DefaultImage = ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBTon2ShapefbIconDefaultImage"));
			shapeFields.Add(imageField);
			textField = new TextField("FunctionName");
			textField.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBTon2ShapeFunctionNameDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1D;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1D;
			// The three text fields are marked Invisible to accessibility tools, although they can
			// take focus and size themselves to their text.
			textField.DefaultAccessibleState = (AccessibleStates.Invisible);
			textField.DefaultFontId = new StyleSetResourceId(string.Empty,"ShapeTextBold8");
			shapeFields.Add(textField);
			textField = new TextField("InstanceName");
			textField.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBTon2ShapeInstanceNameDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1D;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1D;
			textField.DefaultAccessibleState = (AccessibleStates.Invisible);
			textField.DefaultFontId = new StyleSetResourceId(string.Empty,"ShapeTextRegular9");
			shapeFields.Add(textField);
			textField = new TextField("OrderOfExecutionNumber");
			textField.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBTon2ShapeOrderOfExecutionNumberDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1D;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1D;
			textField.DefaultAccessibleState = (AccessibleStates.Invisible);
			textField.DefaultFontId = new StyleSetResourceId(string.Empty,"ShapeTextRegular9");
			shapeFields.Add(textField);
			// Each image is loaded from the domain model's resource manager under a key built from
			// the shape name plus the field name.
			imageField = new ImageField("innerBlock");
			imageField.DefaultImage = ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBTon2ShapeinnerBlockDefaultImage"));
			shapeFields.Add(imageField);
			// Out_0 and Out_1 are given the same offset in InitializeDecorators, so their images
			// are drawn at the same spot on the shape.
			imageField = new ImageField("Out_0");
			imageField.DefaultImage = ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBTon2ShapeOut_0DefaultImage"));
			shapeFields.Add(imageField);
			imageField = new ImageField("Out_1");
			imageField.DefaultImage = ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBTon2ShapeOut_1DefaultImage"));
			shapeFields.Add(imageField);
		}
		#endregion
		#region Decorator intialization

		/// <summary>
		/// Initializes decorators collection
		/// </summary>
	    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Any exceptions should be handled by custom code.")]
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);

			Decorator decorator;

			// The icon sits in the top-left inner corner with no offset, and the text fields are
			// placed relative to it.
			decorator = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "fbIcon"),
				ShapeDecoratorPosition.InnerTopLeft,
				PointD.Empty);
			decorators.Add(decorator);
			// The 0.3 horizontal offset moves the function name to the right of the icon; the
			// instance name below uses the same x and sits 0.15 lower.
			decorator = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "FunctionName"),
				ShapeDecoratorPosition.InnerTopLeft,
				new PointD(0.3,0));
			decorators.Add(decorator);
			decorator = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "InstanceName"),
				ShapeDecoratorPosition.InnerTopLeft,
				new PointD(0.3,0.15));
			decorators.Add(decorator);
			// The order-of-execution number is anchored to the top-right inner corner, so it
			// follows the right edge when the shape is resized.
			decorator = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"),
				ShapeDecoratorPosition.InnerTopRight,
				PointD.Empty);
			decorators.Add(decorator);
			// The inner block image is offset from the top-left corner by 0.5 across and 0.65
			// down, below the two name lines.
			decorator = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "innerBlock"),
				ShapeDecoratorPosition.InnerTopLeft,
				new PointD(0.5,0.65));
			decorators.Add(decorator);
			decorator = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "Out_0"),
				ShapeDecoratorPosition.InnerTopLeft,
				new PointD(1.37,0.89));
			decorators.Add(decorator);
			decorator = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "Out_1"),
				ShapeDecoratorPosition.InnerTopLeft,
				new PointD(1.37,0.89));
			decorators.Add(decorator);
		}
		#endregion
		#region Default icon
		/// <summary>
		/// Gets the default icon image.
		/// </summary>
		/// <value>
		/// The default icon image.
		/// </value>
		protected override Image Image
		{
			get
			{
				// The icon is fetched from the resource manager on every read of Image and is not
				// stored in a field.
				return ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBTon2ShapeImage"));
			}
		}
		#endregion
	}
}
