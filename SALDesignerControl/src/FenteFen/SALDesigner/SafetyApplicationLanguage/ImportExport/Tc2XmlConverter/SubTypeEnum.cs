/*
 * Numbers device subtypes as 32-bit integers: SafetyPLC is -1, None is 0, and the remaining
 * subtypes run from 1 to 6.
 */
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    public enum SubTypeEnum : Int32
    {
        SafetyPLC = -1,
        None = 0,
        EL6900 = 1,
        EL6930 = 2,
        EL6910 = 3,
        EK1960 = 4,
        EJ6910 = 5,
        AX891x = 6
    }
}
