namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using Microsoft.VisualStudio.Modeling.Design;
	
	/// <summary>
	/// This file defines the shape for the element 'FBSLP'.
	/// </summary>
	[DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
	[DomainObjectId("d3454fd2-9cc8-4c75-bb00-8a7ed039e563")]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLPShape.DisplayName", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLPShape.Description", typeof(SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	public abstract class FBSLPShapeBase : AnalogFunctionBlockShape
	{
		#region Constructor, domain class Id
		/// <summary>
		/// Initializes a new instance of the <see cref="FBSLPShapeBase"/> class for the specified <see cref="Partition"/>
		/// and initializes it with the specified property values.
		/// </summary>
		/// <param name="partition">The partition where the element will be created.</param>
		/// <param name="propertyAssignments">
		/// New element property assignments to use during initialization. May be null if there are no property values to initialize.
		/// </param>
		protected FBSLPShapeBase(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
	
		/// <summary>
		/// Domain class Id for this shape.
		/// </summary>
		public static readonly new Guid DomainClassId = new Guid("{d3454fd2-9cc8-4c75-bb00-8a7ed039e563}");
	
		#endregion
		
		#region Style set
		/// <summary>
		/// Shared by every instance of this shape class; it is built once on first use and never
		/// rebuilt.
		/// </summary>
		private static StyleSet classStyleSet;
		
		/// <summary>
		/// Gets the custom <see cref="StyleSet"/> for the <see cref="FBSLPShapeBase"/> class.
		/// </summary>
		/// <value>
		/// A <see cref="StyleSet"/> containing custom styles for the shape, or <c>null</c> if the shape
		/// uses the <see cref="StyleSet"/> from a base shape or the default shape style.
		/// </value>
		/// <remarks>
		/// This method returns a style set which defines custom styles for the shape. A developer can 
		/// override this method and return different values to change the behavior of the shape.
		/// </remarks>
		protected override Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				// Lazy creation without locking; it assumes all access comes from the single UI
				// thread of the designer.
				if (FBSLPShapeBase.classStyleSet == null)
				{
					FBSLPShapeBase.classStyleSet = CreateClassStyleSet();
				}
				return FBSLPShapeBase.classStyleSet;
			}
		}
		#endregion
		
		#region ShapeField
		/// <summary>
		/// One field list is shared by all instances, so changing it at run time affects every
		/// shape of this class.
		/// </summary>
		private static IList<ShapeField> shapeFields;

		/// <summary>
		/// Gets the list of <see cref="ShapeField"/> objects for this shape. Shape fields represent areas 
		/// inside a shape that display text, expand/collapse buttons, or images.
		/// </summary>
		/// <value>A list of <see cref="ShapeField"/> objects that are defined for this shape.</value>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				if (FBSLPShapeBase.shapeFields == null)
				{
					// CreateShapeFields ends up calling InitializeShapeFields, which fills the
					// list with the name, icon and output fields.
					FBSLPShapeBase.shapeFields = base.CreateShapeFields();
				}
				return FBSLPShapeBase.shapeFields;
			}
		}
		#endregion

		#region Decorator
		/// <summary>
		/// Shared decorator list; stays null until Decorators is first read.
		/// </summary>
		private static IList<Decorator> decorators;
	
		/// <summary>
		/// Raised when the list of decorators for this shape has been initialized.
		/// </summary>
		public static event EventHandler DecoratorsInitialized;
	
		/// <summary>
		/// Gets the list of <see cref="Decorator"/> objects for this shape. Decorators are used to render text and images 
		/// next to a shape at a location that is relative to a <see cref="ShapeField"/>.
		/// </summary>
		/// <value>A list of <see cref="Decorator"/> objects that are defined for this shape.</value>
		public override IList<Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					// The event is raised only once, when the shared list is first built; handlers
					// added later are never called for this class.
					decorators = CreateDecorators();
					if (DecoratorsInitialized != null)
					{
						// The sender is whichever shape instance happened to read Decorators
						// first, not a particular shape.
						DecoratorsInitialized(this, EventArgs.Empty);
					}
				}
				return decorators;
			}
		}
		
		/// <summary>
		/// Returns the custom <see cref="Decorator"/> with the specified name.
		/// </summary>
		/// <param name="decoratorName">The name of the decorator to return.</param>
		/// <returns>
		/// A custom <see cref="Decorator"/> with the specified name, or <c>null</c> if the decorator is not defined
		/// for this shape.
		/// </returns>
		public static Decorator FindFBSLPShapeDecorator(string decoratorName)
		{
			// Returns null before any shape of this class has read Decorators, even when the
			// decorator name is valid.
			if (decorators == null)
			{
				return null;
			}
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}
		#endregion

		#region Initialization
		/// <summary>
		/// Called when the shape is initialized. A shape is initialized when it is added to a <see cref="Diagram"/>. 
		/// </summary>
		public override void OnInitialize()
		{
			// The base shape is initialized before host shapes are set up, so decorators can
			// attach to a shape whose own setup is complete.
			base.OnInitialize();
	
			// Configure any host shapes for the decorators
			foreach (Decorator decorator in Decorators)
			{
				// Only decorators that need a separate host shape get one; the decorators added in
				// this class all use shape fields directly.
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}

		/// <summary>
		/// Gets the default size of the shape in the diagram.
		/// </summary>
		/// <value>The initial size of the shape, not including the heights of any of the <see cref="ShapeField"/> objects.</value>
		public override SizeD DefaultSize
		{
			get
			{
				// The default size must be set to equal the bounds in the diagram.
				return new SizeD(3.8, 4.3);
			}
		}

		/// <summary>
		/// Initializes text font resources used by this shape's <see cref="StyleSet"/> resources.
		/// </summary>
		/// <param name="classStyleSet">A <see cref="StyleSet"/> that controls the style of the shape.</param>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			// The base resources are set up first so the fonts added here extend, rather than get
			// replaced by, those of the base shape.
			base.InitializeResources(classStyleSet);
			FontSettings fontSettings;
			fontSettings = new FontSettings();
			fontSettings.Style = FontStyle.Bold;
			// Font sizes here are in diagram units (inches), so 0.11111111 is 8/72, an 8-point
			// bold font, and 0.125 is 9/72, a 9-point font, which the resource names echo.
			fontSettings.Size = 0.11111111f;
			// The font is registered under this id on the shared class style set; text fields
			// refer to it by the same id, so both spellings have to agree.
			classStyleSet.AddFont(new StyleSetResourceId("", "ShapeTextBold8"), DiagramFonts.ShapeText, fontSettings);
			fontSettings = new FontSettings();
			fontSettings.Style = FontStyle.Regular;
			fontSettings.Size = 0.125f;
			classStyleSet.AddFont(new StyleSetResourceId("", "ShapeTextRegular9"), DiagramFonts.ShapeText, fontSettings);
		}
		
		/// <summary>
		/// Initializes <see cref="ShapeField"/> objects in this shape.
		/// </summary>
		/// <param name="shapeFields">A list containing the <see cref="ShapeField"/> objects defined for this shape.</param>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);
			TextField textField;
			ImageField imageField;
			// Field names are the keys the decorators use to find these fields; the font ids must
			// match the names registered in InitializeResources.
			textField = new TextField("FunctionName");
			textField.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBSLPShapeFunctionNameDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			// At least one line high and one character wide, so an empty label still keeps a
			// visible area that can be clicked to edit.
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			// Marked invisible to accessibility clients, although it still draws and can take
			// focus for in-place editing.
			textField.DefaultAccessibleState = AccessibleStates.Invisible;
			textField.DefaultFontId = new StyleSetResourceId("", "ShapeTextBold8");
			shapeFields.Add(textField);
			textField = new TextField("InstanceName");
			textField.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBSLPShapeInstanceNameDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField.DefaultAccessibleState = AccessibleStates.Invisible;
			textField.DefaultFontId = new StyleSetResourceId("", "ShapeTextRegular9");
			shapeFields.Add(textField);
			textField = new TextField("OrderOfExecutionNumber");
			textField.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBSLPShapeOrderOfExecutionNumberDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField.DefaultAccessibleState = AccessibleStates.Invisible;
			textField.DefaultFontId = new StyleSetResourceId("", "ShapeTextRegular9");
			shapeFields.Add(textField);
			// Image fields take no font; each default image is read from the domain model
			// resources by name and converted through ImageHelper.
			imageField = new ImageField("fbIcon");
			imageField.DefaultImage = ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSLPShapefbIconDefaultImage"));
			shapeFields.Add(imageField);
			imageField = new ImageField("innerBlock");
			imageField.DefaultImage = ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSLPShapeinnerBlockDefaultImage"));
			shapeFields.Add(imageField);
			imageField = new ImageField("Out_0");
			imageField.DefaultImage = ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSLPShapeOut_0DefaultImage"));
			shapeFields.Add(imageField);
			imageField = new ImageField("Out_1");
			imageField.DefaultImage = ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSLPShapeOut_1DefaultImage"));
			shapeFields.Add(imageField);
			imageField = new ImageField("Out_2");
			imageField.DefaultImage = ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSLPShapeOut_2DefaultImage"));
			shapeFields.Add(imageField);
			imageField = new ImageField("Out_3");
			imageField.DefaultImage = ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSLPShapeOut_3DefaultImage"));
			shapeFields.Add(imageField);
			imageField = new ImageField("Out_4");
			imageField.DefaultImage = ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSLPShapeOut_4DefaultImage"));
			shapeFields.Add(imageField);
			imageField = new ImageField("Out_5");
			imageField.DefaultImage = ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSLPShapeOut_5DefaultImage"));
			shapeFields.Add(imageField);
		}

		/// <summary>
		/// Initializes the <see cref="Decorator"/> objects for the shape.
		/// </summary>
		/// <param name="shapeFields">A list containing the <see cref="ShapeField"/> objects defined for this shape.</param>
		/// <param name="decorators">A list containing the <see cref="Decorator"/> objects defined for this shape.</param>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			// Each decorator looks its field up by name, so every name here must match a field
			// added in InitializeShapeFields; renaming one side alone leaves the decorator without
			// its field.
			base.InitializeDecorators(shapeFields, decorators);
			ShapeDecorator shapeDecorator;
			// Offsets are in diagram units from the named inner corner; the instance name sits
			// 0.15 below the function name at the same 0.3 indent, which leaves the top-left
			// corner to the icon placed with no offset.
			shapeDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "FunctionName"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.300000, 0.000000));
			decorators.Add(shapeDecorator);
			shapeDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "InstanceName"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.300000, 0.150000));
			decorators.Add(shapeDecorator);
			// The execution-order number is anchored to the opposite corner, so it stays at the
			// top right whatever the block width.
			shapeDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"), ShapeDecoratorPosition.InnerTopRight, PointD.Empty);
			decorators.Add(shapeDecorator);
			shapeDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "fbIcon"), ShapeDecoratorPosition.InnerTopLeft, PointD.Empty);
			decorators.Add(shapeDecorator);
			shapeDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "innerBlock"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.635000, 0.450000));
			decorators.Add(shapeDecorator);
			// Out_0 and Out_1 share one offset, as do Out_2/Out_3 and Out_4/Out_5, so each pair is
			// drawn at the same spot 0.27 apart vertically (1.285, 1.555, 1.825); which image of a
			// pair shows is decided outside this class.
			shapeDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Out_0"), ShapeDecoratorPosition.InnerTopLeft, new PointD(1.630000, 1.285000));
			decorators.Add(shapeDecorator);
			shapeDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Out_1"), ShapeDecoratorPosition.InnerTopLeft, new PointD(1.630000, 1.285000));
			decorators.Add(shapeDecorator);
			shapeDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Out_2"), ShapeDecoratorPosition.InnerTopLeft, new PointD(1.630000, 1.555000));
			decorators.Add(shapeDecorator);
			shapeDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Out_3"), ShapeDecoratorPosition.InnerTopLeft, new PointD(1.630000, 1.555000));
			decorators.Add(shapeDecorator);
			shapeDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Out_4"), ShapeDecoratorPosition.InnerTopLeft, new PointD(1.630000, 1.825000));
			decorators.Add(shapeDecorator);
			shapeDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Out_5"), ShapeDecoratorPosition.InnerTopLeft, new PointD(1.630000, 1.825000));
			decorators.Add(shapeDecorator);
		}

		/// <summary>
		/// Called when the bounds of this shape are being corrected during the <see cref="Store.EndLoading()"/> method or after
		/// the last <see cref="Transaction"/> is committed and a fixup event is needed. When <paramref name="iteration"/> &lt; # AnchoringBehavior.BoundsFixupBehavior.MinimumIterationCount, <see cref="ShapeElement.FixUpDiagram"/> is called on the 
		/// parent <see cref="Diagram"/> to invalidate the shape and fix the bounds up until a maximum number of bounds fixup iterations occurs.
		/// </summary>
		/// <param name="fixupState">The <see cref="BoundsFixupState"/> of the fixup event.</param>
		/// <param name="iteration">The bounds fixup iteration count.</param>
		/// <param name="createdDuringViewFixup"><c>true</c> if the shape was created during a bounds fixup event on the diagram; otherwise, <c>false.</c></param>
		public override void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			// The base classes may be overriding this method in order to keep their host shapes positioned correctly.
			// Make sure the base methods are called.
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);

			// Validate the diagram to adjust the heights of items in this shape.
			// This only needs to be done once, so check for the first iteration.
			if (iteration == 0)
			{
				// Runs only on the first fixup pass so host shapes are repositioned once per fixup
				// rather than on every later iteration.
				foreach (Decorator decorator in Decorators)
				{
					if (decorator.RequiresHost)
					{
						decorator.RepositionHostShape(decorator.GetHostShape(this));
					}
				}
			}
		}
		#endregion

		#region Base overrides
		/// <summary>
		/// Gets the <see cref="Image"/> displayed by the default toolbox icon.
		/// </summary>
		/// <value>An icon image.</value>
		protected override Image Image
	   {
			get
			{
				// Loaded again on every read, not cached like the style set.
				return ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSLPShapeImage"));
			}
		}
		#endregion
	}
}
