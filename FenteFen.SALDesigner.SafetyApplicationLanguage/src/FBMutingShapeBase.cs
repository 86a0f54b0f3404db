/*
 * Defines the diagram shape for the muting function block: an abstract base that extends the
 * function-block shape with a default size, two bold and regular text fonts, and sixteen extra
 * shape fields (ten images and six text labels) placed by decorators at fixed offsets. The style
 * set, the field list and the decorator list are static, so they are built once, on first access
 * from any instance, and then shared by every FBMutingShape on every diagram. Building them relies
 * on the framework's create helpers, which call back into InitializeResources,
 * InitializeShapeFields and InitializeDecorators. Decorators must be built after the fields,
 * because each decorator looks its field up by name.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FBMutingShape
	/// <summary>
	/// Represents the presentation element for the FBMutingShape Shape Domain Class.
	/// </summary>
	[DomainObjectId("2d442d5c-8892-4040-917c-159984f39a8a")]
	[CLSCompliant(true)]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMutingShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBMutingShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	public abstract class FBMutingShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockShape
	{
		#region Constructor, domain class Id
		/// <summary>
		/// Initializes a new instance of <see cref="FBMutingShapeBase"/>.
		/// </summary>
		/// <param name="partition">Partition where new element should be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values to be assigned immediately during create.</param>
		protected FBMutingShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		/// <summary>
		/// FBMutingShapeDomainClass domain class Id.
		/// </summary>
		[CLSCompliant(false)]
		public static readonly global::System.Guid DomainClassId = new global::System.Guid("2d442d5c-8892-4040-917c-159984f39a8a");
		#endregion // Constructor, domain class Id
		#region Base overrides
		/// <summary>
		/// Shared by all instances; stays null until ClassStyleSet is first read, and is never
		/// rebuilt afterwards.
		/// </summary>
		private static StyleSet classStyleSet;
		/// <summary>
		/// FBMutingShape's StyleSet
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			// The first caller pays for building fonts and pens. Any later change to
			// InitializeResources has no effect on a set that has already been cached.
			get
			{
				// We will delay initialize this as much as possible, so an instance is only created if it is really needed.
				if (classStyleSet == null)
				{
					// Create the style set using the helper class.
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}
		/// <summary>
		/// Static list of shape fields, filled once by InitializeShapeFields through
		/// CreateShapeFields and reused by every instance.
		/// </summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;
		/// <summary>
		/// This gets the ShapeFields collection for the ShapeElement.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
		{
			// The list is built on first read. InitializeDecorators receives this same list, so
			// every field a decorator names must already have been added to it.
			get
			{
				if (shapeFields == null)
				{
					// Create the shape collection using the helper class.
					shapeFields = CreateShapeFields();
				}
				return shapeFields;
			}
		}
		/// <summary>
		/// DecoratorsInitialized event.
		/// </summary>
		public static event EventHandler DecoratorsInitialized;

		/// <summary>
		/// Static decorator cache. FindFBMutingShapeDecorator reads it directly, so it sees nothing
		/// until some instance has read Decorators.
		/// </summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;
		/// <summary>
		/// This gets the Decorators collection for the ShapeElement.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
			{
				// Builds the decorators lazily and raises DecoratorsInitialized once, only on the
				// build. A handler attached after the first read is never called.
				get
				{
					if (decorators == null)
					{
						// Create the decorator collection using the helper class.
						decorators = CreateDecorators();
						// The sender passed is whichever instance happened to trigger the build,
						// not a particular shape that handlers can rely on.
						if (DecoratorsInitialized != null)
						{
							DecoratorsInitialized(this, EventArgs.Empty);
						}
					}
					return decorators;
				}
			}
		/// <summary>
		/// Finds a Decorator in the static list of decorators for this class of shape, given the decorator name
		/// </summary>
		/// <param name="decoratorName">String name that was used when the decorator was registered for this class of shape</param>
		/// <returns>Decorator instance or null</returns>
		public static Decorator FindFBMutingShapeDecorator(string decoratorName)
		{
			// Before any shape has built its decorators this returns null rather than forcing a
			// build, so a null here can mean either a missing name or that no decorators exist
			// yet.
			if (decorators == null)
				return null;
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}
		/// <summary>
		/// OnInitialize override to configure decorators that require host.
		/// </summary>
		public override void OnInitialize()
		{
			// The base initialization runs first, so the shape is set up before decorators are
			// bound to it.
			base.OnInitialize();
			// Reading Decorators here forces the shared list to be built if this is the first
			// shape created.
			foreach (Decorator decorator in Decorators)
			{
				// Only decorators that ask for a host are bound to this shape. The list itself
				// stays shared; only the per-shape host setup happens for each instance.
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}
		/// <summary>
		/// Returns the default size for the shape, in meters.
		/// </summary>
		public override SizeD DefaultSize
		{
			get
			{
				// Width 3.47 by height 4.65. The decorator offsets below, such as (1.60, 4.10),
				// are chosen to lie inside this box when the shape has its default size.
				return new SizeD( 3.47, 4.65);
			}
		}
		/// <summary>
		/// Initializes the resources, pens and colors in the given style set object from the .diagramstyle file.
		/// </summary>
		/// <param name="classStyleSet">New style set object</param>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			// The base resources are added first, so the two fonts below are added to the same
			// shared style set after them.
			base.InitializeResources(classStyleSet);
			// Both fonts are derived from DiagramFonts.ShapeText and change only the style and
			// size.
			FontSettings fontSettings = new FontSettings();
	
			fontSettings.Style = System.Drawing.FontStyle.Bold;
			fontSettings.Size = 0.11111111f; // default size.
			
			// The id string "ShapeTextBold8" is what the text fields refer to through
			// DefaultFontId. The two spellings must match exactly for the font to be found.
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextBold8"), DiagramFonts.ShapeText, fontSettings);
			
			// A fresh FontSettings object is used, so the Bold style set above does not carry over
			// into the regular font.
			fontSettings = new FontSettings();
			
			fontSettings.Style = System.Drawing.FontStyle.Regular;
			fontSettings.Size = 0.125f; // default size.
			// Registers "ShapeTextRegular9", the font used by every text field except
			// FunctionName.
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextRegular9"), DiagramFonts.ShapeText, fontSettings);
		}
		
		/// <summary>
		/// Initializes the ShapeField objects for the Fields property, using helper methods on the base class.
		/// </summary>
		/// <param name="shapeFields">Collection to be updated, contains all the ShapeFields defined in .diagramstyle file for this shape</param>
		protected override void InitializeShapeFields(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
		{
			// The base fields come first. The names added below are the exact keys that
			// InitializeDecorators passes to FindShapeField, so renaming a field here means
			// renaming it there as well.
			base.InitializeShapeFields(shapeFields);
			// Image fields take their default bitmap from the domain model's resource manager by
			// key. A key missing from the resources yields no object from GetObject.
			ImageField imageField = new  ImageField ("fbIcon");
			imageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBMutingShapefbIconDefaultImage"));
			shapeFields.Add(imageField);
			// Text field for the block's function name, with its default text also looked up in
			// the resources.
			TextField textField = new  TextField ("FunctionName");
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBMutingShapeFunctionNameDefaultText");
			// Focusable and auto-sized, with a minimum of one line by one character, so an empty
			// text still keeps a usable box.
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			// Marked invisible to accessibility tools, as are the other text fields below.
			textField.DefaultAccessibleState = AccessibleStates.Invisible;
			// Bold font by id. This is the only field that uses "ShapeTextBold8".
			textField.DefaultFontId = new StyleSetResourceId(string.Empty,"ShapeTextBold8");;
			shapeFields.Add(textField);
			// InstanceName and OrderOfExecutionNumber use the same settings as FunctionName,
			// except that they use the regular font.
			TextField textField2 = new  TextField ("InstanceName");
			textField2.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBMutingShapeInstanceNameDefaultText");
			textField2.DefaultFocusable = true;
			textField2.DefaultAutoSize = true;
			textField2.AnchoringBehavior.MinimumHeightInLines = 1;
			textField2.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField2.DefaultAccessibleState = AccessibleStates.Invisible;
			textField2.DefaultFontId = new StyleSetResourceId(string.Empty,"ShapeTextRegular9");;
			shapeFields.Add(textField2);
			TextField textField3 = new  TextField ("OrderOfExecutionNumber");
			textField3.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBMutingShapeOrderOfExecutionNumberDefaultText");
			textField3.DefaultFocusable = true;
			textField3.DefaultAutoSize = true;
			textField3.AnchoringBehavior.MinimumHeightInLines = 1;
			textField3.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField3.DefaultAccessibleState = AccessibleStates.Invisible;
			textField3.DefaultFontId = new StyleSetResourceId(string.Empty,"ShapeTextRegular9");;
			shapeFields.Add(textField3);
			// innerBlock, activate, deactivate and the later image fields only supply bitmaps.
			// Their placement is decided entirely in InitializeDecorators.
			ImageField imageField2 = new  ImageField ("innerBlock");
			imageField2.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBMutingShapeinnerBlockDefaultImage"));
			shapeFields.Add(imageField2);
			ImageField imageField3 = new  ImageField ("activate");
			imageField3.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBMutingShapeactivateDefaultImage"));
			shapeFields.Add(imageField3);
			ImageField imageField4 = new  ImageField ("deactivate");
			imageField4.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBMutingShapedeactivateDefaultImage"));
			shapeFields.Add(imageField4);
			// SequentialInputs is a label. Its decorator sits 0.15 to the right of the activate
			// and deactivate images.
			TextField textField4 = new  TextField ("SequentialInputs");
			textField4.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBMutingShapeSequentialInputsDefaultText");
			textField4.DefaultFocusable = true;
			textField4.DefaultAutoSize = true;
			textField4.AnchoringBehavior.MinimumHeightInLines = 1;
			textField4.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField4.DefaultAccessibleState = AccessibleStates.Invisible;
			textField4.DefaultFontId = new StyleSetResourceId(string.Empty,"ShapeTextRegular9");;
			shapeFields.Add(textField4);
			// Out_0 and Out_1 get the same decorator offset, so their images are drawn over each
			// other.
			ImageField imageField5 = new  ImageField ("Out_0");
			imageField5.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBMutingShapeOut_0DefaultImage"));
			shapeFields.Add(imageField5);
			ImageField imageField6 = new  ImageField ("Out_1");
			imageField6.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBMutingShapeOut_1DefaultImage"));
			shapeFields.Add(imageField6);
			// BackwardsMode is the label for the BackwardsAct and BackwardsDeact image pair, which
			// come next.
			TextField textField5 = new  TextField ("BackwardsMode");
			textField5.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBMutingShapeBackwardsModeDefaultText");
			textField5.DefaultFocusable = true;
			textField5.DefaultAutoSize = true;
			textField5.AnchoringBehavior.MinimumHeightInLines = 1;
			textField5.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField5.DefaultAccessibleState = AccessibleStates.Invisible;
			textField5.DefaultFontId = new StyleSetResourceId(string.Empty,"ShapeTextRegular9");;
			shapeFields.Add(textField5);
			ImageField imageField7 = new  ImageField ("BackwardsAct");
			imageField7.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBMutingShapeBackwardsActDefaultImage"));
			shapeFields.Add(imageField7);
			ImageField imageField8 = new  ImageField ("BackwardsDeact");
			imageField8.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBMutingShapeBackwardsDeactDefaultImage"));
			shapeFields.Add(imageField8);
			// OSSDCheckOptionalAct and OSSDCheckOptionalDeact form another image pair that shares
			// one position, with the OSSDCheckOptional label placed beside it.
			ImageField imageField9 = new  ImageField ("OSSDCheckOptionalAct");
			imageField9.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBMutingShapeOSSDCheckOptionalActDefaultImage"));
			shapeFields.Add(imageField9);
			ImageField imageField10 = new  ImageField ("OSSDCheckOptionalDeact");
			imageField10.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBMutingShapeOSSDCheckOptionalDeactDefaultImage"));
			shapeFields.Add(imageField10);
			TextField textField6 = new  TextField ("OSSDCheckOptional");
			textField6.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBMutingShapeOSSDCheckOptionalDefaultText");
			textField6.DefaultFocusable = true;
			textField6.DefaultAutoSize = true;
			textField6.AnchoringBehavior.MinimumHeightInLines = 1;
			textField6.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField6.DefaultAccessibleState = AccessibleStates.Invisible;
			textField6.DefaultFontId = new StyleSetResourceId(string.Empty,"ShapeTextRegular9");;
			shapeFields.Add(textField6);
		}
		/// <summary>
		/// Creates Decorators for this ShapeElement. Adds them to the supplied collection.
		/// </summary>
		/// <param name="shapeFields">Collection of ShapeFields that have been instantiated for this Shape</param>
		/// <param name="decorators">The collection of Decorators to add to</param>
		protected override void InitializeDecorators(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields, global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
		{
			// The base decorators are added first. Each decorator below wraps the field found by
			// name in the shared shapeFields list.
			base.InitializeDecorators(shapeFields, decorators);
			// An offset of PointD.Empty leaves the icon exactly at the shape's center.
			ShapeDecorator shapeDecorator = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "fbIcon"),
				ShapeDecoratorPosition.Center,
				PointD.Empty);
			decorators.Add(shapeDecorator);
			// Offsets are added to the chosen anchor position. FunctionName at (0.30, 0) and
			// InstanceName at (0.30, 0.15) stack the two labels 0.15 apart.
			ShapeDecorator shapeDecorator2 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "FunctionName"),
				ShapeDecoratorPosition.Center,
				new PointD(0.30, 0));
			decorators.Add(shapeDecorator2);
			ShapeDecorator shapeDecorator3 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "InstanceName"),
				ShapeDecoratorPosition.Center,
				new PointD(0.30, 0.15));
			decorators.Add(shapeDecorator3);
			// Anchored at the north-east corner with no offset, so the execution-order number
			// follows the corner when the shape is resized.
			ShapeDecorator shapeDecorator4 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"),
				ShapeDecoratorPosition.NorthEast,
				PointD.Empty);
			decorators.Add(shapeDecorator4);
			// innerBlock is shifted by (0.50, 1.21875) from the center anchor.
			ShapeDecorator shapeDecorator5 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "innerBlock"),
				ShapeDecoratorPosition.Center,
				new PointD(0.50, 1.21875));
			decorators.Add(shapeDecorator5);
			// activate and deactivate share (1.60, 3.70), so both images occupy one spot.
			ShapeDecorator shapeDecorator6 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "activate"),
				ShapeDecoratorPosition.Center,
				new PointD(1.60, 3.70));
			decorators.Add(shapeDecorator6);
			ShapeDecorator shapeDecorator7 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "deactivate"),
				ShapeDecoratorPosition.Center,
				new PointD(1.60, 3.70));
			decorators.Add(shapeDecorator7);
			// Labels sit at x = 1.75, which is 0.15 right of the paired images at x = 1.60. The
			// rows are at y = 3.70, 3.90 and 4.10, each 0.20 apart.
			ShapeDecorator shapeDecorator8 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "SequentialInputs"),
				ShapeDecoratorPosition.Center,
				new PointD(1.75, 3.70));
			decorators.Add(shapeDecorator8);
			// Out_0 and Out_1 share (1.35, 2.22), like the other image pairs.
			ShapeDecorator shapeDecorator9 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "Out_0"),
				ShapeDecoratorPosition.Center,
				new PointD(1.35, 2.22));
			decorators.Add(shapeDecorator9);
			ShapeDecorator shapeDecorator10 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "Out_1"),
				ShapeDecoratorPosition.Center,
				new PointD(1.35, 2.22));
			decorators.Add(shapeDecorator10);
			// Second row at y = 3.90: the BackwardsMode label, with BackwardsAct and
			// BackwardsDeact both at x = 1.60.
			ShapeDecorator shapeDecorator11 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "BackwardsMode"),
				ShapeDecoratorPosition.Center,
				new PointD(1.75, 3.90));
			decorators.Add(shapeDecorator11);
			ShapeDecorator shapeDecorator12 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "BackwardsAct"),
				ShapeDecoratorPosition.Center,
				new PointD(1.60, 3.90));
			decorators.Add(shapeDecorator12);
			ShapeDecorator shapeDecorator13 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "BackwardsDeact"),
				ShapeDecoratorPosition.Center,
				new PointD(1.60, 3.90));
			decorators.Add(shapeDecorator13);
			// Third row at y = 4.10: the OSSDCheckOptionalAct and OSSDCheckOptionalDeact images,
			// followed by their label.
			ShapeDecorator shapeDecorator14 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "OSSDCheckOptionalAct"),
				ShapeDecoratorPosition.Center,
				new PointD(1.60, 4.10));
			decorators.Add(shapeDecorator14);
			ShapeDecorator shapeDecorator15 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "OSSDCheckOptionalDeact"),
				ShapeDecoratorPosition.Center,
				new PointD(1.60, 4.10));
			decorators.Add(shapeDecorator15);
			ShapeDecorator shapeDecorator16 = new ShapeDecorator(
				ShapeElement.FindShapeField(shapeFields, "OSSDCheckOptional"),
				ShapeDecoratorPosition.Center,
				new PointD(1.75, 4.10));
			decorators.Add(shapeDecorator16);
		}
		/// <summary>
		/// Overrides the Image property, to return a bitmap when the toolbox requires one.
		/// </summary>
		protected override global::System.Drawing.Image Image
		{
			get
			{
				// Unlike the fields above, this bitmap is not cached. Each read looks up
				// "FBMutingShapeImage" in the resources again.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBMutingShapeImage"));
			}
		}


		#endregion // Base overrides

	}
	#endregion // FBMutingShape
}
