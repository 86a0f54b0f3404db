/*
 * Lists five group status signals, numbered 0 to 4, each with display text such as RUN/STOP.
 */
using System.ComponentModel;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    /// <summary>
    /// The converter is named by a string, so its type is resolved by name at run time and is not
    /// checked at build.
    /// </summary>
    [TypeConverter("FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter.TwinSAFEGroupAliasVarToStringTypeConverter")]
    enum TwinSAFEGroupAliasVar
    {
        [Description("RUN/STOP")]
        RunStop = 0,                                     
        [Description("ERR Ack")]
        ErrAck = 1,                                   
        [Description("FB ERR")]
        FbErr = 2,                                    
        [Description("COM ERR")]
        ComErr = 3,                                  
        [Description("OUT ERR")]
        OutErr = 4                           
    }
}
