/*
 * Picks the status brush for an automatic alias-device link cell from a WPF multi-binding of three
 * values. Convert sorts the bound values by runtime type into the link item and the cross-file
 * reference resolver. It looks up the alias device by the parent's SdsId in the resolver's
 * directory and maps the outcome to one of the shared LinkToColorBrushes: broken when the device
 * or the display text is missing, safe-valid otherwise. Unlinked items and bindings that are not
 * ready return DependencyProperty.UnsetValue so the binding falls back, and ConvertBack is not
 * supported.
 */
#pragma warning disable 1591 // disable warning C1591 'Missing XML comment for publicly visible type or member'

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    public class AliasDeviceAutomaticLinkToStatusSolidColorBrushConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Implementation

        private static int ExpectedParameters = 3;
        private static string ExceptionMessage = "AliasDeviceAutomaticLinkToStatusSolidColorBrushConverter has to bind to an AliasDeviceAutomaticItem, an ICrossFileReferenceUpdateMediator and an object that changes whenever a AliasDevice, SafetyApplication file,... has been renamed (or added or removed).";

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The count is checked before anything else, so a wrong number of bound values throws
            // even when the target type is not a Brush.
            if (values.Length != ExpectedParameters)
            {
                throw new ArgumentException(ExceptionMessage);
            }

            // Only a Brush target is served; any other target type yields UnsetValue rather than
            // an exception.
            if (targetType != typeof(Brush))
            {
                return DependencyProperty.UnsetValue;
            }

            ViewModel.AliasDeviceAutomaticItemLink item = null;
            FenteFen.SALDesigner.SafetyApplicationLanguage.ICrossFileReferenceUpdator resolverObject = null;
            List<object> unrecognizedValues = new List<object>();

            // Values are matched by type, not by position, so the binding may list them in any
            // order. A second value of either type throws, and values of neither type are set
            // aside without affecting the result.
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

            // A missing resolver, a resolver without an alias-device directory, or a missing link
            // item means there is nothing to check yet, so no colour is shown rather than a broken
            // state.
            var adDir = resolverObject?.AliasDeviceDirectory;
            if (adDir == null || item == null)
            {
                return DependencyProperty.UnsetValue;
            }

            var targetSdsId = item.Parent.SdsId;
            var ad = adDir.GetAliasDevice(targetSdsId);
            if (ad == null)
            {
                return LinkToColorBrushes.LinkBrokenBrush;
            }

            // Custom FSoE alias devices identify the link by GuidId and other devices by ObjectId.
            // An empty Guid or an ObjectId of 0 means no link is set and gives no colour, while a
            // set id with empty DisplayText means the target was not resolved and is shown as
            // broken.
            if (ad is AliasDeviceHandling.CustomFsoeAliasDevice)
            {
                if (item.GuidId == Guid.Empty)
                {
                    return DependencyProperty.UnsetValue;
                }
                else if (string.IsNullOrEmpty(item.DisplayText))
                {
                    return LinkToColorBrushes.LinkBrokenBrush;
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
                    return LinkToColorBrushes.LinkBrokenBrush;
                }
            }

            //Check unobservable part: In contrary to the pure observer metode (like <see cref="AliasDeviceAutomaticLinkToStringConverter.Convert(System.Object[],System.Type,System.Object,System.Globalization.CultureInfo)"/>),
            //the actually more complex processing when the link has a value != null, is not done when the Brush is requested, but at the moment when the link is needed (e.g. when the assignment of the brush to the content property is evaluated).
            //This should be avoided. For that reason we pre-compute the "brush" decission again and create the color out of limited set of well-known solid color brushes.
            return LinkToColorBrushes.LinkSafeValidBrush;
        }

        /// <summary>
        /// Only one-way binding is supported.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
