using System;
using System.ComponentModel;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FBSBTShapeBase
	[Microsoft.VisualStudio.Modeling.DomainObjectId("85a9c6df-a2c9-4d72-bc39-06ecd39a01ef")]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSBTShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
    [CLSCompliant(true)]
	public abstract class FBSBTShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockShape
	{
		/// <summary>
		/// The static style set for this class.
		/// </summary>
		/// <remarks>Can be <see langword="null"/> if the custom class style set creation strategy is chosen.</remarks>
		private static StyleSet classStyleSet;

		/// <summary>
		/// Gets the <see cref="StyleSet"/> initialized for the FBSBTShape class.
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			get
			{
				// The style set is built lazily and held statically. Changes made in
				// InitializeResources therefore apply to every instance of this type, not per
				// shape.
				if (classStyleSet == null)
				{
					#region CreateClassStyleSet strategy implementation
					// CreateClassStyleSet calls InitializeResources, which adds the fonts defined
					// below.
					classStyleSet = CreateClassStyleSet();
					#endregion //CreateClassStyleSet strategy implementation
				}

				return classStyleSet;
			}
		}

		/// <summary>
		/// The static list of <see cref="ShapeField"/> instances for this Shape type.
		/// </summary>
		private static System.Collections.Generic.IList<ShapeField> shapeFields;

		/// <summary>
		/// Gets the list of <see cref="ShapeField"/> instances initialized for the FBSBTShape type.
		/// </summary>
		public override System.Collections.Generic.IList<ShapeField> ShapeFields
		{
			get
			{
				if (shapeFields == null)
				{
					// The list comes from the shared base factory, which calls
					// InitializeShapeFields below. It is built once per type and cached
					// statically, so every FBSBTShape on every diagram shares these fields.
					shapeFields = base.CreateShapeFields();
				}
				return shapeFields;
			}
		}

		/// <summary>
		/// The static list of <see cref="Decorator"/> instances for this Shape type.
		/// </summary>
		private static System.Collections.Generic.IList<Decorator> decorators;

		/// <summary>
		/// Notifies when the Decorators list is initialized.
		/// </summary>
		/// <remarks>Called only once for this element type.</remarks>
		public static event EventHandler DecoratorsInitialized;

		/// <summary>
		/// Gets the list of <see cref="Decorator"/> instances initialized for the FBSBTShape type.
		/// </summary>
		public override System.Collections.Generic.IList<Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					// Creation runs InitializeDecorators, which finds fields by name. The shape
					// fields must therefore already exist with matching names, or FindShapeField
					// finds nothing for that decorator.
					decorators = base.CreateDecorators();
					// The handler is copied to a local first, so a subscriber removed on another
					// thread between the null test and the call cannot cause a null invoke.
					EventHandler handler = DecoratorsInitialized;
					if (handler != null)
					{
						// This is raised only on the call that builds the list. Later subscribers
						// never hear it, because decorators is static and stays set.
						handler(this, EventArgs.Empty);
					}
				}
				return decorators;
			}
		}
		/// <summary>
		/// Finds the Decorator with the specified name for FBSBTShape.
		/// </summary>
		/// <param name="decoratorName">The name of the decorator to search for.</param>
		public static Decorator FindFBSBTShapeDecorator(string decoratorName)
		{
			// This returns null until some instance has read Decorators. Calling it before any
			// shape exists gives null, not a lookup result.
			return (decorators == null) ? null : FindDecorator(decorators, decoratorName);
		}
		/// <summary>
		/// Called to initialize the shape.
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize();
			#region OnInitialize strategy implementation
			// Only decorators that need a host shape are configured. Plain field decorators need
			// no extra setup here.
			foreach (Decorator decorator in Decorators)
			{
				if (decorator.RequiresHost)
				{ 
					decorator.ConfigureHostShape(this);
				}
			}
			#endregion //OnInitialize strategy implementation
		}

		/// <summary>
		/// Provide the default size for the FBSBTShape.
		/// </summary>
		public override SizeD DefaultSize
		{
			get
			{
				// The size is in inches. The output images at x = 1.63 and y up to 1.555 fall
				// inside this 3.5 × 2.7 default.
				return new SizeD(3.5, 2.7);
			}
		}

		// Strategy method: InitializeResources (CreateClassStyleSetStrategy)

		/// <summary>
		/// Any additional initialization of resources.
		/// </summary>
		/// <param name="classStyleSet">The classStyleSet initialized by the partial class.</param>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);

			FontSettings fontSettings;

			fontSettings = new FontSettings();
			fontSettings.Style = System.Drawing.FontStyle.Bold;
			// Sizes are in diagram units (inches), not points. 0.111111112 is 8/72, an 8 pt font,
			// and 0.125 below is 9/72, or 9 pt. That matches the Bold8 and Regular9 resource
			// names.
			fontSettings.Size = 0.111111112f;
			// The id string here must match the DefaultFontId given to the text fields exactly. A
			// mismatch would leave those fields without this font.
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextBold8"), DiagramFonts.ShapeText, fontSettings);

			fontSettings = new FontSettings();
			fontSettings.Style = System.Drawing.FontStyle.Regular;
			fontSettings.Size = 0.125f;
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextRegular9"), DiagramFonts.ShapeText, fontSettings);


		}

		// Strategy method: InitializeShapeFields (CreateShapeFieldsStrategy)

		/// <summary>
		/// Any additional initialization of shape fields.
		/// </summary>
		/// <param name="shapeFields">The shapeFields initialized by the partial class.</param>
		protected override void InitializeShapeFields(System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
		{
			// The base call comes first, so fields from AnalogFunctionBlockShape stay in the list
			// ahead of the ones added here.
			base.InitializeShapeFields(shapeFields);

			TextField textField;
			ImageField imageField;

			// The field name is the key InitializeDecorators uses to find it. Renaming it means
			// changing both places.
			textField = new TextField("FunctionName");
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBSBTShapeFunctionNameDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			// All three text fields are marked invisible to accessibility clients while still
			// drawn and focusable on the shape.
			textField.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
			textField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextBold8");
			shapeFields.Add(textField);

			textField = new TextField("InstanceName");
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBSBTShapeInstanceNameDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
			textField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(textField);

			textField = new TextField("OrderOfExecutionNumber");
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBSBTShapeOrderOfExecutionNumberDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
			textField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(textField);

			imageField = new ImageField("fbIcon");
			imageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSBTShapefbIconDefaultImage"));
			shapeFields.Add(imageField);

			imageField = new ImageField("innerBlock");
			imageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSBTShapeinnerBlockDefaultImage"));
			shapeFields.Add(imageField);

			imageField = new ImageField("Out_1");
			imageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSBTShapeOut_1DefaultImage"));
			shapeFields.Add(imageField);

			imageField = new ImageField("Out_0");
			imageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSBTShapeOut_0DefaultImage"));
			shapeFields.Add(imageField);

			imageField = new ImageField("Out_2");
			imageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSBTShapeOut_2DefaultImage"));
			shapeFields.Add(imageField);

			imageField = new ImageField("Out_3");
			imageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSBTShapeOut_3DefaultImage"));
			shapeFields.Add(imageField);
		}

		// Strategy method: InitializeDecorators (CreateDecoratorsStrategy)

		/// <summary>
		/// Any additional initialization of Decorators.
		/// </summary>
		/// <param name="shapeFields">The list of <see cref="ShapeField"/> instances that have been created.</param>
		/// <param name="decorators">The list of <see cref="Decorator"/> instances that have been created.</param>
		protected override void InitializeDecorators(System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields, System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
		{
			// Base decorators are added first. The ones added here are placed after them and so
			// come later when Decorators is enumerated.
			base.InitializeDecorators(shapeFields, decorators);

			ShapeDecorator shapeDecorator;

			// Offsets are in inches from the chosen corner. The instance name sits 0.15 below the
			// function name and both start 0.3 in from the left, clear of fbIcon at (0, 0).
			shapeDecorator = new ShapeDecorator(FindShapeField(shapeFields, "FunctionName"), ShapeDecoratorPosition.InnerTopLeft, new PointD(.3, 0));
			decorators.Add(shapeDecorator);

			shapeDecorator = new ShapeDecorator(FindShapeField(shapeFields, "InstanceName"), ShapeDecoratorPosition.InnerTopLeft, new PointD(.3, .15));
			decorators.Add(shapeDecorator);

			// The execution-order number is anchored to the top-right corner, so it follows the
			// right edge when the shape is resized.
			shapeDecorator = new ShapeDecorator(FindShapeField(shapeFields, "OrderOfExecutionNumber"), ShapeDecoratorPosition.InnerTopRight, PointD.Empty);
			decorators.Add(shapeDecorator);

			shapeDecorator = new ShapeDecorator(FindShapeField(shapeFields, "fbIcon"), ShapeDecoratorPosition.InnerTopLeft, PointD.Empty);
			decorators.Add(shapeDecorator);

			shapeDecorator = new ShapeDecorator(FindShapeField(shapeFields, "innerBlock"), ShapeDecoratorPosition.InnerTopLeft, new PointD(.635, .45));
			decorators.Add(shapeDecorator);

			// Out_1 and Out_0 get the same offset, so the two images draw at one spot and only
			// whichever is visible shows. The same holds for Out_2 and Out_3 one row lower, at
			// 1.555 against 1.285.
			shapeDecorator = new ShapeDecorator(FindShapeField(shapeFields, "Out_1"), ShapeDecoratorPosition.InnerTopLeft, new PointD(1.63, 1.285));
			decorators.Add(shapeDecorator);

			shapeDecorator = new ShapeDecorator(FindShapeField(shapeFields, "Out_0"), ShapeDecoratorPosition.InnerTopLeft, new PointD(1.63, 1.285));
			decorators.Add(shapeDecorator);

			shapeDecorator = new ShapeDecorator(FindShapeField(shapeFields, "Out_2"), ShapeDecoratorPosition.InnerTopLeft, new PointD(1.63, 1.555));
			decorators.Add(shapeDecorator);

			shapeDecorator = new ShapeDecorator(FindShapeField(shapeFields, "Out_3"), ShapeDecoratorPosition.InnerTopLeft, new PointD(1.63, 1.555));
			decorators.Add(shapeDecorator);
		}

		/// <summary>
		/// Move decorators to their correct positions.
		/// </summary>
		/// <param name="fixupState">The current FixupState for the bounds fixup process.</param>
		/// <param name="iteration">The current iteration.</param>
		/// <param name="createdDuringViewFixup">Flag indicating that this shape was created during view fixup.</param>
		public override void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);
			// Host shapes are repositioned only on the first fixup pass. Later iterations leave
			// them as they are, so they are not moved again.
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
		/// <summary>
		/// Gets the image to use for the FBSBTShape.
		/// </summary>
		protected override global::System.Drawing.Image Image
		{
			get
			{
				// The image is fetched from the resource manager on every read and is not cached.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSBTShapeImage"));
			}
		}
		/// <summary>
		/// The FBSBTShapeBase(Partition, PropertyAssignment[]) constructor.
		/// </summary>
		/// <param name="partition">The <see cref="Partition"/> which should contain <see cref="ShapeElement"/> instance.</param>
		/// <param name="propertyAssignments">A list of property assignments to set as part of construction.</param>
		protected FBSBTShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: 
				base(partition, propertyAssignments)
		{
		}

		/// <summary>
		/// FBSBTShape domain class Id.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid("85a9c6df-a2c9-4d72-bc39-06ecd39a01ef");
	}
	#endregion //FBSBTShapeBase
}
