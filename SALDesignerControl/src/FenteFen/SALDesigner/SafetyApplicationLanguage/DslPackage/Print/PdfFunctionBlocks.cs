/*
 * Collection of the PDF function blocks in one network, whose parent is that PdfNetwork.
 */
using PdfSharp.Drawing;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public class PdfFunctionBlocks : PdfShapeElements<PdfFunctionBlock>
    {
        #region Constructor

        public PdfFunctionBlocks(PdfNetwork parent)
            : base(parent)
        {
        }

        #endregion
    }
}
