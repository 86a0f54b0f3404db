#pragma warning disable 1591 // disable warning C1591 'Missing XML comment for publicly visible type or member'

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    /// <summary>
    /// Multi-binding converter colouring a manual alias-device link: broken when the alias device
    /// is gone, safe-valid for safety alias devices and standard-valid for all others.
    /// </summary>
    public class AliasDeviceManualLinkToStatusSolidColorBrushConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Implementation

        private static int ExpectedParameters = 3;
        private static string ExceptionMessage = "AliasDeviceManualLinkToStatusSolidColorBrushConverter has to bind to an AliasDeviceManualItem, an ICrossFileReferenceUpdateMediator and an object that changes whenever a AliasDevice, SafetyApplication file,... has been renamed (or added or removed).";

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Three bound values are required; the third only triggers re-evaluation after renames
            // and is ignored.
            if (values.Length != ExpectedParameters)
            {
                throw new ArgumentException(ExceptionMessage);
            }

            if (targetType != typeof(Brush))
            {
                return DependencyProperty.UnsetValue;
            }

            ViewModel.AliasDeviceManualItemLink item = null;
            FenteFen.SALDesigner.SafetyApplicationLanguage.ICrossFileReferenceUpdator resolverObject = null;
            List<object> unrecognizedValues = new List<object>();

            // Values are recognised by type in any order; a second item or resolver throws.
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] is ViewModel.AliasDeviceManualItemLink)
                {
                    if (item != null)
                    {
                        throw new Exception("Only one AliasDeviceManualItem is allowed");
                    }

                    item = (ViewModel.AliasDeviceManualItemLink)values[i];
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

            var targetSdsId = item.Parent.SdsId;
            var ad = adDir.GetAliasDevice(targetSdsId);
            if (ad == null)
            {
                // A missing alias device yields the broken background colour rather than the
                // broken brush used by the automatic converter.
                return LinkToColorBrushes.LinkBrokenBackgroundColor;
            }

            // An absent target-system item, an ObjectId of 0 or an empty path means the link is
            // not set, so no colour is applied instead of a broken one.
            var ti = item.Parent.TargetSystemItem;
            if (ti == null)
            {
                return DependencyProperty.UnsetValue;
            }

            if (ti.ObjectId == 0)
            {
                return DependencyProperty.UnsetValue;
            }

            if (string.IsNullOrEmpty(item.Path))
            {
                return DependencyProperty.UnsetValue;
            }

            //Check unobservable part: In contrary to the pure observer metode (like <see cref="AliasDeviceAutomaticLinkToStringConverter.Convert(System.Object[],System.Type,System.Object,System.Globalization.CultureInfo)"/>),
            //the actually more complex processing when the link has a value != null, is not done when the Brush is requested, but at the moment when the link is needed (e.g. when the assignment of the brush to the content property is evaluated).
            //This should be avoided. For that reason we pre-compute the "brush" decission again and create the color out of limited set of well-known solid color brushes.
            if (ad is AliasDeviceHandling.SafetyAliasDevice)
            {
                return LinkToColorBrushes.LinkSafeValidBrush;
            }
            else
            {
                return LinkToColorBrushes.LinkStandardValidBrush;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
