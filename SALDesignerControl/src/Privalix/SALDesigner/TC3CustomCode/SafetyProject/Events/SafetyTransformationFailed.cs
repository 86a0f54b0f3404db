using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.Events
{
    /// <summary>
    /// The event data of SafetyTransformationFailedDelegate (a failed safety code transformation).
    /// </summary>
    public class SafetyTransformationFailed : EventArgs
    {
    }
}
