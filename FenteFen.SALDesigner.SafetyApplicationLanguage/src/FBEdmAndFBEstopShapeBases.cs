/*
 * Builds two abstract diagram-shape bases for function blocks on top of FunctionBlockShape and the
 * Visual Studio Modeling diagram framework: one for FBEdm and one for FBEstop. Each class keeps
 * three static, lazily built caches (style set, shape fields and decorators). Every shape of that
 * class shares them: the first read fills a cache and later reads reuse it. Reading Decorators
 * makes the framework build the shape fields through InitializeShapeFields and then the decorators
 * through InitializeDecorators, which finds fields by name. OnInitialize then walks those
 * decorators so that each one needing a host can configure the new shape. The two classes differ
 * in their resource keys, default height and the placement of the inner block and output images.
 * Warning 1591, for missing XML doc comments, is disabled here and restored at the end.
 */
#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Represents the FBEdm shape.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdmShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), @"FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"FenteFen.SALDesigner.SafetyApplicationLanguage.FBEdmShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), @"FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("1f0824ea-ffd4-46d6-9d65-a06cd5fa9c00")]
	public abstract class FBEdmShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockShape
	{
		#region Constructors, domain class Id
		
		/// <summary>
		/// Initializes a new instance of FBEdmShape.
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their values to be assigned to the element once it is created.</param>
		protected FBEdmShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Domain Class Id represented in this class
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x1f0824ea, 0xffd4, 0x46d6, 0x9d, 0x65, 0xa0, 0x6c, 0xd5, 0xfa, 0x9c, 0x00);
		
		#endregion
		#region Domain properties
		#endregion
		#region Diagram rule helpers
		#endregion
		#region Accessibility helpers for domain properties
		#endregion
		#region Extended properties accessor helpers
		#endregion
		#region Shape class
		/// <summary>
		/// One style set per class, held in a static field, so every FBEdm shape reads the same
		/// object. The fonts added in InitializeResources are therefore registered once, not once
		/// per shape.
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;
		/// <summary>
		/// Shape's class StyleSet.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				// Lazy fill: only the first read builds the style set. The field is private and
				// assigned only here, so every later read returns that same object.
				if (FBEdmShapeBase.classStyleSet == null)
				{
					// CreateClassStyleSet runs the InitializeResources override below. This
					// instance only serves to reach that virtual path; the result is stored for
					// all other instances.
					FBEdmShapeBase.classStyleSet = this.CreateClassStyleSet();
				}
				return FBEdmShapeBase.classStyleSet;
			}
		}
		#endregion
		#region Initialize host shape
		/// <summary>
		/// Static template list of shape fields, built once and shared by every FBEdm shape.
		/// </summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;
		/// <summary>
		/// Fields for shape.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
		{
			get
			{
				if (FBEdmShapeBase.shapeFields == null)
				{
					// CreateShapeFields fills a new list through the InitializeShapeFields
					// override below. The list holds the fields from the base classes followed by
					// the seven added there: fbIcon, FunctionName, InstanceName,
					// OrderOfExecutionNumber, innerBlock, Out_0 and Out_1.
					FBEdmShapeBase.shapeFields = base.CreateShapeFields();
				}
				return FBEdmShapeBase.shapeFields;
			}
		}
		#endregion
		#region DecoratedName
		/// <summary>
		/// Static decorator list. FindFBEdmShapeDecorator reads this field directly, so that method
		/// sees null until some FBEdm shape has read Decorators.
		/// </summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;
		/// <summary>
		/// Decorators for shape.
		/// </summary>
		public static event global::System.EventHandler DecoratorsInitialized;
		/// <summary>
		/// Decorators for shape.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				if (FBEdmShapeBase.decorators == null)
				{
					// Building the decorators passes the shape field list into
					// InitializeDecorators, which looks fields up by name. The names given there
					// must therefore match those added in InitializeShapeFields.
					FBEdmShapeBase.decorators = base.CreateDecorators();
					// The event is raised only on the read that builds the list, after the list is
					// filled and before it is returned. Handlers can adjust the decorators before
					// any shape uses them, but a handler attached after that first build never
					// sees the event fire.
					if (FBEdmShapeBase.DecoratorsInitialized != null)
					{
						// The sender is whichever shape instance happened to trigger the build,
						// not a class-level object.
						FBEdmShapeBase.DecoratorsInitialized(this, global::System.EventArgs.Empty);
					}
				}
				return FBEdmShapeBase.decorators;
			}
		}
		/// <summary>
		/// Searches decorators by their name.
		/// </summary>
		/// <param name="decoratorName">Name of the decorator to find.</param>
		public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindFBEdmShapeDecorator(string decoratorName)
		{
			// Returns null instead of building the list. A lookup made before any FBEdm shape has
			// read Decorators finds nothing, even for a name defined in InitializeDecorators.
			if (FBEdmShapeBase.decorators == null)
			{
				return null;
			}
			// Searches the shared list by decorator name. Only decorators added by the base
			// classes or by InitializeDecorators below can be found.
			return global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(FBEdmShapeBase.decorators, decoratorName);
		}
		#endregion
		#region Initialize / configure host shape
		/// <summary>
		/// Called after an element is created.
		/// </summary>
		public override void OnInitialize()
		{
			// The base step must come before the loop, so that the decorators configure a shape
			// whose own properties are already set.
			base.OnInitialize(); // Initialize any properties not initialized by domain model code.
			// Iterating Decorators builds the shared list if it is still null. The first FBEdm
			// shape to be initialized therefore also triggers DecoratorsInitialized.
			foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in this.Decorators)
			{
				// Only decorators reporting RequiresHost do per-shape setup on this instance. The
				// others are skipped and stay purely class-level.
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}
		#endregion
		#region Size management
		/// <summary>
		/// Gets the default size of the shape.
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD DefaultSize
		{
			get
			{
				// Width 3.35 by height 3.0, so the center lies 1.5 from the top and bottom edges.
				// The output images are offset (1.35, 0.76) from that center, and those offsets do
				// not scale when this size changes.
				return new global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD(3.35, 3.0);
			}
		}
		#endregion
		#region Initialize
		#region Fields
		#region Initialize resources
		/// <summary>
		/// Initializes resources for this Class.  Subclasses which override this method should call the base version.
		/// </summary>
		/// <param name="classStyleSet">StyleSet to which resources should be added.</param>
		/// <remarks>System properties (e.g. Color.Black) will be localized and do not need to be added to the StyleSet.</remarks>
		protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			// Calling the base first keeps the resources registered by FunctionBlockShape and its
			// bases. The method runs once per class, because the style set that receives these
			// fonts is cached statically.
			base.InitializeResources(classStyleSet);
			global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings fontSettings;

			fontSettings = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			fontSettings.Style = global::System.Drawing.FontStyle.Bold;
			// 1.0 / 9.0 is about 0.1111. It is computed in double and narrowed to Single for
			// FontSettings.Size.
			fontSettings.Size = (global::System.Single)(1.0 / 9.0); // Points
			// Registers the bold font under the id ShapeTextBold8, based on the standard ShapeText
			// font. The FunctionName text field names this exact string, so the two must stay
			// identical.
			classStyleSet.AddFont(new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextBold8"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontSettings);

			fontSettings = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			fontSettings.Style = global::System.Drawing.FontStyle.Regular;
			// 1.0 / 8.0 is exactly 0.125, somewhat larger than the bold font's 0.1111.
			fontSettings.Size = (global::System.Single)(1.0 / 8.0); // Points
			// InstanceName and OrderOfExecutionNumber both use this regular font id.
			classStyleSet.AddFont(new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextRegular9"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontSettings);

		}
		#endregion
		/// <summary>
		/// Initializes shape template fields.  Some properties can only be changed at this time.
		/// </summary>
		/// <param name="shapeFields">IList of shape fields to which new fields should be added.</param>
		protected override void InitializeShapeFields(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
		{
			// The base fields are added first, then the seven fields below in this order. Each
			// name must be unique, because InitializeDecorators resolves the fields by name.
			base.InitializeShapeFields(shapeFields);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField;
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textField;

			imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("fbIcon");
			// Each default image is loaded from the domain model's resource manager under a key
			// built as FBEdmShape + field name + DefaultImage. For example, fbIcon gives
			// FBEdmShapefbIconDefaultImage.
			imageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBEdmShapefbIconDefaultImage"));
			shapeFields.Add(imageField);
			textField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("FunctionName");
			// Text defaults follow the same key pattern with DefaultText. FunctionName gives
			// FBEdmShapeFunctionNameDefaultText.
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBEdmShapeFunctionNameDefaultText");
			// The field can take focus and sizes itself to its text. The one-line and
			// one-character minimums below stop it from collapsing when the text is empty.
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1.0;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1.0;
			// Only the default accessible state is set here. The same Invisible state is given to
			// all three text fields.
			textField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			// FunctionName is the only text field using the bold id. The id must match the one
			// registered in InitializeResources, or the field would name a font that the style set
			// does not hold.
			textField.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextBold8");
			shapeFields.Add(textField);
			// InstanceName copies FunctionName's settings except the font, which is the regular
			// id.
			textField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("InstanceName");
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBEdmShapeInstanceNameDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1.0;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1.0;
			textField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			textField.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextRegular9");
			shapeFields.Add(textField);
			// OrderOfExecutionNumber uses the same settings and font as InstanceName. Its
			// decorator places it differently, at the inner top edge.
			textField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("OrderOfExecutionNumber");
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBEdmShapeOrderOfExecutionNumberDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1.0;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1.0;
			textField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			textField.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextRegular9");
			shapeFields.Add(textField);
			// The last three fields are plain images with no text settings, each loaded from its
			// own resource key.
			imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("innerBlock");
			imageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBEdmShapeinnerBlockDefaultImage"));
			shapeFields.Add(imageField);
			// Out_0 and Out_1 load separate images under separate keys, yet InitializeDecorators
			// gives both the same position and offset.
			imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_0");
			imageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBEdmShapeOut_0DefaultImage"));
			shapeFields.Add(imageField);
			imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_1");
			imageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBEdmShapeOut_1DefaultImage"));
			shapeFields.Add(imageField);			
		}
		#endregion
		/// <summary>
		/// Initializes decorator definitions for the shape.  Some properties can only be initialized at this time.
		/// </summary>
		/// <param name="decorators">IList of decorators.</param>
		protected override void InitializeDecorators(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields, global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
		{
			// The base decorators go in first. The list filled here is the one that the Decorators
			// getter then caches for the whole class.
			base.InitializeDecorators(shapeFields, decorators);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator;

			// fbIcon is centered with PointD.Empty, that is, no offset.
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "fbIcon"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.Center, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(decorator);
			// FunctionName is centered and then shifted 0.3 along x.
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "FunctionName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.Center, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3, 0.0));
			decorators.Add(decorator);
			// InstanceName shares FunctionName's x shift of 0.3 but adds 0.15 in y, which places
			// it 0.15 from the function name along y.
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "InstanceName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.Center, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3, 0.15));
			decorators.Add(decorator);
			// OrderOfExecutionNumber is anchored at the inner top center with no offset, so it
			// follows the top edge rather than the center.
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopCenter, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(decorator);
			// innerBlock is centered with offset (0.5, 0.55). FBEstopShapeBase instead anchors it
			// at InnerTopRight with (0.5, 0.05).
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "innerBlock"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.Center, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.5, 0.55));
			decorators.Add(decorator);
			// Out_0 is offset (1.35, 0.76) from center. Against the half-width of 3.35 / 2 = 1.675
			// and half-height of 1.5, that offset stays inside the default box.
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_0"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.Center, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.35, 0.76));
			decorators.Add(decorator);
			// Same position and offset as Out_0, so the two output images overlap; nothing in this
			// method selects which one shows.
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_1"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.Center, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.35, 0.76));
			decorators.Add(decorator);
		}
		#endregion
		#region Context finder
		#endregion
		protected override global::System.Drawing.Image Image
		{
			get
			{
				// Unlike the static caches above, this getter has no cache: every read fetches the
				// FBEdmShapeImage resource again and passes it through ImageHelper.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBEdmShapeImage"));
			}
		}
	}

	/// <summary>
	/// Represents the FBEstop shape.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource(@"FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstopShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), @"FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource(@"FenteFen.SALDesigner.SafetyApplicationLanguage.FBEstopShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), @"FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("c390530f-e9c1-4df4-bac4-b5ce4e143a12")]
	public abstract class FBEstopShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockShape
	{
		#region Constructors, domain class Id
		
		/// <summary>
		/// Initializes a new instance of FBEstopShape.
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their values to be assigned to the element once it is created.</param>
		protected FBEstopShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		
		/// <summary>
		/// Domain Class Id represented in this class
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xc390530f, 0xe9c1, 0x4df4, 0xba, 0xc4, 0xb5, 0xce, 0x4e, 0x14, 0x3a, 0x12);
		
		#endregion
		#region Domain properties
		#endregion
		#region Diagram rule helpers
		#endregion
		#region Accessibility helpers for domain properties
		#endregion
		#region Extended properties accessor helpers
		#endregion
		#region Shape class
		/// <summary>
		/// A separate static field from FBEdmShapeBase's: each class gets its own style set, even
		/// though both register the same two font ids with identical settings.
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;
		/// <summary>
		/// Shape's class StyleSet.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				// Same lazy pattern: built on the first read and then reused for every FBEstop
				// shape.
				if (FBEstopShapeBase.classStyleSet == null)
				{
					// Runs this class's InitializeResources through CreateClassStyleSet, once per
					// class.
					FBEstopShapeBase.classStyleSet = this.CreateClassStyleSet();
				}
				return FBEstopShapeBase.classStyleSet;
			}
		}
		#endregion
		#region Initialize host shape
		/// <summary>
		/// Shared field template list for all FBEstop shapes, independent of the FBEdm list.
		/// </summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;
		/// <summary>
		/// Fields for shape.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
		{
			get
			{
				if (FBEstopShapeBase.shapeFields == null)
				{
					// Filled through the InitializeShapeFields override below, after the base
					// classes' fields.
					FBEstopShapeBase.shapeFields = base.CreateShapeFields();
				}
				return FBEstopShapeBase.shapeFields;
			}
		}
		#endregion
		#region DecoratedName
		/// <summary>
		/// Separate static decorator list and separate DecoratorsInitialized event. A handler on
		/// FBEdmShapeBase's event never sees FBEstop builds.
		/// </summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;
		/// <summary>
		/// Decorators for shape.
		/// </summary>
		public static event global::System.EventHandler DecoratorsInitialized;
		/// <summary>
		/// Decorators for shape.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				if (FBEstopShapeBase.decorators == null)
				{
					// The first read builds the decorators, pulling in the shape fields so that
					// InitializeDecorators can find them by name.
					FBEstopShapeBase.decorators = base.CreateDecorators();
					// Raised only on the building read, before the list is returned. Later
					// subscribers are never called.
					if (FBEstopShapeBase.DecoratorsInitialized != null)
					{
						FBEstopShapeBase.DecoratorsInitialized(this, global::System.EventArgs.Empty);
					}
				}
				return FBEstopShapeBase.decorators;
			}
		}
		/// <summary>
		/// Searches decorators by their name.
		/// </summary>
		/// <param name="decoratorName">Name of the decorator to find.</param>
		public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindFBEstopShapeDecorator(string decoratorName)
		{
			// Null until some FBEstop shape has read Decorators. No list is built here.
			if (FBEstopShapeBase.decorators == null)
			{
				return null;
			}
			// Finds a decorator by name among those added by the base classes and by
			// InitializeDecorators below.
			return global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(FBEstopShapeBase.decorators, decoratorName);
		}
		#endregion
		#region Initialize / configure host shape
		/// <summary>
		/// Called after an element is created.
		/// </summary>
		public override void OnInitialize()
		{
			// The base initialization finishes before the decorators touch this shape.
			base.OnInitialize(); // Initialize any properties not initialized by domain model code.
			// Reading Decorators may build the shared list here, so the first FBEstop shape
			// initialized is what raises DecoratorsInitialized.
			foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in this.Decorators)
			{
				// Only decorators needing a host do per-shape configuration.
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}
		#endregion
		#region Size management
		/// <summary>
		/// Gets the default size of the shape.
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD DefaultSize
		{
			get
			{
				// The same width as FBEdm (3.35) but 1.45 taller (4.45), which puts the center
				// 2.225 from the top and bottom edges. The output offset of 2.0 in y stays inside
				// that half-height, just as 0.76 stays inside 1.5 for FBEdm.
				return new global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD(3.35, 4.45);
			}
		}
		#endregion
		#region Initialize
		#region Fields
		#region Initialize resources
		/// <summary>
		/// Initializes resources for this Class.  Subclasses which override this method should call the base version.
		/// </summary>
		/// <param name="classStyleSet">StyleSet to which resources should be added.</param>
		/// <remarks>System properties (e.g. Color.Black) will be localized and do not need to be added to the StyleSet.</remarks>
		protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			// Base resources first; the two fonts below repeat FBEdmShapeBase's definitions
			// exactly, but go into this class's own style set.
			base.InitializeResources(classStyleSet);
			global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings fontSettings;

			fontSettings = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			fontSettings.Style = global::System.Drawing.FontStyle.Bold;
			// About 0.1111 after the Single cast, the same value as the FBEdm bold font.
			fontSettings.Size = (global::System.Single)(1.0 / 9.0); // Points
			// FunctionName below refers to this id, and the strings must match.
			classStyleSet.AddFont(new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextBold8"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontSettings);

			fontSettings = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			fontSettings.Style = global::System.Drawing.FontStyle.Regular;
			// 0.125, the regular size used by InstanceName and OrderOfExecutionNumber.
			fontSettings.Size = (global::System.Single)(1.0 / 8.0); // Points
			classStyleSet.AddFont(new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextRegular9"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontSettings);

		}
		#endregion
		/// <summary>
		/// Initializes shape template fields.  Some properties can only be changed at this time.
		/// </summary>
		/// <param name="shapeFields">IList of shape fields to which new fields should be added.</param>
		protected override void InitializeShapeFields(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
		{
			// Base fields first, then the same seven field names as FBEdm. Only the resource keys
			// differ.
			base.InitializeShapeFields(shapeFields);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField;
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textField;

			imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("fbIcon");
			// Keys use the FBEstopShape prefix, so fbIcon loads FBEstopShapefbIconDefaultImage
			// rather than the FBEdm image.
			imageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBEstopShapefbIconDefaultImage"));
			shapeFields.Add(imageField);
			textField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("FunctionName");
			// The default text comes from FBEstopShapeFunctionNameDefaultText; the field settings
			// match FBEdm's.
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBEstopShapeFunctionNameDefaultText");
			// Focusable and auto-sized, with the minimums below keeping at least one line and one
			// character of space.
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1.0;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1.0;
			textField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			// The bold font id from InitializeResources; FunctionName is the only field using it.
			textField.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextBold8");
			shapeFields.Add(textField);
			// InstanceName, with the regular font and otherwise the same settings.
			textField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("InstanceName");
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBEstopShapeInstanceNameDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1.0;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1.0;
			textField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			textField.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextRegular9");
			shapeFields.Add(textField);
			// OrderOfExecutionNumber, with the regular font; its decorator anchors it to the inner
			// top center.
			textField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("OrderOfExecutionNumber");
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBEstopShapeOrderOfExecutionNumberDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1.0;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1.0;
			textField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			textField.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextRegular9");
			shapeFields.Add(textField);
			// The image fields below carry only a default image, each under its own FBEstopShape
			// key.
			imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("innerBlock");
			imageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBEstopShapeinnerBlockDefaultImage"));
			shapeFields.Add(imageField);
			// Out_0 and Out_1 have distinct images, but InitializeDecorators places both at the
			// same point.
			imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_0");
			imageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBEstopShapeOut_0DefaultImage"));
			shapeFields.Add(imageField);
			imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_1");
			imageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBEstopShapeOut_1DefaultImage"));
			shapeFields.Add(imageField);			
		}
		#endregion
		/// <summary>
		/// Initializes decorator definitions for the shape.  Some properties can only be initialized at this time.
		/// </summary>
		/// <param name="decorators">IList of decorators.</param>
		protected override void InitializeDecorators(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields, global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
		{
			// The base decorators come first; this list becomes the cached Decorators for FBEstop.
			base.InitializeDecorators(shapeFields, decorators);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator;

			// The icon is centered with no offset.
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "fbIcon"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.Center, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(decorator);
			// The function name is centered and shifted 0.3 in x; the instance name below is at
			// the same x with 0.15 in y.
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "FunctionName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.Center, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3, 0.0));
			decorators.Add(decorator);
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "InstanceName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.Center, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3, 0.15));
			decorators.Add(decorator);
			// The order number follows the inner top edge, centered, with no offset.
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopCenter, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(decorator);
			// Differs from FBEdm: innerBlock is anchored at the inner top-right corner with offset
			// (0.5, 0.05), rather than centered with (0.5, 0.55).
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "innerBlock"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopRight, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.5, 0.05));
			decorators.Add(decorator);
			// Out_0 is offset (1.37, 2.0) from center. The 2.0 fits within the half-height of
			// 2.225 from DefaultSize, and 1.37 fits within the half-width of 1.675.
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_0"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.Center, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.37, 2.0));
			decorators.Add(decorator);
			// Same position as Out_0, so the two images overlap, as in FBEdmShapeBase.
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_1"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.Center, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.37, 2.0));
			decorators.Add(decorator);
		}
		#endregion
		#region Context finder
		#endregion
		protected override global::System.Drawing.Image Image
		{
			get
			{
				// Not cached: each read fetches the FBEstopShapeImage resource and converts it
				// through ImageHelper.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBEstopShapeImage"));
			}
		}
	}
}
#pragma warning restore 1591
