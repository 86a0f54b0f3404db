/*
 * Wraps one linked I/O path for a manual alias device entry; the path is also its display text.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling.ViewModel
{
  public class AliasDeviceManualItemLink : IAliasDeviceManualLink
  {

    /// <summary>
    /// Set only in the constructor and never checked, so a null path gives null display text.
    /// </summary>
    public string Path { get; private set; }

    public string DisplayText
    {
      get { return this.Path; }
    }

    public AliasDeviceManualItem Parent { get; private set; }

    public AliasDeviceManualItemLink(string path, AliasDeviceManualItem admi)
    {
      this.Path = path;
      this.Parent = admi;
    }
  }
}
