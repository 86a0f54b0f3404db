/*
 * Builds a PDF page that lists a function block's ports together with their connections, limited
 * to the port index ranges held by an associated FunctionBlockBasePage. The constructor stores the
 * block and that page, sets the page texts, and draws the frame and header right away, so the
 * header is on the page before Draw is called. Draw then feeds one row per connected input port,
 * and then one per connected output port, into the inherited _table. The table's SplitString and
 * DrawTable calls lay out each row below the header. At the end, a further page is requested from
 * the table if IsDraw is still set.
 */
using System.Collections.Generic;

using PdfSharp.Drawing;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// This class represent a PDF FunctionBlock Table Page
    /// </summary>
    public class FunctionBlockTablePage : PdfPageBase
    {
        /// <summary>
        /// Page of the function block whose port range is printed
        /// </summary>
        private FunctionBlockBasePage mFbPage;

        #region FunctionBlock
        /// <summary>
        /// Backingfield of FunctionBlock property
        /// </summary>
        private FunctionBlockBase mFunctionBlockBase;
        /// <summary>
        /// The printed function block
        /// </summary>
        public FunctionBlockBase FunctionBlockBase
        {
            get { return mFunctionBlockBase; }
            set { mFunctionBlockBase = value; }
        }
        
        #endregion FunctionBlock
        
        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="safetyProjectDocument"></param>
        /// <param name="fb"></param>
        /// <param name="fbPage"></param>
        /// <param name="objectLocation"></param>
        public FunctionBlockTablePage(SafetyProjectDocument safetyProjectDocument, FunctionBlockBase fb, FunctionBlockBasePage fbPage, string objectLocation)
            : base(safetyProjectDocument)
        {
            // mFunctionBlockBase decides the type line in DrawHeader, while the table rows come
            // from mFbPage.FunctionBlockBase and mFbPage's index ranges.
            mFunctionBlockBase = fb;

            mFbPage = fbPage;

            PageInfo = fb.InstanceName;

            ObjectLocation = objectLocation;

            // Frame and header are drawn during construction, before Draw, so every field that
            // DrawHeader reads must be assigned above this point.
            DrawFrame();

            DrawHeader();
        }

        /// <summary>
        /// Draw Method which you have to override with Graphic-Commands for every Page-Class
        /// </summary>
        public override void Draw()
        {
            DrawTable();
        }

        /// <summary>
        /// Draws the table header and the function block type.
        /// </summary>
        private void DrawHeader()
        {
            XStringFormat format = new XStringFormat()
            {
                LineAlignment = XLineAlignment.Center,
                Alignment = XStringAlignment.Center
            };

            XFont boldFont = new XFont("Arial", 12, XFontStyle.Bold);

            // The two gray header cells sit side by side at y 135 with height 27: the port column
            // spans x 45 to 235 (width 190) and the connection column spans x 235 to 805 (width
            // 570); DrawTable reuses these x ranges for its rows starting at y 162, which is 135 +
            // 27.
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 45, 135, 190, 27);

            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 235, 135, 570, 27);

            Gfx.DrawString(Resources.GetString("PDF_FunctionBlockPort"), boldFont,
                XBrushes.Black,
                new XRect(45, 135, 190, 27),
                format);

            Gfx.DrawString(Resources.GetString("PDF_ConnectionName"), boldFont,
                XBrushes.Black,
                new XRect(235, 135, 570, 27),
                format);

            // The type line goes at y 100, above the table header at y 135.
            int lineY = 100;

            XFont commonFont = new XFont("Arial", 12, XFontStyle.Regular);

            // The header labels were centred, but the type text from here on is left aligned.
            format.Alignment = XStringAlignment.Near;

            // A user function block has its label and name drawn as separately measured pieces so
            // that a link can cover exactly the name; any other block is cast to FunctionBlock,
            // and its label and name are drawn as one string.
            if (mFunctionBlockBase is UserFunctionBlock)
            {
                UserFunctionBlock userFunctionBlock = mFunctionBlockBase as UserFunctionBlock;

                // The label is measured with its trailing space so the name can start right after
                // it: with a label width of 40, the name starts at x 55 + 40 = 95.
                XSize type = SafetyProjectDocument.PdfStringInfos.GetTextSize(commonFont, Gfx, Resources.GetString("PDF_Type_Colon") + " ");

                Gfx.DrawString(Resources.GetString("PDF_Type_Colon") + " ", commonFont,
                XBrushes.Black,
                new XRect(55, lineY, type.Width, type.Height),
                format);

                XSize userFunctionBlockName = SafetyProjectDocument.PdfStringInfos.GetTextSize(commonFont, Gfx, userFunctionBlock.UserFunctionName);

                Gfx.DrawString(userFunctionBlock.UserFunctionName, commonFont,
                XBrushes.Black,
                new XRect(55 + type.Width, lineY, userFunctionBlockName.Width, userFunctionBlockName.Height),
                format);

                // The link rectangle matches the drawn name, and its target is the user function
                // block model looked up by the block's SchematicGuid through the project's
                // UserFbHandler.
                PdfLinkBase link = new PdfLinkBase()
                {
                    LinkObject = SafetyProjectDocument.SafetyProjectNode.UserFbHandler.GetModel(userFunctionBlock.SchematicGuid),
                    LinkObjectText = userFunctionBlock.UserFunctionName,
                    RectanglePos = new XRect(55 + type.Width, lineY, userFunctionBlockName.Width, userFunctionBlockName.Height)
                };

                PdfPageLinks.Add(link);
            }
            else
            {
                FunctionBlock functionBlock = mFunctionBlockBase as FunctionBlock;

                // This branch uses a fixed 100 by 12 rectangle instead of measuring the text.
                Gfx.DrawString(Resources.GetString("PDF_Type_Colon") + " " + functionBlock.FunctionName, commonFont,
                XBrushes.Black,
                new XRect(55, lineY, 100, 12),
                format);
            }
        }

        /// <summary>
        /// Draws the table of ports and their connections.
        /// </summary>
        private void DrawTable()
        {
            // IsDraw is set before any rows are fed and read again after both loops; AddPage is
            // called only if it is still true at that point.
            _table.IsDraw = true;

            // MinI is the first input port index and MaxI is one past the last: MinI 0 and MaxI 3
            // print InPorts[0] to InPorts[2], while a MaxI of 0 or a negative MinI skips the
            // inputs on this page.
            if (mFbPage.MinI >= 0 && mFbPage.MaxI > 0)
            {
                for (int i = mFbPage.MinI; i < mFbPage.MaxI; i++)
                {
                    InPort inPortRow = mFbPage.FunctionBlockBase.InPorts[i];

                    // The row data for the port comes from the document's PdfLinkBaseInfoList; a
                    // port without an entry is left out.
                    PdfLinkBaseInfo pdfLinkBaseRows = SafetyProjectDocument.PdfLinkBaseInfoList[inPortRow];

                    if (pdfLinkBaseRows != null)
                    {
                        // A port whose second column, the connection column, is empty produces no
                        // row.
                        if (pdfLinkBaseRows.Columns[1].Count > 0)
                        {
                            //split Name and Connection
                            PdfLinkBaseInfo pdfLinkBaseRow = new PdfLinkBaseInfo();

                            // Only the first two columns go into a fresh PdfLinkBaseInfo, so the
                            // stored entry's own Columns list and ColumnRects are not replaced;
                            // GetRange builds a new list that holds the same column objects.
                            pdfLinkBaseRow.Columns = pdfLinkBaseRows.Columns.GetRange(0, 2);

                            // Each rectangle matches the x and width of a header cell, at y 162
                            // with height 20.
                            pdfLinkBaseRow.ColumnRects = new List<XRect>(){
                                new XRect(45,162,190,20),
                                new XRect(235,162,570,20)
                            };

                            // Each row is passed to SplitString first and then drawn with
                            // DrawTable, once per qualifying port.
                            _table.SplitString(pdfLinkBaseRow);

                            _table.DrawTable();
                        }
                    }
                }
            }

            // Output ports follow the inputs under the same rules, using MinO and MaxO over
            // OutPorts.
            if (mFbPage.MinO >= 0 && mFbPage.MaxO > 0)
            {
                for (int i = mFbPage.MinO; i < mFbPage.MaxO; i++)
                {
                    OutPort outPortRow = mFbPage.FunctionBlockBase.OutPorts[i];

                    PdfLinkBaseInfo pdfLinkBaseRows = SafetyProjectDocument.PdfLinkBaseInfoList[outPortRow];

                    if (pdfLinkBaseRows != null)
                    {
                        if (pdfLinkBaseRows.Columns[1].Count > 0)
                        {
                            //split Name and Connection
                            PdfLinkBaseInfo pdfLinkBaseRow = new PdfLinkBaseInfo();

                            pdfLinkBaseRow.Columns = pdfLinkBaseRows.Columns.GetRange(0, 2);

                            pdfLinkBaseRow.ColumnRects = new List<XRect>(){
                                new XRect(45,162,190,20),
                                new XRect(235,162,570,20)
                            };

                            _table.SplitString(pdfLinkBaseRow);

                            _table.DrawTable();
                        }
                    }
                }
            }

            if (_table.IsDraw)
            {
                _table.AddPage();
            }
        }
    }
}
