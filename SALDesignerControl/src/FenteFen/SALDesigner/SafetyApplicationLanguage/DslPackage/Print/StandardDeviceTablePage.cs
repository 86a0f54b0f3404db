using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using PdfSharp.Drawing;
using System.Collections.Generic;
using System.Text;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// Class representing an page with an standard device table in PDF export.
    /// </summary>
    public class StandardDeviceTablePage : PdfPageBase
    {
        #region Variables

        /// <summary>
        /// The current <see cref="StandardAliasDevice"/> list.
        /// </summary>
        private List<StandardAliasDevice> mStandardAliasDevices;

        #endregion Variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="StandardDeviceTablePage"/> class.
        /// </summary>
        /// <param name="safetyProjectDocument">The <see cref="SafetyProjectDocument"/> instance.</param>
        /// <param name="objectLocation">The location of the stadard alias devices.</param>
        /// <param name="standardAliasDevices">The <see cref="StandardAliasDevice"/> instance.</param>
        public StandardDeviceTablePage(SafetyProjectDocument safetyProjectDocument, string objectLocation, List<StandardAliasDevice> standardAliasDevices)
            : base(safetyProjectDocument)
        {
            // The title is fixed, and ObjectLocation tells the pages apart, since one page can
            // cover many devices.
            PageInfo = Resources.GetString("PDF_StandardAliasDevicesTable");
            ObjectLocation = objectLocation; 
            mStandardAliasDevices = standardAliasDevices;
            DrawFrame();
            DrawHeader();
        }

        #endregion // Constructor

        #region Methods
        public override void Draw()
        {
            DrawTable();
        }

        /// <summary>
        /// Sets the content of the standard device table header.
        /// </summary>
        private void DrawHeader()
        {
            XStringFormat format = new XStringFormat() { LineAlignment = XLineAlignment.Center, Alignment = XStringAlignment.Center };
            XFont font = new XFont("Arial", 12, XFontStyle.Bold);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 45, 135, 190, 27);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 235, 135, 285, 27);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 520, 135, 285, 27);
            Gfx.DrawString(Resources.GetString("PDF_AliasDevice"), font, XBrushes.Black, new XRect(45, 135, 190, 27), format);
            Gfx.DrawString(Resources.GetString("PDF_From"), font, XBrushes.Black, new XRect(235, 135, 285, 27), format);
            Gfx.DrawString(Resources.GetString("PDF_To"), font, XBrushes.Black, new XRect(520, 135, 285, 27), format);
        }


        /// <summary>
        /// Sets the content of the standard device table.
        /// </summary>
        public void DrawTable()
        {
            _table.IsDraw = true;
            // The rows from every device go into one table, in list order. If the list is null,
            // this loop throws.
            foreach (var standardAliasDevice in mStandardAliasDevices)
            {
                List<PdfLinkBaseInfo> pdfLinkBaseInfos = SafetyProjectDocument.PdfLinkBaseInfoList[standardAliasDevice];
                if (pdfLinkBaseInfos != null)
                {
                    foreach (var pdfLinkBaseInfo in pdfLinkBaseInfos)
                    {
                        // The rectangles must match the header columns at 45, 235 and 520.
                        pdfLinkBaseInfo.ColumnRects = new List<XRect>() { new XRect(45, 162, 190, 20), new XRect(235, 162, 285, 20), new XRect(520, 162, 285, 20) };
                        _table.SplitString(pdfLinkBaseInfo);
                        _table.DrawTable();
                    }
                }
            }
            
            //Erzeuge neue Seite, wenn Wert nicht gezeichnet wurde wird der Wert von Table auf false gesetzt.
            if (_table.IsDraw)
            {
                _table.AddPage();  
            }

            // RemoveDuplicate runs only after every row has been drawn and the page has been
            // added.
            _table.RemoveDuplicate();
            
        }

        #endregion Methods
    }
}
