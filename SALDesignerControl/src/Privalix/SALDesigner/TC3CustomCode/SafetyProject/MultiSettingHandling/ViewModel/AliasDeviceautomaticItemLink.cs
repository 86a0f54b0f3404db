/*
 * Builds the display text for an automatic alias device link, either from a system-manager tree
 * object id or from a GUID that maps to a custom FSoE alias device. Lookup failures do not throw
 * out of the object-id constructor and leave DisplayText null.
 */
using System;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using System.Collections.Generic;
using Properties = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel
{
  public class AliasDeviceAutomaticItemLink : IAliasDeviceAutomaticLink
  {

    private string mDisplayText;

    public uint ObjectId { get; private set; }

    public Guid GuidId { get; private set; }

    public string DisplayText
    {
      get { return this.mDisplayText; }
    }

    public AliasDeviceAutomaticItem Parent { get; private set; }

    /// <summary>
    /// For an objectId above 0, looks up the tree item and shows its PathName. A 0 id, a null
    /// hierarchy, a failed lookup or any exception in the lookup leaves DisplayText null. The GUID
    /// property keeps Guid.Empty.
    /// </summary>
    public AliasDeviceAutomaticItemLink(SafetyProjectNode spn, uint objectId, AliasDeviceAutomaticItem adai)
    {
      this.ObjectId = objectId;
      this.Parent = adai;
      if (objectId > 0)
      {
        TCatSysManagerLib.ITcSmTreeItem itemAtId = null;
        try
        {
          TCatSysManagerLib.ITcSysManager5 sm = spn.GetSysManagerHierarchy();
          if (sm != null)
          {
            // The uint id is cast to int, so in the default unchecked context an id above
            // int.MaxValue is passed as a negative number.
            itemAtId = sm.LookupTreeItemById(
              0, 
              (int)this.ObjectId);
          }
        }
        catch
        { }
        this.mDisplayText = (itemAtId != null) ? itemAtId.PathName : null;
      }
    }

    /// <summary>
    /// Leaves ObjectId at 0. It finds the custom FSoE device by the parent's SdsId and maps a clone
    /// of that device to the GUID, so the directory's own device is not changed. It then asks the
    /// clone's auto-linking helper for the linked counterparts. DisplayText stays null for a null
    /// id, a missing directory or device, no helper, or a failed or empty result.
    /// </summary>
    public AliasDeviceAutomaticItemLink(SafetyProjectNode spn, Guid? id, AliasDeviceAutomaticItem adai)
    {
      if (id != null)
      {
        this.GuidId = id.Value;
        var device = spn.AliasDeviceDirectory?.GetAliasDevice(adai.SdsId) as CustomFsoeAliasDevice;
        if (device != null)
        {
          var deviceClone = device.Clone() as CustomFsoeAliasDevice;
          deviceClone.CreateMappingTo(this.GuidId);
          CustomFsoeAliasDeviceAutoLinkingInfo alvm = new CustomFsoeAliasDeviceAutoLinkingInfo
          {
            CustomFsoeAliasDevice = deviceClone,
            MultiSettingId = adai.MsId
          };

          List<CustomFsoeAliasDeviceAutoLinkingInfo> result = new List<CustomFsoeAliasDeviceAutoLinkingInfo>();
          if ((deviceClone.AutoLinkingHelper != null) &&
            (deviceClone.AutoLinkingHelper.GetLinkedCounterParts(alvm, out result)) &&
            (result != null) && (result.Any()))
          {
            // One counterpart shows its path, or the not-available text if that path is blank.
            // Several counterparts show their names joined by ", ", for example "A, B", with the
            // not-available text standing in for any entry without a device.
            if (result.Count == 1)
            {
              var text = result.FirstOrDefault()?.GetPath(true);
              this.mDisplayText = !string.IsNullOrWhiteSpace(text) ? text :
                Properties.Resources.GeneralStrings_ValueNotAvailable;
            }
            else
            {
              this.mDisplayText = string.Join(", ", result.Select(c => c != null && c.CustomFsoeAliasDevice != null ?
                                                                  c.GetName(true) : Properties.Resources.GeneralStrings_ValueNotAvailable));
            }
          }
        }
      }

      // Assigned last and in every case, including when id is null.
      this.Parent = adai;
    }
  }
}
