/*
 * Defines the abstract base for the XOR function-block shape on a modeling diagram. It sets the
 * shape's fonts, default size, toolbox image, and a fixed set of named image and text fields, each
 * placed at a set offset. The style set, the field list and the decorator list are each built
 * lazily on the first read of their property. They are kept in static fields, so every instance of
 * this class and its subclasses shares one copy. The decorators look up the fields by name, so the
 * field names and their decorator lookups must be edited together. OnInitialize runs per instance
 * and attaches to that instance any shared decorator that needs a host.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Schema;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Xml.Serialization;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Display name and description come from the domain model's resource file under these keys.
    /// The DomainObjectId GUID is the same value as the DomainClassId field at the end of the
    /// class, so the two must be changed together.
    /// </summary>
    [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBXorShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBXorShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
    [CLSCompliant(true)]
    [DomainObjectId("e11b6f57-98da-4973-a75e-27a940df5145")]
    public abstract class FBXorShapeBase : FunctionBlockShape
    {
        #region Style set overrides

        #region VSTS Support for old designer code

        /// <summary>
        /// This is static, so one style set serves every instance of this class and of any
        /// subclass. It stays null until ClassStyleSet is first read.
        /// </summary>
        private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;

		/// <summary>
		/// CreateClassStyleSetSnippet
		/// </summary>
		protected override global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
		{
			get
			{
				// The first read builds the set through CreateClassStyleSet, and later reads
				// return the cached object. The font ids that InitializeResources adds are meant
				// to be looked up from this set, so editing fonts changes every shape of this
				// class at once.
				if (classStyleSet == null)
				{
					classStyleSet = this.CreateClassStyleSet();
				}
				return classStyleSet;
			}
        }
        #endregion

        #endregion


        #region ShapeField overrides

        #region VSTS Support for old designer code

        /// <summary>
        /// Like the style set, this is static: one field list is shared by all shapes of this class
        /// and of its subclasses.
        /// </summary>
        private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;

		/// <summary>
		/// CreateShapeFieldsSnippet
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
		{
			get
			{
				if (shapeFields == null)
				{
                    // CreateShapeFields produces the list that InitializeShapeFields below fills.
                    // Because it runs once, later edits to InitializeShapeFields only take effect
                    // in a new process.
                    shapeFields = CreateShapeFields();
				}
				return shapeFields;
			}
        }
        #endregion

        #endregion


        #region Decorator overrides

        #region VSTS Support for old designer code

        /// <summary>
        /// This is the static decorator list shared by all instances. It is null until some
        /// instance reads Decorators, which happens at the latest in OnInitialize.
        /// </summary>
        private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;
        
		/// <summary>
		/// CreateDecoratorsSnippet
		/// </summary>
		public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
		{
			get
			{
				if (decorators == null)
				{
					// The list is built once for the whole class.
					decorators = CreateDecorators();
                    // The event fires only on this first creation, with the instance that
                    // triggered it as sender. A handler that subscribes after any shape has read
                    // Decorators never receives it.
                    if (DecoratorsInitialized != null)
                    {
                        DecoratorsInitialized(this, global::System.EventArgs.Empty);
                    }
				}
				return decorators;
			}
        }

        /// <summary>
        /// Raised once the decorators of this shape class have been created.
        /// </summary>
        public static event EventHandler DecoratorsInitialized;
        #endregion


        #region Class specific Decorator accessors

        #region VSTS Support for old designer code

        /// <summary>
        /// FindDecoratorSnippet
        /// </summary>
        public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindFBXorShapeDecorator(string decoratorName)
		{
            // This returns null until some instance has read Decorators. It does not force
            // creation, so callers must expect null before the first shape of this class has been
            // initialized.
            if (decorators == null)
            {
                return null;
            }

			// The lookup is by decorator name in the shared static list, so the result is the same
			// object for every instance.
			return FindDecorator(decorators, decoratorName);
        }
        #endregion

        #endregion

        #endregion


        #region Methods and properties overrides

        /// <summary>
        /// BeginOnInitializeSnippet
        /// </summary>
		public override void OnInitialize()
		{
            // The base runs first so inherited setup is done before decorators are hosted. Reading
            // Decorators in the loop below triggers their lazy creation if no instance has done so
            // yet.
            base.OnInitialize();

            // Host any decorators that require a host
            foreach (Decorator decorator in Decorators)
            {
                // The decorator objects are shared, but hosting happens per instance. Each new
                // shape therefore configures, with itself as host, only those decorators that
                // report RequiresHost.
                if (decorator.RequiresHost)
                {
                    decorator.ConfigureHostShape(this);
                }
            }
        }

        /// <summary>
        /// Class specific override for the DefaultSize property
        /// </summary>
        public override SizeD DefaultSize
		{
			get
			{
				// The default height of 5.1 leaves room for the lowest decorators. These are
				// innerBlock8, placed 4.13 down from the top, and the Out_14 and Out_15 pair,
				// placed 4.515 down.
				return new SizeD(2.8, 5.1);
			}
		}

        /// <summary>
        /// InitializeResourcesSnippetBegin
        /// </summary>      
        protected override void InitializeResources(StyleSet classStyleSet)
        {
            // The base resources are added first, and the two fonts below are then added to the
            // same style set.
            base.InitializeResources(classStyleSet);

            FontSettings fontSettings = new FontSettings();

            // This registers a bold font keyed "ShapeTextBold8" from the ShapeText font.
            // 0.111111119f is the float closest to 8/72, which matches the 8 in the id.
            fontSettings.Style = System.Drawing.FontStyle.Bold;
            fontSettings.Size = 0.111111119f;
            classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextBold8"),
            DiagramFonts.ShapeText, fontSettings);

            // A fresh settings object is created for the second font instead of changing the first
            // one.
            fontSettings = new FontSettings();

            fontSettings.Style = System.Drawing.FontStyle.Regular;
            // 0.125 equals 9/72, which matches the 9 in "ShapeTextRegular9". This font is
            // registered under that id from the same ShapeText base font.
            fontSettings.Size = 0.125f;
            classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextRegular9"),
            DiagramFonts.ShapeText, fontSettings);
        }

        /// <summary>Fill in ShapeFields collection with non-inherited fields built by the designer.</summary>
        protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
        {
            // Inherited fields are added first, so this class's fields come after them in the
            // shared list.
            base.InitializeShapeFields(shapeFields); // Adding inherited fields

            // Each image field takes its default image from the domain model's resource manager.
            // The key is "FBXorShape" plus the field name plus "DefaultImage", and the field name
            // is what InitializeDecorators later looks up.
            ImageField imageField1 = new ImageField("fbIcon");
            imageField1.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapefbIconDefaultImage"));
            shapeFields.Add(imageField1);
            
            // The three text fields share one setup. Each can take focus, sizes itself to its text
            // but never below one line by one character, and is marked Invisible for
            // accessibility. The default text comes from the resource key built from the field
            // name.
            TextField textField2 = new TextField("FunctionName");
            textField2.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBXorShapeFunctionNameDefaultText");
            textField2.DefaultFocusable = true;
            textField2.DefaultAutoSize = true;
            textField2.AnchoringBehavior.MinimumHeightInLines = 1;
            textField2.AnchoringBehavior.MinimumWidthInCharacters = 1;
            textField2.DefaultAccessibleState = AccessibleStates.Invisible;
            // The font id must equal an id added in InitializeResources. "ShapeTextBold8" is the
            // bold one.
            textField2.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextBold8");
            shapeFields.Add(textField2);
            
            // This field is set up like FunctionName but uses the regular "ShapeTextRegular9"
            // font.
            TextField textField3 = new TextField("InstanceName");
            textField3.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBXorShapeInstanceNameDefaultText");
            textField3.DefaultFocusable = true;
            textField3.DefaultAutoSize = true;
            textField3.AnchoringBehavior.MinimumHeightInLines = 1;
            textField3.AnchoringBehavior.MinimumWidthInCharacters = 1;
            textField3.DefaultAccessibleState = AccessibleStates.Invisible;
            textField3.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
            shapeFields.Add(textField3);
            
            // This field also uses the regular font. Its decorator places it at the top-right
            // corner instead of the top-left group.
            TextField textField4 = new TextField("OrderOfExecutionNumber");
            textField4.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBXorShapeOrderOfExecutionNumberDefaultText");
            textField4.DefaultFocusable = true;
            textField4.DefaultAutoSize = true;
            textField4.AnchoringBehavior.MinimumHeightInLines = 1;
            textField4.AnchoringBehavior.MinimumWidthInCharacters = 1;
            textField4.DefaultAccessibleState = AccessibleStates.Invisible;
            textField4.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
            shapeFields.Add(textField4);
            
            // The eight innerBlock image fields, innerBlock1 to innerBlock8, are each loaded from
            // their own resource key. Their decorators stack them down the centre of the shape.
            ImageField imageField5 = new ImageField("innerBlock1");
            imageField5.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeinnerBlock1DefaultImage"));
            shapeFields.Add(imageField5);
            
            ImageField imageField6 = new ImageField("innerBlock2");
            imageField6.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeinnerBlock2DefaultImage"));
            shapeFields.Add(imageField6);
            
            ImageField imageField7 = new ImageField("innerBlock3");
            imageField7.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeinnerBlock3DefaultImage"));
            shapeFields.Add(imageField7);
            
            ImageField imageField8 = new ImageField("innerBlock4");
            imageField8.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeinnerBlock4DefaultImage"));
            shapeFields.Add(imageField8);
            
            ImageField imageField9 = new ImageField("innerBlock5");
            imageField9.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeinnerBlock5DefaultImage"));
            shapeFields.Add(imageField9);
            
            ImageField imageField10 = new ImageField("innerBlock6");
            imageField10.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeinnerBlock6DefaultImage"));
            shapeFields.Add(imageField10);
            
            ImageField imageField11 = new ImageField("innerBlock7");
            imageField11.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeinnerBlock7DefaultImage"));
            shapeFields.Add(imageField11);
            
            ImageField imageField12 = new ImageField("innerBlock8");
            imageField12.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeinnerBlock8DefaultImage"));
            shapeFields.Add(imageField12);
            
            // The sixteen Out image fields, Out_0 to Out_15, follow. Each again uses its own
            // resource key, and the decorators place them in pairs.
            ImageField imageField14 = new ImageField("Out_0");
            imageField14.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeOut_0DefaultImage"));
            shapeFields.Add(imageField14);
            
            ImageField imageField15 = new ImageField("Out_1");
            imageField15.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeOut_1DefaultImage"));
            shapeFields.Add(imageField15);
            
            ImageField imageField16 = new ImageField("Out_2");
            imageField16.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeOut_2DefaultImage"));
            shapeFields.Add(imageField16);
            
            ImageField imageField17 = new ImageField("Out_3");
            imageField17.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeOut_3DefaultImage"));
            shapeFields.Add(imageField17);
            
            ImageField imageField18 = new ImageField("Out_4");
            imageField18.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeOut_4DefaultImage"));
            shapeFields.Add(imageField18);
            
            ImageField imageField19 = new ImageField("Out_5");
            imageField19.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeOut_5DefaultImage"));
            shapeFields.Add(imageField19);
            
            ImageField imageField20 = new ImageField("Out_6");
            imageField20.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeOut_6DefaultImage"));
            shapeFields.Add(imageField20);
            
            ImageField imageField21 = new ImageField("Out_7");
            imageField21.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeOut_7DefaultImage"));
            shapeFields.Add(imageField21);
            
            ImageField imageField22 = new ImageField("Out_8");
            imageField22.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeOut_8DefaultImage"));
            shapeFields.Add(imageField22);
            
            ImageField imageField23 = new ImageField("Out_9");
            imageField23.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeOut_9DefaultImage"));
            shapeFields.Add(imageField23);
            
            ImageField imageField24 = new ImageField("Out_10");
            imageField24.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeOut_10DefaultImage"));
            shapeFields.Add(imageField24);
            
            ImageField imageField25 = new ImageField("Out_11");
            imageField25.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeOut_11DefaultImage"));
            shapeFields.Add(imageField25);
            
            ImageField imageField26 = new ImageField("Out_12");
            imageField26.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeOut_12DefaultImage"));
            shapeFields.Add(imageField26);
            
            ImageField imageField27 = new ImageField("Out_13");
            imageField27.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeOut_13DefaultImage"));
            shapeFields.Add(imageField27);
            
            ImageField imageField28 = new ImageField("Out_14");
            imageField28.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeOut_14DefaultImage"));
            shapeFields.Add(imageField28);
            
            ImageField imageField29 = new ImageField("Out_15");
            imageField29.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeOut_15DefaultImage"));
            shapeFields.Add(imageField29);
            
        }

        /// <summary>Fill in Decorators collection with non-inherited decorators built by the designer.</summary>
        protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
        {
            // Inherited decorators are added first. Each decorator below finds its field by name
            // in the list built by InitializeShapeFields, so a renamed or removed field must be
            // changed here too.
            base.InitializeDecorators(shapeFields, decorators); // Adding inherited decorators
            
            // The icon sits flush at the inner top-left corner. The two name fields use the same
            // anchor shifted 0.3 to the right, with InstanceName 0.15 lower than FunctionName.
            ShapeDecorator shapeDecorator1 = new ShapeDecorator(FindShapeField(shapeFields, "fbIcon"), ShapeDecoratorPosition.InnerTopLeft, PointD.Empty);
            decorators.Add(shapeDecorator1);
            
            ShapeDecorator shapeDecorator2 = new ShapeDecorator(FindShapeField(shapeFields, "FunctionName"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.3,0));
            decorators.Add(shapeDecorator2);
            
            ShapeDecorator shapeDecorator3 = new ShapeDecorator(FindShapeField(shapeFields, "InstanceName"), ShapeDecoratorPosition.InnerTopLeft, new PointD(0.3,0.15));
            decorators.Add(shapeDecorator3);
            
            // The execution-order number is anchored at the inner top-right with no offset.
            ShapeDecorator shapeDecorator4 = new ShapeDecorator(FindShapeField(shapeFields, "OrderOfExecutionNumber"), ShapeDecoratorPosition.InnerTopRight, PointD.Empty);
            decorators.Add(shapeDecorator4);
            
            // The inner blocks are anchored at the top centre, nudged 0.035 left. Their vertical
            // offsets start at 0.35 and step by 0.54, so block n sits at 0.35 + (n-1)*0.54. For
            // example, block 8 sits at 0.35 + 7*0.54 = 4.13.
            ShapeDecorator shapeDecorator5 = new ShapeDecorator(FindShapeField(shapeFields, "innerBlock1"), ShapeDecoratorPosition.InnerTopCenter, new PointD(-0.035,0.35));
            decorators.Add(shapeDecorator5);
            
            ShapeDecorator shapeDecorator6 = new ShapeDecorator(FindShapeField(shapeFields, "innerBlock2"), ShapeDecoratorPosition.InnerTopCenter, new PointD(-0.035,0.89));
            decorators.Add(shapeDecorator6);
            
            ShapeDecorator shapeDecorator7 = new ShapeDecorator(FindShapeField(shapeFields, "innerBlock3"), ShapeDecoratorPosition.InnerTopCenter, new PointD(-0.035,1.43));
            decorators.Add(shapeDecorator7);
            
            ShapeDecorator shapeDecorator8 = new ShapeDecorator(FindShapeField(shapeFields, "innerBlock4"), ShapeDecoratorPosition.InnerTopCenter, new PointD(-0.035,1.97));
            decorators.Add(shapeDecorator8);
            
            ShapeDecorator shapeDecorator9 = new ShapeDecorator(FindShapeField(shapeFields, "innerBlock5"), ShapeDecoratorPosition.InnerTopCenter, new PointD(-0.035,2.51));
            decorators.Add(shapeDecorator9);
            
            ShapeDecorator shapeDecorator10 = new ShapeDecorator(FindShapeField(shapeFields, "innerBlock6"), ShapeDecoratorPosition.InnerTopCenter, new PointD(-0.035,3.05));
            decorators.Add(shapeDecorator10);
            
            ShapeDecorator shapeDecorator11 = new ShapeDecorator(FindShapeField(shapeFields, "innerBlock7"), ShapeDecoratorPosition.InnerTopCenter, new PointD(-0.035,3.59));
            decorators.Add(shapeDecorator11);
            
            ShapeDecorator shapeDecorator12 = new ShapeDecorator(FindShapeField(shapeFields, "innerBlock8"), ShapeDecoratorPosition.InnerTopCenter, new PointD(-0.035,4.13));
            decorators.Add(shapeDecorator12);
            
            // The Out fields come in pairs that share one position. Out_0 and Out_1 both sit 0.204
            // right of centre at 0.735, and each later pair sits 0.54 lower. This keeps pair k at
            // 0.385 below inner block k+1, so Out_0 and Out_1 sit next to innerBlock1 and Out_14
            // and Out_15 next to innerBlock8.
            ShapeDecorator shapeDecorator14 = new ShapeDecorator(FindShapeField(shapeFields, "Out_0"), ShapeDecoratorPosition.InnerTopCenter, new PointD(0.204,0.735));
            decorators.Add(shapeDecorator14);
            
            ShapeDecorator shapeDecorator15 = new ShapeDecorator(FindShapeField(shapeFields, "Out_1"), ShapeDecoratorPosition.InnerTopCenter, new PointD(0.204,0.735));
            decorators.Add(shapeDecorator15);
            
            // Out_2 and Out_3 are the second pair. Their height is 0.735 + 0.54 = 1.275, which
            // lines them up with innerBlock2 at 0.89.
            ShapeDecorator shapeDecorator16 = new ShapeDecorator(FindShapeField(shapeFields, "Out_2"), ShapeDecoratorPosition.InnerTopCenter, new PointD(0.204,1.275));
            decorators.Add(shapeDecorator16);
            
            ShapeDecorator shapeDecorator17 = new ShapeDecorator(FindShapeField(shapeFields, "Out_3"), ShapeDecoratorPosition.InnerTopCenter, new PointD(0.204,1.275));
            decorators.Add(shapeDecorator17);
            
            ShapeDecorator shapeDecorator18 = new ShapeDecorator(FindShapeField(shapeFields, "Out_4"), ShapeDecoratorPosition.InnerTopCenter, new PointD(0.204,1.815));
            decorators.Add(shapeDecorator18);
            
            ShapeDecorator shapeDecorator19 = new ShapeDecorator(FindShapeField(shapeFields, "Out_5"), ShapeDecoratorPosition.InnerTopCenter, new PointD(0.204,1.815));
            decorators.Add(shapeDecorator19);
            
            ShapeDecorator shapeDecorator20 = new ShapeDecorator(FindShapeField(shapeFields, "Out_6"), ShapeDecoratorPosition.InnerTopCenter, new PointD(0.204,2.355));
            decorators.Add(shapeDecorator20);
            
            ShapeDecorator shapeDecorator21 = new ShapeDecorator(FindShapeField(shapeFields, "Out_7"), ShapeDecoratorPosition.InnerTopCenter, new PointD(0.204,2.355));
            decorators.Add(shapeDecorator21);
            
            ShapeDecorator shapeDecorator22 = new ShapeDecorator(FindShapeField(shapeFields, "Out_8"), ShapeDecoratorPosition.InnerTopCenter, new PointD(0.204,2.895));
            decorators.Add(shapeDecorator22);
            
            ShapeDecorator shapeDecorator23 = new ShapeDecorator(FindShapeField(shapeFields, "Out_9"), ShapeDecoratorPosition.InnerTopCenter, new PointD(0.204,2.895));
            decorators.Add(shapeDecorator23);
            
            ShapeDecorator shapeDecorator24 = new ShapeDecorator(FindShapeField(shapeFields, "Out_10"), ShapeDecoratorPosition.InnerTopCenter, new PointD(0.204,3.435));
            decorators.Add(shapeDecorator24);
            
            ShapeDecorator shapeDecorator25 = new ShapeDecorator(FindShapeField(shapeFields, "Out_11"), ShapeDecoratorPosition.InnerTopCenter, new PointD(0.204,3.435));
            decorators.Add(shapeDecorator25);
            
            ShapeDecorator shapeDecorator26 = new ShapeDecorator(FindShapeField(shapeFields, "Out_12"), ShapeDecoratorPosition.InnerTopCenter, new PointD(0.204,3.975));
            decorators.Add(shapeDecorator26);
            
            ShapeDecorator shapeDecorator27 = new ShapeDecorator(FindShapeField(shapeFields, "Out_13"), ShapeDecoratorPosition.InnerTopCenter, new PointD(0.204,3.975));
            decorators.Add(shapeDecorator27);
            
            // Out_14 and Out_15 are the last pair, at 0.735 + 7*0.54 = 4.515. Because the two
            // members of a pair overlap exactly, both draw in the same spot unless other code
            // shows only one of them.
            ShapeDecorator shapeDecorator28 = new ShapeDecorator(FindShapeField(shapeFields, "Out_14"), ShapeDecoratorPosition.InnerTopCenter, new PointD(0.204,4.515));
            decorators.Add(shapeDecorator28);
            
            ShapeDecorator shapeDecorator29 = new ShapeDecorator(FindShapeField(shapeFields, "Out_15"), ShapeDecoratorPosition.InnerTopCenter, new PointD(0.204,4.515));
            decorators.Add(shapeDecorator29);
            
        }

        /// <summary>
        /// The image to show in the toolbox and in the diagram when requested.
        /// </summary>
        protected override Image Image
        {
            get
            {
                // Unlike the static style set, field and decorator lists, the toolbox image is
                // fetched from the resource manager again on every read.
                return ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBXorShapeImage"));
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="partition">Partition where new element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
        protected FBXorShapeBase(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }

        /// <summary>
        /// FBXorShape domain class Id.
        /// </summary>
        public static readonly new global::System.Guid DomainClassId = new global::System.Guid("e11b6f57-98da-4973-a75e-27a940df5145");

        #endregion
    }
}
