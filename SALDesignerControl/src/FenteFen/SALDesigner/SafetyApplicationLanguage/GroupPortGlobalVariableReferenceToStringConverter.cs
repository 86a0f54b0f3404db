/*
 * Turns the values of a multibinding into display text for a group port's global variable
 * reference. It picks out the single GroupPortGlobalVariableReference among the values and returns
 * its DisplayName. A resource message is returned instead when that reference is absent, deleted
 * or being deleted, has no store, or its store is serializing or in undo, redo or rollback.
 * Conversion runs one way only.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    [ValueConversion(typeof(object), typeof(string))]
    public class GroupPortGlobalVariableReferenceToStringConverter : IMultiValueConverter
    {
        /// <summary>
        /// Being a static initializer, the resource text is read once when the type is first
        /// initialized, not on each conversion.
        /// </summary>
        private static string MissingVariable = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GroupPortUsagesControl_MissingVariable;

        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any target other than string yields UnsetValue, which WPF treats as no value, so the
            // binding falls back instead of showing text.
            if ( targetType != typeof(string) )
            {
                return DependencyProperty.UnsetValue;
            }

            GroupPortGlobalVariableReference groupPortGlobalVariableReference = null;

            // store potential other objects
            System.Collections.Generic.List<object> other = new System.Collections.Generic.List<object>();

            // Iterate over all values to determine the global variable reference
            for ( int i = 0; i < values.Length; i++ )
            {
                // Values are matched by type, so their order in the multibinding does not matter;
                // values of any other type do not affect the result.
                if ( values[i] is GroupPortGlobalVariableReference )
                {
                    // A second reference among the values throws, so the binding may supply at
                    // most one.
                    if ( groupPortGlobalVariableReference != null )
                    {
                        // More than one global variable reference -> throw
                        throw new Exception(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.GroupPortUsagesControl_GlobalVariableReference);
                    }

                    // Cache global variable reference
                    groupPortGlobalVariableReference = (GroupPortGlobalVariableReference)values[i];
                }
                else
                {
                    // Store other elements
                    other.Add(values[i]);
                }
            }

            // Ensure global variable reference is set
            if ( groupPortGlobalVariableReference == null || groupPortGlobalVariableReference.IsDeleted || groupPortGlobalVariableReference.IsDeleting || groupPortGlobalVariableReference.Store == null || groupPortGlobalVariableReference.Store.InSerializationTransaction || groupPortGlobalVariableReference.Store.InUndoRedoOrRollback )
            {
                // The checks short-circuit left to right, so null is ruled out before IsDeleted is
                // read and Store before its transaction flags.
                return MissingVariable;
            }

            return groupPortGlobalVariableReference.DisplayName;
        }

        /// <summary>
        /// Display text cannot be mapped back to a reference, so the binding must be one-way.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
