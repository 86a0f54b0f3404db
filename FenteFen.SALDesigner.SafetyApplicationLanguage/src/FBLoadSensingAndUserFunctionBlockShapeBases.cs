namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Xml.Serialization;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	/// <summary>
	/// The FBLoadSensing Shape
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensingShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBLoadSensingShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("0739fa20-092e-4d43-8cce-7866734331bd")]
	public abstract class FBLoadSensingShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockShape
	{
		#region Constructor
	
		/// <summary>
		/// FBLoadSensingShape domain class Id.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0x0739fa20, 0x092e, 0x4d43, 0x8c, 0xce, 0x78, 0x66, 0x73, 0x43, 0x31, 0xbd);
		/// <summary>
		/// FBLoadSensingShape domain class constructor. Sets all values to the default.
		/// </summary>
		/// <param name="partition">Partition where the shape element needs to be created.</param>
		/// <param name="propertyAssignments">new FBLoadSensingShape property assignments.</param>
		protected FBLoadSensingShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}

		#endregion
		#region Type Descriptor

		/// <summary>
		/// FBLoadSensingShape Class Styleset
		/// </summary>
		private static StyleSet classStyleSet;
		/// <summary>
		/// Initialize custom styleset for this class. Override this method to add custom resources and set font styles.
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			// The style set is built once, on first access, and is stored in a static field. Every
			// shape of this class and of any subclass then shares it, so changes to it show on all
			// of those shapes.
			get
			{
				// There is no lock here, so this lazy build relies on the first access coming from
				// a single thread.
				if(classStyleSet == null)
				{
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}
		
		/// <summary>
		/// Static storage for shape fields.
		/// </summary>
		private static IList<ShapeField> shapeFields;
		/// <summary>
		/// Called when shape fields should be retrieved.
		/// </summary>
		/// <returns>Collection of shape fields.</returns>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				// Shape fields are cached statically in the same way as the style set. They
				// describe the layout for the class, not for one shape, so per-instance state must
				// not be kept in them.
				if(shapeFields == null)
				{
					shapeFields = CreateShapeFields();
				}
				return shapeFields;
			}
		}

		/// <summary>
		/// Static storage for decorators.
		/// </summary>
		private static IList<Decorator> decorators;
		/// <summary>
		/// Raised when <see cref = "FBLoadSensingShape"/> is initializing. Set values in ShapeFields and add Decorators.
		/// </summary>
		/// <seealso cref=" ShapeFields "/>
		/// <seealso cref=" Decorators "/>
		public static event EventHandler DecoratorsInitialized;
		
		/// <summary>
		/// Initializes <see cref = "FBLoadSensingShape"/> decorators.
		/// </summary>
		/// <seealso cref=" DecoratorsInitialized "/>
		/// <seealso cref=" ShapeFields "/>
		public override IList<Decorator> Decorators
		{
			get
			{
				// The decorators are built once for the whole class. Later instances reuse this
				// same list.
				if(decorators == null)
				{
					decorators = CreateDecorators();
					// The event is raised only on the first build. A handler that subscribes after
					// any shape has read Decorators is never called, and the sender is whichever
					// instance happened to trigger that build.
					if(DecoratorsInitialized != null)
					{
						DecoratorsInitialized(this, EventArgs.Empty);
					}
				}
				return decorators;
			}
		}

		/// <summary>
		/// Finds the specified decorator contained in this element.
		/// </summary>
		/// <param name="decoratorName">The name of the decorator to find.</param>
		/// <returns>The decorator with the specified name.  If no match is found, returns null.</returns>
		public static Decorator FindFBLoadSensingShapeDecorator(string decoratorName)
		{
			// This returns null until some shape has read Decorators. Until then the static list
			// does not exist, even if the decorator is defined.
			if(decorators == null)
			{
				return null;
			}
			return FindDecorator(decorators, decoratorName);
		}
		
		/// <summary>
		/// Handles the ConfigureHostShape for all implementations of <see cref="Decorator.RequiresHost"/>
		/// </summary>
		public override void OnInitialize()
		{
			// The base initialization runs first so the shape is set up before any decorator
			// configures its host shape.
			base.OnInitialize();
			// Reading Decorators here can trigger the one-time build and the DecoratorsInitialized
			// event.
			foreach(Decorator decorator in this.Decorators)
			{
				if(decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}
		/// <summary>
		/// <see cref= "FBLoadSensingShape"/> default size mode.
		/// </summary>
		public override SizeD DefaultSize
		{
			get
			{
				// The default size is in diagram units (inches), 3.35 wide by 3 high. The
				// decorator offsets below, up to 2.25 down, are meant to fit inside it.
				return new SizeD(3.35d, 3d);
			}
		}
		/// <summary>
		/// Initializes class resources.
		/// </summary>
		/// <param name= "classStyleSet">Styleset to initialize.</param>
		protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			// Base resources are added first so that the fonts added below come on top of the
			// inherited style set.
			base.InitializeResources(classStyleSet);
			FontSettings styleResource = new FontSettings();
			styleResource.Style = global::System.Drawing.FontStyle.Bold;
			// The font size is in inches: 0.11111111 is about 8/72, so 8 pt, which matches the id
			// "ShapeTextBold8".
			styleResource.Size = 0.11111111f;
			// The id string is the key that text fields use to look this font up. It must match
			// DefaultFontId in InitializeShapeFields exactly.
			classStyleSet.AddFont(new StyleSetResourceId(global::System.String.Empty, "ShapeTextBold8"), DiagramFonts.ShapeText, styleResource);
			styleResource = new FontSettings();
			styleResource.Style = global::System.Drawing.FontStyle.Regular;
			// 0.125 inch is 9/72, so 9 pt, which matches the id "ShapeTextRegular9".
			styleResource.Size = 0.12500000f;
			classStyleSet.AddFont(new StyleSetResourceId(global::System.String.Empty, "ShapeTextRegular9"), DiagramFonts.ShapeText, styleResource);
		}
		/// <summary>
		/// Initializes shape fields collection.
		/// </summary>
		/// <param name="shapeFields">Shape fields to initialize.</param>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			// Inherited fields come first. The fields added here must use names that differ from
			// them, or FindShapeField may pick the wrong one.
			base.InitializeShapeFields(shapeFields);
			// The field name "FunctionName" is the key that InitializeDecorators uses to find this
			// field, so renaming it means changing both places.
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField functionNameTextShapeField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("FunctionName");
			// GetString returns null if the resource key is missing, and the field then has no
			// default text.
			functionNameTextShapeField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBLoadSensingShapeFunctionNameDefaultText");
			functionNameTextShapeField.DefaultFocusable = true;
			functionNameTextShapeField.DefaultAutoSize = true;
			functionNameTextShapeField.AnchoringBehavior.MinimumHeightInLines = 1d;
			functionNameTextShapeField.AnchoringBehavior.MinimumWidthInCharacters = 1d;
			// Each text field is marked Invisible to accessibility clients by default.
			functionNameTextShapeField.DefaultAccessibleState = AccessibleStates.Invisible;
			// This refers to the bold 8 pt font registered in InitializeResources. An unregistered
			// id would not resolve to that font.
			functionNameTextShapeField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextBold8");
			shapeFields.Add(functionNameTextShapeField);
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField instanceNameTextShapeField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("InstanceName");
			instanceNameTextShapeField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBLoadSensingShapeInstanceNameDefaultText");
			instanceNameTextShapeField.DefaultFocusable = true;
			instanceNameTextShapeField.DefaultAutoSize = true;
			instanceNameTextShapeField.AnchoringBehavior.MinimumHeightInLines = 1d;
			instanceNameTextShapeField.AnchoringBehavior.MinimumWidthInCharacters = 1d;
			instanceNameTextShapeField.DefaultAccessibleState = AccessibleStates.Invisible;
			instanceNameTextShapeField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(instanceNameTextShapeField);
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField orderOfExecutionNumberTextShapeField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("OrderOfExecutionNumber");
			orderOfExecutionNumberTextShapeField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBLoadSensingShapeOrderOfExecutionNumberDefaultText");
			orderOfExecutionNumberTextShapeField.DefaultFocusable = true;
			orderOfExecutionNumberTextShapeField.DefaultAutoSize = true;
			orderOfExecutionNumberTextShapeField.AnchoringBehavior.MinimumHeightInLines = 1d;
			orderOfExecutionNumberTextShapeField.AnchoringBehavior.MinimumWidthInCharacters = 1d;
			orderOfExecutionNumberTextShapeField.DefaultAccessibleState = AccessibleStates.Invisible;
			orderOfExecutionNumberTextShapeField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(orderOfExecutionNumberTextShapeField);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField fbIconImageShapeField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("fbIcon");
			// The image comes from the model's resource file. The key must exist there for the
			// icon to have a default image.
			fbIconImageShapeField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBLoadSensingShapefbIconDefaultImage"));
			shapeFields.Add(fbIconImageShapeField);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField tableIconImageShapeField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("TableIcon");
			tableIconImageShapeField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBLoadSensingShapeTableIconDefaultImage"));
			shapeFields.Add(tableIconImageShapeField);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField activateImageShapeField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("activate");
			// The "activate" and "deactivate" images are two separate fields. Their decorators
			// share the same offset, so both sit in the same spot.
			activateImageShapeField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBLoadSensingShapeactivateDefaultImage"));
			shapeFields.Add(activateImageShapeField);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField deactivateImageShapeField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("deactivate");
			deactivateImageShapeField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBLoadSensingShapedeactivateDefaultImage"));
			shapeFields.Add(deactivateImageShapeField);
			// The "Outside" text field uses the same settings as the other text fields. Its
			// decorator places it just right of the activate and deactivate images.
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField outsideTextShapeField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("Outside");
			outsideTextShapeField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBLoadSensingShapeOutsideDefaultText");
			outsideTextShapeField.DefaultFocusable = true;
			outsideTextShapeField.DefaultAutoSize = true;
			outsideTextShapeField.AnchoringBehavior.MinimumHeightInLines = 1d;
			outsideTextShapeField.AnchoringBehavior.MinimumWidthInCharacters = 1d;
			outsideTextShapeField.DefaultAccessibleState = AccessibleStates.Invisible;
			outsideTextShapeField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(outsideTextShapeField);
		}
		/// <summary>
		/// Initializes decorators collection.
		/// </summary>
		/// <param name="shapeFields">Shape fields are linked to decorators.</param>
		/// <param name="decorators">Decorators to initialize.</param>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			// Decorators find their fields by name, so each string here must match a field name
			// added in InitializeShapeFields.
			base.InitializeDecorators(shapeFields, decorators);
			// The 0.3 inch shift to the right keeps the name clear of fbIcon, which sits at the
			// inner top-left corner with no offset.
			Decorator functionNameTextDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "FunctionName"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.29999999999999999d, 0d));
			decorators.Add(functionNameTextDecorator);
			// This sits 0.15 inch below the function name, roughly one line of the 8 pt bold text,
			// with the same 0.3 inch left indent.
			Decorator instanceNameTextDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "InstanceName"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.29999999999999999d, 0.14999999999999999d));
			decorators.Add(instanceNameTextDecorator);
			// The execution-order number is anchored to the inner top-right corner with no offset,
			// so it follows the right edge when the shape is resized.
			Decorator orderOfExecutionNumberTextDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"), ShapeDecoratorPosition.InnerTopRight, PointD.Empty);
			decorators.Add(orderOfExecutionNumberTextDecorator);
			Decorator fbIconDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "fbIcon"), ShapeDecoratorPosition.InnerTopLeft, PointD.Empty);
			decorators.Add(fbIconDecorator);
			// The table icon is 1 inch from the left and 2.25 inches down, which is 0.25 below the
			// activate and deactivate images.
			Decorator tableIconDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "TableIcon"), ShapeDecoratorPosition.InnerTopLeft, new PointD(1d, 2.25d));
			decorators.Add(tableIconDecorator);
			// The activate and deactivate decorators both use (1, 2), so they occupy the same
			// place on the shape.
			Decorator activateDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "activate"), ShapeDecoratorPosition.InnerTopLeft, new PointD(1d, 2d));
			decorators.Add(activateDecorator);
			Decorator deactivateDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "deactivate"), ShapeDecoratorPosition.InnerTopLeft, new PointD(1d, 2d));
			decorators.Add(deactivateDecorator);
			// At (1.2, 2), this text sits 0.2 inch right of the activate and deactivate images.
			Decorator outsideTextDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Outside"), ShapeDecoratorPosition.InnerTopLeft, new PointD(1.2d, 2d));
			decorators.Add(outsideTextDecorator);
		}
		#endregion
			#region BoundsRules
		/// <summary>
		/// OnBoundsFixup
		/// </summary>
		/// <param name="fixupState">The state of this call in the fixup process.</param>
		/// <param name="iteration">
		/// The zero based iteration number of this call during the current fixup process.  Each iteration is comprised
		/// of all FindDestinationForSourceDiagramItems, CreateAnchoring for all shapes, Optimizing for all shapes,
		/// and FinalizeDesiredBounds for all diagram items.  BoundsFixup will complete when an iteration requests no
		/// recalculation.  BoundsFixup will end after 100 iterations if no other end conditions are met.
		/// </param>
		/// <param name="createdDuringViewFixup">True if this call is a result of a newly created element during fixup.</param>
		public override void OnBoundsFixup(global::Microsoft.VisualStudio.Modeling.Diagrams.BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			// The base fixup runs first, and the host shapes are then repositioned from the
			// resulting bounds.
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);
			// Host shapes are repositioned only on the first iteration of a fixup pass, not on
			// every one of the up to 100 iterations.
			if(iteration == 0)
			{
				foreach(global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in this.Decorators)
				{
					if(decorator.RequiresHost)
					{
						decorator.RepositionHostShape(decorator.GetHostShape(this));
					}
				}
			}
		}
		#endregion
		#region Image
		/// <summary>
		/// image which appears in the designer toolbox
		/// </summary>
		/// <returns>Image from resource file</returns>
		protected override global::System.Drawing.Image Image
		{
			get
			{
				// Each read loads the image again from the resource file, and nothing is cached
				// here.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBLoadSensingShapeImage"));
			}
		}
		#endregion
		#region Did Change Event Handlers
		
		#endregion // Did Change Event Handlers
			
	}
	/// <summary>
	/// The User Function Block Shape
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.UserFunctionBlockShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[CLSCompliant(true)]
	[DomainObjectId("c1cb37c9-0dfd-4d58-a89f-67fec3ac4891")]
	public abstract class UserFunctionBlockShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseShape
	{
		#region Constructor
	
		/// <summary>
		/// UserFunctionBlockShape domain class Id.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0xc1cb37c9, 0x0dfd, 0x4d58, 0xa8, 0x9f, 0x67, 0xfe, 0xc3, 0xac, 0x48, 0x91);
		/// <summary>
		/// UserFunctionBlockShape domain class constructor. Sets all values to the default.
		/// </summary>
		/// <param name="partition">Partition where the shape element needs to be created.</param>
		/// <param name="propertyAssignments">new UserFunctionBlockShape property assignments.</param>
		protected UserFunctionBlockShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}

		#endregion
		#region Type Descriptor

		/// <summary>
		/// UserFunctionBlockShape Class Styleset
		/// </summary>
		private static StyleSet classStyleSet;
		/// <summary>
		/// Initialize custom styleset for this class. Override this method to add custom resources and set font styles.
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			get
			{
				// This static style set is shared by all user function block shapes and their
				// subclasses, and it is separate from the one in FBLoadSensingShapeBase.
				if(classStyleSet == null)
				{
					classStyleSet = CreateClassStyleSet();
				}
				return classStyleSet;
			}
		}
		
		/// <summary>
		/// Static storage for shape fields.
		/// </summary>
		private static IList<ShapeField> shapeFields;
		/// <summary>
		/// Called when shape fields should be retrieved.
		/// </summary>
		/// <returns>Collection of shape fields.</returns>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				if(shapeFields == null)
				{
					shapeFields = CreateShapeFields();
				}
				return shapeFields;
			}
		}

		/// <summary>
		/// Static storage for decorators.
		/// </summary>
		private static IList<Decorator> decorators;
		/// <summary>
		/// Raised when <see cref = "UserFunctionBlockShape"/> is initializing. Set values in ShapeFields and add Decorators.
		/// </summary>
		/// <seealso cref=" ShapeFields "/>
		/// <seealso cref=" Decorators "/>
		public static event EventHandler DecoratorsInitialized;
		
		/// <summary>
		/// Initializes <see cref = "UserFunctionBlockShape"/> decorators.
		/// </summary>
		/// <seealso cref=" DecoratorsInitialized "/>
		/// <seealso cref=" ShapeFields "/>
		public override IList<Decorator> Decorators
		{
			get
			{
				if(decorators == null)
				{
					// The decorators are built once for this class. Later instances reuse the same
					// list.
					decorators = CreateDecorators();
					// The event is raised only on the first build, so a handler that subscribes
					// later never sees it.
					if(DecoratorsInitialized != null)
					{
						DecoratorsInitialized(this, EventArgs.Empty);
					}
				}
				return decorators;
			}
		}

		/// <summary>
		/// Finds the specified decorator contained in this element.
		/// </summary>
		/// <param name="decoratorName">The name of the decorator to find.</param>
		/// <returns>The decorator with the specified name.  If no match is found, returns null.</returns>
		public static Decorator FindUserFunctionBlockShapeDecorator(string decoratorName)
		{
			// This returns null until some shape of this class has read Decorators.
			if(decorators == null)
			{
				return null;
			}
			return FindDecorator(decorators, decoratorName);
		}
		
		/// <summary>
		/// Handles the ConfigureHostShape for all implementations of <see cref="Decorator.RequiresHost"/>
		/// </summary>
		public override void OnInitialize()
		{
			// The base initialization comes first, and then host shapes are configured for
			// decorators that require one.
			base.OnInitialize();
			foreach(Decorator decorator in this.Decorators)
			{
				if(decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}
		/// <summary>
		/// Initializes class resources.
		/// </summary>
		/// <param name= "classStyleSet">Styleset to initialize.</param>
		protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			FontSettings styleResource = new FontSettings();
			styleResource.Style = global::System.Drawing.FontStyle.Bold;
			// This is 8 pt (0.11111111 inch), the same as the load-sensing shape. It is registered
			// separately because each class has its own style set.
			styleResource.Size = 0.11111111f;
			classStyleSet.AddFont(new StyleSetResourceId(global::System.String.Empty, "ShapeTextBold8"), DiagramFonts.ShapeText, styleResource);
			styleResource = new FontSettings();
			styleResource.Style = global::System.Drawing.FontStyle.Regular;
			styleResource.Size = 0.12500000f;
			// This is 9 pt (0.125 inch), under the id "ShapeTextRegular9".
			classStyleSet.AddFont(new StyleSetResourceId(global::System.String.Empty, "ShapeTextRegular9"), DiagramFonts.ShapeText, styleResource);
		}
		/// <summary>
		/// Initializes shape fields collection.
		/// </summary>
		/// <param name="shapeFields">Shape fields to initialize.</param>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			// This class defines no DefaultSize, so its size comes from FunctionBlockBaseShape.
			base.InitializeShapeFields(shapeFields);
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField functionNameTextShapeField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("FunctionName");
			functionNameTextShapeField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("UserFunctionBlockShapeFunctionNameDefaultText");
			functionNameTextShapeField.DefaultFocusable = true;
			functionNameTextShapeField.DefaultAutoSize = true;
			functionNameTextShapeField.AnchoringBehavior.MinimumHeightInLines = 1d;
			functionNameTextShapeField.AnchoringBehavior.MinimumWidthInCharacters = 1d;
			functionNameTextShapeField.DefaultAccessibleState = AccessibleStates.Invisible;
			// This uses the bold 8 pt font registered in InitializeResources.
			functionNameTextShapeField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextBold8");
			shapeFields.Add(functionNameTextShapeField);
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField instanceNameTextShapeField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("InstanceName");
			instanceNameTextShapeField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("UserFunctionBlockShapeInstanceNameDefaultText");
			instanceNameTextShapeField.DefaultFocusable = true;
			instanceNameTextShapeField.DefaultAutoSize = true;
			instanceNameTextShapeField.AnchoringBehavior.MinimumHeightInLines = 1d;
			instanceNameTextShapeField.AnchoringBehavior.MinimumWidthInCharacters = 1d;
			instanceNameTextShapeField.DefaultAccessibleState = AccessibleStates.Invisible;
			instanceNameTextShapeField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(instanceNameTextShapeField);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField fbIconImageShapeField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("fbIcon");
			fbIconImageShapeField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("UserFunctionBlockShapefbIconDefaultImage"));
			shapeFields.Add(fbIconImageShapeField);
			// This field is named "UserOrderOfExecutionNumber", not "OrderOfExecutionNumber", so
			// decorators and resource keys must use this exact name.
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField userOrderOfExecutionNumberTextShapeField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("UserOrderOfExecutionNumber");
			userOrderOfExecutionNumberTextShapeField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("UserFunctionBlockShapeUserOrderOfExecutionNumberDefaultText");
			userOrderOfExecutionNumberTextShapeField.DefaultFocusable = true;
			userOrderOfExecutionNumberTextShapeField.DefaultAutoSize = true;
			userOrderOfExecutionNumberTextShapeField.AnchoringBehavior.MinimumHeightInLines = 1d;
			userOrderOfExecutionNumberTextShapeField.AnchoringBehavior.MinimumWidthInCharacters = 1d;
			userOrderOfExecutionNumberTextShapeField.DefaultAccessibleState = AccessibleStates.Invisible;
			userOrderOfExecutionNumberTextShapeField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
			shapeFields.Add(userOrderOfExecutionNumberTextShapeField);
			// The library icon takes the place that the table and activation icons hold in the
			// load-sensing shape.
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField libraryIconImageShapeField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("LibraryIcon");
			libraryIconImageShapeField.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("UserFunctionBlockShapeLibraryIconDefaultImage"));
			shapeFields.Add(libraryIconImageShapeField);
		}
		/// <summary>
		/// Initializes decorators collection.
		/// </summary>
		/// <param name="shapeFields">Shape fields are linked to decorators.</param>
		/// <param name="decorators">Decorators to initialize.</param>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);
			// The 0.3 inch indent leaves room for fbIcon at the inner top-left corner.
			Decorator functionNameTextDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "FunctionName"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.29999999999999999d, 0d));
			decorators.Add(functionNameTextDecorator);
			// This sits 0.15 inch below the function name.
			Decorator instanceNameTextDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "InstanceName"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.29999999999999999d, 0.14999999999999999d));
			decorators.Add(instanceNameTextDecorator);
			Decorator fbIconDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "fbIcon"), ShapeDecoratorPosition.InnerTopLeft, PointD.Empty);
			decorators.Add(fbIconDecorator);
			// This is anchored to the top-right corner, so it follows the right edge on resize.
			Decorator userOrderOfExecutionNumberTextDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "UserOrderOfExecutionNumber"), ShapeDecoratorPosition.InnerTopRight, PointD.Empty);
			decorators.Add(userOrderOfExecutionNumberTextDecorator);
			// The library icon is anchored to the inner bottom-left corner, so it moves with the
			// bottom edge rather than sitting at a fixed offset from the top.
			Decorator libraryIconDecorator = new ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "LibraryIcon"), ShapeDecoratorPosition.InnerBottomLeft, PointD.Empty);
			decorators.Add(libraryIconDecorator);
		}
		#endregion
		#region Image
		/// <summary>
		/// image which appears in the designer toolbox
		/// </summary>
		/// <returns>Image from resource file</returns>
		protected override global::System.Drawing.Image Image
		{
			get
			{
				// Each read loads the image again from the resource file.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("UserFunctionBlockShapeImage"));
			}
		}
		#endregion
		#region Did Change Event Handlers
		
		#endregion // Did Change Event Handlers
			
	}
}
