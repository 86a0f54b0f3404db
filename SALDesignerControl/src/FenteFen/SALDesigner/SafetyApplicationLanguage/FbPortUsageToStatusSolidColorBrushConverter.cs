/*
 * Picks the background brush for a function block port entry in the colour-coded mapping table.
 * The two bound values are matched by type, not by position: one a FunctionBlockPort, one an
 * ICrossFileReferenceUpdator. A port that is missing, deleted or in a store that is absent or
 * mid-serialization gets the broken brush. A port whose SafetyApplication returns false from
 * IsFileExtensionSalCallback gets the normal brush at once; otherwise the updater and its
 * ApplicationLanguageHandler must both be present. The converter works one way only.
 */
using Microsoft.VisualStudio.Modeling;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    public class FbPortUsageToStatusSolidColorBrushConverter : IMultiValueConverter
    {
        /// <summary>
        /// Number of bound values Convert accepts; any other count leaves the target unset.
        /// </summary>
        static int ExpectedParameters = 2;

        /// <summary>
        /// Takes the GPF and FB Module of a related FbPort
        /// and colours either according to valid or invalid 
        /// (e.g. not existing FbPort within SafetyApplication)
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>Corresponding colour brush or unset</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length != ExpectedParameters)
            {
                return DependencyProperty.UnsetValue;
            }

            // Only Brush targets are served; other target types get UnsetValue.
            if (targetType != typeof(Brush))
            {
                return DependencyProperty.UnsetValue;
            }

            ICrossFileReferenceUpdator crossFileReferenceUpdator = values.FirstOrDefault(v => v is ICrossFileReferenceUpdator) as ICrossFileReferenceUpdator;
            FunctionBlockPort functionBlockPort = values.FirstOrDefault(v => v is FunctionBlockPort) as FunctionBlockPort;

            bool isBroken = false;
            // Any of these conditions marks the entry broken, and the checks below are skipped.
            if (functionBlockPort == null || functionBlockPort.IsDeleted || functionBlockPort.IsDeleting || functionBlockPort.Store == null || functionBlockPort.Store.InSerializationTransaction)
            {
                isBroken = true;
            }

            // Example: a live port in an application returning false from
            // IsFileExtensionSalCallback gets FbPortBrush even when no updater was bound.
            if (!isBroken && functionBlockPort.SafetyApplication != null && !functionBlockPort.SafetyApplication.IsFileExtensionSalCallback())
            {
                return FbPortUsageColorBrushes.FbPortBrush;
            }

            if (!isBroken)
            {
                // For the remaining ports, a missing updater or handler is enough to show the
                // broken brush.
                if (crossFileReferenceUpdator == null ||crossFileReferenceUpdator.ApplicationLanguageHandler == null)
                {
                    isBroken = true;
                }
            }

            if (isBroken)
            {
                return FbPortUsageColorBrushes.BrokenBrush;
            }

            return FbPortUsageColorBrushes.FbPortBrush;

        }

        /// <summary>
        /// Only one-way binding is supported.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
