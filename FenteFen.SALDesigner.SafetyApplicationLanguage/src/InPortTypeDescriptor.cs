using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using System.Drawing.Design;
using Microsoft.Internal.VisualStudio.PlatformUI;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Dialogs;
using System.Windows;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
  /// <summary>
  /// Defines the type descriptor for an InPort (derived from FunctionBlockPortTypeDescriptor).
  /// </summary>
  public class InPortTypeDescriptor : FunctionBlockPortTypeDescriptor
  {
    /// <summary>
    /// Filters the property descriptors which are ElementPropertyDescriptor and using the state flags to make them visible or invisible. If they are not matching the state flag criterias, this means visibility or readonly as well, they are used as default.
    /// </summary>
    /// <param name="propertyDescriptors">All PropertyDescriptors to process.</param>
    /// <param name="propertyStateFlagsDict">The list of PropertyDescriptorStateFlags to use.</param>
    /// <returns>A PropertyDescriptorCollection of filtered descriptors, or the collection as passed in as parameter.</returns>
    private PropertyDescriptorCollection GetFilteredProperties(PropertyDescriptorCollection propertyDescriptors, PropertyDescriptorStateFlagsCollection propertyStateFlagsDict)
    {
      // Builds a new collection so that hidden properties are left out; the input collection is
      // never changed.
      PropertyDescriptorCollection propertyDescriptorCollection = new PropertyDescriptorCollection(null);

      foreach (PropertyDescriptor propertyDescriptor in propertyDescriptors)
      {
        if (propertyDescriptor is ElementPropertyDescriptor)
        {
          ElementPropertyDescriptor itemToCreate = propertyDescriptor as ElementPropertyDescriptor;
          PropertyDescriptorStateFlags stateFlags;
          // Only properties with an entry in the state flags dictionary are filtered; any property
          // without an entry passes through unchanged.
          if (propertyStateFlagsDict.TryGetValue(itemToCreate.DomainPropertyInfo.Id, out stateFlags))
          {
            // A flagged property that is not visible is never added, so it disappears from the
            // grid.
            if (stateFlags.IsVisible)
            {
              //Use property descriptor of custom redirected element
              if (stateFlags.Redirect != null)
              {
                var propertyInfo = itemToCreate.DomainPropertyInfo;
                var attributes = base.GetDomainPropertyAttributes(propertyInfo);

                // Keeps the original property metadata and attributes but binds the descriptor to
                // the redirect element, so edits in the grid go to that element.
                itemToCreate = new ElementPropertyDescriptor(stateFlags.Redirect, propertyInfo, attributes);
              }

              if (stateFlags.IsReadOnly)
              {
                // The read-only wrap is applied after any redirect, so a redirected property can
                // still be locked.
                propertyDescriptorCollection.Add(new IsReadOnlyPropertyDescriptor(itemToCreate));
              }
              else
              {
                propertyDescriptorCollection.Add(itemToCreate);
              }
            }
          }
          else
          {
            propertyDescriptorCollection.Add(itemToCreate);
          }
        }
        else
        {
          // Non-domain descriptors are never filtered by the state flags.
          propertyDescriptorCollection.Add(propertyDescriptor);
        }
      }
      return propertyDescriptorCollection;
    }

    /// <summary>
    /// Gets the custom properties
    /// </summary>
    /// <param name="attributes">The attributes.</param>
    /// <returns></returns>
    private PropertyDescriptorCollection GetCustomProperties(Attribute[] attributes)
    {
      // The base collection is returned unchanged when the port has no settings or the settings do
      // not implement the helper interface.
      PropertyDescriptorCollection propertyDescriptorCollection = base.GetProperties(attributes);

      var inPort = this.ModelElement as InPort;

      if (inPort != null && inPort.InPortSettings != null)
      {
        var helper = inPort.InPortSettings as IInPortSettingsPropertyDescriptorHelper;
        if (helper != null)
        {
          // Must run before the state flags are read, because the flags depend on the channel
          // interface.
          helper.EnsureChannelInterfaceInitialized();
          PropertyDescriptorStateFlagsCollection stateFlagsDict = helper.GetPropertyDescriptorStateFlagsCollection();
          propertyDescriptorCollection = GetFilteredProperties(propertyDescriptorCollection, stateFlagsDict);
        }
      }
      return propertyDescriptorCollection;
    }
    /// <summary>
    /// Gets the properties, filtered by the state flags of the in port settings.
    /// </summary>
    /// <param name="attributes">The attributes for the filter.</param>
    /// <returns></returns>
    public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
    {
      // The filtering runs on every call, so visibility follows the current settings state each
      // time the grid refreshes.
      return GetCustomProperties(attributes);
    }
    public InPortTypeDescriptor(ICustomTypeDescriptor parent, ModelElement selectedElement) : base(parent, selectedElement)
    {
    }
    public InPortTypeDescriptor(ICustomTypeDescriptor parent, Type modelElementType)
      : base(parent, modelElementType)
    {
    }
  }

  /// <summary>
  /// Defines the type converter for the InPortSettings.ChannelInterface property
  /// </summary>
  public class ChannelInterfaceTypeConverter : TypeConverter
  {
    /// <summary>
    /// The element is taken from the property descriptor rather than from context.Instance; a
    /// read-only wrapper is unwrapped first, since the filter may have wrapped the descriptor.
    /// </summary>
    private bool TryGetInPort(ITypeDescriptorContext context, out InPort inPort)
    {
      inPort = null;
      if (context == null)
      {
        return false;
      }
      if (context.Instance == null)
      {
        return false;
      }
      ElementPropertyDescriptor propertyDescriptor = null;

      if (context.PropertyDescriptor is ElementPropertyDescriptor)
      {
        propertyDescriptor = (ElementPropertyDescriptor)context.PropertyDescriptor;
      }
      else if (context.PropertyDescriptor is IsReadOnlyPropertyDescriptor)
      {
        // Assumes a read-only wrapper always wraps an ElementPropertyDescriptor; any other wrapped
        // type makes this cast throw.
        propertyDescriptor = (ElementPropertyDescriptor)((IsReadOnlyPropertyDescriptor)context.PropertyDescriptor).WrappedPropertyDescriptor;
      }

      if (propertyDescriptor != null && propertyDescriptor.ModelElement is InPort)
      {
        inPort = propertyDescriptor.ModelElement as InPort;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Gets a value indicating whether the collection of standard values returned from System.ComponentModel.TypeConverter.GetStandardValues() is an exclusive list of possible values, using the specified context.
    /// </summary>
    /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a format context.</param>
    /// <returns>true if the System.ComponentModel.TypeConverter.StandardValuesCollection returned from System.ComponentModel.TypeConverter.GetStandardValues() is an exhaustive list of possible values; false if other values are possible.</returns>
    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
    {
      // The grid allows only the listed values; typed values outside the list are rejected.
      return true;
    }

    /// <summary>
    /// GetStandardValuesSupported
    /// </summary>
    /// <param name="context"></param>
    /// <returns></returns>
    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
      return true;
    }

    /// <summary>
    /// GetStandardValues
    /// </summary>
    /// <param name="context"></param>
    /// <returns></returns>
    public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
      InPort inPort = null;
      if (!TryGetInPort(context, out inPort))
      {
        return base.GetStandardValues(context);
      }

      // Cannot be null after a successful TryGetInPort; this check is only a second guard.
      if (inPort == null)
      {
        return base.GetStandardValues(context);
      }

      if (inPort.InPortSettings != null)
      {
        var helper = inPort.InPortSettings as IInPortSettingsPropertyDescriptorHelper;
        if (helper != null)
        {
          //Get values
          IEnumerable<string> values = helper.GetExclusiveChannelInterfaceValues();
          //Convert values and create collection
          TypeConverter.StandardValuesCollection collection = null;
          if (values != null)
          {
            // Copies the values into a list, so the dropdown is a snapshot taken when the grid
            // asks for values.
            collection = new TypeConverter.StandardValuesCollection(values.ToList<string>());
          }
          // When the helper yields no values, this returns null and does not fall back to the base
          // values.
          return collection;
        }
      }
      return base.GetStandardValues(context);
    }
  }

  /// <summary>
  /// Defines the type converter for the InPortSettings.Deactivate1 property
  /// </summary>
  public class Deactivate1TypeConverter : TypeConverter
  {
    /// <summary>
    /// Same lookup as in ChannelInterfaceTypeConverter: read-only wrappers are unwrapped to reach
    /// the port.
    /// </summary>
    private bool TryGetInPort(ITypeDescriptorContext context, out InPort inPort)
    {
      inPort = null;
      if (context == null)
      {
        return false;
      }
      if (context.Instance == null)
      {
        return false;
      }
      ElementPropertyDescriptor propertyDescriptor = null;

      if (context.PropertyDescriptor is ElementPropertyDescriptor)
      {
        propertyDescriptor = (ElementPropertyDescriptor)context.PropertyDescriptor;
      }
      else if (context.PropertyDescriptor is IsReadOnlyPropertyDescriptor)
      {
        propertyDescriptor = (ElementPropertyDescriptor)((IsReadOnlyPropertyDescriptor)context.PropertyDescriptor).WrappedPropertyDescriptor;
      }

      if (propertyDescriptor != null && propertyDescriptor.ModelElement is InPort)
      {
        inPort = propertyDescriptor.ModelElement as InPort;
        return true;
      }
      return false;
    }
    /// <summary>
    /// Gets a value indicating whether this object supports a standard set of values that can be picked from a list using the specified context.
    /// </summary>
    /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a format context.</param>
    /// <returns>true if System.ComponentModel.TypeConverter.GetStandardValues() should be called to find a common set of values the object supports; otherwise, false.</returns>
    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
      return true;
    }

    /// <summary>
    /// Gets a value indicating whether the collection of standard values returned from System.ComponentModel.TypeConverter.GetStandardValues() is an exclusive list of possible values
    /// </summary>
    /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a format context.</param>
    /// <returns>true if the System.ComponentModel.TypeConverter.StandardValuesCollection returned from System.ComponentModel.TypeConverter.GetStandardValues() is an exhaustive list of possible values; false if other values are possible</returns>
    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
    {
      return true;
    }

    /// <summary>
    /// Returns a collection of standard values for the data type this type converter is designed for when provided with a format context.
    /// </summary>
    /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a format context that can be used to extract additional information about the environment from which this converter is invoked. This parameter or properties of this parameter can be null.</param>
    /// <returns>A System.ComponentModel.TypeConverter.StandardValuesCollection that holds a standard set of valid values, or null if the data type does not support a standard set of values.</returns>
    public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
      InPort inPort = null;
      if (!TryGetInPort(context, out inPort))
      {
        return base.GetStandardValues(context);
      }

      if (inPort == null)
      {
        return base.GetStandardValues(context);
      }

      if (inPort.InPortSettings != null)
      {
        var helper = inPort.InPortSettings as IInPortSettingsPropertyDescriptorHelper;
        if (helper != null)
        {
          //Get values
          IEnumerable<string> values = helper.GetExclusiveDeactivate1Values();
          //Convert values and create collection
          TypeConverter.StandardValuesCollection collection = null;
          if (values != null)
          {
            collection = new TypeConverter.StandardValuesCollection(values.ToList<string>());
          }
          // When the helper yields no values, this returns null and does not fall back to the base
          // values.
          return collection;
        }
      }
      return base.GetStandardValues(context);
    }
  }

  /// <summary>
  /// Defines the type converter for the InPortSettings.Deactivate2 property
  /// </summary>
  public class Deactivate2TypeConverter : TypeConverter
  {
    /// <summary>
    /// Same lookup as in ChannelInterfaceTypeConverter: read-only wrappers are unwrapped to reach
    /// the port.
    /// </summary>
    private bool TryGetInPort(ITypeDescriptorContext context, out InPort inPort)
    {
      inPort = null;
      if (context == null)
      {
        return false;
      }
      if (context.Instance == null)
      {
        return false;
      }
      ElementPropertyDescriptor propertyDescriptor = null;

      if (context.PropertyDescriptor is ElementPropertyDescriptor)
      {
        propertyDescriptor = (ElementPropertyDescriptor)context.PropertyDescriptor;
      }
      else if (context.PropertyDescriptor is IsReadOnlyPropertyDescriptor)
      {
        propertyDescriptor = (ElementPropertyDescriptor)((IsReadOnlyPropertyDescriptor)context.PropertyDescriptor).WrappedPropertyDescriptor;
      }

      if (propertyDescriptor != null && propertyDescriptor.ModelElement is InPort)
      {
        inPort = propertyDescriptor.ModelElement as InPort;
        return true;
      }
      return false;
    }
    /// <summary>
    /// Gets a value indicating whether this object supports a standard set of values that can be picked from a list using the specified context.
    /// </summary>
    /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a format context.</param>
    /// <returns>true if System.ComponentModel.TypeConverter.GetStandardValues() should be called to find a common set of values the object supports; otherwise, false.</returns>
    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
      return true;
    }

    /// <summary>
    /// Gets a value indicating whether the collection of standard values returned from System.ComponentModel.TypeConverter.GetStandardValues() is an exclusive list of possible values
    /// </summary>
    /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a format context.</param>
    /// <returns>true if the System.ComponentModel.TypeConverter.StandardValuesCollection returned from System.ComponentModel.TypeConverter.GetStandardValues() is an exhaustive list of possible values; false if other values are possible</returns>
    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
    {
      return true;
    }

    /// <summary>
    /// Returns a collection of standard values for the data type this type converter is designed for when provided with a format context.
    /// </summary>
    /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a format context that can be used to extract additional information about the environment from which this converter is invoked. This parameter or properties of this parameter can be null.</param>
    /// <returns>A System.ComponentModel.TypeConverter.StandardValuesCollection that holds a standard set of valid values, or null if the data type does not support a standard set of values.</returns>
    public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
      InPort inPort = null;
      if (!TryGetInPort(context, out inPort))
      {
        return base.GetStandardValues(context);
      }

      if (inPort == null)
      {
        return base.GetStandardValues(context);
      }

      if (inPort.InPortSettings != null)
      {
        var helper = inPort.InPortSettings as IInPortSettingsPropertyDescriptorHelper;
        if (helper != null)
        {
          //Get values
          IEnumerable<string> values = helper.GetExclusiveDeactivate2Values();
          //Convert values and create collection
          TypeConverter.StandardValuesCollection collection = null;
          if (values != null)
          {
            collection = new TypeConverter.StandardValuesCollection(values.ToList<string>());
          }
          // When the helper yields no values, this returns null and does not fall back to the base
          // values.
          return collection;
        }
      }
      return base.GetStandardValues(context);
    }
  }

  /// <summary>
  /// Defines the UI type editor for the InPort.MaxDeviation property
  /// </summary>
  public class MaxDeviationValueUIEditor : UITypeEditor
  {
    /// <summary>
    /// Width of the editable value; (14 + 7) / 8 = 2 bytes are shown in the dialog.
    /// </summary>
    private const int MAX_DEVIATION_BITS = 14;
    /// <summary>
    /// A type of editor for a particular object member
    /// </summary>
    /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that can be used to gain additional context information.</param>
    /// <returns>The appropriated edit and display page types</returns>
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      // Only an unwrapped ElementPropertyDescriptor gets the modal dialog; a read-only wrapped
      // property falls back to the base style.
      if (context != null && context.PropertyDescriptor is ElementPropertyDescriptor)
      {
        InPort port = (context.PropertyDescriptor as ElementPropertyDescriptor).ModelElement as InPort;
        if (port != null && ((TwinSAFEFBPortDataType)port.PortDataType).IsAnalogValue())
        {
          // this is an Analog input port
          return UITypeEditorEditStyle.Modal;
        }
      }
      return base.GetEditStyle(context);
    }

    /// <summary>
    /// Edits the specified object's value using the editor style indicated by the System.Drawing.Design.UITypeEditor.GetEditStyle() method
    /// </summary>
    /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that can be used to gain additional context information.</param>
    /// <param name="provider">An System.IServiceProvider that this editor can use to obtain services.</param>
    /// <param name="value">The object to edit.</param>
    /// <returns>The new value of the object. If the value of the object has not changed, this should return the same object it was passed.</returns>
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      // Only boxed Int64 values are edited; any other value type falls through to the default
      // editor.
      if (context == null || provider == null || value == null ||
          value.GetType() != typeof(Int64))
      {
        // default behavior in case there is no context or no service provider
        return base.EditValue(context, provider, value);
      }

      InPort port = null;
      if (context.PropertyDescriptor is ElementPropertyDescriptor)
      {

        port = (context.PropertyDescriptor as ElementPropertyDescriptor).ModelElement as InPort;
      }

      // extract the port type from the property being edited
      if (port == null)
      {
        return base.EditValue(context, provider, value);
      }

      // The port data type decides which dialog is used in the overload below.
      TwinSAFEFBPortDataType portDataType = (TwinSAFEFBPortDataType)port.PortDataType;

      // the type of port being edited determines how to process the value in the editor
      return EditValue(provider, (long)value, portDataType);
    }
    /// <summary>
    /// Edits the specified value field using the appropriate modal hex editor.
    /// </summary>
    /// <param name="provider">Service provider used to obtain the IUIService to display the editor.</param>
    /// <param name="value">The value to edit.</param>
    /// <param name="portDataType">Defines the port data type. Only analog value types are supported.</param>
    /// <returns>The newly edited value.</returns>
    public long EditValue(IServiceProvider provider, long value, TwinSAFEFBPortDataType portDataType)
    {
      // convert the value to a 64-bit byte-array
      byte[] converted = BitConverter.GetBytes(value);
      // The byte handling below expects the least significant byte first on every platform.
      if (!BitConverter.IsLittleEndian)
      {
        Array.Reverse(converted);  // this function uses little-endian byte ordering
      }

      // copy the value bits into a new 16-bit byte array (the value is in the lowest 14 bits)
      byte[] timeOnly = new byte[((MAX_DEVIATION_BITS + 7) / 8)];
      // Copies only the low 2 bytes; for example 0x1234 gives the bytes { 0x34, 0x12 }. The upper
      // 6 bytes of the value stay untouched in the array.
      Array.Copy(converted, 0, timeOnly, 0, ((MAX_DEVIATION_BITS + 7) / 8));

      // create the window with the correct expected byte sizes
      ByteArrayEditorDialog _window = null;
      // For non-analog types no dialog is created, and the value is returned unchanged.
      if (portDataType.IsAnalogValue())
      {
        _window = new ByteArrayEditorDialog(timeOnly, MAX_DEVIATION_BITS, false);
      }

      // sanity check
      if (_window == null)
      {
        return value;
      }

      // set the start position and display the editor to the user
      _window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      // Blocks until the dialog closes; the dialog edits timeOnly in place.
      WindowHelper.ShowModal(_window);

      // if the user selected OK (non-null value, value == true), set the edited value
      if (_window.DialogResult.HasValue)
      {
        // A false or null DialogResult, as from Cancel or closing the window, keeps the original
        // value.
        if (_window.DialogResult.Value)
        {
          // put the value bytes back into the array
          Array.Copy(timeOnly, 0, converted, 0, ((MAX_DEVIATION_BITS + 7) / 8));

          // return to platform allignment
          if (!BitConverter.IsLittleEndian)
          {
            Array.Reverse(converted);
          }

          // convert back into a long
          Int64 realValue = BitConverter.ToInt64(converted, 0);

          // The reassembled value still carries the original upper bytes; GetValidValue is applied
          // to the whole 64-bit value before it is returned.
          return portDataType.GetValidValue(realValue);
        }
      }

      return value;
    }
  }

  /// <summary>
  /// Defines the type converter for the InPort.MaxDeviation property for TypeConversion
  /// </summary>
  public class MaxDeviationValueTypeConverter : TypeConverter
  {
    /// <summary>
    /// Returns NONE with false when no InPort can be found; callers also treat NONE as unsupported.
    /// </summary>
    private bool TryGetTwinSAFEFBPortDataType(ITypeDescriptorContext context, out TwinSAFEFBPortDataType portDataType)
    {
      portDataType = TwinSAFEFBPortDataType.NONE;
      if (context == null)
      {
        return false;
      }
      if (context.Instance == null)
      {
        return false;
      }
      ElementPropertyDescriptor propertyDescriptor = null;

      if (context.PropertyDescriptor is ElementPropertyDescriptor)
      {
        propertyDescriptor = (ElementPropertyDescriptor)context.PropertyDescriptor;
      }
      else if (context.PropertyDescriptor is IsReadOnlyPropertyDescriptor)
      {
        propertyDescriptor = (ElementPropertyDescriptor)((IsReadOnlyPropertyDescriptor)context.PropertyDescriptor).WrappedPropertyDescriptor;
      }

      if (propertyDescriptor != null && propertyDescriptor.ModelElement is InPort)
      {
        InPort inPort = propertyDescriptor.ModelElement as InPort;
        portDataType = (TwinSAFEFBPortDataType)inPort.PortDataType;
        return true;
      }
      return false;
    }

    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
      TwinSAFEFBPortDataType portDataType;
      if (typeof(string) == destinationType && TryGetTwinSAFEFBPortDataType(context, out portDataType) && TwinSAFEFBPortDataType.NONE != portDataType)
      {
        // a string value can be converted to a value of type long, the text is the number value
        return true;
      }
      return base.CanConvertTo(context, destinationType);
    }
    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
    {
      TwinSAFEFBPortDataType portDataType;
      if (typeof(string) == destinationType &&
        value is Int64 &&
        TryGetTwinSAFEFBPortDataType(context, out portDataType) && TwinSAFEFBPortDataType.NONE != portDataType)
      {
        // convert from long to string
        Int64 uintValue = (Int64)value;
        // The display always uses UINT formatting, whatever the port's own data type.
        portDataType = TwinSAFEFBPortDataType.UINT;
        return portDataType.ProduceString(uintValue);
      }
      return base.ConvertTo(context, culture, value, destinationType);
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      TwinSAFEFBPortDataType portDataType;
      // Only BOOL ports accept typed text; for every other type, text input is refused and the
      // value cannot be typed in.
      if (typeof(string) == sourceType && TryGetTwinSAFEFBPortDataType(context, out portDataType) && TwinSAFEFBPortDataType.BOOL == portDataType)
      {
        return true;// special case where string values can be converted
      }
      return false;
    }
    public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
    {
      // Throws on a null value, because GetType is called before any check.
      if (value.GetType() != typeof(string))
      {
        // normal conversion
        return base.ConvertFrom(context, culture, value);
      }
      TwinSAFEFBPortDataType portDataType;
      if (!TryGetTwinSAFEFBPortDataType(context, out portDataType))
      {
        return base.ConvertFrom(context, culture, value);
      }

      if (TwinSAFEFBPortDataType.BOOL != portDataType)
      {
        return base.ConvertFrom(context, culture, value);  // only support BOOL type conversion here
      }

      // perform the string parse of "false" and "true" text
      Boolean boolVal;
      if (!Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils.StringParsing.TryParseBool((string)value, out boolVal))
      {
        return base.ConvertFrom(context, culture, value);
      }
      // Maps the parsed text to the long values 1 and 0, the same values the dropdown offers.
      return boolVal ? 1L : 0L;
    }
    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
      // only support standard values on boolean data types.
      // values are tied to TwinSAFE input values: activated (true) and not activated (false)
      TwinSAFEFBPortDataType portDataType;
      if (TryGetTwinSAFEFBPortDataType(context, out portDataType) && TwinSAFEFBPortDataType.BOOL == portDataType)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// For BOOL ports the dropdown offers the long values 0 and 1, which ConvertTo shows as
    /// numbers.
    /// </summary>
    public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
      TwinSAFEFBPortDataType portDataType;
      if (!GetStandardValuesSupported(context) || !TryGetTwinSAFEFBPortDataType(context, out portDataType) || TwinSAFEFBPortDataType.BOOL != portDataType)
      {
        return base.GetStandardValues(context);
      }

      // create the standard value collection based on the port type
      return new TypeConverter.StandardValuesCollection(new Int64[] { 0, 1 });
    }

    /// <summary>
    /// The base result is ignored; only BOOL ports get an exclusive list.
    /// </summary>
    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
    {
      // only boolean ports have an exclusive list of standard values
      base.GetStandardValuesExclusive(context);
      TwinSAFEFBPortDataType portDataType;
      if (!GetStandardValuesSupported(context) || !TryGetTwinSAFEFBPortDataType(context, out portDataType) || TwinSAFEFBPortDataType.BOOL != portDataType)
      {
        return false;
      }
      return true;
    }
  }
}
