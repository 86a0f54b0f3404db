using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities
{
    /// <summary>
    /// Converts an <see cref="System.Enum"/> to <see cref="System.String">System.String</see>, <see cref="System.Int32">System.Int32</see> etc, and vice versa - based on its <see cref="System.ComponentModel.DescriptionAttribute">DescriptionAttribute</see>.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class DescriptionExtendedEnumConverter<T> : TypeConverter where T : struct, IConvertible
    {
        #region Protected properties
        /// <summary>
        /// The corresponding <see cref="Enum">System.Enum</see>.
        /// </summary>
        protected Type EnumType { get; private set; }

        /// <summary>
        /// The corresponding underlying <see cref="Enum">System.Enum</see>.
        /// </summary>
        protected Type EnumUnderlyingType { get; private set; }

        /// <summary>
        /// Instance of <see cref="System.ComponentModel.EnumConverter">System.ComponentModel.EnumConverter</see> for the enum type, whose methods are called.
        /// </summary>
        protected EnumConverter EnumConverter { get; private set; }

        /// <summary>
        /// Is this <see cref="System.Enum">System.Enum</see> a Flags-<see cref="System.Enum">Enum</see>? (<see cref="System.FlagsAttribute">System.FlagsAttribute</see> found in it).
        /// </summary>
        protected bool EnumHasFlags { get; private set; }

        /// <summary>
        /// Used only for non Flags-<see cref="System.Enum">Enum</see>s.
        /// </summary>
        protected System.Collections.Generic.Dictionary<T, string> EnumToStringDictionary { get; private set; }

        /// <summary>
        /// Used only for non Flags-<see cref="System.Enum">Enum</see>s.
        /// </summary>
        protected System.Collections.Generic.Dictionary<string, T> StringToEnumDictionary { get; private set; }
        #endregion

        /// <summary>
        /// ctor
        /// </summary>
        protected DescriptionExtendedEnumConverter()
        {
            // T is limited only to struct and IConvertible; a T that is not an enum fails on the
            // next line at construction.
            this.EnumType = typeof(T);
            this.EnumUnderlyingType = Enum.GetUnderlyingType(this.EnumType);
            this.EnumConverter = new EnumConverter(this.EnumType);
            FlagsAttribute flagsAttr = Attribute.GetCustomAttribute(this.EnumType, typeof(FlagsAttribute)) as FlagsAttribute;
            this.EnumHasFlags = (null != flagsAttr);

            // Flags enums skip the lookup tables and are always converted by the plain
            // EnumConverter, because combined values have no single name.
            if (false == this.EnumHasFlags)
            {
                this.EnumToStringDictionary = new System.Collections.Generic.Dictionary<T, string>();
                this.StringToEnumDictionary = new System.Collections.Generic.Dictionary<string, T>();
                foreach (object valObj in this.EnumType.GetEnumValues())
                {
                    string name;
                    // The name from EnumConverter is later used with GetField, so it has to equal
                    // the field name for the description lookup to work.
                    if (this.EnumConverter.CanConvertTo(typeof(string)))
                    {
                        name = this.EnumConverter.ConvertTo(valObj, typeof(string)) as string;
                    }
                    else
                    {
                        name = this.EnumType.GetEnumName(valObj);
                    }
                    // Enums with two members of the same value make Add throw here on the
                    // duplicate key.
                    this.EnumToStringDictionary.Add((T)valObj, name);
                    this.StringToEnumDictionary.Add(name, (T)valObj);
                }
                // Descriptions are applied all or nothing: one description that clashes with a
                // name or with another description leaves every value on its plain name.
                bool success = true;

                // Try using the description (if existing) as string and check for duplications afterwards
                Dictionary<T, string> differentsEnumToStringDic = new Dictionary<T, string>();
                Dictionary<string, T> differentsStringToEnumDic = new Dictionary<string, T>();
                foreach (T val in this.EnumToStringDictionary.Keys)
                {
                    string name = this.EnumToStringDictionary[val];
                    DescriptionAttribute attr = Attribute.GetCustomAttribute(this.EnumType.GetField(name), typeof(DescriptionAttribute)) as DescriptionAttribute;
                    // A description equal to the member's own name is skipped, so it does not
                    // count as a clash.
                    if (null != attr && null != attr.Description && attr.Description != name)
                    {
                        string description = attr.Description;
                        if (this.StringToEnumDictionary.ContainsKey(description))
                        {
                            success = false;
                        }
                        if (differentsStringToEnumDic.ContainsKey(description))
                        {
                            success = false;
                        }
                        if (false == success)
                        {
                            break;
                        }
                        differentsEnumToStringDic.Add(val, description);
                        differentsStringToEnumDic.Add(description, val);
                    }
                }
                // After success, the string-to-value table accepts both the plain names and the
                // descriptions, while value-to-string yields the description.
                if (success)
                {
                    foreach (T val in differentsEnumToStringDic.Keys)
                    {
                        this.EnumToStringDictionary[val] = differentsEnumToStringDic[val];
                    }
                    foreach (string description in differentsStringToEnumDic.Keys)
                    {
                        this.StringToEnumDictionary.Add(description, differentsStringToEnumDic[description]);
                    }
                }
            }
        }

        #region Converting
        /// <summary>
        /// Returns whether this converter can convert an object to the given type, using the specified context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a format context.</param>
        /// <param name="destinationType">A System.Type that represents the type you want to convert to.</param>
        /// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Converting to the underlying integer type or to the enum type is always claimed,
            // before EnumConverter is asked.
            return (destinationType == this.EnumUnderlyingType
                || destinationType == this.EnumType
                || this.EnumConverter.CanConvertTo(context, destinationType));
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">A System.Globalization.CultureInfo. If null is passed, the current culture is assumed.</param>
        /// <param name="value">The System.Object to convert.</param>
        /// <param name="destinationType">The System.Type to convert the value parameter to.</param>
        /// <returns>An System.Object that represents the converted value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == this.EnumUnderlyingType)
            {
                // The value is returned unchanged, not converted, so the caller has to pass the
                // underlying integer type already.
                return value;
            }

            if (destinationType == this.EnumType)
            {
                return (T)value;
            }

            if (destinationType == typeof(string) && false == this.EnumHasFlags)
            {
                T enumVal = (T)value;
                // An undefined value, such as an unnamed number, throws KeyNotFoundException here.
                return this.EnumToStringDictionary[enumVal];
            }

            T enumVal2 = (T)value;
            return this.EnumConverter.ConvertTo(context, culture, enumVal2, destinationType);
        }

        /// <summary>
        /// Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a format context.</param>
        /// <param name="sourceType">A System.Type that represents the type you want to convert from.</param>
        /// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return (sourceType == this.EnumUnderlyingType
                || sourceType == this.EnumType
                || this.EnumConverter.CanConvertFrom(context, sourceType));
        }

        /// <summary>
        /// Converts the given object to the type of this converter, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">The System.Globalization.CultureInfo to use as the current culture.</param>
        /// <param name="value">The System.Object to convert.</param>
        /// <returns>An System.Object that represents the converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A null value throws here, before any conversion.
            Type valueType = value.GetType();

            // ConvertFrom always returns the underlying integer type, never T, including when
            // given an enum value.
            if (valueType == this.EnumUnderlyingType)
            {
                return value;
            }

            if (valueType == this.EnumType)
            {
                return Convert.ChangeType(value, this.EnumUnderlyingType);
            }

            if (valueType == typeof(string) && false == this.EnumHasFlags)
            {
                // Matching is exact and case sensitive; an unknown string throws
                // KeyNotFoundException.
                return Convert.ChangeType(this.StringToEnumDictionary[(string)value], this.EnumUnderlyingType);
            }

            return Convert.ChangeType((T)this.EnumConverter.ConvertFrom(context, culture, value), this.EnumUnderlyingType);
        }
        #endregion

        #region Inherited from EnumConverter...

        #region GetStandardValuesExclusive
        /// <summary>
        /// Returns whether the collection of standard values returned from <see cref="System.ComponentModel.TypeConverter.GetStandardValues(ITypeDescriptorContext)">GetStandardValues()</see> is an exclusive list of possible values, using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext">ITypeDescriptorContext</see> that provides a format context.</param>
        /// <returns>
        /// true if the <see cref="System.ComponentModel.TypeConverter.StandardValuesCollection">StandardValuesCollection</see> returned from <see cref="System.ComponentModel.TypeConverter.GetStandardValues(System.ComponentModel.ITypeDescriptorContext)">GetStandardValues()</see> is an exhaustive list of possible values; false if other values are possible.
        /// </returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return EnumConverter.GetStandardValuesExclusive(context);
        }
        #endregion

        #region GetStandardValuesSupported
        /// <summary>
        /// Returns whether this object supports a standard set of values that can be picked from a list, using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext">ITypeDescriptorContext</see> that provides a format context.</param>
        /// <returns>
        /// true if <see cref="System.ComponentModel.TypeConverter.GetStandardValues(System.ComponentModel.ITypeDescriptorContext)">GetStandardValues()</see> should be called to find a common set of values the object supports; otherwise, false.
        /// </returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return EnumConverter.GetStandardValuesSupported(context);
        }
        #endregion

        #region GetStandardValues
        /// <summary>
        /// Returns a collection of standard values valid for the type, using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext">ITypeDescriptorContext</see> that provides a format context.</param>
        /// <returns>
        /// A <see cref="System.ComponentModel.TypeConverter.StandardValuesCollection">StandardValuesCollection</see> that holds a standard set of valid values, or null if this object does not support a standard set. The default implementation returns null.
        /// </returns>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return EnumConverter.GetStandardValues(context);
        }
        #endregion

        #endregion
    }
}
