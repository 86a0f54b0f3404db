namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    using PdfSharp.Drawing;
    using XFontStyle = PdfSharp.Drawing.XFontStyleEx;

    /// <summary>
    /// This type generates a content page. 
    /// </summary>
    public class ContentPage : PdfPageBase
    {
        /// <summary>
        /// Shows if current line is the first in the content page.
        /// </summary>
        private bool mIsFirstRow;

        /// <summary>
        /// Gets or sets property to identify the first row.
        /// </summary>
        public bool IsFirstRow
        {
            get
            {
                return this.mIsFirstRow;
            }

            set
            {
                this.mIsFirstRow = value;
            }
        }

        /// <summary>
        /// Initializes a new ContentPage instance.
        /// </summary>
        /// <param name="safetyProjectDocument"><see cref="SafetyProjectDocument"/>.</param>
        public ContentPage(SafetyProjectDocument safetyProjectDocument) : base(safetyProjectDocument)
        {
        }

        /// <summary>
        /// Draws the content page.
        /// </summary>
        public override void Draw()
        {
            DrawFrame();
        }

        /// <summary>
        /// Add a row to the content page.
        /// </summary>
        /// <param name="text">Text to add.</param>
        /// <param name="linkBase">Link to add.</param>
        /// <param name="lineCount">Set the line to set this row in. </param>
        /// <param name="isBold">Make this row bold. </param>
        public void AddEntry(string text, ref PdfLinkBase linkBase, int lineCount, bool isBold)
        {
            var tf = new XStringFormat();

            tf.LineAlignment = XLineAlignment.Center;
            tf.Alignment = XStringAlignment.Near;

            var font = new XFont("Arial", 10, XFontStyle.Regular);
            if (isBold)
            {
                font = new XFont("Arial", 10, XFontStyle.Bold);
            }

            // Entries start at y 120, and each line is 15 below the last. For example, lineCount 4
            // places the entry at y 180.
            int x = 420;
            int y = 120;
            int x2 = 375;
            int x3 = 735;
            int w = 40;

            // First-row entries put the text at x 55 (300 wide) and the link box at x 375. All
            // other entries put the text at x 420 (120 wide) and the link box at x 735.
            if (this.mIsFirstRow)
            {
                Gfx.DrawString(text, font, XBrushes.Black, new XRect(55, y + 15 * lineCount, 300, 12), tf);
                // The link rectangle is written back through linkBase so the caller can later
                // place a clickable link at this position.
                linkBase.RectanglePos = new XRect(x2, y + 15 * lineCount, w, 12);
            }
            else
            {
                // The text box is w * 3 = 120 wide, which ends at x 540, before the link box at x
                // 735.
                Gfx.DrawString(text, font, XBrushes.Black, new XRect(x, y + 15 * lineCount, w * 3, 12), tf);
                linkBase.RectanglePos = new XRect(x3, y + 15 * lineCount, w, 12);
            }
        }
    }
}
