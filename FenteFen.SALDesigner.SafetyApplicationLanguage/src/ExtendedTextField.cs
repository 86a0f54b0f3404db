using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// This class is needed to fix a problem with Domain Specific Languages in which the in-place textbox
    /// draws with the wrong size.
    /// The InPlaceTextbox bounds are fixed when auto size is true providing a minimum size of one character.
    /// 
    /// The background report from Microsoft is:
    /// WorkArounds: Dynamic size textbox with one character size
    /// Issue
    /// On the model explorer there are items in collection that we can not use fixed text box and we need the text
    /// box with auto-size support.however in these textboxes, when entering the name, auto-sizes equal to one
    /// character because of limitation of this property(text box is automatically expanded according to the
    /// number of enter chars), this behavior is unsuitable.(note that in the other grid views of current DsL,
    /// the text box initial size is properly calculated and other characters can not be entered! because out of rang)
    /// Resolution
    /// Create a class derived from EditableShapeField and customize private method: GetInPlaceEditorBounds
    /// and OnBeginEdit respectively.
    /// </summary>
    [CLSCompliant(false)]
    public class ExtendedTextField : NavigationTextField
    {
        public ExtendedTextField(string fieldName)
            : base(fieldName)
        { }

        /// <summary>
        /// When auto size is off, the editor control is moved and resized to the field's bounds.
        /// The bounds are converted to absolute world coordinates and then to device pixels of this
        /// view.
        /// </summary>
        protected override void OnBeginEdit(DiagramItemEventArgs e)
        {
            base.OnBeginEdit(e);
            ShapeElement shapeElement = (e.DiagramItem != null) ? e.DiagramItem.Shape : null;
            DiagramClientView view = e.DiagramClientView;
            if (view != null && shapeElement != null)
            {
                if (!this.GetAutoSize(shapeElement))
                {
                    Control control = this.GetActiveInPlaceEditor(shapeElement, view);
                    if (control != null)
                    {
                        RectangleD bounds = this.GetBounds(shapeElement);
                        // GetBounds is relative to the shape, so it is offset by the
                        // shape's absolute location before WorldToDevice.
                        bounds.Offset(shapeElement.AbsoluteBoundingBox.Location);
                        Rectangle newBounds = e.DiagramClientView.WorldToDevice(bounds);
                        control.SetBounds(newBounds.X, newBounds.Y, newBounds.Width, newBounds.Height);
                    }
                }
            }
        }

        /// <summary>
        /// Overriding to make the editor that is displayed during In-Place editing at least as large as the field when auto size is off.
        /// </summary>
        /// <param name="parentShape">A <see cref="ShapeElement"/> that owns this <see cref="ShapeField"/>.</param>
        /// <returns>A <see cref="SizeD"/>.</returns>
        public override SizeD GetMinimumInPlaceEditorSize(ShapeElement parentShape)
        {
            // Calculate the size of the control from the default implementation
            SizeD size = base.GetMinimumInPlaceEditorSize(parentShape);
            if (this.GetAutoSize(parentShape))
            {
                return size;
            }
            RectangleD bound = this.GetBounds(parentShape);
            return new SizeD(Math.Max(size.Width, bound.Width), Math.Max(size.Height, bound.Height));
        }

        /// <summary>
        /// Overriding to make the editor that is displayed during In-Place editing at least as large as the field when auto size is off.
        /// </summary>
        /// <param name="parentShape">A <see cref="ShapeElement"/> that owns this <see cref="ShapeField"/>.</param>
        /// <returns>A <see cref="SizeD"/>.</returns>
        public override SizeD GetMaximumInPlaceEditorSize(ShapeElement parentShape)
        {
            if (this.GetAutoSize(parentShape))
            {
                return base.GetMaximumInPlaceEditorSize(parentShape);
            }
            SizeD size = base.GetMinimumInPlaceEditorSize(parentShape);
            RectangleD bound = this.GetBounds(parentShape);
            return new SizeD(Math.Max(size.Width, bound.Width), Math.Max(size.Height, bound.Height));
        }
    }
}
