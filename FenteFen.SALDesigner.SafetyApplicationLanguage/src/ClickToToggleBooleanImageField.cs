using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Specialized TextField Presenter that supports toggling a boolean property by clicking it in the diagram
    /// </summary>
    internal class ClickToToggleBooleanImageField : UnscaledImageField
    {
        /// <summary>
        /// Set once by Initialize and never null afterwards; always a bool property, checked before
        /// it is stored.
        /// </summary>
        public DomainPropertyInfo BoolPropertyToToggle { get; private set; }

        public ClickToToggleBooleanImageField(DomainPropertyInfo boolPropertyToToggle, ImageField toReplace)
            : base(toReplace.Name, toReplace.DefaultImage)
        {
            Initialize(boolPropertyToToggle);
        }
        public ClickToToggleBooleanImageField(DomainPropertyInfo boolPropertyToToggle, string fieldName, Image image)
            : base(fieldName, image)
        {
            Initialize(boolPropertyToToggle);
        }

        public ClickToToggleBooleanImageField(DomainPropertyInfo boolPropertyToToggle, string fieldName)
            : base(fieldName)
        {
            Initialize(boolPropertyToToggle);
        }

        /// <summary>
        /// Shared by all constructors so every instance rejects a null or non-bool property before
        /// it can be clicked or toggled.
        /// </summary>
        private void Initialize(DomainPropertyInfo boolPropertyToToggle)
        {
            if (boolPropertyToToggle == null)
            {
                throw new ArgumentNullException(nameof(boolPropertyToToggle));
            }
            if (boolPropertyToToggle.PropertyType != typeof(bool))
            {
                throw new ArgumentException(ErrorLists.ClickToToggleBooleanImageField_Initialize);
            }
            this.BoolPropertyToToggle = boolPropertyToToggle;

            // Activate selectability
            this.DefaultSelectable = true;

            // Activate focus
            this.DefaultFocusable = true;
        }

        /// <summary>
        /// The base handler runs first, then the toggle; marking the event handled stops further
        /// click processing of the same event.
        /// </summary>
        public override void OnClick(DiagramPointEventArgs e)
        {
            base.OnClick(e);
            //Set focus to clicked button field
            this.ToggleButton(e.HitDiagramItem.Shape, e.DiagramClientView);
            e.Handled = true;
        }
        /// <summary>
        /// Silently does nothing when the shape has no model element, the element's class is not
        /// derived from the property's owner class, or the property cannot be set.
        /// </summary>
        private void ToggleButton(ShapeElement shapeElement, DiagramClientView view)
        {
            if (shapeElement == null)
            {
                return;
            }
            var element = shapeElement.ModelElement;

            // The element's domain class must derive from the property's domain class, otherwise
            // GetValue and SetValue would be called on an element that does not carry the
            // property.
            if (((element == null) || !element.GetDomainClass().IsDerivedFrom(BoolPropertyToToggle.DomainClass.Id)))
            {
                return;
            }
            ElementPropertyDescriptor propDescriptor = ElementPropertyDescriptor.GetElementPropertyDescriptor(element, this.BoolPropertyToToggle);
            // Editing is allowed only when a descriptor exists, is not read-only, and
            // CanSetProperty agrees for this element.
            if ((!(((propDescriptor != null) && !propDescriptor.IsReadOnly) && ElementPropertyDescriptor.CanSetProperty(element, this.BoolPropertyToToggle)))) 
            {
                return;
            }
            // The value is read outside the transaction; the store only allows SetValue inside
            // one, so the write is wrapped and committed.
            bool value = (bool)BoolPropertyToToggle.GetValue(element);
            // we got a model and a property to change, so lets do it...
            using (Transaction transaction = element.Store.TransactionManager.BeginTransaction(string.Format("Toggle {0}", BoolPropertyToToggle.DisplayName)))
            {
                this.BoolPropertyToToggle.SetValue(element, !value);
                transaction.Commit();
            }
            //Set focus to toggled button field
            SwitchFocus(shapeElement, view);
        }
        /// <summary>
        /// Draws the field and, when keyboard navigation is activated, its focus indicator
        /// </summary>
        /// <param name="e">Draw event args</param>
        /// <param name="parentShape">Parent shape</param>
        public override void DoPaint(DiagramPaintEventArgs e, ShapeElement parentShape)
        {
            base.DoPaint(e, parentShape);

            var documentStore = ((PresentationElement)parentShape.Diagram).ModelElement as SafetyApplication;
            if (documentStore != null && !documentStore.ActivateKeyboardNavigationCallback())
            {
                // Do not display any focus adorner when keyboard navigation is not activated
                return;
            }

            //Draw focus indicator
            //Get bounds of button
            RectangleF boundingBox = this.GetBounds(parentShape).ToRectangleF();
            // The frame is drawn only while the field has the focused appearance in this view.
            if (HasFocusedAppearance(parentShape, e.View))
            {
                // The vertical inflation is 0.5/12, about 0.042 world units on each side. The
                // height is then reduced by the same amount, so the frame extends about 0.042
                // above the field but only about 0.0 below.
                float enlargementFactorVertical = 0.5f / 12;
                float enlargementFactorHorizontal = 0.0f;
                boundingBox.Inflate(enlargementFactorHorizontal, enlargementFactorVertical);
                boundingBox.Height -= enlargementFactorVertical;

                Pen framePen = parentShape.StyleSet.GetPen(DiagramPens.FocusIndicator);
                Pen backgroundPen = parentShape.StyleSet.GetPen(DiagramPens.FocusIndicatorBackground);
                // Draw in the background indicator
                SafeDrawRectangle(e.Graphics, backgroundPen, boundingBox.X, boundingBox.Y, boundingBox.Width, boundingBox.Height);

                //Draw in the indicator
                SafeDrawRectangle(e.Graphics, framePen, boundingBox.X, boundingBox.Y, boundingBox.Width, boundingBox.Height);
            }
        }

        /// <summary>
        /// SafeDrawRectangle is needed in to deal with a bug in the GDI formatting API: Often times (depending on where 
        /// and what is clicked, e.g. model, diagram, jpeg files saved from format painter, etcetera) will throw a 
        /// OverflowException. Because of this all calls to Graphics.Draw and Graphics.Fill will be wrapped in 
        /// try/catch statements.
        /// </summary>
        private static void SafeDrawRectangle(Graphics g, Pen pen, float x, float y, float width, float height)
        {
            try
            {
                if (g != null && pen != null)
                {
                    g.DrawRectangle(pen, x, y, width, height);
                }
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is swallowed only for dashed pens and rethrown for solid ones. If
                // the pen is null this line throws a NullReferenceException instead.
                if (pen.DashStyle == DashStyle.Solid)
                {
                    throw;
                }
            }
            catch (OverflowException)
            {
                //will not render shape box, but will render correctly after this.
            }
        }

        /// <summary>
        /// While keyboard navigation is on, Space toggles the property. Navigation keys return
        /// before reaching the base handler so the shape navigator can handle them.
        /// </summary>
        public override void OnKeyDown(DiagramKeyEventArgs e)
        {
            var element = ((PresentationElement)e.DiagramClientView.Diagram).ModelElement as SafetyApplication;
            if (element != null && element.ActivateKeyboardNavigationCallback())
            {
                if (e.KeyCode == System.Windows.Forms.Keys.Space)
                {
                    //Set focus to clicked button field
                    this.ToggleButton(e.TargetItem.Shape, e.DiagramClientView);
                    e.Handled = true;
                }
                // A navigation key skips the base handler. Space is not a navigation key here, so
                // it still falls through to the base handler after toggling.
                if (ShapeNavigatorBase.IsNavigationKey(e.KeyCode))
                {
                    return;
                }
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Moves the focus to the visible field of the same type that toggles the same property. If
        /// no such field is found, the focused item gets a null field, which focuses the shape
        /// itself.
        /// </summary>
        private void SwitchFocus(ShapeElement shapeElement, DiagramClientView view)
        {
            var element = ((PresentationElement)view.Diagram).ModelElement as SafetyApplication;
            if (element != null && !element.ActivateKeyboardNavigationCallback())
            {
                return;
            }

            if (!(HasFocusedAppearance(shapeElement, view)))
            {
                return;
            }

            //Same as ToggleButtonField, except focus to self after toggle.
            ShapeField newFocus = null;
            // Only fields of exactly this runtime type are considered. When several match, the
            // last visible one wins.
            foreach (ShapeField field in shapeElement.ShapeFields.Where(field => field.GetType() == this.GetType()))
            {
                ClickToToggleBooleanImageField presenter = field as ClickToToggleBooleanImageField;
                if (presenter.BoolPropertyToToggle.Id == this.BoolPropertyToToggle.Id && presenter.GetVisible(shapeElement))
                {
                    newFocus = field;
                }
            }
            view.Selection.FocusedItem = new DiagramItem(shapeElement, newFocus);
        }
    }
}
