/*
 * String constants that tag error-list messages along three axes. The category is error or
 * warning, the code names the operation that raised the message, and the subcategory names the
 * specific check or failure. The values are literal strings, so a changed spelling or case gives a
 * different tag.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// Severity of a message; both values are lower case.
    /// </summary>
    public static class ErrorMessageCategory
    {
        public const string Error = "error";
        public const string Warning = "warning";
    }

    /// <summary>
    /// Operation that produced the message; values equal their member names.
    /// </summary>
    public static class ErrorMessageCode
    {
        public const string Prebuild = "Prebuild";
        public const string ProjectDownload = "ProjectDownload"; 
        public const string ProjectVerification = "ProjectVerification";
        public const string CustomizeProject = "CustomizeProject";
    }

    /// <summary>
    /// Specific check or failure within an operation; most values are camelCase versions of the
    /// member name.
    /// </summary>
    public static class ErrorMessageSubCategory
    {
        public const string PrebuildMessage = "prebuildMessage";
        public const string VerifyProcessImage = "verifyProcessImage";
        public const string VerifyTargetSystem = "verifyTargetSystem";
        public const string SingleTSGroupVerification = "singleTSGroupVerification";
        public const string SingleUserFbVerification = "singleUserFbVerification";
        public const string DeletionProcessFailed = "deletionProcessFailed";
        public const string DownloadProcessFailed = "downloadProcessFailed";
        public const string VersionHistoryUpdate = "versionHistoryUpdate";
        public const string AdsError = "adsError";
        public const string OnlineData = "onlineData";
        public const string SingleFBVerification = "singleFBVerification";
        /// <summary>
        /// This value and the next keep the member's leading capital, unlike the camelCase values
        /// around them.
        /// </summary>
        public const string SingleFBVerificationInPortSafetyLevel = "SingleFBVerificationInPortSafetyLevel";
        public const string UserFunctionBlockVerification = "UserFunctionBlockVerification";
        public const string VerifyBackupAndRestore = "verifyBackupAndRestore";
        public const string DataSetVerification = "dataSetVerification";
        public const string CustomError = "customError";
        public const string SdsConfigurationVerification = "sdsConfigurationVerification";
        public const string AdsErrorTargetSystemUpdateOnlineData = "adsErrorTargetSystemUpdateOnlineData";
        public const string SdsConfigurationVerificationAdds = "sdsConfigurationVerificationAdds";
        /// <summary>
        /// The value ends in "NotExisting" while the member name ends in NotExist; code that
        /// matches on the text must use the value.
        /// </summary>
        public const string SdsConfigurationVerificationNotExist = "sdsConfigurationVerificationNotExisting";
        public const string SdsConfigurationVerificationWatchdog = "sdsConfigurationVerificationWatchdog";
        public const string SdsConfigurationVerificationNotMapped = "sdsConfigurationVerificationNotMapped";
        public const string ChangePassAction = "changePassAction";
        public const string AddUserAction = "addUserAction";
        public const string GlobalVariablesVerification = "globalVariablesVerification";
        public const string LibraryVerification = "libraryVerification";
    }
}
