#pragma warning disable 1591

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTofShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTofShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("a9325248-83fd-4886-8194-b02de83c6778")]
	public abstract class FBTofShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockShape
	{
	#region Constructor, domain class Id

		/// <summary>
		/// FBTofShape domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xa9325248, 0x83fd, 0x4886, 0x81, 0x94, 0xb0, 0x2d, 0xe8, 0x3c, 0x67, 0x78);

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		protected FBTofShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
	#endregion
		#region Type-specific
		/// <summary>
		/// The <see cref="global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet"/> which contains the styles
		/// for each <see cref="global::Microsoft.VisualStudio.Modeling.Diagrams.ClassStyleCategory"/> in this shape type.
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;

		/// <summary>
		/// Provides access to the class style set.
		/// The style set contains the styles
		/// for each <see cref="global::Microsoft.VisualStudio.Modeling.Diagrams.ClassStyleCategory"/> in this shape type.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				// The style set is created on first use and then reused by every FBTof shape. The
				// fonts added in InitializeResources are therefore registered only once.
				if (FBTofShapeBase.classStyleSet == null)
				{
					FBTofShapeBase.classStyleSet = this.CreateClassStyleSet();
				}
				return FBTofShapeBase.classStyleSet;
			}
		}

		/// <summary>
		/// Contains all <see cref="global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField"/> objects that represent
		/// the characteristics of this shape.
		/// </summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;

		/// <summary>
		/// Provides access to the structures used to configure the fields that represent
		/// the characteristics of elements of this shape.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
		{
			get
			{
				// The fields are static and built once per type. A field or default image changed
				// later in this list affects every shape of this type.
				if (FBTofShapeBase.shapeFields == null)
				{
					FBTofShapeBase.shapeFields = this.CreateShapeFields();
				}
				return FBTofShapeBase.shapeFields;
			}
		}

		/// <summary>
		/// Contains all the <see cref="global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator"/> objects that represent
		/// the decorators of this shape.
		/// </summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;

		/// <summary>
		/// Called the first time the Decorators property is invoked, allowing subscribers to
		/// manipulate the classwide collection of Decorator objects for this Shape.
		/// </summary>
		public static event global::System.EventHandler DecoratorsInitialized;

		/// <summary>
		/// Provides access to the structures used to configure the decorators of this designer.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				// The list is static, so it is built once for the FBTof type and shared by every
				// FBTof shape. Any change made to it, including one from a DecoratorsInitialized
				// handler, affects all of them.
				if (FBTofShapeBase.decorators == null)
				{
					FBTofShapeBase.decorators = this.CreateDecorators();
					// Provide an opportunity for the end-user to modify the decorators
					// after they are defined.
					if (FBTofShapeBase.DecoratorsInitialized != null)
					{
						// This event fires only on the first access, when the list is created. A
						// handler added afterwards never sees it and has no chance to modify the
						// decorators.
						FBTofShapeBase.DecoratorsInitialized(this, global::System.EventArgs.Empty);
					}
				}
				return FBTofShapeBase.decorators;
			}
		}

		/// <summary>
		/// Provides a static helper method for looking up a decorator by its name from the
		/// static Decorators list.
		/// </summary>
		/// <param name="decoratorName">Name of the decorator to lookup.</param>
		/// <returns>Returns null if no Decorator exists with the given name from the static Decorators list,
		/// or if the Decorators list has not been created.</returns>
		public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindFBTofShapeDecorator(string decoratorName)
		{
			// This returns null until something has read Decorators, and so has built the list.
			// Callers must cope with null before the first FBTof shape initializes.
			if (FBTofShapeBase.decorators == null)
			{
				return null;
			}

			return FindDecorator(FBTofShapeBase.decorators, decoratorName);
		}

		/// <summary>
		/// Ensures that the shape has been initialized when
		/// it is instantiated through a constructor instead of through a
		/// CreateShape Factory.
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize();
			// Reading Decorators here builds the static list if it does not exist yet. After this,
			// FindFBTofShapeDecorator can return results.
			foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in this.Decorators)
			{
				// Configure the host decorators to call ConfigureHostShape on their
				// host shape to resolve any cross decorator dependencies needed
				// before decorator shapes are created.
				if (decorator.RequiresHost)
				{
					// Only decorators flagged RequiresHost are bound to this shape. The others
					// need no per-shape setup.
					decorator.ConfigureHostShape(this);
				}
			}
		}

		/// <summary>
		/// Gets the default size for newly created shapes of this type.
		/// </summary>
		/// <remarks>The size is specified in diagram coordinates where 1 unit is 1/100 of an inch.</remarks>
		public override global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD DefaultSize
		{
			get
			{
				// Decorator offsets such as 1.37 and 0.89 are measured against this size.
				// Shrinking the shape below them pushes the output images past the outline.
				return new global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD(3.35, 2.25);
			}
		}

		/// <summary>
		/// Initialize resources
		/// </summary>
		/// <param name="classStyleSet">Owning class styleset</param>
		/// <remarks>Called by the <see cref="ClassStyleSet"/> property the first time the resources are needed.</remarks>
		protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings fontSettings;

			// Font ShapeTextBold8: 8 point Bold.
			fontSettings = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			fontSettings.Style=global::System.Drawing.FontStyle.Bold;
			// 8 point is expressed in inches here, at 72 points to the inch: 8 / 72 = 0.111111111.
			// Keep this value and the "8" in the resource name in step, because text fields pick
			// the font by that name, not by its size.
			fontSettings.Size=0.111111111f;
			// The id "ShapeTextBold8" is the key that DefaultFontId in InitializeShapeFields looks
			// up. If this string is renamed, the FunctionName field no longer finds this font.
			classStyleSet.AddFont(new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(global::System.String.Empty, "ShapeTextBold8"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontSettings);

			// Font ShapeTextRegular9: 9 point Regular.
			fontSettings = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			fontSettings.Style=global::System.Drawing.FontStyle.Regular;
			// 9 / 72 = 0.125, so this is the 9 point font at 72 points to the inch.
			fontSettings.Size=0.125f;
			// "ShapeTextRegular9" is shared by the InstanceName and OrderOfExecutionNumber fields.
			// A change here restyles both labels.
			classStyleSet.AddFont(new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(global::System.String.Empty, "ShapeTextRegular9"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontSettings);
		}

		/// <summary>
		/// Initialize shape fields
		/// </summary>
		/// <param name="shapeFields">Collection of shape fields to initialize.</param>
		/// <remarks>Called by the <see cref="ShapeFields"/> property the first time the collection is needed.</remarks>
		protected override void InitializeShapeFields(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
		{
			// Base fields are added first. The fields added after them are then found by name, and
			// FindShapeField in InitializeDecorators depends on that.
			base.InitializeShapeFields(shapeFields);

			// Image field fbIcon
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageFieldfbIcon = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("fbIcon");
			// Resource keys are prefixed with the shape name, so the FBTof and FBTon shapes each
			// load their own images.
			imageFieldfbIcon.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBTofShapefbIconDefaultImage"));
			shapeFields.Add(imageFieldfbIcon);

			// Text field FunctionName
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textFieldFunctionName = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("FunctionName");
			// The default text comes from resources. Editing this label means editing the resource
			// entry "FBTofShapeFunctionNameDefaultText", not this code.
			textFieldFunctionName.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBTofShapeFunctionNameDefaultText");
			textFieldFunctionName.DefaultFocusable = true;
			// With auto size on, the field grows with its text. The minimums below keep it at
			// least one line high and one character wide, even when the text is empty.
			textFieldFunctionName.DefaultAutoSize = true;
			textFieldFunctionName.AnchoringBehavior.MinimumHeightInLines = 1;
			textFieldFunctionName.AnchoringBehavior.MinimumWidthInCharacters = 1;
			// The field is marked invisible to accessibility clients even though it is drawn on
			// the shape.
			textFieldFunctionName.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			textFieldFunctionName.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(global::System.String.Empty, "ShapeTextBold8");
			shapeFields.Add(textFieldFunctionName);

			// Text field InstanceName
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textFieldInstanceName = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("InstanceName");
			textFieldInstanceName.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBTofShapeInstanceNameDefaultText");
			textFieldInstanceName.DefaultFocusable = true;
			textFieldInstanceName.DefaultAutoSize = true;
			textFieldInstanceName.AnchoringBehavior.MinimumHeightInLines = 1;
			textFieldInstanceName.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textFieldInstanceName.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			textFieldInstanceName.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(global::System.String.Empty, "ShapeTextRegular9");
			shapeFields.Add(textFieldInstanceName);

			// Text field OrderOfExecutionNumber
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textFieldOrderOfExecutionNumber = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("OrderOfExecutionNumber");
			textFieldOrderOfExecutionNumber.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBTofShapeOrderOfExecutionNumberDefaultText");
			textFieldOrderOfExecutionNumber.DefaultFocusable = true;
			textFieldOrderOfExecutionNumber.DefaultAutoSize = true;
			textFieldOrderOfExecutionNumber.AnchoringBehavior.MinimumHeightInLines = 1;
			textFieldOrderOfExecutionNumber.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textFieldOrderOfExecutionNumber.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			textFieldOrderOfExecutionNumber.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(global::System.String.Empty, "ShapeTextRegular9");
			shapeFields.Add(textFieldOrderOfExecutionNumber);

			// Image field innerBlock
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageFieldinnerBlock = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("innerBlock");
			imageFieldinnerBlock.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBTofShapeinnerBlockDefaultImage"));
			shapeFields.Add(imageFieldinnerBlock);

			// Image field Out_0
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageFieldOut_0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_0");
			imageFieldOut_0.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBTofShapeOut_0DefaultImage"));
			shapeFields.Add(imageFieldOut_0);

			// Image field Out_1
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageFieldOut_1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_1");
			imageFieldOut_1.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBTofShapeOut_1DefaultImage"));
			shapeFields.Add(imageFieldOut_1);
		}

		/// <summary>
		/// Initialize decorators
		/// </summary>
		/// <param name="shapeFields">Collection of shape fields that the decorators can reference.</param>
		/// <param name="decorators">Collection of decorators to initialize.</param>
		/// <remarks>Called by the <see cref="Decorators"/> property the first time the collection is needed.</remarks>
		protected override void InitializeDecorators(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields, global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
		{
			// The base decorators come first, so the list holds both inherited and FBTof
			// decorators. The name lookup in FindFBTofShapeDecorator searches all of them.
			base.InitializeDecorators(shapeFields, decorators);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator;

			// ShapeDecorator fbIcon
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "fbIcon"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			// FindShapeField resolves the field by the name given in InitializeShapeFields. Each
			// name string here must match that field name exactly.
			decorators.Add(decorator);

			// ShapeDecorator FunctionName
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "FunctionName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3,0));
			// The x offset of 0.3 leaves room for the fbIcon image at the top-left corner, which
			// has no offset.
			decorators.Add(decorator);

			// ShapeDecorator InstanceName
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "InstanceName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3,0.15));
			// This sits 0.15 below FunctionName at the same x of 0.3, so the instance name shows
			// as the line under the function name. Both labels clear the icon, which is anchored
			// at the corner.
			decorators.Add(decorator);

			// ShapeDecorator OrderOfExecutionNumber
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopRight, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			// The order number is anchored at the inner top right with no offset, so it stays in
			// the corner when the shape is resized. The left-anchored labels keep their fixed
			// offsets instead.
			decorators.Add(decorator);

			// ShapeDecorator innerBlock
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "innerBlock"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.5,0.65));
			// The offset (0.5, 0.65) is in the same units as DefaultSize. The inner block
			// therefore starts inside the 3.35 x 2.25 outline, below the name labels at y 0 and
			// 0.15.
			decorators.Add(decorator);

			// ShapeDecorator Out_0
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_0"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.37,0.89));
			// Out_0 and Out_1 use the same anchor and the same offset (1.37, 0.89), so both images
			// sit on the same spot. Moving one without the other separates them on every FBTof
			// shape.
			decorators.Add(decorator);

			// ShapeDecorator Out_1
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_1"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.37,0.89));
			decorators.Add(decorator);
		}

		/// <summary>
		/// Overridden. Gets the representative image for the ShapeType.
		/// </summary>
		/// <value>The shape type image.</value>
		protected override global::System.Drawing.Image Image
		{
			get
			{
				// The image is looked up from resources on every read and is not cached like the
				// static lists.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBTofShapeImage"));
			}
		}
		#endregion
	}

	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTonShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.FBTonShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
	[global::System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("9b24ab5e-9a1d-4b41-aa44-32d327f25b21")]
	public abstract class FBTonShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockShape
	{
	#region Constructor, domain class Id

		/// <summary>
		/// FBTonShape domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x9b24ab5e, 0x9a1d, 0x4b41, 0xaa, 0x44, 0x32, 0xd3, 0x27, 0xf2, 0x5b, 0x21);

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		protected FBTonShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
	#endregion
		#region Type-specific
		/// <summary>
		/// The <see cref="global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet"/> which contains the styles
		/// for each <see cref="global::Microsoft.VisualStudio.Modeling.Diagrams.ClassStyleCategory"/> in this shape type.
		/// </summary>
		private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;

		/// <summary>
		/// Provides access to the class style set.
		/// The style set contains the styles
		/// for each <see cref="global::Microsoft.VisualStudio.Modeling.Diagrams.ClassStyleCategory"/> in this shape type.
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				// The style set is created lazily and kept static, so InitializeResources runs
				// once for the FBTon type.
				if (FBTonShapeBase.classStyleSet == null)
				{
					FBTonShapeBase.classStyleSet = this.CreateClassStyleSet();
				}
				return FBTonShapeBase.classStyleSet;
			}
		}

		/// <summary>
		/// Contains all <see cref="global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField"/> objects that represent
		/// the characteristics of this shape.
		/// </summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;

		/// <summary>
		/// Provides access to the structures used to configure the fields that represent
		/// the characteristics of elements of this shape.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
		{
			get
			{
				// The field list is shared by all FBTon shapes and built on first access.
				if (FBTonShapeBase.shapeFields == null)
				{
					FBTonShapeBase.shapeFields = this.CreateShapeFields();
				}
				return FBTonShapeBase.shapeFields;
			}
		}

		/// <summary>
		/// Contains all the <see cref="global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator"/> objects that represent
		/// the decorators of this shape.
		/// </summary>
		private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;

		/// <summary>
		/// Called the first time the Decorators property is invoked, allowing subscribers to
		/// manipulate the classwide collection of Decorator objects for this Shape.
		/// </summary>
		public static event global::System.EventHandler DecoratorsInitialized;

		/// <summary>
		/// Provides access to the structures used to configure the decorators of this designer.
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				// The decorators are created once and shared by every FBTon shape. Changes made to
				// the list apply to all of them.
				if (FBTonShapeBase.decorators == null)
				{
					FBTonShapeBase.decorators = this.CreateDecorators();
					// Provide an opportunity for the end-user to modify the decorators
					// after they are defined.
					if (FBTonShapeBase.DecoratorsInitialized != null)
					{
						// This is raised only when the list is first built. Subscribe before any
						// FBTon shape reads Decorators.
						FBTonShapeBase.DecoratorsInitialized(this, global::System.EventArgs.Empty);
					}
				}
				return FBTonShapeBase.decorators;
			}
		}

		/// <summary>
		/// Provides a static helper method for looking up a decorator by its name from the
		/// static Decorators list.
		/// </summary>
		/// <param name="decoratorName">Name of the decorator to lookup.</param>
		/// <returns>Returns null if no Decorator exists with the given name from the static Decorators list,
		/// or if the Decorators list has not been created.</returns>
		public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindFBTonShapeDecorator(string decoratorName)
		{
			// This returns null while no FBTon shape has yet caused the static list to be built.
			if (FBTonShapeBase.decorators == null)
			{
				return null;
			}

			return FindDecorator(FBTonShapeBase.decorators, decoratorName);
		}

		/// <summary>
		/// Ensures that the shape has been initialized when
		/// it is instantiated through a constructor instead of through a
		/// CreateShape Factory.
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize();
			// Reading Decorators here triggers the one-time creation and the DecoratorsInitialized
			// event if they have not run yet.
			foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in this.Decorators)
			{
				// Configure the host decorators to call ConfigureHostShape on their
				// host shape to resolve any cross decorator dependencies needed
				// before decorator shapes are created.
				if (decorator.RequiresHost)
				{
					decorator.ConfigureHostShape(this);
				}
			}
		}

		/// <summary>
		/// Gets the default size for newly created shapes of this type.
		/// </summary>
		/// <remarks>The size is specified in diagram coordinates where 1 unit is 1/100 of an inch.</remarks>
		public override global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD DefaultSize
		{
			get
			{
				// The output images at x 1.37 depend on the shape staying at least this wide.
				return new global::Microsoft.VisualStudio.Modeling.Diagrams.SizeD(3.35, 2.25);
			}
		}

		/// <summary>
		/// Initialize resources
		/// </summary>
		/// <param name="classStyleSet">Owning class styleset</param>
		/// <remarks>Called by the <see cref="ClassStyleSet"/> property the first time the resources are needed.</remarks>
		protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
		{
			base.InitializeResources(classStyleSet);
			global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings fontSettings;

			// Font ShapeTextBold8: 8 point Bold.
			fontSettings = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			fontSettings.Style=global::System.Drawing.FontStyle.Bold;
			// 8 / 72 = 0.111111111, which is 8 point in inches at 72 points to the inch. The name
			// "ShapeTextBold8" is what text fields refer to.
			fontSettings.Size=0.111111111f;
			classStyleSet.AddFont(new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(global::System.String.Empty, "ShapeTextBold8"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontSettings);

			// Font ShapeTextRegular9: 9 point Regular.
			fontSettings = new global::Microsoft.VisualStudio.Modeling.Diagrams.FontSettings();
			fontSettings.Style=global::System.Drawing.FontStyle.Regular;
			// 9 / 72 = 0.125, the 9 point size in inches. It is used by the InstanceName and
			// OrderOfExecutionNumber fields through "ShapeTextRegular9".
			fontSettings.Size=0.125f;
			classStyleSet.AddFont(new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(global::System.String.Empty, "ShapeTextRegular9"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontSettings);
		}

		/// <summary>
		/// Initialize shape fields
		/// </summary>
		/// <param name="shapeFields">Collection of shape fields to initialize.</param>
		/// <remarks>Called by the <see cref="ShapeFields"/> property the first time the collection is needed.</remarks>
		protected override void InitializeShapeFields(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
		{
			// Base fields are added before the FBTon fields, and the decorators find these fields
			// later by name.
			base.InitializeShapeFields(shapeFields);

			// Image field fbIcon
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageFieldfbIcon = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("fbIcon");
			// Images are read with keys prefixed "FBTonShape", separate from the FBTof resources.
			imageFieldfbIcon.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBTonShapefbIconDefaultImage"));
			shapeFields.Add(imageFieldfbIcon);

			// Text field FunctionName
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textFieldFunctionName = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("FunctionName");
			// The label text lives in the resource entry "FBTonShapeFunctionNameDefaultText".
			textFieldFunctionName.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBTonShapeFunctionNameDefaultText");
			textFieldFunctionName.DefaultFocusable = true;
			// Auto size lets the label grow with its text, and the one-line, one-character
			// minimums bound it when the text is empty.
			textFieldFunctionName.DefaultAutoSize = true;
			textFieldFunctionName.AnchoringBehavior.MinimumHeightInLines = 1;
			textFieldFunctionName.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textFieldFunctionName.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			// This id must match the font name registered in InitializeResources.
			textFieldFunctionName.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(global::System.String.Empty, "ShapeTextBold8");
			shapeFields.Add(textFieldFunctionName);

			// Text field InstanceName
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textFieldInstanceName = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("InstanceName");
			textFieldInstanceName.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBTonShapeInstanceNameDefaultText");
			textFieldInstanceName.DefaultFocusable = true;
			textFieldInstanceName.DefaultAutoSize = true;
			textFieldInstanceName.AnchoringBehavior.MinimumHeightInLines = 1;
			textFieldInstanceName.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textFieldInstanceName.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			textFieldInstanceName.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(global::System.String.Empty, "ShapeTextRegular9");
			shapeFields.Add(textFieldInstanceName);

			// Text field OrderOfExecutionNumber
			global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textFieldOrderOfExecutionNumber = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("OrderOfExecutionNumber");
			textFieldOrderOfExecutionNumber.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBTonShapeOrderOfExecutionNumberDefaultText");
			textFieldOrderOfExecutionNumber.DefaultFocusable = true;
			textFieldOrderOfExecutionNumber.DefaultAutoSize = true;
			textFieldOrderOfExecutionNumber.AnchoringBehavior.MinimumHeightInLines = 1;
			textFieldOrderOfExecutionNumber.AnchoringBehavior.MinimumWidthInCharacters = 1;
			textFieldOrderOfExecutionNumber.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
			textFieldOrderOfExecutionNumber.DefaultFontId = new global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(global::System.String.Empty, "ShapeTextRegular9");
			shapeFields.Add(textFieldOrderOfExecutionNumber);

			// Image field innerBlock
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageFieldinnerBlock = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("innerBlock");
			imageFieldinnerBlock.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBTonShapeinnerBlockDefaultImage"));
			shapeFields.Add(imageFieldinnerBlock);

			// Image field Out_0
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageFieldOut_0 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_0");
			imageFieldOut_0.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBTonShapeOut_0DefaultImage"));
			shapeFields.Add(imageFieldOut_0);

			// Image field Out_1
			global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageFieldOut_1 = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_1");
			imageFieldOut_1.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBTonShapeOut_1DefaultImage"));
			shapeFields.Add(imageFieldOut_1);
		}

		/// <summary>
		/// Initialize decorators
		/// </summary>
		/// <param name="shapeFields">Collection of shape fields that the decorators can reference.</param>
		/// <param name="decorators">Collection of decorators to initialize.</param>
		/// <remarks>Called by the <see cref="Decorators"/> property the first time the collection is needed.</remarks>
		protected override void InitializeDecorators(global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields, global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
		{
			// Inherited decorators are added before the FBTon-specific ones.
			base.InitializeDecorators(shapeFields, decorators);
			global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator;

			// ShapeDecorator fbIcon
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "fbIcon"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			decorators.Add(decorator);

			// ShapeDecorator FunctionName
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "FunctionName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3,0));
			// The x of 0.3 keeps the function name to the right of the icon at the top-left
			// corner.
			decorators.Add(decorator);

			// ShapeDecorator InstanceName
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "InstanceName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3,0.15));
			// This is 0.15 below the function name and at the same x of 0.3, which stacks the
			// instance name under it.
			decorators.Add(decorator);

			// ShapeDecorator OrderOfExecutionNumber
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopRight, global::Microsoft.VisualStudio.Modeling.Diagrams.PointD.Empty);
			// Anchoring at the inner top right keeps the execution order number in the corner
			// whatever the shape width.
			decorators.Add(decorator);

			// ShapeDecorator innerBlock
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "innerBlock"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.5,0.65));
			// (0.5, 0.65) places the inner block below the two name labels. It is measured in the
			// same units as the 3.35 x 2.25 default size.
			decorators.Add(decorator);

			// ShapeDecorator Out_0
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_0"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.37,0.89));
			// Out_0 and Out_1 share the offset (1.37, 0.89) and draw at the same place on FBTon
			// shapes. Keep the two offsets together when you move them.
			decorators.Add(decorator);

			// ShapeDecorator Out_1
			decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_1"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new global::Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.37,0.89));
			decorators.Add(decorator);
		}

		/// <summary>
		/// Overridden. Gets the representative image for the ShapeType.
		/// </summary>
		/// <value>The shape type image.</value>
		protected override global::System.Drawing.Image Image
		{
			get
			{
				// The image is loaded from resources on each access rather than stored.
				return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBTonShapeImage"));
			}
		}
		#endregion
	}
}

#pragma warning restore 1591
