/*
 * Collects the offline project CRC of each multi-setting data set and shows them together in a
 * modal dialog. The handler's stored target system config is always listed first as "MS_1". It is
 * followed by every config from the dictionary built by GetTargetSystemConfigsWitdIds(false). Each
 * of those gets its CRC calculated before it is added. Nothing is shown when the handler or
 * multi-setting is missing, or when the dictionary is empty. The dictionary is disposed when the
 * method ends.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling
{
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows;
  using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel;
  using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
  using Microsoft.Internal.VisualStudio.PlatformUI;

  class MsDataSetCrcDialog
  {
    private MultiSettingViewModel mMultiSettingViewModel;

    internal MsDataSetCrcDialog(MultiSettingViewModel msvm)
    {
      mMultiSettingViewModel = msvm;
    }

    internal void ShowDialog()
    {
      if (mMultiSettingViewModel.TargetSystemHandler == null)
      {
        return;
      }

      MultiSetting ms = mMultiSettingViewModel.MultiSetting;
      if (ms == null)
      {
        return;
      }

      using (MultiSettingsTargetSystemConfigDictionary mstsc = ms.GetTargetSystemConfigsWitdIds(false))
      {
        if (!mstsc.Any())
        {
          return; //there are no safe control projects
        }
        TargetSystemConfigHSafetyPLC defaultHsc = (TargetSystemConfigHSafetyPLC)mMultiSettingViewModel.TargetSystemHandler.StoredTargetSystemConfig;

        MsDataSetCrcDialogModelItem defaultItem = new MsDataSetCrcDialogModelItem("MS_1", defaultHsc);
        List<MsDataSetCrcDialogModelItem> crcItems = new List<MsDataSetCrcDialogModelItem>();
        crcItems.Add(defaultItem);

        foreach (KeyValuePair<int, TargetSystemConfigHSafetyPLC> mstscKeyValue in mstsc)
        {
          // Only the dictionary configs are recalculated here; key 2, for example, is listed as
          // "MS_2", while the default MS_1 config is used as stored.
          mstscKeyValue.Value.CalculateOfflineProjectCrc();
          defaultItem = new MsDataSetCrcDialogModelItem(string.Format("MS_{0}", mstscKeyValue.Key), mstscKeyValue.Value);
          crcItems.Add(defaultItem);
        }

        MsDataSetCrcDialogView view = new MsDataSetCrcDialogView();
        view.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        view.ViewModel.MsDataSetCrcCollection = new System.Collections.ObjectModel.ObservableCollection<MsDataSetCrcDialogModelItem>(crcItems);
        // The OK button is enabled before the view opens modally, centred on its owner.
        view.ViewModel.EnableOkButton = true;

        WindowHelper.ShowModal(view);
      }
    }
  }
}
