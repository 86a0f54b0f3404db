/*
 * Signature for handlers of a CRC change, receiving the file object and its event data.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    public delegate void CRCChangedHandler(object sdsFile, CRCChangedEventArgs fileInformation);
}
