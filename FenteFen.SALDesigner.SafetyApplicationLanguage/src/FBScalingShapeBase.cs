/*
 * Describes how the scaling function block is drawn on a diagram: its two extra fonts, its text
 * and image fields, where each field sits, its default size and its toolbox image. The style set,
 * the field list and the decorator list are kept in static fields and built lazily on first
 * property access, so every instance of this class and of its subclasses shares one copy. The
 * modeling library builds each list through a Create method that calls back into
 * InitializeResources, InitializeShapeFields or InitializeDecorators. The field names added in
 * InitializeShapeFields are the keys InitializeDecorators looks up, and the font ids the text
 * fields use are the ones InitializeResources registers. OnInitialize and OnBoundsFixup then walk
 * the shared decorator list to configure and reposition decorators that need a host shape.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Collections.Generic;
	
	/// <summary>
	/// Base class of the FBScalingShape diagram shape.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("4cd943aa-415a-415b-9550-0d7a56942772")]
	[System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBScalingShape.Descriptio" +
		"n", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx" +
		"")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBScalingShape.DisplayNa" +
		"me", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx" +
		"")]
	public abstract class FBScalingShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockShape
	{
		#region Constructor, domain class Id
		
		/// <summary>
		/// FBScalingShape domain class Id.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid(0x4cd943aa, 0x415a, 0x415b, 0x95, 0x50, 0x0d, 0x7a, 0x56, 0x94, 0x27, 0x72);
		
		/// <summary>
		/// Initializes a new instance of <see cref="FBScalingShapeBase"/>.
		/// <param name="partition">Partition where new element is to be created</param>
		/// <param name="propertyAssignments">List of domain properties and their values to be assigned when the new element is created</param>
		/// </summary>
		protected FBScalingShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		
		#endregion
		
		
		#region Shape
		/// <summary>
		/// ClassStyleSet property; provides access to the Class StyleSet.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				// The style set lives in a static field, so it is built once for the whole class;
				// later instances reuse that object, and any change made to it shows on every
				// shape of this class.
				if (classStyleSet == null)
				{
					// CreateClassStyleSet is the modeling library's factory, which calls
					// InitializeResources below; that is where the two named fonts used by the
					// text fields get registered.
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}
		
		/// <summary>
		/// ShapeFields property; provides the list of ShapeField's used in this shape.
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				// Like the style set, the field list is static, so the fields are built on the
				// first read from any instance and then shared by all of them.
				if(shapeFields == null)
				{
					// The base factory hands a new list to InitializeShapeFields, so the list
					// returned here holds the base fields followed by the eighteen fields added in
					// this class.
					shapeFields = base.CreateShapeFields();
				}
				return shapeFields;
			}
		}
		/// <summary>
		/// This event is fired when all the Decorators are initialized.
		/// </summary>
		public static event EventHandler DecoratorsInitialized;
		
		/// <summary>
		/// Decorators property; provides the list of Decorator's that have been specified by the 
		/// InitializeDecorators method.
		/// </summary>
		public override IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				// The decorator list is static too, so this branch runs once per class, not once
				// per shape.
				if(decorators == null)
				{
					// InitializeDecorators receives the shape field list and looks fields up in it
					// by name, so the decorators point at the same shared field objects.
					decorators = base.CreateDecorators();
					
					// The static event fires only on the read that first builds the shared list,
					// with that instance as sender. Handlers attached after that point never
					// receive it, and no later instance raises it again.
					if(DecoratorsInitialized != null)
					{
						DecoratorsInitialized(this, EventArgs.Empty);
					}
				}
				return decorators;
			}
		}
		
		/// <summary>
		/// FindFBScalingShapeDecorator  method provides access to the Decorator instances owned by this Shape, specified by the <code>decoratorName</code> parameter.
		/// </summary>
		/// <param name="decoratorName">Name of the decorator</param>
		public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindFBScalingShapeDecorator(string decoratorName)
		{
			// Because the list is static and lazily built, this returns null until some instance
			// has read its Decorators property, for example through OnInitialize. Callers must
			// handle null before any shape of this class exists.
			if (decorators == null)
			{
			    return null;
			}
			// The lookup searches the shared list by the field name given in InitializeDecorators,
			// such as "Out_0" or "Floor_Text", so it gives the same decorator whichever shape
			// asks.
			return global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(decorators, decoratorName);
		}
		
		/// <summary>
		/// OnInitialize method; provides any initial configuration specified in the ClassStyleSet or elsewhere.
		/// </summary>
		public override void OnInitialize()
		{
			// Base initialization comes first. Reading Decorators afterwards builds the shared
			// list if no instance has done so yet, which also raises DecoratorsInitialized.
			base.OnInitialize();
			// Configure the decorators that require host shape configuration
			foreach (Decorator currentDecorator in Decorators)
			{
				// Only decorators that report RequiresHost are configured against this instance.
				// OnBoundsFixup repositions those same decorators when the bounds change.
				if (currentDecorator.RequiresHost)
				{
					currentDecorator.ConfigureHostShape(this);
				}
			}
		}
		
		/// <summary>
		/// DefaultSize; provides the default size of a new instance of this shape class.
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD DefaultSize
		{
			get
			{
				// Width 3.35 and height 4 in diagram units. The lowest decorators sit at y 3.6
				// (the Round row), so a smaller default height would push that row toward or past
				// the bottom edge.
				return new SizeD(3.35, 4);
			}
		}
		/// <summary>
		/// InitializeResources method; initializes additional resources used in the ClassStyleSet.
		/// </summary>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			// Base resources are registered first, and the two fonts this shape adds are placed on
			// top of them in the same style set.
			base.InitializeResources(classStyleSet);
			global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings fontSettings;
			fontSettings = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			// Bold style on a font derived from DiagramFonts.ShapeText, used only by the
			// FunctionName text field.
			fontSettings.Style = FontStyle.Bold;
			// Diagram font sizes are in inches: 0.11111111 × 72 points per inch ≈ 8 points, which
			// matches the id ShapeTextBold8.
			fontSettings.Size = 0.11111111f;
			classStyleSet.AddFont(new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, @"ShapeTextBold8"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontSettings);
			// A fresh FontSettings is made instead of reusing the first, so the bold style and
			// size set above are not carried into the regular font.
			fontSettings = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			fontSettings.Style = FontStyle.Regular;
			// 0.125 × 72 points per inch = 9 points, which matches the id ShapeTextRegular9.
			fontSettings.Size = 0.125f;
			// Text fields refer to these fonts only by id string, so renaming an id here also
			// means changing every DefaultFontId that uses it in InitializeShapeFields.
			classStyleSet.AddFont(new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, @"ShapeTextRegular9"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontSettings);
	
		}
		
		/// <summary>
		/// InitializeShapeFields method; specifies the list of ShapeField's to use in this Shape.
		/// </summary>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			// The base fields come first and the ones below follow in the order added. Each name
			// passed to a TextField or ImageField constructor is the key that FindShapeField
			// matches in InitializeDecorators.
			base.InitializeShapeFields(shapeFields);
			// Text for the shape
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textField0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("FunctionName");
			// Default text comes from the domain model resources under the key FBScalingShape +
			// field name + DefaultText; every text field below follows the same pattern.
			textField0.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBScalingShapeFunctionNameDefaultText");
			// Each text field can take focus and sizes itself to its text, with a floor of one
			// line high and one character wide. Each is also marked invisible to accessibility
			// clients.
			textField0.DefaultFocusable = true;
			textField0.DefaultAutoSize = true;
			textField0.AnchoringBehavior.MinimumHeightInLines = (double)1;
			textField0.AnchoringBehavior.MinimumWidthInCharacters = (double)1;
			textField0.DefaultAccessibleState = AccessibleStates.Invisible;
			// FunctionName is the only field drawn in the bold 8 point font; every other text
			// field uses the regular 9 point font.
			textField0.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, @"ShapeTextBold8");
			shapeFields.Add(textField0);
			// Text for the shape
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textField1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("InstanceName");
			textField1.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBScalingShapeInstanceNameDefaultText");
			textField1.DefaultFocusable = true;
			textField1.DefaultAutoSize = true;
			textField1.AnchoringBehavior.MinimumHeightInLines = (double)1;
			textField1.AnchoringBehavior.MinimumWidthInCharacters = (double)1;
			textField1.DefaultAccessibleState = AccessibleStates.Invisible;
			textField1.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, @"ShapeTextRegular9");
			shapeFields.Add(textField1);
			// Image for the shape
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("fbIcon");
			// Image fields load their default picture from the resource key FBScalingShape + field
			// name + DefaultImage, converted by ImageHelper.GetImage; the remaining image fields
			// do the same.
			imageField0.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBScalingShapefbIconDefaultImage"));
			shapeFields.Add(imageField0);
			// Image for the shape
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("innerBlock");
			imageField1.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBScalingShapeinnerBlockDefaultImage"));
			shapeFields.Add(imageField1);
			// Image for the shape
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField2 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_0");
			// Out_0 and Out_1 are separate fields, but InitializeDecorators gives them one offset,
			// so both images are drawn on the same spot.
			imageField2.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBScalingShapeOut_0DefaultImage"));
			shapeFields.Add(imageField2);
			// Image for the shape
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField3 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_1");
			imageField3.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBScalingShapeOut_1DefaultImage"));
			shapeFields.Add(imageField3);
			// Text for the shape
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textField2 = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("OrderOfExecutionNumber");
			// The execution order number is a text field like the names, with its default text
			// taken from resources under FBScalingShapeOrderOfExecutionNumberDefaultText.
			textField2.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBScalingShapeOrderOfExecutionNumberDefaultText");
			textField2.DefaultFocusable = true;
			textField2.DefaultAutoSize = true;
			textField2.AnchoringBehavior.MinimumHeightInLines = (double)1;
			textField2.AnchoringBehavior.MinimumWidthInCharacters = (double)1;
			textField2.DefaultAccessibleState = AccessibleStates.Invisible;
			textField2.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, @"ShapeTextRegular9");
			shapeFields.Add(textField2);
			// Image for the shape
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField4 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("innerLine");
			imageField4.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBScalingShapeinnerLineDefaultImage"));
			shapeFields.Add(imageField4);
			// Image for the shape
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField6 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Floor_Activated");
			// Floor, Ceil and Round each get an Activated and a Deactivated image. Each pair
			// shares one offset, and nothing in this class chooses which image of a pair is shown.
			imageField6.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBScalingShapeFloor_ActivatedDefaultImage"));
			shapeFields.Add(imageField6);
			// Image for the shape
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField7 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Floor_Deactivated");
			imageField7.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBScalingShapeFloor_DeactivatedDefaultImage"));
			shapeFields.Add(imageField7);
			// Image for the shape
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField8 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Ceil_Activated");
			imageField8.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBScalingShapeCeil_ActivatedDefaultImage"));
			shapeFields.Add(imageField8);
			// Image for the shape
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField9 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Ceil_Deactivated");
			imageField9.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBScalingShapeCeil_DeactivatedDefaultImage"));
			shapeFields.Add(imageField9);
			// Image for the shape
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField10 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Round_Activated");
			imageField10.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBScalingShapeRound_ActivatedDefaultImage"));
			shapeFields.Add(imageField10);
			// Image for the shape
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField11 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Round_Deactivated");
			imageField11.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBScalingShapeRound_DeactivatedDefaultImage"));
			shapeFields.Add(imageField11);
			// Text for the shape
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textField3 = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("Floor_Text");
			// Floor_Text, Ceil_Text and Round_Text are the labels drawn beside those image pairs,
			// 0.2 to the right at the same heights.
			textField3.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBScalingShapeFloor_TextDefaultText");
			textField3.DefaultFocusable = true;
			textField3.DefaultAutoSize = true;
			textField3.AnchoringBehavior.MinimumHeightInLines = (double)1;
			textField3.AnchoringBehavior.MinimumWidthInCharacters = (double)1;
			textField3.DefaultAccessibleState = AccessibleStates.Invisible;
			textField3.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, @"ShapeTextRegular9");
			shapeFields.Add(textField3);
			// Text for the shape
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textField4 = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("Ceil_Text");
			textField4.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBScalingShapeCeil_TextDefaultText");
			textField4.DefaultFocusable = true;
			textField4.DefaultAutoSize = true;
			textField4.AnchoringBehavior.MinimumHeightInLines = (double)1;
			textField4.AnchoringBehavior.MinimumWidthInCharacters = (double)1;
			textField4.DefaultAccessibleState = AccessibleStates.Invisible;
			textField4.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, @"ShapeTextRegular9");
			shapeFields.Add(textField4);
			// Text for the shape
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textField5 = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("Round_Text");
			textField5.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBScalingShapeRound_TextDefaultText");
			textField5.DefaultFocusable = true;
			textField5.DefaultAutoSize = true;
			textField5.AnchoringBehavior.MinimumHeightInLines = (double)1;
			textField5.AnchoringBehavior.MinimumWidthInCharacters = (double)1;
			textField5.DefaultAccessibleState = AccessibleStates.Invisible;
			textField5.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, @"ShapeTextRegular9");
			shapeFields.Add(textField5);
			// Text for the shape
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textField6 = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("DivisionRounding");
			// DivisionRounding is placed at y 3, one row of 0.2 above the Floor row at 3.2.
			textField6.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBScalingShapeDivisionRoundingDefaultText");
			textField6.DefaultFocusable = true;
			textField6.DefaultAutoSize = true;
			textField6.AnchoringBehavior.MinimumHeightInLines = (double)1;
			textField6.AnchoringBehavior.MinimumWidthInCharacters = (double)1;
			textField6.DefaultAccessibleState = AccessibleStates.Invisible;
			textField6.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, @"ShapeTextRegular9");
			shapeFields.Add(textField6);
		}
		/// <summary>
		/// InitializeDecorators method; initializes the Decorator objects used by this Shape.
		/// Decorators provide a means to position text and image fields relative to this Shape.
		/// </summary>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			// Each decorator pairs a field found by name with a corner of the shape and an offset
			// from that corner. The names here must match those in InitializeShapeFields exactly.
			base.InitializeDecorators(shapeFields, decorators);
			// Text Shape decorator
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator shapeDecorator0_0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "FunctionName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new PointD(0.3, (double)0));
			decorators.Add(shapeDecorator0_0);
			// Text Shape decorator
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator shapeDecorator1_0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "InstanceName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new PointD(0.3, 0.15));
			decorators.Add(shapeDecorator1_0);
			// Image Shape decorator
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator shapeDecorator2_0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "fbIcon"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new PointD((double)0, (double)0));
			decorators.Add(shapeDecorator2_0);
			// Image Shape decorator
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator shapeDecorator3_0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "innerBlock"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new PointD(0.5, (double)0.8));
			decorators.Add(shapeDecorator3_0);
			// Image Shape decorator
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator shapeDecorator4_0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_0"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new PointD(1.35, 1.1));
			decorators.Add(shapeDecorator4_0);
			// Image Shape decorator
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator shapeDecorator5_0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_1"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new PointD(1.35, 1.1));
			decorators.Add(shapeDecorator5_0);
			// Text Shape decorator
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator shapeDecorator6_0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopRight, new PointD((double)0, (double)0));
			decorators.Add(shapeDecorator6_0);
			// Image Shape decorator
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator shapeDecorator7_0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "innerLine"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new PointD(1.4, 1.68));
			decorators.Add(shapeDecorator7_0);
			// Image Shape decorator
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator shapeDecorator9_0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Floor_Activated"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new PointD((double)0, 3.2));
			decorators.Add(shapeDecorator9_0);
			// Image Shape decorator
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator shapeDecorator10_0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Floor_Deactivated"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new PointD((double)0, 3.2));
			decorators.Add(shapeDecorator10_0);
			// Image Shape decorator
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator shapeDecorator11_0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Ceil_Activated"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new PointD((double)0, 3.4));
			decorators.Add(shapeDecorator11_0);
			// Image Shape decorator
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator shapeDecorator12_0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Ceil_Deactivated"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new PointD((double)0, 3.4));
			decorators.Add(shapeDecorator12_0);
			// Image Shape decorator
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator shapeDecorator13_0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Round_Activated"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new PointD((double)0, 3.6));
			decorators.Add(shapeDecorator13_0);
			// Image Shape decorator
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator shapeDecorator14_0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Round_Deactivated"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new PointD((double)0, 3.6));
			decorators.Add(shapeDecorator14_0);
			// Text Shape decorator
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator shapeDecorator15_0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Floor_Text"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new PointD(0.2, 3.2));
			decorators.Add(shapeDecorator15_0);
			// Text Shape decorator
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator shapeDecorator16_0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Ceil_Text"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new PointD(0.2, 3.4));
			decorators.Add(shapeDecorator16_0);
			// Text Shape decorator
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator shapeDecorator17_0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Round_Text"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new PointD(0.2, 3.6));
			decorators.Add(shapeDecorator17_0);
			// Text Shape decorator
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator shapeDecorator18_0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "DivisionRounding"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new PointD((double)0, 3));
			decorators.Add(shapeDecorator18_0);
		}
		
		/// <summary>
		/// OnBoundsFixup method; performs additional fix-up when the bounds of the element are changed, such as deleting child elements, or creating additional child elements.
		/// </summary>
		public override void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			// Base fixup runs first, so the decorator pass below works with the bounds the base
			// has already settled.
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);
			// Only the first fixup pass repositions host shapes; later iterations of the same
			// fixup skip the loop, so this is done once per bounds change.
			if (iteration == 0)
			{
				foreach (Decorator currentDecorator in Decorators)
				{
					if (currentDecorator.RequiresHost)
					{
						// Each decorator that needs a host is asked for its host shape for this
						// instance and then repositions that host against this shape's changed
						// bounds.
						currentDecorator.RepositionHostShape(currentDecorator.GetHostShape(this));
					}
				}
			}
		}
		
		#endregion

		#region Diagram Image, from Specializes.
		/// <summary>
		/// Image property; this provides the Image to be displayed on the toolbox.
		/// </summary>
		protected override Image Image
		{
			get
			{
				// The toolbox image is fetched from the resources under FBScalingShapeImage on
				// every read. Unlike the style set and the field lists, it is not cached.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBScalingShapeImage"));
			}
		}
		#endregion
		
		#region Styleset and Shapefields
		/// <summary>
		/// Shape ClassStyleSet provides the default appearance of shapes of this class.
		/// </summary>
		private static StyleSet classStyleSet;
		
		/// <summary>
		/// ShapeFields represet the text to be drawn in the Shape.
		/// </summary>
		private static IList<ShapeField> shapeFields;
		#endregion
		
		#region Decorators
		
		/// <summary>
		/// Decorators encapsulate the text and image fields for a Shape, e.g. title text, status image.
		/// </summary>
		private static IList<Decorator> decorators;
		#endregion
	}
	
}
