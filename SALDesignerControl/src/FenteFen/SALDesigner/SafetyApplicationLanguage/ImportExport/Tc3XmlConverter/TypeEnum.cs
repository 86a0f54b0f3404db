/*
 * Data type codes from BIT at 1 to DINT at 7, with Unknown at 0.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public enum TypeEnum : int
    {
        Unknown = 0,
        BIT= 1,
        BYTE= 2,
        USINT= 3,
        UINT= 4,
        INT= 5,
        UDINT= 6,
        DINT= 7
    }

}
