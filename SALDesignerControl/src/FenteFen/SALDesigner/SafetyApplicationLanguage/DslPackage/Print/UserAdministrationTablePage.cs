using PdfSharp.Drawing;
using System;
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// Page of the user administration table. Without a user list read from the target system
    /// (hasTable false) it prints the administrator row only; the pages of the target system types
    /// draw their own header and rows.
    /// </summary>
    public class UserAdministrationTablePage : PdfPageBase
    {
        public UserAdministrationTablePage(SafetyProjectDocument safetyProjectDocument, Boolean hasTable) : base(safetyProjectDocument)
        {
            HasTable = hasTable;
            PageInfo = Resources.GetString("PDF_UserAdministration");
            DrawFrame();
            if (!hasTable)
            {
                DrawHeader();
            }
        }

        public Boolean HasTable { get; private set; }

        /// <summary>
        /// The y position where the header ends and the first row starts.
        /// </summary>
        public int EndOfHeaderLine { get; set; }

        public override void Draw()
        {
            DrawTable();
        }

        protected virtual void DrawHeader()
        {
            XStringFormat stringFormat = new XStringFormat()
            {
                LineAlignment = XLineAlignment.Center,
                Alignment = XStringAlignment.Center
            };
            XFont font = new XFont("Arial", 12, XFontStyle.Bold);

            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 45, 135, 760, 27);
            Gfx.DrawString(Resources.GetString("PDF_Name"), font, XBrushes.Black, new XRect(45, 135, 760, 27), stringFormat);
            EndOfHeaderLine = 135 + 27;
        }

        protected virtual void DrawTable()
        {
            PdfLinkBaseInfo linkbaseInfo = new PdfLinkBaseInfo
            {
                ColumnRects = new List<XRect>() { new XRect(45, EndOfHeaderLine, 760, 20) }
            };
            PdfLinkBase administrator = new PdfLinkBase
            {
                LinkObject = true,
                LinkObjectText = Resources.GetString("PDF_Administrator"),
                IsComboBox = false
            };
            linkbaseInfo.Columns.Add(new PdfLinkBaseList(new List<PdfLinkBase>() { administrator }));

            _table.SplitString(linkbaseInfo);
            _table.DrawTable();
            if (_table.IsDraw)
            {
                _table.AddPage();
            }
        }
    }
}
