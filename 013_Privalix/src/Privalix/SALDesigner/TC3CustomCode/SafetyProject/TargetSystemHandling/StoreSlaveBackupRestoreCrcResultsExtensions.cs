using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    internal static class StoreSlaveBackupRestoreCrcResultsExtensions
    {
        /// <summary>
        /// NoModuleAssigned counts as success, because there is nothing to back up or restore.
        /// </summary>
        public static bool Succeeded(this StoreSlaveBackupRestoreCrcResults result)
        {
            switch (result)
            {
                case StoreSlaveBackupRestoreCrcResults.Succeeded:
                case StoreSlaveBackupRestoreCrcResults.NoModuleAssigned:
                    return true;
                case StoreSlaveBackupRestoreCrcResults.TargetSystemConnectFailed:
                case StoreSlaveBackupRestoreCrcResults.OnlinePollFailed:
                case StoreSlaveBackupRestoreCrcResults.DeviceNotFound:
                case StoreSlaveBackupRestoreCrcResults.BackupRestoreFailed:
                case StoreSlaveBackupRestoreCrcResults.DownloadFailed:
                case StoreSlaveBackupRestoreCrcResults.VerificationFailed:
                case StoreSlaveBackupRestoreCrcResults.DeleteBackupRestoreDataFromStorageFailed:
                case StoreSlaveBackupRestoreCrcResults.Unknown:
                    return false;
                // Any enum value not listed here throws. A newly added result must be sorted into
                // one of the groups above, or both Succeeded and Failed will throw for it.
                default:
                    throw new NotImplementedException(String.Format("Case '{0}' not implemented yet.", result));
            }
        }

        public static bool Failed(this StoreSlaveBackupRestoreCrcResults result)
        {
            // This is the exact negation of Succeeded, so it throws for the same unlisted values.
            return !result.Succeeded();
        }
    }
}
