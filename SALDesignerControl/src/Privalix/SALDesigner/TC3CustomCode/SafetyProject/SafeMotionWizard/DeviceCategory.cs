/*
 * A named, expandable group whose Children list holds the entries shown beneath it.
 */
using System.Collections.Generic;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.SafeMotionWizard {
  internal class DeviceCategory {
    public bool IsExpanded;
    public string Name;
    public List<object> Children;
  }

}
