/*
 * Represents the target system entry of the multi-setting view model. It holds the sub type and,
 * at most, one TargetSystemItemLink that gives it an object id. It also exposes a version-history
 * command built for the project node and an image for that command, loaded once.
 */
using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System.Linq;
using WpfImageConverter = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Images.ImageConverter;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling;
using System.Windows.Input;
using System.Windows.Media;
using TCatSysManagerLib;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel
{
  public class TargetSystemItem : Item, ITargetSystemSpecifier, ICloneable 
  {
    public string SubType { get; set; }

    /// <summary>
    /// Returns 0 unless there is exactly one link, that link is a TargetSystemItemLink, and its id
    /// is above 0.
    /// </summary>
    public uint ObjectId
    {
      get
      {
        uint res = 0;
        if (this.Links != null &&
            this.Links.Links != null && this.Links.Links.Count == 1)
        {
          var link = this.Links.Links.FirstOrDefault() as TargetSystemItemLink;
          if (link != null && link.ObjectId > 0)
          {
            res = link.ObjectId;
          }
        }
        return res;
      }
    }

    /// <summary>
    /// Raises PropertyChanged only when a different command reference is assigned.
    /// </summary>
    public override ICommand VersionHistoryCommand
    {
      get { return mVersionHistoryCmd; }

      set
      {
        if (value != mVersionHistoryCmd)
        {
          mVersionHistoryCmd = value;
          OnPropertyChanged("VersionHistoryCommand");
        }
      }
    }

    /// <summary>
    /// Loads the image on the first read and returns the same instance afterwards.
    /// </summary>
    public ImageSource VersionHistoryImage
    {
      get
      {
        if (mImgSrcVersionHistory == null)
        {
          mImgSrcVersionHistory = WpfImageConverter.GetImageSourceFromDrawingBitmap(Images.TargetSystem_History);
        }
        return mImgSrcVersionHistory;
      }
    }

    private ICommand mVersionHistoryCmd;
    private ImageSource mImgSrcVersionHistory;

    /// <summary>
    /// The sub type comes from the configuration, msId is -1, and no link is added.
    /// </summary>
    public TargetSystemItem(MultiSettingViewModel vm, TargetSystemConfigHSafetyPLC tsc, SafetyProjectNode spn)
      : base(vm, spn, -1)
    {
      mVersionHistoryCmd = new VersionHistoryCommand(spn);

      SubType = tsc.TargetSystemSubType;
    }

    public TargetSystemItem(MultiSettingViewModel vm, uint? objectId, string subType, SafetyProjectNode spn, int msId)
      : base(vm, spn, msId)
    {
      mVersionHistoryCmd = new VersionHistoryCommand(spn);

      SubType = subType;
      // A null or 0 objectId adds no link, so ObjectId then reads 0.
      if (objectId.HasValue && objectId.Value > 0)
      {
        var link = new TargetSystemItemLink(spn, objectId.Value, this);
        this.Links.Links.Add(link);
      }
    }

    /// <summary>
    /// Passes null for objectId, so the copy keeps SubType and MsId but has no link and reads
    /// ObjectId 0.
    /// </summary>
    public object Clone()
    {
      var result = new TargetSystemItem(this.ParentViewModel, null, this.SubType, SafetyProjectNode, this.MsId);
      return result;
    }
  }
}
