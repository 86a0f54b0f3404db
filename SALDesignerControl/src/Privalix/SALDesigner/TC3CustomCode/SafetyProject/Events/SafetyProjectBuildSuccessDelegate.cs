/*
 * Signature for handlers notified of a successful safety project build.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.Events
{
    public delegate void SafetyProjectBuildSuccessDelegate(object source, SafetyProjectBuildSuccess e);

}
