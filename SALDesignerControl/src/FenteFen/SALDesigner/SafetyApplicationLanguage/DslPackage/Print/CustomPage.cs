/*
 * Builds a portrait notes page that prints the documentation settings text. The constructor puts
 * the page in portrait, moves drawing onto a new form and draws the frame and a grey "Notes"
 * header. Draw then sends the text through the shared table as one full-width column. If the
 * table's IsDraw flag is still set afterwards, a page is added.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    using System.Collections.Generic;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
    using PdfSharp;
    using PdfSharp.Drawing;
    using XFontStyle = PdfSharp.Drawing.XFontStyleEx;

    /// <summary>
    /// Informational page of commented safety application.
    /// </summary>
    public class CustomPage : PdfPageBase
    {
        /// <summary>
        /// Creates new instance of CustomPage class.
        /// </summary>
        public CustomPage(SafetyProjectDocument safetyProjectDocument) : base(safetyProjectDocument)
        {
            this.Page.Orientation = PdfSharp.PageOrientation.Portrait;
            // The form gets PAGE_H as width and PAGE_W as height to match portrait orientation.
            // Gfx is rebuilt on it, so DrawFrame and DrawHeader must run after these two lines.
            this.XForm = new XForm(this.SafetyProjectDocument.PdfDocument, PAGE_H, PAGE_W);
            this.Gfx = XGraphics.FromForm(this.XForm);
            PageInfo = Resources.GetString("PDF_Notes");
            DrawFrame();
            DrawHeader();
        }

        /// <summary>
        /// Draw page elements in document.
        /// </summary>
        public override void Draw()
        {
            DrawTable();
        }

        /// <summary>
        /// Draws the Notes' Header.
        /// </summary>
        private void DrawHeader()
        {
            var tf = new XStringFormat();
            tf.LineAlignment = XLineAlignment.Center;
            tf.Alignment = XStringAlignment.Center;

            XFont font = new XFont("Arial", 12, XFontStyle.Bold);

            // The header spans x 10 to 584 and y 50 to 77 on the portrait form.
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 10, 50, 574, 27);
            Gfx.DrawString(Resources.GetString("PDF_Notes"), font, XBrushes.Black, new XRect(10, 50, 574, 27), tf);
        }

        /// <summary>
        /// Draws the Notes in the document.
        /// </summary>
        private void DrawTable()
        {
            _table.IsDraw = true;

            PdfLinkBaseInfo pdfLinkBaseInfo = new PdfLinkBaseInfo();
            pdfLinkBaseInfo.Item = new PdfLinkBase();

            pdfLinkBaseInfo.Item.LinkObjectText = this.SafetyProjectDocument.DocumentationSetting.TextBox;
            pdfLinkBaseInfo.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { pdfLinkBaseInfo.Item }));
            // A single column starting at y 77, directly under the header's lower edge (50 + 27).
            pdfLinkBaseInfo.ColumnRects = new List<XRect>() { (new XRect(10, 77, 574, 20)) };

            _table.SplitString(pdfLinkBaseInfo);

            // If DocumentationSettingTextBox is empty set available lines to max.
            if (string.IsNullOrEmpty(_table.LinkBaseInfo.Item.LinkObjectText))
            {
                // Set after SplitString and before DrawTable, so the table uses this line count
                // when it draws.
                _table.LinkBaseInfo.EndColumnLines[0] = 36;
            }

            _table.DrawTable();

            // IsDraw was set true at the start of this method and is checked again once the table
            // has drawn.
            if (_table.IsDraw)
            {
                _table.AddPage();
            }
        }
    }
}
