using PdfSharp.Drawing;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// First page of the documentation: the frame with the project name as page info, and the
    /// project name, target system, editor and documentation date in the middle of the sheet.
    /// </summary>
    public class TitlePage : PdfPageBase
    {
        public TitlePage(SafetyProjectDocument safetyProjectDocument)
            : base(safetyProjectDocument)
        {
            PageInfo = SafetyProjectDocument.DocumentationSetting.ProjectName;
        }

        public override void Draw()
        {
            DrawFrame();

            XStringFormat format = new XStringFormat()
            {
                LineAlignment = XLineAlignment.Center,
                Alignment = XStringAlignment.Center
            };
            var setting = SafetyProjectDocument.DocumentationSetting;

            Gfx.DrawString(setting.ProjectName ?? string.Empty, new XFont("Arial", 28, XFontStyle.Bold), XBrushes.Black,
                new XRect(FRAME_X, 200, PAGE_W - 2 * FRAME_X, 40), format);

            // One line each below the name: label and value, in the order of the page frame's fields.
            XFont font = new XFont("Arial", 14, XFontStyle.Regular);
            string[] lines =
            {
                Resources.GetString("PDF_TargetSystem") + ": " + SafetyProjectDocument.TscEdit.TargetSystemSubType,
                Resources.GetString("PDF_Editor") + ": " + setting.DocuEditor,
                Resources.GetString("PDF_Date") + ": " + setting.DocuDate.ToString("yyyy-MM-dd"),
            };
            for (int i = 0; i < lines.Length; i++)
            {
                Gfx.DrawString(lines[i], font, XBrushes.Black, new XRect(FRAME_X, 270 + i * 2 * NEXT_LINE, PAGE_W - 2 * FRAME_X, 20), format);
            }
        }
    }
}
