/*
 * Numbers restore-link record kinds from 0 to 6 as 32-bit integers.
 */
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    public enum RestoreLinksTypeEnum : Int32
    {
        Safety = 0,
        Standard = 1,
        External = 2,
        DeviceInfo = 3,
        GroupInfo = 4,
        FBInfo = 5,
        ConnectionInfo = 6
    }
}
