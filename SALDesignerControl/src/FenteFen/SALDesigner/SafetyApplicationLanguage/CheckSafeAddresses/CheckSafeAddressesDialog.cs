/*
 * Lets the user compare the safe address stored for the target system and each alias device with
 * the address read from hardware, then writes back the addresses chosen in a modal dialog. One row
 * is built for the target system and one for each alias device, and a default choice is
 * preselected on each row. After OK, only rows whose choice changes the stored address are kept.
 * For a single setting, edit permission is queried for the affected files and the addresses are
 * written through the alias device directory and the target system handler. For a multi setting,
 * the project data of the active target device is edited in the freshest multi-setting and a
 * change notification is raised.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

using Microsoft.Internal.VisualStudio.PlatformUI;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage.CheckSafeAddresses
{
  class CheckSafeAddressesDialog
  {
    public void CheckSafeAddresses(SafetyProjectNode prjNode)
    {
      var dialog = new CheckSafeAddressesView();
      dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;

      ObservableCollection<CheckSafeAddressesModelItem> safeAddressCollection = new ObservableCollection<CheckSafeAddressesModelItem>();
      TargetSystemConfig tsc = null;

      // The active configuration is used when it differs from the stored one; otherwise the latest
      // one is fetched.
      if (prjNode.TargetSystemHandler.ActiveTargetSystemConfig != prjNode.TargetSystemHandler.StoredTargetSystemConfig)
        tsc = prjNode.TargetSystemHandler.ActiveTargetSystemConfig;
      else
        tsc = prjNode.TargetSystemHandler.GetLatestTargetSystemConfig();


      // target system
      var modelItem = new CheckSafeAddressesModelItem((uint)tsc.FsoeAddress, 1);
      modelItem.TwinSAFEGroupName = prjNode.Caption;
      if (!String.IsNullOrEmpty(tsc.TargetSystemObjectName))
        modelItem.SafetyAliasDeviceName = tsc.TargetSystemObjectName;
      else
        modelItem.SafetyAliasDeviceName = "n.a.";

      // The value -1 means no hardware address is known; only a TargetSystemConfigHSafetyPLC
      // configuration is asked for one.
      int hwSafeAddress = -1;
      if (tsc is TargetSystemConfigHSafetyPLC)
        hwSafeAddress = ((TargetSystemConfigHSafetyPLC)tsc).AdsCommunicator.GetFsoeAddress();

      if (hwSafeAddress != -1)
      {
        modelItem.HardwareAddress = hwSafeAddress.ToString();
        modelItem.UintHardwareAddress = (uint)hwSafeAddress;
        modelItem.TakeHardwareAddressIsEnabled = true;

        // This preselects the default choice: keep the address when it already matches the
        // hardware, else take the hardware one. With stored 5 and hardware 7, TakeHardwareAddress
        // is preselected.
        if (modelItem.CurrentSafeAddress == modelItem.UintHardwareAddress)
          modelItem.TakeNoneAddress = true;
        else
          modelItem.TakeHardwareAddress = true;
      }
      else
      {
        // Without a hardware address the hardware option is disabled and keeping the current
        // address is preselected.
        modelItem.HardwareAddress = Resources.GeneralStrings_ValueNotAvailableShort;
        modelItem.TakeHardwareAddressIsEnabled = false;
        modelItem.TakeNoneAddress = true;
      }
      safeAddressCollection.Add(modelItem);


      // ALIAS DEVICES
      int counter = 2;

      List<SafetyAliasDevice> safetyAliasDevices = new List<SafetyAliasDevice>();
      // A single setting takes the latest alias devices from the directory, while a multi setting
      // uses the configuration's own alias device list.
      if( !tsc.IsMultiSetting )
        safetyAliasDevices.AddRange( prjNode.AliasDeviceDirectory.GetLatestSafetyAliasDevices() );
      else
        safetyAliasDevices.AddRange(tsc.SafetyAliasDevices_MultiSetting);

      foreach( SafetyAliasDevice aliasDevice in safetyAliasDevices )
      {
        modelItem = new CheckSafeAddressesModelItem(aliasDevice.SafeAddress, counter);

        modelItem.SafetyAliasDevice = aliasDevice;
        modelItem.TwinSAFEGroupName = aliasDevice.GroupNode.Caption;
        modelItem.SafetyAliasDeviceName = aliasDevice.Name;
        uint hardwareAddress;
        // The same preselection rule as for the target system row applies here.
        if ( aliasDevice.GetHardwareAddress( out hardwareAddress ) )
        {
          modelItem.HardwareAddress = hardwareAddress.ToString();
          modelItem.UintHardwareAddress = hardwareAddress;
          modelItem.TakeHardwareAddressIsEnabled = true;

          if ( aliasDevice.SafeAddress == hardwareAddress )
            modelItem.TakeNoneAddress = true;
          else
            modelItem.TakeHardwareAddress = true;
        }
        else
        {
          modelItem.HardwareAddress = Resources.GeneralStrings_ValueNotAvailableShort;
          modelItem.TakeHardwareAddressIsEnabled = false;
          modelItem.TakeNoneAddress = true;
        }
        safeAddressCollection.Add( modelItem );
        counter++;
      }
      // The rows must be assigned before ShowModal so the view shows them.
      dialog.ViewModel.CheckSafeAddressesModelItemCollection = safeAddressCollection;

      WindowHelper.ShowModal( dialog );

      if( dialog.OkButtonExecuted )
      {
        // A row counts as changed when the enabled hardware option differs from the current
        // address, or when the new-address option holds a different value. With current 5,
        // choosing a new address of 5 leaves the row out.
        List<CheckSafeAddressesModelItem> changedItemsList =
          dialog.ViewModel.CheckSafeAddressesModelItemCollection.Where( i => ( i.TakeHardwareAddress && i.TakeHardwareAddressIsEnabled && i.CurrentSafeAddress != i.UintHardwareAddress )
                                                            || ( i.NewSafeAddress != i.CurrentSafeAddress && i.TakeNewSafeAddress ) ).ToList();

        if( !changedItemsList.Any() )
          return;

        // Only the target system row has no SafetyAliasDevice, so a non-null result means the
        // target system address changed.
        var asdItem = changedItemsList.FirstOrDefault( i => i.SafetyAliasDevice == null );

        if( !tsc.IsMultiSetting) // single setting
        {
          // Edit permission is requested at once for every file to be written: the stored target
          // configuration file when the target row changed, plus each changed alias device file.
          var queryEdit = (IVsQueryEditQuerySave2)prjNode.GetService(typeof(SVsQueryEditQuerySave));

          List<string> fileNames = new List<string> { };
          if( asdItem != null )
            fileNames.Add( prjNode.TargetSystemHandler.StoredTargetSystemConfig.FilePath );
          fileNames.AddRange( changedItemsList.Where( obj => obj.SafetyAliasDevice != null ).Select( i => ( i.SafetyAliasDevice.SafetyFileNode ).Url ) );

          string[] fileNamesArray = fileNames.ToArray();
          uint pdwQESResult; // result

          tagVSQueryEditFlags pfQueryEditFlags = tagVSQueryEditFlags.QEF_DisallowInMemoryEdits; // flags to not allow changes if in memory

          uint[] pdwEditVerdicts = new uint[fileNamesArray.Count()];
          VSQEQS_FILE_ATTRIBUTE_DATA[] pdwEditFlags = new VSQEQS_FILE_ATTRIBUTE_DATA[fileNamesArray.Count()];

          // If the query call itself fails, nothing is written. Otherwise each file is checked
          // again below with a report-only CanEditFile before it is written.
          if( ErrorHandler.Failed( queryEdit.QueryEditFiles( (uint)pfQueryEditFlags,
                                                              fileNamesArray.Count(),
                                                              fileNamesArray,
                                                              pdwEditVerdicts,
                                                              pdwEditFlags,
                                                              out pdwQESResult,
                                                              out pdwQESResult ) ) )
            return;

          // Only alias device rows whose file reports as editable are written.
          List<CheckSafeAddressesModelItem> safetyAliasDeviceList = changedItemsList.Where( i => ( i.SafetyAliasDevice != null ) && prjNode.CanEditFile( i.SafetyAliasDevice.SafetyFileNode.Url, tagVSQueryEditFlags.QEF_ReportOnly, false ) ).ToList();

          // The two lists are built from the same filter in the same order, so each SdsId lines up
          // by index with its address.
          List<int> sdsIdList = safetyAliasDeviceList.Where( i => ( i.SafetyAliasDevice != null ) && i.TakeHardwareAddress ).Select( item => item.SafetyAliasDevice.SdsId ).ToList();
          List<uint> safeAddressList = safetyAliasDeviceList.Where( i => ( i.SafetyAliasDevice != null ) && i.TakeHardwareAddress ).Select( item => item.UintHardwareAddress ).ToList();
          bool allItemsSavedSuccessful = prjNode.AliasDeviceDirectory.SetSafeAddresses( sdsIdList, safeAddressList );

          // These are the rows that do not take the hardware address; they are written with
          // NewSafeAddress.
          sdsIdList = safetyAliasDeviceList.Where( i => ( i.SafetyAliasDevice != null ) && !i.TakeHardwareAddress ).Select( item => item.SafetyAliasDevice.SdsId ).ToList();
          safeAddressList = safetyAliasDeviceList.Where( i => ( i.SafetyAliasDevice != null ) && !i.TakeHardwareAddress ).Select( item => item.NewSafeAddress ).ToList();

          // This second batch is written only when it has entries.
          if( sdsIdList.Count > 0 )
            allItemsSavedSuccessful &= prjNode.AliasDeviceDirectory.SetSafeAddresses( sdsIdList, safeAddressList );


          if( asdItem != null )
          {
            // The target address is written only when its stored configuration file is editable,
            // and the hardware option is checked before the new-address option.
            if( ( asdItem.TakeHardwareAddress || asdItem.TakeNewSafeAddress ) // safe address of target system has changed
              && prjNode.CanEditFile( prjNode.TargetSystemHandler.StoredTargetSystemConfig.FilePath, tagVSQueryEditFlags.QEF_ReportOnly, false ) )
            {
              if( asdItem.TakeHardwareAddress )
              {
                prjNode.TargetSystemHandler.SetSafeAddress( asdItem.UintHardwareAddress );
              }
              else if( asdItem.TakeNewSafeAddress )
              {
                prjNode.TargetSystemHandler.SetSafeAddress( asdItem.NewSafeAddress );
              }
            }
          }
        }
        else // multi setting
        {
          // With no multi-setting handler or no freshest multi-setting, the method returns and
          // nothing is written.
          if( prjNode.MultiSettingHandler == null )
            return;

          var multiSetting = prjNode.MultiSettingHandler.FreshestMultiSetting;
          if( multiSetting == null )
            return;

          // Nothing is changed unless the handler reports that this multi-setting can be saved.
          if( prjNode.MultiSettingHandler.CanSave( multiSetting ) )
          {
            // The project data is matched by its Id against the key of the target device active on
            // the toolbar.
            var multiSettingProject = multiSetting.ProjectDataList.FirstOrDefault( i => i.Id == prjNode.TargetSystemHandler.ActiveTargetDeviceOnToolbar.Key );
            if( multiSettingProject == null )
              return;

            // This flag ensures the change notification is raised only when at least one address
            // was assigned.
            bool changeSomething = false;

            if( asdItem != null && ( asdItem.TakeHardwareAddress || asdItem.TakeNewSafeAddress ) ) // safe address of target system has changed
            {
              if( asdItem.TakeHardwareAddress )
              {
                multiSettingProject.TargetSystem.SafeAddress = asdItem.UintHardwareAddress;
              }
              else if( asdItem.TakeNewSafeAddress )
              {
                multiSettingProject.TargetSystem.SafeAddress = asdItem.NewSafeAddress;
              }
              changeSomething = true;
            }

            List<CheckSafeAddressesModelItem> safetyAliasDeviceList = changedItemsList.Where( i => ( i.SafetyAliasDevice != null ) ).ToList();

            var safetyAliasDeviceList1 = safetyAliasDeviceList.Where( i => i.TakeHardwareAddress ).ToList();

            if( safetyAliasDeviceList1 != null && safetyAliasDeviceList1.Any() )
            {
              // Each alias device in the project data takes the address from the first changed row
              // with the same SdsId. Devices without such a row keep their address.
              foreach( var aliasDevice in multiSettingProject.SafetyAliasDevices )
              {
                var itemList = safetyAliasDeviceList1.FirstOrDefault( i => i.SafetyAliasDevice.SdsId == aliasDevice.SdsId );
                if( itemList != null )
                {
                  aliasDevice.SafeAddress = itemList.UintHardwareAddress;

                  changeSomething = true;
                }
              }
            }

            // The changed rows that do not take the hardware address are written with their
            // NewSafeAddress.
            var safetyAliasDeviceList2 = safetyAliasDeviceList.Where( i => !i.TakeHardwareAddress ).ToList();
            if( safetyAliasDeviceList2 != null && safetyAliasDeviceList2.Any() )
            {
              foreach( var aliasDevice in multiSettingProject.SafetyAliasDevices )
              {
                var itemList = safetyAliasDeviceList2.FirstOrDefault( i => i.SafetyAliasDevice.SdsId == aliasDevice.SdsId );
                if( itemList != null )
                {
                  aliasDevice.SafeAddress = itemList.NewSafeAddress;

                  changeSomething = true;
                }
              }
            }

            // The notification is raised once, after all edits to the multi-setting.
            if( changeSomething )
              prjNode.MultiSettingHandler.OnMultiSettingChanged( multiSetting );
          }
        }
      }


    }
  }
}
