/*
 * Defines how one kind of analog function block is drawn on the diagram: its default size, two
 * fonts, a set of text and image fields, and decorators that place each field at an offset from a
 * corner of the shape. The style set, shape fields and decorators are built on first access and
 * cached in static fields, so every instance of this shape type shares them. The framework's
 * Create methods call InitializeResources, InitializeShapeFields and InitializeDecorators to fill
 * those caches. Decorators find their fields by name, so the names given in InitializeShapeFields
 * must match the strings passed to FindShapeField. OnInitialize and OnBoundsFixup set up and
 * reposition host shapes for any decorator that needs one.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;

	/// <summary>
	/// FBCompareShape is used to represent FBCompare FBs on the diagram
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompareShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCompareShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
	[System.CLSCompliant(true)]
	[DomainObjectId("14db364c-d98d-462f-a111-2adda0db0869")]
	public abstract class FBCompareShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockShape
	{
		#region Constructor
	
		/// <summary>
		/// FBCompareShape domain class id.
		/// </summary>
		public static readonly System.Guid DomainClassId = new System.Guid(0x14db364c, 0xd98d, 0x462f, 0xa1, 0x11, 0x2a, 0xdd, 0xa0, 0xdb, 0x08, 0x69);
	
		/// <summary>
		/// FBCompareShape domain class constructor.
		/// </summary>
		/// <param name="partition">Partition where this instance is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id and value pairs.</param>
		protected FBCompareShapeBase(Partition partition, PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		#endregion
		#region ClassStyleSet override
		/// <summary>
		/// Gets the ClassStyleSet for this shape type.
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			get
			{
				// The static cache is read once into a local, so the null check and the return use
				// the same value.
				StyleSet retVal = classStyleSet;
				if (retVal == null)
				{
					// CreateClassStyleSet builds a new style set and passes it to
					// InitializeResources below. The result is stored in the static field, so
					// later reads from any instance skip the build.
					classStyleSet = retVal = CreateClassStyleSet();
				}
				return retVal;
			}
		}
		#endregion
		#region Shape display and diagram rule helpers
		/// <summary>
		/// Static, so one style set serves every shape of this type, and the fonts added in
		/// InitializeResources apply to all of them.
		/// </summary>
		private static StyleSet classStyleSet;
		/// <summary>
		/// Holds the fields the base class adds, followed by those added in InitializeShapeFields.
		/// It is filled on the first read of ShapeFields.
		/// </summary>
		private static IList<ShapeField> shapeFields;
		/// <summary>
		/// Stays null until Decorators is first read. Until then FindFBCompareShapeDecorator
		/// returns null.
		/// </summary>
		private static IList<Decorator> decorators;
		/// <summary>
		/// Gets the ShapeFields for this shape type.
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				// The null check and return use this local rather than the static field directly.
				IList<ShapeField> retVal = shapeFields;
				if (retVal == null)
				{
					// CreateShapeFields builds the list and runs InitializeShapeFields on it. That
					// happens once per shape type, not once per instance.
					shapeFields = retVal = base.CreateShapeFields();
				}
				return retVal;
			}
		}
		/// <summary>
		/// Called when Decorators field is initialized, after OnInitialize() is called.
		/// </summary>
		public static event EventHandler DecoratorsInitialized;
	
		/// <summary>
		/// Gets the Decorators for this shape type.
		/// </summary>
		public override IList<Decorator> Decorators
		{
			get
			{
				// On every call after the first, this cached list is returned unchanged.
				IList<Decorator> retVal = decorators;
				if (retVal == null)
				{
					// The list goes into the static field before the event is raised, so a handler
					// that calls FindFBCompareShapeDecorator already sees it. CreateDecorators
					// fills the list through InitializeDecorators.
					decorators = base.CreateDecorators();
					// The event fires only on the read that builds the list. A subscriber added
					// after that never receives it, and the sender is whichever instance happened
					// to read Decorators first.
					if(DecoratorsInitialized != null)
					{
						DecoratorsInitialized(this, EventArgs.Empty);
					}
					// The list is read back from the static field after the handlers have run, so
					// they can act on it before any caller gets it.
					retVal = decorators;
				}
				return retVal;
			}
		}
	
		/// <summary>
		/// Find a FBCompareShape decorator instance, which most likely belongs to a different diagram.  When found,
		/// it can be copied into this diagram using the Decorator's CopyTo() method.  If the decorators have not
		/// been created yet, null is returned.
		/// </summary>
		/// <param name="decoratorName">Name of the decorator to find, see "Decorator.Name"</param>
		/// <returns>Matching Decorator instance</returns>
		public static Decorator FindFBCompareShapeDecorator(string decoratorName)
		{
			// Needs no instance, so it can be called from any diagram; the only condition is that
			// some shape of this type has already built the shared list.
			if (decorators != null)
			{
				// Matches on the decorator's Name and searches only this shape type's shared list.
				return ShapeElement.FindDecorator(decorators, decoratorName);
			}
			// Also reached when the list exists but no decorator has the given name, provided
			// FindDecorator returns null in that case.
			return null;
		}
		#endregion
		#region Diagram event handlers
		/// <summary>
		/// Perform post ctor operations
		/// </summary>
		public override void OnInitialize()
		{
			// Base setup runs first, and only then are decorators configured against this shape.
			base.OnInitialize();
			// If this is the first instance to read Decorators, this read also builds the shared
			// list and raises DecoratorsInitialized.
			foreach (Decorator decorator in this.Decorators)
			{
				// Decorators that do not need a host are skipped. Only those reporting
				// RequiresHost get a host shape configured for this instance.
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}
		#endregion
		/// <summary>
		/// Overrides the DefaultSize for a FBCompareShape.
		/// </summary>
		public override SizeD DefaultSize
		{
			get
			{
				// Width 3.35 by height 3.8 in diagram units. The decorator offsets in
				// InitializeDecorators reach at most 1.35 across and 2.9 down from the top-left
				// corner, so they fall inside this default size.
				return new SizeD(3.35, 3.8);
			}
		}
		/// <summary>
		/// This method is called to initialize resources such as pens, brushes, fonts, etc.
		/// </summary>
		/// <param name="classStyleSet"> class style set for this shape type. All pens and brushes are stored here.</param>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			// Base resources are added first, and the two fonts below are then added to the same
			// shared style set.
			base.InitializeResources(classStyleSet);
			FontSettings fontSettings;
			fontSettings = new FontSettings();
			// Bold face, used only by the FunctionName field.
			fontSettings.Style = System.Drawing.FontStyle.Bold;
			// The size is in diagram units, with 72 points per unit. For example, 8 points becomes
			// 8 / 72 ≈ 0.111.
			fontSettings.Size = (float)8 / 72.0f;
			// Registered under the id "ShapeTextBold8", which text fields name in DefaultFontId.
			// That string must match exactly.
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextBold8"), DiagramFonts.ShapeText, fontSettings);
			fontSettings = new FontSettings();
			fontSettings.Style = System.Drawing.FontStyle.Regular;
			// Nine points becomes 9 / 72 = 0.125.
			fontSettings.Size = (float)9 / 72.0f;
			// Stored under "ShapeTextRegular9", the font for every text field here except
			// FunctionName.
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextRegular9"), DiagramFonts.ShapeText, fontSettings);
		}
		/// <summary>
		/// InitializeShapeFields override to hook-up Shape fields.
		/// </summary>
		/// <param name="shapeFields">TextField property will be added to this collection.
		/// <seealso cref="IList&lt;ShapeField&gt;"/></param>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			// The base fields come first and this type's fields are appended after them. Each name
			// passed to a field constructor is the key that InitializeDecorators later looks up.
			base.InitializeShapeFields(shapeFields);
			TextField functionName;
			functionName = new TextField("FunctionName");
			// The default text is read from the domain model's resource manager, using a key made
			// from the shape name and the field name.
			functionName.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBCompareShapeFunctionNameDefaultText");
			// The field can take focus and sizes itself to its text, but never smaller than one
			// line high and one character wide.
			functionName.DefaultFocusable = true;
			functionName.DefaultAutoSize = true;
			functionName.AnchoringBehavior.MinimumHeightInLines = 1d;
			functionName.AnchoringBehavior.MinimumWidthInCharacters = 1d;
			// Hidden from accessibility clients. Every text field in this method sets the same
			// state.
			functionName.DefaultAccessibleState = AccessibleStates.Invisible;
			// Uses the bold 8-point font registered in InitializeResources.
			functionName.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextBold8");
			shapeFields.Add(functionName);
			TextField instanceName;
			instanceName = new TextField("InstanceName");
			// Its default text comes from the resource key for the instance name.
			instanceName.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBCompareShapeInstanceNameDefaultText");
			instanceName.DefaultFocusable = true;
			instanceName.DefaultAutoSize = true;
			instanceName.AnchoringBehavior.MinimumHeightInLines = 1d;
			instanceName.AnchoringBehavior.MinimumWidthInCharacters = 1d;
			instanceName.DefaultAccessibleState = AccessibleStates.Invisible;
			// Uses the regular 9-point font, as do all the remaining text fields.
			instanceName.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(instanceName);
			ImageField fbIcon;
			fbIcon = new ImageField("fbIcon");
			// ImageHelper.GetImage turns the resource object into the image drawn as the block's
			// icon.
			fbIcon.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCompareShapefbIconDefaultImage"));
			shapeFields.Add(fbIcon);
			ImageField innerBlock;
			innerBlock = new ImageField("innerBlock");
			// The image decorated as the block's inner body.
			innerBlock.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCompareShapeinnerBlockDefaultImage"));
			shapeFields.Add(innerBlock);
			ImageField out_0;
			out_0 = new ImageField("Out_0");
			// Out_0 and Out_1 each load their own image, and InitializeDecorators later places
			// them at the same spot.
			out_0.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCompareShapeOut_0DefaultImage"));
			shapeFields.Add(out_0);
			ImageField out_1;
			out_1 = new ImageField("Out_1");
			out_1.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCompareShapeOut_1DefaultImage"));
			shapeFields.Add(out_1);
			TextField orderOfExecutionNumber;
			orderOfExecutionNumber = new TextField("OrderOfExecutionNumber");
			// Its default text comes from resources, like every other text field here.
			orderOfExecutionNumber.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBCompareShapeOrderOfExecutionNumberDefaultText");
			orderOfExecutionNumber.DefaultFocusable = true;
			orderOfExecutionNumber.DefaultAutoSize = true;
			orderOfExecutionNumber.AnchoringBehavior.MinimumHeightInLines = 1d;
			orderOfExecutionNumber.AnchoringBehavior.MinimumWidthInCharacters = 1d;
			orderOfExecutionNumber.DefaultAccessibleState = AccessibleStates.Invisible;
			orderOfExecutionNumber.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(orderOfExecutionNumber);
			ImageField fBCompareMode_1oo2_Activated;
			fBCompareMode_1oo2_Activated = new ImageField("FBCompareMode_1oo2_Activated");
			// The mode images come in Activated and Deactivated pairs for 1oo2, 2oo3 and 3oo5,
			// with each image loaded from its own resource key.
			fBCompareMode_1oo2_Activated.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCompareShapeFBCompareMode_1oo2_ActivatedDefaultImage"));
			shapeFields.Add(fBCompareMode_1oo2_Activated);
			ImageField fBCompareMode_1oo2_Deactivated;
			fBCompareMode_1oo2_Deactivated = new ImageField("FBCompareMode_1oo2_Deactivated");
			fBCompareMode_1oo2_Deactivated.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCompareShapeFBCompareMode_1oo2_DeactivatedDefaultImage"));
			shapeFields.Add(fBCompareMode_1oo2_Deactivated);
			ImageField fBCompareMode_2oo3_Activated;
			fBCompareMode_2oo3_Activated = new ImageField("FBCompareMode_2oo3_Activated");
			fBCompareMode_2oo3_Activated.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCompareShapeFBCompareMode_2oo3_ActivatedDefaultImage"));
			shapeFields.Add(fBCompareMode_2oo3_Activated);
			ImageField fBCompareMode_2oo3_Deactivated;
			fBCompareMode_2oo3_Deactivated = new ImageField("FBCompareMode_2oo3_Deactivated");
			fBCompareMode_2oo3_Deactivated.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCompareShapeFBCompareMode_2oo3_DeactivatedDefaultImage"));
			shapeFields.Add(fBCompareMode_2oo3_Deactivated);
			ImageField fBCompareMode_3oo5_Activated;
			fBCompareMode_3oo5_Activated = new ImageField("FBCompareMode_3oo5_Activated");
			fBCompareMode_3oo5_Activated.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCompareShapeFBCompareMode_3oo5_ActivatedDefaultImage"));
			shapeFields.Add(fBCompareMode_3oo5_Activated);
			ImageField fBCompareMode_3oo5_Deactivated;
			fBCompareMode_3oo5_Deactivated = new ImageField("FBCompareMode_3oo5_Deactivated");
			fBCompareMode_3oo5_Deactivated.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCompareShapeFBCompareMode_3oo5_DeactivatedDefaultImage"));
			shapeFields.Add(fBCompareMode_3oo5_Deactivated);
			TextField fBCompareMode_1oo2_Text;
			fBCompareMode_1oo2_Text = new TextField("FBCompareMode_1oo2_Text");
			// Each mode has a text label loaded from resources. These labels are drawn beside the
			// mode images.
			fBCompareMode_1oo2_Text.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBCompareShapeFBCompareMode_1oo2_TextDefaultText");
			fBCompareMode_1oo2_Text.DefaultFocusable = true;
			fBCompareMode_1oo2_Text.DefaultAutoSize = true;
			fBCompareMode_1oo2_Text.AnchoringBehavior.MinimumHeightInLines = 1d;
			fBCompareMode_1oo2_Text.AnchoringBehavior.MinimumWidthInCharacters = 1d;
			fBCompareMode_1oo2_Text.DefaultAccessibleState = AccessibleStates.Invisible;
			fBCompareMode_1oo2_Text.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(fBCompareMode_1oo2_Text);
			TextField fBCompareMode_2oo3_Text;
			fBCompareMode_2oo3_Text = new TextField("FBCompareMode_2oo3_Text");
			fBCompareMode_2oo3_Text.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBCompareShapeFBCompareMode_2oo3_TextDefaultText");
			fBCompareMode_2oo3_Text.DefaultFocusable = true;
			fBCompareMode_2oo3_Text.DefaultAutoSize = true;
			fBCompareMode_2oo3_Text.AnchoringBehavior.MinimumHeightInLines = 1d;
			fBCompareMode_2oo3_Text.AnchoringBehavior.MinimumWidthInCharacters = 1d;
			fBCompareMode_2oo3_Text.DefaultAccessibleState = AccessibleStates.Invisible;
			fBCompareMode_2oo3_Text.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(fBCompareMode_2oo3_Text);
			TextField fBCompareMode_3oo5_Text;
			fBCompareMode_3oo5_Text = new TextField("FBCompareMode_3oo5_Text");
			fBCompareMode_3oo5_Text.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBCompareShapeFBCompareMode_3oo5_TextDefaultText");
			fBCompareMode_3oo5_Text.DefaultFocusable = true;
			fBCompareMode_3oo5_Text.DefaultAutoSize = true;
			fBCompareMode_3oo5_Text.AnchoringBehavior.MinimumHeightInLines = 1d;
			fBCompareMode_3oo5_Text.AnchoringBehavior.MinimumWidthInCharacters = 1d;
			fBCompareMode_3oo5_Text.DefaultAccessibleState = AccessibleStates.Invisible;
			fBCompareMode_3oo5_Text.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(fBCompareMode_3oo5_Text);
			TextField fBCompareMode_Prefix;
			fBCompareMode_Prefix = new TextField("FBCompareMode_Prefix");
			// A prefix text field that is decorated above the three mode rows.
			fBCompareMode_Prefix.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBCompareShapeFBCompareMode_PrefixDefaultText");
			fBCompareMode_Prefix.DefaultFocusable = true;
			fBCompareMode_Prefix.DefaultAutoSize = true;
			fBCompareMode_Prefix.AnchoringBehavior.MinimumHeightInLines = 1d;
			fBCompareMode_Prefix.AnchoringBehavior.MinimumWidthInCharacters = 1d;
			fBCompareMode_Prefix.DefaultAccessibleState = AccessibleStates.Invisible;
			fBCompareMode_Prefix.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(fBCompareMode_Prefix);
		}
		/// <summary>
		/// Hook-up property listeners to decorators
		/// </summary>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			// Base decorators are added first. Each decorator below finds its field by the exact
			// name used in InitializeShapeFields.
			base.InitializeDecorators(shapeFields, decorators);
			//  FunctionName
			ShapeDecorator objectName;
			// Placed 0.3 to the right of the top-left corner, at the top edge.
			objectName = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "FunctionName"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.3, 0));
			decorators.Add(objectName);
			//  InstanceName
			ShapeDecorator functionName;
			// Sits 0.15 below the FunctionName text, at the same 0.3 horizontal offset.
			functionName = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "InstanceName"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.3, .15));
			decorators.Add(functionName);
			//  FunctionBlockIcon
			ShapeDecorator functionBlockIcon;
			// A zero offset puts the icon exactly at the top-left corner, to the left of the two
			// name texts.
			functionBlockIcon = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "fbIcon"), ShapeDecoratorPosition.InnerTopLeft, PointD.Empty);
			decorators.Add(functionBlockIcon);
			//  FunctionBlockVisualization
			ShapeDecorator functionBlockVisualization;
			// Offset 0.27 across and 0.45 down, which places it below the name texts.
			functionBlockVisualization = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "innerBlock"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.27, 0.45));
			decorators.Add(functionBlockVisualization);
			//  OutputPort1
			ShapeDecorator outputPort1;
			// Out_0 and Out_1 share the offset (1.35, 1.56), so both images occupy the same spot
			// on the shape.
			outputPort1 = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Out_0"), ShapeDecoratorPosition.InnerTopLeft, new PointD(1.35, 1.56));
			decorators.Add(outputPort1);
			//  OutputPort2
			ShapeDecorator outputPort2;
			outputPort2 = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Out_1"), ShapeDecoratorPosition.InnerTopLeft, new PointD(1.35, 1.56));
			decorators.Add(outputPort2);
			//  OrderOfExecutionNumber
			ShapeDecorator orderOfExecution;
			// Anchored to the top-right corner with no offset, so it stays in that corner whatever
			// the width.
			orderOfExecution = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"), ShapeDecoratorPosition.InnerTopRight, PointD.Empty);
			decorators.Add(orderOfExecution);
			//  Mode_1oo2_Activated
			ShapeDecorator mode1oo2_Activated;
			// The mode rows are 0.2 apart: 1oo2 at 2.5, 2oo3 at 2.7, 3oo5 at 2.9. The images sit
			// at x = 0.2 and the text labels at x = 0.4.
			mode1oo2_Activated = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "FBCompareMode_1oo2_Activated"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.2, 2.5));
			decorators.Add(mode1oo2_Activated);
			//  Mode_1oo2_Deactivated
			ShapeDecorator mode1oo2_Deactivated;
			// Shares its position with the Activated image for the same mode, so the pair occupies
			// a single slot.
			mode1oo2_Deactivated = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "FBCompareMode_1oo2_Deactivated"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.2, 2.5));
			decorators.Add(mode1oo2_Deactivated);
			//  Mode_2oo3_Activated
			ShapeDecorator mode2oo3_Activated;
			mode2oo3_Activated = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "FBCompareMode_2oo3_Activated"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.2, 2.7));
			decorators.Add(mode2oo3_Activated);
			//  Mode_2oo3_Deactivated
			ShapeDecorator mode2oo3_Deactivated;
			mode2oo3_Deactivated = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "FBCompareMode_2oo3_Deactivated"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.2, 2.7));
			decorators.Add(mode2oo3_Deactivated);
			//  Mode_3oo5_Activated
			ShapeDecorator mode3oo5_Activated;
			mode3oo5_Activated = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "FBCompareMode_3oo5_Activated"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.20, 2.9));
			decorators.Add(mode3oo5_Activated);
			//  Mode_3oo5_Deactivated
			ShapeDecorator mode3oo5_Deactivated;
			mode3oo5_Deactivated = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "FBCompareMode_3oo5_Deactivated"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.2, 2.9));
			decorators.Add(mode3oo5_Deactivated);
			//  Mode_1oo2
			ShapeDecorator mode1oo2;
			// The label sits 0.2 to the right of its mode image, on the same row at 2.5.
			mode1oo2 = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "FBCompareMode_1oo2_Text"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.4, 2.5));
			decorators.Add(mode1oo2);
			//  Mode_2oo3
			ShapeDecorator mode2oo3;
			mode2oo3 = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "FBCompareMode_2oo3_Text"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.4, 2.7));
			decorators.Add(mode2oo3);
			//  Mode_3oo5
			ShapeDecorator mode3oo5;
			mode3oo5 = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "FBCompareMode_3oo5_Text"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.40, 2.9));
			decorators.Add(mode3oo5);
			//  InstanceMode
			ShapeDecorator instanceMode;
			// At y = 2.3, one 0.2 step above the first mode row, the prefix heads the list of
			// modes.
			instanceMode = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "FBCompareMode_Prefix"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.2, 2.3));
			decorators.Add(instanceMode);
		}
		/// <summary>
		/// Called on a shape when fixup occurs.  This method is called multiple times, until fixup is completed.
		/// </summary>
		public override void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			// The base fixup runs before host shapes are repositioned.
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);
			// The framework calls this method repeatedly until fixup is complete. Only the first
			// of those calls repositions the host shapes.
			if (iteration == 0)
			{
				foreach (Decorator decorator in this.Decorators)
				{
					if (decorator.RequiresHost)
					{
						// The host belonging to this instance is looked up and then moved to match
						// the decorator's placement.
						ShapeElement hostShape = decorator.GetHostShape(this);
						decorator.RepositionHostShape(hostShape);
					}
				}
			}		
		}
		
		/// <summary>
		/// Gets the image for this shape type.
		/// </summary>
		protected override Image Image
		{
			get
			{
				// Loaded from resources on every read and not cached, unlike the style set, fields
				// and decorators.
				Image retVal = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCompareShapeImage"));
				return retVal;
			}
		}
	}
}
