using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// The file identification of all files will be returned using the same structure Win32 “WIN32_FIND_DATA” with the exception of the file name. 
  /// The name of the file is provided in char array “cFileName” called TAdsFileFindData with a maximum length of 260 probably including a 
  /// zero termination.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
  public struct WIN32_FIND_DATA
  {
    /// <summary>
    /// The different attributes of the file
    /// </summary>
    public uint dwFileAttributes;
    /// <summary>
    /// Info on when the file was created
    /// </summary>
    public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
    /// <summary>
    /// The last time the file was accessed
    /// </summary>
    public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
    /// <summary>
    /// The last time the file was written
    /// </summary>
    public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
    /// <summary>
    /// Large part of the 64 bit file size
    /// </summary>
    public uint nFileSizeHigh;
    /// <summary>
    /// Small part of the 64 bit file size
    /// </summary>
    public uint nFileSizeLow;
    /// <summary>
    /// Reserved
    /// </summary>
    public uint dwReserved0;
    /// <summary>
    /// Reserved
    /// </summary>
    public uint dwReserved1;
    /// <summary>
    /// The name of the file
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
    public string cFileName;
    /// <summary>
    /// Reserved (empty).
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
    public string cAlternateFileName;//Not Used
  }
}
