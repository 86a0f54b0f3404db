/*
 * Formats a uint property value as a hexadecimal string for the property grid, but only when the
 * property belongs to a UserFunctionBlock element. TryGetUserFunctionBlock finds the element
 * through the context's property descriptor. It unwraps IsReadOnlyPropertyDescriptor first, so
 * read-only views format the same way. Both CanConvertTo and ConvertTo pass control to it before
 * anything else. In every other case both methods fall back to the base TypeConverter.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    using System.ComponentModel;
    using Modeling = Microsoft.VisualStudio.Modeling;
    using System.Globalization;

    public class CrcTypeConverter : System.ComponentModel.TypeConverter
    {
        /// <summary>
        /// Returns false with ufb left null when there is no context, no instance, or a descriptor
        /// of another kind, or when the described element is not a UserFunctionBlock. Only a
        /// UserFunctionBlock yields true.
        /// </summary>
        private bool TryGetUserFunctionBlock(ITypeDescriptorContext context, out UserFunctionBlock ufb)
        {
            ufb = null;
            if(null == context)
            {
                return false;
            }
            if(null == context.Instance)
            {
                return false;
            }
            Modeling::Design.ElementPropertyDescriptor elementPropertyDescriptor = null;
            // Detect different types of PropertyDesctioptors
            if (context.PropertyDescriptor is Modeling::Design.ElementPropertyDescriptor)
            {
                elementPropertyDescriptor = (Modeling::Design.ElementPropertyDescriptor)context.PropertyDescriptor;
            }
            else if (context.PropertyDescriptor is IsReadOnlyPropertyDescriptor)
            {
                // The type descriptors below wrap every property in IsReadOnlyPropertyDescriptor
                // for read-only applications. Unwrapping here keeps the CRC shown in hex in that
                // mode too.
                elementPropertyDescriptor = (Modeling::Design.ElementPropertyDescriptor)((IsReadOnlyPropertyDescriptor)context.PropertyDescriptor).WrappedPropertyDescriptor;
            }
            if (null != elementPropertyDescriptor && elementPropertyDescriptor.ModelElement is UserFunctionBlock)
            {
                ufb = elementPropertyDescriptor.ModelElement as UserFunctionBlock;
                return true;
            }
            return false;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
        {
            UserFunctionBlock ufb;
            // String conversion is claimed only for UserFunctionBlock properties. Other elements
            // get the base answer.
            if (typeof(string) == destinationType && TryGetUserFunctionBlock(context, out ufb))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,  System.Type destinationType)
        {
            UserFunctionBlock ufb;
            if (typeof(string) == destinationType && TryGetUserFunctionBlock(context, out ufb))
            {
                if(value is uint)
                {
                    // X4 pads to at least four hex digits: 42 becomes "0x002A". Larger values keep
                    // all their digits, so 0x12345678 stays "0x12345678".
                    return "0x" + ((uint)value).ToString("X4");
                }
            }
            // Reached for non-uint values, for destination types other than string, and for
            // elements other than a UserFunctionBlock.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
