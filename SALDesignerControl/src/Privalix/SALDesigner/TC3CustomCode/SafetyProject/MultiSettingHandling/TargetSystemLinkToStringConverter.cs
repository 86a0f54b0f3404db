using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System.Windows;
using System.Windows.Data;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using System.Collections.Generic;
using ViewModel = Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    /// <summary>
	/// Converter that provides the display text of a target system link.
	/// </summary>
    public class TargetSystemLinkToStringConverter : IMultiValueConverter
    {
        /// <summary>
        /// The expected parameters count, used to check converter usage.
        /// </summary>
        private static int ExpectedParameters = 3;

        /// <summary>
        /// Error text in case converter is used incorrectly.
        /// </summary>
        private static string ExceptionMessage = "TargetSystemLinkToStringConverter has to bind to a TargetSystemItem, an ICrossFileReferenceUpdateMediator and an object that changes whenever a AliasDevice, SafetyApplication file,... has been renamed (or added or removed).";

		/// <summary>
		/// Text for missing device.
		/// </summary>
        private static string MissingPhysicalDevice = Resources.Error_PhysicalDeviceDoesNotExistAnymore;

		/// <summary>
		/// Text for a target system type that does not match the configured one.
		/// </summary>
        private static string TargetSystemSubTypeMisMatch = Resources.Error_TargetSystemTypeDoesNotMatchConfiguredOne;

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
            // The binding must supply exactly three values: the link, an
            // ICrossFileReferenceUpdator and a change trigger. Any other count is a setup error
            // and throws.
            if (values.Length != ExpectedParameters)
            {
                throw new ArgumentException(ExceptionMessage);
            }

            if (targetType != typeof(String))
            {
                // Only string targets are served; for any other target type the binding falls back
                // to its own value.
                return DependencyProperty.UnsetValue;
            }

            ViewModel.TargetSystemItemLink targetSystemItem = null;
            ICrossFileReferenceUpdator updator = null;
            List<object> aliasDeviceUpdators = new List<object>();

            // The values are sorted by type, not by position, so the binding order does not
            // matter. A second link or updator throws. All other values land in
            // aliasDeviceUpdators, which this method never reads again; they only serve to trigger
            // a re-evaluation.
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

            AliasDeviceDirectory safetyDirectory = updator?.AliasDeviceDirectory;
            if ((safetyDirectory == null) || (targetSystemItem == null))
            {
                return DependencyProperty.UnsetValue;
            }

            /// Object Id update.
            if (targetSystemItem.ObjectId <= 0)
            {
                // A link without an object id shows no text at all, rather than the broken-link
                // text.
                return DependencyProperty.UnsetValue;
            }

            TargetSystemConfig targetSystem = safetyDirectory.SafetyProjectNode?.TargetSystemHandler?.StoredTargetSystemConfig;
            if (targetSystem == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // For MsId 1, an unlinked stored target system leaves the cell without a value instead
            // of reporting a mismatch.
            if ((targetSystemItem.Parent.MsId == 1) && (targetSystem.TargetSystemObjectId < 1))
            {
                return DependencyProperty.UnsetValue;
            }

            /// Subtype check.
            if (targetSystem.TargetSystemSubType != targetSystemItem.Parent.SubType)
            {
                // A subtype mismatch is checked before the display text, so the mismatch message
                // wins even when a display text exists.
                return TargetSystemSubTypeMisMatch;
            }

            /// Check broken links text.
            if (string.IsNullOrEmpty(targetSystemItem.DisplayText))
            {
                // An empty display text is taken to mean the linked physical device no longer
                // exists.
                return MissingPhysicalDevice;
            }

            return targetSystemItem.DisplayText;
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
            throw new NotSupportedException();
        }
    }
}
