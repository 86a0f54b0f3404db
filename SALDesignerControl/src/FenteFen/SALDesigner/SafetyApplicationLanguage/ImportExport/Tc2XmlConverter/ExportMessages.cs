/*
 * Turns export problems into localized error entries in a ConversionMessages collection. Each
 * method fills an ErrorLists resource string with its arguments through String.Format and then
 * makes one AddMessage call with ConversionMessageKind.Error. The methods that take an object also
 * pass that object's runtime type name as a separate argument to AddMessage. The others pass only
 * the text. The class keeps no state, so the methods can be called in any order and from any
 * export step.
 */
using System;
using System.Text;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.ImportExport.Tc2XmlConverter
{
    public static class ExportMessages
    {
        public static void NotSupportedVersionNumber(ConversionMessages result, object obj, Version fileVersion)
        {
            // ToString(1) keeps only the major component, so a file version of 2.3 appears in the
            // text as "2".
            string message	= String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlExportMessages_NotSupportedVersionNumber,
				obj.GetType().Name,
				fileVersion.ToString(1));

            // obj must not be null, because GetType is called on it both here and when the text is
            // built.
            result.AddMessage(ConversionMessageKind.Error, obj.GetType().Name, message);
        }

        public static void MissingNonOptionalSetting(ConversionMessages result, object obj, string settingName)
        {
            // settingName fills the first placeholder and the type name the second, so this order
            // must match the resource text.
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GeneralString_MissingNonOptionalSetting,
				settingName,
				obj.GetType().Name);

            result.AddMessage(ConversionMessageKind.Error, obj.GetType().Name, message);
        }

        /// <summary>
        /// This overload is for when only one endpoint is known; it picks a resource with a single
        /// placeholder.
        /// </summary>
        public static void LinkCreationFailed(ConversionMessages result, string endPointA)
        {
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlExportMessages_LinkCreationFailedEndPointA,
				endPointA);

            result.AddMessage(ConversionMessageKind.Error, message);
        }

        /// <summary>
        /// This overload is for when both endpoints are known; it uses a different resource with
        /// two placeholders, in A then B order.
        /// </summary>
        public static void LinkCreationFailed(ConversionMessages result, string endPointA, string endPointB)
        {
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlExportMessages_LinkCreationFailedEndPointAB,
				endPointA,
				endPointB);

            result.AddMessage(ConversionMessageKind.Error, message);
        }

        public static void ParentIdMissing(ConversionMessages result, string ioName)
        {
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlExportMessages_ParentIdMissing,
				ioName);

            result.AddMessage(ConversionMessageKind.Error, message);
        }

        public static void SlotIdMissing(ConversionMessages result, string ioName)
        {
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlExportMessages_SlotIdMissing,
				ioName);

            result.AddMessage(ConversionMessageKind.Error, message);
        }

        public static void UnsupportedAliasDeviceType(ConversionMessages result, Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDeviceType aliasDeviceType)
        {
            // String.Format puts aliasDeviceType into the text through its own ToString.
            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlExportMessages_UnsupportedAliasDeviceType,
				aliasDeviceType);

            result.AddMessage(ConversionMessageKind.Error, message);
        }

        public static void UnsupportedGroupPort(ConversionMessages result, TwinSAFEGroupAliasPortType groupPortType, string groupName)
        {
            // The port type is turned into display text with the current UI culture, so the port
            // name follows the user interface language rather than the formatting culture.
            string portName = TwinSAFEGroupAliasPortTypeToStringConverter.Convert(groupPortType, System.Globalization.CultureInfo.CurrentUICulture);

            string message = String.Format(
				Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlExportMessages_UnsupportedGroupPort,
                portName, groupName);

            result.AddMessage
            (
                ConversionMessageKind.Error,
                message
            );
        }

		public static void UnsupportedGvl(ConversionMessages result)
		{
			// This message has no arguments, so the resource text is used as is without going
			// through String.Format.
			string message = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.Tc2XmlExportMessages_UnsupportedGvl;

			result.AddMessage
			(
				ConversionMessageKind.Error,
				message
			);
		}
    }
}
