/*
 * Gives block kinds fixed numeric codes from 11 to 27. Member order differs from code order, and
 * codes 17 to 19 have no member.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    public enum ModRef : uint
    {
        FBAnd  = 13,
        FBConnShutdown = 27,
        FBDecouple = 15,
        FBEdm = 21,
        FBEstop = 11,
        FBMon = 12,
        FBMuting = 22,
        FBOpmode = 16,
        FBOr = 14,
        FBRs = 23,
        FBSr = 24,
        FBTof = 25,
        FBTon = 26,
        FBTwohand = 20,
    }
}
