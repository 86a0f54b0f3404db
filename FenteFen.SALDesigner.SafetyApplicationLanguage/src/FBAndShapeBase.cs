/*
 * Defines the abstract FBAndShape diagram shape, derived from FunctionBlockShape, with its fonts,
 * text and image fields, and the decorators that place those fields inside the shape. The style
 * set, the shape field list and the decorator list are each kept in a static field, so every
 * instance of this class shares them. Each is built lazily the first time any instance reads it,
 * through the framework's Create methods, which fill it through the Initialize overrides below.
 * The pieces are linked only by string keys. Decorators find fields by field name, and text fields
 * find fonts by style resource id, so a rename in one method must be matched in the others.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	
	/// <summary>
	/// FBAndShape is a GeometryShape that keeps track of its supporting
	/// environment: the Diagram it lives in and its ShapeFields and Decorators.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBAndShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBAndShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("9e925035-aa81-4cbb-870b-26998a691cf1")]
	public abstract class FBAndShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockShape
	{
		#region Constructor, domain class Id
		
		/// <summary>
		/// FBAndShape domain class Id.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0x9e925035, 0xaa81, 0x4cbb, 0x87, 0xb, 0x26, 0x99, 0x8a, 0x69, 0x1c, 0xf1);
		
		/// <summary>
		/// FBAndShape domain class constructor.
		/// Must be protected, as this class is abstract.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		protected FBAndShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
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
			// Only the first read on any instance builds the style set. Every later read returns
			// that cached set. This class has its own static field, so it does not share the set
			// cached by its base classes.
			get
			{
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
			// The base resources are added first, so the fonts below are added on top of whatever
			// the inherited classes register.
			base.InitializeResources(classStyleSet);
			// The id "ShapeTextBold8" is what the FunctionName text field names as its
			// DefaultFontId, so the two strings must stay identical.
			FontSettings shapeTextBold8 = new FontSettings();
			shapeTextBold8.Style = System.Drawing.FontStyle.Bold;
			// Font size is in inches. At 72 points per inch, 0.11111111 × 72 ≈ 8 points, which
			// matches the 8 in the id.
			shapeTextBold8.Size = 0.11111111F;
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextBold8"), DiagramFonts.ShapeText, shapeTextBold8);
			FontSettings shapeTextRegular9 = new FontSettings();
			shapeTextRegular9.Style = System.Drawing.FontStyle.Regular;
			// 0.125 × 72 = 9 points. The InstanceName and OrderOfExecutionNumber fields use this
			// font.
			shapeTextRegular9.Size = 0.125F;
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextRegular9"), DiagramFonts.ShapeText, shapeTextRegular9);
			#endregion
		}
		#region Shape Fields
		/// <summary>
		/// ShapeField store for FBAndShape.
		/// </summary>
		private static global::System.Collections.Generic.IList<ShapeField> shapeFields;
		
		/// <summary>
		/// ShapeField Properties for FBAndShape.
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			// The field list is built once for the class, through CreateShapeFields and then
			// InitializeShapeFields. It is then reused by every FBAndShape instance.
			get
			{
				if ((shapeFields == null))
				{
					shapeFields = this.CreateShapeFields();
				}
				return shapeFields;
			}
		}
		
		/// <summary>
		/// Initialize ShapeFields collection for FBAndShape.
		/// 
		/// Be sure to call the base class to ensure that base classfields are added.
		/// </summary>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			#region ShowDiagnosticsInGeneratedCode
			// The base call comes first, so inherited fields such as tc3Icon from
			// FunctionBlockShapeBase are in the list before the fields added here.
			base.InitializeShapeFields(shapeFields);
			#endregion
			// The field name "fbIcon" is the key InitializeDecorators passes to FindShapeField.
			// The default image is loaded from the domain model's resource manager.
			ImageField imageFieldfbIcon = new ImageField("fbIcon");
			imageFieldfbIcon.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBAndShapefbIconDefaultImage"));
			shapeFields.Add(imageFieldfbIcon);
			// Focusable plus AutoSize lets the text be selected and makes the field grow with its
			// text. The anchoring minimums keep it at least one line high and one character wide
			// when the text is short or empty.
			TextField textFieldFunctionName = new TextField("FunctionName");
			textFieldFunctionName.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBAndShapeFunctionNameDefaultText");
			#region Default characteristics
			textFieldFunctionName.DefaultFocusable = true;
			#endregion
			#region AutoSize
			textFieldFunctionName.DefaultAutoSize = true;
			#endregion
			textFieldFunctionName.AnchoringBehavior.MinimumHeightInLines = 1;
			textFieldFunctionName.AnchoringBehavior.MinimumWidthInCharacters = 1;
			#region Role and accessibility
			// Invisible is the default accessible state, so accessibility tools do not report this
			// text field as a visible element by default.
			textFieldFunctionName.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
			#endregion
			// This must name the Bold8 id registered in InitializeResources.
			textFieldFunctionName.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextBold8");
			shapeFields.Add(textFieldFunctionName);
			// Same settings as FunctionName, except that this field uses the regular 9-point font.
			TextField textFieldInstanceName = new TextField("InstanceName");
			textFieldInstanceName.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBAndShapeInstanceNameDefaultText");
			#region Default characteristics
			textFieldInstanceName.DefaultFocusable = true;
			#endregion
			#region AutoSize
			textFieldInstanceName.DefaultAutoSize = true;
			#endregion
			textFieldInstanceName.AnchoringBehavior.MinimumHeightInLines = 1;
			textFieldInstanceName.AnchoringBehavior.MinimumWidthInCharacters = 1;
			#region Role and accessibility
			textFieldInstanceName.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
			#endregion
			textFieldInstanceName.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(textFieldInstanceName);
			// Same pattern again, with the regular font. The field name "OrderOfExecutionNumber"
			// is the key the InnerTopRight decorator looks up.
			TextField textFieldOrderOfExecutionNumber = new TextField("OrderOfExecutionNumber");
			textFieldOrderOfExecutionNumber.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBAndShapeOrderOfExecutionNumberDefaultText");
			#region Default characteristics
			textFieldOrderOfExecutionNumber.DefaultFocusable = true;
			#endregion
			#region AutoSize
			textFieldOrderOfExecutionNumber.DefaultAutoSize = true;
			#endregion
			textFieldOrderOfExecutionNumber.AnchoringBehavior.MinimumHeightInLines = 1;
			textFieldOrderOfExecutionNumber.AnchoringBehavior.MinimumWidthInCharacters = 1;
			#region Role and accessibility
			textFieldOrderOfExecutionNumber.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
			#endregion
			textFieldOrderOfExecutionNumber.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(textFieldOrderOfExecutionNumber);
			// Like fbIcon, these image fields show only the default images loaded from resources
			// under their own names.
			ImageField imageFieldinnerBlock = new ImageField("innerBlock");
			imageFieldinnerBlock.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBAndShapeinnerBlockDefaultImage"));
			shapeFields.Add(imageFieldinnerBlock);
			// Out_0 and Out_1 are separate fields. Their decorators give both the same offset, so
			// they are placed at the same point in the shape.
			ImageField imageFieldOut_0 = new ImageField("Out_0");
			imageFieldOut_0.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBAndShapeOut_0DefaultImage"));
			shapeFields.Add(imageFieldOut_0);
			ImageField imageFieldOut_1 = new ImageField("Out_1");
			imageFieldOut_1.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBAndShapeOut_1DefaultImage"));
			shapeFields.Add(imageFieldOut_1);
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
			// The decorator list is built once per class, through CreateDecorators.
			// DecoratorsInitialized is raised only on that building read, with the instance that
			// triggered it as sender. Later reads return the cached list without raising the
			// event.
			get
			{
				if ((decorators == null))
				{
					decorators = this.CreateDecorators();
					// The handler is copied to a local before the null check, so a handler removed
					// between the check and the call cannot cause a null invocation.
					global::System.EventHandler initializedHandlers = FBAndShapeBase.DecoratorsInitialized;
					if ((initializedHandlers != null))
					{
						initializedHandlers(this, global::System.EventArgs.Empty);
					}
				}
				return decorators;
			}
		}
		
		/// <summary>
		/// Find a Decorator on FBAndShape.
		/// </summary>
		public static Decorator FindFBAndShapeDecorator(string decoratorName)
		{
			// FindFBAndShapeDecorator is static and does not build anything. It returns null until
			// some instance has read Decorators.
			if ((decorators == null))
			{
				return null;
			}
			return FindDecorator(decorators, decoratorName);
		}
		
		/// <summary>
		/// Initialize Decorators on FBAndShape.
		///
		/// Be sure to call the base class to ensure that base classdecorators are added.
		/// </summary>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			#region ShowDiagnosticsInGeneratedCode
			// Base decorators are added first, then this class's decorators in field order. Each
			// FindShapeField name must match a field name used in InitializeShapeFields.
			base.InitializeDecorators(shapeFields, decorators);
			#endregion
			Decorator shapeDecoratorfbIcon = new ShapeDecorator(FindShapeField(shapeFields, @"fbIcon"), ShapeDecoratorPosition.InnerTopLeft, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(shapeDecoratorfbIcon);
			// Offsets are measured from the position's anchor corner. With InnerTopLeft and (0.3,
			// 0), FunctionName starts 0.3 to the right of the top-left corner, beside fbIcon,
			// which sits at that corner with no offset.
			Decorator shapeDecoratorFunctionName = new ShapeDecorator(FindShapeField(shapeFields, @"FunctionName"), ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3, 0));
			decorators.Add(shapeDecoratorFunctionName);
			// With (0.3, 0.15), InstanceName sits in the same column as FunctionName, 0.15 lower.
			Decorator shapeDecoratorInstanceName = new ShapeDecorator(FindShapeField(shapeFields, @"InstanceName"), ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3, 0.15));
			decorators.Add(shapeDecoratorInstanceName);
			Decorator shapeDecoratorOrderOfExecutionNumber = new ShapeDecorator(FindShapeField(shapeFields, @"OrderOfExecutionNumber"), ShapeDecoratorPosition.InnerTopRight, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(shapeDecoratorOrderOfExecutionNumber);
			// The inner block image is offset (0.5, 0.6) from the top-left corner. In the default
			// 2.75 by 3.25 shape, that places it inside the body below the title rows.
			Decorator shapeDecoratorinnerBlock = new ShapeDecorator(FindShapeField(shapeFields, @"innerBlock"), ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.5, 0.6));
			decorators.Add(shapeDecoratorinnerBlock);
			// (1.54, 1.4) from the top-left corner is about mid-height in the default 3.25-tall
			// shape.
			Decorator shapeDecoratorOut_0 = new ShapeDecorator(FindShapeField(shapeFields, @"Out_0"), ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.54, 1.4));
			decorators.Add(shapeDecoratorOut_0);
			Decorator shapeDecoratorOut_1 = new ShapeDecorator(FindShapeField(shapeFields, @"Out_1"), ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.54, 1.4));
			decorators.Add(shapeDecoratorOut_1);
		}
		
		/// <summary>
		/// Local method used to initialize FBAndShape host shape.
		/// </summary>
		public override void OnInitialize()
		{
			// The base initialization runs first. Reading Decorators then forces the shared list
			// to be built if no instance has built it yet.
			base.OnInitialize();
			Decorator currentDecorator;
			for (global::System.Collections.Generic.IEnumerator<Decorator> decoratorEnumerator = this.Decorators.GetEnumerator(); decoratorEnumerator.MoveNext(); )
			{
				currentDecorator = decoratorEnumerator.Current;
				// Only decorators that report RequiresHost are configured against this shape. The
				// others are drawn directly by the shape.
				if (currentDecorator.RequiresHost)
				{
					currentDecorator.ConfigureHostShape(this);
				}
			}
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
				// The default size is 2.75 wide by 3.25 tall, in the same units as the decorator
				// offsets.
				return new SizeD(2.75, 3.25);
			}
		}
		#endregion
		#region Inheritance methods
		#region Style dereferencing properties
		/// <summary>
		/// Returns the currently resolved Image.
		/// </summary>
		protected override global::System.Drawing.Image Image
		{
			get
			{
				// Unlike the field lists, the image is not cached here. Each read fetches the
				// "FBAndShapeImage" resource through ImageHelper again.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBAndShapeImage"));
			}
		}
		#endregion
		#endregion
	}
}
