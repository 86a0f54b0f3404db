namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
    using Microsoft.VisualStudio.Modeling;
    using PdfSharp.Drawing;
    using XFontStyle = PdfSharp.Drawing.XFontStyleEx;

    /// <summary>
    /// Page listing the comments of the components of a safety application.
    /// </summary>
    public class CommentTablePage : PdfPageBase
    {
        /// <summary>
        /// The safety application whose comments are printed.
        /// </summary>
        private SafetyApplication mSafety;

        /// <summary>
        /// Initializes a new CommentTablePage instance.
        /// </summary>
        /// <param name="safetyProjectDocument"><see cref="SafetyProjectDocument"/>.</param>
        /// <param name="groupName">The group name.</param>
        /// <param name="safety"><see cref="SafetyApplication"/>. </param>
        public CommentTablePage(SafetyProjectDocument safetyProjectDocument, string groupName, SafetyApplication safety) : base(safetyProjectDocument)
        {
            // PageInfo is set before DrawFrame, so the frame shows the group name.
            PageInfo = Resources.GetString("PDF_Comment_Colon") + " " + groupName;
            mSafety = safety;
            DrawFrame();
            DrawHeader();
        }

        /// <summary>
        /// Draw <see cref="CommentTablePage"/>.
        /// </summary>
        public override void Draw()
        {
            DrawTable();
        }

        /// <summary>
        /// Draw header.
        /// </summary>
        private void DrawHeader()
        {
            // Fill PDF file with 'header'.
            var tf = new XStringFormat();
            tf.LineAlignment = XLineAlignment.Center;
            tf.Alignment = XStringAlignment.Center;

            XFont font = new XFont("Arial", 12, XFontStyle.Bold);

            // The two header cells span x 45 to 805 and end at y 162, where the first row starts.
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 45, 135, 190, 27);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 235, 135, 570, 27);

            Gfx.DrawString(Resources.GetString("PDF_Component"), font, XBrushes.Black, new XRect(45, 135, 190, 27), tf);
            Gfx.DrawString(Resources.GetString("PDF_Comment") + "/" + Resources.GetString("PDF_Notes"), font, XBrushes.Black, new XRect(235, 135, 570, 27), tf);
        }

        /// <summary>
        /// Draw table in document for <see cref="CommentTablePage"/>.
        /// </summary>
        private void DrawTable()
        {
            _table.IsDraw = true;

            // Only model elements registered for this safety application are listed. A missing key
            // in this lookup would fail here.
            foreach (ModelElement me in this.SafetyProjectDocument.PdfLinkBaseInfoList.SafetyApplicationToModelElementInfo[mSafety])
            {
                PdfLinkBaseInfo pdfLinkBaseInfo = this.SafetyProjectDocument.PdfLinkBaseInfoList[me];
                // Elements without link info are skipped and get no row.
                if (pdfLinkBaseInfo != null)
                {
                    pdfLinkBaseInfo.ColumnRects = new System.Collections.Generic.List<XRect>();
                    // These column rectangles match the header cells: 190 wide at x 45 and 570
                    // wide at x 235.
                    pdfLinkBaseInfo.ColumnRects.Add(new XRect(45, 162, 190, 20));
                    pdfLinkBaseInfo.ColumnRects.Add(new XRect(235, 162, 570, 20));

                    _table.SplitString(pdfLinkBaseInfo);
                    _table.DrawTable();
                }
            }

            // AddPage runs only while IsDraw is still true after the rows have been drawn.
            if (_table.IsDraw)
            {
                _table.AddPage();
            }
        }
    }
}
