using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// A shape to display a CommentBoxShape.
    /// </summary>
    [global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.CommentBoxShape.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.CommentBoxShape.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [global::Microsoft.VisualStudio.Modeling.DomainModelOwnerAttribute(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
    [CLSCompliant(true)]
    [global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("4c2e748a-9669-4002-9c73-15fecd5344c8")]
    public abstract class CommentBoxShapeBase : NodeShape
    {
        #region Constructors
        /// <summary>
        /// This constructor is called (via base class constructor) by the framework when an existing model element is loaded and a presentation element is required.
        /// It can also be called directly when code creates a new diagram using an existing ModelElement.
        /// </summary>
        /// <param name="partition">Partition where the ShapeElement is to be placed</param>
        /// <param name="propertyAssignments">List of domain property id and value pairs to set once the element has been created</param>
        protected CommentBoxShapeBase(Partition partition, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        #endregion
        #region Class Styles

        /// <summary>
        /// Called to retrieve the ID of the class style to use for this kind of shape.
        /// Override this method or use the DiagramClassStyle attribute to reference a class style defined in the Diagram's
        /// DomainModel.ClassStyles.xml file. Class styles provide default pen and brush values for this class.
        /// </summary>
        protected override StyleSet ClassStyleSet {
            // The style set is static, so it is created once and shared by every instance of this
            // shape class.
            get {
                if (classStyleSet == null) {
                    classStyleSet = CreateClassStyleSet();
                }
                return classStyleSet;
            }
        }
        private static StyleSet classStyleSet;
        #endregion
        #region Shape Fields

        /// <summary>
        /// Called to retrieve the ShapeFields collection for this type.
        /// </summary>
        public override IList<ShapeField> ShapeFields {
            // Shape fields are cached statically on first access, so InitializeShapeFields
            // overrides in subclasses run only once per process.
            get {
                if (shapeFields == null) {
                    shapeFields = base.CreateShapeFields();
                }
                return shapeFields;
            }
        }
        private static IList<ShapeField> shapeFields;
        #endregion
        #region Decorators

        /// <summary>
        /// Occurs when the Decorators collection on a CommentBoxShape is initialized.
        /// This event can be used to assign <see cref="Decorator.IsVisible"/> and
        /// <see cref="Decorator.Alignment"/> properties specific to individual
        /// designer configurations.
        /// </summary>
        /// <remarks>
        /// For samples that show general functionality only, additional normalization
        /// of decorators does not take place beyond what is specified on the
        /// base classes.
        /// </remarks>
        public static event EventHandler DecoratorsInitialized;
        /// <summary>
        /// Called to retrieve the Decorators collection for this element.
        /// </summary>
        public override IList<Decorator> Decorators {
            // The event is raised only when the decorators are first built, not on later reads.
            get {
                if (decorators == null) {
                    decorators = CreateDecorators();
                    if (DecoratorsInitialized != null) {
                        DecoratorsInitialized(this, EventArgs.Empty);
                    }
                }
                return decorators;
            }
        }
        private static IList<Decorator> decorators;
        #region Decorator Accessors
        /// <summary>
        /// Gets a cached Decorator picked up from an attribute.
        /// </summary>
        /// <param name="decoratorName">The name of the ShapeField to find</param>
        /// <returns>Decorator, or null</returns>
        public static Decorator FindCommentBoxShapeDecorator(string decoratorName) {
            // Returns null until the Decorators property has been read at least once.
            return decorators == null ? null : ShapeElement.FindDecorator(decorators, decoratorName);
        }
        #region InitializeVirtual

        /// <summary>
        /// Gives the shape a chance to do any required configuration when the shape is first initialized
        /// </summary>
        public override void OnInitialize() {
            base.OnInitialize();
            // Normalize host decorators
            foreach (Decorator decorator in Decorators) {
                // Only decorators that need a host shape are set up here.
                if (decorator.RequiresHost) {
                    decorator.ConfigureHostShape(this);
                }
            }
        }
        #endregion

        #endregion
        #endregion
        #region Default size

        /// <summary>
        /// Gets the default size of the shape.
        /// </summary>
        public override SizeD DefaultSize {
            get {
                // Default size is 1.5 by 0.3 in diagram units.
                return new SizeD(1.5, 0.3);
            }
        }
        #endregion
        #region Resource strings

        /// <summary>
        /// Initialize the shape's resources.
        /// </summary>
        /// <param name="classStyleSet">The default class styles set.
        /// Custom styles are applied at the diagram level.</param>
        protected override void InitializeResources(StyleSet classStyleSet) {
            base.InitializeResources(classStyleSet);

            PenSettings mPenSettings;
            mPenSettings = new PenSettings();
            mPenSettings.Color = System.Drawing.Color.FromArgb(255, 204, 204, 102);
            mPenSettings.Width = 0.01F;
            // The outline pen is 0.01 wide and uses an olive color (204, 204, 102).
            classStyleSet.OverridePen(DiagramPens.ShapeOutline, mPenSettings);


            BrushSettings mBrushSettings;
            mBrushSettings = new BrushSettings();
            mBrushSettings.Color = System.Drawing.Color.FromArgb(255, 255, 255, 204);
            // The background is a pale yellow fill (255, 255, 204).
            classStyleSet.OverrideBrush(DiagramBrushes.ShapeBackground, mBrushSettings);

            FontSettings fontSettings = new FontSettings();
            fontSettings.Style = System.Drawing.FontStyle.Regular;
            fontSettings.Size = 0.125f;
            // Registers the font id "ShapeTextRegular9" that the comment text field uses as its
            // default font. The size is 0.125 in diagram units.
            classStyleSet.AddFont(new StyleSetResourceId(string.Empty, "ShapeTextRegular9"), DiagramFonts.ShapeText, fontSettings);
        }
        #endregion
        #region Gradient

        /// <summary>
        /// Returns true if this shape has a background gradient
        /// </summary>
        public override bool HasBackgroundGradient {
            get {
                return false;
            }
        }
        #endregion


        #region Load-time event forwarding

        /// <summary>
        /// Retrieve relevant information
        /// </summary>
        /// <param name="shapeFields">Collection to add ShapeField objects to.</param>
        protected override void InitializeShapeFields(IList<ShapeField> shapeFields) {
            base.InitializeShapeFields(shapeFields);

            // Construct the comment TextField
            TextField TextShapeField = new TextField("Comment");
            TextShapeField.DefaultText = string.Empty;
            TextShapeField.DefaultFocusable = true;
            TextShapeField.DefaultAutoSize = true;
            TextShapeField.AnchoringBehavior.MinimumHeightInLines = 1;
            TextShapeField.AnchoringBehavior.MinimumWidthInCharacters = 1;
            // The text field is marked invisible to accessibility tools.
            TextShapeField.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
            TextShapeField.DefaultFontId = new StyleSetResourceId(string.Empty, "ShapeTextRegular9");
            shapeFields.Add(TextShapeField);
        }
        #endregion

        #region Decorators

        /// <summary>
        /// Retrieve Decorators corresponding to the ShapeFields returned by the InitializeShapeFields method.
        /// </summary>
        /// <param name="shapeFields">The same shape fields returned by InitializeShapeFields.</param>
        /// <param name="decorators">Collection to add Decorator objects to.</param>
        protected override void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators) {
            base.InitializeDecorators(shapeFields, decorators);

            // Centers the comment text in the shape with no offset.
            Decorator TextShapeDecorator = new ShapeDecorator(
                ShapeElement.FindShapeField(shapeFields, "Comment"),
                ShapeDecoratorPosition.Center,
                 PointD.Empty
                );
            decorators.Add(TextShapeDecorator);
        }
        #endregion

        #region

        /// <summary>
        /// The BoundsFixup is called after a shape's bounds are loaded to allow
        /// post-load adjustments to the shape's size or position. Standard diagram rules such as
        /// NodeShapeHasParentViewFixupRule call into this method and use the fixupState parameter to
        /// determine their behavior.
        /// </summary>
        /// <param name="fixupState">State of the current bounds fixup</param>
        /// <param name="iteration">Iteration number during the current bounds fixup. The default fixup state
        /// may take multiple passes as new shapes are made visible.</param>
        /// <param name="createdDuringViewFixup">True if this shape was just created while restoring views</param>
        public override void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup) {
            base.OnBoundsFixup(fixupState, iteration, createdDuringViewFixup);
            // Hosted decorators are repositioned only on the first fixup pass, not on each later
            // iteration.
            if (iteration == 0) {
                foreach (Decorator decorator in Decorators) {
                    if (decorator.RequiresHost) {
                        decorator.RepositionHostShape(decorator.GetHostShape(this));
                    }
                }
            }
        }
        #endregion
        #region MultiLineShape specific

        /// <summary>
        /// Alignment starts as MiddleCenter, which matches the DefaultValue attribute below.
        /// </summary>
        private global::System.Drawing.ContentAlignment alignmentPropertyStorage = SerializationUtilities.GetValue<global::System.Drawing.ContentAlignment>("MiddleCenter");
        #region Domain property map
        /// <summary>
        /// DomainClass id for CommentBoxShape, the shape for CommentBox
        /// </summary>
        public static readonly global::System.Guid DomainClassId = new System.Guid(0x4c2e748a, 0x9669, 0x4002, 0x9c, 0x73, 0x15, 0xfe, 0xcd, 0x53, 0x44, 0xc8);
        #endregion

    
        #region Domain Property Handling
        /// <summary>
        /// DomainProperty Id for Alignment
        /// </summary>
        public static readonly global::System.Guid AlignmentDomainPropertyId = new global::System.Guid(0x4fef6351, 0xb255, 0x4026, 0xae, 0xef, 0x3e, 0xbd, 0xca, 0xdc, 0x31, 0x3d);
        #endregion
        /// <summary>
        /// Gets and sets the Alignment property.
        /// Description for SafetyApplicationLanguage.CommentBoxShape.Alignment
        /// </summary>
        [global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("4fef6351-b255-4026-aeef-3ebdcadc313d")]
        [global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.CommentBoxShape/Alignment.Disp" +
            "layName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [global::Microsoft.VisualStudio.Modeling.Design.CategoryResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.CommentBoxShape/Alignment.Cate" +
            "gory", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("FenteFen.SALDesigner.SafetyApplicationLanguage.CommentBoxShape/Alignment.De" +
            "scription", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [global::System.ComponentModel.DefaultValueAttribute(typeof(global::System.Drawing.ContentAlignment), "MiddleCenter")]
        public global::System.Drawing.ContentAlignment Alignment {
            [global::System.Diagnostics.DebuggerStepThrough]
            get {
                return this.alignmentPropertyStorage;
            }
            [global::System.Diagnostics.DebuggerStepThrough]
            set {
                // Values are set through the handler so that ValueChanging and ValueChanged fire
                // and the store records the change.
                global::FenteFen.SALDesigner.SafetyApplicationLanguage.CommentBoxShapeBase.AlignmentPropertyHandler.Instance.SetValue(this, value);
            }
        }
        #region AlignmentPropertyHandler

        /// <summary>
        /// Handles values for the <see cref="CommentBoxShapeBase.Alignment"/> property.
        /// </summary>
        internal sealed class AlignmentPropertyHandler : DomainPropertyValueHandler<CommentBoxShapeBase, global::System.Drawing.ContentAlignment>
        {
		
			#region Singleton pattern
            /// <summary>
            /// Private constructor. To access an instance of the AlignmentPropertyHandler
            /// class, use the <see cref="CommentBoxShapeBase.AlignmentPropertyHandler.Instance"/> static field.
            /// </summary>
            private AlignmentPropertyHandler()
            {
            }
			
		    /// <summary>
			/// Provides access to a constructed instance of <see cref="CommentBoxShapeBase.AlignmentPropertyHandler"/>
			/// that can be used to access strongly-typed value and event registration for the <see cref="CommentBoxShapeBase.Alignment"/> property.
			/// </summary>
			public static readonly AlignmentPropertyHandler Instance = new AlignmentPropertyHandler();
			#endregion // Singleton pattern
		
            #region Base overrides

            /// <summary>
            /// Provides access to the DomainPropertyId for this property.
            /// </summary>
            public sealed override global::System.Guid DomainPropertyId {
                [global::System.Diagnostics.DebuggerStepThrough]
                get {
                    return AlignmentDomainPropertyId;
                }
            }
			
			/// <summary>
			/// Returns the value of the 'Alignment' domain property.
			/// </summary>
			/// <param name="element">The target of the 'Alignment' property.</param>
			/// <returns>The value of the 'Alignment' property.</returns>
		    public sealed override global::System.Drawing.ContentAlignment GetValue(CommentBoxShapeBase element)
            {
                if (element == null) throw new global::System.ArgumentNullException("element");
				return element.alignmentPropertyStorage;
			}

            /// <summary>
            /// Sets the value of the 'Alignment' domain property.
            /// </summary>
            /// <param name="element">The target of the 'Alignment' property.</param>
            /// <param name="newValue">The new value of the 'Alignment' property.</param>
            public sealed override void SetValue(CommentBoxShapeBase element, global::System.Drawing.ContentAlignment newValue)
            {
                if (element == null) throw new global::System.ArgumentNullException("element");

                global::System.Drawing.ContentAlignment oldValue = this.GetValue(element);
                // Assigning the same value raises no change events.
                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.alignmentPropertyStorage = newValue;
                    this.ValueChanged(element, oldValue, newValue);
                }
            }

		    /// <summary>
		    /// The 'OnValueChanged' method is called whenever the value of the 'Alignment' domain property has been changed.
		    /// </summary>
		    /// <param name="element">Target of the property.</param>
		    /// <param name="oldValue">The previous value of the 'Alignment' property.</param>
		    /// <param name="newValue">The new value of the 'Alignment' property.</param>
		    protected override void OnValueChanged(CommentBoxShapeBase element, global::System.Drawing.ContentAlignment oldValue, global::System.Drawing.ContentAlignment newValue)
            {
                base.OnValueChanged(element, oldValue, newValue);
                // Skipped during load, undo, redo and rollback, and when the shape has no model
                // element.
                if (!element.Store.InSerializationTransaction && !element.Store.InUndoRedoOrRollback && element.ModelElement != null)
                {
                    Comment comment = element.ModelElement as Comment;
                    if (comment != null)
                    {
                        DomainPropertyInfo propertyDescriptor = element.Store.DomainDataDirectory.FindDomainProperty(Comment.TextDomainPropertyId);
                        // Raises a Text change with the old and new values equal, so the text
                        // field redraws with the new alignment while the text itself stays the
                        // same.
                        PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyDescriptor.Name, comment.Text, comment.Text);
                        element.OnAssociatedPropertyChanged(eventArgs);
                    }
                }
			}
			#endregion
        }
		#endregion // AlignmentPropertyHandler
        #endregion
    }
}
