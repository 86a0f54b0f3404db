/*
 * Lays out one A4 page of a safety project printout, in landscape or portrait, and gives derived
 * pages shared drawing helpers. The first constructor takes the next page number from the shared
 * SafetyProjectDocument, adds a landscape page to its PdfDocument and opens an XGraphics on a
 * page-sized XForm. The second constructor only builds the form for a chosen orientation. Derived
 * pages implement Draw and call DrawFrame for the title, the optional coordinate grid and the
 * footer block; DrawFrame also creates the string format that its private helpers share and change
 * in turn. AddLink turns the entries of PdfPageLinks into links that point at the pages where
 * their targets were printed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbLibraryHandling;
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// Holds one page's drawing surface, its links and its footer texts; derived pages supply the
    /// content through Draw.
    /// </summary>
    public abstract class PdfPageBase
    {
        /// <summary>
        /// Left margin in points; the grid, its labels and every footer box start at this x.
        /// </summary>
        protected const int GRID_X = 10;
        /// <summary>
        /// Height of the lettered column header band above the grid, and the offset from titleY
        /// down to the grid body.
        /// </summary>
        private const int GRID_H = 10;
        /// <summary>
        /// A4 size in points (842 × 595); landscape forms use these as width × height and portrait
        /// forms swap them.
        /// </summary>
        public const int PAGE_W = 842;
        public const int PAGE_H = 595;
        private const int INDENT = 2;
        private const int INDENT_FRONT = 2;
        /// <summary>
        /// Distance from the bottom edge to the third footer row, which sits at pageHeight − 20.
        /// </summary>
        private const int INDENT_BACK = 20;
        private const int INDENT_BOTTOM = 10;
        protected const int FRAME_X = 50;
        protected const int FRAME_Y = 95;
        /// <summary>
        /// Height of one footer text row; the logo box spans two of them.
        /// </summary>
        protected const int NEXT_LINE = 15;
        public const int MAX_LINE_PAGE_LANDSCAPE = 25;
        public const int MAX_LINE_PAGE_PORTRAIT = 50;

        /// <summary>
        /// Width of one grid column, set in DrawFrame as 822 / 10 = 82 points; it stays 0 until
        /// DrawFrame runs, and every footer width is a multiple or fraction of it.
        /// </summary>
        private int mGridW;
        /// <summary>
        /// String format created by DrawFrame and shared by the frame helpers; DrawGrid and
        /// DrawLogo switch it to centred and set it back to left-aligned before they return.
        /// </summary>
        private XStringFormat mFormat;

        /// <summary>
        /// Position and height of the title box drawn by DrawTitle; its width depends on the
        /// orientation.
        /// </summary>
        protected const int parameterX_Left = 55;
        protected const int parameterY = 75;
        protected const int parameterW = 100;
        protected const int parameterH = 12;
        public const int columnW = 95;

        public int LineCount { set; get; }
        /// <summary>
        /// Form that Gfx draws into; drawing goes to this form rather than straight onto Page.
        /// </summary>
        public XForm XForm { set; get; }
        public PdfPage Page { set; get; }
        public XGraphics Gfx { set; get; }
        public SafetyProjectDocument SafetyProjectDocument { set; get; }
        public ComponentResourceManager Resources { set; get; }
        public List<PdfLinkBase> LinkBaseItems { set; get; }
        /// <summary>
        /// Holds the links that AddLink resolves and attaches to Page; both link lists start empty
        /// in either constructor.
        /// </summary>
        public List<PdfLinkBase> PdfPageLinks { set; get; }
        /// <summary>
        /// Table drawer used by derived pages; neither constructor assigns it, so it must be set
        /// before a page draws a table.
        /// </summary>
        public ITable _table { set; get; }
        private int mPageNumber;
        public int PageNumber
        {
            // Returns the stored number as it is, so an unset number reads as 0.
            get
            {
                if (mPageNumber != 0)
                {
                    return mPageNumber;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                mPageNumber = value;
            }
        }

        private string mPageInfo;
        public string PageInfo
        {
            // Never returns null: an unset or empty value reads as String.Empty. The stored text
            // serves as both the page title and the first footer row.
            get
            {
                if (!String.IsNullOrEmpty(mPageInfo))
                {
                    return mPageInfo;
                }
                else
                {
                    return String.Empty;
                }
            }
            set
            {
                mPageInfo = value;
            }
        }

        private string mObjectLocation;
        public string ObjectLocation
        {
            // Follows the same null-to-empty rule as PageInfo; the text is printed in the second
            // footer row.
            get
            {
                if (!String.IsNullOrEmpty(mObjectLocation))
                {
                    return mObjectLocation;
                }
                else
                {
                    return String.Empty;
                }
            }
            set
            {
                mObjectLocation = value;
            }
        }

        /// <summary>
        /// Derived pages render their content here; the frame is drawn separately through
        /// DrawFrame.
        /// </summary>
        public abstract void Draw();

        /// <summary>
        /// Takes the document's current LastPageNumber as this page's number and then increments
        /// it, so pages built one after another get consecutive numbers.
        /// </summary>
        public PdfPageBase(SafetyProjectDocument safetyProjectDocument)
        {
            this.SafetyProjectDocument = safetyProjectDocument;
            this.Resources = this.SafetyProjectDocument.Resources;

            this.mPageNumber = this.SafetyProjectDocument.LastPageNumber++;
            // The page is appended to the PDF at once, so pages follow the order in which they are
            // constructed.
            this.Page = this.SafetyProjectDocument.PdfDocument.AddPage();
            this.Page.Size = PageSize.A4;
            this.Page.Orientation = PageOrientation.Landscape;
            // The form is 842 × 595 points, matching the landscape page.
            this.XForm = new XForm(this.SafetyProjectDocument.PdfDocument, XUnit.FromPoint(PAGE_W), XUnit.FromPoint(PAGE_H));
            this.Gfx = XGraphics.FromForm(this.XForm);

            this.PdfPageLinks = new List<PdfLinkBase>();
            this.LinkBaseItems = new List<PdfLinkBase>();
        }

        /// <summary>
        /// Builds only a drawing surface: no page is added, Page stays unset and the page number
        /// stays 0 unless assigned afterwards. Portrait swaps the form to 595 × 842.
        /// </summary>
        public PdfPageBase(SafetyProjectDocument safetyProjectDocument, PdfDocument pdfDocument, PageOrientation orientation)
        {
            this.SafetyProjectDocument = safetyProjectDocument;
            this.Resources = this.SafetyProjectDocument.Resources;

            if (orientation == PageOrientation.Landscape)
            {
                this.XForm = new XForm(pdfDocument, XUnit.FromPoint(PAGE_W), XUnit.FromPoint(PAGE_H));
            }
            else if (orientation == PageOrientation.Portrait)
            {
                this.XForm = new XForm(pdfDocument, XUnit.FromPoint(PAGE_H), XUnit.FromPoint(PAGE_W));
            }

            this.Gfx = XGraphics.FromForm(this.XForm);

            this.PdfPageLinks = new List<PdfLinkBase>();
            this.LinkBaseItems = new List<PdfLinkBase>();
        }

        /// <summary>
        /// Draws the title, the grid and the footer for the page's orientation. Both branches pass
        /// the page height and the grid's column count to the footer helpers, which chain usedWidth
        /// so that each footer block starts where the previous one ends.
        /// </summary>
        public void DrawFrame()
        {
            this.mFormat = new XStringFormat()
            {
                LineAlignment = XLineAlignment.Center,
                Alignment = XStringAlignment.Near
            };

            int a = 10;
            int b = 7;
            int c = parameterW;

            // 822 is the page width minus a 10-point margin on each side, split into 10 columns:
            // 822 / 10 = 82 with integer division.
            this.mGridW = 822 / a;

            if (this.Page.Orientation == PageOrientation.Portrait)
            {
                int d = 0;
                // The portrait title is six columns wide, 82 × 6 = 492; landscape uses nine, 82 ×
                // 9 = 738.
                c = this.mGridW * (b - 1);

                // The title is skipped when there is no page info, and always for CustomPage.
                if (!String.IsNullOrEmpty(this.mPageInfo) && !(this is CustomPage))
                {
                    this.DrawTitle(c);
                }

                // In portrait only FunctionBlockForm pages get the grid; landscape pages always
                // get it.
                if (this is FunctionBlockForm)
                {
                    this.DrawGrid();
                }

                // Portrait passes PAGE_W (842) as the page height, so the footer sits at the
                // bottom of the taller page.
                this.DrawDateEditorPlot(PAGE_W, ref d);
                this.DrawLogo(PAGE_W, ref d);
                // The footer spans 7 grid columns in portrait and 10 in landscape.
                this.DrawPageInfo(PAGE_W, d, b, a);
            }
            else if (this.Page.Orientation == PageOrientation.Landscape)
            {
                int d = 0;
                c = this.mGridW * (a - 1);

                if (!String.IsNullOrEmpty(this.mPageInfo) && !(this is CustomPage))
                {
                    this.DrawTitle(c);
                }

                this.DrawGrid();
                // Landscape footer widths: the date block takes 41 + 82 = 123, the logo brings the
                // total to 287, and the page info fills 82 × 10 − 287 = 533, ending at x = 830.
                this.DrawDateEditorPlot(PAGE_H, ref d);
                this.DrawLogo(PAGE_H, ref d);
                this.DrawPageInfo(PAGE_H, d, a, b);
            }
        }

        /// <summary>
        /// Draws the page info in 16 pt bold at (55, 75), cut to one line with an ellipsis when it
        /// is wider than the given width; the parameter hides the constant of the same name.
        /// </summary>
        private void DrawTitle(int parameterW)
        {
            XFont font = new XFont("Arial", 16, XFontStyle.Bold);
            int upperCount = 1;
            this.DrawMultiLineText(this.mFormat, font, this.mPageInfo, new XRect(parameterX_Left, parameterY, parameterW, parameterH), 0, ref upperCount, false);
        }

        /// <summary>
        /// Draws a labelled coordinate grid of 82-point cells, with lettered column headers in a
        /// 10-point band at titleY and numbered row labels down the left edge. Landscape has 10
        /// columns by 6 rows starting at y 53; portrait has 7 by 9 starting at y 54.
        /// </summary>
        private void DrawGrid()
        {
            this.mFormat.Alignment = XStringAlignment.Center;
            XFont fontGrid = new XFont("Arial", 8, XFontStyle.Regular);
            int titleY = 53;
            int numColumns = 10;
            int numRows = 6;
            int gridH = 10;
            int gridW = this.mGridW;

            // Column letters are taken by index, so at most ten are used, A to J.
            string gridAlphabts = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

            if (this.Page.Orientation == PageOrientation.Portrait)
            {
                titleY = 54;
                numColumns = 7;
                numRows = 9;

                // Outer frame of the grid body, placed just under the header band.
                this.Gfx.DrawRectangle(XPens.Black, GRID_X, titleY + GRID_H, this.mGridW * numColumns, this.mGridW * numRows);
                // Portrait has more rows than columns, so this loop runs over the rows and draws a
                // column header only while i is below the column count; the landscape loop does
                // the opposite.
                for (int i = 0; i < numRows; i++)
                {
                    // Row label cells are 10 points wide (gridH) and one grid cell (82) tall.
                    this.Gfx.DrawRectangle(XPens.Black, GRID_X, titleY + GRID_H + gridW * i, gridH, gridW);
                    this.Gfx.DrawString(String.Format("{0}", i), fontGrid, XBrushes.Black, new XRect(GRID_X, titleY + GRID_H + gridW * i, gridH, gridW), this.mFormat);
                    if (i < numColumns)
                    {
                        this.Gfx.DrawRectangle(XPens.Black, GRID_X + this.mGridW * i, titleY, this.mGridW, GRID_H);
                        this.Gfx.DrawString(String.Format("{0}", gridAlphabts[i]), fontGrid, XBrushes.Black, new XRect(GRID_X + this.mGridW * i, titleY, this.mGridW, GRID_H), this.mFormat);
                    }
                }
            }
            else if (this.Page.Orientation == PageOrientation.Landscape)
            {
                this.Gfx.DrawRectangle(XPens.Black, GRID_X, titleY + GRID_H, this.mGridW * numColumns, this.mGridW * numRows);
                for (int i = 0; i < numColumns; i++)
                {
                    this.Gfx.DrawRectangle(XPens.Black, GRID_X + this.mGridW * i, titleY, this.mGridW, GRID_H);
                    this.Gfx.DrawString(String.Format("{0}", gridAlphabts[i]), fontGrid, XBrushes.Black, new XRect(GRID_X + this.mGridW * i, titleY, this.mGridW, GRID_H), this.mFormat);
                    if (i < numRows)
                    {
                        this.Gfx.DrawRectangle(XPens.Black, GRID_X, titleY + GRID_H + gridW * i, gridH, gridW);
                        this.Gfx.DrawString(String.Format("{0}", i), fontGrid, XBrushes.Black, new XRect(GRID_X, titleY + GRID_H + gridW * i, gridH, gridW), this.mFormat);
                    }
                }
            }

            // Restores the left alignment that the later footer helpers expect.
            this.mFormat.Alignment = XStringAlignment.Near;
        }

        /// <summary>
        /// Draws the leftmost footer block: three 10-point rows at pageHeight − 40, − 30 and − 20,
        /// each with a label cell half a grid column wide (41) and a value cell one column wide
        /// (82). It returns the width taken, 41 + 82 = 123, through usedWidth.
        /// </summary>
        private void DrawDateEditorPlot(int pageHeight, ref int usedWidth)
        {
            XFont fontDescription = new XFont("Arial", 8, XFontStyle.Regular);
            int startWidth = this.mGridW / 2;
            usedWidth = startWidth;

            this.Gfx.DrawRectangle(XPens.Black, GRID_X, pageHeight - 40, startWidth, 10);
            this.Gfx.DrawRectangle(XPens.Black, GRID_X, pageHeight - 30, startWidth, 10);
            this.Gfx.DrawRectangle(XPens.Black, GRID_X, pageHeight - INDENT_BACK, startWidth, 10);

            this.Gfx.DrawString(this.Resources.GetString("PDF_Date"), fontDescription, XBrushes.Black, new XRect(GRID_X + 2, pageHeight - 40, startWidth, 12), this.mFormat);
            this.Gfx.DrawString(this.Resources.GetString("PDF_Editor"), fontDescription, XBrushes.Black, new XRect(GRID_X + 2, pageHeight - 30, startWidth, 12), this.mFormat);
            this.Gfx.DrawString(this.Resources.GetString("PDF_Plot"), fontDescription, XBrushes.Black, new XRect(GRID_X + 2, pageHeight - INDENT_BACK, startWidth, 12), this.mFormat);

            int newWidth = this.mGridW;
            usedWidth += newWidth;
            this.Gfx.DrawRectangle(XPens.Black, GRID_X + startWidth, pageHeight - 40, newWidth, 10);
            this.Gfx.DrawRectangle(XPens.Black, GRID_X + startWidth, pageHeight - 30, newWidth, 10);
            this.Gfx.DrawRectangle(XPens.Black, GRID_X + startWidth, pageHeight - INDENT_BACK, newWidth, 10);

            // Both dates come from the documentation settings and are printed as year-month-day.
            String currentDate = this.SafetyProjectDocument.DocumentationSetting.DocuDate.ToString("yyyy-MM-dd");
            String currentEditor = this.SafetyProjectDocument.DocumentationSetting.DocuEditor;
            String plotDate = this.SafetyProjectDocument.DocumentationSetting.PlotDate.ToString("yyyy-MM-dd");

            // Values start at x = 12 + 41 = 53, two points inside the value cell that begins at 10
            // + 41 = 51.
            this.Gfx.DrawString(currentDate, fontDescription, XBrushes.Black, new XRect(parameterH + startWidth, pageHeight - 40, newWidth, 12), this.mFormat);
            int upperCount = 1;
            // The editor name is held to one line and gets an ellipsis when it is wider than the
            // cell.
            this.DrawMultiLineText(this.mFormat, fontDescription, currentEditor, new XRect(parameterH + startWidth, pageHeight - 30, newWidth, 12), 0, ref upperCount, false);
            this.Gfx.DrawString(plotDate, fontDescription, XBrushes.Black, new XRect(parameterH + startWidth, pageHeight - 20, newWidth, 12), this.mFormat);
        }

        /// <summary>
        /// Draws a box two grid columns wide (164) and two text rows tall (30) right after the date
        /// block. The company logo is centred in the box's upper half and the company name centred
        /// beneath it, and then 164 is added to usedWidth.
        /// </summary>
        private void DrawLogo(int pageHeight, ref int usedWidth)
        {
            XFont fontDescription = new XFont("Arial", 8, XFontStyle.Regular);
            int startY = pageHeight - 40;
            int newWidth = this.mGridW * 2;
            int newHeight = NEXT_LINE;

            this.mFormat.Alignment = XStringAlignment.Center;
            // The logo is half the box width (82) and inset by a quarter (41), which centres it
            // horizontally; it is drawn before the border, so the border lines end up on top.
            this.Gfx.DrawImage(this.SafetyProjectDocument.CompanyLogo, GRID_X + usedWidth + (newWidth / 4), startY + INDENT_FRONT, newWidth / 2, newHeight);
            this.Gfx.DrawRectangle(XPens.Black, GRID_X + usedWidth, startY, newWidth, NEXT_LINE * 2);

            String companyName = this.SafetyProjectDocument.DocumentationSetting.CompanyName;
            int upperCount = 1;
            // x = 12 + usedWidth equals GRID_X + usedWidth + 2, a two-point inset from the box
            // edge.
            this.DrawMultiLineText(this.mFormat, fontDescription, companyName, new XRect(parameterH + usedWidth, pageHeight - 20, newWidth, 12), 0, ref upperCount, false);

            usedWidth += newWidth;
            this.mFormat.Alignment = XStringAlignment.Near;
        }

        /// <summary>
        /// Fills the rest of the footer. The upper row holds PageInfo and reaches the grid's right
        /// edge. The lower row holds ObjectLocation and stops one grid column short, leaving that
        /// last column for the page number.
        /// </summary>
        private void DrawPageInfo(int pageHeight, int usedWidth, int numColumns, int numRows)
        {
            XFont fontDescription = new XFont("Arial", 8, XFontStyle.Regular);
            int upperCount = 1;
            // The width is the grid width minus what the earlier blocks used; for example, in
            // landscape 820 − 287 = 533.
            this.Gfx.DrawRectangle(XPens.Black, GRID_X + usedWidth, pageHeight - 40, (this.mGridW * numColumns) - usedWidth, NEXT_LINE);
            this.DrawMultiLineText(this.mFormat, fontDescription, String.IsNullOrEmpty(this.mPageInfo) ? String.Empty : this.mPageInfo, new XRect(GRID_X + usedWidth + INDENT_FRONT, pageHeight - 35 - INDENT_FRONT, (this.mGridW * numColumns) - usedWidth, parameterH), 0, ref upperCount, false);

            // Portrait example: 82 × 6 − 287 = 205 points for the object location cell.
            int widthOccupied = (this.mGridW * (numColumns - 1)) - usedWidth;
            this.Gfx.DrawRectangle(XPens.Black, GRID_X + usedWidth, pageHeight - NEXT_LINE - 10, widthOccupied, NEXT_LINE);
            upperCount = 1;
            this.DrawMultiLineText(this.mFormat, fontDescription, String.IsNullOrEmpty(this.mObjectLocation) ? String.Empty : this.mObjectLocation, new XRect(GRID_X + usedWidth + INDENT_FRONT, pageHeight - INDENT_BACK - INDENT_FRONT, widthOccupied, parameterH), 0, ref upperCount, false);

            usedWidth += widthOccupied;
            this.Gfx.DrawRectangle(XPens.Black, GRID_X + usedWidth, pageHeight - NEXT_LINE - 10, this.mGridW, NEXT_LINE);
            // A page number of 0 or 1 leaves the number cell empty.
            if (this.mPageNumber > 1)
            {
                this.Gfx.DrawString(this.Resources.GetString("PDF_Page") + " " + this.mPageNumber.ToString(), fontDescription, XBrushes.Black, new XRect(GRID_X + usedWidth + INDENT_FRONT, pageHeight - INDENT_BACK - INDENT_FRONT, this.mGridW, parameterH), this.mFormat);
            }
        }

        /// <summary>
        /// Splits the text into lines that fit rect.Width, using the variable splitter when
        /// isVariable is set, and draws the lines with index 0 to maxLine, so maxLine 0 draws one
        /// line. Each line's y is rect.Y multiplied by lineCount; lineCount grows by one per drawn
        /// line and is handed back to the caller.
        /// </summary>
        protected void DrawMultiLineText(XStringFormat format, XFont font, string text, XRect rect, int maxLine, ref int lineCount, bool isVariable)
        {
            IList<string> items = null;
            if (isVariable)
            {
                items = this.SafetyProjectDocument.PdfStringInfos.SplitVariableByLength(font, this.Gfx, text, rect.Width);
            }
            else
            {
                items = this.SafetyProjectDocument.PdfStringInfos.SplitByLength(font, this.Gfx, text, rect.Width);
            }

            for (int i = 0; i < items.Count; i++)
            {
                if (i > maxLine)
                {
                    break;
                }

                string line = items[i];

                // The ellipsis marks the last drawn line only when more lines were cut off.
                // Example: with maxLine 0 and three split lines, the first line is drawn with
                // "..." appended, lineCount rises from 1 to 2, and the loop stops at i = 1.
                if ((items.Count != 1) && (i == maxLine) && (i < (items.Count - 1)))
                {
                    line += "...";
                }

                this.Gfx.DrawString(line, font, XBrushes.Black, new XRect(rect.X, rect.Y * lineCount, rect.Width, rect.Height), format);
                lineCount++;
            }
        }

        /// <summary>
        /// Splits a link's text with 10 pt regular Arial so that it fits the given width.
        /// </summary>
        public IList<string> SplitTextInPdfLinkBase(PdfLinkBase item, double width)
        {
            XFont stringFont = new XFont("Arial", 10, XFontStyle.Regular);

            return this.SafetyProjectDocument.PdfStringInfos.SplitByLength(stringFont, this.Gfx, item.LinkObjectText, width);
        }

        /// <summary>
        /// For each entry in PdfPageLinks, finds the page on which its LinkObject was printed and
        /// attaches a link to this page for each entry that resolves. Page 1 doubles as "not
        /// found": a target with no PrintedObject, or of a type no branch matches, keeps 1 and gets
        /// no link, so this method never adds a link to page 1.
        /// </summary>
        public void AddLink()
        {
            foreach (PdfLinkBase item in this.PdfPageLinks)
            {
                item.PageNumber = 1;

                // The first matching type test wins, so the order of the branches decides which
                // lookup an object gets if it matches more than one; group alias ports link to
                // this page itself.
                if (item.LinkObject is TwinSAFEGroupAliasPort)
                {
                    item.PageNumber = this.mPageNumber;
                }
                else if (item.LinkObject is FunctionBlockPort)
                {
                    // A function block port links to the page of the function block that owns it.
                    FunctionBlockBase fb = (item.LinkObject as FunctionBlockPort).FbBase;
                    PdfLinkInfos.FunctionBlockLinkInfo info = this.SafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(fb);

                    if (info.PrintedObject != null)
                    {
                        item.PageNumber = info.PrintedObject.PageNumber;
                    }
                }
                else if (item.LinkObject is XForm)
                {
                    PdfLinkInfos.XFormLinkInfo info = this.SafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(item.LinkObject as XForm);

                    if (info.PrintedObject != null)
                    {
                        item.PageNumber = info.PrintedObject.PageNumber;
                    }
                }
                else if (item.LinkObject is SafetyAliasDevice)
                {
                    PdfLinkInfos.SafetyAliasDeviceLinkInfo info = this.SafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(item.LinkObject as SafetyAliasDevice);

                    if (info.PrintedObject != null)
                    {
                        item.PageNumber = info.PrintedObject.PageNumber;
                    }
                }
                else if (item.LinkObject is StandardAliasDevice)
                {
                    PdfLinkInfos.StandardAliasDeviceLinkInfo info = this.SafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(item.LinkObject as StandardAliasDevice);

                    if (info.PrintedObject != null)
                    {
                        item.PageNumber = info.PrintedObject.PageNumber;
                    }
                }
                else if (item.LinkObject is FunctionBlockBase)
                {
                    PdfLinkInfos.FunctionBlockLinkInfo info = this.SafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(item.LinkObject as FunctionBlockBase);

                    if (info.PrintedObject != null)
                    {
                        item.PageNumber = info.PrintedObject.PageNumber;
                    }
                }
                else if (item.LinkObject is GlobalVariable)
                {
                    PdfLinkInfos.GlobalVariableInfo info = this.SafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(item.LinkObject as GlobalVariable);

                    if (info.PrintedObject != null)
                    {
                        item.PageNumber = info.PrintedObject.PageNumber;
                    }
                }
                else if (item.LinkObject is Variable)
                {
                    PdfLinkInfos.LocalVariableInfo info = this.SafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(item.LinkObject as Variable);

                    if (info.PrintedObject != null)
                    {
                        item.PageNumber = info.PrintedObject.PageNumber;
                    }
                }
                else if (item.LinkObject is IAliasDeviceIO)
                {
                    // An alias device IO links to the page of its device, looked up as either a
                    // safety or a standard alias device.
                    Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDevice dev;
                    dev = (item.LinkObject as IAliasDeviceIO).AliasDevice;
                    if (dev is SafetyAliasDevice)
                    {
                        PdfLinkInfos.SafetyAliasDeviceLinkInfo info = this.SafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo((SafetyAliasDevice)dev);

                        if (info.PrintedObject != null)
                        {
                            item.PageNumber = info.PrintedObject.PageNumber;
                        }
                    }
                    else if (dev is StandardAliasDevice)
                    {
                        PdfLinkInfos.StandardAliasDeviceLinkInfo info = this.SafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo((StandardAliasDevice)dev);

                        if (info.PrintedObject != null)
                        {
                            item.PageNumber = info.PrintedObject.PageNumber;
                        }
                    }
                }
                else if (item.LinkObject is Tuple<List<PdfLinkBase>, OutPort>)
                {
                    // An output port paired with a list of links uses the port's own printed page;
                    // failing that, it links to the page after its function block's page, so a
                    // block printed on page 12 gives 13.
                    OutPort outPort = (item.LinkObject as Tuple<List<PdfLinkBase>, OutPort>).Item2;
                    PdfLinkInfos.OutPortLinkInfo info = this.SafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(outPort);

                    if (info.PrintedObject != null)
                    {
                        item.PageNumber = info.PrintedObject.PageNumber;
                    }
                    else
                    {
                        PdfLinkInfos.FunctionBlockLinkInfo fbInfo = this.SafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo((outPort as FunctionBlockPort).FbBase);

                        if (fbInfo.PrintedObject != null)
                        {
                            item.PageNumber = fbInfo.PrintedObject.PageNumber + 1;
                        }
                    }
                }
                else if (item.LinkObject is String)
                {
                    PdfLinkInfos.ContentLinkInfo info = this.SafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo((String)item.LinkObject);

                    if (info.PrintedObject != null)
                    {
                        item.PageNumber = info.PrintedObject.PageNumber;
                    }
                }
                else if (item.LinkObject is SafetyApplication)
                {
                    PdfLinkInfos.SafetyApplicationLinkInfo info = this.SafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(item.LinkObject as SafetyApplication);

                    if (info.PrintedObject != null)
                    {
                        item.PageNumber = info.PrintedObject.PageNumber;
                    }
                }
                else if (item.LinkObject is Network)
                {
                    PdfLinkInfos.NetworkLinkInfo info = this.SafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(item.LinkObject as Network);

                    if (info.PrintedObject != null)
                    {
                        item.PageNumber = info.PrintedObject.PageNumber;
                    }
                }
                else if (item.LinkObject is UserFbLibrary)
                {
                    PdfLinkInfos.UserFbLibraryLinkInfo info = this.SafetyProjectDocument.PdfLinkInfos.GetPdfLinkInfo(item.LinkObject as UserFbLibrary);

                    if (info.PrintedObject != null)
                    {
                        item.PageNumber = info.PrintedObject.PageNumber;
                    }
                }

                // Only content pages and application diagram pages show the target page number as
                // the link's text; other pages pass an empty string.
                if (item.PageNumber != 1)
                {
                    if (this is ContentPage || this is SafetyApplicationDiagramPage)
                    {
                        item.AddLink(this.Page, item.PageNumber.ToString());
                    }
                    else
                    {
                        item.AddLink(this.Page, string.Empty);
                    }
                }
            }
        }
    }
}
