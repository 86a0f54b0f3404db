/*
 * Kinds as 32-bit integers: None is 0, Hardware 1, Software 2.
 */
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    public enum TypeEnum : Int32
    {
        None = 0,
        Hardware = 1,
        Software = 2
    }
}
