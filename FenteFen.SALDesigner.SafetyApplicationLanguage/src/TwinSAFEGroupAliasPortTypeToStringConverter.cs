/*
 * A WPF value converter that turns a group alias port type into its display text from the
 * resources. The static Convert holds the mapping and can be called directly; the IValueConverter
 * Convert checks its arguments first and then delegates to it. Conversion runs one way only.
 */
using System;
using System.Text;
using System.Windows.Data;
using System.Globalization;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    [ValueConversion(typeof(TwinSAFEGroupAliasPortType), typeof(string))]
    public class TwinSAFEGroupAliasPortTypeToStringConverter : IValueConverter
    {
        /// <summary>
        /// Each of the eleven listed port types maps to its own resource string; any other value
        /// throws NotImplementedException.
        /// </summary>
        public static string Convert(TwinSAFEGroupAliasPortType portType, CultureInfo culture)
        {
            switch (portType)
            {
                case TwinSAFEGroupAliasPortType.ComErr:
                    return Resources.TwinSAFEGroupAliasPortToStringConverter_ComErr;
                case TwinSAFEGroupAliasPortType.ErrAck:
                    return Resources.TwinSAFEGroupAliasPortToStringConverter_ErrAck;
                case TwinSAFEGroupAliasPortType.ModuleFault:
                    return Resources.TwinSAFEGroupAliasPortToStringConverter_ModuleFault;
                case TwinSAFEGroupAliasPortType.FbErr:
                    return Resources.TwinSAFEGroupAliasPortToStringConverter_FbErr;
                case TwinSAFEGroupAliasPortType.OutErr:
                    return Resources.TwinSAFEGroupAliasPortToStringConverter_OutErr;
                case TwinSAFEGroupAliasPortType.RunStop:
                    return Resources.TwinSAFEGroupAliasPortToStringConverter_RunStop;
                case TwinSAFEGroupAliasPortType.OtherErr:
                    return Resources.TwinSAFEGroupAliasPortToStringConverter_OtherErr;
                case TwinSAFEGroupAliasPortType.ComStartup:
                    return Resources.TwinSAFEGroupAliasPortToStringConverter_ComStartup;
                case TwinSAFEGroupAliasPortType.FbDeactive:
                    return Resources.TwinSAFEGroupAliasPortToStringConverter_FbDeactive;
                case TwinSAFEGroupAliasPortType.FbRun:
                    return Resources.TwinSAFEGroupAliasPortToStringConverter_FbRun;
                case TwinSAFEGroupAliasPortType.InRun:
                    return Resources.TwinSAFEGroupAliasPortToStringConverter_InRun;
                default:
                    throw new NotImplementedException(portType.ToString());
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                // Null is rejected rather than passed through, so a binding to an unset source
                // raises an exception here.
                throw new ArgumentNullException("value");
            }
            else if (value.GetType() != typeof(TwinSAFEGroupAliasPortType))
            {
                // The test compares exact runtime types, so a boxed int holding a valid port type
                // number is rejected.
                throw new ArgumentException(string.Format(ErrorLists.Enumerations_ConvertValueNotAnInstanceOfClass, typeof(TwinSAFEGroupAliasPortType)));
            }
            else if (targetType != typeof(string))
            {
                // Only string targets are served; a binding that asks for object or any other type
                // gets NotSupportedException.
                throw new NotSupportedException(string.Format(ErrorLists.Enumerations_ConvertTargetTypeNotSupported, targetType));
            }

            return TwinSAFEGroupAliasPortTypeToStringConverter.Convert((TwinSAFEGroupAliasPortType)value, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Display text is never mapped back to a port type, so the converter fits only
            // bindings that do not write back to their source.
            throw new NotSupportedException();
        }
    }
}
