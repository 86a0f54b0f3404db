/*
 * Draws a fixed 200 by 200 pixel overview of a diagram view. ComputeWorld runs once when the form
 * is made: it takes the union of the view bounds and every shape directly on the diagram and fits
 * it to the client area with one scale for both axes. OnPaint outlines each shape and its nested
 * shapes, then the current view bounds, through the same mapping. Pressing and moving the mouse
 * scrolls the view, and releasing it or leaving the form closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Overview of the whole diagram opened from the thumbnail button of a diagram view: the
    /// shapes scaled down, with the part the view shows as a frame. Dragging the frame scrolls the
    /// view there; releasing the mouse closes the overview.
    /// </summary>
    internal class ThumbnailViewForm : Form
    {
        private const int ThumbnailSize = 200;

        private readonly DiagramClientView mClientView;
        /// <summary>
        /// The world area and scale are fixed when the form opens; later scrolling moves only the
        /// frame inside them.
        /// </summary>
        private RectangleD mWorld;
        private double mScale;
        private bool mIsDragging;

        public ThumbnailViewForm(Panel thumbnailButton, DiagramClientView clientView)
        {
            mClientView = clientView;

            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            DoubleBuffered = true;
            BackColor = SystemColors.Window;
            ClientSize = new Size(ThumbnailSize, ThumbnailSize);

            // The overview opens above and left of the button, with its corner on the button.
            Point corner = thumbnailButton.PointToScreen(new Point(thumbnailButton.Width, thumbnailButton.Height));
            // Width and Height include the tool-window border, so the whole form, not just the
            // client area, sits left of and above the button's bottom-right corner.
            Location = new Point(corner.X - Width, corner.Y - Height);

            ComputeWorld();
        }

        /// <summary>
        /// The drawn area: every shape of the diagram and the part the view shows.
        /// </summary>
        private void ComputeWorld()
        {
            RectangleD view = mClientView.ViewBounds;
            double left = view.Left, top = view.Top, right = view.Right, bottom = view.Bottom;
            Diagram diagram = mClientView.Diagram;
            if (diagram != null)
            {
                foreach (ShapeElement shape in diagram.NestedChildShapes)
                {
                    RectangleD bounds = shape.AbsoluteBounds;
                    left = Math.Min(left, bounds.Left);
                    top = Math.Min(top, bounds.Top);
                    right = Math.Max(right, bounds.Right);
                    bottom = Math.Max(bottom, bounds.Bottom);
                }
            }
            // A floor of 0.01 diagram units keeps the scale finite when the area has zero width or
            // height.
            mWorld = new RectangleD(left, top, Math.Max(right - left, 0.01), Math.Max(bottom - top, 0.01));
            // One scale for both axes keeps shapes in proportion. Example: a world 10 by 5 units
            // gives min(200/10, 200/5) = 20 pixels per unit, and the lower half stays empty.
            mScale = Math.Min(ClientSize.Width / mWorld.Width, ClientSize.Height / mWorld.Height);
        }

        private Rectangle ToThumbnail(RectangleD bounds)
        {
            // Width and height are at least one pixel, so tiny shapes still show.
            return new Rectangle(
                (int)((bounds.Left - mWorld.Left) * mScale),
                (int)((bounds.Top - mWorld.Top) * mScale),
                Math.Max(1, (int)(bounds.Width * mScale)),
                Math.Max(1, (int)(bounds.Height * mScale)));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Diagram diagram = mClientView.Diagram;
            if (diagram != null)
            {
                foreach (ShapeElement shape in diagram.NestedChildShapes)
                {
                    PaintShape(e.Graphics, shape);
                }
            }
            using (Pen pen = new Pen(SystemColors.Highlight, 2))
            {
                // The frame is drawn after the shapes so it sits on top of them.
                e.Graphics.DrawRectangle(pen, ToThumbnail(mClientView.ViewBounds));
            }
        }

        private void PaintShape(Graphics graphics, ShapeElement shape)
        {
            graphics.DrawRectangle(SystemPens.ControlDark, ToThumbnail(shape.AbsoluteBounds));
            foreach (ShapeElement child in shape.NestedChildShapes)
            {
                PaintShape(graphics, child);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            mIsDragging = true;
            ScrollTo(e.Location);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (mIsDragging)
            {
                ScrollTo(e.Location);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            mIsDragging = false;
            Close();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            // Clicking anywhere outside the overview closes it as well.
            Close();
        }

        /// <summary>
        /// Centres the view on the diagram point under the given thumbnail point.
        /// </summary>
        private void ScrollTo(Point location)
        {
            RectangleD view = mClientView.ViewBounds;
            // Inverts ToThumbnail, then subtracts half the view size so the point becomes the
            // view's centre. Example: scale 20, world left 0, click x 100 and view width 4 give
            // 100/20 - 2 = 3.
            double x = mWorld.Left + location.X / mScale - view.Width / 2;
            double y = mWorld.Top + location.Y / mScale - view.Height / 2;
            // Negative positions are clamped to 0, so a click near the top or left edge scrolls
            // the view to the diagram's start.
            mClientView.HorizontalScrollPosition = Math.Max(0, x);
            mClientView.VerticalScrollPosition = Math.Max(0, y);
            // The form is repainted so the frame follows the new view bounds.
            Invalidate();
        }
    }
}
