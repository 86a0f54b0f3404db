/*
 * Result codes whose success values are zero or positive, while every failure value is negative.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
  /// <summary>
  /// The results of publishing a slave project CRC to its master for backup and restore.
  /// </summary>
  internal enum StoreSlaveBackupRestoreCrcResults
  {
    /// <summary>
    /// Callers can recognise success by a value of zero or more.
    /// </summary>
    PublishingCrcToMasterSucceeded = 0,
    PublishingCrcNotNeeded = 1,

    /// <summary>
    /// Failure codes start at int.MinValue and rise by one each, up to int.MinValue + 18; a new
    /// failure code takes the next offset.
    /// </summary>
    UnexpectedException = int.MinValue,
    MissingAliasDevice = int.MinValue + 1,
    InvalidAliasDevice = int.MinValue + 2,
    AliasDeviceNotConfiguredAsSlave = int.MinValue + 3,
    AliasDeviceNotConfiguredAsMaster = int.MinValue + 4,
    MasterNotConfiguredForStoringSlaveCrc = int.MinValue + 5,
    PublishingCrcToMasterFailed = int.MinValue + 6,
    StoringSlaveCrcNotSupportedByMaster = int.MinValue + 7,
    MasterMultiSettingNotAvailable = int.MinValue + 8,
    SlaveProjectNotSpecified = int.MinValue + 9,
    SlaveMultiSettingNotAvailable = int.MinValue + 10,
    SlaveTargetSystemHandlerNotAvailable = int.MinValue + 11,
    MasterTargetSystemHandlerNotAvailable = int.MinValue + 12,
    MissingAliasDeviceCounterPart = int.MinValue + 13,
    InvalidAliasDeviceCounterPart = int.MinValue + 14,
    PackageNotSpecified = int.MinValue + 15,
    SingleStoreFailed = int.MinValue + 16,
    Rejected = int.MinValue + 17,
    SlaveAutoLinkingInfoInvalid = int.MinValue + 18,
  }
}
