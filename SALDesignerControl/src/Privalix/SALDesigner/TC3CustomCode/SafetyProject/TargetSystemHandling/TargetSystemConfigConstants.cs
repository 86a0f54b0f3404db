/*
 * Shared constants for the target system configuration XML. They cover the root and version names,
 * the backup and restore section, the customizing groups, placeholders for unavailable values, and
 * the known format version strings.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    internal static class TargetSystemConfigConstants
    {
        public const string NOTAVAILABLE = "not available";

        /// <summary>
        /// Both coded markers are -1: one marks an unavailable integer, the other an empty string.
        /// </summary>
        public const int CODEDINTEGERVALUE_NOTAVAILABLE = -1;
        public const int CODEDNUMBER_EMPTYSTRING = -1;

        public const string XML_ROOT = "TargetSystemConfig";
        public const string XML_VERSION = "Version";

        public const string XML_BACKUPRESTORE_ROOT = "BackupRestore";
        public const string XML_BACKUPRESTORE_NEEDED = "Needed";
        public const string XML_BACKUPRESTORE_ACTIVATED = "Activated";
        public const string XML_BACKUPRESTORE_RESTORE_USER_ADMINISTRATION = "RestoreUserAdministration";
        /// <summary>
        /// The same text Id also serves as the customizing group id name; each applies within its
        /// own section.
        /// </summary>
        public const string XML_BACKUPRESTORE_SDSID = "Id";
        public const string XML_BACKUPRESTORE_STOREPROJECTCRCINSLAVE = "StoreProjectCrcInSlave";
        public const string XML_BACKUPRESTORE_STORESLAVEPROJECTCRCINMASTER = "StoreSlaveProjectCrcInMaster";
        public const string XML_BACKUPRESTORE_STOREMASTERPROJECTINSLAVE = "StoreMasterProjectCrcInSlave";
        public const string XML_BACKUPRESTORE_READPROJECTCRCFROMMASTER = "ReadProjectCrcFromMaster";

        public const string XML_CUSTOMIZING_ROOT = "Customizing";
        public const string XML_CUSTOMIZING_GROUP = "Group";
        public const string XML_CUSTOMIZING_GROUP_ID = "Id";
        public const string XML_CUSTOMIZING_GROUP_VALUE = "Value";

        /// <summary>
        /// No constant exists for version 1.1.
        /// </summary>
        public const string FIRST_VERSION_TARGETSYSTEMCONFIGXML = "1.0";
        public const string SECOND_VERSION_TARGETSYSTEMCONFIGXML = "1.2";    // V3.4.9.0
        public const string THIRD_VERSION_TARGETSYSTEMCONFIGXML = "1.3";    // V3.4.9.0
        public const string FOURTH_VERSION_TARGETSYSTEMCONFIGXML = "1.4";    // V3.4.9.0
        public const string FIFTH_VERSION_TARGETSYSTEMCONFIGXML = "1.5";    // V3.5.1
        /// <summary>
        /// Alias for the newest listed version; when a version is added, point this alias at it so
        /// every user of the alias follows.
        /// </summary>
        public const string FRESHEST_VERSION_TARGETSYSTEMCONFIGXML = FIFTH_VERSION_TARGETSYSTEMCONFIGXML;
    }
}
