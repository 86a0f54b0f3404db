/*
 * Flag values 1 and 2 select MatchingSizeOnly or All; marked Flags, so they can combine.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.Dialog
{
    [Flags]
    public enum SizeSettings
    {
        MatchingSizeOnly = 1,
        All = 2,
    }
}
