/*
 * Maps each TypeEnum value to its width in bits, with Unknown as 0 and the byte-sized types as 8.
 * Any value not listed, such as a cast integer, throws ArgumentOutOfRangeException.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public static class TypeEnumExtensions
    {
        public static int GetBitSize(this TypeEnum t)
        {
            switch (t)
            {
                case TypeEnum.Unknown: return 0;
                case TypeEnum.BIT: return 1;
                case TypeEnum.BYTE: return 8;
                case TypeEnum.USINT: return 8;
                case TypeEnum.UINT: return 16;
                case TypeEnum.UDINT: return 32;
                case TypeEnum.INT: return 16;
                case TypeEnum.DINT: return 32;
                default: throw new System.ArgumentOutOfRangeException("t");
            }
        }
    }
}
