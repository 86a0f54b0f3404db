/*
 * Renders a PDF page that lists the local variables of one safety application, using the same
 * three-column variable, assignment and usages table as the global list page. The constructor sets
 * the page title and an object location built from the model name, then draws the frame and
 * header. Draw later takes each variable's link info from the document's PdfLinkBaseInfoList and
 * passes it through the shared _table helper.
 */
using PdfSharp;
using System.Collections.Generic;
using System.Text;
using PdfSharp.Drawing;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// This Sheet contains all local variables of a project
    /// </summary>
    public class LocalVariableTablePage : PdfPageBase
    {
        private SafetyApplication mSafety;

        public LocalVariableTablePage(SafetyProjectDocument safetyProjectDocument, SafetyApplication safety) : base(safetyProjectDocument)
        {            
            mSafety = safety;
            PageInfo = Resources.GetString("PDF_LocalVariablesTable");

            // ObjectLocation joins the group label with the model name that SafetyDsl reports for
            // mSafety, so mSafety must be assigned before this line.
            ObjectLocation = Resources.GetString("PDF_TwinSAFEGroup") + " " + SafetyProjectDocument.SafetyDsl.GetModelName(mSafety);

            DrawFrame();
            DrawHeader();
        }

        public override void Draw()
        {
            DrawTable();
        }

        private void DrawHeader()
        {
            XStringFormat format = new XStringFormat { LineAlignment = XLineAlignment.Center, Alignment = XStringAlignment.Center };
            XFont font = new XFont("Arial", 12, XFontStyle.Bold);

            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 45, 135, 190, 27);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 235, 135, 285, 27);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 520, 135, 285, 27);

            Gfx.DrawString(Resources.GetString("PDF_Variable"), font, XBrushes.Black, new XRect(45, 135, 190, 27), format);
            Gfx.DrawString(Resources.GetString("PDF_Assignment"), font, XBrushes.Black, new XRect(235, 135, 285, 27), format);
            Gfx.DrawString(Resources.GetString("PDF_Usages"), font, XBrushes.Black, new XRect(520, 135, 285, 27), format);
        }

        private void DrawTable()
        {
            _table.IsDraw = true;
            
            // Unlike the global list page, variables are taken in the order mSafety.Variables
            // yields them, with no sorting.
            foreach (var item in mSafety.Variables)
            {
                PdfLinkBaseInfo linkBaseInfo = SafetyProjectDocument.PdfLinkBaseInfoList[item];
                if (linkBaseInfo != null)
                {
                    // Rows start at y 162, the bottom of the 27-high header drawn at 135, and
                    // reuse the header's column x positions and widths.
                    linkBaseInfo.ColumnRects = new List<XRect>() { new XRect(45, 162, 190, 20),
                    new XRect(235, 162, 285, 20),
                    new XRect(520, 162, 285, 20)};
                    _table.SplitString(linkBaseInfo);
                    _table.DrawTable();
                }
            }

            if (_table.IsDraw)
            {
                _table.AddPage();
            }
            _table.RemoveDuplicate();
        }
    }
}
