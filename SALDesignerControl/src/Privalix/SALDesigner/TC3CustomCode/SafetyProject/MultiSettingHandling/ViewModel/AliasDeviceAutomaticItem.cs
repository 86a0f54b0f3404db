/*
 * Represents, in the multi-setting view model, one alias device entry whose I/O is bound
 * automatically. An entry is bound either by a system-manager tree object id or by a GUID, and
 * either way it holds at most one link. The object id or GUID is taken from the single
 * AliasDeviceAutomaticItemLink in the inherited link list, and it is added only by the overloaded
 * constructors. Each entry keeps references to its target system entry and to the safety alias
 * device it was built from.
 */
using System;
using System.Linq;
using WpfImageConverter = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images.ImageConverter;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Properties = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using TCatSysManagerLib;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel
{
  public class AliasDeviceAutomaticItem : Item, IAliasDeviceSpecifier, ICloneable 
  {
    /// <summary>
    /// Copied once from the alias device in the constructor; the link's GUID constructor uses it to
    /// find the device in the directory.
    /// </summary>
    public int SdsId { get; private set; }

    /// <summary>
    /// Returns 0 unless there is exactly one link, that link is an AliasDeviceAutomaticItemLink,
    /// and its id is above 0. For example, two links give 0 even if both have ids.
    /// </summary>
    public uint ObjectId
    {
      get
      {
        uint res = 0;
        if (this.Links != null &&
            this.Links.Links != null && this.Links.Links.Count == 1)
        {
          var link = this.Links.Links.FirstOrDefault() as AliasDeviceAutomaticItemLink;
          if (link != null && link.ObjectId > 0)
          {
            res = link.ObjectId;
          }
        }
        return res;
      }
    }

    /// <summary>
    /// Returns null unless there is exactly one link and its GUID is not Guid.Empty. A link made
    /// from an object id keeps an empty GUID, so it also gives null here.
    /// </summary>
    public Guid? GuidId
    {
      get
      {
        Guid? res = null;
        if (this.Links != null &&
            this.Links.Links != null && this.Links.Links.Count == 1)
        {
          var link = this.Links.Links.FirstOrDefault() as AliasDeviceAutomaticItemLink;
          if (link.GuidId != Guid.Empty)
          {
            res = link.GuidId;
          }
        }
        return res;
      }
    }

    public TargetSystemItem TargetSystemItem
    {
      get { return this.mTargetSystemItem; }
    }

    private TargetSystemItem mTargetSystemItem;
    private SafetyAliasDevice mSafetyAliasDevice;

    /// <summary>
    /// Used by all other constructors; an msId of -1 is passed by the four-argument overload.
    /// </summary>
    public AliasDeviceAutomaticItem(TargetSystemItem tsi, MultiSettingViewModel vm, SafetyAliasDevice sad, SafetyProjectNode spn, int msId)
      : base(vm, spn, msId)
    {
      this.mSafetyAliasDevice = sad;
      this.SdsId = sad.SdsId;
      this.mTargetSystemItem = tsi;
    }

    public AliasDeviceAutomaticItem(TargetSystemItem tsi, MultiSettingViewModel vm, SafetyAliasDevice sad, SafetyProjectNode spn)
      : this(tsi, vm, sad, spn, -1)
    { }

    /// <summary>
    /// A null or 0 objectId adds no link, so ObjectId then reads 0.
    /// </summary>
    public AliasDeviceAutomaticItem(TargetSystemItem tsi, MultiSettingViewModel vm, SafetyAliasDevice sad, 
                                    SafetyProjectNode spn, uint? objectId, int msId)
      : this(tsi, vm, sad, spn, msId)
    {
      if (objectId.HasValue && objectId.Value > 0)
      {
        var link = new AliasDeviceAutomaticItemLink(spn, objectId.Value, this);
        this.Links.Links.Add(link);
      }
    }

    /// <summary>
    /// A null or empty id adds no link, so GuidId then reads null.
    /// </summary>
    public AliasDeviceAutomaticItem(TargetSystemItem tsi, MultiSettingViewModel vm, SafetyAliasDevice sad, SafetyProjectNode spn,
                                    Guid? id, int msId) : this(tsi, vm, sad, spn, msId)
    {
      if (id.HasValue && id != Guid.Empty)
      {
        var link = new AliasDeviceAutomaticItemLink(spn, id, this);
        this.Links.Links.Add(link);
      }
    }



    /// <summary>
    /// The copy keeps the same target system entry, device, project node and MsId, but goes through
    /// the link-free constructor. Its ObjectId is therefore 0 and its GuidId is null.
    /// </summary>
    public object Clone()
    {
      var result = new AliasDeviceAutomaticItem(this.mTargetSystemItem, this.ParentViewModel, this.mSafetyAliasDevice, this.SafetyProjectNode,
                                                this.MsId);
      return result;
      
    }
  }
}
