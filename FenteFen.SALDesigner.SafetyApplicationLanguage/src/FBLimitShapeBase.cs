#pragma warning disable 219, 162

using System;
using System.ComponentModel;
using System.Drawing;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	/// <summary>
	/// ShapeModel FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimitShape.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimitShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBLimitShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[DomainObjectId("3bd2c041-e62d-47f2-bbd3-dd51061e61c2")]
	public abstract partial class FBLimitShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockShape
	{
		#region Constructor, domain class Id
		
		/// <summary>
		/// FBLimitShape domain class id.
		/// </summary>
		public static readonly new Guid DomainClassId = new Guid(0x3bd2c041u, 0xe62d, 0x47f2, 0xbb, 0xd3, 0xdd, 0x51, 0x06, 0x1e, 0x61, 0xc2);
		
		/// <summary>
		/// Initializes a new instance of <see cref="FBLimitShapeBase"/>.
		/// </summary>
		/// <param name="partition">Partition where this shape has to be placed.</param>
		/// <param name="propertyAssignments">List of domain properties and values.</param>
		protected FBLimitShapeBase(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion

		#region Style set overrides
		/// <summary>
		/// Cached style set shared by all instances; null until ClassStyleSet is first read.
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet = null;
		/// <summary>
		/// Returns ClassStyleSet overrides.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				// The first read builds the style set through CreateClassStyleSet and stores it,
				// so later reads from any instance get the same object without rebuilding fonts.
				if (classStyleSet == null)
				{
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}
		#endregion

		#region Shape Fields
		/// <summary>
		/// Cached shape field list shared by all instances, filled on the first read of
		/// ShapeFields.
		/// </summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields = null;

		/// <summary>
		/// Returns the list of shape fields for this shape type.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
		{
			get
			{
				// The null-coalescing assignment builds the list once and then keeps handing back
				// the stored list; a change to InitializeShapeFields only shows up in a fresh
				// process, because the cache is never reset here.
				return shapeFields ?? (shapeFields = base.CreateShapeFields());
			}
		}
		#endregion

		#region Decorator Ids
		/// <summary>
		/// Cached decorator list shared by all instances; FindFBLimitShapeDecorator reads it
		/// directly and sees null until the Decorators getter has run once.
		/// </summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators = null;

		/// <summary>
		/// Event raised when Decorators get initialized.
		/// </summary>
		public new static event global::System.EventHandler DecoratorsInitialized;

		/// <summary>
		/// Returns the list of Decorators for this shape type.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				// Only the first read creates the list and raises DecoratorsInitialized, so the
				// event fires at most once per cache fill, with the instance whose read triggered
				// it as sender.
				if (decorators == null)
				{
					decorators = CreateDecorators();
					// Copying the event to a local before the null test means a subscriber removed
					// between the test and the call cannot cause a null invocation.
					global::System.EventHandler handler = DecoratorsInitialized;
					if (handler != null)
					{
						handler(this, global::System.EventArgs.Empty);
					}
				}
				return decorators;
			}
		}

		/// <summary>
		/// Returns decorator with Name = <paramref name="decoratorName"/>.
		/// Should only be called after decorators have been initialized.
		/// </summary>
		/// <param name="decoratorName">Name of the decorator.</param>
		/// <returns>Decorator for the shape.</returns>
		public static new global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindFBLimitShapeDecorator(string decoratorName)
		{
			// Returns null, without searching, when no instance has read Decorators yet; once the
			// list exists the lookup is by the names set in InitializeShapeFields, such as
			// "Out_3".
			return decorators != null ? global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(decorators, decoratorName) : null;
		}
		#endregion

		#region Mapping accessors
		/// <summary>
		/// OnInitialize override
		/// </summary>
		public override void OnInitialize()
		{
			// The base runs first so the shape is set up before its decorators are walked.
			base.OnInitialize();
			// Reading Decorators here builds the shared list if this is the first shape
			// initialized, which also raises DecoratorsInitialized at that point.
			foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in Decorators)
			{
				// Only decorators that need a host shape are configured; plain field decorators
				// drawn inside this shape are skipped.
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}
		#endregion

		#region InitialSize
		/// <summary>
		/// Returns default size in meters.
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD DefaultSize
		{
			get
			{
				// The default size is 3.35 wide by 3 high; all decorator offsets below are
				// measured inside this box, so the Out images at x 1.36 sit a little left of the
				// middle.
				return new global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD(3.35, 3);
			}
		}
		#endregion
		
		#region Initalize resources

		#region StyleSet Initialization
		/// <summary>
		/// Initializes class style set overrides. Override okay.
		/// </summary>
		protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			// Two fonts are registered under the ids "ShapeTextBold8" and "ShapeTextRegular9"; the
			// text fields later refer to them by these exact strings, so a rename here must be
			// matched there.
			FontSettings fs = new FontSettings();
			fs.Style = global::System.Drawing.FontStyle.Bold;
			// The size is 8 divided by 72, about 0.111, turning an 8-point size into units at 72
			// points per unit; the regular font below uses 9/72, 0.125.
			fs.Size = 8F/72F;
			// The font is added as an override of the diagram's ShapeText font, with only style
			// and size set in the FontSettings.
			classStyleSet.AddFont(new StyleSetResourceId("", "ShapeTextBold8"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fs);

			// A new FontSettings object is made instead of editing the first, so the bold settings
			// already handed to AddFont are not changed.
			fs = new FontSettings();
			fs.Style = global::System.Drawing.FontStyle.Regular;
			fs.Size = 9F/72F;
			classStyleSet.AddFont(new StyleSetResourceId("", "ShapeTextRegular9"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fs);
		}
		#endregion
		#endregion

		#region InitializeShapeFields
		/// <summary>
		/// Initializes shape field overrides. Override okay.
		/// </summary>
		protected override void InitializeShapeFields(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
		{
			// Base fields are added first, and the fields added below are appended after them.
			base.InitializeShapeFields(shapeFields);

			#region FunctionName
			// Text property FunctionName
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField functionNameTextField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("FunctionName");
			// Default text comes from the domain model's resource manager under a key built from
			// the shape and property names.
			functionNameTextField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBLimitShapeFunctionNameDefaultText");
			functionNameTextField.DefaultFocusable = true;
			functionNameTextField.DefaultAutoSize = true;
			// A minimum of one line and one character keeps the field from shrinking to nothing
			// when its text is empty, even with auto-size on.
			functionNameTextField.AnchoringBehavior.MinimumHeightInLines = 1;
			functionNameTextField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			// Marked invisible to accessibility tools by default.
			functionNameTextField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			// Uses the bold 8 font id registered in InitializeResources; the id string must match
			// exactly.
			functionNameTextField.DefaultFontId = new StyleSetResourceId("", "ShapeTextBold8");
			shapeFields.Add(functionNameTextField);
			#endregion

			#region InstanceName
			// Text property InstanceName
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField instanceNameTextField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("InstanceName");
			instanceNameTextField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBLimitShapeInstanceNameDefaultText");
			instanceNameTextField.DefaultFocusable = true;
			instanceNameTextField.DefaultAutoSize = true;
			instanceNameTextField.AnchoringBehavior.MinimumHeightInLines = 1;
			instanceNameTextField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			instanceNameTextField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			// Instance name uses the regular 9 font, unlike the bold function name above it.
			instanceNameTextField.DefaultFontId = new StyleSetResourceId("", "ShapeTextRegular9");
			shapeFields.Add(instanceNameTextField);
			#endregion

			#region fbIcon
			// Image fields get their default picture from a resource object passed through
			// ImageHelper.GetImage; unlike the text fields they have no font, focus or sizing
			// settings.
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField fbIconImageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("fbIcon");
			fbIconImageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBLimitShapefbIconDefaultImage"));
			shapeFields.Add(fbIconImageField);
			#endregion

			#region innerBlock
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField innerBlockImageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("innerBlock");
			innerBlockImageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBLimitShapeinnerBlockDefaultImage"));
			shapeFields.Add(innerBlockImageField);
			#endregion

			#region OrderOfExecutionNumber
			// Text property OrderOfExecutionNumber
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField orderOfExecutionNumberTextField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("OrderOfExecutionNumber");
			// The execution order number follows the same text setup as the instance name,
			// including the regular 9 font.
			orderOfExecutionNumberTextField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBLimitShapeOrderOfExecutionNumberDefaultText");
			orderOfExecutionNumberTextField.DefaultFocusable = true;
			orderOfExecutionNumberTextField.DefaultAutoSize = true;
			orderOfExecutionNumberTextField.AnchoringBehavior.MinimumHeightInLines = 1;
			orderOfExecutionNumberTextField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			orderOfExecutionNumberTextField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			orderOfExecutionNumberTextField.DefaultFontId = new StyleSetResourceId("", "ShapeTextRegular9");
			shapeFields.Add(orderOfExecutionNumberTextField);
			#endregion

			#region Out_0
			// Six output image fields, Out_0 to Out_5, are created the same way, each with its own
			// resource key.
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField out_0ImageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_0");
			out_0ImageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBLimitShapeOut_0DefaultImage"));
			shapeFields.Add(out_0ImageField);
			#endregion

			#region Out_1
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField out_1ImageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_1");
			out_1ImageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBLimitShapeOut_1DefaultImage"));
			shapeFields.Add(out_1ImageField);
			#endregion

			#region Out_2
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField out_2ImageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_2");
			out_2ImageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBLimitShapeOut_2DefaultImage"));
			shapeFields.Add(out_2ImageField);
			#endregion

			#region Out_3
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField out_3ImageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_3");
			out_3ImageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBLimitShapeOut_3DefaultImage"));
			shapeFields.Add(out_3ImageField);
			#endregion

			#region Out_4
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField out_4ImageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_4");
			out_4ImageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBLimitShapeOut_4DefaultImage"));
			shapeFields.Add(out_4ImageField);
			#endregion

			#region Out_5
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField out_5ImageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_5");
			out_5ImageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBLimitShapeOut_5DefaultImage"));
			shapeFields.Add(out_5ImageField);
			#endregion
		}
		#endregion

		#region InitializeDecorators
		/// <summary>
		/// Initializes decorator overrides. Override not okay, changes to assignments will use ids from base.
		/// </summary>
		protected override void InitializeDecorators(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields, global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
		{
			// Base decorators come first, then one decorator for each field added in
			// InitializeShapeFields.
			base.InitializeDecorators(shapeFields, decorators);
			// FindShapeField looks the field up by its name, so these strings must equal the names
			// given to the TextField and ImageField constructors; function name sits 0.3 in from
			// the top-left corner.
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator functionNameDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "FunctionName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3, 0));
			decorators.Add(functionNameDecorator);
			// Instance name shares the function name's x of 0.3 and sits 0.15 lower, placing it
			// directly under the function name.
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator instanceNameDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "InstanceName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3, 0.15));
			decorators.Add(instanceNameDecorator);
			// The icon uses PointD.Empty, a zero offset, so it sits in the very top-left corner,
			// left of the two text fields at x 0.3.
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator fbIconDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "fbIcon"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(fbIconDecorator);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator innerBlockDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "innerBlock"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.28, 0.3));
			decorators.Add(innerBlockDecorator);
			// The order number is the one decorator anchored to the top-right corner, with zero
			// offset.
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator orderOfExecutionNumberDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopRight, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(orderOfExecutionNumberDecorator);
			// Out_0 and Out_1 both sit at (1.36, 1.05), so their images are drawn on top of each
			// other; moving one offset separates them.
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator out_0Decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_0"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.36, 1.05));
			decorators.Add(out_0Decorator);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator out_1Decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_1"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.36, 1.05));
			decorators.Add(out_1Decorator);
			// Out_2 and Out_3 share (1.36, 1.32), 0.27 below the first pair.
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator out_2Decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_2"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.36, 1.32));
			decorators.Add(out_2Decorator);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator out_3Decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_3"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.36, 1.32));
			decorators.Add(out_3Decorator);
			// Out_4 and Out_5 share (1.36, 1.59), another 0.27 down, keeping an even spacing of
			// 0.27 between the three pairs.
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator out_4Decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_4"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.36, 1.59));
			decorators.Add(out_4Decorator);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator out_5Decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_5"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.36, 1.59));
			decorators.Add(out_5Decorator);
		}
		#endregion
		#region Hosted decorators postionning code
		/// <summary>
		/// Override this method to position hosted shapes of decorators requiring a host.
		/// </summary>
		/// <param name="fixupState"></param>
		/// <param name="iteration"></param>
		/// <param name="createdDuringViewFixup"></param>
		public override void OnBoundsFixup(global::Microsoft.VisualStudio.Modeling.Diagrams.BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			// The base fixup runs before any hosted shapes are moved.
			base.OnBoundsFixup (fixupState, iteration, createdDuringViewFixup);
			// Hosted shapes are repositioned only on the first fixup pass, iteration 0, so later
			// passes do not move them again.
			if (iteration == 0)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in Decorators)
				{
					if (decorator.RequiresHost)
					{
						// Each decorator that requires a host fetches its host shape for this
						// instance and moves it; this pairs with the ConfigureHostShape call in
						// OnInitialize.
						decorator.RepositionHostShape(decorator.GetHostShape(this));
					}
				}
			}
		}
		#endregion
		#region Get default image
		/// <summary>
		/// Get the shape's default image.
		/// </summary>
		protected override global::System.Drawing.Image Image
		{
			get
			{
				// The image is fetched from the resource manager and converted on every read;
				// nothing here caches it.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBLimitShapeImage"));
			}
		}
		#endregion
	}
}
