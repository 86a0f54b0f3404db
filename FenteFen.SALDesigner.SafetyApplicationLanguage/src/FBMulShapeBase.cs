namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Visual metadata for the multiplication block; the concrete FBMulShape derives from this
	/// base, so shape-wide resources live in static fields shared by every instance.
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMulShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMulShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectId("3b0ec0a0-628f-4972-9be9-adaf923598ad")]
	public abstract class FBMulShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockShape
	{
		#region Constructor
		protected FBMulShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
			// Normally, we create resources for the ClassStyleSet and shape fields here in the constructor.
			// However, when a Custom Shape Designer is loaded with a model, its constructor (which calls
			// the base class constructor) will be run on a non-UI thread, which causes a NotSupportedException
			// (cross-thread operation not valid) because the new FontFamily instances will be owned by the non-UI
			// thread.  Because this happens when models are automatically loaded, we need to create these
			// resource in a demand-driven fashion.
		}
		#endregion // Constructor

		/// <summary>
		/// FBMulShape domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x3b0ec0a0, 0x628f, 0x4972, 0x9b, 0xe9, 0xad, 0xaf, 0x92, 0x35, 0x98, 0xad);

		#region Properties
		/// <summary>
		/// Shared by all instances of this shape type. Lazy creation in the getter keeps font
		/// resources off the constructor, which can run on a non-UI thread.
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;
		/// <summary>
		/// Gets the class style set.
		/// </summary>
		/// <remarks>
		/// The class style set is associated with domain classes that derive from <see cref="FBMulShape" />.
		/// </remarks>
		/// <value>Style set associated with this shape.</value>
		protected override global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				// The null check and assignment are not synchronized, so two threads reaching this
				// first can each build a style set; the later assignment wins.
				if (classStyleSet == null)
				{
					classStyleSet = this.CreateClassStyleSet(); // Invokes InitializeResources.
				}
				return classStyleSet;
			}
		}

		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;
		/// <summary>
		/// Gets the shape fields for this shape type.
		/// </summary>
		/// <remarks>
		/// <see cref="ShapeField" />
		/// </remarks>
		/// <value>Collection of shape fields.</value>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
		{
			get
			{
				// Read into a local so the method returns the same list it checked, even if
				// another caller replaces the static field in between.
				global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields = FBMulShapeBase.shapeFields;
				if (shapeFields == null)
				{
					// The list is built once per type and then reused; later edits to
					// InitializeShapeFields take effect only in a new process.
					FBMulShapeBase.shapeFields = shapeFields = this.CreateShapeFields(); // Invokes InitializeShapeFields.
				}
				return shapeFields;
			}
		}

		/// <summary>
		/// Handler for <see cref="DecoratorsInitialized"/> event.
		/// </summary>
		public static event global::System.EventHandler DecoratorsInitialized;

		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;
		/// <summary>
		/// Gets the decorators for this shape type.
		/// </summary>
		/// <remarks>
		/// <see cref="Decorator" />, <see cref="NodeShape.Decorators" />.
		/// </remarks>
		/// <value>Collection of decorators.</value>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				// Same local-copy pattern as ShapeFields, so the returned list is the one that was
				// tested for null.
				global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators = FBMulShapeBase.decorators;
				if (decorators == null)
				{
					// DecoratorsInitialized fires only on the first build of the shared list, so a
					// handler attached after that point never sees it.
					FBMulShapeBase.decorators = decorators = this.CreateDecorators();
					if (DecoratorsInitialized != null)
						DecoratorsInitialized(this, global::System.EventArgs.Empty);
				}
				return decorators;
			}
		}

		/// <summary>
		/// Find the <see cref="Decorator"/> named <paramref name="decoratorName"/> in this shape.
		/// </summary>
		/// <param name="decoratorName">The name of a Decorator.</param>
		/// <returns>The named Decorator, or null.</returns>
		/// <remarks>
		/// <see cref="Decorator" />
		/// </remarks>
		public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindFBMulShapeDecorator(string decoratorName)
		{
			// Reads the static field directly instead of the Decorators property, so this returns
			// null until some instance has built the decorators, rather than forcing creation.
			global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators = FBMulShapeBase.decorators;
			if (decorators == null)
			{
				return null;
			}
			return global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(decorators, decoratorName);
		}
		#endregion // Properties

		#region FrameworkDomainModel subclass overrides

		/// <summary>
		/// Performs initialization of a new <see cref="FBMulShapeBase" /> instance.
		/// </summary>
		/// <remarks>You may override this method in the <see cref="FBMulShape" /> class to perform initialization logic that is needed when an instance of this shape type is created.</remarks>
		public override void OnInitialize()
		{
			// The base runs first so inherited decorators exist before the loop below configures
			// host shapes.
			base.OnInitialize();
			// Configure shapes which are placed on an decorator border.
			// This is done in OnInitialize() to operate on a new shape, while OnBoundsFixup() operates later on, when it may be undone.
			foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in this.Decorators)
			{
				// Only decorators placed on a border need a host shape; ordinary in-shape
				// decorators are skipped.
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}

		/// <summary>
		/// Gets the default size to be applied to NodeShape elements of this type on creation.
		/// </summary>
		/// <value>Default size of the shape.</value>
		public override global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD DefaultSize
		{
			get
			{
				// Units are world units, in inches; a new block is 2.75 wide and 2.25 high.
				return new global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD(2.75, 2.25);
			}
		}

		/// <summary>
		/// Initializes resources for a shape.
		/// </summary>
		/// <param name="classStyleSet">The class style set resources are associated with.</param>
		/// <remarks>To create shape resources, call <see cref="StyleSet.AddFont(StyleSetResourceId,DiagramFonts,FontSettings)"/> and <see cref="StyleSet.AddBrush(StyleSetResourceId,DiagramBrushes,BrushSettings)"/> or other <see cref="StyleSet.AddPen(StyleSetResourceId,DiagramPens,PenSettings)"/> overrides.</remarks>
		protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			// The base resources must be added first so the fonts below sit alongside them in the
			// same style set.
			base.InitializeResources(classStyleSet);

			// Initialize fonts for known style
			global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings fontSettings = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			fontSettings.Style = global::System.Drawing.FontStyle.Bold;
			// Size is given in inches, so 8 / 72 is 8 points, about 0.111 inch.
			fontSettings.Size = 8 / 72.0F;
			// The resource name "ShapeTextBold8" is the key the FunctionName text field uses
			// through DefaultFontId; renaming one without the other breaks the lookup.
			classStyleSet.AddFont(new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, "ShapeTextBold8"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontSettings);
			fontSettings = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			fontSettings.Style = global::System.Drawing.FontStyle.Regular;
			// 9 / 72 is 9 points, about 0.125 inch.
			fontSettings.Size = 9 / 72.0F;
			// Used by the InstanceName and OrderOfExecutionNumber text fields through the key
			// "ShapeTextRegular9".
			classStyleSet.AddFont(new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, "ShapeTextRegular9"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontSettings);
		}

		/// <summary>
		/// Creates <see cref="ShapeField" /> instances for this shape type.
		/// </summary>
		/// <param name="shapeFields">The list of <see cref="ShapeField" /> instances to which shape fields will be added.</param>
		protected override void InitializeShapeFields(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
		{
			// Base fields come first, so the list holds inherited fields followed by the ones
			// added here.
			base.InitializeShapeFields(shapeFields);

			// The field name "FunctionName" is what InitializeDecorators passes to FindShapeField;
			// both strings must stay identical.
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField functionNameTextField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("FunctionName");
			// Default text comes from the domain model resources, keyed by shape and field name.
			functionNameTextField.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBMulShapeFunctionNameDefaultText");
			functionNameTextField.DefaultFocusable = true;
			functionNameTextField.DefaultAutoSize = true;
			functionNameTextField.AnchoringBehavior.MinimumHeightInLines = 1;
			functionNameTextField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			// Marked invisible to accessibility clients.
			functionNameTextField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			functionNameTextField.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, "ShapeTextBold8");
			shapeFields.Add(functionNameTextField);

			// Field name must match the "InstanceName" lookup in InitializeDecorators.
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField instanceNameTextField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("InstanceName");
			instanceNameTextField.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBMulShapeInstanceNameDefaultText");
			instanceNameTextField.DefaultFocusable = true;
			instanceNameTextField.DefaultAutoSize = true;
			instanceNameTextField.AnchoringBehavior.MinimumHeightInLines = 1;
			instanceNameTextField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			instanceNameTextField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			instanceNameTextField.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(instanceNameTextField);

			// Names here are case-sensitive keys for FindShapeField, including the lowercase
			// "fbIcon" and "innerBlock".
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField fbIconImageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("fbIcon");
			fbIconImageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBMulShapefbIconDefaultImage"));
			shapeFields.Add(fbIconImageField);

			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField innerBlockImageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("innerBlock");
			innerBlockImageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBMulShapeinnerBlockDefaultImage"));
			shapeFields.Add(innerBlockImageField);

			// "Out_0" and "Out_1" get separate images but are placed at the same offset by their
			// decorators, so they overlap on the shape.
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField out_0ImageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_0");
			out_0ImageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBMulShapeOut_0DefaultImage"));
			shapeFields.Add(out_0ImageField);

			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField out_1ImageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_1");
			out_1ImageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBMulShapeOut_1DefaultImage"));
			shapeFields.Add(out_1ImageField);

			// Field name must match the "OrderOfExecutionNumber" lookup in InitializeDecorators.
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField orderOfExecutionNumberTextField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("OrderOfExecutionNumber");
			orderOfExecutionNumberTextField.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBMulShapeOrderOfExecutionNumberDefaultText");
			orderOfExecutionNumberTextField.DefaultFocusable = true;
			orderOfExecutionNumberTextField.DefaultAutoSize = true;
			orderOfExecutionNumberTextField.AnchoringBehavior.MinimumHeightInLines = 1;
			orderOfExecutionNumberTextField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			orderOfExecutionNumberTextField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			orderOfExecutionNumberTextField.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(orderOfExecutionNumberTextField);
		}

		/// <summary>
		/// Creates and configures decorators that are initially part of this shape type and adds them to <paramref name="decorators"/>.
		/// </summary>
		/// <param name="shapeFields">The family of shape fields that are eligible to be referenced by decorators in this shape.</param>
		/// <param name="decorators">The collection of <see cref="Decorator"/> instances to which added decorators will be added.</param>
		protected override void InitializeDecorators(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields, global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
		{
			// Shape fields passed in already hold both the base and the derived fields, so lookups
			// by name below can find any of them.
			base.InitializeDecorators(shapeFields, decorators);

			// Offsets are in inches from the centered position; 0.3 shifts the function name
			// right.
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator functionNameDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "FunctionName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.Center, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3, 0));
			decorators.Add(functionNameDecorator);

			// Same horizontal shift as the function name, 0.15 lower, so the instance name sits
			// just beneath it.
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator instanceNameDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "InstanceName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.Center, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3, 0.15));
			decorators.Add(instanceNameDecorator);

			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator fbIconDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "fbIcon"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.Center, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(fbIconDecorator);

			// Offset by 0.5 right and 0.6 down from the centre.
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator innerBlockDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "innerBlock"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.Center, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.5, 0.6));
			decorators.Add(innerBlockDecorator);

			// Out_0 and Out_1 use the identical offset (1.2, 0.84), so both images are drawn at
			// one spot.
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator out_0Decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_0"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.Center, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.2, 0.84));
			decorators.Add(out_0Decorator);

			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator out_1Decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_1"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.Center, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.2, 0.84));
			decorators.Add(out_1Decorator);

			// Placed outside the shape, centered below its bottom edge, with no further offset.
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator orderOfExecutionNumberDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.OuterBottomCenter, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(orderOfExecutionNumberDecorator);
		}

		/// <summary>
		/// Called during "fixup", when element's bounds are inconsistent with the contents of the containing diagram.
		/// </summary>
		/// <param name="fixupState">Contains all information relevant to the diagram bounds fixup process.
		/// Can only be used for one pass and then should be discarded.</param>
		/// <param name="iteration">Zero-based incrementing counter that helps identify the current iteration if the ElementBounds fix-up process is consuming an abnormal number of iterations.</param>
		/// <param name="createdDuringViewFixup">true if the diagram is being opened and this process is being run to fix-up a view created by DefaultCreateView; otherwise false when the process is generically checking bounds for the current view.</param>
		/// <remarks><see cref="Microsoft.VisualStudio.Modeling.Diagrams.NodeShape.OnBoundsFixup" /></remarks>
		public override void OnBoundsFixup(global::Microsoft.VisualStudio.Modeling.Diagrams.BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			// Base fixup runs first so the shape's own bounds are settled before border decorators
			// are repositioned.
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);
			// Repositioning happens only on the first pass; later iterations of the fixup loop
			// leave host shapes alone, which avoids moving them repeatedly.
			if (iteration == 0)
			{
				// Shift decorators, which are placed on the border, when host shapes are available.
				// Configure decorator boundary after all shapes are layed out and available, with interleaving in layout patterns.
				foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in this.Decorators)
				{
					if (decorator.RequiresHost)
					{
						// Host shapes were configured in OnInitialize; here they are moved to
						// match the laid-out shape.
						decorator.RepositionHostShape(decorator.GetHostShape(this));
					}
				}
			}
		}
		#endregion // FrameworkDomainModel subclass overrides

		#region Images
		/// <summary>
		/// Gets the image for representing FBMul in the ToolBox.
		/// </summary>
		protected override global::System.Drawing.Image Image
		{
			get
			{
				// Unlike the cached shape fields and decorators, this image is fetched from
				// resources on every call.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBMulShapeImage"));
			}
		}
		#endregion Images
	}
}
