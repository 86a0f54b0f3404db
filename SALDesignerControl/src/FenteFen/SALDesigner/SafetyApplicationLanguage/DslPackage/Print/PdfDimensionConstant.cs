/*
 * Fixes the diagram size at 690 by 330 at 96 dpi, with an aspect value of 2.4.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
    public static class PdfDimensionConstant
    {
        public const double DiagramWidth = 690;
        public const double DiagramHeight = 330;
        public const double Dpi = 96;
        public const double Aspect = 2.4;
    }
}
