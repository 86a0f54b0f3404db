using System;
using System.Globalization;
using System.ComponentModel;

using Microsoft.VisualStudio.Shell.Interop; 

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;


namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.DialogPages
{
    public class AutoCompleteToStringConverter : DescriptionExtendedEnumConverter<AutoCompleteMode>
    {
        /// <summary>
        /// Static, so every instance of this converter shares one Int32Converter, created on first
        /// use.
        /// </summary>
        private static Int32Converter mInvariantCultureConverter;

        private Int32Converter InvariantCultureConverter
        {
            get
            {
                if (mInvariantCultureConverter == null)
                {   // Use the invariant culture - TypeConverterEx.ConvertTo, as well as the framework type type converters 
                    // ignore, respectively, the thread culture info when converting number to from string using number separators
                    mInvariantCultureConverter = new Int32Converter(); 
                }

                return mInvariantCultureConverter;
            }
        }
        
        
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Invariant-culture strings are read as numbers and mapped to AutoCompleteMode with
            // Enum.ToObject. Everything else falls through to the description-based base
            // converter.
            if(value != null && (typeof(string) == value.GetType()) && (CultureInfo.InvariantCulture.Equals(culture)))
            { 
                return Enum.ToObject(typeof(AutoCompleteMode), InvariantCultureConverter.ConvertFrom(context, culture, value));
            }

            return base.ConvertFrom(context, culture, value);
        }


        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Stored text is culture-independent, for example "1" rather than a localized
            // description or a separator-formatted number.
            if (typeof (string) == destinationType && CultureInfo.InvariantCulture.Equals(culture))
            {
                // Since we're using an enum and not an int, which is the type for the other property and thus in fact the type used here by the framework, 
                // we need to be explicit about what we use here...
                return InvariantCultureConverter.ConvertTo(context, culture, (Int32) value, destinationType);
            }

            // Non-invariant cultures and non-string targets get the base description handling.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
