/*
 * Typed collection of output port wrappers for one printed function block, with all behaviour
 * inherited from PdfShapePortElements.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public class PdfOutPorts : PdfShapePortElements<PdfOutPort>
    {
        public PdfOutPorts(PdfFunctionBlock parent)
            : base(parent)
        {
        }

    }
}
