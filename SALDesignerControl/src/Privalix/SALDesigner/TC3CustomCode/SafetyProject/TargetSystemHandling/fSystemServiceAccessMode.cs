/*
 * File access mode bits that combine; for example, read with binary gives 0x0011.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  [Flags]
  internal enum fSystemServiceAccessMode
  {
    amRead = 0x0001,
    amWrite = 0x0002,
    amAppend = 0x0004,
    amPlus = 0x0008,
    amBinary = 0x0010,
    amText = 0x0020,
    amEnsureDirectory = 0x0040,
  }
}
