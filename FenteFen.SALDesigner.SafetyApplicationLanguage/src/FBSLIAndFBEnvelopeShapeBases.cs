/*
 * Defines the diagram appearance of two abstract shape classes derived from
 * AnalogFunctionBlockShape: fonts, seven text and image fields, where each field sits inside the
 * shape, the default size and the shape image. Each class keeps its style set, field list and
 * decorator list in static fields that are built on first read and then shared by all its
 * instances. Reading ClassStyleSet leads to InitializeResources, which registers two fonts.
 * Reading ShapeFields leads to InitializeShapeFields, whose fields name those fonts by id. Reading
 * Decorators leads to InitializeDecorators, which finds those fields by name and pins them at
 * fixed offsets. The two classes differ only in resource keys, field order and the vertical
 * offsets of the inner block and output images.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Auto-generated base class for FBSLIShape.
    /// </summary>
    [global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLIShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBSLIShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [global::Microsoft.VisualStudio.Modeling.DomainObjectId("6587cd51-4994-41a8-97d5-a620c6ad91b7")]
    [global::System.CLSCompliant(true)]
    [global::Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
    public abstract class FBSLIShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockShape
    {
        
        #region Constructor, domain class Id
        
        /// <summary>
        /// FBSLIShape domain class id.
        /// </summary>
        public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x6587cd51,0x4994,0x41a8,0x97,0xd5,0xa6,0x20,0xc6,0xad,0x91,0xb7);

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="partition">Partition where the new element is created.</param>
        /// <param name="propertyAssignments">Domain property id/value pairs to set once the element is created.</param>
        protected FBSLIShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion

/// <summary>
/// One StyleSet shared by every FBSLIShape instance; it stays null until ClassStyleSet is first
/// read and is never cleared afterwards.
/// </summary>
private static Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;
		
		/// <summary>
/// Get the StyleSet for this shape.
/// </summary>
protected override Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
{
	get
	{
		#region Customize ClassStyleSet getter
		// The first read builds the set through CreateClassStyleSet, which runs the
		// InitializeResources override below, so the two fonts are registered once; every later
		// read returns that same object.
		if (classStyleSet == null)
		{
			classStyleSet = this.CreateClassStyleSet();
		}
		return classStyleSet;
		#endregion
	}
}
        /// <summary>
        /// Static field list for all FBSLIShape instances, built on first access and reused after
        /// that, so a change made to the list through one shape is seen by all of them.
        /// </summary>
        private static System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;
		
		/// <summary>
/// Get the ShapeFields for this shape.
/// </summary>
public override System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
{
	get
	{
		#region Customize ShapefieldsList getter
		if (shapeFields == null)
		{
			// base.CreateShapeFields is a non-virtual call to the inherited builder, but that
			// builder still calls the InitializeShapeFields override below, so this class's seven
			// fields are added.
			shapeFields = base.CreateShapeFields();
		}
		return shapeFields;
		#endregion
	}
}		/// <summary>
        /// A delegate which notifies that the decorators have been initialized
        /// </summary>
        public static event System.EventHandler DecoratorsInitialized;
        
        /// <summary>
        /// Null until the Decorators getter first runs; FindFBSLIShapeDecorator reads this field
        /// directly and so returns nothing useful before that.
        /// </summary>
        private static System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;
        
        /// <summary>
		/// Get the collection of Decorators for the shape.
		/// </summary>
		public override System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				#region Customize Decorator getter
				if (decorators == null)
				{
					// CreateDecorators fills the list through InitializeDecorators, which matches
					// each decorator to a field from the shape field list by name.
					decorators = this.CreateDecorators();
					// Raised only on the one read that builds the list, with the triggering shape
					// as sender; a handler subscribed after that point never receives it, and the
					// null check skips the raise when nobody has subscribed.
					if (DecoratorsInitialized != null)
					{
						DecoratorsInitialized(this, System.EventArgs.Empty);
					}
				}
				return decorators;
				#endregion
			}
		}
		/// <summary>
        /// Find the Decorator for this shape with the specified name
        /// </summary>
        /// <param name="decoratorName">The name of the decorator</param>
        public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindFBSLIShapeDecorator(string decoratorName)
        {
            // Returns null before any FBSLIShape has read Decorators, because the static list is
            // built lazily, not when the type loads.
            if (null == decorators)
            {
                return null;
            }
            // The search runs over the shared list, so the Decorator returned is the same object
            // all FBSLIShape instances draw with.
            return Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(decorators, decoratorName);
        }
		
		
		/// <summary>
/// Called when this shape has been initialized.
/// </summary>
public override void OnInitialize()
{
	#region Customize the OnInitialize method
	base.OnInitialize();

	// Reading Decorators here forces the shared list to exist and, for the first shape, raises
	// DecoratorsInitialized, so the static finder works once any shape has been initialized.
	foreach (Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in this.Decorators)
	{
		// Decorators that require a host shape are typically created
		// as a nested shape. Create those nested shape instances here.
		if (decorator.RequiresHost)
		{
			decorator.ConfigureHostShape(this);
		}
	}
	#endregion
}

        /// <summary>
        /// Gets the default size as a double for a shape which uses auto-size.
        /// </summary>
        public override global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD DefaultSize
        {
            get
            {
                // Width 3.35 and height 3.42 in diagram units; the decorator offsets below are
                // measured inside this box.
                return new global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD(3.35D, 3.42D);
            }
        }


		#region Resource initialization
		
		protected override void InitializeResources(Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
{
	#region Customize resource initialization
	// Base resources are set up first, and then two fonts are added under string ids that the text
	// fields refer to by exactly these names.
	base.InitializeResources(classStyleSet);
	// Bold font for FunctionName; 8 points divided by 72 points per inch gives about 0.1111 inch.
	classStyleSet.AddFont(new Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("","ShapeTextBold8"),Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, new Microsoft.VisualStudio.Modeling.Diagrams.FontSettings()
	{
		Style = System.Drawing.FontStyle.Bold,
		Size = 0.11111111F/*8.0/72.0*/,
	});
	// Regular font for InstanceName and OrderOfExecutionNumber; 9 / 72 gives exactly 0.125 inch.
	classStyleSet.AddFont(new Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("","ShapeTextRegular9"),Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, new Microsoft.VisualStudio.Modeling.Diagrams.FontSettings()
	{
		Style = System.Drawing.FontStyle.Regular,
		Size = 0.125F/*9.0/72.0*/,
	});
	
	#endregion
}

		#endregion		

#region ShapeField initialization

protected override void InitializeShapeFields(System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
{
	#region Customize ShapeFields
	// Inherited fields come first, then three text fields and four image fields are added; each
	// constructor name is the key InitializeDecorators later searches for.
	base.InitializeShapeFields(shapeFields);
	Microsoft.VisualStudio.Modeling.Diagrams.TextField retVal0 = new Microsoft.VisualStudio.Modeling.Diagrams.TextField("FunctionName");
// Default text comes from a resource whose key joins the shape name, the field name and
// DefaultText.
retVal0.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBSLIShapeFunctionNameDefaultText");
// Lets the field take focus within the shape.
retVal0.DefaultFocusable = true;
retVal0.DefaultAutoSize = true;
// A minimum of one line by one character keeps the auto-sized field from shrinking to nothing when
// its text is empty.
retVal0.AnchoringBehavior.MinimumHeightInLines = 1D;
retVal0.AnchoringBehavior.MinimumWidthInCharacters = 1D;
// Sets the state this field reports to accessibility tools.
retVal0.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
// This id must match the bold font added in InitializeResources; the empty first argument is the
// same in both places.
retVal0.DefaultFontId = new Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("","ShapeTextBold8");
		shapeFields.Add(retVal0);
	// Same settings as FunctionName except the resource key and the regular 9-point font.
	Microsoft.VisualStudio.Modeling.Diagrams.TextField retVal1 = new Microsoft.VisualStudio.Modeling.Diagrams.TextField("InstanceName");
retVal1.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBSLIShapeInstanceNameDefaultText");
retVal1.DefaultFocusable = true;
retVal1.DefaultAutoSize = true;
retVal1.AnchoringBehavior.MinimumHeightInLines = 1D;
retVal1.AnchoringBehavior.MinimumWidthInCharacters = 1D;
retVal1.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
retVal1.DefaultFontId = new Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("","ShapeTextRegular9");
		shapeFields.Add(retVal1);
	Microsoft.VisualStudio.Modeling.Diagrams.ImageField retVal2 = new Microsoft.VisualStudio.Modeling.Diagrams.ImageField("fbIcon");
// The image is loaded from the resource once, when the static field list is built, so every shape
// shows that same default image.
retVal2.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSLIShapefbIconDefaultImage"));
		shapeFields.Add(retVal2);
	// Third text field, set up like InstanceName with the regular font and its own resource key.
	Microsoft.VisualStudio.Modeling.Diagrams.TextField retVal3 = new Microsoft.VisualStudio.Modeling.Diagrams.TextField("OrderOfExecutionNumber");
retVal3.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBSLIShapeOrderOfExecutionNumberDefaultText");
retVal3.DefaultFocusable = true;
retVal3.DefaultAutoSize = true;
retVal3.AnchoringBehavior.MinimumHeightInLines = 1D;
retVal3.AnchoringBehavior.MinimumWidthInCharacters = 1D;
retVal3.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
retVal3.DefaultFontId = new Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("","ShapeTextRegular9");
		shapeFields.Add(retVal3);
	Microsoft.VisualStudio.Modeling.Diagrams.ImageField retVal4 = new Microsoft.VisualStudio.Modeling.Diagrams.ImageField("innerBlock");
// The inner block image is placed further in by its decorator, below the two text lines.
retVal4.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSLIShapeinnerBlockDefaultImage"));
		shapeFields.Add(retVal4);
	Microsoft.VisualStudio.Modeling.Diagrams.ImageField retVal5 = new Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_0");
// Out_0 and Out_1 each load their own resource image, but InitializeDecorators gives both the same
// position.
retVal5.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSLIShapeOut_0DefaultImage"));
		shapeFields.Add(retVal5);
	Microsoft.VisualStudio.Modeling.Diagrams.ImageField retVal6 = new Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_1");
retVal6.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSLIShapeOut_1DefaultImage"));
		shapeFields.Add(retVal6);
	#endregion
}
#endregion
#region Decorator initialization

protected override void InitializeDecorators(
			System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields,
			System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
{
	#region Customize Decorators
	base.InitializeDecorators(shapeFields, decorators);
	// FunctionName sits 0.3 right of the inner top-left corner at the top edge, which leaves the
	// first 0.3 of width for fbIcon at (0, 0).
	Microsoft.VisualStudio.Modeling.Diagrams.Decorator retVal0 =	new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "FunctionName"),
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft,
		new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3D,0D));
	decorators.Add(retVal0);
	// Same x as FunctionName and 0.15 lower, so the instance name sits directly under the function
	// name.
	Microsoft.VisualStudio.Modeling.Diagrams.Decorator retVal1 =	new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "InstanceName"),
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft,
		new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3D,0.15D));
	decorators.Add(retVal1);
	Microsoft.VisualStudio.Modeling.Diagrams.Decorator retVal2 =	new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "fbIcon"),
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft,
		new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0D,0D));
	decorators.Add(retVal2);
	// Measured from the inner top-right corner with zero offset, so the number stays in that
	// corner whatever the shape's width.
	Microsoft.VisualStudio.Modeling.Diagrams.Decorator retVal3 =	new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"),
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopRight,
		new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0D,0D));
	decorators.Add(retVal3);
	// At (0.27, 0.45), below the instance name line at 0.15; the envelope shape uses x 0.37
	// instead.
	Microsoft.VisualStudio.Modeling.Diagrams.Decorator retVal4 =	new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "innerBlock"),
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft,
		new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.27D,0.45D));
	decorators.Add(retVal4);
	// Out_0 and the next decorator, Out_1, both sit at (1.35, 1.3), so their images share one
	// point.
	Microsoft.VisualStudio.Modeling.Diagrams.Decorator retVal5 =	new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_0"),
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft,
		new Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.35D,1.3D));
	decorators.Add(retVal5);
	Microsoft.VisualStudio.Modeling.Diagrams.Decorator retVal6 =	new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_1"),
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft,
		new Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.35D,1.3D));
	decorators.Add(retVal6);
	#endregion
}
#endregion
        
		/// <summary>
/// Gives a child shape an opportunity to fix the position and size of itself
/// and any nested children it may have.
/// </summary>
/// <param name="fixupState">The state of the logic that is ensuring that 
/// parents fully enclose child shapes.</param>
/// <param name="iteration">Used when BoundsFixupState is UserInitiated,
/// starts out at 0, then increments for each iteration of this callback.</param>
/// <param name="createdDuringViewFixup">This flag is true if the shape is created
/// during the running of the OnBoundsFixup for the view.</param>
public override void OnBoundsFixup(Microsoft.VisualStudio.Modeling.Diagrams.BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
{
	#region Customize OnBoundsFixup method
	// The base fixup runs before host shapes are moved, so they are placed against bounds the base
	// pass has already adjusted.
	base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);
	// Only the first iteration moves host shapes; later iterations of the same fixup leave them
	// where iteration 0 put them.
	if (iteration == 0)
	{
		foreach (Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in this.Decorators)
		{
			if (decorator.RequiresHost)
			{
				// GetHostShape finds this shape's nested host, which OnInitialize set up, and
				// RepositionHostShape moves it to match its decorator.
				decorator.RepositionHostShape(decorator.GetHostShape(this));
			}
		}
	}
	#endregion
}



        /// <summary>
        /// Gets the Image for the shape
        /// </summary>
        protected override global::System.Drawing.Image Image
        {
            get
            {
                // Nothing is cached here: each read fetches and converts the FBSLIShapeImage
                // resource again, unlike the static lists above.
                return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBSLIShapeImage"));
            }
        }
}
}
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Auto-generated base class for FBEnvelopeShape.
    /// </summary>
    [global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBEnvelopeShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBEnvelopeShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [global::Microsoft.VisualStudio.Modeling.DomainObjectId("6423f4a8-f4f6-438e-af20-0f2369a60ffa")]
    [global::System.CLSCompliant(true)]
    [global::Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
    public abstract class FBEnvelopeShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockShape
    {
        
        #region Constructor, domain class Id
        
        /// <summary>
        /// FBEnvelopeShape domain class id.
        /// </summary>
        public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x6423f4a8,0xf4f6,0x438e,0xaf,0x20,0x0f,0x23,0x69,0xa6,0x0f,0xfa);

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="partition">Partition where the new element is created.</param>
        /// <param name="propertyAssignments">Domain property id/value pairs to set once the element is created.</param>
        protected FBEnvelopeShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion

/// <summary>
/// Separate from the static field of the same name in FBSLIShapeBase, so the envelope shape builds
/// and keeps its own style set.
/// </summary>
private static Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;
		
		/// <summary>
/// Get the StyleSet for this shape.
/// </summary>
protected override Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
{
	get
	{
		#region Customize ClassStyleSet getter
		if (classStyleSet == null)
		{
			// Built once, on the first read, through CreateClassStyleSet and this class's
			// InitializeResources; later reads return the cached set.
			classStyleSet = this.CreateClassStyleSet();
		}
		return classStyleSet;
		#endregion
	}
}
        /// <summary>
        /// Field list shared by all FBEnvelopeShape instances and built on first access; it is not
        /// shared with FBSLIShape even though the field names are the same.
        /// </summary>
        private static System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;
		
		/// <summary>
/// Get the ShapeFields for this shape.
/// </summary>
public override System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
{
	get
	{
		#region Customize ShapefieldsList getter
		if (shapeFields == null)
		{
			// The inherited builder calls this class's InitializeShapeFields override, so the
			// envelope field order is used.
			shapeFields = base.CreateShapeFields();
		}
		return shapeFields;
		#endregion
	}
}		/// <summary>
        /// A delegate which notifies that the decorators have been initialized
        /// </summary>
        public static event System.EventHandler DecoratorsInitialized;
        
        /// <summary>
        /// Stays null until some FBEnvelopeShape reads Decorators, which is what
        /// FindFBEnvelopeShapeDecorator depends on.
        /// </summary>
        private static System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;
        
        /// <summary>
		/// Get the collection of Decorators for the shape.
		/// </summary>
		public override System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				#region Customize Decorator getter
				if (decorators == null)
				{
					decorators = this.CreateDecorators();
					// Fires once, on the call that builds the list; this event is separate from
					// the FBSLIShape event of the same name, so subscribers to one are not told
					// about the other.
					if (DecoratorsInitialized != null)
					{
						DecoratorsInitialized(this, System.EventArgs.Empty);
					}
				}
				return decorators;
				#endregion
			}
		}
		/// <summary>
        /// Find the Decorator for this shape with the specified name
        /// </summary>
        /// <param name="decoratorName">The name of the decorator</param>
        public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindFBEnvelopeShapeDecorator(string decoratorName)
        {
            // Null before any envelope shape has read Decorators, because nothing builds the list
            // earlier.
            if (null == decorators)
            {
                return null;
            }
            return Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(decorators, decoratorName);
        }
		
		
		/// <summary>
/// Called when this shape has been initialized.
/// </summary>
public override void OnInitialize()
{
	#region Customize the OnInitialize method
	base.OnInitialize();

	// Touching Decorators creates the shared list if needed before any host shapes are configured.
	foreach (Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in this.Decorators)
	{
		// Decorators that require a host shape are typically created
		// as a nested shape. Create those nested shape instances here.
		if (decorator.RequiresHost)
		{
			decorator.ConfigureHostShape(this);
		}
	}
	#endregion
}

        /// <summary>
        /// Gets the default size as a double for a shape which uses auto-size.
        /// </summary>
        public override global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD DefaultSize
        {
            get
            {
                // The same size as FBSLIShape, 3.35 by 3.42, so the two shapes take equal space on
                // a diagram.
                return new global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD(3.35D, 3.42D);
            }
        }


		#region Resource initialization
		
		protected override void InitializeResources(Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
{
	#region Customize resource initialization
	// Registers the same two font ids as FBSLIShape, into this class's own style set.
	base.InitializeResources(classStyleSet);
	// Bold font of 8 / 72 ≈ 0.1111 inch, named by the FunctionName field below.
	classStyleSet.AddFont(new Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("","ShapeTextBold8"),Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, new Microsoft.VisualStudio.Modeling.Diagrams.FontSettings()
	{
		Style = System.Drawing.FontStyle.Bold,
		Size = 0.11111111F/*8.0/72.0*/,
	});
	// Regular font of 9 / 72 = 0.125 inch for the instance name and order-of-execution fields.
	classStyleSet.AddFont(new Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("","ShapeTextRegular9"),Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, new Microsoft.VisualStudio.Modeling.Diagrams.FontSettings()
	{
		Style = System.Drawing.FontStyle.Regular,
		Size = 0.125F/*9.0/72.0*/,
	});
	
	#endregion
}

		#endregion		

#region ShapeField initialization

protected override void InitializeShapeFields(System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
{
	#region Customize ShapeFields
	// Fields are added in a different order from FBSLIShape: all three text fields first, then
	// fbIcon; decorators find them by name, so the order does not change where they are placed.
	base.InitializeShapeFields(shapeFields);
	Microsoft.VisualStudio.Modeling.Diagrams.TextField retVal0 = new Microsoft.VisualStudio.Modeling.Diagrams.TextField("FunctionName");
// Resource keys here start with FBEnvelopeShape, so both shapes can hold different default texts
// and images for fields with the same names.
retVal0.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBEnvelopeShapeFunctionNameDefaultText");
retVal0.DefaultFocusable = true;
retVal0.DefaultAutoSize = true;
// One line and one character minimum keep the auto-sized field visible when its text is empty.
retVal0.AnchoringBehavior.MinimumHeightInLines = 1D;
retVal0.AnchoringBehavior.MinimumWidthInCharacters = 1D;
retVal0.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
// Must match the bold font id registered in InitializeResources, or the field has no font entry by
// that id in the style set.
retVal0.DefaultFontId = new Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("","ShapeTextBold8");
		shapeFields.Add(retVal0);
	Microsoft.VisualStudio.Modeling.Diagrams.TextField retVal1 = new Microsoft.VisualStudio.Modeling.Diagrams.TextField("InstanceName");
retVal1.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBEnvelopeShapeInstanceNameDefaultText");
retVal1.DefaultFocusable = true;
retVal1.DefaultAutoSize = true;
retVal1.AnchoringBehavior.MinimumHeightInLines = 1D;
retVal1.AnchoringBehavior.MinimumWidthInCharacters = 1D;
retVal1.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
retVal1.DefaultFontId = new Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("","ShapeTextRegular9");
		shapeFields.Add(retVal1);
	// Placed third here, where FBSLIShape adds fbIcon first; its settings match InstanceName.
	Microsoft.VisualStudio.Modeling.Diagrams.TextField retVal2 = new Microsoft.VisualStudio.Modeling.Diagrams.TextField("OrderOfExecutionNumber");
retVal2.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBEnvelopeShapeOrderOfExecutionNumberDefaultText");
retVal2.DefaultFocusable = true;
retVal2.DefaultAutoSize = true;
retVal2.AnchoringBehavior.MinimumHeightInLines = 1D;
retVal2.AnchoringBehavior.MinimumWidthInCharacters = 1D;
retVal2.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
retVal2.DefaultFontId = new Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("","ShapeTextRegular9");
		shapeFields.Add(retVal2);
	Microsoft.VisualStudio.Modeling.Diagrams.ImageField retVal3 = new Microsoft.VisualStudio.Modeling.Diagrams.ImageField("fbIcon");
// Loaded once into the static field list, so all envelope shapes share this default icon image.
retVal3.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBEnvelopeShapefbIconDefaultImage"));
		shapeFields.Add(retVal3);
	Microsoft.VisualStudio.Modeling.Diagrams.ImageField retVal4 = new Microsoft.VisualStudio.Modeling.Diagrams.ImageField("innerBlock");
retVal4.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBEnvelopeShapeinnerBlockDefaultImage"));
		shapeFields.Add(retVal4);
	Microsoft.VisualStudio.Modeling.Diagrams.ImageField retVal5 = new Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_0");
// Out_0 and Out_1 have separate images, but the decorators below put both at one point.
retVal5.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBEnvelopeShapeOut_0DefaultImage"));
		shapeFields.Add(retVal5);
	Microsoft.VisualStudio.Modeling.Diagrams.ImageField retVal6 = new Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_1");
retVal6.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBEnvelopeShapeOut_1DefaultImage"));
		shapeFields.Add(retVal6);
	#endregion
}
#endregion
#region Decorator initialization

protected override void InitializeDecorators(
			System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields,
			System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
{
	#region Customize Decorators
	base.InitializeDecorators(shapeFields, decorators);
	Microsoft.VisualStudio.Modeling.Diagrams.Decorator retVal0 =	new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "FunctionName"),
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft,
		new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3D,0D));
	decorators.Add(retVal0);
	Microsoft.VisualStudio.Modeling.Diagrams.Decorator retVal1 =	new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "InstanceName"),
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft,
		new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3D,0.15D));
	decorators.Add(retVal1);
	Microsoft.VisualStudio.Modeling.Diagrams.Decorator retVal2 =	new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"),
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopRight,
		new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0D,0D));
	decorators.Add(retVal2);
	Microsoft.VisualStudio.Modeling.Diagrams.Decorator retVal3 =	new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "fbIcon"),
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft,
		new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0D,0D));
	decorators.Add(retVal3);
	Microsoft.VisualStudio.Modeling.Diagrams.Decorator retVal4 =	new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "innerBlock"),
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft,
		new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.37D,0.45D));
	decorators.Add(retVal4);
	Microsoft.VisualStudio.Modeling.Diagrams.Decorator retVal5 =	new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_0"),
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft,
		new Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.35D,1.56D));
	decorators.Add(retVal5);
	Microsoft.VisualStudio.Modeling.Diagrams.Decorator retVal6 =	new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_1"),
		Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft,
		new Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.35D,1.56D));
	decorators.Add(retVal6);
	#endregion
}
#endregion
        
		/// <summary>
/// Gives a child shape an opportunity to fix the position and size of itself
/// and any nested children it may have.
/// </summary>
/// <param name="fixupState">The state of the logic that is ensuring that 
/// parents fully enclose child shapes.</param>
/// <param name="iteration">Used when BoundsFixupState is UserInitiated,
/// starts out at 0, then increments for each iteration of this callback.</param>
/// <param name="createdDuringViewFixup">This flag is true if the shape is created
/// during the running of the OnBoundsFixup for the view.</param>
public override void OnBoundsFixup(Microsoft.VisualStudio.Modeling.Diagrams.BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
{
	#region Customize OnBoundsFixup method
	// Runs the base fixup first, then moves host shapes to match it.
	base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);
	// Host shapes are repositioned only on iteration 0, not again on later iterations.
	if (iteration == 0)
	{
		foreach (Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in this.Decorators)
		{
			if (decorator.RequiresHost)
			{
				// Each hosted decorator's nested shape is found for this shape and moved to the
				// decorator's position.
				decorator.RepositionHostShape(decorator.GetHostShape(this));
			}
		}
	}
	#endregion
}



        /// <summary>
        /// Gets the Image for the shape
        /// </summary>
        protected override global::System.Drawing.Image Image
        {
            get
            {
                // Each read looks up the FBEnvelopeShapeImage resource and converts it again; no
                // copy is kept in a field.
                return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBEnvelopeShapeImage"));
            }
        }
}
}
