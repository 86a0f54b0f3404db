/*
 * Resolves the display text of a target system link from a system-manager tree object id. It shows
 * the tree item's Name; DisplayText is null when the id is 0 or the lookup fails or throws,
 * including when the hierarchy is null.
 */
using TCatSysManagerLib;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel
{
  public class TargetSystemItemLink : ITargetSystemLink
  {

    private string mDisplayText;

    public uint ObjectId { get; private set; }

    public string DisplayText
    {
      get { return this.mDisplayText; }
    }

    public TargetSystemItem Parent { get; private set; }

    public TargetSystemItemLink(SafetyProjectNode spn, uint objectId, TargetSystemItem tsi)
    {
      this.ObjectId = objectId;
      this.Parent = tsi;
      if (objectId > 0)
      {
        ITcSmTreeItem itemAtId = null;
        try
        {
          itemAtId = spn.GetSysManagerHierarchy()
            .LookupTreeItemById(0, (int)this.ObjectId);
        }
        catch
        { }
        this.mDisplayText = (itemAtId != null) ? itemAtId.Name : null;
      }
    }
  }
}
