/*
 * Produces the text of a manual alias-device link cell from a three-value multi-binding. Convert
 * matches the values by type into the link item and the resolver. It then checks that the alias
 * device addressed by the parent's SdsId still exists and that the parent's target system item has
 * a non-zero ObjectId, and returns the item's Path. A missing alias device yields a localized
 * error text, and every other incomplete state yields UnsetValue. GetLinkedToText condenses a list
 * of link paths into one short comma-separated line.
 */
#pragma warning disable 1591 // disable warning C1591 'Missing XML comment for publicly visible type or member'

using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
    public class AliasDeviceManualLinkToStringConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Implementation

        private static int ExpectedParameters = 3;
        private static string ExceptionMessage = "AliasDeviceManualLinkToStringConverter has to bind to an AliasDeviceManualItem, an ICrossFileReferenceUpdateMediator and an object that changes whenever a AliasDevice, SafetyApplication file,... has been renamed (or added or removed).";
        private static string MissingAliasDevice = TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Error_AliasDeviceDoesNotExistAnymore;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The count is checked first, so a wrong number of values throws regardless of the
            // target type.
            if (values.Length != ExpectedParameters)
            {
                throw new ArgumentException(ExceptionMessage);
            }

            if (targetType != typeof(string))
            {
                return DependencyProperty.UnsetValue;
            }

            ViewModel.AliasDeviceManualItemLink item = null;
            FenteFen.SALDesigner.SafetyApplicationLanguage.ICrossFileReferenceUpdator resolverObject = null;
            List<object> unrecognizedValues = new List<object>();

            // Values are matched by runtime type in any order; a second link item or resolver
            // throws, and other values do not affect the result.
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

            // The alias device is checked before the target system item, so a deleted device is
            // reported by text even when the target is also gone.
            var targetSdsId = item.Parent.SdsId;
            var ad = adDir.GetAliasDevice(targetSdsId);
            if (ad == null)
            {
                return MissingAliasDevice;
            }

            // A missing target system item, or one with ObjectId 0, counts as not yet linked, so
            // no text is shown.
            var ti = item.Parent.TargetSystemItem;
            if (ti == null)
            {
                return DependencyProperty.UnsetValue;
            }

            if (ti.ObjectId == 0)
            {
                return DependencyProperty.UnsetValue;
            }

            // An empty Path gives UnsetValue rather than an empty string, so the binding's
            // fallback applies.
            if (string.IsNullOrEmpty(item.Path))
            {
                return DependencyProperty.UnsetValue;
            }
            else
            {
                return item.Path;
            }
        }

        /// <summary>
        /// A null or empty list gives an empty string. Otherwise blank entries are ignored when
        /// counting, a lone non-blank entry is returned whole, and with more entries only the last
        /// segment of each path after splitting on '^' and tab is kept, joined by comma and space.
        /// </summary>
        private string GetLinkedToText(List<string> linkedToPaths)
        {
            if (linkedToPaths == null || linkedToPaths.Count == 0)
            {
                return string.Empty;
            }

            // A single entry is returned as it is, without the blank filter or the segment split
            // below.
            if (linkedToPaths.Count == 1)
            {
                return linkedToPaths[0];
            }

            // Where is evaluated lazily, so each Count() and First() call scans the list again.
            var filteredPaths = linkedToPaths.Where(p => !string.IsNullOrWhiteSpace(p));
            if (filteredPaths.Count() == 0)
            {
                return string.Empty;
            }

            if (filteredPaths.Count() == 1)
            {
                return filteredPaths.First();
            }

            var result = new StringBuilder();
            bool appendVirgule = false;

            // The loop walks the unfiltered list, and entries whose split yields no segments, such
            // as an empty string, are skipped without adding a separator. For example, "Dev^Ch1",
            // "", and "X" tab "Y" give "Ch1, Y".
            foreach (var linkedToPath in linkedToPaths)
            {
                var pathSegments = linkedToPath.Split(new char[] { '^', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (pathSegments.Length == 0)
                {
                    continue;
                }

                if (appendVirgule)
                {
                    result.Append(", ");
                }

                result.Append(pathSegments.Last());
                appendVirgule = true;
            }

            return result.ToString();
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
