/*
 * Builds the display text "device.channel (group)" for one group port mapping. It reads a
 * two-value multi-binding that holds a GroupPortMapping and an AliasDeviceDirectory, in either
 * order. The mapping supplies SdsId, one-based channel, function ID, direction and group name. The
 * directory resolves SdsId to an alias device, whose IOs are searched with the same filter the
 * status brush converter uses, so text and colour refer to the same IO. Missing data produces
 * placeholder text, but a binding without any GroupPortMapping throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using System.Windows;
using System.Windows.Data;
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.ViewModel
{
    public class AliasPortToStringConverter : IMultiValueConverter
    {
        private static string ExceptionMessage = "AliasPortToStringConverter has to bind to an AliasPort or TwinSAFEGroupAliasPort and an AliasDeviceDirectory.";
        /// <summary>
        /// Localized text returned when the directory cannot resolve the mapping's SdsId.
        /// </summary>
        private static string MissingAliasDevice = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Error_AliasDeviceDoesNotExistAnymore;
        /// <summary>
        /// Placeholder used for a device or channel name that is blank or cannot be resolved.
        /// </summary>
        private static string MissingName = "???";
        /// <summary>
        /// Returned when the mapping is null or its group name is blank.
        /// </summary>
        private static string AliasPortIsDeleted = "[Alias Port was already removed]";

        #region IMultiValueConverter

        /// <summary>
        /// Unlike the brush converter, this reads the port first. A blank group name therefore
        /// reports the port as removed before the directory is even looked at.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 2) { throw new ArgumentException(ExceptionMessage); }
            if (targetType != typeof(string)) { throw new NotSupportedException(string.Format("targetType='{0}' is not supported", targetType.Name)); }

            // Get values from the bound object
            int sdsId;
            string groupName;
            int channelOffset;
            int functionId;
            Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoDirection direction;

            if (values[0] is GroupPortMapping || values[1] is GroupPortMapping)
            {
                GroupPortMapping GroupAliasPort = (values[0] as GroupPortMapping) ?? (values[1] as GroupPortMapping);
                // check if the item was deleted
                if (GroupAliasPort == null || string.IsNullOrWhiteSpace(GroupAliasPort.GroupName))
                {
                    return AliasPortIsDeleted;
                }
                groupName = GroupAliasPort.GroupName;

                // Get the values
                sdsId = GroupAliasPort.SdsId;
                channelOffset = GroupAliasPort.ChannelId;
                functionId = GroupAliasPort.FunctionId;
                // Only the exact text "In" gives In; any other text, null included, becomes Out.
                direction = (GroupAliasPort.Direction == "In" ? Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoDirection.In : Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoDirection.Out);
            }
            else { throw new ArgumentException(ExceptionMessage); }

            // Get the alias device
            Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDeviceDirectory aliasDeviceDirectory = null;
            if (values[0] is Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDeviceDirectory)
            {
                aliasDeviceDirectory = (values[0] as Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDeviceDirectory);
            }
            else if (values[1] is Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDeviceDirectory)
            {
                aliasDeviceDirectory = (values[1] as Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDeviceDirectory);
            }
            else
            {
                // Without a directory, raw numbers replace the names. Example: SdsId 5, channel 3
                // and group "G1" give "5.3 (G1)".
                return string.Format("{0}.{1} ({2})", sdsId, channelOffset, groupName);
            }

            Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDevice aliasDevice = aliasDeviceDirectory.GetAliasDevice(sdsId);

            // An unresolved device returns only the localized message, without the channel or
            // group part.
            if (aliasDevice == null)
            {
                return MissingAliasDevice;
            }

            // Get the alias device name
            string deviceName = MissingName;
            // A device with a blank name still produces text, with "???" in the device position.
            if (!String.IsNullOrWhiteSpace(aliasDevice.Name)) { deviceName = aliasDevice.Name; }

            // Uses the same IO filter as the brush converter: a standard or safety flag, the same
            // direction, BitOffsData + 1 equal to the stored channel, and FunctionId 0 as a
            // wildcard.
            List<Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IAliasDeviceIO> ios = aliasDevice.IOs
                .Where(item =>
                    (item.SafetyType & (Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoSafetyType.Standard | Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoSafetyType.SafetySil1 | Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoSafetyType.SafetySil2 | Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoSafetyType.SafetySil3 | Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoSafetyType.SafetyCustom)) != 0
                    && (item.Direction == direction)
                    && (item.BitOffsData + 1 == channelOffset)
                    && (functionId == 0 || functionId == item.FunctionId))
                .ToList();

            string channelName = MissingName;
            // Zero or several matches, or a nameless match, keep the "???" placeholder instead of
            // picking one IO.
            if (ios.Count == 1 && !string.IsNullOrWhiteSpace(ios[0].Name)) { channelName = ios[0].Name; }

            if (string.IsNullOrWhiteSpace(groupName)) { groupName = "???"; }

            // Example: device "D" with matching IO "X" in group "G1" gives "D.X (G1)".
            return string.Format("{0}.{1} ({2})", deviceName, channelName, groupName);
        }

        /// <summary>
        /// Conversion is one-way; converting text back throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion IMultiValueConverter
    }
}
