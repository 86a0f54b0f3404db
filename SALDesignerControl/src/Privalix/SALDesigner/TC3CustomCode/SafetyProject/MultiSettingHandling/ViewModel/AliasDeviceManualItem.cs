/*
 * Represents, in the multi-setting view model, one alias device entry whose I/O is linked by hand,
 * for one I/O direction. Each link holds a path string that a target system process image reports
 * as linked to the device. The settable SdsId and Direction can be changed after construction; the
 * links are not rebuilt when they are.
 */
using System;
using System.Collections.Generic;
using WpfImageConverter = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images.ImageConverter;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel
{
  public class AliasDeviceManualItem : Item, IAliasDeviceSpecifier, IAliasDeviceManaualSpecifier, ICloneable 
  {
    public int SdsId { get; set; }

    public IoDirection Direction { get; set; }

    public TargetSystemItem TargetSystemItem
    {
      get { return this.mTargetSystemItem; }
    }

    private TargetSystemItem mTargetSystemItem;
    private AliasDevice mAliasDevice;

    /// <summary>
    /// Creates an entry with msId -1 and no links.
    /// </summary>
    public AliasDeviceManualItem(TargetSystemItem tsi, MultiSettingViewModel vm, AliasDevice ad, 
                                 IoDirection direction, SafetyProjectNode spn)
      : base(vm, spn, -1)
    {
      this.mAliasDevice = ad;
      this.SdsId = ad.SdsId;
      this.Direction = direction;
      this.mTargetSystemItem = tsi;
    }

    /// <summary>
    /// When pi is null, the entry has no links. Otherwise one AliasDeviceManualItemLink is added
    /// for each path the process image returns, in the order returned.
    /// </summary>
    public AliasDeviceManualItem(TargetSystemItem tsi, TargetSystemProcessImage pi, MultiSettingViewModel vm, 
                                 AliasDevice ad, IoDirection direction, SafetyProjectNode spn, int msId)
      : base(vm, spn, msId)
    {
      this.mAliasDevice = ad;
      this.SdsId = ad.SdsId;
      this.Direction = direction;
      this.mTargetSystemItem = tsi;

      if (pi != null)
      {
        var res = new List<string>();

        // A SafetyAliasDevice is resolved by the device and the direction. Any other device is
        // resolved only through its first IO, so it must have at least one.
        if (ad is SafetyAliasDevice)
        {
          pi.GetLinkedToPaths(ad, this.Direction, out res);
        }
        else
        {
          pi.GetLinkedToPaths(ad.IOs[0], out res);
        }

        foreach (string io in res)
        {
          var link = new AliasDeviceManualItemLink(io, this);
          this.Links.Links.Add(link);
        }
      }

    }

    /// <summary>
    /// Goes through the link-free constructor, so the copy has no links and msId -1, whatever this
    /// entry's MsId is.
    /// </summary>
    public object Clone()
    {
      var result = new AliasDeviceManualItem(this.mTargetSystemItem, this.ParentViewModel, this.mAliasDevice, this.Direction, this.SafetyProjectNode);
      return result;
    }
  }
}
