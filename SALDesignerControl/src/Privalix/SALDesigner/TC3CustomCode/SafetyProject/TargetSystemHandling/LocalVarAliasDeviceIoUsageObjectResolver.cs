using System;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// Resolves local alias device I/O variable usages into alias device I/Os and their owning <see cref="AliasDevice"/>s/<see cref="SafetyFileNode"/>s.
  /// </summary>
  internal sealed class LocalVarAliasDeviceIoUsageObjectResolver : AliasDeviceIoUsageObjectResolver
  {
    #region AliasDeviceIoUsageObjectResolver Member

    public override Type ResolvesVariableUsageType
    {
      // Restricts the shared base resolver to local alias device I/O usages.
      get { return typeof(AliasDeviceIoUsage); }
    }

    #endregion
  }
}
