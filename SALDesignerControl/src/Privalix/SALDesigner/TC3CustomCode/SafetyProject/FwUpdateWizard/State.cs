/*
 * States of a wizard run. Values do not follow the order of progress: InProgress is 0, the four
 * failures are 1 to 4, Pending 5, Canceled 6, Succeeded 7, and the active steps 17 to 20. Compare
 * states by name, not by numeric order.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.FwUpdateWizard
{
    enum State
    {
        Pending = 5,

        InProgress = 0,

        SavingHistory = 19,
        SavingHistoryFailed = 3,

        CreatingProjectBackup = 20,
        CreatingProjectBackupFailed = 4,

        DownloadingFwUpdate = 17,
        DownloadingFwUpdateFailed = 1,

        DownloadingProjectBackup = 18,
        DownloadingProjectBackupFailed = 2,

        Succeeded = 7,
        Canceled = 6,
    }
}
