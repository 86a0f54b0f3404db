namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using System.Collections.Generic;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using Microsoft.VisualStudio.Modeling.Design;
	
	/// <summary>
	/// InPortShape is used to display an input port.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPortShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.InPortShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[DomainObjectId("507afbc4-47e3-45c9-a5c5-147a6bc82d50")]
	public abstract partial class InPortShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortShape
	{
		#region Constructor, domain class Id

		/// <summary>
		/// InPortShape domain class id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x507afbc4, 0x47e3, 0x45c9, 0xa5, 0xc5, 0x14, 0x7a, 0x6b, 0xc8, 0x2d, 0x50);
		
		/// <summary>
		/// Initializes a new instance of <see cref="InPortShape"/>.
		/// </summary>
		/// <param name="partition">The <see cref="Partition"/> that this <see cref="DomainModelPartionedDomainClass"/> should be created in.</param>
		/// <param name="propertyAssignments">A list of property assignments for this instance, or <a href="http://msdn2.microsoft.com/en-us/library/system.linq.enumerable.empty.aspx">Enumerable.Empty</a><<see cref="PropertyAssignment"/>>() should nothing should be set.</param>
		protected InPortShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion
		
		#region Presentation maps, StyleSet
		
		private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;
		
		/// <summary>
		/// Returns the StyleSet for this shape class.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				if (classStyleSet == null)
				{
					classStyleSet = CreateClassStyleSet();			
				}
				return classStyleSet;
			}
		}
		#endregion
		
		#region Presentation maps, ShapeFields
		
		private static global::System.Collections.Generic.IList<ShapeField> shapeFields;
		/// <summary>
		/// Returns the ShapeFields for this shape
		/// </summary>
		public override global::System.Collections.Generic.IList<ShapeField> ShapeFields
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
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
		
		#region Presentation maps, Decorators

		private static global::System.Collections.Generic.IList<Decorator> decorators;

		/// <summary>
		/// Notified when the decorators have been initialized
		/// </summary>
		public static event global::System.EventHandler DecoratorsInitialized;
		
		/// <summary>
		/// Returns the Decorators for this shape.
		/// </summary>
		/// <value> An <a href="http://msdn2.microsoft.com/en-us/library/system.collections.osi.list.aspx">IList</a> of <see cref="Decorator"/> objects.</value>
		public override global::System.Collections.Generic.IList<Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					decorators = CreateDecorators();
					if (DecoratorsInitialized != null)
					{
						DecoratorsInitialized(this, global::System.EventArgs.Empty);
					}
				}
				return decorators;
			}
		}
		
		/// <summary>
		/// Finds the specified Decorator in the DecoratorsList for this Shape.
		/// </summary>
		/// <param name="decoratorName"><see cref="string"/> containing the name of the Decorator you wish to retrieve.</param>
		/// <returns> <see cref="Decorator"/>.</returns>
		public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindInPortShapeDecorator(string decoratorName)
		{
			if (decorators == null)
			{
				return null;
			}
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}
		#endregion
		
		#region Shape host initialization
		/// <summary>
		/// Creates a new <see cref="InPortShape"/>.
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize();
			
			// Create any auto-size text containers, child shapes, or other
			// objects in the decorators that this shape requires
			foreach (Decorator d in this.Decorators)
			{
				if (d.RequiresHost)
				{
					d.ConfigureHostShape(this);
				}
			}
		}
		#endregion
		
		#region Bounds Support
		
		/// <summary>
		/// Returns the default size for this shape.
		/// </summary>
		public override SizeD DefaultSize
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return new SizeD(0.14999999999999999D, 0.14999999999999999D);
			}
		}
		#endregion
		
		#region Styleset resource support

		/// <summary>
		/// Initialize any colors, pens, brushes or fonts for this shape.
		/// </summary>
		/// <param name="classStyleSet">StyleSet for this shape.</param>
		protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			// Property: Outline.Width
			global::Microsoft.VisualStudio.Modeling.Diagrams.PenSettings penSettings1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.PenSettings();
			penSettings1.Width = 0.01F;
			classStyleSet.OverridePen(DiagramPens.ShapeOutline, penSettings1);
			// Property: ShapeText.Size
			global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings fontSettings1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			fontSettings1.Style = global::System.Drawing.FontStyle.Regular;
			fontSettings1.Size = 0.125F;
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextRegular9"), DiagramFonts.ShapeText, fontSettings1);
		}
		#endregion

		#region Gradient support
		/// <summary>
		/// Determines whether the shape should have a gradient
		/// </summary>
		public override bool HasBackgroundGradient
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets the direction in which the gradient should be drawn.
		/// </summary>
		public override global::System.Drawing.Drawing2D.LinearGradientMode BackgroundGradientMode
		{
			get
			{
				return global::System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			}
		}
		#endregion

		#region ShapeFields initialization
		/// <summary>
		/// Initializes the ShapeFields collection for this shape, used to store
		/// any images, fields, or brushes required for drawing this class.
		/// </summary>
		/// <param name="shapeFields">An IList used to store any new ShapeFields required for this class.</param>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);
			// Create ImageField Image0
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField0 = new ImageField("Image0");  
			imageField0.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("InPortShapeImage0DefaultImage"));
			shapeFields.Add(imageField0);
			// Create ImageField Image1
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField1 = new ImageField("Image1");  
			imageField1.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("InPortShapeImage1DefaultImage"));
			shapeFields.Add(imageField1);
			// Create ImageField Image2
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField2 = new ImageField("Image2");  
			imageField2.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("InPortShapeImage2DefaultImage"));
			shapeFields.Add(imageField2);
			// Create ImageField WarningOverlay
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField3 = new ImageField("WarningOverlay");  
			imageField3.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("InPortShapeWarningOverlayDefaultImage"));
			shapeFields.Add(imageField3);
		}
		#endregion

		#region Decorator initialization
		/// <summary>
		/// Called when the decorators are initialized.
		/// Use this method to add new Decorators.
		/// </summary>
		/// <param name="shapeFields">The <a href="http://msdn2.microsoft.com/en-us/library/system.collections.osi.ilist.aspx">IList</a> collection of ShapeFields for this shape.</param>
		/// <param name="decorators">The <a href="http://msdn2.microsoft.com/en-us/library/system.collections.osi.ilist.aspx">IList</a> collection of Decorators for this shape.</param>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator0 = new ShapeDecorator(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPortShape.FindShapeField(shapeFields, "Image0"), ShapeDecoratorPosition.Center, PointD.Empty);
			decorators.Add(decorator0);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator1 = new ShapeDecorator(new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("PortName"){DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("InPortShapePortNameDefaultText"), DefaultFocusable = true, DefaultAutoSize = true, AnchoringBehavior = {MinimumHeightInLines = 1D, MinimumWidthInCharacters = 1D}, DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible, DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9")}, ShapeDecoratorPosition.OuterMiddleRight, PointD.Empty);
			decorators.Add(decorator1);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator2 = new ShapeDecorator(new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("AssignedVariable"){DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("InPortShapeAssignedVariableDefaultText"), DefaultFocusable = true, DefaultAutoSize = true, AnchoringBehavior = {MinimumHeightInLines = 1D, MinimumWidthInCharacters = 1D}, DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible, DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9")}, ShapeDecoratorPosition.OuterMiddleLeft, PointD.Empty);
			decorators.Add(decorator2);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator3 = new ShapeDecorator(new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("DiscrepancyTime"){DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("InPortShapeDiscrepancyTimeDefaultText"), DefaultFocusable = true, DefaultAutoSize = true, AnchoringBehavior = {MinimumHeightInLines = 1D, MinimumWidthInCharacters = 1D}, DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible, DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9")}, ShapeDecoratorPosition.OuterBottomRight, new PointD(0.90000000000000002D, 0D));
			decorators.Add(decorator3);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator4 = new ShapeDecorator(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPortShape.FindShapeField(shapeFields, "Image1"), ShapeDecoratorPosition.Center, PointD.Empty);
			decorators.Add(decorator4);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator5 = new ShapeDecorator(new ImageField("Line_0"){DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("InPortShapeLine_0DefaultImage"))}, ShapeDecoratorPosition.OuterMiddleRight, new PointD(0.0D, 0.25D));
			decorators.Add(decorator5);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator6 = new ShapeDecorator(new ImageField("Line_1"){DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("InPortShapeLine_1DefaultImage"))}, ShapeDecoratorPosition.OuterMiddleRight, new PointD(0.0D, 0.25D));
			decorators.Add(decorator6);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator7 = new ShapeDecorator(new ImageField("TwoChannel"){DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("InPortShapeTwoChannelDefaultImage"))}, ShapeDecoratorPosition.OuterMiddleRight, new PointD(0.66499999999999995D, 1.25D));
			decorators.Add(decorator7);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator9 = new ShapeDecorator(new ImageField("Negation_0"){DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("InPortShapeNegation_0DefaultImage"))}, ShapeDecoratorPosition.OuterMiddleRight, new PointD(0.56999999999999995D, 0.45000000000000001D));
			decorators.Add(decorator9);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator10 = new ShapeDecorator(new ImageField("Negation_1"){DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("InPortShapeNegation_1DefaultImage"))}, ShapeDecoratorPosition.OuterMiddleRight, new PointD(0.56999999999999995D, 0.45000000000000001D));
			decorators.Add(decorator10);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator11 = new ShapeDecorator(new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("OnlineValue"){DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("InPortShapeOnlineValueDefaultText"), DefaultFocusable = true, DefaultAutoSize = true, AnchoringBehavior = {MinimumHeightInLines = 1D, MinimumWidthInCharacters = 1D}, DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible, DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9")}, ShapeDecoratorPosition.OuterMiddleLeft, PointD.Empty);
			decorators.Add(decorator11);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator12 = new ShapeDecorator(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPortShape.FindShapeField(shapeFields, "Image2"), ShapeDecoratorPosition.Center, PointD.Empty);
			decorators.Add(decorator12);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator13 = new ShapeDecorator(global::FenteFen.SALDesigner.SafetyApplicationLanguage.InPortShape.FindShapeField(shapeFields, "WarningOverlay"), ShapeDecoratorPosition.InnerMiddleRight, new PointD(0.13541666666666699D, -0.46875D));
			decorators.Add(decorator13);
		}
		#endregion

		#region OnFixup
		/// <summary>
		/// Force Labels to reposition themselves to the correct location in this shape.
		/// </summary>
		/// <param name="fixupState"></param>
		/// <param name="iteration"></param>
		/// <param name="createdDuringViewFixup"></param>
		public override void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);

			// Reposition any labels with PositionInterpretation.Host
			if (iteration == 0)
			{
				foreach (Decorator d in this.Decorators)
				{
					if (d.RequiresHost)
					{
						d.RepositionHostShape(d.GetHostShape(this));
					}
				}
			}
		}
		#endregion
	}
	
	/// <summary>
	/// OutPortShape is used to display an  output port.
	/// </summary>
	[DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.OutPortShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.OutPortShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[DomainObjectId("c7c0fcff-bfe9-4636-b511-41af87bef842")]
	public abstract partial class OutPortShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPortShape
	{
		#region Constructor, domain class Id

		/// <summary>
		/// OutPortShape domain class id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xc7c0fcff, 0xbfe9, 0x4636, 0xb5, 0x11, 0x41, 0xaf, 0x87, 0xbe, 0xf8, 0x42);
		
		/// <summary>
		/// Initializes a new instance of <see cref="OutPortShape"/>.
		/// </summary>
		/// <param name="partition">The <see cref="Partition"/> that this <see cref="DomainModelPartionedDomainClass"/> should be created in.</param>
		/// <param name="propertyAssignments">A list of property assignments for this instance, or <a href="http://msdn2.microsoft.com/en-us/library/system.linq.enumerable.empty.aspx">Enumerable.Empty</a><<see cref="PropertyAssignment"/>>() should nothing should be set.</param>
		protected OutPortShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion
		
		#region Presentation maps, StyleSet
		
		private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;
		
		/// <summary>
		/// Returns the StyleSet for this shape class.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				if (classStyleSet == null)
				{
					classStyleSet = CreateClassStyleSet();			
				}
				return classStyleSet;
			}
		}
		#endregion
		
		#region Presentation maps, ShapeFields
		
		private static global::System.Collections.Generic.IList<ShapeField> shapeFields;
		/// <summary>
		/// Returns the ShapeFields for this shape
		/// </summary>
		public override global::System.Collections.Generic.IList<ShapeField> ShapeFields
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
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
		
		#region Presentation maps, Decorators

		private static global::System.Collections.Generic.IList<Decorator> decorators;

		/// <summary>
		/// Notified when the decorators have been initialized
		/// </summary>
		public static event global::System.EventHandler DecoratorsInitialized;
		
		/// <summary>
		/// Returns the Decorators for this shape.
		/// </summary>
		/// <value> An <a href="http://msdn2.microsoft.com/en-us/library/system.collections.osi.list.aspx">IList</a> of <see cref="Decorator"/> objects.</value>
		public override global::System.Collections.Generic.IList<Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					decorators = CreateDecorators();
					if (DecoratorsInitialized != null)
					{
						DecoratorsInitialized(this, global::System.EventArgs.Empty);
					}
				}
				return decorators;
			}
		}
		
		/// <summary>
		/// Finds the specified Decorator in the DecoratorsList for this Shape.
		/// </summary>
		/// <param name="decoratorName"><see cref="string"/> containing the name of the Decorator you wish to retrieve.</param>
		/// <returns> <see cref="Decorator"/>.</returns>
		public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindOutPortShapeDecorator(string decoratorName)
		{
			if (decorators == null)
			{
				return null;
			}
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}
		#endregion
		
		#region Shape host initialization
		/// <summary>
		/// Creates a new <see cref="OutPortShape"/>.
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize();
			
			// Create any auto-size text containers, child shapes, or other
			// objects in the decorators that this shape requires
			foreach (Decorator d in this.Decorators)
			{
				if (d.RequiresHost)
				{
					d.ConfigureHostShape(this);
				}
			}
		}
		#endregion
		
		#region Bounds Support
		
		/// <summary>
		/// Returns the default size for this shape.
		/// </summary>
		public override SizeD DefaultSize
		{
			[global::System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return new SizeD(0.14999999999999999D, 0.14999999999999999D);
			}
		}
		#endregion
		
		#region Styleset resource support

		/// <summary>
		/// Initialize any colors, pens, brushes or fonts for this shape.
		/// </summary>
		/// <param name="classStyleSet">StyleSet for this shape.</param>
		protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			// Property: Outline.Width
			global::Microsoft.VisualStudio.Modeling.Diagrams.PenSettings penSettings1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.PenSettings();
			penSettings1.Width = 0.01F;
			classStyleSet.OverridePen(DiagramPens.ShapeOutline, penSettings1);
			// Property: ShapeText.Size
			global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings fontSettings1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			fontSettings1.Style = global::System.Drawing.FontStyle.Regular;
			fontSettings1.Size = 0.125F;
			classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextRegular9"), DiagramFonts.ShapeText, fontSettings1);
		}
		#endregion

		#region Gradient support
		/// <summary>
		/// Determines whether the shape should have a gradient
		/// </summary>
		public override bool HasBackgroundGradient
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets the direction in which the gradient should be drawn.
		/// </summary>
		public override global::System.Drawing.Drawing2D.LinearGradientMode BackgroundGradientMode
		{
			get
			{
				return global::System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			}
		}
		#endregion

		#region ShapeFields initialization
		/// <summary>
		/// Initializes the ShapeFields collection for this shape, used to store
		/// any images, fields, or brushes required for drawing this class.
		/// </summary>
		/// <param name="shapeFields">An IList used to store any new ShapeFields required for this class.</param>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);
			// Create ImageField Image0
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField0 = new ImageField("Image0");  
			imageField0.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("OutPortShapeImage0DefaultImage"));
			shapeFields.Add(imageField0);
			// Create ImageField Image1
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField1 = new ImageField("Image1");  
			imageField1.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("OutPortShapeImage1DefaultImage"));
			shapeFields.Add(imageField1);
			// Create ImageField Image2
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField2 = new ImageField("Image2");  
			imageField2.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("OutPortShapeImage2DefaultImage"));
			shapeFields.Add(imageField2);
		}
		#endregion

		#region Decorator initialization
		/// <summary>
		/// Called when the decorators are initialized.
		/// Use this method to add new Decorators.
		/// </summary>
		/// <param name="shapeFields">The <a href="http://msdn2.microsoft.com/en-us/library/system.collections.osi.ilist.aspx">IList</a> collection of ShapeFields for this shape.</param>
		/// <param name="decorators">The <a href="http://msdn2.microsoft.com/en-us/library/system.collections.osi.ilist.aspx">IList</a> collection of Decorators for this shape.</param>
		protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
			base.InitializeDecorators(shapeFields, decorators);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator0 = new ShapeDecorator(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPortShape.FindShapeField(shapeFields, "Image0"), ShapeDecoratorPosition.Center, PointD.Empty);
			decorators.Add(decorator0);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator1 = new ShapeDecorator(new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("PortName"){DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("OutPortShapePortNameDefaultText"), DefaultFocusable = true, DefaultAutoSize = true, AnchoringBehavior = {MinimumHeightInLines = 1D, MinimumWidthInCharacters = 1D}, DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible, DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9")}, ShapeDecoratorPosition.OuterMiddleLeft, PointD.Empty);
			decorators.Add(decorator1);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator2 = new ShapeDecorator(new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("AssignedVariable"){DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("OutPortShapeAssignedVariableDefaultText"), DefaultFocusable = true, DefaultAutoSize = true, AnchoringBehavior = {MinimumHeightInLines = 1D, MinimumWidthInCharacters = 1D}, DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible, DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9")}, ShapeDecoratorPosition.OuterMiddleRight, PointD.Empty);
			decorators.Add(decorator2);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator3 = new ShapeDecorator(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPortShape.FindShapeField(shapeFields, "Image1"), ShapeDecoratorPosition.Center, PointD.Empty);
			decorators.Add(decorator3);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator4 = new ShapeDecorator(new ImageField("OutCircuit_1"){DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("OutPortShapeOutCircuit_1DefaultImage"))}, ShapeDecoratorPosition.OuterTopLeft, new PointD(-0.5625D, 0.10416666D));
			decorators.Add(decorator4);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator5 = new ShapeDecorator(new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("OnlineValue"){DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("OutPortShapeOnlineValueDefaultText"), DefaultFocusable = true, DefaultAutoSize = true, AnchoringBehavior = {MinimumHeightInLines = 1D, MinimumWidthInCharacters = 1D}, DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible, DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9")}, ShapeDecoratorPosition.OuterMiddleRight, PointD.Empty);
			decorators.Add(decorator5);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator6 = new ShapeDecorator(global::FenteFen.SALDesigner.SafetyApplicationLanguage.OutPortShape.FindShapeField(shapeFields, "Image2"), ShapeDecoratorPosition.Center, PointD.Empty);
			decorators.Add(decorator6);
		}
		#endregion

		#region OnFixup
		/// <summary>
		/// Force Labels to reposition themselves to the correct location in this shape.
		/// </summary>
		/// <param name="fixupState"></param>
		/// <param name="iteration"></param>
		/// <param name="createdDuringViewFixup"></param>
		public override void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);

			// Reposition any labels with PositionInterpretation.Host
			if (iteration == 0)
			{
				foreach (Decorator d in this.Decorators)
				{
					if (d.RequiresHost)
					{
						d.RepositionHostShape(d.GetHostShape(this));
					}
				}
			}
		}
		#endregion
	}
}
