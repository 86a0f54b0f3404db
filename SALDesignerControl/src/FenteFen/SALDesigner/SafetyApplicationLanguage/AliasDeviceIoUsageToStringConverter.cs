/*
 * Builds the display text for an alias device IO usage in the form device.channel (group), with
 * ??? standing in for any part that cannot be found. It takes the same three multi-binding values
 * as the brush converter. The alias device is resolved through the ICrossFileReferenceUpdator's
 * directory by SdsId. The IO is matched by the same direction, channel and function rules, with
 * the device's internal IOs as a fallback. The group part is the caption of the group node under
 * the device's safety file node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Globalization;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Modeling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
  public class AliasDeviceIoUsageToStringConverter
    : IMultiValueConverter
  {
    /// <summary cref="IMultiValueConverter.Convert" />
    /// <exception cref="ArgumentException" />
    /// <exception cref="Exception" />
    /// <exception cref="Exception" />
    /// <exception cref="Exception" />
    public object Convert(object[] values,
                          Type targetType,
                          object parameter,
                          CultureInfo culture)
    {
      if (values.Length != ExpectedParameters)
      {
        throw new ArgumentException(ExceptionMessage);
      }

      // Only string targets are served; any other target type gets UnsetValue so WPF falls back to
      // its default.
      if (targetType != typeof(string))
      {
        return System.Windows.DependencyProperty.UnsetValue;
      }

      IAliasDeviceIoUsage aliasDeviceIoUsage = null;
      ICrossFileReferenceUpdator aliasDeviceDirectoryProvider = null;
      List<object> others = new List<object>();
      for (int index = 0;
           index < values.Length;
           index++)
      {
        switch (values[index])
        {
          case IAliasDeviceIoUsage valueAsIAliasDeviceIoUsage:
            if (aliasDeviceIoUsage != null)
            {
              throw new Exception("Only one IAliasDeviceIoUsage is allowed");
            }

            aliasDeviceIoUsage = valueAsIAliasDeviceIoUsage;
            break;


          case ICrossFileReferenceUpdator valueAsResolverObjectProvider:
            if(aliasDeviceDirectoryProvider != null)
            {
              throw new ArgumentException("Only one resolver object provider is allowed");
            }

            aliasDeviceDirectoryProvider = valueAsResolverObjectProvider;
            break;
            
          default:
            others.Add(values[index]);
            break;
        }
      }

      AliasDeviceDirectory aliasDeviceDirectory = aliasDeviceDirectoryProvider?.AliasDeviceDirectory;
      if (aliasDeviceDirectory == null || aliasDeviceIoUsage == null)
      {
        return System.Windows.DependencyProperty.UnsetValue;
      }

      if (aliasDeviceIoUsage is ModelElement document)
      {
        if (document.IsDeleting ||
            document.IsDeleted ||
            document.Store == null)
        {
          return System.Windows.DependencyProperty.UnsetValue;
        }
      }

      AliasDevice aliasDevice = aliasDeviceDirectory.GetAliasDevice(aliasDeviceIoUsage.SdsId);
      if (aliasDevice == null)
      {
        // A device that no longer exists yields the localized error text instead of a partial
        // description.
        return MissingAliasDevice;
      }

      // A blank device name still produces text. Example: a nameless device with channel In3 in
      // Group A gives ???.In3 (Group A).
      string aliasDeviceName = MissingName;
      if (!string.IsNullOrWhiteSpace(aliasDevice.Name))
      {
        aliasDeviceName = aliasDevice.Name;
      }

      if (aliasDeviceIoUsage.VariableUsages == null)
      {
        return System.Windows.DependencyProperty.UnsetValue;
      }

      IoDirection direction;
      // Usage maps to Out and assignment to In. If neither flag is set, Binding.DoNothing keeps
      // the text already shown instead of clearing it.
      if (aliasDeviceIoUsage.VariableUsages.IsUsage)
      {
        direction = IoDirection.Out;
      }
      else if (aliasDeviceIoUsage.VariableUsages.IsAssignment)
      {
        direction = IoDirection.In;
      }
      else
      {
        return System.Windows.Data.Binding.DoNothing;
      }

      // Unlike the brush converter, a missing, ambiguous or unnamed IO does not stop the
      // conversion; only the channel part stays ???.
      string channelName = MissingName;

      // 1. Search in aliasDevice.IOs
      System.Func<IAliasDeviceIO, bool> selector = item =>
        ((item.SafetyType & (IoSafetyType.Standard |
                             IoSafetyType.SafetySil1 |
                             IoSafetyType.SafetySil2 |
                             IoSafetyType.SafetySil3 |
                             IoSafetyType.SafetyCustom)) != 0 &&
          item.Direction == direction &&
          item.BitOffsData + 1 == aliasDeviceIoUsage.ChannelId &&
          (
            aliasDeviceIoUsage.FunctionId == item.FunctionId||
            aliasDeviceIoUsage.FunctionId == 0 ||
            item.FunctionId == 0));
      
      // Uses the same selector as the brush converter: a listed safety flag, the same direction,
      // BitOffsData + 1 equal to ChannelId, and a function id that matches or is 0 on either side.
      List<IAliasDeviceIO> ioList = aliasDevice.IOs.Where(item => selector(item)).ToList();

      // 2. if no IO was found, search in aliasDevice.InternalIOs.
      if (ioList.Count == 0 && aliasDevice.CanHaveInternalIOs)
      {
            ioList = aliasDevice.InternalIOs.Where(item => selector(item)).ToList();
      }

      // 3. if found is only one, and name is valid, use name.
      if (ioList.Count == 1 &&
          !string.IsNullOrWhiteSpace(ioList[0].Name))
      {
        channelName = ioList[0].Name;
      }

      // 4. generate description
      string groupName = MissingName;
      // Each link in the chain is checked for null, so a device without a file node, group node or
      // caption gives ??? instead of throwing.
      if (aliasDevice.SafetyFileNode != null &&
          aliasDevice.SafetyFileNode.GroupNode != null &&
          !string.IsNullOrWhiteSpace(aliasDevice.SafetyFileNode.GroupNode.Caption))
      {
        groupName = aliasDevice.SafetyFileNode.GroupNode.Caption;
      }

      // Example: device Dev1, IO In3 and group caption Group A give Dev1.In3 (Group A).
      return $"{aliasDeviceName}.{channelName} ({groupName})";
    }

    /// <summary cref="IMultiValueConverter.ConvertBack" />
    /// <exception cref="NotSupportedException" />
    public object[] ConvertBack(object value,
                                Type[] targetTypes,
                                object parameter,
                                CultureInfo culture)
    {
      throw new NotSupportedException();
    }


    private static int ExpectedParameters = 3;
    private static string ExceptionMessage = "AliasDeviceIoUsageToStringConverter has to bind to an AliasDeviceIoUsage, an ICrossFileReferenceUpdateMediator and an object that changes whenever a AliasDevice, SafetyApplication file,... has been renamed (or added or removed).";
    private static string MissingAliasDevice = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Error_AliasDeviceDoesNotExistAnymore;
    /// <summary>
    /// Placeholder for each name that is null, blank or cannot be resolved.
    /// </summary>
    private static string MissingName = "???";
  }
}
