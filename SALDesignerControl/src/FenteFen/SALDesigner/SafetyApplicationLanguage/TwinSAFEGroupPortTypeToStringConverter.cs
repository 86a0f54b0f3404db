/*
 * WPF one-way value converter that turns a target system group port kind into its localized
 * display text. The binding entry point checks the value and target types and then calls the
 * static overload. That overload does the actual mapping, so code outside a binding can call it
 * directly.
 */
using System;
using System.Text;
using System.Windows.Data;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using GroupPorts = Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.TargetSystemConfigTSafetyPLC.GroupPorts;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [ValueConversion(typeof(GroupPorts), typeof(String))]
    public class TwinSAFEGroupPortTypeToStringConverter : IValueConverter
    {
        /// <summary>
        /// Maps each of the five handled port kinds to a resource string; any other enum value
        /// throws NotImplementedException, with the value's name as the message.
        /// </summary>
        public static string Convert(GroupPorts portType, System.Globalization.CultureInfo culture)
        {
            switch (portType)
            {
                case GroupPorts.ErrAck:
                    return Resources.TwinSAFEGroupAliasPortToStringConverter_ErrAck;
                case GroupPorts.RunStop:
                    return Resources.TwinSAFEGroupAliasPortToStringConverter_RunStop;
                case GroupPorts.ComErr:
                    return Resources.TwinSAFEGroupAliasPortToStringConverter_ComErr;
                case GroupPorts.FbErr:
                    return Resources.TwinSAFEGroupAliasPortToStringConverter_FbErr;
                case GroupPorts.OutErr:
                    return Resources.TwinSAFEGroupAliasPortToStringConverter_OtherErr;
                default:
                    throw new NotImplementedException(portType.ToString());
            }
        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A binding can pass a null source value, which is rejected here before the type check
            // below calls GetType on it.
            if (value == null)
                throw new ArgumentNullException(ErrorLists.GeneralString_Value);

            // Exact runtime type check: the boxed value must be a GroupPorts itself, so an integer
            // holding the same number is rejected.
            if (value.GetType() != typeof(GroupPorts))
            {
                throw new ArgumentException(String.Format(ErrorLists.TwinSAFEGroupPortTypeToStringConverteConverterValue,
                    typeof (GroupPorts)));
            }

            // Only string targets are produced; a binding to any other target type fails with
            // NotSupportedException.
            if (targetType != typeof (String))
            {
                throw new NotSupportedException(String.Format(ErrorLists.TwinSAFEGroupPortTypeToStringConverterTargetType, targetType));
            }

            return TwinSAFEGroupPortTypeToStringConverter.Convert((GroupPorts) value, culture);
        }

        /// <summary>
        /// One-way only: text cannot be mapped back to a port kind, so every call throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
