#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	using Microsoft.VisualStudio.Modeling.Diagrams;

	#region AnalogFunctionBlockShape

	/// <summary>
	/// AnalogFunctionBlockShape specific behavior for the AnalogFunctionBlockShape BaseShape.
	/// </summary>
	/// <remarks>DomainClass Id: 8d597060-0cb8-4fee-8eb0-5dba124b7b63.</remarks>
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockShape.Disp" +
		"layName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockShape.Desc" +
		"ription", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("8d597060-0cb8-4fee-8eb0-5dba124b7b63")]
	public abstract class AnalogFunctionBlockShapeBase : FunctionBlockShape
	{
		#region Base overrides
		
		/// <summary>
		/// This is static, so one style set is shared by every AnalogFunctionBlockShape. It is
		/// created on first access, which runs InitializeResources through the whole base chain.
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;
		/// <summary>
		/// The StyleSet associated with this DiagramItem.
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
		/// <summary>
		/// This is static and shared by every instance of the class, so changing a field in this
		/// list changes it for all shapes of this class. It is built once, by InitializeShapeFields
		/// through the base chain.
		/// </summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;
		
		/// <summary>
		/// Returns the list of Field objects used by this shape.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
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
		/// <summary>
		/// This is static and shared by all instances. It is built lazily from the shape fields
		/// list, so ShapeFields is populated as a side effect of the first read here.
		/// </summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;
		
		/// <summary>
		/// Event that fires once the decorator list is initialized
		/// </summary>
		public static event global::System.EventHandler DecoratorsInitialized;
		
		/// <summary>
		/// Returns the list of Decorator objects used by this shape.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					decorators = this.CreateDecorators();
					 
					// The event fires only once per class, when the shared decorator list is first
					// built, and the sender is whichever instance happened to ask first. A handler
					// added after that point is never called for this class.
					if (DecoratorsInitialized != null)
						DecoratorsInitialized(
							this,
							global::System.EventArgs.Empty);
				}
				return decorators;
			}
		}
		
		/// <summary>
		/// Searches for the decorator in this shape's decorator list that has the specified name
		/// and returns it. If not found, returns null.
		/// </summary>
		public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindAnalogFunctionBlockShapeDecorator(string decoratorName)
		{
			// This returns null until some instance has read Decorators, because the static list
			// is only built on that first read. Callers that run before any shape of this class is
			// initialized get null even for names that exist.
			if (decorators == null)
				return null;
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}
		
		/// <summary>
		/// Called to perform initialization for a newly instantiated element, and to perform tasks that should occur each time a file is loaded. For example, use it to add event handlers. See <see cref="E:Microsoft.VisualStudio.Modeling.ModelElement.Initialize"/>.
		/// </summary>
		public override void OnInitialize()
		{
			// The base runs first, so inherited setup is finished before the decorators are
			// touched. Reading Decorators here is also what builds the shared list the first time.
			base.OnInitialize();
			
			// Configure all decorators so that they are connected to the appropriate host shape
			foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in this.Decorators)
			{
				// Only decorators that report RequiresHost are attached. Plain ShapeDecorators
				// created in this file are left alone by this loop.
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}
		
		/// <summary>
		/// Gets the default size of the shape, in meters.
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD DefaultSize
		{
			get
			{
				// The width of 3.35 and height of 3 are in diagram world units.
				// FBViolationCNTShape keeps the same width and is 0.42 taller.
				return new global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD(3.35D, 3D);
			}
		}
		
		/// <summary>
		/// Returns the base image for the shape, if any.
		/// </summary>
		protected override global::System.Drawing.Image Image
		{
			get
			{
				// The image is fetched through the resource manager each time the property is
				// read, rather than cached on the shape.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("AnalogFunctionBlockShapeImage"));
			}
		}

		/// <summary>
		/// Initializes a new instance of <see cref="AnalogFunctionBlockShape"/>.
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values for the newly created element.</param>
		protected AnalogFunctionBlockShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		#endregion

		/// <summary>
		/// Domain Class Id for the AnalogFunctionBlockShape BaseShape.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = global::System.Guid.Parse("8d597060-0cb8-4fee-8eb0-5dba124b7b63"); 
	}
	#endregion

	#region AnalogFunctionBlockShape
	/// <summary>
	/// AnalogFunctionBlockShape specific behavior for the AnalogFunctionBlockShape BaseShape.
	/// </summary>
	/// <remarks>DomainClass Id: 8d597060-0cb8-4fee-8eb0-5dba124b7b63.</remarks>
	[global::System.CLSCompliant(true)]
	public class AnalogFunctionBlockShape : AnalogFunctionBlockShapeBase
	{
		/// <summary>
		/// Initializes a new instance of <see cref="AnalogFunctionBlockShape"/>.
		/// </summary>
		/// <param name="store">Store where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values for the newly created element.</param>
		public AnalogFunctionBlockShape(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) 
			: this((store != null ? store.DefaultPartitionForClass(AnalogFunctionBlockShape.DomainClassId) : null), propertyAssignments)
		{
		}
		/// <summary>
		/// Initializes a new instance of <see cref="AnalogFunctionBlockShape"/>.
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values for the newly created element.</param>
		public AnalogFunctionBlockShape(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) 
			: base(partition, propertyAssignments)
		{
		}
	}
	#endregion

	#region FunctionBlockBaseShape

	/// <summary>
	/// FunctionBlockBaseShape specific behavior for the FunctionBlockBaseShape BaseShape.
	/// </summary>
	/// <remarks>DomainClass Id: 30eb6578-9314-43e2-855d-39e6b5c2954c.</remarks>
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseShape.DisplayName" +
		"", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockBaseShape.Descrip" +
		"tion", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("30eb6578-9314-43e2-855d-39e6b5c2954c")]
	public abstract class FunctionBlockBaseShapeBase : global::Microsoft.VisualStudio.Modeling.Diagrams.ImageShape
	{
		#region Base overrides

		/// <summary>
		/// Defines the resources associated with this shape.
		/// </summary>
		protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings fontSettings;
			fontSettings = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			fontSettings.Style = global::System.Drawing.FontStyle.Regular;
			// 0.125 is 9/72, which matches the "9" in the resource id ShapeTextRegular9. The
			// state, InstanceName and OrderOfExecutionNumber fields all refer to this font by that
			// id string.
			fontSettings.Size = 0.125F;
			// The empty first argument and the "ShapeTextRegular9" name together form the key.
			// Every field that sets DefaultFontId must use the exact same pair.
			classStyleSet.AddFont(new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextRegular9"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontSettings);}
		
		/// <summary>
		/// Initializes the shape fields for this shape.
		/// </summary>
		/// <param name="shapeFields">The list to add shape fields to.</param>
		protected override void InitializeShapeFields(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
		{
			// The base fields are added first, so a derived class's list always starts with the
			// inherited fields. Each name string here is the key that InitializeDecorators later
			// uses to find the field.
			base.InitializeShapeFields(shapeFields);
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField state_textData;
			// "state" is the lookup key used in InitializeDecorators. It must stay identical in
			// both places.
			state_textData = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("state");
			state_textData.DefaultText = "";
			state_textData.DefaultFocusable = true;
			state_textData.DefaultAutoSize = true;
			// These minimums keep an empty text field one line tall and one character wide, so it
			// still has a size that can be focused and edited.
			state_textData.AnchoringBehavior.MinimumHeightInLines = 1D;
			state_textData.AnchoringBehavior.MinimumWidthInCharacters = 1D;
			// The fields in this file are marked Invisible to accessibility clients, so screen
			// readers do not announce them as separate items.
			state_textData.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			state_textData.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextRegular9");
			shapeFields.Add(state_textData);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField OnlineStatus_decorator;
			OnlineStatus_decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("OnlineStatus");
			// Images are looked up by resource name. The key follows the pattern class name +
			// field name + "DefaultImage", so renaming the field without renaming the resource
			// loses the link.
			OnlineStatus_decorator.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FunctionBlockBaseShapeOnlineStatusDefaultImage"));
			shapeFields.Add(OnlineStatus_decorator);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField IsInRun_decorator;
			IsInRun_decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("IsInRun");
			IsInRun_decorator.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FunctionBlockBaseShapeIsInRunDefaultImage"));
			shapeFields.Add(IsInRun_decorator);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField IsInSafe_decorator;
			IsInSafe_decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("IsInSafe");
			IsInSafe_decorator.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FunctionBlockBaseShapeIsInSafeDefaultImage"));
			shapeFields.Add(IsInSafe_decorator);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField IsInError_decorator;
			IsInError_decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("IsInError");
			IsInError_decorator.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FunctionBlockBaseShapeIsInErrorDefaultImage"));
			shapeFields.Add(IsInError_decorator);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField IsInStart_decorator;
			IsInStart_decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("IsInStart");
			IsInStart_decorator.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FunctionBlockBaseShapeIsInStartDefaultImage"));
			shapeFields.Add(IsInStart_decorator);
		}
		
		/// <summary>
		/// Initializes and adds to the list the decorators used by this shape. Any shape fields needed by the decorators
		/// should be set in their default state at this point.
		/// </summary>
		/// <param name="shapeFields">The collection of shape fields to which the decorators are bound.</param>
		/// <param name="decorators">The list to add decorators to.</param>
		protected override void InitializeDecorators(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields, global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
		{
			// The base decorators are added before these, so this shape's own ones come later in
			// the list.
			base.InitializeDecorators(shapeFields, decorators);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator state_shapeDecorator;
			// The state text has an empty default and auto-sizes from the bottom right corner, so
			// it grows leftward and upward as text appears. An empty value still keeps one line by
			// one character because of the minimums set on the field.
			state_shapeDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "state"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerBottomRight, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(state_shapeDecorator);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator OnlineStatus_shapeDecorator;
			// All five status images are anchored at OuterTopLeft with no offset, so they occupy
			// the same spot outside the block's corner and overlap one another. Giving any one of
			// them an offset breaks that stacking.
			OnlineStatus_shapeDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "OnlineStatus"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.OuterTopLeft, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(OnlineStatus_shapeDecorator);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator IsInRun_shapeDecorator;
			IsInRun_shapeDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "IsInRun"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.OuterTopLeft, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(IsInRun_shapeDecorator);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator IsInSafe_shapeDecorator;
			IsInSafe_shapeDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "IsInSafe"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.OuterTopLeft, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(IsInSafe_shapeDecorator);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator IsInError_shapeDecorator;
			IsInError_shapeDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "IsInError"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.OuterTopLeft, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(IsInError_shapeDecorator);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator IsInStart_shapeDecorator;
			IsInStart_shapeDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "IsInStart"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.OuterTopLeft, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(IsInStart_shapeDecorator);
			
		}
		
		/// <summary>
		/// Called by bounds fixup goo after the bounds of the shape have been changed.
		/// </summary>
		/// <param name="fixupState">Flags indicating the cause of the event (changes to model state, fonts, or both).</param>
		/// <param name="iteration">The number of times bounds fixup has been run. Zero on the first call.</param>
		/// <param name="createdDuringViewFixup">True if view fixup created this shape as a missing shape not otherwise created on load.</param>
		/// <remarks>Use BoundsFixupState to determine if the fixup is being performed for a change of bounds or change of resources.</remarks>
		public override void OnBoundsFixup(global::Microsoft.VisualStudio.Modeling.Diagrams.BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);
			
			// Reposition all decorators who request repositioning
			if (iteration == 0)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in this.Decorators)
				{
					if (decorator.RequiresHost)
					{
						// GetHostShape is asked for each decorator's own host rather than this
						// shape itself, so the reposition applies to whatever the decorator is
						// attached to.
						decorator.RepositionHostShape(decorator.GetHostShape(this));
					}
				}
			}
		}

		/// <summary>
		/// Returns the base image for the shape, if any.
		/// </summary>
		protected override global::System.Drawing.Image Image
		{
			get
			{
				// The resource key is "FunctionBlockBaseShapeImage". Derived classes override this
				// property with their own key.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FunctionBlockBaseShapeImage"));
			}
		}

		/// <summary>
		/// Initializes a new instance of <see cref="FunctionBlockBaseShape"/>.
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values for the newly created element.</param>
		protected FunctionBlockBaseShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		#endregion

		/// <summary>
		/// Domain Class Id for the FunctionBlockBaseShape BaseShape.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = global::System.Guid.Parse("30eb6578-9314-43e2-855d-39e6b5c2954c"); 
	}
	#endregion

	#region FBViolationCNTShape

	/// <summary>
	/// FBViolationCNTShape specific behavior for the FBViolationCNTShape BaseShape.
	/// </summary>
	/// <remarks>DomainClass Id: 89e0d38b-5c80-4098-b0a1-e52b732c7af8.</remarks>
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBViolationCNTShape.DisplayNa" +
		"me", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBViolationCNTShape.Descrip" +
		"tion", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("89e0d38b-5c80-4098-b0a1-e52b732c7af8")]
	public abstract class FBViolationCNTShapeBase : AnalogFunctionBlockShape
	{
		#region Base overrides
		
		/// <summary>
		/// This class keeps its own static style set, separate from the one in
		/// AnalogFunctionBlockShapeBase, so the Bold8 font added below reaches only this shape and
		/// its subclasses.
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;
		/// <summary>
		/// The StyleSet associated with this DiagramItem.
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
		/// <summary>
		/// This is a separate static list, so FBViolationCNTShape gets its own fields, including
		/// the inherited ones recreated by the base InitializeShapeFields call.
		/// </summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;
		
		/// <summary>
		/// Returns the list of Field objects used by this shape.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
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
		/// <summary>
		/// This is a separate static list for this class. It holds the base decorators followed by
		/// the seven added in InitializeDecorators.
		/// </summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;
		
		/// <summary>
		/// Event that fires once the decorator list is initialized
		/// </summary>
		public static event global::System.EventHandler DecoratorsInitialized;
		
		/// <summary>
		/// Returns the list of Decorator objects used by this shape.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					decorators = this.CreateDecorators();
					 
					// The event fires only once for FBViolationCNTShapeBase, when its own shared
					// list is first built. It is a separate event from the one declared on
					// AnalogFunctionBlockShapeBase, so subscribing to one does not hear the other.
					if (DecoratorsInitialized != null)
						DecoratorsInitialized(
							this,
							global::System.EventArgs.Empty);
				}
				return decorators;
			}
		}
		
		/// <summary>
		/// Searches for the decorator in this shape's decorator list that has the specified name
		/// and returns it. If not found, returns null.
		/// </summary>
		public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindFBViolationCNTShapeDecorator(string decoratorName)
		{
			// This returns null until an FBViolationCNTShape instance has read Decorators. It
			// searches only this class's own static list, not the list held by
			// AnalogFunctionBlockShapeBase.
			if (decorators == null)
				return null;
			return ShapeElement.FindDecorator(decorators, decoratorName);
		}
		
		/// <summary>
		/// Called to perform initialization for a newly instantiated element, and to perform tasks that should occur each time a file is loaded. For example, use it to add event handlers. See <see cref="E:Microsoft.VisualStudio.Modeling.ModelElement.Initialize"/>.
		/// </summary>
		public override void OnInitialize()
		{
			// The base call already walks AnalogFunctionBlockShapeBase's Decorators. Because the
			// property is overridden, that walk reaches this class's list too, so host
			// configuration may run twice for the same decorators.
			base.OnInitialize();
			
			// Configure all decorators so that they are connected to the appropriate host shape
			foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in this.Decorators)
			{
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}
		
		/// <summary>
		/// Gets the default size of the shape, in meters.
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD DefaultSize
		{
			get
			{
				// The extra 0.42 of height, compared with the analog base at 3.35 by 3, gives room
				// for the name lines and the output markers placed at y 1.56.
				return new global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD(3.35D, 3.42D);
			}
		}

		/// <summary>
		/// Defines the resources associated with this shape.
		/// </summary>
		protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings fontSettings;
			fontSettings = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			fontSettings.Style = global::System.Drawing.FontStyle.Bold;
			// 0.11111111 is 8/72. If the 72 units per world unit implied by the Regular9 name
			// holds, this is 8 points, matching the "8" in the id. The id string is what
			// DefaultFontId looks up, so renaming it here means renaming it wherever it is used.
			fontSettings.Size = 0.11111111F;
			classStyleSet.AddFont(new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextBold8"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontSettings);
			fontSettings = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			// This re-registers ShapeTextRegular9 with the same settings the base already added.
			// If the two definitions differ, which one wins depends on how StyleSet.AddFont treats
			// a repeated id, so keep them identical.
			fontSettings.Style = global::System.Drawing.FontStyle.Regular;
			fontSettings.Size = 0.125F;
			classStyleSet.AddFont(new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextRegular9"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontSettings);}
		
		/// <summary>
		/// Initializes the shape fields for this shape.
		/// </summary>
		/// <param name="shapeFields">The list to add shape fields to.</param>
		protected override void InitializeShapeFields(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
		{
			// This call adds the state field and the five status image fields from
			// FunctionBlockBaseShapeBase before the fields below. Field names must stay unique
			// across the chain, or the lookup by name will find the wrong one.
			base.InitializeShapeFields(shapeFields);
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField FunctionName_textData;
			FunctionName_textData = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("FunctionName");
			// Default texts come from the domain model resources by key. A missing key gives
			// whatever ResourceManager.GetString returns for it, not this key's name.
			FunctionName_textData.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBViolationCNTShapeFunctionNameDefaultText");
			FunctionName_textData.DefaultFocusable = true;
			FunctionName_textData.DefaultAutoSize = true;
			FunctionName_textData.AnchoringBehavior.MinimumHeightInLines = 1D;
			FunctionName_textData.AnchoringBehavior.MinimumWidthInCharacters = 1D;
			FunctionName_textData.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			FunctionName_textData.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextBold8");
			shapeFields.Add(FunctionName_textData);
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField InstanceName_textData;
			InstanceName_textData = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("InstanceName");
			InstanceName_textData.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBViolationCNTShapeInstanceNameDefaultText");
			InstanceName_textData.DefaultFocusable = true;
			InstanceName_textData.DefaultAutoSize = true;
			InstanceName_textData.AnchoringBehavior.MinimumHeightInLines = 1D;
			InstanceName_textData.AnchoringBehavior.MinimumWidthInCharacters = 1D;
			InstanceName_textData.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			InstanceName_textData.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextRegular9");
			shapeFields.Add(InstanceName_textData);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField fbIcon_decorator;
			fbIcon_decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("fbIcon");
			fbIcon_decorator.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBViolationCNTShapefbIconDefaultImage"));
			shapeFields.Add(fbIcon_decorator);
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField OrderOfExecutionNumber_textData;
			OrderOfExecutionNumber_textData = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("OrderOfExecutionNumber");
			OrderOfExecutionNumber_textData.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBViolationCNTShapeOrderOfExecutionNumberDefaultText");
			OrderOfExecutionNumber_textData.DefaultFocusable = true;
			OrderOfExecutionNumber_textData.DefaultAutoSize = true;
			OrderOfExecutionNumber_textData.AnchoringBehavior.MinimumHeightInLines = 1D;
			OrderOfExecutionNumber_textData.AnchoringBehavior.MinimumWidthInCharacters = 1D;
			OrderOfExecutionNumber_textData.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			OrderOfExecutionNumber_textData.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId("", "ShapeTextRegular9");
			shapeFields.Add(OrderOfExecutionNumber_textData);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField innerBlock_decorator;
			innerBlock_decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("innerBlock");
			innerBlock_decorator.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBViolationCNTShapeinnerBlockDefaultImage"));
			shapeFields.Add(innerBlock_decorator);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField Out_0_decorator;
			Out_0_decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_0");
			Out_0_decorator.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBViolationCNTShapeOut_0DefaultImage"));
			shapeFields.Add(Out_0_decorator);
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField Out_1_decorator;
			Out_1_decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_1");
			Out_1_decorator.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBViolationCNTShapeOut_1DefaultImage"));
			shapeFields.Add(Out_1_decorator);
		}
		
		/// <summary>
		/// Initializes and adds to the list the decorators used by this shape. Any shape fields needed by the decorators
		/// should be set in their default state at this point.
		/// </summary>
		/// <param name="shapeFields">The collection of shape fields to which the decorators are bound.</param>
		/// <param name="decorators">The list to add decorators to.</param>
		protected override void InitializeDecorators(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields, global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
		{
			// Every name passed to FindShapeField below must match a name used in
			// InitializeShapeFields exactly, including case, such as "fbIcon" and "innerBlock".
			base.InitializeDecorators(shapeFields, decorators);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FunctionName_shapeDecorator;
			// The x offset of 0.3 leaves room for fbIcon, which sits at the same InnerTopLeft
			// corner with no offset. Shrinking it lets the name run over the icon.
			FunctionName_shapeDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "FunctionName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3D, 0D));
			decorators.Add(FunctionName_shapeDecorator);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator InstanceName_shapeDecorator;
			// This uses the same 0.3 indent as FunctionName. The 0.15 drop places it one line
			// below, since the bold font above is about 0.11 high. A larger function name font
			// would need a larger drop.
			InstanceName_shapeDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "InstanceName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3D, 0.15D));
			decorators.Add(InstanceName_shapeDecorator);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator fbIcon_shapeDecorator;
			fbIcon_shapeDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "fbIcon"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(fbIcon_shapeDecorator);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator OrderOfExecutionNumber_shapeDecorator;
			// The order number is anchored to the opposite corner from the icon and names, so a
			// long instance name grows toward it rather than past the left edge.
			OrderOfExecutionNumber_shapeDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopRight, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(OrderOfExecutionNumber_shapeDecorator);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator innerBlock_shapeDecorator;
			// The offset (0.27, 0.45) is measured from the inner top left corner and places the
			// inner image below the two name lines, which end at roughly 0.15 + 0.125.
			innerBlock_shapeDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "innerBlock"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.27D, 0.45D));
			decorators.Add(innerBlock_shapeDecorator);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator Out_0_shapeDecorator;
			// Out_0 and Out_1 use the same corner and the same offset, so their images are drawn
			// exactly on top of each other. Moving one without the other separates them. The
			// offset puts both 1.35 right of and 1.56 below the inner top left corner, which is
			// near the middle of the 3.35 by 3.42 default size.
			Out_0_shapeDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Out_0"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.35D, 1.56D));
			decorators.Add(Out_0_shapeDecorator);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator Out_1_shapeDecorator;
			Out_1_shapeDecorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Out_1"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.35D, 1.56D));
			decorators.Add(Out_1_shapeDecorator);
			
		}
		
		/// <summary>
		/// Called by bounds fixup goo after the bounds of the shape have been changed.
		/// </summary>
		/// <param name="fixupState">Flags indicating the cause of the event (changes to model state, fonts, or both).</param>
		/// <param name="iteration">The number of times bounds fixup has been run. Zero on the first call.</param>
		/// <param name="createdDuringViewFixup">True if view fixup created this shape as a missing shape not otherwise created on load.</param>
		/// <remarks>Use BoundsFixupState to determine if the fixup is being performed for a change of bounds or change of resources.</remarks>
		public override void OnBoundsFixup(global::Microsoft.VisualStudio.Modeling.Diagrams.BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
			base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);
			
			// Reposition all decorators who request repositioning
			if (iteration == 0)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in this.Decorators)
				{
					if (decorator.RequiresHost)
					{
						decorator.RepositionHostShape(decorator.GetHostShape(this));
					}
				}
			}
		}

		/// <summary>
		/// Returns the base image for the shape, if any.
		/// </summary>
		protected override global::System.Drawing.Image Image
		{
			get
			{
				// This overrides both base images. An FBViolationCNTShape shows only the resource
				// named here.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBViolationCNTShapeImage"));
			}
		}

		/// <summary>
		/// Initializes a new instance of <see cref="FBViolationCNTShape"/>.
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain properties and their corresponding values for the newly created element.</param>
		protected FBViolationCNTShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, propertyAssignments)
		{
		}
		#endregion

		/// <summary>
		/// Domain Class Id for the FBViolationCNTShape BaseShape.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = global::System.Guid.Parse("89e0d38b-5c80-4098-b0a1-e52b732c7af8"); 
	}
	#endregion
}
#pragma warning restore 1591
