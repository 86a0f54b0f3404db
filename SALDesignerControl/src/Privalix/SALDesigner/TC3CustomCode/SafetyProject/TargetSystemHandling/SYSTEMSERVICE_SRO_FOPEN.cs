using System.Runtime.InteropServices;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// The field holding the information on the file handle created by a ReadWrite sysServFileOpen API call
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct SYSTEMSERVICE_SRO_FOPEN
  {
    /// <summary>
    /// The field holding the created file handle
    /// </summary>
    public uint hFile;
  }
}
