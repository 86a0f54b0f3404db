/*
 * Builds an A4 PDF page that shows one or more prepared function block images and carries their
 * clickable link areas. Each constructor adds a new page to the shared PdfDocument and takes the
 * next page number. It then draws its images through Gfx at once, so Draw only has to add the
 * frame later. With one image, the image and its links are used at their own size at the origin.
 * With several, the per-page setting picks a grid of two, four, six or eight cells, and each image
 * is scaled into its cell. Every link rectangle of that image is scaled and moved by the same
 * amounts before it joins this page's PdfPageLinks.
 */
using System;
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    using PdfSharp;
    using PdfSharp.Pdf;
    using PdfSharp.Drawing;
    using XFontStyle = PdfSharp.Drawing.XFontStyleEx;
    /// <summary>
    /// An A4 page in the documentation that shows one or several function block page images, with
    /// their links.
    /// </summary>
    public class FunctionBlockForm : PdfPageBase
    {
        /// <summary>
        /// Single-image page: the page and its header data are set first and the image is drawn
        /// last, so the image and its links are already in place when Draw is later called.
        /// </summary>
        public FunctionBlockForm(SafetyProjectDocument safetyProjectDocument,
                                 FunctionBlockBasePage functionBlockPage,
                                 string objectLocation,
                                 PageOrientation orientation)
            : base(safetyProjectDocument, safetyProjectDocument.PdfDocument, orientation)
        {
            // AddPage appends to the shared PdfDocument when the form is built. Pages therefore
            // appear in the PDF in the order the forms are created, which matches the page number
            // counter below.
            Page = SafetyProjectDocument.PdfDocument.AddPage();
            Page.Size = PageSize.A4;
            Page.Orientation = orientation;
            // Takes the next number from the document's shared counter, so pages must be built in
            // print order.
            PageNumber = SafetyProjectDocument.LastPageNumber++;
            PageInfo = functionBlockPage.PageInfo;
            ObjectLocation = objectLocation;

            this.DrawImage(functionBlockPage);
        }

        /// <summary>
        /// Multi-image page with the same setup as the single-image constructor. The list overload
        /// of DrawImage lays the images out in a grid, and their order in the list decides which
        /// cell each one gets.
        /// </summary>
        public FunctionBlockForm(SafetyProjectDocument safetyProjectDocument,
                                 List<FunctionBlockBasePage> functionBlockBasePages,
                                 string objectLocation,
                                 PageOrientation orientation)
            : base(safetyProjectDocument, safetyProjectDocument.PdfDocument, orientation)
        {
            Page = SafetyProjectDocument.PdfDocument.AddPage();
            Page.Size = PageSize.A4;
            Page.Orientation = orientation;
            // The page takes one number, however many images it holds.
            PageNumber = SafetyProjectDocument.LastPageNumber++;
            // The header info of a multi-block page comes from the first image, so the list must
            // not be empty.
            PageInfo = functionBlockBasePages[0].PageInfo;
            ObjectLocation = objectLocation;

            this.DrawImage(functionBlockBasePages);
        }

        /// <summary>
        /// Only the frame is drawn here. The images were drawn when the form was built, so Draw
        /// does not draw them again.
        /// </summary>
        public override void Draw()
        {
            DrawFrame();
        }

        private void DrawImage(FunctionBlockBasePage functionBlockBasePage)
        {
            PdfPageLinks.AddRange(functionBlockBasePage.PdfPageLinks);
            // A single image is drawn at the origin without scaling, so its link rectangles are
            // used as they are.
            Gfx.DrawImage(functionBlockBasePage.XForm, 0, 0);

        }

        /// <summary>
        /// Lays out the images in reading order: the top row left to right, then the bottom row.
        /// For each image it works out the cell rectangle and rewrites every link as cell origin
        /// plus old position times scale, with the size times scale. It then adds those links and
        /// draws the image into the cell. Example with two per page: a link at (100, 50, 20, 10) in
        /// the first cell becomes (5 + 50, 120 + 25, 10, 5) = (55, 145, 10, 5).
        /// </summary>
        private void DrawImage(List<FunctionBlockBasePage> functionBlockBasePages)
        {
            XStringFormat xsfcenter = new XStringFormat();
            XFont xFont = new XFont("Arial", 10, XFontStyle.Regular);

            XRect xRect = XRect.Empty;

            //width/columns
            double pdfW = 842d;
            // pdfW and pdfH are the A4 landscape size in points. Every cell width below is a
            // fraction of pdfW, and every cell height keeps the page's aspect ratio.
            double pdfH = 595d;
            double toAngle = 0.017453292519943295;

            // Converting to degrees and back cancels out, so this is just pdfH / pdfW, about
            // 0.707. It is used as the height-to-width ratio of each image cell.
            double alignPdfWidth = Math.Tan((Math.Atan(pdfH / pdfW) / toAngle) * toAngle);

            // Maps the setting to 2, 4, 6 or 8 images per page. Any other value leaves xRect empty
            // for every image.
            int fbPerPageSelectIndex = PdfPrintHelper.FbPerPageSelectIndex[SafetyProjectDocument.DocumentationSetting.FbPerPage];
            // Each pass handles one image. Its cell depends only on its index i and the setting,
            // never on the sizes of earlier images.
            for (int i = 0; i < functionBlockBasePages.Count; i++)
            {
                // picIni is the left offset and picHeight the top of the first row. Both start
                // again at 5 and 120 on every pass and are then adjusted per cell.
                int picIni = 5;
                int picHeight = 120;
                FunctionBlockBasePage pdfFunctionBlockPage = functionBlockBasePages[i];

                if (fbPerPageSelectIndex == 2)
                {
                    // Two cells side by side, each 421 points wide and about 297.5 high (0.707 ×
                    // 421).
                    double alignPdfHeightdiv = pdfW / 2;
                    double alignPdfHeight = alignPdfWidth * alignPdfHeightdiv;

                    // The scale from a full-width image to a cell. For example, with 2 per row it
                    // is 421 / 842 = 0.5.
                    double allignDiffmialF = alignPdfHeightdiv / pdfW;

                    if (i == 0)
                    {
                        // The first cell spans x 5 to 426 at y 120.
                        xRect = new XRect(picIni, picHeight, alignPdfHeightdiv, alignPdfHeight);

                        foreach (PdfLinkBase link in pdfFunctionBlockPage.PdfPageLinks)
                        {
                            // Links are scaled and moved in the same way as their image, so the
                            // clickable areas stay over the drawn ports.
                            link.RectanglePos = new XRect(picIni + link.RectanglePos.X * allignDiffmialF, picHeight + link.RectanglePos.Y * allignDiffmialF, link.RectanglePos.Width * allignDiffmialF, link.RectanglePos.Height * allignDiffmialF);
                        }
                    }
                    else if (i == 1)
                    {
                        // The second cell is moved 10 points left.
                        picIni = picIni - 10;

                        // picIni is -5 here, so this cell spans x 416 to 837 and overlaps the
                        // first cell by 10 points.
                        xRect = new XRect(picIni + alignPdfHeightdiv, picHeight, alignPdfHeightdiv, alignPdfHeight);

                        foreach (PdfLinkBase link in pdfFunctionBlockPage.PdfPageLinks)
                        {
                            // The links get the same +421 column shift as the image, on top of the
                            // picIni of -5.
                            link.RectanglePos = new XRect(picIni + (alignPdfHeightdiv) + link.RectanglePos.X * allignDiffmialF, picHeight + link.RectanglePos.Y * allignDiffmialF, link.RectanglePos.Width * allignDiffmialF, link.RectanglePos.Height * allignDiffmialF);
                        }
                    }
                    // Links are taken after they are moved. The same link objects are changed in
                    // place, so their page rectangles no longer match the original image.
                    PdfPageLinks.AddRange(pdfFunctionBlockPage.PdfPageLinks);
                }
                else if (fbPerPageSelectIndex == 4)
                {
                    // The same 421 by about 297.5 cells as the two-image case, arranged in a
                    // two-by-two grid.
                    double alignPdfHeightdiv = pdfW / 2;
                    double alignPdfHeight = alignPdfWidth * alignPdfHeightdiv;

                    // The scale is 0.5. For example, a link at (100, 50) in the bottom-left cell
                    // lands at (7 + 50, 277.5 + 25) = (57, 302.5).
                    double allignDiffmialF = alignPdfHeightdiv / pdfW;

                    if (i == 0)
                    {
                        // Top-left cell: picIni becomes 7 and picHeight 35, which puts the cell at
                        // (7, 35).
                        picIni = picIni + 2;
                        // With four per page the grid moves up 85 points so that two rows of about
                        // 298 points fit on the page.
                        picHeight = picHeight - 85;

                        xRect = new XRect(picIni, picHeight, alignPdfHeightdiv, alignPdfHeight);

                        foreach (PdfLinkBase link in pdfFunctionBlockPage.PdfPageLinks)
                        {
                            link.RectanglePos = new XRect(picIni + link.RectanglePos.X * allignDiffmialF, picHeight + link.RectanglePos.Y * allignDiffmialF, link.RectanglePos.Width * allignDiffmialF, link.RectanglePos.Height * allignDiffmialF);
                        }
                    }
                    else if (i == 1)
                    {
                        picIni = picIni - 10;
                        // Top-right cell at (416, 35), from a picIni of -5 plus 421.
                        picHeight = picHeight - 85;

                        xRect = new XRect(picIni + alignPdfHeightdiv, picHeight, alignPdfHeightdiv, alignPdfHeight);

                        foreach (PdfLinkBase link in pdfFunctionBlockPage.PdfPageLinks)
                        {
                            link.RectanglePos = new XRect(picIni + (alignPdfHeightdiv) + link.RectanglePos.X * allignDiffmialF, picHeight + link.RectanglePos.Y * allignDiffmialF, link.RectanglePos.Width * allignDiffmialF, link.RectanglePos.Height * allignDiffmialF);
                        }
                    }
                    else if (i == 2)
                    {
                        picIni = picIni + 2;
                        // The bottom row starts one cell height lower. With the extra 140-point
                        // shift it ends up about 35 points below the top of the page plus one cell
                        // height.
                        picHeight = picHeight - 140;

                        // picHeight is 120 - 140 = -20 here, so the bottom-left cell starts at y
                        // -20 + 297.5 = 277.5 and ends at 575. It overlaps the top row, which ends
                        // at 332.5, by 55 points.
                        xRect = new XRect(picIni, picHeight + alignPdfHeight, alignPdfHeightdiv, alignPdfHeight);

                        foreach (PdfLinkBase link in pdfFunctionBlockPage.PdfPageLinks)
                        {
                            link.RectanglePos = new XRect(picIni + link.RectanglePos.X * allignDiffmialF, picHeight + alignPdfHeight + link.RectanglePos.Y * allignDiffmialF, link.RectanglePos.Width * allignDiffmialF, link.RectanglePos.Height * allignDiffmialF);
                        }
                    }
                    else if (i == 3)
                    {
                        picIni = picIni - 10;
                        picHeight = picHeight - 140;

                        // Bottom-right cell at (416, 277.5), using the same picIni of -5 as the
                        // top-right cell.
                        xRect = new XRect(picIni + alignPdfHeightdiv, picHeight + alignPdfHeight, alignPdfHeightdiv, alignPdfHeight);

                        foreach (PdfLinkBase link in pdfFunctionBlockPage.PdfPageLinks)
                        {
                            link.RectanglePos = new XRect(picIni + (alignPdfHeightdiv) + link.RectanglePos.X * allignDiffmialF, picHeight + alignPdfHeight + link.RectanglePos.Y * allignDiffmialF, link.RectanglePos.Width * allignDiffmialF, link.RectanglePos.Height * allignDiffmialF);
                        }
                    }
                    // Every link of each image is added, including those of an image whose index
                    // is past the grid. Such links keep their original rectangles, because no
                    // branch above rewrote them.
                    PdfPageLinks.AddRange(pdfFunctionBlockPage.PdfPageLinks);
                }
                else if (fbPerPageSelectIndex == 6)
                {
                    // With 6 or 8 per page the cells are a third or a quarter of the width, in two
                    // rows. picIni accumulates across the cases of one image only, because it is
                    // reset each iteration.
                    double alignPdfHeightdiv = pdfW / 3;
                    // Three columns of about 280.7 by 198.3 points.
                    double alignPdfHeight = alignPdfWidth * alignPdfHeightdiv;

                    // The scale is 1/3, so, for example, a 30-point-wide link becomes 10 points
                    // wide.
                    double allignDiffmialF = alignPdfHeightdiv / pdfW;

                    // Top row at y 120 with x at 10, about 285.7 and about 566.3. Only the first
                    // column adds 5 to picIni, so it sits 5 points further right than the column
                    // step alone would place it.
                    if (i == 0)
                    {
                        picIni = picIni + 5;

                        xRect = new XRect(picIni, picHeight, alignPdfHeightdiv, alignPdfHeight);

                        foreach (PdfLinkBase link in pdfFunctionBlockPage.PdfPageLinks)
                        {
                            link.RectanglePos = new XRect(picIni + link.RectanglePos.X * allignDiffmialF, picHeight + link.RectanglePos.Y * allignDiffmialF, link.RectanglePos.Width * allignDiffmialF, link.RectanglePos.Height * allignDiffmialF);
                        }
                    }
                    else if (i == 1)
                    {
                        xRect = new XRect(picIni + alignPdfHeightdiv, picHeight, alignPdfHeightdiv, alignPdfHeight);

                        foreach (PdfLinkBase link in pdfFunctionBlockPage.PdfPageLinks)
                        {
                            link.RectanglePos = new XRect(picIni + (alignPdfHeightdiv) + link.RectanglePos.X * allignDiffmialF, picHeight + link.RectanglePos.Y * allignDiffmialF, link.RectanglePos.Width * allignDiffmialF, link.RectanglePos.Height * allignDiffmialF);
                        }
                    }
                    else if (i == 2)
                    {
                        xRect = new XRect(picIni + alignPdfHeightdiv * 2, picHeight, alignPdfHeightdiv, alignPdfHeight);
                        foreach (PdfLinkBase link in pdfFunctionBlockPage.PdfPageLinks)
                        {
                            link.RectanglePos = new XRect(picIni + (alignPdfHeightdiv * 2) + link.RectanglePos.X * allignDiffmialF, picHeight + link.RectanglePos.Y * allignDiffmialF, link.RectanglePos.Width * allignDiffmialF, link.RectanglePos.Height * allignDiffmialF);
                        }
                    }
                    else if (i == 3)
                    {
                        // The bottom row repeats the top row's x values at y 120 + 198.3 ≈ 318.3,
                        // so the two rows touch without a gap.
                        picIni = picIni + 5;

                        xRect = new XRect(picIni, picHeight + alignPdfHeight, alignPdfHeightdiv, alignPdfHeight);
                        foreach (PdfLinkBase link in pdfFunctionBlockPage.PdfPageLinks)
                        {
                            link.RectanglePos = new XRect(picIni + link.RectanglePos.X * allignDiffmialF, picHeight + alignPdfHeight + link.RectanglePos.Y * allignDiffmialF, link.RectanglePos.Width * allignDiffmialF, link.RectanglePos.Height * allignDiffmialF);
                        }
                    }
                    else if (i == 4)
                    {
                        xRect = new XRect(picIni + alignPdfHeightdiv, picHeight + alignPdfHeight, alignPdfHeightdiv, alignPdfHeight);

                        foreach (PdfLinkBase link in pdfFunctionBlockPage.PdfPageLinks)
                        {
                            link.RectanglePos = new XRect(picIni + (alignPdfHeightdiv) + link.RectanglePos.X * allignDiffmialF, picHeight + alignPdfHeight + link.RectanglePos.Y * allignDiffmialF, link.RectanglePos.Width * allignDiffmialF, link.RectanglePos.Height * allignDiffmialF);
                        }
                    }
                    else if (i == 5)
                    {
                        xRect = new XRect(picIni + alignPdfHeightdiv * 2, picHeight + alignPdfHeight, alignPdfHeightdiv, alignPdfHeight);

                        foreach (PdfLinkBase link in pdfFunctionBlockPage.PdfPageLinks)
                        {
                            link.RectanglePos = new XRect(picIni + (alignPdfHeightdiv * 2) + link.RectanglePos.X * allignDiffmialF, picHeight + alignPdfHeight + link.RectanglePos.Y * allignDiffmialF, link.RectanglePos.Width * allignDiffmialF, link.RectanglePos.Height * allignDiffmialF);
                        }
                    }
                    PdfPageLinks.AddRange(pdfFunctionBlockPage.PdfPageLinks);
                }
                else if (fbPerPageSelectIndex == 8)
                {
                    // Four columns of 210.5 by about 148.8 points, with links scaled by 0.25.
                    double alignPdfHeightdiv = pdfW / 4;
                    double alignPdfHeight = alignPdfWidth * alignPdfHeightdiv;

                    double allignDiffmialF = alignPdfHeightdiv / pdfW;

                    if (i == 0)
                    {
                        // Top row x values are 10, 215.5, 426 and 631.5. The last one comes from a
                        // picIni lowered to 0.
                        picIni = picIni + 5;

                        xRect = new XRect(picIni, picHeight, alignPdfHeightdiv, alignPdfHeight);

                        foreach (PdfLinkBase link in pdfFunctionBlockPage.PdfPageLinks)
                        {
                            link.RectanglePos = new XRect(picIni + link.RectanglePos.X * allignDiffmialF, picHeight + link.RectanglePos.Y * allignDiffmialF, link.RectanglePos.Width * allignDiffmialF, link.RectanglePos.Height * allignDiffmialF);
                        }
                    }
                    else if (i == 1)
                    {
                        xRect = new XRect(picIni + alignPdfHeightdiv, picHeight, alignPdfHeightdiv, alignPdfHeight);

                        foreach (PdfLinkBase link in pdfFunctionBlockPage.PdfPageLinks)
                        {
                            link.RectanglePos = new XRect(picIni + alignPdfHeightdiv + link.RectanglePos.X * allignDiffmialF, picHeight + link.RectanglePos.Y * allignDiffmialF, link.RectanglePos.Width * allignDiffmialF, link.RectanglePos.Height * allignDiffmialF);
                        }
                    }
                    else if (i == 2)
                    {
                        xRect = new XRect(picIni + alignPdfHeightdiv * 2, picHeight, alignPdfHeightdiv, alignPdfHeight);
                        foreach (PdfLinkBase link in pdfFunctionBlockPage.PdfPageLinks)
                        {
                            link.RectanglePos = new XRect(picIni + alignPdfHeightdiv * 2 + link.RectanglePos.X * allignDiffmialF, picHeight + link.RectanglePos.Y * allignDiffmialF, link.RectanglePos.Width * allignDiffmialF, link.RectanglePos.Height * allignDiffmialF);
                        }
                    }
                    else if (i == 3)
                    {
                        // Lowering picIni to 0 keeps the fourth column inside the page width: 0 +
                        // 3 × 210.5 + 210.5 = 842.
                        picIni = picIni - 5;
                        xRect = new XRect(picIni + alignPdfHeightdiv * 3, picHeight, alignPdfHeightdiv, alignPdfHeight);
                        foreach (PdfLinkBase link in pdfFunctionBlockPage.PdfPageLinks)
                        {
                            link.RectanglePos = new XRect(picIni + alignPdfHeightdiv * 3 + link.RectanglePos.X * allignDiffmialF, picHeight + link.RectanglePos.Y * allignDiffmialF, link.RectanglePos.Width * allignDiffmialF, link.RectanglePos.Height * allignDiffmialF);
                        }
                    }
                    else if (i == 4)
                    {
                       // The bottom row starts at y 120 + 148.8 ≈ 268.8 and uses the same x values
                       // as the top row.
                       picIni = picIni + 5;
                        xRect = new XRect(picIni, picHeight + alignPdfHeight, alignPdfHeightdiv, alignPdfHeight);
                        foreach (PdfLinkBase link in pdfFunctionBlockPage.PdfPageLinks)
                        {
                            link.RectanglePos = new XRect(picIni + link.RectanglePos.X * allignDiffmialF, picHeight + alignPdfHeight + link.RectanglePos.Y * allignDiffmialF, link.RectanglePos.Width * allignDiffmialF, link.RectanglePos.Height * allignDiffmialF);
                        }
                    }
                    else if (i == 5)
                    {
                        xRect = new XRect(picIni + alignPdfHeightdiv, picHeight + alignPdfHeight, alignPdfHeightdiv, alignPdfHeight);

                        foreach (PdfLinkBase link in pdfFunctionBlockPage.PdfPageLinks)
                        {
                            link.RectanglePos = new XRect(picIni + alignPdfHeightdiv + link.RectanglePos.X * allignDiffmialF, picHeight + alignPdfHeight + link.RectanglePos.Y * allignDiffmialF, link.RectanglePos.Width * allignDiffmialF, link.RectanglePos.Height * allignDiffmialF);
                        }
                    }
                    else if (i == 6)
                    {
                        xRect = new XRect(picIni + alignPdfHeightdiv * 2, picHeight + alignPdfHeight, alignPdfHeightdiv, alignPdfHeight);

                        foreach (PdfLinkBase link in pdfFunctionBlockPage.PdfPageLinks)
                        {
                            link.RectanglePos = new XRect(picIni + alignPdfHeightdiv * 2 + link.RectanglePos.X * allignDiffmialF, picHeight + alignPdfHeight + link.RectanglePos.Y * allignDiffmialF, link.RectanglePos.Width * allignDiffmialF, link.RectanglePos.Height * allignDiffmialF);
                        }
                    }
                    else if (i == 7)
                    {
                        // Like the fourth top cell, this cell spans x 631.5 to 842.
                        picIni = picIni - 5;
                        xRect = new XRect(picIni + alignPdfHeightdiv * 3, picHeight + alignPdfHeight, alignPdfHeightdiv, alignPdfHeight);
                        foreach (PdfLinkBase link in pdfFunctionBlockPage.PdfPageLinks)
                        {
                            link.RectanglePos = new XRect(picIni + alignPdfHeightdiv * 3 + link.RectanglePos.X * allignDiffmialF, picHeight + alignPdfHeight + link.RectanglePos.Y * allignDiffmialF, link.RectanglePos.Width * allignDiffmialF, link.RectanglePos.Height * allignDiffmialF);
                        }
                    }
                    PdfPageLinks.AddRange(pdfFunctionBlockPage.PdfPageLinks);
                }
                // An index beyond the grid for the chosen setting reuses the previous xRect, so
                // that image is drawn over the previous one.
                Gfx.DrawImage(functionBlockBasePages[i].XForm, xRect);
            }
        }
    }
}
