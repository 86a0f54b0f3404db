/*
 * Picks the background brush for one group port mapping. It reads a two-value multi-binding that
 * holds an AliasDeviceDirectory and a GroupPortMapping, in either order. The mapping's SdsId
 * resolves to an alias device, and that device's IOs are searched for exactly one named IO with
 * the mapping's direction, one-based channel and function ID. A match with a safety flag gives the
 * yellow brush and any other match the white one. Every failed lookup gives the salmon
 * BrokenBrush.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using System.Windows;
using System.Windows.Data;
using System.Windows.Media;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.ViewModel
{
    public class AliasPortToStatusSolidColorBrushConverter : IMultiValueConverter
    {
        private static string ExceptionMessage = "AliasPortToStringConverter has to bind to an AliasPort or TwinSAFEGroupAliasPort and an AliasDeviceDirectory.";
        /// <summary>
        /// These static brushes are shared, so every converter instance and binding receives the
        /// same Brush objects.
        /// </summary>
        public static Brush SafeIoBrush = new SolidColorBrush(Color.FromArgb(255, 250, 255, 110));
        public static Brush BrokenBrush = new SolidColorBrush(Color.FromArgb(255, 255, 160, 122));
        public static Brush StrdIoBrush = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));

        #region IMultiValueConverter

        /// <summary>
        /// Values must hold exactly two entries, and the target must be Brush. The directory is
        /// checked before the port. Without a directory the result is null, whatever the other
        /// value is. With a directory but no GroupPortMapping, an ArgumentException is thrown.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 2) { throw new ArgumentException(ExceptionMessage); }
            if (targetType != typeof(Brush)) { throw new NotSupportedException(string.Format("targetType='{0}' is not supported", targetType.Name)); }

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
                return null; // missing or incorrect user input --> return Brush: No change, default one is used.
            }

            int sdsId;
            Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoDirection direction = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoDirection.In;
            int channelOffset;
            int functionId;
            if (values[0] is GroupPortMapping || values[1] is GroupPortMapping)
            {
                GroupPortMapping GroupAliasPort = (values[0] as GroupPortMapping) ?? (values[1] as GroupPortMapping);
                if (GroupAliasPort == null) { return BrokenBrush; }

                // Get the values
                sdsId = GroupAliasPort.SdsId;
                channelOffset = GroupAliasPort.ChannelId;
                functionId = GroupAliasPort.FunctionId;
                // Only the exact text "In" gives In; any other Direction text, null included, is
                // treated as Out.
                direction = (GroupAliasPort.Direction == "In" ? Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoDirection.In : Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoDirection.Out);
            }
            else { throw new ArgumentException(ExceptionMessage); }

            // An SdsId that the directory cannot resolve marks the port as broken.
            Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDevice aliasDevice = aliasDeviceDirectory.GetAliasDevice(sdsId);

            if (aliasDevice == null)
            {
                return BrokenBrush;
            }

            // Keeps IOs that have a standard or safety type flag and the same direction, and whose
            // zero-based BitOffsData plus one equals the stored channel. A FunctionId of 0 matches
            // any function. Example: ChannelId 3 with FunctionId 0 matches an IO with BitOffsData
            // 2, whatever its own FunctionId.
            List<Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IAliasDeviceIO> ios = aliasDevice.IOs
                .Where(item =>
                    (item.SafetyType & (Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoSafetyType.Standard | Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoSafetyType.SafetySil1 | Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoSafetyType.SafetySil2 | Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoSafetyType.SafetySil3 | Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoSafetyType.SafetyCustom)) != 0
                    && (item.Direction == direction)
                    && (item.BitOffsData + 1 == channelOffset)
                    && (functionId == 0 || functionId == item.FunctionId))
                .ToList();

            // No match, several matches, or a single match with a blank name all count as broken,
            // because the mapping cannot be tied to one named IO.
            if (ios.Count != 1 || String.IsNullOrWhiteSpace(ios[0].Name))
            {
                return BrokenBrush;
            }

            // Any SafetyAny bit on the matched IO selects the safety colour; otherwise the IO is
            // shown as standard.
            if ((ios[0].SafetyType & Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.IoSafetyType.SafetyAny) != 0)
            {
                return SafeIoBrush;
            }
            else { return StrdIoBrush; }
        }

        /// <summary>
        /// Conversion is one-way; converting a brush back throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion // IMultiValueConverter
    }
}
