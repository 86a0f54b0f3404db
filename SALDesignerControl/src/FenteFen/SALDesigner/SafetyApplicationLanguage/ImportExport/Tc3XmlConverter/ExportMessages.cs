/*
 * Static helpers that turn an export problem into an Error entry in a ConversionMessages result.
 * NotSupportedVersionNumber and MissingNonOptionalSetting name the offending object by its runtime
 * type, so an InPort is reported as InPort rather than FBPort, while the other two add a message
 * with no source name.
 */
using System;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc3XmlConverter
{
    public static class ExportMessages
    {
        public static void NotSupportedVersionNumber(ConversionMessages result, object obj, Version version)
        {
            // ToString(2) prints only major and minor, so version 0.18.3 appears as 0.18 in the
            // message.
            string tmp = String.Format("Writing out '{0}' in file format version '{1}' not supported.", obj.GetType().Name, version.ToString(2));
            result.AddMessage(ConversionMessageKind.Error, obj.GetType().Name, tmp);
        }


        public static void MissingNonOptionalSetting(ConversionMessages result, object obj, string settingName)
        {
            string tmp = String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_MissingNonOptionalSetting, settingName, obj.GetType().Name);
            result.AddMessage(ConversionMessageKind.Error, obj.GetType().Name, tmp);
        }


        public static void CriticalExceptionCaught(ConversionMessages result, Exception ex)
        {
            string tmp = String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_CriticalExceptionCaught, ex.Message);
            result.AddMessage(ConversionMessageKind.Error, tmp);
        }


        public static void UnsupportedGvl(ConversionMessages result)
        {
            string tmp = "Exporting this safety project to the selected format is currently not supported, because the export of global variables is not integrated (yet).";
            result.AddMessage(ConversionMessageKind.Error, tmp);
        }
    }
}
