/*
 * Prints the project version history as a table page. The constructor sets the page title, draws
 * the common frame and then a gray header row with editor, date, version and description columns.
 * Draw later fills the rows through the page's table object.
 */
using System;
using System.Collections.Generic;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using PdfSharp.Drawing;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public class ProjectVersionHistoryPage : PdfPageBase
    {
        public ProjectVersionHistoryPage(SafetyProjectDocument safetyProjectDocument)
            : base(safetyProjectDocument)
        {
            // PageInfo is set before DrawFrame because the frame reads it for both the title and
            // the first footer row.
            this.PageInfo = Resources.GetString("PDF_ProjectVersionHistoryTable");
            this.DrawFrame();
            this.DrawHeader();
        }

        public override void Draw()
        {
            this.DrawTable();
        }

        /// <summary>
        /// The header cells span x 45 to 805 at y 135 and are 27 points tall, with widths 190, 95,
        /// 95 and 380; each label is centred in 12 pt bold.
        /// </summary>
        private void DrawHeader()
        {
            XStringFormat stringFormat = new XStringFormat();
            stringFormat.LineAlignment = XLineAlignment.Center;
            stringFormat.Alignment = XStringAlignment.Center;

            // define the font for the table
            XFont stringFont = new XFont("Arial", 12, XFontStyle.Bold);

            // draw the table border and fill with light gray
            // Header of table
            this.Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 45, 135, 190, 27);
            this.Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 235, 135, 95, 27);
            this.Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 330, 135, 95, 27);
            this.Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 425, 135, 380, 27);

            this.Gfx.DrawString(this.Resources.GetString("PDF_Editor"), stringFont, XBrushes.Black, new XRect(45, 135, 190, 27), stringFormat);
            this.Gfx.DrawString(this.Resources.GetString("PDF_Date"), stringFont, XBrushes.Black, new XRect(235, 135, 95, 27), stringFormat);
            this.Gfx.DrawString(this.Resources.GetString("PDF_Version"), stringFont, XBrushes.Black, new XRect(330, 135, 95, 27), stringFormat);
            this.Gfx.DrawString(this.Resources.GetString("PDF_Description"), stringFont, XBrushes.Black, new XRect(425, 135, 380, 27), stringFormat);
        }

        /// <summary>
        /// Needs _table to be assigned before Draw runs. Builds one text-only PdfLinkBase per
        /// history entry in each of the four columns, so these cells carry no link target; the
        /// header item points at the history collection.
        /// </summary>
        private void DrawTable()
        {
            this._table.IsDraw = true;

            PdfLinkBase headerList = new PdfLinkBase() { LinkObject = this.SafetyProjectDocument.SafetyProjectNode.ProjectVersionHistories.ProjectVersionHistories, LinkObjectText = Resources.GetString("PDF_ProjectVersionHistoryTable") };

            List<PdfLinkBase> editorName = new List<PdfLinkBase>();
            List<PdfLinkBase> lastDate = new List<PdfLinkBase>();
            List<PdfLinkBase> version = new List<PdfLinkBase>();
            List<PdfLinkBase> description = new List<PdfLinkBase>();

            foreach (ProjectVersionHistory item in this.SafetyProjectDocument.SafetyProjectNode.ProjectVersionHistories.ProjectVersionHistories)
            {
                PdfLinkBase editor = new PdfLinkBase() { LinkObjectText = item.HistoryEditor };
                editorName.Add(editor);

                // Dates are printed as year-month-day, the same form the footer uses.
                PdfLinkBase date = new PdfLinkBase() { LinkObjectText = item.HistoryDate.ToString("yyyy-MM-dd") };
                lastDate.Add(date);

                PdfLinkBase projectVersion = new PdfLinkBase() { LinkObjectText = item.Version };
                version.Add(projectVersion);

                PdfLinkBase desc = new PdfLinkBase() { LinkObjectText = item.Description };
                description.Add(desc);
            }

            PdfLinkBaseInfo info = new PdfLinkBaseInfo();
            info.Item = headerList;
            info.Columns.Add(new PdfLinkBaseList(editorName));
            info.Columns.Add(new PdfLinkBaseList(lastDate));
            info.Columns.Add(new PdfLinkBaseList(version));
            info.Columns.Add(new PdfLinkBaseList(description));

            if (info != null)
            {
                // Row rectangles reuse the header's x positions and widths and start at y 162,
                // directly under the header (135 + 27).
                info.ColumnRects = new List<XRect>()
                {
                    new XRect(45, 162, 190, 20),
                    new XRect(235, 162, 95, 20),
                    new XRect(330, 162, 95, 20),
                    new XRect(425, 162, 380, 20)
                };

                // Text is split to the column widths before drawing; if IsDraw is still true after
                // drawing, the table's AddPage is called.
                this._table.SplitString(info);
                this._table.DrawTable();

                if (this._table.IsDraw)
                {
                    this._table.AddPage();
                }
            }
        }
    }
}
