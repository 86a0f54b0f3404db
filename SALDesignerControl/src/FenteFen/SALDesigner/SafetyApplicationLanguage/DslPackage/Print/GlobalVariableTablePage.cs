/*
 * Renders a PDF page that lists the variables of one global variable list as a three-column table
 * of variable, assignment and usages. The two-argument constructor titles the page from the list's
 * container name and draws the frame and grey header band at once, while rows are only drawn once
 * Draw is called. Variables are sorted by name and looked up in the document's shared
 * PdfLinkBaseInfoList. Each one gets column rectangles and is handed to the shared _table helper,
 * and AddPage and RemoveDuplicate finish the table.
 */
using PdfSharp;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using PdfSharp.Drawing;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// Pdf view of the GlobalVariableTable
    /// </summary>
    public class GlobalVariableTablePage : PdfPageBase
    {
        #region private fields
        /// <summary>
        /// Null when the single-argument constructor is used, and DrawTable then draws no rows from
        /// this field.
        /// </summary>
        private GlobalVariableList mGlobals;
        #endregion

        #region constructoe
        /// <summary>
        /// Constructor
        /// used for book
        /// </summary>
        /// <param name="safetyProjectDocument"></param>
        public GlobalVariableTablePage(SafetyProjectDocument safetyProjectDocument) : base(safetyProjectDocument)
        {
            // This constructor draws the frame but no column header.
            PageInfo = Resources.GetString("PDF_GlobalVariablesTable");
            DrawFrame();
        }

        /// <summary>
        /// Constructor
        /// used for book
        /// </summary>
        /// <param name="safetyProjectDocument"></param>
        public GlobalVariableTablePage(SafetyProjectDocument safetyProjectDocument, GlobalVariableList globals) : base(safetyProjectDocument)
        {            
            mGlobals = globals;
            // globals is dereferenced for the title, so it must not be null on this path.
            PageInfo = Resources.GetString("PDF_GlobalVariablesTable_Colon") + " " + globals.VariableContainerName;
            
            DrawFrame();
            DrawHeader();
        }
        #endregion

        #region overrides
        public override void Draw()
        {
            DrawTable();
        }
        #endregion

        #region private methods
        private void DrawHeader()
        {
            XStringFormat format = new XStringFormat { LineAlignment = XLineAlignment.Center, Alignment = XStringAlignment.Center };            
            XFont font = new XFont("Arial", 12, XFontStyle.Bold);

            // Header cells are 27 high from y 135, so they end at 162, where the row rectangles
            // start; the widths 190, 285 and 285 run from x 45 to 805.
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

            // OrderBy is stable, so variables with equal names keep their order from the list.
            if (mGlobals != null)
            foreach (var item in mGlobals.OrderBy(x => x.Name))
            {
                PdfLinkBaseInfo linkBaseInfo = SafetyProjectDocument.PdfLinkBaseInfoList[item];
                // When the lookup yields null the variable is skipped rather than drawn as an
                // empty row.
                if (linkBaseInfo != null)
                {
                    linkBaseInfo.ColumnRects = new List<XRect>() { new XRect(45, 162, 190, 20),
                    new XRect(235, 162, 285, 20),
                    new XRect(520, 162, 285, 20)};
                    _table.SplitString(linkBaseInfo);
                    _table.DrawTable();
                }
            }

            // AddPage runs only if the table still reports IsDraw after the last row, whereas
            // RemoveDuplicate runs in every case.
            if (_table.IsDraw)
            {
                _table.AddPage();
            }
            _table.RemoveDuplicate();
        }
        #endregion

    }
}
