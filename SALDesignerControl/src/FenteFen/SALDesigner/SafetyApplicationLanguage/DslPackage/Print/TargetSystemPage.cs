/*
 * Draws the target system page: after the frame, a bold title, then one label and value row per
 * parameter. The values come from the project's target system editor and from the XML that the
 * system manager infos return for the target system's object id.
 */
using System.Xml;
using PdfSharp.Drawing;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// Overview page of the target system: its type and name, then the EtherCAT parameters read
    /// from the system manager item the target system is linked to (the same values the alias
    /// device pages print for their devices). A value the item does not have stays empty.
    /// </summary>
    public class TargetSystemPage : PdfPageBase
    {
        public TargetSystemPage(SafetyProjectDocument safetyProjectDocument)
            : base(safetyProjectDocument)
        {
            PageInfo = Resources.GetString("PDF_TargetSystem");
        }

        public override void Draw()
        {
            // The frame is drawn first so the text is laid over it.
            DrawFrame();

            XStringFormat format = new XStringFormat()
            {
                LineAlignment = XLineAlignment.Center,
                Alignment = XStringAlignment.Near
            };
            XFont titleFont = new XFont("Arial", 12, XFontStyle.Bold);
            XFont labelFont = new XFont("Arial", 10, XFontStyle.Bold);
            XFont valueFont = new XFont("Arial", 10, XFontStyle.Regular);
            int dataStartX = 175;
            // Integer division turns the frame's top into a line index. Starting two lines further
            // puts the title below the frame top, and each row's y is NEXT_LINE times its line.
            int line = FRAME_Y / NEXT_LINE + 2;

            var tsc = SafetyProjectDocument.TscEdit;
            PdfTCatSysManagerInfos infos = SafetyProjectDocument.PdfTCatSysManagerInfos;
            XmlDocument xmlDoc = infos.GetXmlDocumentByObjectIdRefPdfPage(tsc.TargetSystemObjectId, this);

            // Column 0 holds the label and column 1 the value. The EtherCAT address row reads the
            // parameter named PhysAddr, and the identification row reads an attribute rather than
            // a value.
            string[,] rows =
            {
                { Resources.GetString("PDF_Name_Colon"), tsc.TargetSystemObjectName },
                { Resources.GetString("PDF_Type_Colon"), tsc.TargetSystemSubType },
                { Resources.GetString("PDF_EtherCATparameter_ProductRevision"), infos.GetEtherCatParameterValueByName(xmlDoc, "ProductRevision") },
                { Resources.GetString("PDF_EtherCATparameter_AutoIncAddr"), infos.GetEtherCatParameterValueByName(xmlDoc, "AutoIncAddr") },
                { Resources.GetString("PDF_EtherCATparameter_EtherCATaddr"), infos.GetEtherCatParameterValueByName(xmlDoc, "PhysAddr") },
                { Resources.GetString("PDF_EtherCATparameter_IdentificationValue"), infos.GetEtherCatParameterAttributeByName(xmlDoc, "Identification") },
                { Resources.GetString("PDF_EtherCATparameter_PreviousPort"), infos.GetPreviousPortValueByName(xmlDoc, "PreviousPort") },
            };

            Gfx.DrawString(Resources.GetString("PDF_EtherCATparameter_Title"), titleFont, XBrushes.Black,
                new XRect(parameterX_Left, NEXT_LINE * line, 100, 12), format);
            line++;
            // Both i and line advance per row, so the seven rows follow the title line by line.
            // Labels sit at parameterX_Left and values start at x 175 in a box 300 wide.
            for (int i = 0; i < rows.GetLength(0); i++, line++)
            {
                Gfx.DrawString(rows[i, 0], labelFont, XBrushes.Black, new XRect(parameterX_Left, NEXT_LINE * line, 100, 12), format);
                Gfx.DrawString(rows[i, 1] ?? string.Empty, valueFont, XBrushes.Black, new XRect(dataStartX, NEXT_LINE * line, 300, 12), format);
            }
        }
    }
}
