/*
 * Shortens a text field's display text with a trailing "..." when the text would be wider than
 * MaxWidth, and copies the other display defaults from a prototype field.
 */
using System.Drawing;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Specialized TextfIeldS that will show "..." etc. at the end if the text exceeds the width
    /// </summary>
    internal class MaxWidthTextField : TextField
    {
        private const string mEllipsis = "...";
        public float MaxWidth { get; protected set; }

        public MaxWidthTextField(TextField prototype, float maxWidth) : base(prototype.Name)
        {
            this.MaxWidth = maxWidth;
            this.DefaultAccessibleState = prototype.DefaultAccessibleState;
            this.DefaultAutoSize = prototype.DefaultAutoSize;
            this.DefaultFocusable = prototype.DefaultFocusable;
            this.DefaultText = prototype.DefaultText;
            this.DefaultFontId = prototype.DefaultFontId;
            this.DefaultTextBrushId = prototype.DefaultTextBrushId;
            // Use same anchoring if supplied
            this.AnchoringBehavior.MinimumHeightInLines = prototype.AnchoringBehavior.MinimumHeightInLines;
            this.AnchoringBehavior.MinimumWidthInCharacters = prototype.AnchoringBehavior.MinimumWidthInCharacters;
        }

        public override string GetDisplayText(ShapeElement parentShape)
        {
            string displayText = base.GetDisplayText(parentShape);

            // The 1x1 bitmap exists only to get a Graphics object for MeasureString; nothing is
            // drawn on it.
            using (Bitmap bitmap = new Bitmap(1, 1))
            {
                using (Graphics lGraphics = Graphics.FromImage(bitmap))
                {
                    Font font = this.GetFont(parentShape);
                    {
                        StringFormat format = this.GetStringFormat(parentShape);
                        int characters;
                        int lines;

                        // Measuring with no size limit gives the full width of the text, which is
                        // compared against MaxWidth.
                        SizeF reportedSize = lGraphics.MeasureString(displayText, font, new SizeF(float.MaxValue, float.MaxValue), format, out characters, out lines);

                        if (reportedSize.Width > this.MaxWidth)
                        {
                            // Measuring the ellipsis plus the text inside a box MaxWidth wide sets
                            // characters to how many fit. Example: if 20 fit, the result is the
                            // first 17 characters followed by "...", using the same room as the
                            // ellipsis would take.
                            reportedSize = lGraphics.MeasureString(mEllipsis + displayText, font, new SizeF(this.MaxWidth, reportedSize.Height), format,
                                out characters, out lines);
                            // If fewer than 3 characters fit, only the ellipsis is kept.
                            displayText = displayText.Substring(0, System.Math.Max(0, characters - mEllipsis.Length)) + mEllipsis;
                        }
                    }
                }
            }
            return displayText;
        }
        public override void OnKeyDown(DiagramKeyEventArgs e)
        {
            var element = ((PresentationElement)e.DiagramClientView.Diagram).ModelElement as SafetyApplication;
            // With keyboard navigation on, navigation keys are not passed on to the base TextField
            // handling.
            if (element != null && element.ActivateKeyboardNavigationCallback() && ShapeNavigatorBase.IsNavigationKey(e.KeyCode))
            {
                return;
            }
            base.OnKeyDown(e);
        }
    }
}
