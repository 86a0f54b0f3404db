/*
 * The values are exclusive choices rather than combinable bits, since 0x03 equals 0x01 | 0x02.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// The mode flags of a file opened with <see cref="AdsFunctions.FileOpen(string, fSystemServiceAccessMode, nSystemServiceOpenFile, out uint)"/>.
  /// </summary>
  internal enum nSystemServiceOpenFile
  {
    SYSTEMSERVICE_OPENGENERIC = 0x00000001,
    SYSTEMSERVICE_OPENBOOTPRJ = 0x00000002,
    SYSTEMSERVICE_OPENBOOTDATA = 0x00000003,
    SYSTEMSERVICE_OPENBOOTPATH = 0x00000004,
    /// <summary>
    /// User paths 1 to 9 run consecutively from 0x0b to 0x13, so user path n is 0x0a + n; the
    /// values 0x05 to 0x0a are not defined.
    /// </summary>
    SYSTEMSERVICE_OPENUSERPATH1 = 0x0000000b,
    SYSTEMSERVICE_OPENUSERPATH2 = 0x0000000c,
    SYSTEMSERVICE_OPENUSERPATH3 = 0x0000000d,
    SYSTEMSERVICE_OPENUSERPATH4 = 0x0000000e,
    SYSTEMSERVICE_OPENUSERPATH5 = 0x0000000f,
    SYSTEMSERVICE_OPENUSERPATH6 = 0x00000010,
    SYSTEMSERVICE_OPENUSERPATH7 = 0x00000011,
    SYSTEMSERVICE_OPENUSERPATH8 = 0x00000012,
    SYSTEMSERVICE_OPENUSERPATH9 = 0x00000013
  }
}
