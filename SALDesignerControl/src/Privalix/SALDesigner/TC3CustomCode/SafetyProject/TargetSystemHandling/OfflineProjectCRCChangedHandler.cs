/*
 * Signature of handlers that are notified when the offline project CRC changes.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  public delegate void OfflineProjectCRCChangedHandler(object sender, OfflineProjectCRCChangedEventArgs eventArgs );
}
