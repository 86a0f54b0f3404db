/*
 * Builds the PDF page that tabulates hash values, with a three-column header for name, hash and
 * comment. The constructor sets the page info and draws the frame and header. Draw then feeds one
 * row per hash value definition from the documentation settings into the inherited _table. Each
 * row is looked up in the document's PdfLinkBaseInfoList by its definition. A further page is
 * requested from the table when IsDraw is still set after all rows.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.HashValueCalculation;
using Microsoft.VisualStudio.Project;
using PdfSharp.Drawing;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// This clas represent a PDF Hash-Value-Table Page
    /// </summary>
    public class HashValueTablePage : PdfPageBase
    {
        #region CTOR
        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="safetyProjectDocument">The Reference of a SafetyProjectDocument</param>
        public HashValueTablePage(SafetyProjectDocument safetyProjectDocument)
            : base(safetyProjectDocument)
        {
            PageInfo = Resources.GetString("PDF_HashValueTable");

            // Frame and header are drawn during construction, so they are on the page before Draw
            // adds any rows.
            DrawFrame();

            DrawHeader();
        }
        #endregion CTOR

        /// <summary>
        /// Draw Method which You have to override with Graphic-Commands for every Page-Class
        /// </summary>
        public override void Draw()
        {
            DrawTable();
        }

        /// <summary>
        /// Draws the table header.
        /// </summary>
        private void DrawHeader()
        {
            XStringFormat format = new XStringFormat()
            {
                LineAlignment = XLineAlignment.Center,
                Alignment = XStringAlignment.Center
            };

            XFont boldFont = new XFont("Arial", 12, XFontStyle.Bold);
            
            // Three gray cells at y 135 with height 27 split x 45 to 805: name from 45 to 235
            // (width 190), hash from 235 to 520 and comment from 520 to 805 (width 285 each).
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 45, 135, 190, 27);

            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 235, 135, 285, 27);

            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 520, 135, 285, 27);

            Gfx.DrawString(Resources.GetString("PDF_Name"), boldFont, 
                XBrushes.Black, 
                new XRect(45, 135, 190, 27), 
                format);

            Gfx.DrawString(Resources.GetString("PDF_HashValueTable_Hash"), boldFont, 
                XBrushes.Black, 
                new XRect(235, 135, 285, 27), 
                format);

            Gfx.DrawString(Resources.GetString("PDF_Comment"), boldFont, 
                XBrushes.Black, 
                new XRect(520, 135, 285, 27), 
                format);
        }

        /// <summary>
        /// Draws the table.
        /// </summary>
        private void DrawTable()
        {
            // IsDraw is set before the rows and checked after the loop to decide whether AddPage
            // is called.
            _table.IsDraw = true;

            // Rows follow the order of HashValueDefinitions; a definition without a
            // PdfLinkBaseInfo entry is skipped.
            foreach (IHashValueDefinition hashValueDefinition in SafetyProjectDocument.DocumentationSetting.HashValueDefinitions)
            {
                PdfLinkBaseInfo pdfLinkBaseInfo = SafetyProjectDocument.PdfLinkBaseInfoList[hashValueDefinition];

                if (pdfLinkBaseInfo != null)
                {
                    //split Name , Hash and Comment
                    pdfLinkBaseInfo.ColumnRects = new System.Collections.Generic.List<XRect>(){
							new XRect(45,162,190,20),
							new XRect(235,162,285,20),
							new XRect(520,162,285,20)
						};

                    // The stored entry itself receives the three column rectangles, which match
                    // the header cells at y 162 with height 20, before SplitString and DrawTable
                    // process it.
                    _table.SplitString(pdfLinkBaseInfo);
                    _table.DrawTable();
                }
            }

            if (_table.IsDraw)
            {
                _table.AddPage();
            }
        }
    }
}
