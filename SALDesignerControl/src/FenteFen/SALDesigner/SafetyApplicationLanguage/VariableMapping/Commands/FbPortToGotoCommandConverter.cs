using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.VariableMapping.Commands
{
    /// <summary>
    /// Converter to convert one FunctionBlockPort/AliasDeviceDirectory pair to a list of commands
    /// </summary>
    internal class FbPortToGotoCommandConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts source values to a value for the binding target. The data binding engine calls this method when it propagates the values from source bindings to the binding target.
        /// </summary>
        /// <param name="values">The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding"/> produces. The value <see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the source binding has no value to provide for conversion.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.A return value of <see cref="T:System.Windows.DependencyProperty"/>.<see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> if it is available, or else will use the default value.A return value of <see cref="T:System.Windows.Data.Binding"/>.<see cref="F:System.Windows.Data.Binding.DoNothing"/> indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> or the default value.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Exactly two bound values are required, but their order does not matter because each
            // is picked out by type below.
            if (values.Length != 2)
            {
                throw new ArgumentException(string.Format("'{0}' has to be bound to a '{1}' and a '{2}'.",
                    this.GetType().Name, typeof(FunctionBlockPort).Name, typeof(AliasDeviceDirectory).Name));
            }

            var alias = values.OfType<AliasDeviceDirectory>().FirstOrDefault();
            var port = values.OfType<FunctionBlockPort>().FirstOrDefault();

            // UnsetValue makes the binding fall back while either source is still unresolved, for
            // example during loading.
            if ((alias == null) ||
                (port == null))
            {
                return DependencyProperty.UnsetValue;
            }

            var res = new List<CommandBase<FunctionBlockPort>>();
            // The target property must accept a List of CommandBase of FunctionBlockPort; for any
            // other target type the converter yields no value rather than the wrong type.
            if (!targetType.IsAssignableFrom(res.GetType()))
            {
                return DependencyProperty.UnsetValue;
            }

            {
                var command = new FbPortGotoVariableCommand();
                // The converter's culture is handed to the command so its text uses the binding
                // culture.
                command.Init(port, alias, culture);
                res.Add(command);
            }
            return res;
        }

        /// <summary>
        /// Converts a binding target value to the source binding values.
        /// </summary>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">The types of the source properties to be returned from convertion</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();


        }
    }
}
