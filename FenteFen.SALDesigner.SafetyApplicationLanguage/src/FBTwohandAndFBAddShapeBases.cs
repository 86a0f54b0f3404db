using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// Shape for FB_TwohandShape that represents the FB_Twohand FBD library function block .
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohandShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTwohandShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[DomainObjectId("f7b978fc-7be3-4af2-b4f1-0504c0786223")]
	public abstract class FBTwohandShapeBase : FunctionBlockShape
	{

		#region Constructor, domain class Id

		/// <summary>
		/// FBTwohandShape domain class Id.
		/// </summary>
		public static readonly new System.Guid DomainClassId = new System.Guid(0xf7b978fc, 0x7be3, 0x4af2, 0xb4, 0xf1, 0x05, 0x04, 0xc0, 0x78, 0x62, 0x23);

		/// <summary>
		/// Initializes a new instance of <see cref="FBTwohandShape"/>.
		/// </summary>
		/// <param name="partition">Partition where new element should be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their values that should be set when the element is created.</param>
		protected FBTwohandShapeBase(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion

		#region Factory methods

		#endregion

		#region Customize appearance

		/// <summary>
		/// One style set is shared by every FBTwohandShape. It is built on first use from
		/// InitializeResources, so fonts added there apply to all instances.
		/// </summary>
		private static StyleSet classStyleSet;
		/// <summary>
		/// Return the StyleSet for this shape class.
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			get
			{
				if (FBTwohandShapeBase.classStyleSet == null)
				{
					FBTwohandShapeBase.classStyleSet = this.CreateClassStyleSet();
				}
				return FBTwohandShapeBase.classStyleSet;
			}
		}
		/// <summary>
		/// Override this method to create customized ShapeField declarations for the FBTwohandShape class.
		/// The fields will then be positioned and clipped according to Shape.DefaultLayoutMode.
		/// Most shape classes will NOT override this directory but will instead call InitializeShapeFields on the shape field collection.
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				if (FBTwohandShapeBase.shapeFields == null)
				{
					FBTwohandShapeBase.shapeFields = this.CreateShapeFields();
				}
				return FBTwohandShapeBase.shapeFields;
			}
		}
		/// <summary>
		/// One shared field list per class. Every FBTwohandShape reuses the fields built on first
		/// access.
		/// </summary>
		private static IList<ShapeField> shapeFields;
        /// <summary>
        /// A delegate that is notified after decorators are initialized.
        /// </summary>
		public static event EventHandler DecoratorsInitialized;

		/// <summary>
		/// Override this method to create customized Decorator declarations for the FBTwohandShape class.
		/// Most shape classes will NOT override this directory but will instead call InitializeDecorators on the Decorators collection.
		/// </summary>
		public override IList<Decorator> Decorators
		{
			get
			{
				if ((FBTwohandShapeBase.decorators == null))
				{
					FBTwohandShapeBase.decorators = this.CreateDecorators();

                    // The event fires only once per process, when the first shape of this class
                    // builds the shared list. A handler that subscribes after that is never
                    // called.
                    if (DecoratorsInitialized != null)
                    {
                        DecoratorsInitialized(this, EventArgs.Empty);
                    }
				}
				return FBTwohandShapeBase.decorators;
			}
		}
        /// <summary>
        /// One shared decorator list per class. It is built once from the shared shape fields and
        /// reused by every instance.
        /// </summary>
        private static IList<Decorator> decorators;
        /// <summary>
        /// Gets the decorator with the specified decorator name.
        /// </summary>
		public static Decorator FindFBTwohandShapeDecorator(string decoratorName)
		{
			// Returns null until some shape of this class has read Decorators. Until then, callers
			// get nothing even for names that exist.
			if (FBTwohandShapeBase.decorators == null)
			{
				return null;
			}
			return FindDecorator(FBTwohandShapeBase.decorators, decoratorName);
		}
		/// <summary>
		/// Override this method to hook behavior during shape initialization and attach event handlers as desired.
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize();

			// Reading Decorators here may create the shared list and raise DecoratorsInitialized
			// during the first shape's initialization.
			foreach (Decorator decorator in this.Decorators)
			{
				// Only decorators that need a host shape are configured; the others draw directly
				// on this shape.
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}
		/// <summary>
		/// Default width and height.
		/// </summary>
		public override SizeD DefaultSize
		{
			get
			{
				// Diagram units are inches, so the shape defaults to 3.35 in wide by 3.5 in tall.
				return new SizeD(3.35, 3.5);
			}
		}
		/// <summary>
		/// Initialize the resources used by this shape type, creating and adding fonts, pens, and brushes to the specified style set. Id's should be unique within the StyleSet.
		/// </summary>
		/// <param name="classStyleSet">StyleSet to which fonts, pen, and brushes should be added.</param>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			FontSettings fontSettings;
			fontSettings = new FontSettings();
			fontSettings.Style = FontStyle.Bold;
			// Font size is in inches: 0.111111111 × 72 ≈ 8 pt, matching the "Bold8" id.
			fontSettings.Size = 0.111111111F;
			// The id "ShapeTextBold8" must match the DefaultFontId used by the text fields below,
			// or they fall back to another font.
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty,"ShapeTextBold8"), DiagramFonts.ShapeText, fontSettings);
			fontSettings = new FontSettings();
			fontSettings.Style = FontStyle.Regular;
			// 0.125 in × 72 = 9 pt, matching the "Regular9" id.
			fontSettings.Size = 0.125F;
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty,"ShapeTextRegular9"), DiagramFonts.ShapeText, fontSettings);
		}

        /// <summary>
        /// Initialize the collection of ShapeFields declared on this shape.
        /// </summary>
        /// <param name="shapeFields">ShapeField collection.</param>
        protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);

			// Field names set here are the keys that InitializeDecorators looks up with
			// FindShapeField, so renaming one means renaming it in both places.
			ImageField tmp_ImageField = new ImageField("fbIcon");
			tmp_ImageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBTwohandShapefbIconDefaultImage"));
			shapeFields.Add(tmp_ImageField);
			TextField tmp_TextField = new TextField("FunctionName");
			tmp_TextField.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBTwohandShapeFunctionNameDefaultText");
			tmp_TextField.DefaultFocusable = true;
			// Auto-size lets the label grow with its text, but never below one line high and one
			// character wide.
			tmp_TextField.DefaultAutoSize = true;
			tmp_TextField.AnchoringBehavior.MinimumHeightInLines = 1;
			tmp_TextField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			// The label is marked invisible to accessibility clients.
			tmp_TextField.DefaultAccessibleState = AccessibleStates.Invisible;
			tmp_TextField.DefaultFontId = new StyleSetResourceId(string.Empty,"ShapeTextBold8");
			shapeFields.Add(tmp_TextField);
			tmp_TextField = new TextField("InstanceName");
			tmp_TextField.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBTwohandShapeInstanceNameDefaultText");
			tmp_TextField.DefaultFocusable = true;
			tmp_TextField.DefaultAutoSize = true;
			tmp_TextField.AnchoringBehavior.MinimumHeightInLines = 1;
			tmp_TextField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			tmp_TextField.DefaultAccessibleState = AccessibleStates.Invisible;
			tmp_TextField.DefaultFontId = new StyleSetResourceId(string.Empty,"ShapeTextRegular9");
			shapeFields.Add(tmp_TextField);
			tmp_TextField = new TextField("OrderOfExecutionNumber");
			tmp_TextField.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBTwohandShapeOrderOfExecutionNumberDefaultText");
			tmp_TextField.DefaultFocusable = true;
			tmp_TextField.DefaultAutoSize = true;
			tmp_TextField.AnchoringBehavior.MinimumHeightInLines = 1;
			tmp_TextField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			tmp_TextField.DefaultAccessibleState = AccessibleStates.Invisible;
			tmp_TextField.DefaultFontId = new StyleSetResourceId(string.Empty,"ShapeTextRegular9");
			shapeFields.Add(tmp_TextField);
			tmp_ImageField = new ImageField("innerBlock");
			tmp_ImageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBTwohandShapeinnerBlockDefaultImage"));
			shapeFields.Add(tmp_ImageField);
			tmp_ImageField = new ImageField("Out_0");
			tmp_ImageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBTwohandShapeOut_0DefaultImage"));
			shapeFields.Add(tmp_ImageField);
			tmp_ImageField = new ImageField("Out_1");
			tmp_ImageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBTwohandShapeOut_1DefaultImage"));
			shapeFields.Add(tmp_ImageField);
		}


        /// <summary>
        /// Initialize the collection of Decorators declared on this shape.
        /// </summary>
        /// <param name="shapeFields">ShapeField collection for lookup by decorators.</param>
        /// <param name="decorators">Decorator collection.</param>
        protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);

			ShapeDecorator tmp_FBTwohandShapeFBIconDecorator;
			// The offset 0 leaves the icon at the exact shape centre; the other fields are placed
			// relative to the centre with offsets in inches.
			tmp_FBTwohandShapeFBIconDecorator = new ShapeDecorator(ShapeField.FindShapeField(shapeFields,"fbIcon"), ShapeDecoratorPosition.Center, PointD.Empty);
			decorators.Add(tmp_FBTwohandShapeFBIconDecorator);
			// The function name sits 0.3 in right of centre, and the instance name sits 0.15 in
			// below it at 228.
			tmp_FBTwohandShapeFBIconDecorator = new ShapeDecorator(ShapeField.FindShapeField(shapeFields,"FunctionName"), ShapeDecoratorPosition.Center, new PointD( 0.300000, 0.000000));
			decorators.Add(tmp_FBTwohandShapeFBIconDecorator);
			tmp_FBTwohandShapeFBIconDecorator = new ShapeDecorator(ShapeField.FindShapeField(shapeFields,"InstanceName"), ShapeDecoratorPosition.Center, new PointD( 0.300000, 0.150000));
			decorators.Add(tmp_FBTwohandShapeFBIconDecorator);
			// The execution-order number is anchored at the inner top centre with no offset,
			// independent of the centre-based fields.
			tmp_FBTwohandShapeFBIconDecorator = new ShapeDecorator(ShapeField.FindShapeField(shapeFields,"OrderOfExecutionNumber"), ShapeDecoratorPosition.InnerTopCenter, PointD.Empty);
			decorators.Add(tmp_FBTwohandShapeFBIconDecorator);
			tmp_FBTwohandShapeFBIconDecorator = new ShapeDecorator(ShapeField.FindShapeField(shapeFields,"innerBlock"), ShapeDecoratorPosition.Center, new PointD( 0.500000, 0.600000));
			decorators.Add(tmp_FBTwohandShapeFBIconDecorator);
			// Out_0 and Out_1 share the same offset (2.12, 1.52) in, so both images are drawn at
			// the same spot on the shape.
			tmp_FBTwohandShapeFBIconDecorator = new ShapeDecorator(ShapeField.FindShapeField(shapeFields,"Out_0"), ShapeDecoratorPosition.Center, new PointD( 2.120000, 1.520000));
			decorators.Add(tmp_FBTwohandShapeFBIconDecorator);
			tmp_FBTwohandShapeFBIconDecorator = new ShapeDecorator(ShapeField.FindShapeField(shapeFields,"Out_1"), ShapeDecoratorPosition.Center, new PointD( 2.120000, 1.520000));
			decorators.Add(tmp_FBTwohandShapeFBIconDecorator);
		}

		/// <summary>
		/// Image shown for this shape.
		/// </summary>
		protected override global::System.Drawing.Image Image
		{
			get
			{
				// The image is fetched from the resource manager on every read, not cached.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBTwohandShapeImage"));
			}
		}
		#endregion
	} //end of partial class FBTwohandShape
    /// <summary>
    /// Shape for FB_AddShape that represents the FB_Add FBD library function block .
    /// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBAddShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBAddShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[DomainObjectId("48a59187-0bed-478b-a883-3ac31767d415")]
	public abstract class FBAddShapeBase : AnalogFunctionBlockShape
	{

		#region Constructor, domain class Id

		/// <summary>
		/// FBAddShape domain class Id.
		/// </summary>
		public static readonly new System.Guid DomainClassId = new System.Guid(0x48a59187, 0x0bed, 0x478b, 0xa8, 0x83, 0x3a, 0xc3, 0x17, 0x67, 0xd4, 0x15);

		/// <summary>
		/// Initializes a new instance of <see cref="FBAddShape"/>.
		/// </summary>
		/// <param name="partition">Partition where new element should be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their values that should be set when the element is created.</param>
		protected FBAddShapeBase(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion

		#region Factory methods

		#endregion

		#region Customize appearance

		/// <summary>
		/// One style set is shared by every FBAddShape. It is built on first use from
		/// InitializeResources, so fonts added there apply to all instances.
		/// </summary>
		private static StyleSet classStyleSet;
		/// <summary>
		/// Return the StyleSet for this shape class.
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			get
			{
				if (FBAddShapeBase.classStyleSet == null)
				{
					FBAddShapeBase.classStyleSet = this.CreateClassStyleSet();
				}
				return FBAddShapeBase.classStyleSet;
			}
		}

		/// <summary>
		/// Override this method to create customized ShapeField declarations for the FBAddShape class.
		/// The fields will then be positioned and clipped according to Shape.DefaultLayoutMode.
		/// Most shape classes will NOT override this directory but will instead call InitializeShapeFields on the shape field collection.
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				if (FBAddShapeBase.shapeFields == null)
				{
					FBAddShapeBase.shapeFields = this.CreateShapeFields();
				}
				return FBAddShapeBase.shapeFields;
			}
		}
		/// <summary>
		/// One shared field list per class. Every FBAddShape reuses the fields built on first
		/// access.
		/// </summary>
		private static IList<ShapeField> shapeFields;
        /// <summary>
        /// A delegate that is notified after decorators are initialized.
        /// </summary>
		public static event EventHandler DecoratorsInitialized;

        /// <summary>
        /// Override this method to create customized Decorator declarations for the FBAddShape class.
        /// Most shape classes will NOT override this directory but will instead call InitializeDecorators on the Decorators collection.
        /// </summary>
        public override IList<Decorator> Decorators
        {
            get
            {
                if ((FBAddShapeBase.decorators == null))
                {
                    FBAddShapeBase.decorators = this.CreateDecorators();

                    // The event fires only once per process, when the first shape of this class
                    // builds the shared list. A handler that subscribes after that is never
                    // called.
                    if (DecoratorsInitialized != null)
                    {
                        DecoratorsInitialized(this, EventArgs.Empty);
                    }
                }
                return FBAddShapeBase.decorators;
            }
        }
        /// <summary>
        /// One shared decorator list per class. It is built once from the shared shape fields and
        /// reused by every instance.
        /// </summary>
        private static IList<Decorator> decorators;
        /// <summary>
        /// Gets the decorator with the specified decorator name.
        /// </summary>
        public static Decorator FindFBAddShapeDecorator(string decoratorName)
		{
			// Returns null until some shape of this class has read Decorators. Until then, callers
			// get nothing even for names that exist.
			if (FBAddShapeBase.decorators == null)
			{
				return null;
			}
			return FindDecorator(FBAddShapeBase.decorators, decoratorName);
		}
		/// <summary>
		/// Override this method to hook behavior during shape initialization and attach event handlers as desired.
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize();

			// Reading Decorators here may create the shared list and raise DecoratorsInitialized
			// during the first shape's initialization.
			foreach (Decorator decorator in this.Decorators)
			{
				// Only decorators that need a host shape are configured; the others draw directly
				// on this shape.
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}
		/// <summary>
		/// Default width and height.
		/// </summary>
		public override SizeD DefaultSize
		{
			get
			{
				// Diagram units are inches, so the shape defaults to 2.75 in wide by 2.25 in tall.
				return new SizeD(2.75, 2.25);
			}
		}
		/// <summary>
		/// Initialize the resources used by this shape type, creating and adding fonts, pens, and brushes to the specified style set. Id's should be unique within the StyleSet.
		/// </summary>
		/// <param name="classStyleSet">StyleSet to which fonts, pen, and brushes should be added.</param>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			FontSettings fontSettings;

			fontSettings = new FontSettings();
			fontSettings.Style = FontStyle.Bold;
			// Font size is in inches: 0.111111111 × 72 ≈ 8 pt, matching the "Bold8" id.
			fontSettings.Size = 0.111111111F;
			// The id "ShapeTextBold8" must match the DefaultFontId used by the text fields below,
			// or they fall back to another font.
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty,"ShapeTextBold8"), DiagramFonts.ShapeText, fontSettings);
			fontSettings = new FontSettings();
			fontSettings.Style = FontStyle.Regular;
			// 0.125 in × 72 = 9 pt, matching the "Regular9" id.
			fontSettings.Size = 0.125F;
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty,"ShapeTextRegular9"), DiagramFonts.ShapeText, fontSettings);
		}
        /// <summary>
        /// Initialize the collection of ShapeFields declared on this shape.
        /// </summary>
        /// <param name="shapeFields">ShapeField collection.</param>
        protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);

			// Field names set here are the keys that InitializeDecorators looks up with
			// FindShapeField, so renaming one means renaming it in both places.
			TextField tmp_TextField = new TextField("FunctionName");
			tmp_TextField.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBAddShapeFunctionNameDefaultText");
			tmp_TextField.DefaultFocusable = true;
			tmp_TextField.DefaultAutoSize = true;
			tmp_TextField.AnchoringBehavior.MinimumHeightInLines = 1;
			tmp_TextField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			tmp_TextField.DefaultAccessibleState = AccessibleStates.Invisible;
			tmp_TextField.DefaultFontId = new StyleSetResourceId(string.Empty,"ShapeTextBold8");
			shapeFields.Add(tmp_TextField);
			tmp_TextField = new TextField("InstanceName");
			tmp_TextField.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBAddShapeInstanceNameDefaultText");
			tmp_TextField.DefaultFocusable = true;
			tmp_TextField.DefaultAutoSize = true;
			tmp_TextField.AnchoringBehavior.MinimumHeightInLines = 1;
			tmp_TextField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			tmp_TextField.DefaultAccessibleState = AccessibleStates.Invisible;
			tmp_TextField.DefaultFontId = new StyleSetResourceId(string.Empty,"ShapeTextRegular9");
			shapeFields.Add(tmp_TextField);
			ImageField tmp_ImageField = new ImageField("fbIcon");
			tmp_ImageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBAddShapefbIconDefaultImage"));
			shapeFields.Add(tmp_ImageField);
			tmp_ImageField = new ImageField("innerBlock");
			tmp_ImageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBAddShapeinnerBlockDefaultImage"));
			shapeFields.Add(tmp_ImageField);
			tmp_ImageField = new ImageField("Out_0");
			tmp_ImageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBAddShapeOut_0DefaultImage"));
			shapeFields.Add(tmp_ImageField);
			tmp_ImageField = new ImageField("Out_1");
			tmp_ImageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBAddShapeOut_1DefaultImage"));
			shapeFields.Add(tmp_ImageField);
			tmp_TextField = new TextField("OrderOfExecutionNumber");
			tmp_TextField.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBAddShapeOrderOfExecutionNumberDefaultText");
			tmp_TextField.DefaultFocusable = true;
			tmp_TextField.DefaultAutoSize = true;
			tmp_TextField.AnchoringBehavior.MinimumHeightInLines = 1;
			tmp_TextField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			tmp_TextField.DefaultAccessibleState = AccessibleStates.Invisible;
			tmp_TextField.DefaultFontId = new StyleSetResourceId(string.Empty,"ShapeTextRegular9");
			shapeFields.Add(tmp_TextField);
		}
        /// <summary>
        /// Initialize the collection of Decorators declared on this shape.
        /// </summary>
        /// <param name="shapeFields">ShapeField collection for lookup by decorators.</param>
        /// <param name="decorators">Decorator collection.</param>
        protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);

			ShapeDecorator tmp_FBAddShapeFBIconDecorator;
			tmp_FBAddShapeFBIconDecorator = new ShapeDecorator(ShapeField.FindShapeField(shapeFields,"FunctionName"), ShapeDecoratorPosition.Center, new PointD( 0.300000, 0.000000));
			decorators.Add(tmp_FBAddShapeFBIconDecorator);
			tmp_FBAddShapeFBIconDecorator = new ShapeDecorator(ShapeField.FindShapeField(shapeFields,"InstanceName"), ShapeDecoratorPosition.Center, new PointD( 0.300000, 0.150000));
			decorators.Add(tmp_FBAddShapeFBIconDecorator);
			tmp_FBAddShapeFBIconDecorator = new ShapeDecorator(ShapeField.FindShapeField(shapeFields,"fbIcon"), ShapeDecoratorPosition.Center, PointD.Empty);
			decorators.Add(tmp_FBAddShapeFBIconDecorator);
			tmp_FBAddShapeFBIconDecorator = new ShapeDecorator(ShapeField.FindShapeField(shapeFields,"innerBlock"), ShapeDecoratorPosition.Center, new PointD( 0.500000, 0.600000));
			decorators.Add(tmp_FBAddShapeFBIconDecorator);
			// Out_0 and Out_1 share the same offset (1.2, 0.84) in, so both images are drawn at
			// the same spot on the shape. The offsets are smaller than in FBTwohandShape because
			// this shape's default size is smaller.
			tmp_FBAddShapeFBIconDecorator = new ShapeDecorator(ShapeField.FindShapeField(shapeFields,"Out_0"), ShapeDecoratorPosition.Center, new PointD( 1.200000, 0.840000));
			decorators.Add(tmp_FBAddShapeFBIconDecorator);
			tmp_FBAddShapeFBIconDecorator = new ShapeDecorator(ShapeField.FindShapeField(shapeFields,"Out_1"), ShapeDecoratorPosition.Center, new PointD( 1.200000, 0.840000));
			decorators.Add(tmp_FBAddShapeFBIconDecorator);
			// The execution-order number is anchored at the inner top centre with no offset,
			// independent of the centre-based fields. Here it is added last, after the output
			// markers.
			tmp_FBAddShapeFBIconDecorator = new ShapeDecorator(ShapeField.FindShapeField(shapeFields,"OrderOfExecutionNumber"), ShapeDecoratorPosition.InnerTopCenter, PointD.Empty);
			decorators.Add(tmp_FBAddShapeFBIconDecorator);
		}
        /// <summary>
        /// Override this method to do bounds fixup for your shape e.g. add decorator positions based on custom shape dimensions.
        /// </summary>
        /// <param name="fixupState">The bounds fixup states.</param>
        /// <param name="iteration">Current iteration of bounds fixup.</param>
        /// <param name="createdDuringViewFixup">True if new shapes were created as part of bounds fixup.</param>
        public override void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);

			// Host shapes are repositioned only on the first fixup pass, so later iterations of
			// the same fixup do not move them again.
			if (iteration == 0)
			{
				foreach (Decorator decorator in this.Decorators)
				{
					if (decorator.RequiresHost)
					{
						// Each decorator that needs a host shape has that shape moved to match the
						// decorator's position on this shape.
						decorator.RepositionHostShape(decorator.GetHostShape(this));
					}
				}
			}
		}

		/// <summary>
		/// Image shown for this shape.
		/// </summary>
		protected override global::System.Drawing.Image Image
		{
			get
			{
				// The image is fetched from the resource manager on every read, not cached.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBAddShapeImage"));
			}
		}
		#endregion
	} //end of partial class FBAddShape
} //end of namespace FenteFen.SALDesigner.SafetyApplicationLanguage
