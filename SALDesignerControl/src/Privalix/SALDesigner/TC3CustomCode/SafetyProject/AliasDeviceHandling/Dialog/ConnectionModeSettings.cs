/*
 * Flag values 1 and 2 select OthersOnly or AllTypes; marked Flags, so they can combine.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.Dialog
{
    [Flags]
    public enum ConnectionModeSettings
    {
        OthersOnly = 1,
        AllTypes = 2,
    }
}
