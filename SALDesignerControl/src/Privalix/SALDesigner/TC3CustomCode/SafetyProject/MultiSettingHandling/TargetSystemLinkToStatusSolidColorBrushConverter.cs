/*
 * Chooses the background brush for a target system link in a WPF multi-binding. The three bound
 * values are sorted by type into one link, one cross-file reference updator and any other values,
 * which are collected but never read. Through the updator's alias device directory the link is
 * checked against the stored target system configuration. Missing data yields
 * DependencyProperty.UnsetValue, while a subtype mismatch or empty display text yields the broken
 * brush. The checks run in the same order as in TargetSystemLinkToStringConverter, so a broken
 * brush appears next to that converter's error text.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using ViewModel = Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    /// <summary>
	/// Converter that provides the status brush of a target system link.
	/// </summary>
    public class TargetSystemLinkToStatusSolidColorBrushConverter : IMultiValueConverter
    {
        /// <summary>
        /// The expected parameters count, used to check converter usage.
        /// </summary>
        private static int ExpectedParameters = 3;

        /// <summary>
        /// Error text in case converter is used incorrectly.
        /// </summary>
        private static string ExceptionMessage = "TargetSystemLinkToStatusSolidColorBrushConverter has to a TargetSystemItem, an ICrossFileReferenceUpdateMediator and an object that changes whenever a AliasDevice, SafetyApplication file,... has been renamed (or added or removed).";

        /// <summary>
        /// Converter's entrypoint of multivalued bindings getting data (usually called from view/input side).
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A wrong count means the binding itself is misconfigured, so this throws instead of
            // returning an unset value.
            if (values.Length != ExpectedParameters)
            {
                throw new ArgumentException(ExceptionMessage);
            }

            // Only a Brush target is served; any other target type gets UnsetValue, so WPF falls
            // back to the property's default.
            if (targetType != typeof(Brush))
            {
                return DependencyProperty.UnsetValue;
            }

            ViewModel.TargetSystemItemLink targetSystemItem = null;
            ICrossFileReferenceUpdator updator = null;
            // Receives every value that is neither a link nor an updator; the list is not read
            // after the loop.
            List<object> aliasDeviceUpdators = new List<object>();

            // Each value is classified by its type, so the order of the bindings does not matter;
            // a second link or a second updator throws.
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] is ViewModel.TargetSystemItemLink)
                {
                    if (targetSystemItem != null)
                    {
                        throw new Exception("Only one TargetSystemItem object is allowed");
                    }

                    targetSystemItem = (ViewModel.TargetSystemItemLink)values[i];
                }
                else if (values[i] is ICrossFileReferenceUpdator)
                {
                    if (updator != null)
                    {
                        throw new ArgumentException("Only one resolver object provider is allowed");
                    }

                    updator = (ICrossFileReferenceUpdator)values[i];
                }
                else
                {
                    aliasDeviceUpdators.Add(values[i]);
                }
            }

            // If no updator was bound, the null-conditional yields a null directory, which the
            // next check turns into UnsetValue.
            AliasDeviceDirectory safetyDirectory = updator?.AliasDeviceDirectory;
            if ((safetyDirectory == null) || (targetSystemItem == null))
            {
                return DependencyProperty.UnsetValue;
            }

            /// Object Id update.
            if (targetSystemItem.ObjectId <= 0)
            {
                // An object id of zero or less means nothing is linked, so no brush is drawn
                // rather than the broken one.
                return DependencyProperty.UnsetValue;
            }

            TargetSystemConfig targetSystem = safetyDirectory.SafetyProjectNode?.TargetSystemHandler?.StoredTargetSystemConfig;
            if (targetSystem == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // When the parent's multi-setting id is 1 and the stored configuration has no object
            // id of 1 or more, no brush is produced.
            if ((targetSystemItem.Parent.MsId == 1) && (targetSystem.TargetSystemObjectId < 1))
            {
                return DependencyProperty.UnsetValue;
            }

            /// Return broken if type doesn't match.
            if (targetSystem.TargetSystemSubType != targetSystemItem.Parent.SubType)
            {
                // For example, a link made under one subtype stays marked as broken after the
                // stored configuration's subtype changes.
                return LinkToColorBrushes.LinkBrokenBrush;
            }

            /// Check broken links text.
            if (string.IsNullOrEmpty(targetSystemItem.DisplayText))
            {
                // Empty display text is the case the string converter reports as a physical device
                // that no longer exists.
                return LinkToColorBrushes.LinkBrokenBrush;
            }

            return LinkToColorBrushes.LinkSafeValidBrush;
        }

        /// <summary>
        /// ConvertBack is not supported.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <exception cref="NotSupportedException"></exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported, since a brush cannot be mapped back to the
            // bound values.
            throw new NotSupportedException();
        }
    }
}
