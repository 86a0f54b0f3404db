/*
 * Builds the diagram shape for a counter function block: a style set with two extra fonts, a fixed
 * set of text and image fields, and decorators that place each field inside the shape. The style
 * set, field list and decorator list are each created on first access and kept in static fields,
 * so all instances of this type share them. Decorators are built after the fields because each one
 * looks up its field by name in the finished field list. OnInitialize then hands each decorator
 * that needs a host shape to the new instance. Default texts, images and the toolbox icon all come
 * from the domain model's resource manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Resources;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using MSD = Microsoft.VisualStudio.Modeling.Diagrams;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region FBCounterShapeBase

	/// <summary>
	/// Graphical shape for representing a Function Block Counter
	/// </summary>
	[DomainObjectId("f6f6543e-c885-470a-b874-084e0c892dbd")]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounterShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBCounterShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	public abstract partial class FBCounterShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockShape
	{

		#region Constructors, etc.
		/// <summary>
		/// FBCounterShape domain class id.
		/// </summary>
		public static readonly new Guid DomainClassId = new Guid(0xf6f6543e, 0xc885, 0x470a, 0xb8, 0x74, 0x08, 0x4e, 0x0c, 0x89, 0x2d, 0xbd);
		
		
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="partition">Partition where this element should be created.</param>
		/// <param name="propertyAssignments">Initial property values for the element.</param>
		protected FBCounterShapeBase(Partition partition, PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments)
		{
		}		
		#endregion // Constructors, etc.
		#region Shape overrides
		/// <summary>
		/// Per-type style set, null until ClassStyleSet is first read and then reused by every
		/// instance.
		/// </summary>
		private static MSD.StyleSet classStyleSet;
		
		/// <summary>
		/// The StyleSet associated with this shape type.
		/// </summary>
		protected override MSD.StyleSet ClassStyleSet
		{
			get
			{
				// The static is copied into a local so that the value tested for null is the same
				// value returned.
				MSD.StyleSet result = classStyleSet;
				if (result == null)
				{
					// Created only on the first read; later reads return the stored set, so font
					// changes made in InitializeResources take effect only when a new set is
					// created.
					classStyleSet = result = CreateClassStyleSet();
				}
				return result;
			}
		}

		
		/// <summary>
		/// Shared field list for the type; stays null until ShapeFields is first read.
		/// </summary>
		private static System.Collections.Generic.IList<MSD.ShapeField> shapeFields;

		/// <summary>
		/// Retrieve a list of shape fields for this shape type. The fields are attached to
		/// a shape instance in the order in which they are returned from this method.
		/// </summary>
		public override System.Collections.Generic.IList<MSD.ShapeField> ShapeFields
		{
			get
			{
				System.Collections.Generic.IList<MSD.ShapeField> result = shapeFields;
				if (result == null)
				{
					// Built once and cached, so fields keep the order in which
					// InitializeShapeFields adds them for every later caller.
					shapeFields = result = base.CreateShapeFields();
				}
				return result;
			}
		}
		
		/// <summary>
		/// Shared decorator list. FindFBCounterShapeDecorator returns null while this is still
		/// unset.
		/// </summary>
		private static System.Collections.Generic.IList<MSD.Decorator> decorators;
		
		/// <summary>
		/// Returns an IList of the decorators for this shape type.
		/// </summary>
		public override System.Collections.Generic.IList<MSD.Decorator> Decorators
		{
			get
			{
			    System.Collections.Generic.IList<MSD.Decorator> decs = decorators;
			    if (decs == null)
			    {
			        // Only the first read creates the list; later reads return the cached list
			        // without raising the event again.
			        decorators = decs = CreateDecorators();
			        // The handler is copied to a local so that an unsubscribe between the null
			        // test and the call cannot turn the call into a null invocation.
			        EventHandler handler = DecoratorsInitialized;
			        if (handler != null) handler(this, EventArgs.Empty);
			    }
			    return decs;
			}
		}

		/// <summary>
		/// Find a shape decorator for this shape type.
		/// </summary>
		/// <param name="decoratorName">The name of the decorator to retrieve.</param>
		public static MSD.Decorator FindFBCounterShapeDecorator(string decoratorName)
		{
			// Returns null until some instance has read Decorators, because only that getter fills
			// the static list. The name must match one of the field names used in
			// InitializeDecorators.
			return decorators != null ? FindDecorator(decorators, decoratorName) : null;
		}
		/// <summary>
		/// Initialize this instance.
		/// </summary>
		public override void OnInitialize()
		{
			// The base class initializes first. After that, reading Decorators may build the
			// shared list and raise DecoratorsInitialized if this is the first instance.
			base.OnInitialize();
			foreach (MSD.Decorator decorator in this.Decorators)
			{
				// Decorators without a host shape need no per-instance setup and are skipped.
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}

		/// <summary>
		/// An event that clients can use to be notified whenever the
		/// elements of the Decorators collection change.
		/// </summary>
		public static event EventHandler DecoratorsInitialized;
		
		/// <summary>
		/// The default size for a shape of this type.
		/// </summary>
		public override SizeD DefaultSize
		{
			get
			{
				// New shapes are 3.35 units wide and 3 units high in diagram world coordinates.
				// The decorator offsets below are measured in the same units.
				return new SizeD(3.35, 3);
			}
		}
		#region Customize appearance
		/// <summary>
		/// Initialize the StyleSet resources used by this shape.
		/// </summary>
		/// <param name="classStyleSet"></param>
		protected override void InitializeResources(StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			FontSettings fontSettings = new FontSettings();
			fontSettings.Style = FontStyle.Bold;
			// The size is given as points over 72 points per inch. For example, 8/72 is about
			// 0.111 and 9/72 is 0.125 in diagram units.
			fontSettings.Size = 8/72.0f;
			// The text fields below refer to these resource ids by their name strings, so a rename
			// here must be repeated in their DefaultFontId.
			classStyleSet.AddFont(new StyleSetResourceId("", "ShapeTextBold8"), DiagramFonts.ShapeText, fontSettings);
			fontSettings = new FontSettings();
			fontSettings.Style = FontStyle.Regular;
			fontSettings.Size = 9/72.0f;
			// A new FontSettings object is used for the second font so that it does not share the
			// bold style or the 8-point size set above.
			classStyleSet.AddFont(new StyleSetResourceId("", "ShapeTextRegular9"), DiagramFonts.ShapeText, fontSettings);
		}
		#endregion
		#region ShapeField definitions
		/// <summary>
		/// Initialize the fields on this shape.
		/// </summary>
		/// <param name="shapeFields">IList for adding fields.</param>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			// Base-class fields are added first, so this type's fields follow them in the list.
			base.InitializeShapeFields(shapeFields);
			MSD.TextField textField;
			MSD.ImageField imageField;

			
			// FunctionName
			textField = new TextField("FunctionName");
			// The default text is looked up by key in the domain model's resource manager, not
			// written in code.
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBCounterShapeFunctionNameDefaultText");
			// Text fields are focusable and auto-sized, with a minimum of one line high and one
			// character wide, so an empty text still takes up space.
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			// Screen readers see these text fields as invisible.
			textField.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
			// Uses the bold 8-point font registered in InitializeResources.
			textField.DefaultFontId = new StyleSetResourceId("", "ShapeTextBold8");
			shapeFields.Add(textField);

			
			// InstanceName
			textField = new TextField("InstanceName");
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBCounterShapeInstanceNameDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
			textField.DefaultFontId = new StyleSetResourceId("", "ShapeTextRegular9");
			shapeFields.Add(textField);

			
			// fbIcon
			imageField = new ImageField("fbIcon");
			// The resource object is converted to an Image by ImageHelper.
			imageField.DefaultImage = Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCounterShapefbIconDefaultImage"));
			shapeFields.Add(imageField);

			
			// InnerBlock
			imageField = new ImageField("InnerBlock");
			// Draws an image inside the block. Its decorator offsets it by (0.28, 0.3) from the
			// top-left corner.
			imageField.DefaultImage = Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCounterShapeInnerBlockDefaultImage"));
			shapeFields.Add(imageField);

			
			// Out_0
			imageField = new ImageField("Out_0");
			imageField.DefaultImage = Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCounterShapeOut_0DefaultImage"));
			shapeFields.Add(imageField);

			
			// Out_1
			imageField = new ImageField("Out_1");
			imageField.DefaultImage = Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCounterShapeOut_1DefaultImage"));
			shapeFields.Add(imageField);

			
			// OrderOfExecutionNumber
			textField = new TextField("OrderOfExecutionNumber");
			// The execution-order text uses the regular 9-point font. Its decorator places it at
			// the inner top right with no offset.
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBCounterShapeOrderOfExecutionNumberDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
			textField.DefaultFontId = new StyleSetResourceId("", "ShapeTextRegular9");
			shapeFields.Add(textField);

			
			// Out_2
			imageField = new ImageField("Out_2");
			imageField.DefaultImage = Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCounterShapeOut_2DefaultImage"));
			shapeFields.Add(imageField);

			
			// Out_3
			imageField = new ImageField("Out_3");
			imageField.DefaultImage = Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCounterShapeOut_3DefaultImage"));
			shapeFields.Add(imageField);

			
			// Out_4
			imageField = new ImageField("Out_4");
			imageField.DefaultImage = Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCounterShapeOut_4DefaultImage"));
			shapeFields.Add(imageField);

			
			// Out_5
			imageField = new ImageField("Out_5");
			imageField.DefaultImage = Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCounterShapeOut_5DefaultImage"));
			shapeFields.Add(imageField);
		}
		#endregion
		#region Decorator definitions
		/// <summary>
		/// Initialize decorators on this shape.
		/// </summary>
		/// <param name="shapeFields">The already-initialized shape fields.</param>
		/// <param name="decorators">IList for adding decorators.</param>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			// Base decorators are added first. Each FindShapeField call below looks up a field by
			// the name it was given in InitializeShapeFields.
			base.InitializeDecorators(shapeFields, decorators);
			
			// FunctionName
			ShapeDecorator functionNameShapeDecorator = new ShapeDecorator(
			    FindShapeField(shapeFields, "FunctionName"),
			    ShapeDecoratorPosition.InnerTopLeft,
			    new PointD(0.3, 0));
			// Anchored at the inner top left and shifted 0.3 units right. The instance name below
			// shares that x offset and sits 0.15 units lower.
			decorators.Add(functionNameShapeDecorator);

			// InstanceName
			ShapeDecorator instanceNameShapeDecorator = new ShapeDecorator(
			    FindShapeField(shapeFields, "InstanceName"),
			    ShapeDecoratorPosition.InnerTopLeft,
			    new PointD(0.3, 0.15));
			decorators.Add(instanceNameShapeDecorator);

			// fbIcon
			ShapeDecorator fbIconShapeDecorator = new ShapeDecorator(
			    FindShapeField(shapeFields, "fbIcon"),
			    ShapeDecoratorPosition.InnerTopLeft,
			    PointD.Empty);
			// PointD.Empty gives no offset, so the icon sits flush in the top-left corner.
			decorators.Add(fbIconShapeDecorator);

			// InnerBlock
			ShapeDecorator innerBlockShapeDecorator = new ShapeDecorator(
			    FindShapeField(shapeFields, "InnerBlock"),
			    ShapeDecoratorPosition.InnerTopLeft,
			    new PointD(0.28, 0.3));
			decorators.Add(innerBlockShapeDecorator);

			// Out_0
			ShapeDecorator out_0ShapeDecorator = new ShapeDecorator(
			    FindShapeField(shapeFields, "Out_0"),
			    ShapeDecoratorPosition.InnerTopLeft,
			    new PointD(1.36, 1.05));
			// Out_0 and Out_1 use the same offset (1.36, 1.05), so both images are drawn at the
			// same spot.
			decorators.Add(out_0ShapeDecorator);

			// Out_1
			ShapeDecorator out_1ShapeDecorator = new ShapeDecorator(
			    FindShapeField(shapeFields, "Out_1"),
			    ShapeDecoratorPosition.InnerTopLeft,
			    new PointD(1.36, 1.05));
			// Same position as Out_0. Where both are visible, the later decorator in the list is
			// the one added after it.
			decorators.Add(out_1ShapeDecorator);

			// OrderOfExecutionNumber
			ShapeDecorator orderOfExecutionNumberShapeDecorator = new ShapeDecorator(
			    FindShapeField(shapeFields, "OrderOfExecutionNumber"),
			    ShapeDecoratorPosition.InnerTopRight,
			    PointD.Empty);
			decorators.Add(orderOfExecutionNumberShapeDecorator);

			// Out_2
			ShapeDecorator out_2ShapeDecorator = new ShapeDecorator(
			    FindShapeField(shapeFields, "Out_2"),
			    ShapeDecoratorPosition.InnerTopLeft,
			    new PointD(1.36, 1.32));
			// Out_2 and Out_3 share the offset (1.36, 1.32), which is 0.27 below the first pair.
			decorators.Add(out_2ShapeDecorator);

			// Out_3
			ShapeDecorator out_3ShapeDecorator = new ShapeDecorator(
			    FindShapeField(shapeFields, "Out_3"),
			    ShapeDecoratorPosition.InnerTopLeft,
			    new PointD(1.36, 1.32));
			decorators.Add(out_3ShapeDecorator);

			// Out_4
			ShapeDecorator out_4ShapeDecorator = new ShapeDecorator(
			    FindShapeField(shapeFields, "Out_4"),
			    ShapeDecoratorPosition.InnerTopLeft,
			    new PointD(1.36, 1.59));
			// Out_4 and Out_5 share the offset (1.36, 1.59), again 0.27 lower. Each of the three
			// pairs is spaced evenly down the same column.
			decorators.Add(out_4ShapeDecorator);

			// Out_5
			ShapeDecorator out_5ShapeDecorator = new ShapeDecorator(
			    FindShapeField(shapeFields, "Out_5"),
			    ShapeDecoratorPosition.InnerTopLeft,
			    new PointD(1.36, 1.59));
			decorators.Add(out_5ShapeDecorator);
		}
		#endregion
		#region Return Icon
		/// <summary>
		/// Image used to represent this class in the toolbox
		/// </summary>
		protected override Image Image
		{
			get
			{
				// The toolbox image is read from resources again on each access; it is not cached
				// like the fields and decorators.
				return Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBCounterShapeImage"));
			}
		}
		#endregion
		#endregion
	}
	#endregion // FBCounterShape
}
