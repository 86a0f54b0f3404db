/*
 * Defines how an FBAdvPosMonShape is drawn, on top of FunctionBlockShape: where its in, out and
 * parameter ports sit, its default size, two fonts, seven nested shape fields and the decorators
 * that place those fields. The style set, shape field list and decorator list are built on first
 * request, cached in static members and then shared by every shape of this type. Because they are
 * shared, the lists filled by InitializeShapeFields and InitializeDecorators are built once for
 * the type and not once per shape. The font ids registered in InitializeResources are looked up by
 * name in InitializeShapeFields, and the field names given there are looked up again in
 * InitializeDecorators, so each name must stay identical across those methods. OnInitialize runs
 * for each shape and attaches every decorator that needs a host to that shape.
 */
using System;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    #region FBAdvPosMonShape

    /// <summary>
    /// ElementShape FBAdvPosMonShape.
    /// </summary>
    [DisplayNameResource(
        "FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMonShape.DisplayName", typeof(SafetyApplicationLanguageDomainModel),
        "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [DescriptionResource(
        "FenteFen.SALDesigner.SafetyApplicationLanguage.FBAdvPosMonShape.Description", typeof(SafetyApplicationLanguageDomainModel),
        "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [DomainModelOwner(typeof(SafetyApplicationLanguageDomainModel))]
    [CLSCompliant(true)]
    [DomainObjectId("09ac0f92-4353-4cba-aad6-0a86cbb79a6b")]
    public abstract class FBAdvPosMonShapeBase : FunctionBlockShape 
    {
        #region Constructor, domain properties, and domain relationship properties
        
        /// <summary>ShapeElement FBAdvPosMonShape domain class id.</summary>
        public static readonly System.Guid DomainClassId = new System.Guid(0x09ac0f92, 0x4353, 0x4cba, 0xaa, 0xd6, 0x0a, 0x86, 0xcb, 0xb7, 0x9a, 0x6b);

        /// <summary>
        /// FBAdvPosMonShape Constructor.
        /// </summary>
        protected FBAdvPosMonShapeBase(Partition partition, PropertyAssignment[] propertyAssignments) : base(partition, propertyAssignments)
        {
        }

        #endregion
        
        #region Customize configuration support
        /// <summary>
        /// Return the location of the given UML terminal/pin of class InPort.
        /// </summary>
        public override Microsoft.VisualStudio.Modeling.Diagrams.PointD GetTerminalLocation(
            InPort terminal)
        {
            // Every in-port of this shape gets zero here; among the shapes below, FBTon2Shape
            // passes 30 for one port and FBTwohandShape passes -1, so this argument is the only
            // per-shape input for in-port placement.
            int heightOffset = 0;
            return this.CalculateInPortLocation(terminal, heightOffset);
        }
        
        /// <summary>
        /// Return the location of the given UML terminal/pin of class OutPort.
        /// </summary>
        public override Microsoft.VisualStudio.Modeling.Diagrams.PointD GetTerminalLocation(
            OutPort terminal)
        {
            // Out-ports get no per-shape tuning; every shape in this document except FBXorShape
            // hands them straight to the inherited helper.
            return this.CalculateOutPortLocation(terminal);
        }

        /// <summary>
        /// Return the location of the given UML terminal/pin of class ParameterPort.
        /// </summary>
        public override Microsoft.VisualStudio.Modeling.Diagrams.PointD GetTerminalLocation(
            ParameterPort terminal)
        {
            // This shape passes WidthPercentage 1.0 and Spacing 0.2, while the other shapes here
            // use widths from 0.75 to 1.65 and Spacing 0.4; HeightPercentage 0.5 is the same for
            // all of them.
            const double WidthPercentage = 1.0;
            const double HeightPercentage = 0.5;
            const double Spacing = 0.2;

            return this.CalculateParameterPortLocation(
                 terminal, WidthPercentage, HeightPercentage, Spacing);
        }

        #endregion      
        
        #region Inherited methods

        #region Customize style set support

        /// <summary>
        /// Static class style set, shared by all shapes of this type.
        /// </summary>
        private static Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;

        /// <summary>
        /// Return the FBAdvPosMonShape style set.
        /// </summary>
        protected override Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
        {
           get
           {
              // The style set is static, so it is created on the first read by any
              // FBAdvPosMonShape and then reused; anything added to it affects every shape of this
              // type.
              if (classStyleSet == null)
              {
                 classStyleSet = CreateClassStyleSet();
              }
              return classStyleSet;
           }
        }
        #endregion

        #region Customize shape fields support
        /// <summary>
        /// The static list of shape fields, shared by all shapes of this type.
        /// </summary>
        private static System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;

        /// <summary>
        /// The static list of decorators, shared by all shapes of this type.
        /// </summary>
        private static System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;
        
        /// <summary>
        /// Return the ShapeField nested in this shape.
        /// </summary>
        public override System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
        {
            get
            {
                // Built once for the whole type by the base factory, which fills the list through
                // the InitializeShapeFields override below; later reads return the same list
                // instance to every shape.
                if (shapeFields == null)
                {
                    shapeFields = base.CreateShapeFields();
                }
                return shapeFields;
            }
        }
        /// <summary>
        /// Fired after FBAdvPosMonShape decorators are initialized.
        /// </summary>
        public static event EventHandler DecoratorsInitialized;
        /// <summary>
        /// Return the decorator list for both diagram and the toolbox.
        /// </summary>
        public override System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
        {
            get
            {
                // The list is built only on the first read for the type, so DecoratorsInitialized
                // is raised at most once, with the shape that triggered the build as sender;
                // handlers attached after that point never receive it.
                if (decorators == null)
                {
                    decorators = base.CreateDecorators();
                    // Raising is skipped when no handler is attached, so the build itself does not
                    // depend on any subscriber.
                    if (FBAdvPosMonShapeBase.DecoratorsInitialized != null)
                    {
                        DecoratorsInitialized(this, EventArgs.Empty);
                    }
                }
                return decorators;
            }
        }

        /// <summary>
        /// Return the FBAdvPosMonShape decorator element with the given name. 
        /// Returns null if no decorator exist with the given name or if 
        /// FBAdvPosMonShape.Decorators have not been initialized.
        /// </summary>
        public static Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindFBAdvPosMonShapeDecorator(string decoratorName)
        {
            // Returns null until some shape of this type has read Decorators, because the static
            // list is only filled there; a caller that runs before any shape exists gets null even
            // for a valid name.
            if (FBAdvPosMonShapeBase.decorators == null)
            {
                return null;
            }
            return Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(FBAdvPosMonShapeBase.decorators, decoratorName);
        }

        /// <summary>
        /// Configures all decorator host fields.
        /// </summary>
        public override void OnInitialize()
        {
            // Base setup runs first; reading this.Decorators afterwards also builds the shared
            // decorator list if no earlier shape has done so.
            base.OnInitialize();
            foreach (Microsoft.VisualStudio.Modeling.Diagrams.Decorator decorator in this.Decorators)
            {
                // Only decorators that require a host are configured, and they are configured
                // against this particular shape on each initialization, because the decorator list
                // is shared across shapes while the host is per instance.
                if (decorator.RequiresHost)
                {
                    decorator.ConfigureHostShape(this);
                }
            }
        }
        #endregion

        #region Customize default size support
        /// <summary>
        /// The default size of the shape.
        /// </summary>
        public override Microsoft.VisualStudio.Modeling.Diagrams.SizeD DefaultSize
        {
            get
            {
                // New shapes of this type start 3.35 wide and 2.4 high; the fixed decorator
                // offsets in InitializeDecorators are absolute values and do not scale with this
                // size.
                return new Microsoft.VisualStudio.Modeling.Diagrams.SizeD(3.35, 2.4);
            }
        }
        #endregion
        
        #region Customize static resources support
        /// <summary>
        /// Initialize shape styles and resources for this shape type.
        /// </summary>
        protected override void InitializeResources(
            Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
        {
            // The base resources are registered first, so the two fonts below are added to the
            // same style set next to them.
            base.InitializeResources(classStyleSet);
            
            FontSettings fontSettings;
            // Registered under the id ShapeTextBold8, which the FunctionName field selects by that
            // exact string in InitializeShapeFields, so the two must be renamed together.
            fontSettings = new FontSettings();
            fontSettings.Style = System.Drawing.FontStyle.Bold;
                fontSettings.Size = 0.11111111f;
                classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextBold8"), DiagramFonts.ShapeText, fontSettings
                    );
            
            // A new FontSettings object is created here instead of changing the bold one after it
            // has been handed to AddFont; ShapeTextRegular9 is the font used by the InstanceName
            // and OrderOfExecutionNumber fields.
            fontSettings = new FontSettings();
            fontSettings.Style = System.Drawing.FontStyle.Regular;
            fontSettings.Size = 0.125f;
            classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextRegular9"), DiagramFonts.ShapeText, fontSettings
                );
        }
        #endregion

        #region Customize fields and propertyMappings
        /// <summary>
        /// Create ShapeFields for inclusion in given list.
        /// </summary>
        protected override void InitializeShapeFields(System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields)
        {
            // Base fields go in first; the seven fields added here follow in a fixed order, and
            // the name passed to each constructor is the key that InitializeDecorators uses to
            // find it.
            base.InitializeShapeFields(shapeFields);

            TextField textField0 = new TextField("FunctionName");
            // Default text comes from the domain model's resource manager under a key made of the
            // shape name, the field name and DefaultText, for example
            // FBAdvPosMonShapeFunctionNameDefaultText.
            textField0.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBAdvPosMonShapeFunctionNameDefaultText");
                // Each text field in this method is focusable, sizes itself to its text, never
                // shrinks below one line of one character, and is marked invisible to
                // accessibility tools.
                textField0.DefaultFocusable = true;
                    textField0.DefaultAutoSize = true;
                    textField0.AnchoringBehavior.MinimumHeightInLines = 1;
                    textField0.AnchoringBehavior.MinimumWidthInCharacters = 1;
                    textField0.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
                    // Only FunctionName uses the bold font; the other two text fields point at
                    // ShapeTextRegular9.
                    textField0.DefaultFontId = new Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, "ShapeTextBold8");
                shapeFields.Add(textField0);
            ImageField imageField0 = new ImageField("fbIcon");
            // Images are loaded through ImageHelper from resource objects whose keys follow the
            // same shape name plus field name pattern, ending in DefaultImage.
            imageField0.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBAdvPosMonShapefbIconDefaultImage"));
                shapeFields.Add(imageField0);
            TextField textField1 = new TextField("InstanceName");
            textField1.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBAdvPosMonShapeInstanceNameDefaultText");
                // InstanceName has the same settings as FunctionName except for the regular font.
                textField1.DefaultFocusable = true;
                    textField1.DefaultAutoSize = true;
                    textField1.AnchoringBehavior.MinimumHeightInLines = 1;
                    textField1.AnchoringBehavior.MinimumWidthInCharacters = 1;
                    textField1.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
                    textField1.DefaultFontId = new Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, "ShapeTextRegular9");
                shapeFields.Add(textField1);
            TextField textField2 = new TextField("OrderOfExecutionNumber");
            textField2.DefaultText = SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetString("FBAdvPosMonShapeOrderOfExecutionNumberDefaultText");
                // OrderOfExecutionNumber repeats the InstanceName settings, regular font included.
                textField2.DefaultFocusable = true;
                    textField2.DefaultAutoSize = true;
                    textField2.AnchoringBehavior.MinimumHeightInLines = 1;
                    textField2.AnchoringBehavior.MinimumWidthInCharacters = 1;
                    textField2.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
                    textField2.DefaultFontId = new Microsoft.VisualStudio.Modeling.Diagrams.StyleSetResourceId(string.Empty, "ShapeTextRegular9");
                shapeFields.Add(textField2);
            // Out_0 and Out_1 are separate image fields with separate resources, but
            // InitializeDecorators gives both the same offset, so they occupy one spot on the
            // shape.
            ImageField imageField1 = new ImageField("Out_0");
            imageField1.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBAdvPosMonShapeOut_0DefaultImage"));
                shapeFields.Add(imageField1);
            ImageField imageField2 = new ImageField("Out_1");
            imageField2.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBAdvPosMonShapeOut_1DefaultImage"));
                shapeFields.Add(imageField2);
            ImageField imageField3 = new ImageField("innerBlock");
            imageField3.DefaultImage = global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBAdvPosMonShapeinnerBlockDefaultImage"));
                shapeFields.Add(imageField3);
        }
        
        /// <summary>
        /// Connect Shape Fields to Properties and create decorators.
        /// </summary>
        protected override void InitializeDecorators(
            System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields,
            System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators)
        {
            // Base decorators come first; each decorator here wraps a field looked up by the exact
            // name used in InitializeShapeFields, so a spelling mismatch between the two methods
            // breaks that lookup.
            base.InitializeDecorators(shapeFields, decorators);
            // FunctionName is centred and shifted 0.3 horizontally; InstanceName below uses the
            // same 0.3 shift plus 0.15 vertically, which keeps the two labels in one column, 0.15
            // apart.
            Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator shapeDecorator0 = new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(
                Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "FunctionName"), ShapeDecoratorPosition.Center, new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3, 0));
            
            decorators.Add(shapeDecorator0);
            
            // The icon sits exactly at the centre, with no offset.
            Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator shapeDecorator1 = new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(
                Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "fbIcon"), ShapeDecoratorPosition.Center, PointD.Empty);
            
            decorators.Add(shapeDecorator1);
            
            Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator shapeDecorator2 = new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(
                Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "InstanceName"), ShapeDecoratorPosition.Center, new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.3, 0.15));
            
            decorators.Add(shapeDecorator2);
            
            // The order number is anchored to the inner top centre rather than the centre, so it
            // ignores the offsets used by the other fields.
            Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator shapeDecorator3 = new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(
                Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "OrderOfExecutionNumber"), ShapeDecoratorPosition.InnerTopCenter, PointD.Empty);
            
            decorators.Add(shapeDecorator3);
            
            // Out_0 and Out_1 both use the offset (1.37, 1.43), so they share one position.
            Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator shapeDecorator4 = new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(
                Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_0"), ShapeDecoratorPosition.Center, new Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.37, 1.43));
            
            decorators.Add(shapeDecorator4);
            
            Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator shapeDecorator5 = new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(
                Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "Out_1"), ShapeDecoratorPosition.Center, new Microsoft.VisualStudio.Modeling.Diagrams.PointD(1.37, 1.43));
            
            decorators.Add(shapeDecorator5);
            
            // innerBlock is the last decorator added, centred and shifted by (0.49, 0.9).
            Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator shapeDecorator6 = new Microsoft.VisualStudio.Modeling.Diagrams.ShapeDecorator(
                Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindShapeField(shapeFields, "innerBlock"), ShapeDecoratorPosition.Center, new Microsoft.VisualStudio.Modeling.Diagrams.PointD(0.49, 0.9));
            
            decorators.Add(shapeDecorator6);
        }
        #endregion
               
        /// <summary>
        /// Return the image representing the element associated with this shape.  
        /// </summary>
        protected override System.Drawing.Image Image
        {
            get
            {
                // The image is fetched from the resource manager on each read, unlike the style
                // set, fields and decorators, which are cached.
                return global::Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(SafetyApplicationLanguageDomainModel.SingletonResourceManager.GetObject("FBAdvPosMonShapeImage"));
            }
        }
        #endregion
    }
    #endregion
}
