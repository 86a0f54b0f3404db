/*
 * Collection of one function block's PDF in-ports, whose parent is that PdfFunctionBlock.
 */
using PdfSharp.Drawing;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public class PdfInPorts : PdfShapePortElements<PdfInPort>
    {
        #region Constructor

        public PdfInPorts(PdfFunctionBlock parent)
            : base(parent)
        {
        }

        #endregion
    }
}
