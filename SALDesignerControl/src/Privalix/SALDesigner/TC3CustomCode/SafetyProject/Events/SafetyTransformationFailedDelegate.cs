/*
 * Signature for handlers notified that a safety transformation failed.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.Events
{
    public delegate void SafetyTransformationFailedDelegate(object source, SafetyTransformationFailed e);

}
