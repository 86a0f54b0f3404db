/*
 * Lists link kinds with the single-bit values 1, 2, 4 and 16, each with display text.
 */
using System.ComponentModel;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    /// <summary>
    /// The converter is named by a string, so its type is resolved by name at run time and is not
    /// checked at build.
    /// </summary>
    [TypeConverter("FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter.KindOfLinkToStringTypeConverter")]
    public enum KindOfLink
    {
        [Description("IO connection")]
        IO_Connection = 1,
        [Description("Standard")]
        Standard = 2,
        [Description("Indicator")]
        Indicator = 4,
        [Description("Lokal")]
        Lokal = 16

    }
}
