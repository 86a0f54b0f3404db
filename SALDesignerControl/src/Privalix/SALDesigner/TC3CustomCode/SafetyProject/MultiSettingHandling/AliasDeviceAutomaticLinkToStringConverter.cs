/*
 * Produces the text of an automatic alias-device link cell, making the same decisions as
 * AliasDeviceAutomaticLinkToStatusSolidColorBrushConverter, where a broken brush there corresponds
 * to an error text here. The three bound values are matched by type into the link item and the
 * resolver, and the alias device is looked up by the parent's SdsId. When the link resolves, the
 * item's DisplayText is returned. Missing devices or targets yield localized error strings, and
 * unlinked items yield UnsetValue.
 */
#pragma warning disable 1591 // disable warning C1591 'Missing XML comment for publicly visible type or member'

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    public class AliasDeviceAutomaticLinkToStringConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Implementation

        private static int ExpectedParameters = 3;
        private static string ExceptionMessage = "AliasDeviceAutomaticLinkToStringConverter has to bind to an AliasDeviceAutomaticItem, an ICrossFileReferenceUpdateMediator and an object that changes whenever a AliasDevice, SafetyApplication file,... has been renamed (or added or removed).";
        /// <summary>
        /// These localized messages are read once when the class is first used, so a later change
        /// of UI culture does not refresh them, and the culture argument of Convert is not
        /// consulted.
        /// </summary>
        private static string MissingPhysicalDevice = TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Error_PhysicalDeviceDoesNotExistAnymore;
        private static string MissingAliasDevice = TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Error_AliasDeviceDoesNotExistAnymore;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != ExpectedParameters)
            {
                throw new ArgumentException(ExceptionMessage);
            }

            // Only string targets are served; other target types give UnsetValue.
            if (targetType != typeof(string))
            {
                return DependencyProperty.UnsetValue;
            }

            ViewModel.AliasDeviceAutomaticItemLink item = null;
            FenteFen.SALDesigner.SafetyApplicationLanguage.ICrossFileReferenceUpdator resolverObject = null;
            List<object> unrecognizedValues = new List<object>();

            // Matching is by runtime type, so the order of values in the binding does not matter,
            // and a duplicate of either type throws.
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] is ViewModel.AliasDeviceAutomaticItemLink)
                {
                    if (item != null)
                    {
                        throw new Exception("Only one AliasDeviceAutomaticItem is allowed");
                    }

                    item = (ViewModel.AliasDeviceAutomaticItemLink)values[i];
                    continue;
                }

                if (values[i] is FenteFen.SALDesigner.SafetyApplicationLanguage.ICrossFileReferenceUpdator)
                {
                    if (resolverObject != null)
                    {
                        throw new ArgumentException("Only one resolver object provider is allowed");
                    }

                    resolverObject = (FenteFen.SALDesigner.SafetyApplicationLanguage.ICrossFileReferenceUpdator)values[i];
                    continue;
                }

                unrecognizedValues.Add(values[i]);
            }

            var adDir = resolverObject?.AliasDeviceDirectory;
            if (adDir == null || item == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // For example, if the directory holds no device for the parent's SdsId, the
            // alias-device-missing text is shown in place of the link.
            var targetSdsId = item.Parent.SdsId;
            var ad = adDir.GetAliasDevice(targetSdsId);
            if (ad == null)
            {
                return MissingAliasDevice;
            }

            // Custom FSoE devices key the link by GuidId and show a generic not-available text
            // when DisplayText is empty. Other devices key it by ObjectId and report a missing
            // physical device in the same case.
            if (ad is AliasDeviceHandling.CustomFsoeAliasDevice)
            {
                if (item.GuidId == Guid.Empty)
                {
                    return DependencyProperty.UnsetValue;
                }
                else if (string.IsNullOrEmpty(item.DisplayText))
                {
                    return TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_ValueNotAvailable;
                }
            }
            else
            {
                if (item.ObjectId == 0)
                {
                    return DependencyProperty.UnsetValue;
                }
                else if (string.IsNullOrEmpty(item.DisplayText))
                {
                    return MissingPhysicalDevice;
                }
            }

            // Reached only when an id is set and DisplayText is non-empty.
            return item.DisplayText;
        }

        /// <summary>
        /// One-way only.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
