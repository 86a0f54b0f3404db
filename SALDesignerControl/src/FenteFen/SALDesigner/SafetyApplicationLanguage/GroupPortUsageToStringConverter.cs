using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Data;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Multi-binding converter that labels a group port as "&lt;safety project&gt;.&lt;port
    /// type&gt;", or returns a fixed missing label when the port or resolver cannot be used.
    /// </summary>
    [ValueConversion(typeof(GroupPortUsage), typeof(string))]
    public class GroupPortUsageToStringConverter : IMultiValueConverter
    {
        private static int ExpectedParameters = 3;

        private static string MissingGroupPort = "[Group Port cannot be found anymore]";

        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Exactly three bound values are expected; any other count leaves the target unset
            // rather than guessing which value is which.
            if ( values.Length != ExpectedParameters )
            {
                return DependencyProperty.UnsetValue;
            }

            if ( targetType != typeof(string) )
            {
                return DependencyProperty.UnsetValue;
            }

            // Determine the group port
            TwinSAFEGroupAliasPort groupPort = null;

            // Determine resolver object source for comparing the safety project and determine to which safety project this group port belongs
            ICrossFileReferenceUpdator resolver = null;

            // store potential other objects
            List<object> other = new List<object>();

            // Iterate over all objects
            for ( int i = 0; i < values.Length; i++ )
            {
                // Values are matched by type, not by position, so the binding order of the port
                // and resolver does not matter.
                if ( values[i] is TwinSAFEGroupAliasPort )
                {
                    // A second group port among the values throws instead of silently picking one.
                    if ( groupPort != null )
                    {
                        // More than one group port resolver -> throw
                        throw new Exception(@"Only one group port is allowed");
                    }

                    // Cache group port
                    groupPort = (TwinSAFEGroupAliasPort)values[i];
                }
                else if ( values[i] is ICrossFileReferenceUpdator )
                {
                    if ( resolver != null )
                    {
                        // More than one resolver object -> throw
                        throw new ArgumentException(@"Only one resolver object provider is allowed");
                    }

                    // Cache resolver object
                    resolver = (ICrossFileReferenceUpdator)values[i];
                }
                else
                {
                    // Store other elements
                    other.Add(values[i]);
                }
            }

            // Ensure group port is set
            if ( groupPort == null || groupPort.IsDeleted || groupPort.IsDeleting || groupPort.Store == null || groupPort.Store.InSerializationTransaction || resolver == null )
            {
                // Deleted ports, ports being deleted, ports without a store, ports read during
                // serialization and a missing resolver all show the same missing label.
                return MissingGroupPort;
            }

            // Get the port type
            string groupPortText = TwinSAFEGroupAliasPortTypeToStringConverter.Convert(groupPort.Type, System.Globalization.CultureInfo.CurrentCulture);

            // Initialize safety project name
            string safetyProjectName = "???";

            // Verify if the group port part of the same safety project
            if ( resolver != null && resolver.ApplicationLanguageHandler != null && resolver.ApplicationLanguageHandler.ApplicationLanguage != null )
            {
                // Only a SafetyDsl language can list its models; any other language keeps the
                // "???" project name.
                var asl = resolver.ApplicationLanguageHandler.ApplicationLanguage as Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.SafetyDsl;

                if ( asl != null )
                {
                    // Iterate over all models
                    foreach ( SafetyApplication safetyApplication in asl.GetFreshestModels() )
                    {
                        // Check if the port exists in this model
                        if ( safetyApplication.Store.ElementDirectory.FindElement(groupPort.Id) != null )
                        {
                            // Set safety project name 
                            safetyProjectName = asl.GetModelName(safetyApplication);
                            // The first model whose store holds the port's Id names the project,
                            // e.g. "ProjectA.<type>"; if none does, the label reads "???.<type>".
                            break;
                        }
                    }
                }
            }

            // Set text
            groupPortText = string.Format("{0}.{1}", safetyProjectName, groupPortText);

            // Return text
            return groupPortText;
        }

        /// <summary>
        /// One-way only; the label cannot be turned back into bound values.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
