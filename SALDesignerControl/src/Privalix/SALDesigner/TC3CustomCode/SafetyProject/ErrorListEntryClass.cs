namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Fixed texts that are matched and shown in the task list for download failures and automatic
    /// project checks.
    /// </summary>
    public static class ErrorListEntryClass
    {

        /// <summary>
        /// First special string which should be in the Task-List
        /// </summary>
        public const string DownloadFailOutputMapping = "Download Process aborted due to a failed output mapping data set download";

        /// <summary>
        /// Second special string which should be in the Task-List
        /// </summary>
        public const string DownloadFailInputMapping = "Download Process aborted due to a failed input mapping data set download";

        /// <summary>
        /// Third special string which should be in the Task-List
        /// </summary>
        public const string DownloadFailTwinSAFEGroup = "Download Process aborted due to a failed TwinSAFE group data set download";

        /// <summary>
        /// Fourth special string which should be in the Task-List
        /// </summary>
        public const string DownloadFailTwinSAFEConnection = "Download Process aborted due to a failed TwinSAFE connection data set download";

        /// <summary>
        /// Fifth special string which should be in the Task-List
        /// </summary>
        public const string DownloadFailFunctionBlock = "Download Process aborted due to a failed function block data set download";

        /// <summary>
        /// Sixth special string which should be in the Task-List
        /// </summary>
        public const string DownloadFailClearingDataSet = "Download Process aborted due to a failed clearing data set download";

        /// <summary>
        /// The messages that follow have no explicit ordinal; matching is done against their exact
        /// text, so any edit to the wording must also be made wherever that text is compared.
        /// </summary>
        public const string DownloadFailInvalidAssignedVariable = "Download Process aborted due to an invalid assigned variable";
        
        public const string DownloadFailInvalidAddressModuleFaultGroupInport =
            "Download Process aborted due to an invalid address for the Module Fault group inport";

        public const string DownloadFailLoginSetDownload = "Download Process aborted due to a failed login set download";

        public const string DownloadFailLogicDataSet = "Download Process aborted due to a failed (safe) logic data set download";

        public const string DownloadFailSafeParameter = "Download Process aborted due to a failed safe parameter data set download";

        public const string DownloadFailSubstitueValues = "Download Process aborted due to a failed substitute values data set download";

        public const string DownloadFailDeactivateGroup = "Download Process aborted due to a failed deactivate group data set download";

        public const string DownloadFailInfoData = "Download Process aborted due to a failed info data set download";


        /// <summary>
        /// First automatic check issue
        /// </summary>
        public const string MinSafeOutputMappingsInProject = "At least one safe output mapping should be configured for chosen target system";

        /// <summary>
        /// Second automatic check issue
        /// </summary>
        public const string VerifyFbEdm = "Standard Inputs for the EDM function block are only allowed with EL69XX Firmware >= 5";

        /// <summary>
        /// Third automatic check issue
        /// </summary>
        public const string MinInputMapping = "At least one input mapping should be exists";

        /// <summary>
        /// Fourth automatic check issue
        /// </summary>
        public const string MinOutputMapping = "At least one output mapping should be exists";

        /// <summary>
        /// Fifth automatic check issue
        /// </summary>
        public const string BackupRestoreCRCNotStoredOnDevice = @"The Backup/Restore mode is activated, but the CRC is not stored on any device.";


        /// <summary>
        /// Parametrize the error id for appropriate message
        /// </summary>
        public const int ADSDeviceLoginErrorId = 1;

        /// <summary>
        /// Parametrize the logger to throw Ads device logout error
        /// </summary>
        public const int ADSDeviceLogoutErrorId = 2;

        /// <summary>
        /// Parametrize the logger to throw ads current version error
        /// </summary>
        public const int ADSGetCurrentVersionNumberErrorId = 3;


        public const int DownProSendDeleteDataSetErrorId = 11;

        /// <summary>
        /// Allowed safe data sizes for this target system are 1, 2 or 4 bytes.
        /// </summary>
        public const string PROFIsafeSlaveInputSafeDataSize = "For the selected target system the size of the PROFIsafe slave input Safe Data can be only 1, 2 or 4 byte";

        public const string PROFIsafeSlaveOutputSafeDataSize = "For the selected target system the size of the PROFIsafe slave output Safe Data can be only 1, 2 or 4 byte";

        public const string NoAccessRightsCustomization = "No access rights for customization";

        /// <summary>
        /// Too many functionblocks, connections or groups have been added for the selected target system.
        /// </summary>
        public const string MaxSafeLogicPages = "Too many functionblocks, connections or groups have been added for the selected target system.";

        /// <summary>
        /// Too many safe user parameters (in the connections) exist or have been added for the selected target system.
        /// </summary>
        public const string MaxSafeUserParamPages = "Too many safe user parameters (in the connections) exist or have been added for the selected target system.";

        /// <summary>
        /// Too many mappings exist for the selected target system.
        /// </summary>
        public const string MaxMappingCodeSize = "Too many mappings exist for the selected target system.";



        /// <summary>
        /// This function serves legacy support of the file log entries
        /// </summary>
        /// <param name="errorId">Allowed Values: Check <see cref="ITraceMessage"/></param>
        /// <returns></returns>
        public static string GetErrorText (int errorId)
        {
            // Ids that are not recognised fall back to the number as text, for example 7 becomes
            // "7".
            switch(errorId)
            {
                case ADSDeviceLoginErrorId:
                    return @"ADS Error: Login on physical device failed";
                case ADSDeviceLogoutErrorId:
                    return @"ADS Error: Logout on physical device failed";
                case ADSGetCurrentVersionNumberErrorId:
                    return @"ADS Error: Fetching current version number failed";
                case DownProSendDeleteDataSetErrorId:
                    return @"Download Process Error: Sending delete data set failed";
                default:
                    return errorId.ToString();
        }
    }
    }
}
