/*
 * Receiver for LogItem entries, passed one at a time through Log.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard
{
    interface IFwUpdateLogCollector
    {
        void Log(LogItem logItem);
    }
}
