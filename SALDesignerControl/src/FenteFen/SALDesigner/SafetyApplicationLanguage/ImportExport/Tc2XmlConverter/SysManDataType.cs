/*
 * Gives data type codes in which some names share a value: BIT and BOOL are both 1, and BYTE
 * equals UINT at 5. Turning such a value back into text cannot tell these names apart.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    enum SysManDataType : int
    {
        BIT = 1,
        BOOL = 1,
        SINT = 2,
        USINT = 3,
        INT = 4,
        UINT = 5,
        DINT = 6,
        UDINT = 7,
        LINT = 8,
        ULINT = 9,
        REAL = 10,
        LREAL = 11,
        BYTE = 5,
        WORD = 12,
        DWORD = 13,
    }
}
