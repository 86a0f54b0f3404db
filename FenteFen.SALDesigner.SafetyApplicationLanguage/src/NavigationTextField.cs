using System.ComponentModel;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Base text field that hands navigation keys to the shape navigator while keyboard navigation
    /// is active.
    /// </summary>
    public class NavigationTextField : TextField
    {
        internal NavigationTextField(TextField prototype, bool defaultSelectable)
            : base(prototype.Name)
        {
            this.DefaultAccessibleState = prototype.DefaultAccessibleState;
            this.DefaultAutoSize = prototype.DefaultAutoSize;
            this.DefaultFocusable = prototype.DefaultFocusable;
            this.DefaultText = prototype.DefaultText;
            this.DefaultFontId = prototype.DefaultFontId;
            this.DefaultTextBrushId = prototype.DefaultTextBrushId;
            // The selected-text brush is set from the prototype's normal text brush, so selected
            // text looks the same as unselected text.
            this.DefaultSelectedTextBrushId = prototype.DefaultTextBrushId;
            // Use same anchoring if supplied
            this.AnchoringBehavior.MinimumHeightInLines = prototype.AnchoringBehavior.MinimumHeightInLines;
            this.AnchoringBehavior.MinimumWidthInCharacters = prototype.AnchoringBehavior.MinimumWidthInCharacters;
            // Allow to be selectable (additional)
            this.DefaultSelectable = defaultSelectable;
        }

        internal NavigationTextField(string Name)
            : base(Name)
        {
        }

        /// <summary>
        /// Returns true if this field represents a property and that property is read only.  
        /// </summary>
        /// <param name="parentShape">Parent shape that holds the properties.</param>
        /// <param name="field"><see cref="ShapeField"/> associated with the property</param>
        /// <returns>true if this field represents a property and that property is read only, false if not or the 
        /// field does not represent a property</returns>
        internal static bool DefaultIsReadOnly(ShapeElement parentShape, ShapeField field)
        {
            if (parentShape != null && field != null)
            {
                // Check if not focusable
                if (!field.DefaultFocusable)
                {
                    return true;
                }

                // Check if not mapped
                DomainPropertyInfo mappedProperty = parentShape.GetFieldRepresentedProperty(field);
                if (mappedProperty == null)
                {
                    return true;
                }

                // Check that there is a ReadOnlyAttirbute
                ModelElement model = (ModelElement)parentShape.ModelElement;
                return IsReadOnly(mappedProperty, model);
            }
            return true;
        }
        /// <summary>
        /// A property not found among the element's type descriptor properties counts as read-only.
        /// </summary>
        private static bool IsReadOnly(DomainPropertyInfo domainPropertyInfo, ModelElement model)
        {
            ElementTypeDescriptionProvider provider = new ElementTypeDescriptionProvider();
            foreach (PropertyDescriptor property in provider.GetTypeDescriptor(model).GetProperties())
            {
                // Check for the property name first so as not to waste time checking
                // all the model attributes
                if (property.Name == domainPropertyInfo.Name)
                {
                    return IsElementPropertyReadonly(property, domainPropertyInfo);
                }
            }

            return true;
        }
        /// <summary>
        /// A null descriptor returns false, meaning editable. Calculated properties are always
        /// read-only. Otherwise the property counts as read-only unless a ReadOnlyAttribute with
        /// IsReadOnly false is present.
        /// </summary>
        internal static bool IsElementPropertyReadonly(PropertyDescriptor elementProp, DomainPropertyInfo domainPropertyInfo)
        {
            if (elementProp == null)
                return false;

            if (domainPropertyInfo.Kind == DomainPropertyKind.Calculated)
            {
                return true;
            }

            ReadOnlyAttribute readOnlyAttribute = elementProp.Attributes[typeof(ReadOnlyAttribute)] as ReadOnlyAttribute;
            return (readOnlyAttribute == null || readOnlyAttribute.IsReadOnly);
        }

        public override void OnKeyDown(DiagramKeyEventArgs e)
        {
            var element = ((PresentationElement)e.DiagramClientView.Diagram).ModelElement as SafetyApplication;
            if (element != null && element.ActivateKeyboardNavigationCallback() && ShapeNavigatorBase.IsNavigationKey(e.KeyCode))
            {
                return;
            }
            base.OnKeyDown(e);
        }
    }
}
