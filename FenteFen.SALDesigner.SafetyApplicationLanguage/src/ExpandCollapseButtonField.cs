using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// This class implements all methods needed to display an expand/collapse button with an image on a Diagram.
    /// </summary>
    internal class ExpandCollapseButtonField : ChevronButtonField
    {
        /// <summary>
        /// Index 0 holds the expand image and index 1 the collapse image; GetButtonImage depends on
        /// this order.
        /// </summary>
        private ArrayList images;
        public ExpandCollapseButtonField(string fieldName)
            : base(fieldName)
        {
            images = new ArrayList();
            images.Add(Images.Network_Expand);
            images.Add(Images.Network_Collapse);
    
            this.DefaultFocusable = true;
            this.DefaultSelectable = false;
        }
        /// <summary>
        /// A true value maps to images[0] and false to images[1]. A null value returns no image,
        /// and a non-bool value would throw an invalid cast.
        /// </summary>
        protected override Image GetButtonImage(ShapeElement parentShape)
        {
            Image image = null;
            object value = this.GetValue(parentShape);
            if (value != null)
            {
                image = ((bool)value) ? (Image)images[0] : (Image)images[1];
            }
            return image;
        }
        /// <summary>
        /// While keyboard navigation is on, navigation keys bypass the base handler so they move
        /// between shapes instead of being handled by the button.
        /// </summary>
        public override void OnKeyDown(DiagramKeyEventArgs e)
        {
            var element = ((PresentationElement)((e.DiagramClientView.Diagram) as SafetyApplicationLanguageDiagram)).ModelElement as SafetyApplication;
            if (element != null && element.ActivateKeyboardNavigationCallback() && ShapeNavigatorBase.IsNavigationKey(e.KeyCode))
            {
                return;
            }
            base.OnKeyDown(e);
        }
        /// <summary>
        /// Override and Draw focus indicator
        /// </summary>
        public override void DoPaint(DiagramPaintEventArgs e, ShapeElement parentShape)
        {
            // Focusability is switched on every paint. The button can take focus only when
            // keyboard navigation is active or the diagram is not a SafetyApplication.
            base.DoPaint(e, parentShape);

            var element = ((PresentationElement)parentShape.Diagram).ModelElement as SafetyApplication;
            if (element != null && !element.ActivateKeyboardNavigationCallback())
            {
                // Button is not focusable when keyboard navigation is not activated
                base.DefaultFocusable = false;
                return;
            }

            // Otherwise the button is focusable
            base.DefaultFocusable = true;

            //Draw focus indicator
            if (e.View != null && e.View.Focused && base.Focused(parentShape, e.View))
            {
                //Get bounds of button
                RectangleF boundingBox = this.GetBounds(parentShape).ToRectangleF();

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
        public static void SafeDrawRectangle(Graphics g, Pen pen, float x, float y, float width, float height)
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
                // Out-of-memory is swallowed only for dashed pens and rethrown for solid ones. A
                // null pen here would raise a NullReferenceException.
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
    }
}
