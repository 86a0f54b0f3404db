using PdfSharp.Drawing;
using PdfSharp.Pdf;
using System.Collections.Generic;
using System.Text;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// Class representing an page with an reference link table in PDF export.
    /// </summary>
    public class ReferenceLinkTablePage : PdfPageBase
    {
        #region Variables

        /// <summary>
        /// The current <see cref="SafetyApplication"/> instance
        /// </summary>
        private SafetyApplication mSafety;

        #endregion Variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ReferenceLinkTablePage"/> class.
        /// </summary>
        /// <param name="safetyProjectDocument">The <see cref="SafetyProjectDocument"/> instance.</param>
        /// <param name="groupName">The name of the <see cref="SafetyApplication"/>.</param>
        /// <param name="safety">The <see cref="SafetyApplication"/> instance.</param>
        public ReferenceLinkTablePage(SafetyProjectDocument safetyProjectDocument, string groupName, SafetyApplication safety)
            : base(safetyProjectDocument)
        {
            // The page title is built here, before DrawFrame runs, so the frame can show it.
            mSafety = safety;
            PageInfo = Resources.GetString("PDF_ReferenceLinkTable_Colon") + " " + groupName;
            // The frame and header go on in the constructor, so they are already on the page
            // before Draw fills in the rows.
            DrawFrame();
            DrawHeader();
        }

        #endregion Constructor

        #region Methods

        public override void Draw()
        {
            DrawTable();
        }

        /// <summary>
        /// Sets the content of the reference link table header.
        /// </summary>
        private void DrawHeader()
        {
            // The column edges 45, 235, 520 and widths 190, 285, 285 must match the row rectangles
            // in DrawTable, or the header and the rows will not line up. The last column ends at
            // 805.
            XStringFormat format = new XStringFormat() { LineAlignment = XLineAlignment.Center, Alignment = XStringAlignment.Center };
            XFont font = new XFont("Arial", 12, XFontStyle.Bold);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 45, 135, 190, 27);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 235, 135, 285, 27);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 520, 135, 285, 27);
            Gfx.DrawString(Resources.GetString("PDF_Variable"), font, XBrushes.Black, new XRect(45, 135, 190, 27), format);
            Gfx.DrawString(Resources.GetString("PDF_Assignment"), font, XBrushes.Black, new XRect(235, 135, 285, 27), format);
            Gfx.DrawString(Resources.GetString("PDF_Usages"), font, XBrushes.Black, new XRect(520, 135, 285, 27), format);
        }

        /// <summary>
        /// Sets the content of the reference link table.
        /// </summary>
        private void DrawTable()
        {
            // IsDraw starts as true. Per the comment below, the table sets it to false when a
            // value could not be drawn.
            _table.IsDraw = true;
            // The indexer is called with no key check first, so a group with no entry depends on
            // how PdfLinkBaseInfoList handles a missing key. A null list skips the rows only.
            List<PdfLinkBaseInfo> pdfLinkBaseInfos = SafetyProjectDocument.PdfLinkBaseInfoList[mSafety];
            if (pdfLinkBaseInfos != null)
            {
                foreach (var pdfLinkBaseInfo in pdfLinkBaseInfos)
                {
                    // Every entry starts from y 162, the bottom edge of the 27 pt header at y 135.
                    // The table is expected to move each row below the last one.
                    pdfLinkBaseInfo.ColumnRects = new List<XRect>() { new XRect(45, 162, 190, 20), new XRect(235, 162, 285, 20), new XRect(520, 162, 285, 20) };
                    _table.SplitString(pdfLinkBaseInfo);
                    _table.DrawTable();
                }
            }
            //Erzeuge neue Seite, wenn Wert nicht gezeichnet wurde wird der Wert von Table auf false gesetzt.
            if (_table.IsDraw)
            {
                // Here the page is added even when the list is null, unlike SafetyDeviceTablePage,
                // where this check sits inside the null test.
                _table.AddPage();
            }
        }

        #endregion Methods
    }
}
