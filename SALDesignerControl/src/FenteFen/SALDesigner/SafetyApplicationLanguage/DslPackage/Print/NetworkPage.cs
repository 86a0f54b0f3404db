using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    /// <summary>
    /// network pdf file create
    /// </summary>
    public class NetworkPage : PdfPageBase
    {
        #region construction function

        /// <summary>
        /// construction function
        /// </summary>
        /// <param name="safetyProjectDocument"></param>
        public NetworkPage(SafetyProjectDocument safetyProjectDocument, string networkName)
            : base(safetyProjectDocument)
        {
            // The page caption is the localised network label followed by the network name.
            PageInfo = Resources.GetString("PDF_Network") + " " + networkName;
        }

        #endregion

        #region override funciton
        /// <summary>
        /// draw pdf content
        /// </summary>
        public override void Draw()
        {
            // 以网络说明为框绘制外框
            DrawFrame();
        }
        #endregion
    }
}
