/*
 * Provides the diagram look of two function-block shapes, FBRsShape and FBSrShape, each as an
 * abstract base class deriving from FunctionBlockShape. The two classes set the same size, fonts,
 * fields and decorator positions, and differ only in the resource keys they load images and
 * default texts from. Each class keeps its style set, shape field list and decorator list in
 * static fields, built on first read and then shared by every instance of that class. OnInitialize
 * reads Decorators, so the first shape of a class to initialize builds that class's decorator
 * list. FindFBRsShapeDecorator and FindFBSrShapeDecorator return null until then.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	#region DiagramShapes

	#region FBRsShape DomainClass

	#region FBRsShapeBase

	/// <summary>
	/// DomainClass FBRsShapeBase
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBRsShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBRsShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectId("61a3ddbf-fee7-4d8f-b26c-b4d7773d9daa")]
	public abstract class FBRsShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockShape
	{
		#region Constructor, domain class Id

		/// <summary>
		/// FBRsShape domain class id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0x61a3ddbf, 0xfee7, 0x4d8f, 0xb2, 0x6c, 0xb4, 0xd7, 0x77, 0x3d, 0x9d, 0xaa);
		
		/// <summary>
		/// FBRsShapeBase Constructor. Can be protected as this class is abstract
		/// </summary>
		protected FBRsShapeBase( global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion
		
		#region Style set properties
		/// <summary>
		/// Static, so one style set serves every FBRsShapeBase instance and subclass; it stays null
		/// until ClassStyleSet is first read.
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet = null;
		/// <summary>
		/// FBRsShapeBase StyleSet
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				// CreateClassStyleSet is called only while the cached field is still null, so in
				// normal use it runs once and later reads from any instance return the same
				// object.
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
		/// Shared field list for all FBRsShapeBase shapes; the ShapeFields getter fills it lazily
		/// and it stays null until then.
		/// </summary>
		private static IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields = null;
		/// <summary>
		/// Gets the ShapeFields for FBRsShapeBase.
		/// </summary>
		public override IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
		{
			get
			{
				// The list is made on first read only and every later shape of this class reuses
				// it, so an edit to one field descriptor affects all shapes of this class.
				if (shapeFields == null)
				{
					shapeFields = CreateShapeFields();
				}
				return shapeFields;
			}
		}
		#endregion
		
		#region Decorators
		/// <summary>
		/// Shared decorator list, null until the Decorators getter first runs;
		/// FindFBRsShapeDecorator treats that null as "nothing built yet".
		/// </summary>
		private static IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators = null;
		/// <summary>
		/// Event which is raised when Decorators are initialized.
		/// Note: this event should be subscribed before calling the Decorators property.
		/// </summary>
		public static event EventHandler DecoratorsInitialized;

		/// <summary>
		/// Gets the Decorators for FBRsShapeBase.
		/// </summary>
		public override IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				// Only the read that finds the field null builds the list and raises
				// DecoratorsInitialized, so the event fires once for the class while the static
				// list lives, and handlers attached afterwards are never called.
				if (decorators == null)
				{
					decorators = CreateDecorators();
					
					if (DecoratorsInitialized != null)
					{
						// The sender is whichever shape happened to read Decorators first, so it
						// identifies no particular shape of interest.
						DecoratorsInitialized(this, EventArgs.Empty);
					}
				}
				// Every caller gets the same shared list object.
				return decorators;
			}
		}
		
		/// <summary>
		/// Returns the StyleSet specific decorator that matches decoratorName.
		/// </summary>
		/// <param name="decoratorName">Valid decorator names: fbIcon, FunctionName, InstanceName, OrderOfExecutionNumber, innerBlock, Out_0, Out_1.</param>
		/// <returns>A decorator if it exists, otherwise null.</returns>
		public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindFBRsShapeDecorator(string decoratorName)
		{
			// Reading the static field directly, not the Decorators property, means this lookup
			// never triggers creation. Before any shape of this class has read Decorators, for
			// example in OnInitialize, the answer is null for every name.
			if (decorators == null)
			{
				return null;
			}
			
			// The search runs against the list shared by all FBRsShapeBase shapes, so a decorator
			// found here is the one every such shape uses.
			return FindDecorator(decorators, decoratorName);
		}
		#endregion
		
		/// <summary>
		/// Runs the base initialization first, then lets decorators that need a host shape
		/// configure themselves against this instance. Reading this.Decorators here is what builds
		/// the shared decorator list the first time a shape of this class initializes.
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize();
			foreach (Decorator decorator in this.Decorators)
			{
				// Only decorators reporting RequiresHost are configured; the others are left
				// untouched.
				if (decorator.RequiresHost)
				{
					// ConfigureHostShape receives each new shape in turn, while the decorator
					// object itself stays the one shared instance.
					decorator.ConfigureHostShape(this);
				}
			}
		}
		
		#region Default Size
		
		/// <summary>
		/// Gets the default size in meters of FBRsShapeBase.
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD DefaultSize
		{
			get
			{
				// A new SizeD on each read, 2.75 wide by 1.85 high. The decorator offsets in
				// InitializeDecorators, such as the outputs at 1.35 across and 0.85 down, put
				// their top-left corners inside this box.
				return new global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD(2.75, 1.85);
			}
		}
		#endregion
		
		#region InitializeResources
		/// <summary>
		/// Style Resource Initialization method for FBRsShapeBase.
		/// Registers DiagramFont, DiagramColor and DiagramPen resources, and DiagramBrush styles for this class.
		/// Override or extend this function to override the default values for this shape class.
		/// </summary>
		protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			// Base resources are registered first, so the two fonts below are added after whatever
			// FunctionBlockShape registers.
			base.InitializeResources(classStyleSet);

			global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings fontStyleSetResource;
			fontStyleSetResource = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			fontStyleSetResource.Style = global::System.Drawing.FontStyle.Bold;
			// 0.11111111 equals 8/72 and the later 0.125 equals 9/72, matching the 8 and 9 in the
			// resource ids ShapeTextBold8 and ShapeTextRegular9.
			fontStyleSetResource.Size = 0.11111111f;
			// Registers the bold font under ShapeTextBold8, based on the ShapeText diagram font.
			// The FunctionName text field selects it through an identical StyleSetResourceId, so
			// the two names must stay in step.
			classStyleSet.AddFont(new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextBold8"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontStyleSetResource);
			fontStyleSetResource = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			fontStyleSetResource.Style = global::System.Drawing.FontStyle.Regular;
			fontStyleSetResource.Size = 0.125f;
			// ShapeTextRegular9 is the font that InstanceName and OrderOfExecutionNumber ask for
			// by id in InitializeShapeFields.
			classStyleSet.AddFont(new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextRegular9"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontStyleSetResource);
		}
		#endregion
		
		#region InitializeShapeFields
		/// <summary>
		/// Create and initialize the shape field descriptors.
		/// </summary>
		protected override void InitializeShapeFields(IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
		{
			// The base fields go in first, so this class's seven fields follow whatever
			// FunctionBlockShape contributes in the same shared list.
			base.InitializeShapeFields(shapeFields);
			
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField;
			imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("fbIcon");
			// The default image comes from the domain model's resource manager under an
			// FBRs-specific key, and the key text must match the resource name exactly.
			imageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBRsShapefbIconDefaultImage"));
			// The field name given to the constructor, here fbIcon, is what InitializeDecorators
			// passes to FindShapeField, so renaming a field means renaming that lookup too.
			shapeFields.Add(imageField);
			
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textField;
			textField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("FunctionName");
			// Default text is read from resources when the shared list is built, so it is loaded
			// once per class, not once per shape.
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBRsShapeFunctionNameDefaultText");
			// The three text fields share the same settings: focusable and auto-sized, never
			// narrower than one character or shorter than one line, and marked invisible to
			// accessibility clients. Only the default text and the font differ between them.
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			// Must be the same id registered in InitializeResources; the function name is the only
			// field set in the bold font.
			textField.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextBold8");
			shapeFields.Add(textField);
			textField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("InstanceName");
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBRsShapeInstanceNameDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			// The instance name uses the regular font registered under ShapeTextRegular9.
			textField.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextRegular9");
			shapeFields.Add(textField);
			// Third and last text field. InitializeDecorators anchors it to the inner top right,
			// while the other fields are all anchored top left.
			textField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("OrderOfExecutionNumber");
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBRsShapeOrderOfExecutionNumberDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			textField.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextRegular9");
			shapeFields.Add(textField);
			// The remaining three fields are images; innerBlock, Out_0 and Out_1 each load their
			// own keyed resource.
			imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("innerBlock");
			imageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBRsShapeinnerBlockDefaultImage"));
			shapeFields.Add(imageField);
			imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_0");
			imageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBRsShapeOut_0DefaultImage"));
			shapeFields.Add(imageField);
			// Out_1 is the seventh and final field added by this class, and the decorator list
			// later finds it by this name.
			imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_1");
			imageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBRsShapeOut_1DefaultImage"));
			shapeFields.Add(imageField);
		}
		#endregion
		
		#region InitializeDecorators
		/// <summary>
		/// Create and initialize the Decorator descriptors.
		/// </summary>
		protected override void InitializeDecorators(IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields, IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
		{
			// Base decorators come first, and the new ones are appended after them in the order
			// listed here.
			base.InitializeDecorators(shapeFields, decorators);
			
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator;
			// fbIcon sits flush in the inner top-left corner with no offset; the next two text
			// decorators sit 0.3 to its right.
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "fbIcon"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(decorator);
			// FunctionName starts 0.3 across from the top-left corner with no vertical offset.
			// InstanceName below uses the same 0.3 across but 0.15 down, so the two names stack in
			// one column.
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "FunctionName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3, 0d));
			decorators.Add(decorator);
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "InstanceName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3, 0.15));
			decorators.Add(decorator);
			// OrderOfExecutionNumber is anchored to the inner top-right corner with an empty
			// offset, so its position is measured from the right edge instead of the left.
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopRight, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(decorator);
			// innerBlock sits 0.5 across and 0.6 down from the top-left corner.
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "innerBlock"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.5, 0.6));
			decorators.Add(decorator);
			// Out_0 and Out_1 are given the identical offset of 1.35 across and 0.85 down, so both
			// images occupy the same spot.
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_0"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.35, 0.85));
			decorators.Add(decorator);
			// Same anchor and offset as Out_0; nothing here separates the two outputs by position.
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_1"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.35, 0.85));
			decorators.Add(decorator);
		}
		#endregion
		
		#region Image
		/// <summary>
		/// Image for FBRsShapeBase.
		/// </summary>
		protected override global::System.Drawing.Image Image
		{
			get
			{
				// Not cached: each read asks the resource manager for the FBRsShapeImage entry and
				// converts it with ImageHelper.GetImage.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBRsShapeImage"));
			}
		}
		#endregion
	}
	#endregion
	#endregion

	#region FBSrShape DomainClass

	#region FBSrShapeBase

	/// <summary>
	/// DomainClass FBSrShapeBase
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSrShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSrShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectId("d294eec3-85ba-4501-86ed-758eab2fab97")]
	public abstract class FBSrShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockShape
	{
		#region Constructor, domain class Id

		/// <summary>
		/// FBSrShape domain class id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0xd294eec3, 0x85ba, 0x4501, 0x86, 0xed, 0x75, 0x8e, 0xab, 0x2f, 0xab, 0x97);
		
		/// <summary>
		/// FBSrShapeBase Constructor. Can be protected as this class is abstract
		/// </summary>
		protected FBSrShapeBase( global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion
		
		#region Style set properties
		/// <summary>
		/// This static is separate from FBRsShapeBase's field of the same name, because
		/// FBSrShapeBase derives from FunctionBlockShape on its own; the two shape kinds never
		/// share a style set.
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet = null;
		/// <summary>
		/// FBSrShapeBase StyleSet
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				// Same lazy pattern as in FBRsShapeBase: the style set is created only while this
				// class's cache is null and is then reused by every FBSr shape.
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
		/// FBSr shapes get their own field list, built through CreateShapeFields on first read and
		/// reused by each instance.
		/// </summary>
		private static IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields = null;
		/// <summary>
		/// Gets the ShapeFields for FBSrShapeBase.
		/// </summary>
		public override IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
		{
			get
			{
				if (shapeFields == null)
				{
					shapeFields = CreateShapeFields();
				}
				return shapeFields;
			}
		}
		#endregion
		
		#region Decorators
		/// <summary>
		/// Decorator list for FBSr shapes only, null until this class's Decorators getter first
		/// runs.
		/// </summary>
		private static IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators = null;
		/// <summary>
		/// Event which is raised when Decorators are initialized.
		/// Note: this event should be subscribed before calling the Decorators property.
		/// </summary>
		public static event EventHandler DecoratorsInitialized;

		/// <summary>
		/// Gets the Decorators for FBSrShapeBase.
		/// </summary>
		public override IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				// The first read builds the list and fires this class's own DecoratorsInitialized
				// event; a handler on FBRsShapeBase.DecoratorsInitialized does not see it.
				if (decorators == null)
				{
					decorators = CreateDecorators();
					
					if (DecoratorsInitialized != null)
					{
						// Raised only once, with the first reading shape as sender, so a handler
						// attached later never sees it.
						DecoratorsInitialized(this, EventArgs.Empty);
					}
				}
				return decorators;
			}
		}
		
		/// <summary>
		/// Returns the StyleSet specific decorator that matches decoratorName.
		/// </summary>
		/// <param name="decoratorName">Valid decorator names: fbIcon, FunctionName, InstanceName, OrderOfExecutionNumber, innerBlock, Out_0, Out_1.</param>
		/// <returns>A decorator if it exists, otherwise null.</returns>
		public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindFBSrShapeDecorator(string decoratorName)
		{
			// Reads the raw field, so the lookup cannot trigger creation. Until an FBSr shape has
			// read Decorators, this returns null for every name, even when FBRs shapes already
			// exist.
			if (decorators == null)
			{
				return null;
			}
			
			return FindDecorator(decorators, decoratorName);
		}
		#endregion
		
		/// <summary>
		/// Same order as in FBRsShapeBase: base initialization, then host configuration for
		/// decorators that require it, which also forces the shared list to be built.
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize();
			foreach (Decorator decorator in this.Decorators)
			{
				if (decorator.RequiresHost)
				{
					// Each initialized shape is passed to ConfigureHostShape on the shared
					// decorator.
					decorator.ConfigureHostShape(this);
				}
			}
		}
		
		#region Default Size
		
		/// <summary>
		/// Gets the default size in meters of FBSrShapeBase.
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD DefaultSize
		{
			get
			{
				// Same default of 2.75 by 1.85 as FBRsShapeBase, so the two shape kinds start at
				// one size.
				return new global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD(2.75, 1.85);
			}
		}
		#endregion
		
		#region InitializeResources
		/// <summary>
		/// Style Resource Initialization method for FBSrShapeBase.
		/// Registers DiagramFont, DiagramColor and DiagramPen resources, and DiagramBrush styles for this class.
		/// Override or extend this function to override the default values for this shape class.
		/// </summary>
		protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			// Calls the base first, so FunctionBlockShape's resources are in place before the two
			// fonts are added to this class's own style set.
			base.InitializeResources(classStyleSet);

			global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings fontStyleSetResource;
			fontStyleSetResource = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			fontStyleSetResource.Style = global::System.Drawing.FontStyle.Bold;
			fontStyleSetResource.Size = 0.11111111f;
			// These font ids and sizes repeat those of FBRsShapeBase but go into the separate FBSr
			// style set, so changing one class's fonts leaves the other's alone.
			classStyleSet.AddFont(new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextBold8"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontStyleSetResource);
			fontStyleSetResource = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			fontStyleSetResource.Style = global::System.Drawing.FontStyle.Regular;
			fontStyleSetResource.Size = 0.125f;
			classStyleSet.AddFont(new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextRegular9"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontStyleSetResource);
		}
		#endregion
		
		#region InitializeShapeFields
		/// <summary>
		/// Create and initialize the shape field descriptors.
		/// </summary>
		protected override void InitializeShapeFields(IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
		{
			// Base fields first, then the same seven fields as FBRsShapeBase with FBSrShape
			// resource keys.
			base.InitializeShapeFields(shapeFields);
			
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField;
			imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("fbIcon");
			// Resource keys here are prefixed FBSrShape; code copied from FBRsShapeBase without
			// changing the prefix would load the other block's images and texts.
			imageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSrShapefbIconDefaultImage"));
			shapeFields.Add(imageField);
			
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textField;
			textField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("FunctionName");
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBSrShapeFunctionNameDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			// The bold font id must match the one added in this class's InitializeResources.
			textField.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextBold8");
			shapeFields.Add(textField);
			textField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("InstanceName");
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBSrShapeInstanceNameDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			textField.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextRegular9");
			shapeFields.Add(textField);
			textField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("OrderOfExecutionNumber");
			// The default text for the execution order number comes from this class's own resource
			// key.
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBSrShapeOrderOfExecutionNumberDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			textField.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextRegular9");
			shapeFields.Add(textField);
			imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("innerBlock");
			imageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSrShapeinnerBlockDefaultImage"));
			shapeFields.Add(imageField);
			imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_0");
			imageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSrShapeOut_0DefaultImage"));
			shapeFields.Add(imageField);
			// Out_1 closes the list, and its name must agree with the lookup in
			// InitializeDecorators.
			imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_1");
			imageField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSrShapeOut_1DefaultImage"));
			shapeFields.Add(imageField);
		}
		#endregion
		
		#region InitializeDecorators
		/// <summary>
		/// Create and initialize the Decorator descriptors.
		/// </summary>
		protected override void InitializeDecorators(IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields, IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
		{
			// Base decorators are kept, and these seven are appended after them.
			base.InitializeDecorators(shapeFields, decorators);
			
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator;
			// Same anchors and offsets as in FBRsShapeBase, so both shape kinds lay out their
			// icon, names, number and images identically.
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "fbIcon"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(decorator);
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "FunctionName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3, 0d));
			decorators.Add(decorator);
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "InstanceName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3, 0.15));
			decorators.Add(decorator);
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopRight, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(decorator);
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "innerBlock"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.5, 0.6));
			decorators.Add(decorator);
			// As in the FBRs layout, Out_0 and Out_1 share the offset of 1.35 across and 0.85
			// down.
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_0"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.35, 0.85));
			decorators.Add(decorator);
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_1"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.35, 0.85));
			decorators.Add(decorator);
		}
		#endregion
		
		#region Image
		/// <summary>
		/// Image for FBSrShapeBase.
		/// </summary>
		protected override global::System.Drawing.Image Image
		{
			get
			{
				// Read fresh from resources on each access under the FBSrShapeImage key; no result
				// is stored.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSrShapeImage"));
			}
		}
		#endregion
	}
	#endregion
	#endregion
	#endregion
}
