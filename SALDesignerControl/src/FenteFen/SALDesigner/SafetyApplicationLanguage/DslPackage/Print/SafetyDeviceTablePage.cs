using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using System.Collections.Generic;
using System;
using System.Text;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// Class representing an page with an safety device table in PDF export.
    /// </summary>
    public class SafetyDeviceTablePage : PdfPageBase
    {
        #region Variables

        /// <summary>
        /// The current <see cref="AliasDevice"/> instance
        /// </summary>
        private AliasDevice mAliasDevice;

        #endregion Variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SafetyDeviceTablePage"/> class.
        /// </summary>
        /// <param name="safetyProjectDocument">The <see cref="SafetyProjectDocument"/> instance.</param>
        /// <param name="aliasDevice">The <see cref="AliasDevice"/> instance.</param>
        public SafetyDeviceTablePage(SafetyProjectDocument safetyProjectDocument, AliasDevice aliasDevice)
            : base(safetyProjectDocument)
        {
            mAliasDevice = aliasDevice;
            // When the device is local, the suffix is added both to the page title and to the type
            // line in the header.
            PageInfo = mAliasDevice.Name +
                        (mAliasDevice.LinkingMode == LinkingModeEnum.Local ? " (" + Resources.GetString("PDF_Local") + ")" : String.Empty);
            ObjectLocation = Resources.GetString("PDF_TwinSAFEGroup") + " " + mAliasDevice.GroupNode.Caption;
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
        /// Sets the content of the safety device table header.
        /// </summary>
        private void DrawHeader()
        {
            XStringFormat format = new XStringFormat() { LineAlignment = XLineAlignment.Center, Alignment = XStringAlignment.Center };
            XFont font = new XFont("Arial", 12, XFontStyle.Bold);
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 45, 135, 190, 27);
            // This table has only two columns. The second one spans 570, out to 805, the same
            // right edge as the three-column tables.
            Gfx.DrawRectangle(XPens.Black, XBrushes.LightGray, 235, 135, 570, 27);
            Gfx.DrawString(Resources.GetString("PDF_Channel"), font, XBrushes.Black, new XRect(45, 135, 190, 27), format);
            Gfx.DrawString(Resources.GetString("PDF_ConnectionName"), font, XBrushes.Black, new XRect(235, 135, 570, 27), format);
            font = new XFont("Arial", 12, XFontStyle.Regular);
            format.Alignment = XStringAlignment.Near;
            int rowPos = 100;
            // The prototype directory is passed in so that the image info can resolve the device
            // type. GetDeviceImageInfo must not return null here, because its result is
            // dereferenced directly.
            string deviceType = SafetyProjectDocument.PdfImageInfos.GetDeviceImageInfo(mAliasDevice, 
                                SafetyProjectDocument.SafetyProjectNode.AliasDeviceDirectory.AliasDevicePrototypeDirectory).DeviceType;
            // When the type is empty, the whole line is left blank, including the label and the
            // local suffix.
            deviceType = String.IsNullOrEmpty(deviceType) ? String.Empty : 
                         Resources.GetString("PDF_Type_Colon") + " " + deviceType +
                         (mAliasDevice.LinkingMode == LinkingModeEnum.Local ? " (" + Resources.GetString("PDF_Local") + ")" : String.Empty) ;
            // The type line is drawn at y 100, above the table header at 135.
            Gfx.DrawString(deviceType, font,
                           XBrushes.Black, new XRect(55, rowPos, 100, 12), format);
        }

        /// <summary>
        /// Sets the content of the safety device table.
        /// </summary>
        private void DrawTable()
        {
            _table.IsDraw = true;
            List<PdfLinkBaseInfo> pdfLinkBaseInfos = SafetyProjectDocument.PdfLinkBaseInfoList[mAliasDevice];
            if (pdfLinkBaseInfos != null)
            {
                foreach (var pdfLinkBaseInfo in pdfLinkBaseInfos)
                {
                    // The rectangles must match the two header columns, 45/190 and 235/570. Each
                    // row starts at y 162, just under the header.
                    pdfLinkBaseInfo.ColumnRects = new List<XRect>() { new XRect(45, 162, 190, 20), new XRect(235, 162, 570, 20) };
                    _table.SplitString(pdfLinkBaseInfo);
                    _table.DrawTable();
                } 

                //Erzeuge neue Seite, wenn Wert nicht gezeichnet wurde wird der Wert von Table auf false gesetzt.
                if (_table.IsDraw)
                {
                    // The page is added only when the list is not null. A device with no entry
                    // adds no page here.
                    _table.AddPage();            
                } 
            }
        }


        #endregion Methods
    }
}
