/*
 * Flag values 1 and 2 select OthersOnly or ThisAndOthers; marked Flags, so they can combine.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.Dialog
{
    [Flags]
    public enum ProjectSettings
    {
        OthersOnly = 1,
        ThisAndOthers = 2,
    }
}
