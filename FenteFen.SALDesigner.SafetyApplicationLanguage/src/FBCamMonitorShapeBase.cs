/*
 * Defines the diagram shape for a cam-monitor function block: an abstract base that extends
 * AnalogFunctionBlockShape with two extra fonts, five text fields, five image fields and a
 * decorator that places each of those ten fields inside the shape. The style set, field list and
 * decorator list are held in static fields, built lazily on first access and shared by every
 * instance of the class. The DSL framework's CreateShapeFields and CreateDecorators call the
 * InitializeShapeFields and InitializeDecorators overrides below, so the field names and font ids
 * used there must match exactly. OnInitialize and OnBoundsFixup then walk the decorators to attach
 * and reposition any host shapes.
 */
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using System.Drawing;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FBCamMonitorShape

	/// <summary>
	/// The display name and description are looked up in the domain model's resource file by these
	/// keys, and the DomainObjectId value is the same Guid as DomainClassId below.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCamMonitorShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("76049579-0409-4ddb-b835-5eb0168437f0")]
	public abstract class FBCamMonitorShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockShape
	{
		#region Constructor, domain class Id

		/// <summary>
		/// FBCamMonitorShape domain class Id. Value: 76049579-0409-4ddb-b835-5eb0168437f0.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0x76049579, 0x0409, 0x4ddb, 0xb8, 0x35, 0x5e, 0xb0, 0x16, 0x84, 0x37, 0xf0);

		/// <summary>
		/// FBCamMonitorShape shape constructor.
		/// </summary>
		/// <param name="partition">Partition where shape will be created.</param>
		/// <param name="propertyAssignments">Initial values for properties in the form. Pairs of [PropertyId, value].</param>
		protected FBCamMonitorShapeBase(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion
		#region Styleset and fields

		/// <summary>
		/// One style set per class rather than per instance; it stays null until ClassStyleSet is
		/// first read.
		/// </summary>
		private static StyleSet classStyleSet;
		
		/// <summary>
		/// Get the StyleSet for the FBCamMonitorShape class.
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			get
			{
				// The style set is built only once; later reads return the cached object, so font
				// changes made in InitializeResources take effect only on that first build.
				if (classStyleSet == null)
				{
					// CreateClassStyleSet calls the InitializeResources override below, which
					// registers the ShapeTextBold8 and ShapeTextRegular9 fonts that the text
					// fields refer to by id.
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}

		/// <summary>
		/// Shared by all instances; it holds the inherited fields plus the ten fields added in
		/// InitializeShapeFields.
		/// </summary>
		private static IList<ShapeField> shapeFields;

		/// <summary>
		/// Get ShapeField descriptors for the FBCamMonitorShape type.
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				if (shapeFields == null)
				{
					// The base CreateShapeFields calls the InitializeShapeFields override, so the
					// cached list contains the parent shape's fields followed by this class's ten.
					shapeFields = base.CreateShapeFields();
				}
				return shapeFields;
			}
		}

		#endregion
		#region Decorators

		/// <summary>
		/// Built once from the cached shape fields; each decorator points at a field found by name
		/// in that list.
		/// </summary>
		private static IList<Decorator> decorators;
		/// <summary>
		/// Raised once the decorators of the FBCamMonitorShape have been created.
		/// </summary>
		public static event EventHandler DecoratorsInitialized;
		
		/// <summary>
		/// Get decorators in the FBCamMonitorShape.
		/// </summary>
		public override IList<Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					// CreateDecorators calls InitializeDecorators, which reads ShapeFields, so the
					// field cache is filled before any decorator looks up a field.
					decorators = base.CreateDecorators();
					// The event fires only on the first build, with the instance that triggered it
					// as sender; handlers attached after that never see it.
					if (DecoratorsInitialized != null)
					{
						DecoratorsInitialized(this, EventArgs.Empty);
					}
				}
				return decorators;
			}
		}

		/// <summary>
		/// Find a decorator inside the FBCamMonitorShape.
		/// </summary>
		/// <param name="decoratorName">The decorator name.</param>
		/// <returns>Decorator with the passed name or null if no decorator with this name found.</returns>
		public static Decorator FindFBCamMonitorShapeDecorator(string decoratorName)
		{
			// Returns null until some instance has read Decorators; this static lookup never
			// forces the list to be built.
			if (decorators == null)
			{
				return null;
			}
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}

		/// <summary>
		/// Called when this instance is initialized. Configures the host shapes of
		/// decorators that require one.
		/// </summary>
		public override void OnInitialize()
		{	
			// The base initialization runs first; reading Decorators here builds the shared list
			// if no other instance has done so yet.
			base.OnInitialize();
			foreach (Decorator decorator in Decorators)
			{
				// Only decorators that need a separate host shape are configured; the ten
				// ShapeDecorators added below are placed directly within this shape.
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}

		#endregion
		#region Size and resources

		/// <summary>
		/// Returns a SizeD representing the default size of the shape.
		/// </summary>
		public override SizeD DefaultSize
		{
			get
			{
				// Size in diagram world units, width 3.47 by height 5.4; the decorator offsets
				// below, up to 4.8 down, fit inside this height.
				return new SizeD(3.47, 5.4);
			}
		}

		/// <summary>
		/// Locate localization resources.
		/// </summary>
		/// <param name="classStyleSet">StyleSet for FBCamMonitorShape.</param>
		/// <remarks>Called to determine what resources are associated with this shape type.
		/// The StyleSetResourceId provides the fonts and pens to the painting code; do not use inline arguments for them.</remarks>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			// The parent's fonts and pens are registered first, and the two fonts added here come
			// on top of them.
			base.InitializeResources(classStyleSet);
			FontSettings fontSettings;
			fontSettings = new FontSettings();
			fontSettings.Style = global::System.Drawing.FontStyle.Bold;
			// 0.111111104 is 8/72 and 0.125 below is 9/72, which matches the 8 and 9 in the two
			// resource id names.
			fontSettings.Size = 0.111111104f;
			// The empty first part plus the name form the id that DefaultFontId in
			// InitializeShapeFields must repeat exactly for the font to be found.
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextBold8"), DiagramFonts.ShapeText, fontSettings);
			fontSettings = new FontSettings();
			fontSettings.Style = global::System.Drawing.FontStyle.Regular;
			fontSettings.Size = 0.125f;
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextRegular9"), DiagramFonts.ShapeText, fontSettings);
		}

		/// <summary>
		/// Initialize shape fields.
		/// </summary>
		/// <param name="shapeFields">List of shape fields.</param>
		/// <remarks>Ownership of 'shapeFields' is not yet defined, do not hold references to it.</remarks>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);
			// Each text field follows the same pattern: a resource default text, focusable and
			// auto-sized, at least one line high and one character wide, and hidden from
			// accessibility tools.
			TextField textField0 = new TextField("FunctionName");
			// The default text comes from the domain model's resource manager by key, so changing
			// a label means editing the resource rather than this code.
			textField0.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBCamMonitorShapeFunctionNameDefaultText");
			textField0.DefaultFocusable = true;
			textField0.DefaultAutoSize = true;
			textField0.AnchoringBehavior.MinimumHeightInLines = 1.0;
			textField0.AnchoringBehavior.MinimumWidthInCharacters = 1.0;
			textField0.DefaultAccessibleState = AccessibleStates.Invisible;
			// Only the function name uses the bold font; every other text field uses
			// ShapeTextRegular9.
			textField0.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextBold8");
			shapeFields.Add(textField0);
			TextField textField1 = new TextField("InstanceName");
			textField1.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBCamMonitorShapeInstanceNameDefaultText");
			textField1.DefaultFocusable = true;
			textField1.DefaultAutoSize = true;
			textField1.AnchoringBehavior.MinimumHeightInLines = 1.0;
			textField1.AnchoringBehavior.MinimumWidthInCharacters = 1.0;
			textField1.DefaultAccessibleState = AccessibleStates.Invisible;
			textField1.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(textField1);
			TextField textField2 = new TextField("OrderOfExecutionNumber");
			textField2.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBCamMonitorShapeOrderOfExecutionNumberDefaultText");
			textField2.DefaultFocusable = true;
			textField2.DefaultAutoSize = true;
			textField2.AnchoringBehavior.MinimumHeightInLines = 1.0;
			textField2.AnchoringBehavior.MinimumWidthInCharacters = 1.0;
			textField2.DefaultAccessibleState = AccessibleStates.Invisible;
			textField2.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(textField2);
			// Image fields take their default bitmap from resource objects passed through
			// ImageHelper.GetImage; unlike the text fields, they get no focus, size or font
			// settings.
			ImageField imageField0 = new ImageField("fbIcon");
			imageField0.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCamMonitorShapefbIconDefaultImage"));
			shapeFields.Add(imageField0);
			// The Act and Deact images for each mode are separate fields that the decorators below
			// place at the same spot.
			ImageField imageField1 = new ImageField("ExcentricModeAct");
			imageField1.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCamMonitorShapeExcentricModeActDefaultImage"));
			shapeFields.Add(imageField1);
			ImageField imageField2 = new ImageField("ExcentricModeDeact");
			imageField2.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCamMonitorShapeExcentricModeDeactDefaultImage"));
			shapeFields.Add(imageField2);
			ImageField imageField3 = new ImageField("PendulumModeAct");
			imageField3.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCamMonitorShapePendulumModeActDefaultImage"));
			shapeFields.Add(imageField3);
			ImageField imageField4 = new ImageField("PendulumModeDeact");
			imageField4.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCamMonitorShapePendulumModeDeactDefaultImage"));
			shapeFields.Add(imageField4);
			// The two mode labels are added after the five images, so they follow them in the
			// shared list.
			TextField textField3 = new TextField("ExcentricMode");
			textField3.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBCamMonitorShapeExcentricModeDefaultText");
			textField3.DefaultFocusable = true;
			textField3.DefaultAutoSize = true;
			textField3.AnchoringBehavior.MinimumHeightInLines = 1.0;
			textField3.AnchoringBehavior.MinimumWidthInCharacters = 1.0;
			textField3.DefaultAccessibleState = AccessibleStates.Invisible;
			textField3.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(textField3);
			TextField textField4 = new TextField("PendulumMode");
			textField4.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBCamMonitorShapePendulumModeDefaultText");
			textField4.DefaultFocusable = true;
			textField4.DefaultAutoSize = true;
			textField4.AnchoringBehavior.MinimumHeightInLines = 1.0;
			textField4.AnchoringBehavior.MinimumWidthInCharacters = 1.0;
			textField4.DefaultAccessibleState = AccessibleStates.Invisible;
			textField4.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(textField4);
		}

		/// <summary>
		/// Initialize decorators.
		/// </summary>
		/// <param name="shapeFields">List of shape fields.</param>
		/// <param name="decorators">List of decorators.</param>
		/// <remarks>Ownership of 'decorators' is not yet defined, do not hold references to it.</remarks>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			// Decorators are created from the shapeFields list passed in, which is the list under
			// construction, and not from the static cache.
			base.InitializeDecorators(shapeFields, decorators);
			// Positions are offsets from the named corner in world units; here the function name
			// starts 0.3 to the right of the top-left corner.
			Decorator decorator0 = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "FunctionName"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.3, 0));
			decorators.Add(decorator0);
			// Drawn 0.15 below the function name, at the same horizontal offset.
			Decorator decorator1 = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "InstanceName"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.3, 0.15));
			decorators.Add(decorator1);
			// PointD.Empty places the execution number right in the top-right corner, with no
			// offset.
			Decorator decorator2 = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"), ShapeDecoratorPosition.InnerTopRight, PointD.Empty);
			decorators.Add(decorator2);
			// The icon sits at the top-left corner with no offset, which is why the two name
			// fields above start 0.3 to the right.
			Decorator decorator3 = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "fbIcon"), ShapeDecoratorPosition.InnerTopLeft, PointD.Empty);
			decorators.Add(decorator3);
			// ExcentricModeAct and ExcentricModeDeact share the offset (1.2, 4.8), so both images
			// occupy the same spot.
			Decorator decorator4 = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "ExcentricModeAct"), ShapeDecoratorPosition.InnerTopLeft, new PointD(1.2, 4.8));
			decorators.Add(decorator4);
			Decorator decorator5 = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "ExcentricModeDeact"), ShapeDecoratorPosition.InnerTopLeft, new PointD(1.2, 4.8));
			decorators.Add(decorator5);
			// The pendulum images share (1.2, 4.6), 0.2 above the eccentric-mode images.
			Decorator decorator6 = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "PendulumModeAct"), ShapeDecoratorPosition.InnerTopLeft, new PointD(1.2, 4.6));
			decorators.Add(decorator6);
			Decorator decorator7 = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "PendulumModeDeact"), ShapeDecoratorPosition.InnerTopLeft, new PointD(1.2, 4.6));
			decorators.Add(decorator7);
			// Each mode label sits 0.2 to the right of its images, at x 1.4, on the same row: 4.8
			// for eccentric mode and 4.6 for pendulum mode below.
			Decorator decorator8 = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "ExcentricMode"), ShapeDecoratorPosition.InnerTopLeft, new PointD(1.4, 4.8));
			decorators.Add(decorator8);
			Decorator decorator9 = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "PendulumMode"), ShapeDecoratorPosition.InnerTopLeft, new PointD(1.4, 4.6));
			decorators.Add(decorator9);
		}

		/// <summary>
		/// Called when the bounding box is changed.
		/// </summary>
		/// <param name="fixupState">Bounds fixup state.</param>
		/// <param name="iteration">Call iteration.</param>
		/// <param name="createdDuringViewFixup">If this is being called while creating shape during view fixup process.</param>
		/// <remarks>Custom code should not call this method directly.</remarks>
		public override void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{	
			// The base bounds fixup runs first so that this shape's bounds are settled before any
			// host shape is moved.
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);
			// Host shapes are repositioned only on the first fixup pass; later passes with a
			// higher iteration number leave them alone.
			if (0 == iteration)
			{
				foreach (Decorator decorator in Decorators)
				{
					if (decorator.RequiresHost)
					{
						// Each host shape is looked up for this instance and moved to match its
						// decorator's position.
						decorator.RepositionHostShape(decorator.GetHostShape(this));
					}
				}
			}
		}

		#endregion
		#region Child images


		/// <summary>
		/// Get image for FBCamMonitorShape.
		/// </summary>
		protected override Image Image
		{
			get
			{
				// The resource is read and converted on every access; nothing is cached here,
				// unlike the style set, fields and decorators.
				return ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCamMonitorShapeImage"));
			}
		}


		#endregion
	}

	#endregion
}
