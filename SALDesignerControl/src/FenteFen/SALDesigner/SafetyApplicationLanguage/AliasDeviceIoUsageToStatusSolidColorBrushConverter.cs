/*
 * Picks the brush that colours an alias device IO usage: a solid colour for a resolved safe or
 * standard IO, and a split broken brush when the usage cannot be resolved. A WPF multi-binding
 * hands Convert exactly three values. Convert sorts out the IAliasDeviceIoUsage and the
 * ICrossFileReferenceUpdator and takes the alias device directory from the latter. It then looks
 * up the device by SdsId and the single IO matching the usage's direction, channel and function.
 * The shared colours, brushes and legend texts live in AliasDeviceIoUsageColorBrushes, whose
 * broken brush comes from BrokenBrushesHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Modeling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Microsoft.VisualStudio.Shell.Interop;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
  /// <summary>
  /// All members are static, so every binding that uses this converter gets the same brush
  /// instances back.
  /// </summary>
  public static class AliasDeviceIoUsageColorBrushes
  {
    public static readonly Color SafeIoBackgroundColor = Color.FromArgb(255, 250, 255, 110); // #FAFF6E. Nice for dark and light backgrounds.
    public static readonly Color SafeIoForegroundColor = Colors.Black;
    public static readonly Color StrdIoBackgroundColor = Colors.White;
    public static readonly Color StrdIoForegroundColor = Colors.Black;

    public static Brush SafeIoBrush = new SolidColorBrush(SafeIoBackgroundColor);
    /// <summary>
    /// Static initializers run in textual order, so StrdIoBackgroundColor is already set here. The
    /// result shows the broken colour on one half and the standard white on the other.
    /// </summary>
    public static Brush BrokenBrush = BrokenBrushesHelper.CreateBrokenBrush(StrdIoBackgroundColor);
    public static Brush StrdIoBrush = new SolidColorBrush(StrdIoBackgroundColor);

    public static string SafeIoText = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.VariableMappingToolWindow_ColourCodeLegend_SafeIoText;
    public static string BrokenText = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.VariableMappingToolWindow_ColourCodeLegend_BrokenText;
    public static string StrdIoText = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.VariableMappingToolWindow_ColourCodeLegend_StrdIoText;
  }

  public class AliasDeviceIoUsageToStatusSolidColorBrushConverter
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
      // The count must match exactly. Any other count throws instead of returning UnsetValue, so a
      // misconfigured binding fails loudly.
      if (values.Length != ExpectedParameters)
      {
        throw new ArgumentException(ExceptionMessage);
      }

      // Only a Brush target is served. Other target types get UnsetValue, which lets WPF use the
      // binding's fallback or default value.
      if (targetType != typeof(System.Windows.Media.Brush))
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
        // Type patterns never match null, so null values land in the default branch along with the
        // third binding value. A value implementing both interfaces is taken as the
        // IAliasDeviceIoUsage, because that case comes first.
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
            if (aliasDeviceDirectoryProvider != null)
            {
              throw new Exception("Only one resolver object provider is allowed");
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

      // If object is not valid anymore, there is no need on doing any updates. We might be in a deserialising operation or the user requested to delete the item.
      if (aliasDeviceIoUsage is ModelElement document)
      {
        if (document.IsDeleted ||
            document.IsDeleting ||
            document.Store == null)
        {
          return System.Windows.DependencyProperty.UnsetValue;
        }
      }

      // A device id that no longer resolves is shown with the broken brush rather than left unset.
      AliasDevice aliasDevice = aliasDeviceDirectory.GetAliasDevice(aliasDeviceIoUsage.SdsId);
      if (aliasDevice == null)
      {
        return AliasDeviceIoUsageColorBrushes.BrokenBrush;
      }

      if (aliasDeviceIoUsage.VariableUsages == null)
      {
        return System.Windows.DependencyProperty.UnsetValue;
      }

      IoDirection direction;
      // IsUsage maps to Out and IsAssignment to In. IsUsage is checked first, so if both are true
      // the direction is Out. With neither flag set no IO can match, so the broken brush is
      // returned.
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
        return AliasDeviceIoUsageColorBrushes.BrokenBrush;
      }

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
            aliasDeviceIoUsage.FunctionId == item.FunctionId ||
            aliasDeviceIoUsage.FunctionId == 0 ||
            item.FunctionId == 0));


      // The selector accepts an IO that carries any of the five listed safety flags and has the
      // same direction. Its BitOffsData must be one less than ChannelId, and its function id must
      // match or be 0 on either side. Example: ChannelId 3 with FunctionId 0 matches an IO with
      // BitOffsData 2 and any FunctionId.
      List<IAliasDeviceIO> ioList = aliasDevice.IOs.Where(item => selector(item)).ToList();

      // 2. if no IO was found, search in aliasDevice.InternalIOs.
      if (ioList.Count == 0 && aliasDevice.CanHaveInternalIOs)
      {
        // Internal IOs are consulted only when the regular list gave no match and the device
        // allows them, so any match in IOs wins.
        ioList = aliasDevice.InternalIOs.Where(item => selector(item)).ToList();
      }

      // 3. exactly one IO with a valid name is required.
      if (ioList.Count != 1 ||
          string.IsNullOrWhiteSpace(ioList[0].Name))
      {
        // No match and two or more matches are both treated as broken, and so is a single match
        // without a name.
        return AliasDeviceIoUsageColorBrushes.BrokenBrush;
      }

      // Any SafetyAny bit on the matched IO selects the safe brush; otherwise the white standard
      // brush is returned.
      if ((ioList[0].SafetyType & IoSafetyType.SafetyAny) != 0)
      {
        return AliasDeviceIoUsageColorBrushes.SafeIoBrush;
      }

      return AliasDeviceIoUsageColorBrushes.StrdIoBrush;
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
    private static string ExceptionMessage = "AliasDeviceIoUsageToStatusSolidColorBrushConverter has to bind to an AliasDeviceIoUsage, an ICrossFileReferenceUpdateMediator and an object that changes whenever a AliasDevice, SafetyApplication file,... has been renamed (or added or removed).";
  }
}
