#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FBMonShape

	/// <summary>
	/// ClassDoc FBMonShape
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.DomainObjectId("22e76a7c-0df6-464f-a692-412a8c5182ce")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMonShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMonShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	public abstract class FBMonShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockShape
	{
		#region Constructor, domain class Id

		/// <summary>
		/// FBMonShape domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x22e76a7c, 0xdf6, 0x464f, 0xa6, 0x92, 0x41, 0x2a, 0x8c, 0x51, 0x82, 0xce);

		/// <summary>
		/// FBMonShape domain class constructor.
		/// </summary>
		protected FBMonShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments)
		{
		}

		#endregion

		#region StyleSet management
		/// <summary>
		/// Shared by all instances of this class and its subclasses; it stays null until
		/// ClassStyleSet is first read.
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;

		/// <summary>
		/// StyleSet for FBMonShape 
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				// The first read builds the set through CreateClassStyleSet, which calls
				// InitializeResources below; later reads return that same object.
				if (classStyleSet == null)
				{
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}
		#endregion

		#region Shape field initialization
		/// <summary>
		/// One field list for the whole class; the Decorators build relies on it holding every
		/// named field that InitializeDecorators looks up.
		/// </summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;

		/// <summary>
		/// ShapeFields for FBMonShape 
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
		{
			get
			{
				// Built once on first read; after that, changes to InitializeShapeFields only take
				// effect in a fresh process.
				if (shapeFields == null)
				{
					shapeFields = CreateShapeFields();
				}
				return shapeFields;
			}
		}
		#endregion

		#region Decorator initialization
		/// <summary>
		/// This event fires after Decorators have been initialized.
		/// </summary>
		public static event global::System.EventHandler DecoratorsInitialized;

		/// <summary>
		/// Static, so FindFBMonShapeDecorator can read it without an instance; it stays null until
		/// some instance reads Decorators.
		/// </summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;

		/// <summary>
		/// List of Decorators.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					decorators = CreateDecorators();
					// The event fires only on the read that builds the list, so a handler attached
					// after that first build is never called.
					if (DecoratorsInitialized != null)
					{
						// The sender is whichever shape instance happened to trigger the build,
						// not a fixed object.
						DecoratorsInitialized(this, global::System.EventArgs.Empty);
					}
				}
				return decorators;
			}
		}

		/// <summary>
		/// Find the Decorator with the specified name in the decorators collection.
		/// </summary>
		/// <param name="decoratorName">Name of Decorator.</param>
		/// <returns>Named decorator element if found, otherwise <c>null</c>.</returns>
		public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindFBMonShapeDecorator(string decoratorName)
		{
			// Returns null, not an empty result, if no instance has read Decorators yet, because
			// this static method cannot trigger the build itself.
			return (decorators == null) ? null : global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(decorators, decoratorName);
		}
		#endregion

		#region OnInitialize - initialize decorators that require host shape initialization
		/// <summary>
		/// Called after all decorator elements have been initialized, including decorator host.
		/// Default implementation configures decorators that override RequiresHost property.
		/// </summary>
		public override void OnInitialize()
		{
			// The base runs first so inherited setup is finished before these decorators are
			// attached to this host.
			base.OnInitialize();

			// Reading Decorators here builds the shared list if it does not exist yet, which can
			// raise DecoratorsInitialized during initialization.
			foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in Decorators)
			{
				// Only decorators that report RequiresHost are configured against this shape; the
				// rest need no per-instance setup.
				if (decorator.RequiresHost)
					decorator.ConfigureHostShape(this);
			}
		}
		#endregion

		#region Default shape size initialization
		/// <summary>
		/// Default shape size.
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD DefaultSize
		{
			// A new 3.35 by 4.45 size is returned on each read; the decorator offsets of up to
			// 2.12 by 2.11 fall inside it.
			get { return new global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD(3.35D, 4.45D); }
		}
		#endregion

		#region InitializeResources method
		/// <summary>
		/// Called by the <see cref="ClassStyleSet"/> property to initialize the class StyleSet. 
		/// </summary>
		protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			// The inherited styles are registered first, then the two custom fonts are added to
			// the same set.
			base.InitializeResources(classStyleSet);

			// Custom style for ShapeTextBold8
			global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings fontSettingsForShapeTextBold8 = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			fontSettingsForShapeTextBold8.Style = global::System.Drawing.FontStyle.Bold;
			// Font size is in the diagram's world units (inches), so 0.11111111 × 72 points per
			// inch gives 8 points, which matches the 8 in the id.
			fontSettingsForShapeTextBold8.Size = 0.11111111F;
			// The id ("", "ShapeTextBold8") is rebuilt by value when FunctionName picks its font,
			// so both strings must stay identical; ShapeText is the base font these settings
			// change.
			classStyleSet.AddFont(new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextBold8"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontSettingsForShapeTextBold8);
			// Custom style for ShapeTextRegular9
			global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings fontSettingsForShapeTextRegular9 = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			fontSettingsForShapeTextRegular9.Style = global::System.Drawing.FontStyle.Regular;
			// 0.125 inch × 72 gives 9 points, which matches the 9 in the id.
			fontSettingsForShapeTextRegular9.Size = 0.125F;
			// Both InstanceName and OrderOfExecutionNumber pick this font by the same id.
			classStyleSet.AddFont(new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextRegular9"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontSettingsForShapeTextRegular9);
		}
		#endregion

		#region InitializeShapeFields method
		/// <summary>
		/// Called by the <see cref="ShapeFields"/> property to initialize the ShapeFields collection. 
		/// </summary>
		protected override void InitializeShapeFields(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
		{
			// Inherited fields are added first, so the fields below come after them in the shared
			// list.
			base.InitializeShapeFields(shapeFields);

			// Initialize generic image field 'fbIcon'.
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageFieldFBMonShapefbIcon = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("fbIcon");
			// The icon is loaded by key from the domain model's resource manager; the field name
			// "fbIcon" is what InitializeDecorators searches for.
			imageFieldFBMonShapefbIcon.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBMonShapefbIconDefaultImage"));
			shapeFields.Add(imageFieldFBMonShapefbIcon);
			// Initialize text field 'FunctionName'.
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textFieldFBMonShapeFunctionName = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("FunctionName");
			// The default text comes from resources, so it can be changed without touching this
			// code.
			textFieldFBMonShapeFunctionName.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBMonShapeFunctionNameDefaultText");
			// Focusable, auto-sized, and at least one line high and one character wide, so the
			// field never shrinks to nothing when the text is empty.
			textFieldFBMonShapeFunctionName.DefaultFocusable = true;
			textFieldFBMonShapeFunctionName.DefaultAutoSize = true;
			textFieldFBMonShapeFunctionName.AnchoringBehavior.MinimumHeightInLines = 1F;
			textFieldFBMonShapeFunctionName.AnchoringBehavior.MinimumWidthInCharacters = 1F;
			// Marked Invisible to accessibility tools, the same as the other two text fields.
			textFieldFBMonShapeFunctionName.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			// This must equal the bold id registered in InitializeResources, or the field will not
			// get that font.
			textFieldFBMonShapeFunctionName.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextBold8");
			shapeFields.Add(textFieldFBMonShapeFunctionName);
			// Initialize text field 'InstanceName'.
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textFieldFBMonShapeInstanceName = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("InstanceName");
			// Same setup as FunctionName, except that it uses the regular font.
			textFieldFBMonShapeInstanceName.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBMonShapeInstanceNameDefaultText");
			textFieldFBMonShapeInstanceName.DefaultFocusable = true;
			textFieldFBMonShapeInstanceName.DefaultAutoSize = true;
			textFieldFBMonShapeInstanceName.AnchoringBehavior.MinimumHeightInLines = 1F;
			textFieldFBMonShapeInstanceName.AnchoringBehavior.MinimumWidthInCharacters = 1F;
			textFieldFBMonShapeInstanceName.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			// Regular font, registered in InitializeResources under "ShapeTextRegular9".
			textFieldFBMonShapeInstanceName.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextRegular9");
			shapeFields.Add(textFieldFBMonShapeInstanceName);
			// Initialize text field 'OrderOfExecutionNumber'.
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textFieldFBMonShapeOrderOfExecutionNumber = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("OrderOfExecutionNumber");
			textFieldFBMonShapeOrderOfExecutionNumber.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBMonShapeOrderOfExecutionNumberDefaultText");
			textFieldFBMonShapeOrderOfExecutionNumber.DefaultFocusable = true;
			textFieldFBMonShapeOrderOfExecutionNumber.DefaultAutoSize = true;
			textFieldFBMonShapeOrderOfExecutionNumber.AnchoringBehavior.MinimumHeightInLines = 1F;
			textFieldFBMonShapeOrderOfExecutionNumber.AnchoringBehavior.MinimumWidthInCharacters = 1F;
			textFieldFBMonShapeOrderOfExecutionNumber.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			// Uses the same regular font as InstanceName.
			textFieldFBMonShapeOrderOfExecutionNumber.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextRegular9");
			shapeFields.Add(textFieldFBMonShapeOrderOfExecutionNumber);
			// Initialize generic image field 'innerBlock'.
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageFieldFBMonShapeinnerBlock = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("innerBlock");
			// The inner block image is anchored to the bottom-left by its decorator, unlike the
			// other fields.
			imageFieldFBMonShapeinnerBlock.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBMonShapeinnerBlockDefaultImage"));
			shapeFields.Add(imageFieldFBMonShapeinnerBlock);
			// Initialize generic image field 'Out_0'.
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageFieldFBMonShapeOutHash0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_0");
			// Out_0 and Out_1 are separate image fields, each with its own resource key, but
			// InitializeDecorators gives them the same position.
			imageFieldFBMonShapeOutHash0.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBMonShapeOut_0DefaultImage"));
			shapeFields.Add(imageFieldFBMonShapeOutHash0);
			// Initialize generic image field 'Out_1'.
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageFieldFBMonShapeOutHash1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_1");
			imageFieldFBMonShapeOutHash1.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBMonShapeOut_1DefaultImage"));
			shapeFields.Add(imageFieldFBMonShapeOutHash1);
		}
		#endregion

		#region InitializeDecorators method
		/// <summary>
		/// Called by the <see cref="Decorators"/> property to initialize the decorator list. 
		/// </summary>
		protected override void InitializeDecorators(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields, global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
		{
			// Inherited decorators come first; each decorator here finds its field in the shared
			// list by exact name.
			base.InitializeDecorators(shapeFields, decorators);

			// The icon sits at the inner top-left with no offset, and the text decorators are
			// placed next to it.
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decoratorfbIcon = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "fbIcon"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(decoratorfbIcon);
			// An offset of 0.3 moves the function name to the right of the icon on the top row.
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decoratorFunctionName = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "FunctionName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3, 0));
			decorators.Add(decoratorFunctionName);
			// The same 0.3 offset with 0.15 down puts the instance name just below the function
			// name.
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decoratorInstanceName = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "InstanceName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3, 0.15));
			decorators.Add(decoratorInstanceName);
			// The execution order number is pinned to the inner top-right with no offset, so it
			// follows the right edge when the shape is resized.
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decoratorOrderOfExecutionNumber = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopRight, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(decoratorOrderOfExecutionNumber);
			// Measured from the bottom-left corner: 0.5 in and 0.05 up.
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decoratorinnerBlock = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "innerBlock"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerBottomLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.5, 0.05));
			decorators.Add(decoratorinnerBlock);
			// Out_0 is placed at 2.12, 2.11 from the top-left, inside the 3.35 by 4.45 default
			// size.
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decoratorOutHash0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_0"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(2.12, 2.11));
			decorators.Add(decoratorOutHash0);
			// Out_1 has the same anchor and offset as Out_0, so the two images overlap when both
			// are shown.
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decoratorOutHash1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_1"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(2.12, 2.11));
			decorators.Add(decoratorOutHash1);
		}
		#endregion

		#region Image
		/// <summary>
		/// Image for FBMonShape.
		/// </summary>
		protected override global::System.Drawing.Image Image
		{
			get
			{
				// Unlike the style set, fields and decorators, this image is fetched from
				// resources again on every read.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBMonShapeImage"));
			}
		}
		#endregion
	}
	#endregion
}

#pragma warning restore 1591
