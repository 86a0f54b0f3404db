/*
 * Typed collection of parameter port wrappers for one printed function block, with all behaviour
 * inherited from PdfShapePortElements.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public class PdfParameterPorts : PdfShapePortElements<PdfParameterPort>
    {
        public PdfParameterPorts(PdfFunctionBlock parent)
            : base(parent)
        {
        }

    }
}
