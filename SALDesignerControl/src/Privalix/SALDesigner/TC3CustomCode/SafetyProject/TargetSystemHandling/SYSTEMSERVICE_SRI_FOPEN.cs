using System.Runtime.InteropServices;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// The field holding the name of the queried file
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
  public struct SYSTEMSERVICE_SRI_FOPEN
  {
    /// <summary>
    /// The field holding the name of the queried file
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 259)]
    public string Filename;
  }
}
