using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.Events
{
    /// <summary>
    /// The event data of SafetyProjectBuildSuccessDelegate (a successful build of the safety project).
    /// </summary>
    public class SafetyProjectBuildSuccess : EventArgs
    {
    }
}
