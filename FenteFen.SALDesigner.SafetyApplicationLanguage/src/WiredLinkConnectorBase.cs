/*
 * Defines an abstract link shape whose Color and Thickness properties have no backing fields;
 * their values are read from and written to pen overrides in the shape's own StyleSet.
 * ExpandedManuallyRouted, by contrast, is kept in a plain bool field. Each public property goes
 * through a singleton handler nested in the class. On set, the handler compares the old and new
 * values, raises ValueChanging, applies the change and raises ValueChanged. The style set, shape
 * fields and decorators are built lazily on first access and cached in static fields, so every
 * instance shares them. InitializeResources gives the connection line a default width of 0.01, the
 * same value GetThicknessValue falls back to.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    #region WiredLinkConnector class
    /// <summary>
    /// Represents a wired link pin in the logic diagram between components.
    /// </summary>
    [Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnector.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnector.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
    [Microsoft.VisualStudio.Modeling.DomainModelOwner(typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel))]
    [global::System.CLSCompliant(true)]
    [Microsoft.VisualStudio.Modeling.DomainObjectId("feaf428d-51ae-42b8-b14c-ce01cf3e5ec0")]
    public abstract class WiredLinkConnectorBase : global::Microsoft.VisualStudio.Modeling.Diagrams.BinaryLinkShape
    {
        #region Constructor, domain properties
        /// <summary>
        /// Static Id of this domain class, built from the numeric parts of a Guid. The same value
        /// appears in string form in the DomainObjectId attribute above, so the two must be changed
        /// together.
        /// </summary>
        public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xfeaf428d, 0x51ae, 0x42b8, 0xb1, 0x4c, 0xce, 0x01, 0xcf, 0x3e, 0x5e, 0xc0);
        /// <summary>
        /// Protected because the class is abstract. It only forwards the partition and property
        /// assignments to BinaryLinkShape. No field is initialised here, so
        /// expandedManuallyRoutedPropertyStorage starts as false unless something sets it later.
        /// </summary>
        protected WiredLinkConnectorBase(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
                base(partition, propertyAssignments)
        {
        }

        /// <summary>
        /// Color domain property Id.
        /// </summary>
        public static readonly global::System.Guid ColorDomainPropertyId = new global::System.Guid(0x8919d5a7, 0x3783, 0x4fac, 0xa2, 0x83, 0x46, 0x08, 0x3d, 0x08, 0x29, 0x5d);

        /// <summary>
        /// Gets or sets the value of Color domain property.
        /// </summary>
        [Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnector/Color.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnector/Color.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [global::System.ComponentModel.Browsable(false)]
        [Microsoft.VisualStudio.Modeling.DomainProperty(Kind = Microsoft.VisualStudio.Modeling.DomainPropertyKind.CustomStorage)]
        [Microsoft.VisualStudio.Modeling.DomainObjectId("8919d5a7-3783-4fac-a283-46083d08295d")]
        public global::System.Drawing.Color Color
        {
            // Color is declared with CustomStorage, so no field backs it. This getter asks the
            // shared handler, which reads the ConnectionLine pen override of this shape.
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
                return ColorPropertyHandler.Instance.GetValue(this);
            }
            [global::System.Diagnostics.DebuggerStepThrough]
            set
            {
                // Setting through the handler means nothing happens when the colour is unchanged.
                // When it does change, ValueChanging and ValueChanged are raised around the pen
                // update.
                ColorPropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// Thickness domain property Id.
        /// </summary>
        public static readonly global::System.Guid ThicknessDomainPropertyId = new global::System.Guid(0x061527e0, 0x5b5d, 0x4fd8, 0xa4, 0x73, 0xd0, 0xe5, 0x36, 0xae, 0x21, 0xb8);

        /// <summary>
        /// Gets or sets the value of Thickness domain property.
        /// </summary>
        [Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnector/Thickness.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnector/Thickness.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [global::System.ComponentModel.Browsable(false)]
        [Microsoft.VisualStudio.Modeling.DomainProperty(Kind = Microsoft.VisualStudio.Modeling.DomainPropertyKind.CustomStorage)]
        [Microsoft.VisualStudio.Modeling.DomainObjectId("061527e0-5b5d-4fd8-a473-d0e536ae21b8")]
        public float Thickness
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
                // Thickness also uses CustomStorage. The handler returns the ConnectionLine pen
                // width override, or 0.01 when no width override is present.
                return ThicknessPropertyHandler.Instance.GetValue(this);
            }
            [global::System.Diagnostics.DebuggerStepThrough]
            set
            {
                // The handler ignores differences of 1e-07 or less, so a near-equal value leaves
                // the pen untouched and raises no events.
                ThicknessPropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// ExpandedManuallyRouted domain property Id.
        /// </summary>
        public static readonly global::System.Guid ExpandedManuallyRoutedDomainPropertyId = new global::System.Guid(0xe9b28601, 0x0725, 0x46e9, 0x8d, 0xda, 0xfa, 0x1c, 0x60, 0x67, 0x1c, 0x69);

        /// <summary>
        /// Storage for ExpandedManuallyRouted
        /// </summary>
        private bool expandedManuallyRoutedPropertyStorage;

        /// <summary>
        /// Gets or sets the value of ExpandedManuallyRouted domain property.
        /// </summary>
        [Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnector/ExpandedManuallyRouted.DisplayName", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [Microsoft.VisualStudio.Modeling.Design.DescriptionResource("FenteFen.SALDesigner.SafetyApplicationLanguage.WiredLinkConnector/ExpandedManuallyRouted.Description", typeof(global::FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageDomainModel), "FenteFen.SALDesigner.SafetyApplicationLanguage.GeneratedCode.DomainModelResx")]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.ReadOnly(true)]
        [Microsoft.VisualStudio.Modeling.DomainObjectId("e9b28601-0725-46e9-8dda-fa1c60671c69")]
        public bool ExpandedManuallyRouted
        {
            [global::System.Diagnostics.DebuggerStepThrough]
            get
            {
                // The getter reads the field directly and skips the handler. Only the setter goes
                // through ExpandedManuallyRoutedPropertyHandler.
                return expandedManuallyRoutedPropertyStorage;
            }
            [global::System.Diagnostics.DebuggerStepThrough]
            set
            {
                // Routing the write through the handler raises the change notifications. Assigning
                // the field here directly would bypass them.
                ExpandedManuallyRoutedPropertyHandler.Instance.SetValue(this, value);
            }
        }
        #endregion
        #region Styles

        /// <summary>
        /// Static, so one style set is shared by every instance of this class. It stays null until
        /// the first ClassStyleSet access.
        /// </summary>
        private static global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet;
        
        /// <summary>
        /// Gets <see cref="Microsoft.VisualStudio.Modeling.Diagrams.StyleSet"/> associated with this shape.
        /// </summary>
        protected override Microsoft.VisualStudio.Modeling.Diagrams.StyleSet ClassStyleSet
        {
            get
            {
                // The first access from any instance creates the set. Later accesses from any
                // instance reuse the same object instead of rebuilding it.
                if (classStyleSet == null)
                {
                    classStyleSet = this.CreateClassStyleSet();
                }
                return classStyleSet;
            }
        }
        #endregion
        #region Shape Fields

        /// <summary>
        /// Static cache of the shape fields, shared by all instances and filled on first use.
        /// </summary>
        private static global::System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> shapeFields;

        /// <summary>
        /// Gets <see cref="Microsoft.VisualStudio.Modeling.Diagrams.ShapeField"/> objects associated with this shape.
        /// </summary>
        public override global::System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.ShapeField> ShapeFields
        {
            get
            {
                if (shapeFields == null)
                {
                    // Built once from the base class; this shape adds no fields of its own.
                    shapeFields = base.CreateShapeFields();
                }
                return shapeFields;
            }
        }
        #endregion
        #region Decorator support


        /// <summary>
        /// Raised after the decorators for this shape have been initialized.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If you need to perform any additional initialization on the decorators after they have been created, you should perform this initialization in
        /// an event handler for this event.
        /// </para>
        /// <para>
        /// If you need to find a decorator in the this static event handler, you should use the <see cref="FindWiredLinkConnectorDecorator"/> static method.
        /// </para>
        /// </remarks>
        public static event global::System.EventHandler DecoratorsInitialized;

        /// <summary>
        /// Static decorator list shared by all instances. FindWiredLinkConnectorDecorator searches
        /// it, and it is null until Decorators is first read.
        /// </summary>
        private static global::System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.Decorator> decorators;

        /// <summary>
        /// Gets <see cref="Microsoft.VisualStudio.Modeling.Diagrams.Decorator"/> objects associated with this shape.
        /// </summary>
        public override global::System.Collections.Generic.IList<Microsoft.VisualStudio.Modeling.Diagrams.Decorator> Decorators
        {
            get
            {
                if (decorators == null)
                {
                    // The list is created only on the first read. That is the only moment the list
                    // can be adjusted before any later caller sees it.
                    decorators = base.CreateDecorators();
                    // DecoratorsInitialized fires only on that first creation, with the triggering
                    // instance as sender. A handler subscribed afterwards never receives it.
                    if (DecoratorsInitialized != null)
                    {
                        DecoratorsInitialized(this, global::System.EventArgs.Empty);
                    }
                }
                return decorators;
            }
        }

        /// <summary>
        /// Finds one of the <see cref="Microsoft.VisualStudio.Modeling.Diagrams.Decorator"/> objects associated with this shape using its name.
        /// </summary>
        /// <param name="decoratorName">Name of the <see cref="Microsoft.VisualStudio.Modeling.Diagrams.Decorator"/> to retrieve.</param>
        /// <returns>
        /// <see cref="Microsoft.VisualStudio.Modeling.Diagrams.Decorator"/> object with that name, or <c>null</c> if no item in this shape has that name.</returns>
        /// <remarks>
        /// This is a static method so that decorators can be located during the <see cref="DecoratorsInitialized"/> event.
        /// </remarks>
        public static global::Microsoft.VisualStudio.Modeling.Diagrams.Decorator FindWiredLinkConnectorDecorator(string decoratorName)
        {
            // Returns null if no instance has read Decorators yet, because the cached list does
            // not exist.
            if (decorators == null)
            {
                return null;
            }
            // Delegates the name search to ShapeElement.FindDecorator over the shared list. It
            // returns null when no decorator has the given name.
            return Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(decorators, decoratorName);
        }
        #endregion
        #region Shape Resources
        /// <summary>
        /// Calls the base first so its default pens exist, then overrides only the ConnectionLine
        /// pen width on the class style set.
        /// </summary>
        protected override void InitializeResources(global::Microsoft.VisualStudio.Modeling.Diagrams.StyleSet classStyleSet)
        {
            base.InitializeResources(classStyleSet);
            global::Microsoft.VisualStudio.Modeling.Diagrams.PenSettings penSettings;
            penSettings = new global::Microsoft.VisualStudio.Modeling.Diagrams.PenSettings();
            penSettings.Width = ((float)(0.01f));
            // A width of 0.01 here matches the fallback in GetThicknessValue. If one of them
            // changes, Thickness reports a different value from what is drawn.
            classStyleSet.OverridePen(global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramPens.ConnectionLine, penSettings);
        }

        /// <summary>
        /// Gets the Thickness value by looking up the ConnectionLine pen override in this shape's
        /// own StyleSet rather than in the class style set.
        /// </summary>
        private float GetThicknessValue()
        {
            global::Microsoft.VisualStudio.Modeling.Diagrams.PenSettings overriddenSettings;
            overriddenSettings = this.StyleSet.GetOverriddenPenSettings(global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramPens.ConnectionLine);
            // An override object can exist because only Color was set. The width counts only when
            // the Width flag is on. For example, after SetColorValue alone the flag is off and
            // 0.01 is returned.
            if (((overriddenSettings != null) 
                        && overriddenSettings.IsOverridden(global::Microsoft.VisualStudio.Modeling.Diagrams.PenSettingsFlags.Width)))
            {
                return overriddenSettings.Width;
            }
            return ((float)(0.01f));
        }

        /// <summary>
        /// Stores Thickness by editing the ConnectionLine pen override. An existing override is
        /// reused so a colour set earlier is kept.
        /// </summary>
        private void SetThicknessValue(float newValue)
        {
            global::Microsoft.VisualStudio.Modeling.Diagrams.PenSettings overriddenSettings;
            overriddenSettings = this.StyleSet.GetOverriddenPenSettings(global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramPens.ConnectionLine);
            if ((overriddenSettings == null))
            {
                // If no override exists yet, fresh settings are created. Only the width gets
                // assigned, so only that aspect is overridden.
                overriddenSettings = new global::Microsoft.VisualStudio.Modeling.Diagrams.PenSettings();
            }
            overriddenSettings.Width = newValue;
            // The settings are written back with OverridePen after the change so the style set
            // holds the new width.
            this.StyleSet.OverridePen(global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramPens.ConnectionLine, overriddenSettings);
            // Invalidate forces a repaint. Without it the new width would show only at the next
            // redraw.
            this.Invalidate();
        }

        /// <summary>
        /// Gets the Color value from the ConnectionLine pen override, using the Color flag in the
        /// same way GetThicknessValue uses the Width flag.
        /// </summary>
        private global::System.Drawing.Color GetColorValue()
        {
            global::Microsoft.VisualStudio.Modeling.Diagrams.PenSettings overriddenSettings;
            overriddenSettings = this.StyleSet.GetOverriddenPenSettings(global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramPens.ConnectionLine);
            if (((overriddenSettings != null) 
                        && overriddenSettings.IsOverridden(global::Microsoft.VisualStudio.Modeling.Diagrams.PenSettingsFlags.Color)))
            {
                return overriddenSettings.Color;
            }
            // Falls back to black when no colour override exists, for example on a freshly created
            // link.
            return global::System.Drawing.Color.FromKnownColor(global::System.Drawing.KnownColor.Black);
        }

        /// <summary>
        /// Stores Color in two pens: ConnectionLine for the line itself, then
        /// ConnectionLineDecorator. This keeps the line and its end decorations the same colour.
        /// </summary>
        private void SetColorValue(global::System.Drawing.Color newValue)
        {
            global::Microsoft.VisualStudio.Modeling.Diagrams.PenSettings overriddenSettings;
            // Existing ConnectionLine settings are reused so any width override survives the
            // colour change.
            overriddenSettings = this.StyleSet.GetOverriddenPenSettings(global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramPens.ConnectionLine);
            if ((overriddenSettings == null))
            {
                overriddenSettings = new global::Microsoft.VisualStudio.Modeling.Diagrams.PenSettings();
            }
            overriddenSettings.Color = newValue;
            this.StyleSet.OverridePen(global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramPens.ConnectionLine, overriddenSettings);
            // The decorator pen has its own override, looked up separately. Settings from the line
            // pen are not reused for it.
            overriddenSettings = this.StyleSet.GetOverriddenPenSettings(global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramPens.ConnectionLineDecorator);
            if ((overriddenSettings == null))
            {
                overriddenSettings = new global::Microsoft.VisualStudio.Modeling.Diagrams.PenSettings();
            }
            overriddenSettings.Color = newValue;
            this.StyleSet.OverridePen(global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramPens.ConnectionLineDecorator, overriddenSettings);
            // A single Invalidate after both pens are updated repaints the line and its decorators
            // together.
            this.Invalidate();
        }
        #endregion
        #region Property handlers

        #region ColorPropertyHandler
        /// <summary>
        /// ColorPropertyHandler
        /// </summary>
        internal sealed class ColorPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<WiredLinkConnectorBase, global::System.Drawing.Color>
        {
            /// <summary>
            /// The private constructor means the static Instance below is the only
            /// ColorPropertyHandler.
            /// </summary>
            private ColorPropertyHandler()
            {
            }
            #region Methods

            /// <summary>
            /// Gets the Id of the domain property this instance handles.
            /// </summary>
            public sealed override global::System.Guid DomainPropertyId
            {
                [global::System.Diagnostics.DebuggerStepThrough]
                get
                {
                    // Ties this handler to the Color property Id declared on the shape class.
                    return WiredLinkConnectorBase.ColorDomainPropertyId;
                }
            }

            /// <summary>
            /// Called when <see cref="WiredLinkConnectorBase.Color"/> value change is requested.
            /// </summary>
            /// <param name="element">Element on which to set property value.</param>
            /// <param name="newValue">New value for the property.</param>
            public sealed override void SetValue(WiredLinkConnectorBase element, global::System.Drawing.Color newValue)
            {
                // A null element is rejected before any pen is read.
                if (element == null)
                {
                    throw new System.ArgumentNullException("element");
                }
                // The old value comes through GetValue, so it is the effective colour, including
                // the black fallback.
                global::System.Drawing.Color oldValue = GetValue(element);
                // Unchanged colours return early. No events are raised and the shape is not
                // invalidated.
                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.SetColorValue(newValue);
                    // ValueChanged receives the colour read back from the pen rather than
                    // newValue, so listeners see what was actually stored.
                    this.ValueChanged(element, oldValue, element.GetColorValue());
                }
            }

            /// <summary>
            /// Called when <see cref="WiredLinkConnectorBase.Color"/> value is needed.
            /// </summary>
            /// <param name="element">Element from which to retrieve property value.</param>
            /// <returns>Property value for the <paramref name="element"/>.</returns>
            public sealed override global::System.Drawing.Color GetValue(WiredLinkConnectorBase element)
            {
                if (element == null)
                {
                    throw new System.ArgumentNullException("element");
                }
                return element.GetColorValue();
            }
            #endregion
            /// <summary>
            /// Static singleton created with the class, used by the Color property's getter and
            /// setter.
            /// </summary>
            public static readonly ColorPropertyHandler Instance = new ColorPropertyHandler();
        }
        #endregion
        #region ThicknessPropertyHandler
        /// <summary>
        /// ThicknessPropertyHandler
        /// </summary>
        internal sealed class ThicknessPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<WiredLinkConnectorBase, float>
        {
            /// <summary>
            /// Private constructor; the static Instance is the only handler of this kind.
            /// </summary>
            private ThicknessPropertyHandler()
            {
            }
            #region Methods

            /// <summary>
            /// Gets the Id of the domain property this instance handles.
            /// </summary>
            public sealed override global::System.Guid DomainPropertyId
            {
                [global::System.Diagnostics.DebuggerStepThrough]
                get
                {
                    // Ties this handler to the Thickness property Id.
                    return WiredLinkConnectorBase.ThicknessDomainPropertyId;
                }
            }

            /// <summary>
            /// Called when <see cref="WiredLinkConnectorBase.Thickness"/> value change is requested.
            /// </summary>
            /// <param name="element">Element on which to set property value.</param>
            /// <param name="newValue">New value for the property.</param>
            public sealed override void SetValue(WiredLinkConnectorBase element, float newValue)
            {
                if (element == null)
                {
                    // A null element is rejected before any style lookup.
                    throw new System.ArgumentNullException("element");
                }
                // The old value is the effective width, which is 0.01 when no override exists.
                float oldValue = GetValue(element);
                // Floats are compared with a tolerance rather than with !=. For example, with the
                // old width 0.01, setting 0.01000005 differs by about 5e-8 and is ignored, while
                // setting 0.02 differs by 0.01 and is applied.
                if (System.Math.Abs(newValue - oldValue) > 1e-07)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    element.SetThicknessValue(newValue);
                    // ValueChanged is passed the width read back from the pen after the write.
                    this.ValueChanged(element, oldValue, element.GetThicknessValue());
                }
            }

            /// <summary>
            /// Called when <see cref="WiredLinkConnectorBase.Thickness"/> value is needed.
            /// </summary>
            /// <param name="element">Element from which to retrieve property value.</param>
            /// <returns>Property value for the <paramref name="element"/>.</returns>
            public sealed override float GetValue(WiredLinkConnectorBase element)
            {
                if (element == null)
                {
                    throw new System.ArgumentNullException("element");
                }
                // Reads through the shape's private getter, which applies the 0.01 fallback.
                return element.GetThicknessValue();
            }
            #endregion
            /// <summary>
            /// Singleton used by the Thickness property accessors.
            /// </summary>
            public static readonly ThicknessPropertyHandler Instance = new ThicknessPropertyHandler();
        }
        #endregion
        #region ExpandedManuallyRoutedPropertyHandler
        /// <summary>
        /// ExpandedManuallyRoutedPropertyHandler
        /// </summary>
        internal sealed class ExpandedManuallyRoutedPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<WiredLinkConnectorBase, bool>
        {
            /// <summary>
            /// Private constructor; the static Instance is the only handler of this kind.
            /// </summary>
            private ExpandedManuallyRoutedPropertyHandler()
            {
            }
            #region Methods

            /// <summary>
            /// Gets the Id of the domain property this instance handles.
            /// </summary>
            public sealed override global::System.Guid DomainPropertyId
            {
                [global::System.Diagnostics.DebuggerStepThrough]
                get
                {
                    // Ties this handler to the ExpandedManuallyRouted property Id.
                    return WiredLinkConnectorBase.ExpandedManuallyRoutedDomainPropertyId;
                }
            }

            /// <summary>
            /// Called when <see cref="WiredLinkConnectorBase.ExpandedManuallyRouted"/> value change is requested.
            /// </summary>
            /// <param name="element">Element on which to set property value.</param>
            /// <param name="newValue">New value for the property.</param>
            public sealed override void SetValue(WiredLinkConnectorBase element, bool newValue)
            {
                if (element == null)
                {
                    throw new System.ArgumentNullException("element");
                }
                // The old value is read straight from the backing field through GetValue.
                bool oldValue = GetValue(element);
                // Events are raised only when the bool actually flips.
                if (newValue != oldValue)
                {
                    this.ValueChanging(element, oldValue, newValue);
                    // Unlike Color and Thickness, this property writes directly to the private
                    // field declared on the shape.
                    element.expandedManuallyRoutedPropertyStorage = newValue;
                    // No read-back is needed, since the field now equals newValue.
                    this.ValueChanged(element, oldValue, newValue);
                }
            }

            /// <summary>
            /// Called when <see cref="WiredLinkConnectorBase.ExpandedManuallyRouted"/> value is needed.
            /// </summary>
            /// <param name="element">Element from which to retrieve property value.</param>
            /// <returns>Property value for the <paramref name="element"/>.</returns>
            public sealed override bool GetValue(WiredLinkConnectorBase element)
            {
                if (element == null)
                {
                    throw new System.ArgumentNullException("element");
                }
                // Returns the raw field, the same storage the public getter reads.
                return element.expandedManuallyRoutedPropertyStorage;
            }
            #endregion
            /// <summary>
            /// Singleton used by the ExpandedManuallyRouted setter; the getter reads the field
            /// itself.
            /// </summary>
            public static readonly ExpandedManuallyRoutedPropertyHandler Instance = new ExpandedManuallyRoutedPropertyHandler();
        }
        #endregion

        #endregion
    }
    #endregion // WiredLinkConnector class
}
