/*
 * Holds the display type names of function blocks as text. The constants use the same member names
 * as the numeric ModRef codes. Several of the names contain spaces or mixed case, so any matching
 * against them must use the exact text.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    public static class Tc2XmlFBType
    {
        public const string FBAnd = "AND";
        public const string FBConnShutdown = "Connection Shutdown";
        public const string FBDecouple = "DECOUPLER";
        public const string FBEdm = "EDM";
        public const string FBEstop = "Emergency Stop";
        public const string FBMon = "Machine Monitoring";
        public const string FBMuting = "Muting";
        public const string FBOpmode = "Operation Mode";
        public const string FBOr = "OR";
        public const string FBRs = "RS";
        public const string FBSr = "SR";
        public const string FBTof = "TOF";
        public const string FBTon = "TON";
        public const string FBTwohand = "Two Hand";
    }
}
