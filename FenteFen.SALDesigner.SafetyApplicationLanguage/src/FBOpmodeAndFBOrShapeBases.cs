using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;

#pragma warning disable 0169 // Disable warning for "Field Never Used"

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    #region FBOpmodeShape
    /// <summary>
    /// A shape representing the FBOpmode BlockItem.
    /// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBOpmodeShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBOpmodeShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("d2a08011-fc66-45e8-bcb2-b408a202632e")]
	public abstract class FBOpmodeShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockShape
	{
		/// <summary>
		/// Initialize the shape and its child shapes.
		/// </summary>
		/// <param name="partition">Element partition.</param>
		/// <param name="propertyAssignments">Initial properties.</param>
		protected FBOpmodeShapeBase(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#region StyleSet overrides
        /// <summary>
        /// Shared style set for this class
        /// </summary>
        private static StyleSet classStyleSet;
		/// <summary>
		/// Returns class-specific style information. Not intended to be called by user code.
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			get
			{
				// The style set is cached in a static field, so it is built once and shared by
				// every instance of this class.
				if (classStyleSet == null)
				{
					// Initialization of the shared styleset is not atomic, but is
					// idempotent, so the only risk here is a slight performance hit
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}
		#endregion // StyleSet overrides
		#region Shape overrides
        /// <summary>
        /// Shared collection of shapefields for this class
        /// </summary>
        private static IList<ShapeField> shapeFields;
		/// <summary>
		/// The collection of shape fields for this shape.
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				// Fields are cached statically and shared by all instances, so a change made to
				// one field object shows on every shape of this class.
				if (shapeFields == null)
				{
					// Initialization of the shared collection is not atomic, but is
					// idempotent, so the only risk here is a slight performance hit
					shapeFields = base.CreateShapeFields();
				}
				return shapeFields;
			}
		}

        /// <summary>
        /// Event raised when the decorators for this shape have been initialized 
        /// </summary>
        public static event System.EventHandler DecoratorsInitialized;

        /// <summary>
        /// Shared collection of decorators for this class
        /// </summary>
        private static IList<Decorator> decorators;
		/// <summary>
		/// The collection of decorators.
		/// </summary>
		public override IList<Decorator> Decorators
		{
			get
			{
				// Decorators are built only once per class. After that this property returns the
				// cached list and never raises the event again.
				if (decorators == null)
				{
					// NOTE: These decorators may not be initialized during the view fixup in the Load
					// phase. If either CreateDecoratorsDuringViewFixup is true on toolbox item, or
					// generated shape code supports ClearIsDecoratorsInitialized.
					decorators = base.CreateDecorators();
                    // A handler that subscribes after the first access to Decorators never
                    // receives this event.
                    if (DecoratorsInitialized != null)
                    {
                        // The sender is the shape that happened to trigger the build, but the list
                        // it announces belongs to the whole class.
                        DecoratorsInitialized(this, EventArgs.Empty);
                    }
				}
				return decorators;
			}
		}
        /// <summary>
        /// Find a specific decorator on this shape.
        /// </summary>
        /// <param name="decoratorName">The name of the decorator to find. This is the name property of the ShapeDecorator element.</param>
        /// <returns>The requested decorator or null.</returns>
        public static Decorator FindFBOpmodeShapeDecorator(string decoratorName)
        {
            // This returns null until some instance has read Decorators, because this static
            // method does not build the list itself.
            return decorators != null ? ShapeElement.FindDecorator(decorators, decoratorName) : null;
        }
        /// <summary>
		/// Initialize the shape just before it is first displayed in a diagram view.
		/// May also be called by the user if code requires.
		/// </summary>
		public override void OnInitialize()
		{
			// The base shape is initialized first. Reading Decorators below then builds the shared
			// list if it does not exist yet.
			base.OnInitialize();
			// Allow decorators to configure shapes
			foreach (Decorator d in Decorators)
			{
				if (d.RequiresHost)
				{
					// Only decorators that ask for a host are given this shape to configure, so
					// the others stay untouched.
					d.ConfigureHostShape(this);
				}
			}
		}

		/// <summary>
		/// Specifies the default size of the shape in inches.
		/// </summary>
		public override SizeD DefaultSize
		{
			get
			{
				// Size in inches. This shape is 0.5 inch taller than the FBOr shape (3.75 against
				// 3.25).
				return new SizeD(2.75, 3.75);
			}
		}
		#endregion // Shape overrides
		#region Customize resources
		/// <summary>
		/// Called when this shape class is initialized.
		/// </summary>
		/// <param name="classStyleSet">StyleSet to populate. This styleset targets the shape and every field.</param>
		protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			// Register the base class resources first so that the two fonts below are added to a
			// style set that already holds the inherited entries.
			base.InitializeResources(classStyleSet);
            FontSettings fs = new FontSettings();
            fs.Style = global::System.Drawing.FontStyle.Bold;
            // FontSettings.Size is in inches, the same world unit as DefaultSize, so a point size
            // is divided by 72 points per inch: 8 pt becomes 8/72, about 0.111 inch.
            fs.Size = 8.0f / 72.0f;
            // The id "ShapeTextBold8" must match the DefaultFontId set on FunctionName, or that
            // field will not pick up this bold font.
            classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextBold8"), DiagramFonts.ShapeText, fs);
            // A new FontSettings instance is used for the second font, so the 9 pt entry never
            // shares settings with the bold entry.
            fs = new FontSettings();
            fs.Style = global::System.Drawing.FontStyle.Regular;
            // 9 pt becomes 9/72 = 0.125 inch.
            fs.Size = 9.0f / 72.0f;
            // The id "ShapeTextRegular9" is the font for InstanceName and OrderOfExecutionNumber,
            // so renaming it here means renaming it in InitializeShapeFields too.
            classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextRegular9"), DiagramFonts.ShapeText, fs);
		}

		#endregion // Customize resources
        #region Shape field initialization
        /// <summary>
        /// Create a list of needed shape fields.
        /// </summary>
        protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
        {
            // The inherited fields are added first, so the fields of this class follow them in the
            // list.
            base.InitializeShapeFields(shapeFields);
            // Image Field fbIcon
            ImageField fbIcon = new ImageField("fbIcon");
            // Resource keys are the shape name followed by the field name, so renaming a field
            // means renaming its resource entry too.
            fbIcon.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBOpmodeShapefbIconDefaultImage"));
            shapeFields.Add(fbIcon);

            // Text Field FunctionName
            TextField FunctionName = new TextField("FunctionName");
            FunctionName.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBOpmodeShapeFunctionNameDefaultText");
            FunctionName.DefaultFocusable = true;
            FunctionName.DefaultAutoSize = true;
            FunctionName.AnchoringBehavior.MinimumHeightInLines = 1;
            // A minimum of one line and one character keeps an auto-sized field from shrinking to
            // nothing when its text is empty.
            FunctionName.AnchoringBehavior.MinimumWidthInCharacters = 1;
            // The label is reported to accessibility tools as invisible, although it is still
            // drawn and can take focus.
            FunctionName.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
            FunctionName.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextBold8");
            shapeFields.Add(FunctionName);

            // Text Field InstanceName
            TextField InstanceName = new TextField("InstanceName");
            InstanceName.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBOpmodeShapeInstanceNameDefaultText");
            InstanceName.DefaultFocusable = true;
            InstanceName.DefaultAutoSize = true;
            InstanceName.AnchoringBehavior.MinimumHeightInLines = 1;
            InstanceName.AnchoringBehavior.MinimumWidthInCharacters = 1;
            InstanceName.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
            InstanceName.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
            shapeFields.Add(InstanceName);

            // Text Field OrderOfExecutionNumber
            TextField OrderOfExecutionNumber = new TextField("OrderOfExecutionNumber");
            OrderOfExecutionNumber.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBOpmodeShapeOrderOfExecutionNumberDefaultText");
            OrderOfExecutionNumber.DefaultFocusable = true;
            OrderOfExecutionNumber.DefaultAutoSize = true;
            OrderOfExecutionNumber.AnchoringBehavior.MinimumHeightInLines = 1;
            OrderOfExecutionNumber.AnchoringBehavior.MinimumWidthInCharacters = 1;
            OrderOfExecutionNumber.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
            OrderOfExecutionNumber.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
            shapeFields.Add(OrderOfExecutionNumber);

            // Image Field innerBlock
            ImageField innerBlock = new ImageField("innerBlock");
            innerBlock.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBOpmodeShapeinnerBlockDefaultImage"));
            shapeFields.Add(innerBlock);
        }
        #endregion // Shape field initialization
		#region Decorator initialization
		/// <summary>
		/// Create a list of decorator structures to use for initializing decorators.
		/// </summary>
		/// <param name="shapeFields">List of fields for the shape from CreateShapeFields</param>
		/// <param name="decorators">Empty IList to fill with decorators.</param>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			// The inherited decorators are added first. Fields are looked up in the list built by
			// InitializeShapeFields.
			base.InitializeDecorators(shapeFields, decorators);
			// Each name passed to FindShapeField must match the name given to its field in
			// InitializeShapeFields exactly.
			Decorator decoratorfbIcon = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "fbIcon"), 
				ShapeDecoratorPosition.InnerTopLeft, 
				PointD.Empty);
			decorators.Add(decoratorfbIcon);
			// The 0.3 inch x offset moves the name to the right of fbIcon, which is placed in the
			// same top left corner with no offset.
			Decorator decoratorFunctionName = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "FunctionName"), 
				ShapeDecoratorPosition.InnerTopLeft, 
				new PointD(0.3, 0));
			decorators.Add(decoratorFunctionName);
			// InstanceName sits 0.15 inch below FunctionName, which is just over the 8/72 inch
			// height of the bold font, so the two labels stack without touching.
			Decorator decoratorInstanceName = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "InstanceName"), 
				ShapeDecoratorPosition.InnerTopLeft, 
				new PointD(0.3, 0.15));
			decorators.Add(decoratorInstanceName);
			// The execution order number is anchored to the opposite corner from the names, with
			// no offset.
			Decorator decoratorOrderOfExecutionNumber = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"), 
				ShapeDecoratorPosition.InnerTopRight, 
				PointD.Empty);
			decorators.Add(decoratorOrderOfExecutionNumber);
			// The inner graphic is anchored to the middle of the left edge and then shifted 0.5
			// inch right and 0.125 inch down.
			Decorator decoratorinnerBlock = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "innerBlock"), 
				ShapeDecoratorPosition.InnerMiddleLeft, 
				new PointD(0.5, 0.125));
			decorators.Add(decoratorinnerBlock);
		}
		#endregion // Decorator initialization

		/// <summary>
		/// Image that can be used in designer.
		/// </summary>
		protected override global::System.Drawing.Image Image
		{
			get
			{
				// The image is fetched from the resource manager on every read and is not cached.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBOpmodeShapeImage"));
			}
		}

		/// <summary>
		/// The domain class identifier associated with this class.
		/// </summary>
		public new readonly static global::System.Guid DomainClassId = new global::System.Guid(0xd2a08011, 0xfc66, 0x45e8, 0xbc, 0xb2, 0xb4, 0x8, 0xa2, 0x2, 0x63, 0x2e);
	}
	#endregion // FBOpmodeShape

    #region FBOrShape
    /// <summary>
    /// A shape representing the FBOr BlockItem.
    /// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBOrShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBOrShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("1ba04ef2-80de-4dbd-b88e-da6149991713")]
	public abstract class FBOrShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockShape
	{
		/// <summary>
		/// Initialize the shape and its child shapes.
		/// </summary>
		/// <param name="partition">Element partition.</param>
		/// <param name="propertyAssignments">Initial properties.</param>
		protected FBOrShapeBase(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#region StyleSet overrides
        /// <summary>
        /// Shared style set for this class
        /// </summary>
        private static StyleSet classStyleSet;
		/// <summary>
		/// Returns class-specific style information. Not intended to be called by user code.
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			get
			{
				// The style set is cached in a static field and shared by every instance of this
				// class.
				if (classStyleSet == null)
				{
					// Initialization of the shared styleset is not atomic, but is
					// idempotent, so the only risk here is a slight performance hit
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}
		#endregion // StyleSet overrides
		#region Shape overrides
        /// <summary>
        /// Shared collection of shapefields for this class
        /// </summary>
        private static IList<ShapeField> shapeFields;
		/// <summary>
		/// The collection of shape fields for this shape.
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				// Fields are cached statically and shared by all instances of this class.
				if (shapeFields == null)
				{
					// Initialization of the shared collection is not atomic, but is
					// idempotent, so the only risk here is a slight performance hit
					shapeFields = base.CreateShapeFields();
				}
				return shapeFields;
			}
		}

        /// <summary>
        /// Event raised when the decorators for this shape have been initialized 
        /// </summary>
        public static event System.EventHandler DecoratorsInitialized;

        /// <summary>
        /// Shared collection of decorators for this class
        /// </summary>
        private static IList<Decorator> decorators;
		/// <summary>
		/// The collection of decorators.
		/// </summary>
		public override IList<Decorator> Decorators
		{
			get
			{
				// Decorators are built only once per class. After that this property returns the
				// cached list and never raises the event again.
				if (decorators == null)
				{
					// NOTE: These decorators may not be initialized during the view fixup in the Load
					// phase. If either CreateDecoratorsDuringViewFixup is true on toolbox item, or
					// generated shape code supports ClearIsDecoratorsInitialized.
					decorators = base.CreateDecorators();
                    // A handler that subscribes after the first access to Decorators never
                    // receives this event.
                    if (DecoratorsInitialized != null)
                    {
                        DecoratorsInitialized(this, EventArgs.Empty);
                    }
				}
				return decorators;
			}
		}
        /// <summary>
        /// Find a specific decorator on this shape.
        /// </summary>
        /// <param name="decoratorName">The name of the decorator to find. This is the name property of the ShapeDecorator element.</param>
        /// <returns>The requested decorator or null.</returns>
        public static Decorator FindFBOrShapeDecorator(string decoratorName)
        {
            // This returns null until some instance has read Decorators, because this static
            // method does not build the list itself.
            return decorators != null ? ShapeElement.FindDecorator(decorators, decoratorName) : null;
        }
        /// <summary>
		/// Initialize the shape just before it is first displayed in a diagram view.
		/// May also be called by the user if code requires.
		/// </summary>
		public override void OnInitialize()
		{
			// The base shape is initialized first. Reading Decorators below then builds the shared
			// list if it does not exist yet.
			base.OnInitialize();
			// Allow decorators to configure shapes
			foreach (Decorator d in Decorators)
			{
				if (d.RequiresHost)
				{
					// Only decorators that ask for a host are given this shape to configure.
					d.ConfigureHostShape(this);
				}
			}
		}

		/// <summary>
		/// Specifies the default size of the shape in inches.
		/// </summary>
		public override SizeD DefaultSize
		{
			get
			{
				// Size in inches. This shape is 0.5 inch shorter than the FBOpmode shape, although
				// it places two extra output images.
				return new SizeD(2.75, 3.25);
			}
		}
		#endregion // Shape overrides
		#region Customize resources
		/// <summary>
		/// Called when this shape class is initialized.
		/// </summary>
		/// <param name="classStyleSet">StyleSet to populate. This styleset targets the shape and every field.</param>
		protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
            FontSettings fs = new FontSettings();
            fs.Style = global::System.Drawing.FontStyle.Bold;
            // FontSettings.Size is in inches, so 8 pt becomes 8/72, about 0.111 inch, the same as
            // the FBOpmode shape.
            fs.Size = 8.0f / 72.0f;
            // The id "ShapeTextBold8" must match the DefaultFontId set on FunctionName below.
            classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextBold8"), DiagramFonts.ShapeText, fs);
            fs = new FontSettings();
            fs.Style = global::System.Drawing.FontStyle.Regular;
            // 9 pt becomes 9/72 = 0.125 inch.
            fs.Size = 9.0f / 72.0f;
            // The id "ShapeTextRegular9" is the font for InstanceName and OrderOfExecutionNumber.
            classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextRegular9"), DiagramFonts.ShapeText, fs);
		}

		#endregion // Customize resources
        #region Shape field initialization
        /// <summary>
        /// Create a list of needed shape fields.
        /// </summary>
        protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
        {
            // The inherited fields are added first, so the fields of this class follow them in the
            // list.
            base.InitializeShapeFields(shapeFields);
            // Image Field fbIcon
            ImageField fbIcon = new ImageField("fbIcon");
            // Resource keys are the shape name followed by the field name, so renaming a field
            // means renaming its resource entry too.
            fbIcon.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBOrShapefbIconDefaultImage"));
            shapeFields.Add(fbIcon);

            // Text Field FunctionName
            TextField FunctionName = new TextField("FunctionName");
            FunctionName.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBOrShapeFunctionNameDefaultText");
            FunctionName.DefaultFocusable = true;
            FunctionName.DefaultAutoSize = true;
            FunctionName.AnchoringBehavior.MinimumHeightInLines = 1;
            // A minimum of one line and one character keeps an auto-sized field from shrinking to
            // nothing when its text is empty.
            FunctionName.AnchoringBehavior.MinimumWidthInCharacters = 1;
            // The label is reported to accessibility tools as invisible, although it is still
            // drawn and can take focus.
            FunctionName.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
            FunctionName.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextBold8");
            shapeFields.Add(FunctionName);

            // Text Field InstanceName
            TextField InstanceName = new TextField("InstanceName");
            InstanceName.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBOrShapeInstanceNameDefaultText");
            InstanceName.DefaultFocusable = true;
            InstanceName.DefaultAutoSize = true;
            InstanceName.AnchoringBehavior.MinimumHeightInLines = 1;
            InstanceName.AnchoringBehavior.MinimumWidthInCharacters = 1;
            InstanceName.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
            InstanceName.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
            shapeFields.Add(InstanceName);

            // Text Field OrderOfExecutionNumber
            TextField OrderOfExecutionNumber = new TextField("OrderOfExecutionNumber");
            OrderOfExecutionNumber.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBOrShapeOrderOfExecutionNumberDefaultText");
            OrderOfExecutionNumber.DefaultFocusable = true;
            OrderOfExecutionNumber.DefaultAutoSize = true;
            OrderOfExecutionNumber.AnchoringBehavior.MinimumHeightInLines = 1;
            OrderOfExecutionNumber.AnchoringBehavior.MinimumWidthInCharacters = 1;
            OrderOfExecutionNumber.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
            OrderOfExecutionNumber.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
            shapeFields.Add(OrderOfExecutionNumber);

            // Image Field innerBlock
            ImageField innerBlock = new ImageField("innerBlock");
            innerBlock.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBOrShapeinnerBlockDefaultImage"));
            shapeFields.Add(innerBlock);

            // Image Field Out_0
            ImageField Out_0 = new ImageField("Out_0");
            Out_0.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBOrShapeOut_0DefaultImage"));
            shapeFields.Add(Out_0);

            // Image Field Out_1
            ImageField Out_1 = new ImageField("Out_1");
            Out_1.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBOrShapeOut_1DefaultImage"));
            shapeFields.Add(Out_1);
        }
        #endregion // Shape field initialization
		#region Decorator initialization
		/// <summary>
		/// Create a list of decorator structures to use for initializing decorators.
		/// </summary>
		/// <param name="shapeFields">List of fields for the shape from CreateShapeFields</param>
		/// <param name="decorators">Empty IList to fill with decorators.</param>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			// The inherited decorators are added first. Fields are looked up in the list built by
			// InitializeShapeFields.
			base.InitializeDecorators(shapeFields, decorators);
			// Each name passed to FindShapeField must match the name given to its field in
			// InitializeShapeFields exactly.
			Decorator decoratorfbIcon = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "fbIcon"), 
				ShapeDecoratorPosition.InnerTopLeft, 
				PointD.Empty);
			decorators.Add(decoratorfbIcon);
			// The 0.3 inch x offset moves the name to the right of fbIcon, which shares the top
			// left corner.
			Decorator decoratorFunctionName = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "FunctionName"), 
				ShapeDecoratorPosition.InnerTopLeft, 
				new PointD(0.3, 0));
			decorators.Add(decoratorFunctionName);
			// InstanceName sits 0.15 inch below FunctionName, just over the 8/72 inch height of
			// the bold font above it.
			Decorator decoratorInstanceName = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "InstanceName"), 
				ShapeDecoratorPosition.InnerTopLeft, 
				new PointD(0.3, 0.15));
			decorators.Add(decoratorInstanceName);
			// The execution order number is anchored to the opposite corner from the names, with
			// no offset.
			Decorator decoratorOrderOfExecutionNumber = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"), 
				ShapeDecoratorPosition.InnerTopRight, 
				PointD.Empty);
			decorators.Add(decoratorOrderOfExecutionNumber);
			// Unlike the FBOpmode shape, the inner graphic is anchored at the top left here: 0.5
			// inch right and 0.6 inch down.
			Decorator decoratorinnerBlock = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "innerBlock"), 
				ShapeDecoratorPosition.InnerTopLeft, 
				new PointD(0.5, 0.6));
			decorators.Add(decoratorinnerBlock);
			// The offset is in inches from the inner top left corner: 1.54 right and 1.4 down,
			// inside the 2.75 by 3.25 default size.
			Decorator decoratorOut_0 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "Out_0"), 
				ShapeDecoratorPosition.InnerTopLeft, 
				new PointD(1.54, 1.4));
			decorators.Add(decoratorOut_0);
			// Out_1 has the same offset as Out_0, so both output images are drawn on the same
			// spot, one over the other.
			Decorator decoratorOut_1 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "Out_1"), 
				ShapeDecoratorPosition.InnerTopLeft, 
				new PointD(1.54, 1.4));
			decorators.Add(decoratorOut_1);
		}
		#endregion // Decorator initialization

		/// <summary>
		/// Image that can be used in designer.
		/// </summary>
		protected override global::System.Drawing.Image Image
		{
			get
			{
				// The image is fetched from the resource manager on every read and is not cached.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBOrShapeImage"));
			}
		}

		/// <summary>
		/// The domain class identifier associated with this class.
		/// </summary>
		public new readonly static global::System.Guid DomainClassId = new global::System.Guid(0x1ba04ef2, 0x80de, 0x4dbd, 0xb8, 0x8e, 0xda, 0x61, 0x49, 0x99, 0x17, 0x13);
	}
	#endregion // FBOrShape
}

#pragma warning restore 0169 // Restore warning for "Field Never Used"
