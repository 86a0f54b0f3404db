/*
 * Verification outcome flags. Invalid is zero, so test for it by equality, because
 * HasFlag(Invalid) is true for every value.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  [Flags]
  public enum VerificationResult : uint
  {
      CurrentValid = 0x1u,
      LegacyValid = 0x2u,
      Invalid = 0x0u,

      Valid = CurrentValid | LegacyValid,
      ForceHardwareRecreation = 0x4u

  }
}
