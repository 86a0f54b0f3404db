/*
 * Chooses the status brush for a group port usage from a two-value multibinding that holds the
 * port and a cross-file reference resolver, each found by type in any order. The port gets
 * GroupPortBrush only when it is still alive and its Id is found in the element directory of one
 * of the models returned by the resolver's SafetyDsl GetFreshestModels. Every other case yields
 * BrokenBrush, while a wrong value count or target type yields UnsetValue. Conversion runs one way
 * only.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [ValueConversion(typeof(object), typeof(Brush))]
    public class GroupPortUsageToStatusSolidColorBrushConverter : IMultiValueConverter
    {
        /// <summary>
        /// Only the count is checked here, not the types: two values of other types pass this check
        /// and then yield BrokenBrush, because no port is found.
        /// </summary>
        private static int ExpectedParameters = 2;

        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ( values.Length != ExpectedParameters )
            {
                return DependencyProperty.UnsetValue;
            }

            // Only a Brush target is served; any other target type yields UnsetValue.
            if ( targetType != typeof(Brush) )
            {
                return DependencyProperty.UnsetValue;
            }

            // Determine the group port
            TwinSAFEGroupAliasPort groupPort = values.FirstOrDefault(v => v is TwinSAFEGroupAliasPort) as TwinSAFEGroupAliasPort;

            // Determine resolver object source for comparing the safety project
            ICrossFileReferenceUpdator resolver = values.FirstOrDefault(v => v is ICrossFileReferenceUpdator) as ICrossFileReferenceUpdator;

            // Ensure that port is set
            if ( groupPort == null || groupPort.IsDeleted || groupPort.IsDeleting || groupPort.Store == null || groupPort.Store.InSerializationTransaction )
            {
                // A missing, deleted or serializing port is shown as broken at once, before any
                // model is searched.
                return GroupPortUsageColorBrushes.BrokenBrush;
            }

            // Verify if the group port part of the same safety project
            if ( resolver != null && resolver.ApplicationLanguageHandler != null && resolver.ApplicationLanguageHandler.ApplicationLanguage != null )
            {
                // If the resolver's language is not a SafetyDsl, the cast gives null and the
                // result falls through to BrokenBrush.
                var asl = resolver.ApplicationLanguageHandler.ApplicationLanguage as Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.SafetyDsl;

                // The search stops at the first model whose store holds the port's Id, so one
                // match is enough for the link color.
                if ( asl != null )
                {
                    // Iterate over all models
                    foreach ( SafetyApplication safetyApplication in asl.GetFreshestModels() )
                    {
                        // Check if the port exists in this model
                        if ( safetyApplication.Store.ElementDirectory.FindElement(groupPort.Id) != null )
                        {
                            // Set color to link color
                            return GroupPortUsageColorBrushes.GroupPortBrush;
                        }
                    }
                }
            }

            // Set default to broken
            return GroupPortUsageColorBrushes.BrokenBrush;
        }

        /// <summary>
        /// A brush cannot be mapped back to a port and resolver, so the binding must be one-way.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
