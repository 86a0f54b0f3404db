using System;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables.GVL;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// Resolves global alias device I/O variable usages into alias device I/Os and their owning <see cref="AliasDevice"/>s/<see cref="SafetyFileNode"/>s.
  /// </summary>
  internal sealed class GlobalVarAliasDeviceIoUsageObjectResolver : AliasDeviceIoUsageObjectResolver
  {
    #region AliasDeviceIoUsageObjectResolver Members

    public override Type ResolvesVariableUsageType
    {
      // Restricts the shared base resolver to global-variable alias device I/O usages.
      get { return typeof(GlobalVariableAliasDeviceIoUsage); }
    }

    #endregion
  }
}
