/*
 * Turns a store-slave backup/restore CRC result into a success or failure flag. Succeeded lists
 * every known value explicitly instead of using a catch-all. Failed is its negation and shares its
 * handling of values that are not listed.
 */
using System;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    internal static class StoreSlaveBackupRestoreCrcResultsExtensions
    {
        /// <summary>
        /// PublishingCrcNotNeeded counts as success, because there is nothing to publish.
        /// </summary>
        public static bool Succeeded(this StoreSlaveBackupRestoreCrcResults result)
        {
            // Each value is listed so that adding a value to the enum cannot silently count as
            // success or failure.
            switch (result)
            {
                case StoreSlaveBackupRestoreCrcResults.PublishingCrcToMasterSucceeded:
                case StoreSlaveBackupRestoreCrcResults.PublishingCrcNotNeeded:
                    // Either the CRC was published to the master, or no publishing was needed.
                    return true;
                case StoreSlaveBackupRestoreCrcResults.UnexpectedException:
                case StoreSlaveBackupRestoreCrcResults.MissingAliasDevice:
                case StoreSlaveBackupRestoreCrcResults.InvalidAliasDevice:
                case StoreSlaveBackupRestoreCrcResults.AliasDeviceNotConfiguredAsSlave:
                case StoreSlaveBackupRestoreCrcResults.AliasDeviceNotConfiguredAsMaster:
                case StoreSlaveBackupRestoreCrcResults.MasterNotConfiguredForStoringSlaveCrc:
                case StoreSlaveBackupRestoreCrcResults.PublishingCrcToMasterFailed:
                case StoreSlaveBackupRestoreCrcResults.StoringSlaveCrcNotSupportedByMaster:
                case StoreSlaveBackupRestoreCrcResults.MasterMultiSettingNotAvailable:
                case StoreSlaveBackupRestoreCrcResults.SlaveProjectNotSpecified:
                case StoreSlaveBackupRestoreCrcResults.SlaveMultiSettingNotAvailable:
                case StoreSlaveBackupRestoreCrcResults.SlaveTargetSystemHandlerNotAvailable:
                case StoreSlaveBackupRestoreCrcResults.MasterTargetSystemHandlerNotAvailable:
                case StoreSlaveBackupRestoreCrcResults.MissingAliasDeviceCounterPart:
                case StoreSlaveBackupRestoreCrcResults.InvalidAliasDeviceCounterPart:
                case StoreSlaveBackupRestoreCrcResults.PackageNotSpecified:
                case StoreSlaveBackupRestoreCrcResults.SingleStoreFailed:
                case StoreSlaveBackupRestoreCrcResults.Rejected:
                case StoreSlaveBackupRestoreCrcResults.SlaveAutoLinkingInfoInvalid:
                    // Every configuration, lookup, rejection and store error ends up here as
                    // failure.
                    return false;
                // Any value not listed above, including a numeric value outside the enum, throws
                // instead of returning a guess.
                default:
                    throw new NotImplementedException(String.Format("Case '{0}' not implemented yet.", result));
            }
        }

        /// <summary>
        /// Calls Succeeded, so a value it does not list throws here too rather than counting as
        /// failed.
        /// </summary>
        public static bool Failed(this StoreSlaveBackupRestoreCrcResults result)
        {
            return !result.Succeeded();
        }
    }
}
