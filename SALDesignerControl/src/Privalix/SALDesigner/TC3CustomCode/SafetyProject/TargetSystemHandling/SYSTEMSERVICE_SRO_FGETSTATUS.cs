using System.Runtime.InteropServices;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// The different fields holding information on the queried file
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct SYSTEMSERVICE_SRO_FGETSTATUS
  {
    /// <summary>
    /// The size in bytes of the queried file
    /// </summary>
    public ulong ulFileSize;

    /// <summary>
    /// The creation time of the queried file
    /// </summary>
    public ulong ulCreateTime;

    /// <summary>
    /// The last modification time of the queried file
    /// </summary>
    public ulong ulModifiedTime;

    /// <summary>
    /// The last read time of the queried file
    /// </summary>
    public ulong ulReadTime;

    /// <summary>
    /// The file attributes of the queried file
    /// </summary>
    public uint dwAttribute;
  }
}
