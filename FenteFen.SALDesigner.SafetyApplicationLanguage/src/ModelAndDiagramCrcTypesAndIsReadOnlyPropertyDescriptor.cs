/*
 * Binds the CRC utility classes to 32-bit unsigned values for model and diagram checksums. The
 * dictionary takes its polynomial, initial value and encoding from the caller. The accumulator
 * always uses the polynomial from ModelAndDiagramCrcSettings. IsReadOnlyPropertyDescriptor wraps
 * an existing property descriptor and reports IsReadOnly as true. Every other member it overrides
 * forwards to the wrapped descriptor, including SetValue, Equals and GetHashCode.
 */
using System;
using System.ComponentModel;
using EnvDTE;
using System.Drawing.Design;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Microsoft.VisualStudio.Modeling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Public signatures that use uint are not CLS-compliant, so the attribute is required on both
    /// CRC types.
    /// </summary>
    [CLSCompliant(false)]
    public class ModelAndDiagramCrcDictionary : Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc.CrcDictionary<uint>
    {
        public ModelAndDiagramCrcDictionary(uint generatorPolynomial, uint initialValue, System.Text.Encoding encoding) :
            base(generatorPolynomial, initialValue, encoding)
        {
        }
    }

    [CLSCompliant(false)]
    public class ModelAndDiagramCrcAccumulator : Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc.CrcUInt32Accumulator
    {
        /// <summary>
        /// Only the polynomial is passed to the base, so every instance uses the same settings
        /// value.
        /// </summary>
        public ModelAndDiagramCrcAccumulator() : base(ModelAndDiagramCrcSettings.GeneratorPolynomial)
        {
        }
    }

    // Do not mark this wrapper as serializable!!!
    internal class IsReadOnlyPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// This is the wrapped descriptor. It is set once in the constructor, and all forwarding
        /// overrides read it.
        /// </summary>
        private readonly PropertyDescriptor mDescriptor;

        /// <summary>
        /// The name and an empty attribute array satisfy the base constructor. The Attributes
        /// override below returns the wrapped descriptor's attributes instead of that empty set.
        /// </summary>
        public IsReadOnlyPropertyDescriptor(PropertyDescriptor descriptor) : base(descriptor.Name, new Attribute[0])
        {
            mDescriptor = descriptor;
        }

        public PropertyDescriptor WrappedPropertyDescriptor => mDescriptor;

        /// <summary>
        /// This is the only override that does not delegate, so property grids show the value as
        /// not editable.
        /// </summary>
        public override bool IsReadOnly => true;

        public override void AddValueChanged(object component, EventHandler handler)
        {
            mDescriptor.AddValueChanged(component, handler);
        }

        public override bool CanResetValue(object component)
        {
            return mDescriptor.CanResetValue(component);
        }

        public override Type ComponentType => mDescriptor.ComponentType;

        public override TypeConverter Converter => mDescriptor.Converter;

        /// <summary>
        /// Equality and hash code come from the wrapped descriptor. A wrapper therefore hashes the
        /// same as the descriptor it wraps.
        /// </summary>
        public override bool Equals(object obj)
        {
            return mDescriptor.Equals(obj);
        }

        public override object GetEditor(Type editorBaseType)
        {
            return mDescriptor.GetEditor(editorBaseType);
        }

        public override int GetHashCode()
        {
            return mDescriptor.GetHashCode();
        }

        public override object GetValue(object component)
        {
            return mDescriptor.GetValue(component);
        }

        public override bool IsLocalizable => mDescriptor.IsLocalizable;

        public override Type PropertyType => mDescriptor.PropertyType;

        public override void RemoveValueChanged(object component, EventHandler handler)
        {
            mDescriptor.RemoveValueChanged(component, handler);
        }

        public override void ResetValue(object component)
        {
            mDescriptor.ResetValue(component);
        }

        public override void SetValue(object component, object value)
        {
            mDescriptor.SetValue(component, value);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return mDescriptor.ShouldSerializeValue(component);
        }

        public override bool SupportsChangeEvents => mDescriptor.SupportsChangeEvents;

        /// <summary>
        /// Category, description, display name and browsability all come from the wrapped
        /// descriptor, so the wrapper shows up in the grid exactly where the original did.
        /// </summary>
        public override AttributeCollection Attributes => mDescriptor.Attributes;

        public override string Category => mDescriptor.Category;

        public override string Description => mDescriptor.Description;

        public override bool DesignTimeOnly => mDescriptor.DesignTimeOnly;

        public override string DisplayName => mDescriptor.DisplayName;

        public override bool IsBrowsable => mDescriptor.IsBrowsable;

        public override string Name => mDescriptor.Name;

        public override string ToString()
        {
            return mDescriptor.ToString();
        }
    }
}
