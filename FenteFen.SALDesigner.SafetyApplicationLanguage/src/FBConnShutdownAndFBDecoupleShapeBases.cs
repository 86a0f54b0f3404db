#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using Drawing = System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	/// <summary>
	/// Shape class FBConnShutdownShapeBase; see <see cref="FBConnShutdownShape"/> for usage.
	/// </summary>
	[System.CLSCompliant(true)]
	[DomainObjectId("d6f6ad96-e8ba-4829-9b20-e1e1d42961cc")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdownShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBConnShutdownShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	public abstract class FBConnShutdownShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockShape {
		#region Constructor. OnInitialize()
		/// <summary>
		/// FBConnShutdownShapeBase Constructor. Used for instance creation via CreateElement rather than directly.
		/// </summary>
		protected FBConnShutdownShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments) {
		}
		
		/// <summary>
		/// Lets every decorator that requires a host attach itself to this shape.
		/// </summary>
		public override void OnInitialize() {
			// The base initialization runs first, so the shape is set up before any decorator is
			// attached to it as host.
			base.OnInitialize();
			// Decorators is a class-wide list, so reading it here also builds the list, and raises
			// DecoratorsInitialized, when this is the first shape of the class to be initialized.
			foreach (Decorator decorator in this.Decorators) {
				if (decorator.RequiresHost) {
					decorator.ConfigureHostShape(this);
				}
			}
		}
		
		#endregion
		
		#region Standard shape methods
		
		/// <summary>
		/// Gets the DomainClassId for this shape: 'd6f6ad96-e8ba-4829-9b20-e1e1d42961cc'.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0xd6f6ad96,0xe8ba,0x4829,0x9b,0x20,0xe1,0xe1,0xd4,0x29,0x61,0xcc);
		
		#endregion
		
		#region Styles and other resources
		/// <summary>
		/// The style set associated with this shape class.
		/// </summary>
		private static StyleSet classStyleSet;
		/// <summary>
		/// Gets the shared style set associated with this class.
		/// </summary>
		/// <value>A style set whose parent is the style set of the base shape.</value>
		protected override StyleSet ClassStyleSet {
			get {
				// The style set is static, so one instance is built on first access and shared by
				// every FBConnShutdownShape. Changes made to it after that affect all shapes of
				// the class.
				if (classStyleSet == null) {
					classStyleSet = CreateClassStyleSet();
				}
				
				return classStyleSet;
			}
		}
		
		
		/// <summary>
		/// Sets up the resources (such as fonts, pens, and brushes) used to paint this shape.
		/// </summary>
		/// <param name="classStyleSet">The style set associated with this shape class.</param>
		protected override void InitializeResources(StyleSet classStyleSet) {
			base.InitializeResources(classStyleSet);
			FontSettings fs;
			
			fs = new FontSettings();
			fs.Style = FontStyle.Bold;
			// Font sizes are in diagram units of inches, matching the "8" in the resource id: 8 pt
			// / 72 pt per inch = 0.11111111.
			fs.Size = 0.11111111F;
			// The fields below find this font by the id "ShapeTextBold8". The id and the font must
			// be renamed together.
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextBold8"), DiagramFonts.ShapeText, fs);
			
			fs = new FontSettings();
			fs.Style = FontStyle.Regular;
			// This is the 9 pt font: 9 / 72 = 0.125 inch.
			fs.Size = 0.125F;
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextRegular9"), DiagramFonts.ShapeText, fs);

		}
		#endregion
		
		#region ShapeFields
		/// <summary>
		/// An accessor for the ShapeFields
		/// </summary>
		private static IList<ShapeField> shapeFields;
		
		/// <summary>
		/// Gets a collection of ShapeField objects describing the ShapeFields
		/// for this shape.
		/// </summary>
		/// <value>A list of ShapeField objects.</value>
		public override IList<ShapeField> ShapeFields {
			get {
				// The field list is static and built once through CreateShapeFields, which calls
				// InitializeShapeFields. Every shape of this class then shares the same field
				// objects.
				if (shapeFields == null) {
					shapeFields = base.CreateShapeFields();
				}

				return shapeFields;
			}
		}

		
		/// <summary>
		/// Initializes the shape fields associated with this shape instance.
		/// </summary>
		/// <param name="shapeFields">List of shape fields for this shape</param>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields) {
			base.InitializeShapeFields(shapeFields);
			ImageField imageField;
			TextField textField;
			
			// Image Field: fbIcon
			imageField = new ImageField("fbIcon");
			// Each resource key is the shape name, then the field name, then "DefaultImage".
			// Renaming the shape or the field without renaming the resource entry breaks the
			// lookup.
			imageField.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBConnShutdownShapefbIconDefaultImage"));
			shapeFields.Add(imageField);
			
			// Text Field: FunctionName
			textField = new TextField("FunctionName");
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBConnShutdownShapeFunctionNameDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			// Keeps an auto-sized field at least one line high and one character wide, so an empty
			// label still leaves a target the user can focus and edit.
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			// These fields are reported to accessibility tools as invisible.
			textField.DefaultAccessibleState = (global::System.Windows.Forms.AccessibleStates.Invisible);
			// This id must match one added in InitializeResources.
			textField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextBold8");
			shapeFields.Add(textField);
			
			// Text Field: InstanceName
			textField = new TextField("InstanceName");
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBConnShutdownShapeInstanceNameDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField.DefaultAccessibleState = (global::System.Windows.Forms.AccessibleStates.Invisible);
			textField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(textField);
			
			// Text Field: OrderOfExecutionNumber
			textField = new TextField("OrderOfExecutionNumber");
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBConnShutdownShapeOrderOfExecutionNumberDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField.DefaultAccessibleState = (global::System.Windows.Forms.AccessibleStates.Invisible);
			textField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(textField);
			
			// Image Field: innerBlock
			imageField = new ImageField("innerBlock");
			imageField.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBConnShutdownShapeinnerBlockDefaultImage"));
			shapeFields.Add(imageField);
			
			// Image Field: Out_0
			imageField = new ImageField("Out_0");
			imageField.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBConnShutdownShapeOut_0DefaultImage"));
			shapeFields.Add(imageField);
			
			// Image Field: Out_1
			imageField = new ImageField("Out_1");
			imageField.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBConnShutdownShapeOut_1DefaultImage"));
			shapeFields.Add(imageField);
		}
		#endregion
		
		#region Decorators	

		/// <summary>
		/// Raised once the decorators of this class have been created.
		/// </summary>
		public static event EventHandler DecoratorsInitialized;

		/// <summary>
		/// An accessor for the decorators
		/// </summary>
		private static IList<Decorator> decorators;
		
		/// <summary>
		/// Gets a collection of Decorator objects describing the Decorators
		/// for this shape.
		/// </summary>
		/// <value>A list of Decorator objects.</value>
		public override IList<Decorator> Decorators {
			get {
				// The list is built only once per class. DecoratorsInitialized fires only on that
				// first build, with the first shape that asked as sender. Handlers added later are
				// never called for this class.
				if (decorators == null) {
					decorators = base.CreateDecorators();
					if (DecoratorsInitialized != null)
					{
						DecoratorsInitialized(this, EventArgs.Empty);
					}
				}

				return decorators;
			}
		}
		
		/// <summary>
		/// Find the decorator with the given name
		/// </summary>
		/// <param name="decoratorName">The name of the decorator to find.</param>
		/// <returns>The decorator with the given name.</returns>
		public static Decorator FindFBConnShutdownShapeDecorator(string decoratorName) {
			// Reads the static list without building it. Until some shape of this class has read
			// Decorators, this returns null for every name.
			IList<Decorator> decoratorsList = decorators;
			if (decoratorsList == null)
				return null;
			return ShapeElement.FindDecorator(decoratorsList, decoratorName);
		}

		/// <summary>
		/// Initializes the decorators associated with this shape instance.
		/// </summary>
		/// <param name="shapeFields">The shape fields in this shape instances.</param>
		/// <param name="decorators">The list of decorators to add to.</param>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators) {
			// Each decorator finds its field by the name given in InitializeShapeFields. A name
			// typed differently here does not match that field.
			base.InitializeDecorators(shapeFields, decorators);
			Decorator decorator;
			
			// ShapeDecorator for fbIcon
			decorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "fbIcon"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.NorthWest, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(decorator);
			
			// ShapeDecorator for FunctionName
			decorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "FunctionName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.NorthWest, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.299999999999999989,0));
			decorators.Add(decorator);
			
			// ShapeDecorator for InstanceName
			decorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "InstanceName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.NorthWest, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.299999999999999989,0.149999999999999994));
			decorators.Add(decorator);
			
			// ShapeDecorator for OrderOfExecutionNumber
			decorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.NorthEast, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(decorator);
			
			// ShapeDecorator for innerBlock
			decorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "innerBlock"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.NorthWest, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.5,0.600000000000000033));
			decorators.Add(decorator);
			
			// ShapeDecorator for Out_0
			decorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Out_0"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.NorthWest, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.35000000000000008,0.85));
			decorators.Add(decorator);
			
			// ShapeDecorator for Out_1
			decorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Out_1"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.NorthWest, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.35000000000000008,0.85));
			decorators.Add(decorator);
		}
		#endregion

		/// <summary>
		/// Get the image for the drawing a FBConnShutdownShape shape.
		/// </summary>
		protected override System.Drawing.Image Image {
			get {
				// The image is looked up from the resource manager on every read, not cached like
				// the style set or the field list.
				return ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBConnShutdownShapeImage"));
			}
		}
		
		#region Default Size
		/// <summary>
		/// Gets default size for shape
		/// </summary>
		/// <value>A SizeD containing the default width and height to use when laying out shapes of this class.</value>
		public override SizeD DefaultSize {
			get {
				// Width 3.35 by height 2.25 inches. The fixed decorator offsets assume roughly
				// this size, so shrinking it can push the output markers or the inner block past
				// the edge.
				return new SizeD(3.35, 2.25);
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Shape class FBDecoupleShapeBase; see <see cref="FBDecoupleShape"/> for usage.
	/// </summary>
	[System.CLSCompliant(true)]
	[DomainObjectId("defeb7e3-debb-4c67-ad0a-bd90f5d8b00b")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBDecoupleShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBDecoupleShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	public abstract class FBDecoupleShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockShape {
		#region Constructor. OnInitialize()
		/// <summary>
		/// FBDecoupleShapeBase Constructor. Used for instance creation via CreateElement rather than directly.
		/// </summary>
		protected FBDecoupleShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments) {
		}
		
		/// <summary>
		/// Lets every decorator that requires a host attach itself to this shape.
		/// </summary>
		public override void OnInitialize() {
			base.OnInitialize();
			// As in the other shape, the base initialization runs first. Reading Decorators may
			// build the class-wide list and raise DecoratorsInitialized once.
			foreach (Decorator decorator in this.Decorators) {
				if (decorator.RequiresHost) {
					decorator.ConfigureHostShape(this);
				}
			}
		}
		
		#endregion
		
		#region Standard shape methods
		
		/// <summary>
		/// Gets the DomainClassId for this shape: 'defeb7e3-debb-4c67-ad0a-bd90f5d8b00b'.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0xdefeb7e3,0xdebb,0x4c67,0xad,0x0a,0xbd,0x90,0xf5,0xd8,0xb0,0x0b);
		
		#endregion
		
		#region Styles and other resources
		/// <summary>
		/// The style set associated with this shape class.
		/// </summary>
		private static StyleSet classStyleSet;
		/// <summary>
		/// Gets the shared style set associated with this class.
		/// </summary>
		/// <value>A style set whose parent is the style set of the base shape.</value>
		protected override StyleSet ClassStyleSet {
			get {
				// This is static and separate from FBConnShutdownShapeBase's, so each shape class
				// builds and shares its own style set.
				if (classStyleSet == null) {
					classStyleSet = CreateClassStyleSet();
				}
				
				return classStyleSet;
			}
		}
		
		
		/// <summary>
		/// Sets up the resources (such as fonts, pens, and brushes) used to paint this shape.
		/// </summary>
		/// <param name="classStyleSet">The style set associated with this shape class.</param>
		protected override void InitializeResources(StyleSet classStyleSet) {
			base.InitializeResources(classStyleSet);
			FontSettings fs;
			
			fs = new FontSettings();
			fs.Style = FontStyle.Bold;
			// The size is 8 pt expressed in inches: 8 / 72 = 0.11111111.
			fs.Size = 0.11111111F;
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextBold8"), DiagramFonts.ShapeText, fs);
			
			fs = new FontSettings();
			fs.Style = FontStyle.Regular;
			fs.Size = 0.125F;
			// The size is 9 pt expressed in inches: 9 / 72 = 0.125.
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextRegular9"), DiagramFonts.ShapeText, fs);

		}
		#endregion
		
		#region ShapeFields
		/// <summary>
		/// An accessor for the ShapeFields
		/// </summary>
		private static IList<ShapeField> shapeFields;
		
		/// <summary>
		/// Gets a collection of ShapeField objects describing the ShapeFields
		/// for this shape.
		/// </summary>
		/// <value>A list of ShapeField objects.</value>
		public override IList<ShapeField> ShapeFields {
			get {
				if (shapeFields == null) {
					// Built once per class and shared by all FBDecoupleShape instances.
					shapeFields = base.CreateShapeFields();
				}

				return shapeFields;
			}
		}

		
		/// <summary>
		/// Initializes the shape fields associated with this shape instance.
		/// </summary>
		/// <param name="shapeFields">List of shape fields for this shape</param>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields) {
			base.InitializeShapeFields(shapeFields);
			ImageField imageField;
			TextField textField;
			
			// Image Field: fbIcon
			imageField = new ImageField("fbIcon");
			// The key follows the pattern shape name, field name, "DefaultImage". Renames must be
			// mirrored in the resources.
			imageField.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBDecoupleShapefbIconDefaultImage"));
			shapeFields.Add(imageField);
			
			// Text Field: FunctionName
			textField = new TextField("FunctionName");
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBDecoupleShapeFunctionNameDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField.DefaultAccessibleState = (global::System.Windows.Forms.AccessibleStates.Invisible);
			textField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextBold8");
			shapeFields.Add(textField);
			
			// Text Field: InstanceName
			textField = new TextField("InstanceName");
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBDecoupleShapeInstanceNameDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField.DefaultAccessibleState = (global::System.Windows.Forms.AccessibleStates.Invisible);
			textField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(textField);
			
			// Text Field: OrderOfExecutionNumber
			textField = new TextField("OrderOfExecutionNumber");
			textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBDecoupleShapeOrderOfExecutionNumberDefaultText");
			textField.DefaultFocusable = true;
			textField.DefaultAutoSize = true;
			textField.AnchoringBehavior.MinimumHeightInLines = 1;
			textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textField.DefaultAccessibleState = (global::System.Windows.Forms.AccessibleStates.Invisible);
			textField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(textField);
			
			// Image Field: innerBlock
			imageField = new ImageField("innerBlock");
			// This shape has no output marker fields, only the icon, the three texts and the inner
			// block.
			imageField.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBDecoupleShapeinnerBlockDefaultImage"));
			shapeFields.Add(imageField);
		}
		#endregion

		#region Decorators	

		/// <summary>
		/// Raised once the decorators of this class have been created.
		/// </summary>
		public static event EventHandler DecoratorsInitialized;

		/// <summary>
		/// An accessor for the decorators
		/// </summary>
		private static IList<Decorator> decorators;
		
		/// <summary>
		/// Gets a collection of Decorator objects describing the Decorators
		/// for this shape.
		/// </summary>
		/// <value>A list of Decorator objects.</value>
		public override IList<Decorator> Decorators {
			get {
				// DecoratorsInitialized is raised only when this list is first created.
				if (decorators == null) {
					decorators = base.CreateDecorators();
					if (DecoratorsInitialized != null)
					{
						DecoratorsInitialized(this, EventArgs.Empty);
					}
				}

				return decorators;
			}
		}
		
		/// <summary>
		/// Find the decorator with the given name
		/// </summary>
		/// <param name="decoratorName">The name of the decorator to find.</param>
		/// <returns>The decorator with the given name.</returns>
		public static Decorator FindFBDecoupleShapeDecorator(string decoratorName) {
			// Returns null until some FBDecoupleShape has read Decorators.
			IList<Decorator> decoratorsList = decorators;
			if (decoratorsList == null)
				return null;
			return ShapeElement.FindDecorator(decoratorsList, decoratorName);
		}

		/// <summary>
		/// Initializes the decorators associated with this shape instance.
		/// </summary>
		/// <param name="shapeFields">The shape fields in this shape instances.</param>
		/// <param name="decorators">The list of decorators to add to.</param>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators) {
			// The field names used here must match those added in InitializeShapeFields.
			base.InitializeDecorators(shapeFields, decorators);
			Decorator decorator;
			
			// ShapeDecorator for fbIcon
			decorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "fbIcon"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.NorthWest, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(decorator);
			
			// ShapeDecorator for FunctionName
			decorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "FunctionName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.NorthWest, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.299999999999999989,0));
			decorators.Add(decorator);
			
			// ShapeDecorator for InstanceName
			decorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "InstanceName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.NorthWest, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.299999999999999989,0.149999999999999994));
			decorators.Add(decorator);
			
			// ShapeDecorator for OrderOfExecutionNumber
			decorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.NorthEast, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(decorator);
			
			// ShapeDecorator for innerBlock
			decorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "innerBlock"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.NorthWest, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.5,0.870000000000000051));
			decorators.Add(decorator);
		}
		#endregion

		/// <summary>
		/// Get the image for the drawing a FBDecoupleShape shape.
		/// </summary>
		protected override System.Drawing.Image Image {
			get {
				// The image is fetched from resources on each read.
				return ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBDecoupleShapeImage"));
			}
		}
		
		#region Default Size
		/// <summary>
		/// Gets default size for shape
		/// </summary>
		/// <value>A SizeD containing the default width and height to use when laying out shapes of this class.</value>
		public override SizeD DefaultSize {
			get {
				// Width 2.75 by height 3.25 inches. This shape is narrower and taller than
				// FBConnShutdownShape's 3.35 by 2.25.
				return new SizeD(2.75, 3.25);
			}
		}
		#endregion
	}
}
#pragma warning restore 1591
