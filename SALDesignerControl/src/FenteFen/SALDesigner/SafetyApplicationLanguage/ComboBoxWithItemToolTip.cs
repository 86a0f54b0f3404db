using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// A combo box whose drop-down shows the full text of the item under the mouse as a tool tip,
    /// for entries longer than the box is wide.
    /// </summary>
    internal class ComboBoxWithItemToolTip : ComboBox
    {
        private readonly ToolTip mToolTip = new ToolTip();

        public ComboBoxWithItemToolTip()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                string text = GetItemText(Items[e.Index]);
                TextRenderer.DrawText(e.Graphics, text, e.Font, e.Bounds, e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);

                // The highlighted entry of the open list gets the tool tip beside the list.
                if (DroppedDown && (e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    mToolTip.Show(text, this, e.Bounds.Right, e.Bounds.Bottom);
                }
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            mToolTip.Hide(this);
            base.OnDropDownClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mToolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
