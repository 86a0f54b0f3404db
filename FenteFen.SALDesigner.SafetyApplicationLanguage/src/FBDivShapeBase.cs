/*
 * Defines the diagram shape for a division function block: a fixed size, two bold and regular text
 * fonts, a set of text and image fields, and where each field sits inside the shape. The style
 * set, the shape fields and the decorators are static lists, so every instance shares them. Each
 * list is built the first time any instance reads its property, and the framework fills it by
 * calling the InitializeResources, InitializeShapeFields or InitializeDecorators override below.
 * Decorators are built from the shape fields and look them up by name, so the field names in both
 * methods must match. Per instance, only host-shape decorators are set up, in OnInitialize, and
 * kept in place in OnBoundsFixup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Drawing = System.Drawing;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    #region FBDivShape

    /// <summary>
    /// A diagram shape.
    /// </summary>
    [DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBDivShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.FBDivShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [global::System.CLSCompliant(true)]
    [global::Microsoft.VisualStudio.Modeling.DomainObjectId("b95fee6d-3271-4bb5-92c2-3cc8f49eea6a")]
    [global::Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
    public abstract class FBDivShapeBase : global::FenteFen.SALDesigner.SafetyApplicationLanguage.AnalogFunctionBlockShape
    {
        #region Constructor, domain class Id

        /// <summary>
        /// FBDivShape domain class Id.
        /// </summary>
        public static readonly Guid DomainClassId = new Guid(0xb95fee6d, 0x3271, 0x4bb5, 0x92, 0xc2, 0x3c, 0xc8, 0xf4, 0x9e, 0xea, 0x6a);

        /// <summary>
        /// Initializes a new instance of <see cref="FBDivShape"/>.
        /// </summary>
        /// <param name="partition">Element partition.</param>
        /// <param name="propertyAssignments">Property assignments.</param>
        protected FBDivShapeBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : 
                base(partition, propertyAssignments)
        {
        }
        #endregion

        #region ClassStyleSet override

        /// <summary>
        /// Style set shared by all FBDivShape instances. </summary>
        private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;

        /// <summary>
        /// Gets style set associated with FBDivShape element class. </summary>
        protected override global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
        {
            // The style set is made once for the whole class, not once per shape, so the fonts
            // added in InitializeResources are registered a single time.
            get
            {
                // A null cache means no instance has asked for the style set yet. From then on
                // every instance gets the same object, and later changes to it show on all of
                // them.
                if (classStyleSet == null)
                {
                    // CreateClassStyleSet is the framework call that ends up running the
                    // InitializeResources override below, so the two named fonts exist before any
                    // text field refers to them.
                    classStyleSet = CreateClassStyleSet();
                }
                // The returned set is the shared static instance. Changing it through one shape
                // changes it for every FBDivShape.
                return classStyleSet;
            }
        }
        #endregion

        #region ShapeFields

        /// <summary>
        /// Shape fields shared by all FBDivShape instances. </summary>
        private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;

        /// <summary>
        /// Gets shape fields associated with FBDivShape element class. </summary>
        public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
        {
            // Builds the field list lazily, in the same way as ClassStyleSet, and caches it for
            // all instances of this class.
            get
            {
                // This check runs only until the first successful read. After that the cached list
                // is returned, and InitializeShapeFields never runs again while the process lives.
                if (shapeFields == null)
                {
                    // CreateShapeFields on the base runs the InitializeShapeFields override, so
                    // this one call adds the inherited fields plus the seventeen fields added
                    // below.
                    shapeFields = base.CreateShapeFields();
                }
                return shapeFields;
            }
        }
        #endregion

        #region Decorators

        /// <summary>
        /// Decorators shared by all FBDivShape instances. </summary>
        private static global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;

        /// <summary>
        /// Raised when decorators are initialized, so a user can add new decorators. </summary>
        public static event EventHandler DecoratorsInitialized;

        /// <summary>
        /// Gets decorators associated with FBDivShape element class. </summary>
        public override global::System.Collections.Generic.IList<global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
        {
            // Builds and caches the decorators on first read. Decorators are made from the shape
            // fields, so reading this property can also trigger the ShapeFields build.
            get
            {
                // DecoratorsInitialized can fire only inside this branch, so it is raised at most
                // once per process, when the list is first built.
                if (decorators == null) 
                {
                    // CreateDecorators on the base calls InitializeDecorators with the shape
                    // fields, so this is where the field-to-position layout below turns into
                    // decorator objects.
                    decorators = base.CreateDecorators();
                    #region DecoratorsInitialized handling.
                    // Null when nobody has subscribed. Handlers attached after the first read of
                    // Decorators never run, because the list is already cached by then.
                    if (DecoratorsInitialized != null)
                    {
                        // The sender is whichever shape first read Decorators, not a class-wide
                        // object. The list is already stored in the static field, so a handler can
                        // add decorators and every instance will see them.
                        DecoratorsInitialized(this, EventArgs.Empty);
                    }
                    #endregion
                }
                // Returns the shared list. Per-instance state, such as a host shape, is set up
                // separately in OnInitialize.
                return decorators;
            }
        }

        #region Decorators find methods
        
        /// <summary>
        /// Looks for a Decorator with the given DecoratorName. </summary>
        /// <param name="decoratorName">Name specified in Diagram.tt.</param>
        public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindFBDivShapeDecorator(string decoratorName)
        {
            // This lookup never builds the list itself. Until some instance has read Decorators,
            // it returns null for every name, even valid ones.
            if (decorators == null)
            {
                // A null result means either that no FBDivShape has been initialized yet or that
                // the name is unknown; the caller cannot tell which.
                return null;
            }
            // Searches the shared static list by decorator name. Decorators added by
            // DecoratorsInitialized handlers can be found here too.
            return ShapeElement.FindDecorator(decorators, decoratorName);
        }

        #endregion
        #endregion

        #region DefaultSize, OnInitialize() overrides

        /// <summary>
        /// Called after all properties on this element have been initialized. Child classes can override this method to add additional initialization logic, after all property values have been initialized. </summary>
        public override void OnInitialize()
        {
            // The base initialization runs first, so property values and inherited setup are done
            // before the decorators are used.
            base.OnInitialize();
            #region Add Decorators that require host.
            // Reading this.Decorators here builds the shared list if this is the first shape,
            // which also raises DecoratorsInitialized once.
            foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in this.Decorators)
            {
                // Only decorators that need a host shape get per-instance work. The
                // ShapeDecorators made in this class are configured through the shared list alone.
                if (decorator.RequiresHost)
                {
                    // Attaches a host shape owned by this instance. OnBoundsFixup later
                    // repositions it through GetHostShape(this), so the configuration must happen
                    // first.
                    decorator.ConfigureHostShape(this);
                }
            }
            #endregion
        }


        /// <summary>
        /// Gets the default size. </summary>
        public override SizeD DefaultSize
        {
            // Size in diagram world units, used when a new shape is created without explicit
            // bounds.
            get
            {
                // Width 2.75 and height 2.7. The lowest decorators below sit at a y offset of 2.3,
                // which leaves them inside this height.
                return new SizeD(2.75, 2.7);
            }
        }

        #endregion

        #region ResourceManager, InitializeResources override

        /// <summary>
        /// Initialize resources associated with this element class. </summary>
        /// <param name="classStyleSet">Style set to add resources to.</param>
        protected override void InitializeResources(StyleSet classStyleSet)
        {
            // The base resources are added first, so the fonts below add to the inherited entries
            // rather than replace them.
            base.InitializeResources(classStyleSet);
            // One FontSettings variable is reused. A new object is made before each font, so the
            // two registrations do not share settings.
            FontSettings fontSettings;
            fontSettings = new FontSettings();
            // Bold is used only for the FunctionName text field, which refers to the
            // ShapeTextBold8 id.
            fontSettings.Style = global::System.Drawing.FontStyle.Bold;
            // 0.11111111 is 8/72, so with 72 points to a world unit this gives an 8-point font,
            // which matches the 8 in the resource id.
            fontSettings.Size = 0.11111111f;
            // Registered under the id ShapeTextBold8, based on the diagram's ShapeText font. Text
            // fields find it only through this exact id string.
            classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextBold8"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontSettings);
            fontSettings = new FontSettings();
            fontSettings.Style = global::System.Drawing.FontStyle.Regular;
            // 0.125 is 9/72, which gives 9 points and matches the 9 in ShapeTextRegular9.
            fontSettings.Size = 0.125f;
            // All text fields other than FunctionName use this regular 9-point id.
            classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextRegular9"), global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramFonts.ShapeText, fontSettings);
        }
        #endregion

        #region InitializeShapeFields override

        /// <summary>
        /// Initializes shape fields. </summary>
        /// <param name="shapeFields">List of shape fields to initialize.</param>
        protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
        {
            // Inherited fields come first, and the fields added below go after them in the same
            // shared list.
            base.InitializeShapeFields(shapeFields);
            global::Microsoft.VisualStudio.Modeling.Diagrams.TextField textField;
            // Field names are the keys InitializeDecorators uses with FindShapeField, so renaming
            // a field here means renaming it there as well.
            textField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("FunctionName");
            // The default text comes from the domain model's resource manager, so the displayed
            // placeholder can change without any code change.
            textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBDivShapeFunctionNameDefaultText");
            // Focusable fields can receive the diagram's keyboard focus.
            textField.DefaultFocusable = true;
            // With AutoSize on, the field sizes itself to its text. The two minimums below keep it
            // at least one line high and one character wide, even with empty text.
            textField.DefaultAutoSize = true;
            textField.AnchoringBehavior.MinimumHeightInLines = 1;
            textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
            // Marks the field as invisible to accessibility tools by default.
            textField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
            // Must name an id added in InitializeResources. FunctionName is the only field given
            // the bold 8-point font.
            textField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextBold8");
            shapeFields.Add(textField);
            // The textField variable is reused for the next field only after the previous one has
            // been added to the list.
            textField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("InstanceName");
            textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBDivShapeInstanceNameDefaultText");
            textField.DefaultFocusable = true;
            textField.DefaultAutoSize = true;
            textField.AnchoringBehavior.MinimumHeightInLines = 1;
            textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
            textField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
            textField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
            shapeFields.Add(textField);
            // Image fields get their default picture from a resource object, converted by
            // ImageHelper.GetImage.
            global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField imageField;
            imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("fbIcon");
            // From here on, each braced block first adds the field made just before it and then
            // creates the next one. Because of this one-step lag, moving or removing a block would
            // drop a field or add one twice.
            imageField.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBDivShapefbIconDefaultImage"));
            {
                // Adds fbIcon, which was created before this block.
                shapeFields.Add(imageField);
                imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("innerBlock");
                imageField.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBDivShapeinnerBlockDefaultImage"));
            }
            {
                // Adds innerBlock. Out_0 is created next.
                shapeFields.Add(imageField);
                imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_0");
                imageField.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBDivShapeOut_0DefaultImage"));
            }
            {
                // Adds Out_0. Out_1 is created next and gets the same decorator offset below.
                shapeFields.Add(imageField);
                imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Out_1");
                imageField.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBDivShapeOut_1DefaultImage"));
            }
            {
                // Adds Out_1, then switches to a text field for the execution order number.
                shapeFields.Add(imageField);
                textField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("OrderOfExecutionNumber");
                textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBDivShapeOrderOfExecutionNumberDefaultText");
                textField.DefaultFocusable = true;
                textField.DefaultAutoSize = true;
                textField.AnchoringBehavior.MinimumHeightInLines = 1;
                textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
                textField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
                textField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
            }
            {
                // Adds OrderOfExecutionNumber, which is placed at the inner top-right corner, away
                // from the left-anchored fields.
                shapeFields.Add(textField);
                textField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("Floor_Text");
                textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBDivShapeFloor_TextDefaultText");
                textField.DefaultFocusable = true;
                textField.DefaultAutoSize = true;
                textField.AnchoringBehavior.MinimumHeightInLines = 1;
                textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
                textField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
                textField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
            }
            {
                // Adds Floor_Text. The Floor, Ceil and Round labels form three rows laid out in
                // InitializeDecorators.
                shapeFields.Add(textField);
                textField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("Ceil_Text");
                textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBDivShapeCeil_TextDefaultText");
                textField.DefaultFocusable = true;
                textField.DefaultAutoSize = true;
                textField.AnchoringBehavior.MinimumHeightInLines = 1;
                textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
                textField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
                textField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
            }
            {
                // Adds Ceil_Text.
                shapeFields.Add(textField);
                textField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("Round_Text");
                textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBDivShapeRound_TextDefaultText");
                textField.DefaultFocusable = true;
                textField.DefaultAutoSize = true;
                textField.AnchoringBehavior.MinimumHeightInLines = 1;
                textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
                textField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
                textField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
            }
            {
                // Adds Round_Text. DivisionRounding, created next, sits above the three rows.
                shapeFields.Add(textField);
                textField = new global::Microsoft.VisualStudio.Modeling.Diagrams.TextField("DivisionRounding");
                textField.DefaultText = global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBDivShapeDivisionRoundingDefaultText");
                textField.DefaultFocusable = true;
                textField.DefaultAutoSize = true;
                textField.AnchoringBehavior.MinimumHeightInLines = 1;
                textField.AnchoringBehavior.MinimumWidthInCharacters = 1;
                textField.DefaultAccessibleState = global::System.Windows.Forms.AccessibleStates.Invisible;
                textField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
            }
            {
                // Adds DivisionRounding. The image pairs that follow come in Activated and
                // Deactivated versions for each of Ceil, Floor and Round.
                shapeFields.Add(textField);
                imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Ceil_Activated");
                imageField.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBDivShapeCeil_ActivatedDefaultImage"));
            }
            {
                // Adds Ceil_Activated. Its Deactivated partner is created next and placed at the
                // same offset.
                shapeFields.Add(imageField);
                imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Ceil_Deactivated");
                imageField.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBDivShapeCeil_DeactivatedDefaultImage"));
            }
            {
                // Adds Ceil_Deactivated.
                shapeFields.Add(imageField);
                imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Floor_Activated");
                imageField.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBDivShapeFloor_ActivatedDefaultImage"));
            }
            {
                // Adds Floor_Activated.
                shapeFields.Add(imageField);
                imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Floor_Deactivated");
                imageField.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBDivShapeFloor_DeactivatedDefaultImage"));
            }
            {
                // Adds Floor_Deactivated.
                shapeFields.Add(imageField);
                imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Round_Activated");
                imageField.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBDivShapeRound_ActivatedDefaultImage"));
            }
            {
                // Adds Round_Activated.
                shapeFields.Add(imageField);
                imageField = new global::Microsoft.VisualStudio.Modeling.Diagrams.ImageField("Round_Deactivated");
                imageField.DefaultImage = ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBDivShapeRound_DeactivatedDefaultImage"));
            }
            {
                // This last block only adds Round_Deactivated, closing the one-step lag, so all
                // seventeen fields created here end up in the list.
                shapeFields.Add(imageField);
            }
        }
        #endregion

        #region InitializeDecorators override

        /// <summary>
        /// Initializes decorators. </summary>
        /// <param name="shapeFields">Shape fields.</param>
        /// <param name="decorators">Decorators.</param>
        protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
        {
            // Inherited decorators are added first, and each decorator below wraps a field found
            // by name in the shared field list.
            base.InitializeDecorators(shapeFields, decorators);
            global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator;
            // InnerTopLeft offsets are measured from the shape's top-left inner corner.
            // FunctionName sits 0.3 in and 0.0 down, and InstanceName sits 0.15 below it at (0.3,
            // 0.15).
            decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "FunctionName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3, 0.0));
            decorators.Add(decorator);
            decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "InstanceName"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3, 0.15));
            decorators.Add(decorator);
            // PointD.Empty puts the icon exactly at the top-left corner, to the left of the two
            // name labels at x 0.3.
            decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "fbIcon"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, PointD.Empty);
            decorators.Add(decorator);
            // innerBlock is placed at (0.5, 0.6), below the name rows at y 0.0 and 0.15.
            decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "innerBlock"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.5, 0.6));
            decorators.Add(decorator);
            // Out_0 and Out_1 both use (1.2, 0.84), so the two images cover the same spot inside
            // the inner block area.
            decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Out_0"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.2, 0.84));
            decorators.Add(decorator);
            decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Out_1"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.2, 0.84));
            decorators.Add(decorator);
            // Anchored to the top-right instead of the top-left, so the number stays in the corner
            // whatever the shape's width.
            decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopRight, PointD.Empty);
            decorators.Add(decorator);
            // The three label rows start at y 1.9 and step down by 0.2: Floor at 1.9, Ceil at 2.1,
            // Round at 2.3, all indented to x 0.2.
            decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Floor_Text"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.2, 1.9));
            decorators.Add(decorator);
            decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Ceil_Text"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.2, 2.1));
            decorators.Add(decorator);
            decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Round_Text"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.2, 2.3));
            decorators.Add(decorator);
            // DivisionRounding sits at (0.0, 1.7), one 0.2 step above the Floor row, as a heading
            // flush with the left edge.
            decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "DivisionRounding"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.0, 1.7));
            decorators.Add(decorator);
            // Each Activated and Deactivated image sits at x 0.0 on the same y as its label at x
            // 0.2. For example, both Ceil images are at (0.0, 2.1), just left of Ceil_Text at
            // (0.2, 2.1).
            decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Ceil_Activated"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.0, 2.1));
            decorators.Add(decorator);
            decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Ceil_Deactivated"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.0, 2.1));
            decorators.Add(decorator);
            // Floor images share y 1.9 with Floor_Text.
            decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Floor_Activated"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.0, 1.9));
            decorators.Add(decorator);
            decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Floor_Deactivated"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.0, 1.9));
            decorators.Add(decorator);
            // Round images share y 2.3 with Round_Text, the lowest row, which is still within the
            // default height of 2.7.
            decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Round_Activated"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.0, 2.3));
            decorators.Add(decorator);
            decorator = new global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(ShapeElement.FindShapeField(shapeFields, "Round_Deactivated"), global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecoratorPosition.InnerTopLeft, new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.0, 2.3));
            decorators.Add(decorator);
        }

        #endregion

        #region OnBoundsFixup override

        /// <summary>
        /// Responds to bounds fixup. </summary>
        /// <param name="fixupState">One of the BoundsFixupState values, indicating the reason for the fixup.</param>
        /// <param name="iteration">Number of prior bounds fixups in the current fixup sequence.</param>
        /// <param name="createdDuringViewFixup">true if this shape was created during view fixup; otherwise false.</param>
        public override void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
        {
            // Base fixup runs first, so this shape's bounds are final before any host shapes are
            // moved to follow them.
            base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);
            // Host decorators are repositioned only on the first pass of a fixup sequence. Later
            // iterations are left to the base logic alone.
            if (iteration == 0)
            {
                #region Keep host decorator positions up to date.
                // Iterates the shared list, but the host shape is looked up per instance, so each
                // shape moves only its own hosts.
                foreach (Decorator decorator in this.Decorators)
                {
                    if (decorator.RequiresHost)
                    {
                        // Relies on OnInitialize having configured the host for this instance.
                        // GetHostShape(this) returns the shape that ConfigureHostShape attached.
                        decorator.RepositionHostShape(decorator.GetHostShape(this));
                    }
                }
            #endregion
            }
        }

        #endregion

        #region Image property

        /// <summary>
        /// Gets shape element icon. </summary>
        protected override Image Image
        {
            get
            {
                // The icon is read from the resource manager and converted on every get, with no
                // caching, unlike the style set, fields and decorators above.
                return ImageHelper.GetImage(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBDivShapeImage"));
            }
        }
        #endregion
    }
    #endregion
}
