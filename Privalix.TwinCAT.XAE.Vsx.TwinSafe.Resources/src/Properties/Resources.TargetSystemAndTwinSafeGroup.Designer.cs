namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties {
    public partial class Resources {
        
        public static string TargetSystem_Download_LoginCredentials {
            get {
                return ResourceManager.GetString("TargetSystem_Download_LoginCredentials", resourceCulture);
            }
        }
        
        public static string TargetSystem_Download_LoginFailedOn {
            get {
                return ResourceManager.GetString("TargetSystem_Download_LoginFailedOn", resourceCulture);
            }
        }
        
        public static string TargetSystem_Download_LogoutFailed {
            get {
                return ResourceManager.GetString("TargetSystem_Download_LogoutFailed", resourceCulture);
            }
        }
        
        public static string TargetSystem_Download_MultiDownloadProcess {
            get {
                return ResourceManager.GetString("TargetSystem_Download_MultiDownloadProcess", resourceCulture);
            }
        }
        
        public static string TargetSystem_Download_MultiDownloadResult {
            get {
                return ResourceManager.GetString("TargetSystem_Download_MultiDownloadResult", resourceCulture);
            }
        }
        
        public static string TargetSystem_Download_ProjectName {
            get {
                return ResourceManager.GetString("TargetSystem_Download_ProjectName", resourceCulture);
            }
        }
        
        public static string TargetSystem_Download_PublishSlaveCrcs {
            get {
                return ResourceManager.GetString("TargetSystem_Download_PublishSlaveCrcs", resourceCulture);
            }
        }
        
        public static string TargetSystem_Download_PublishSlaveCrcsAliasDeviceNotMapped {
            get {
                return ResourceManager.GetString("TargetSystem_Download_PublishSlaveCrcsAliasDeviceNotMapped", resourceCulture);
            }
        }
        
        public static string TargetSystem_Download_PublishSlaveCrcsAll {
            get {
                return ResourceManager.GetString("TargetSystem_Download_PublishSlaveCrcsAll", resourceCulture);
            }
        }
        
        public static string TargetSystem_Download_PublishSlaveCrcsAllToolTip {
            get {
                return ResourceManager.GetString("TargetSystem_Download_PublishSlaveCrcsAllToolTip", resourceCulture);
            }
        }
        
        public static string TargetSystem_Download_PublishSlaveCrcsDescription {
            get {
                return ResourceManager.GetString("TargetSystem_Download_PublishSlaveCrcsDescription", resourceCulture);
            }
        }
        
        public static string TargetSystem_Download_PublishSlaveCrcsFailedToGetMaster {
            get {
                return ResourceManager.GetString("TargetSystem_Download_PublishSlaveCrcsFailedToGetMaster", resourceCulture);
            }
        }
        
        public static string TargetSystem_Download_PublishSlaveCrcsSuccessHeader {
            get {
                return ResourceManager.GetString("TargetSystem_Download_PublishSlaveCrcsSuccessHeader", resourceCulture);
            }
        }
        
        public static string TargetSystem_Download_PublishSlaveCrcsTitle {
            get {
                return ResourceManager.GetString("TargetSystem_Download_PublishSlaveCrcsTitle", resourceCulture);
            }
        }
        
        public static string TargetSystem_Download_SelectProjectData {
            get {
                return ResourceManager.GetString("TargetSystem_Download_SelectProjectData", resourceCulture);
            }
        }
        
        public static string TargetSystem_Download_SelectValidProjects {
            get {
                return ResourceManager.GetString("TargetSystem_Download_SelectValidProjects", resourceCulture);
            }
        }
        
        public static string TargetSystem_Download_UpgradeDevice {
            get {
                return ResourceManager.GetString("TargetSystem_Download_UpgradeDevice", resourceCulture);
            }
        }
        
        public static string TargetSystem_Download_UpgradeDevices {
            get {
                return ResourceManager.GetString("TargetSystem_Download_UpgradeDevices", resourceCulture);
            }
        }
        
        public static string TargetSystem_DownloadResult {
            get {
                return ResourceManager.GetString("TargetSystem_DownloadResult", resourceCulture);
            }
        }
        
        public static string TargetSystem_EnterCredentialsForExternalDevice {
            get {
                return ResourceManager.GetString("TargetSystem_EnterCredentialsForExternalDevice", resourceCulture);
            }
        }
        
        public static string TargetSystem_ExternalDevice {
            get {
                return ResourceManager.GetString("TargetSystem_ExternalDevice", resourceCulture);
            }
        }
        
        public static string TargetSystem_HardwareAddress_Colon {
            get {
                return ResourceManager.GetString("TargetSystem_HardwareAddress_Colon", resourceCulture);
            }
        }
        
        public static string TargetSystem_HardwareAddress_DipSwitchOff {
            get {
                return ResourceManager.GetString("TargetSystem_HardwareAddress_DipSwitchOff", resourceCulture);
            }
        }
        
        public static string TargetSystem_HardwareAddress_DipSwitchOn {
            get {
                return ResourceManager.GetString("TargetSystem_HardwareAddress_DipSwitchOn", resourceCulture);
            }
        }
        
        public static string TargetSystem_LoginFailedByFetchingUserAccessRights {
            get {
                return ResourceManager.GetString("TargetSystem_LoginFailedByFetchingUserAccessRights", resourceCulture);
            }
        }
        
        public static string TargetSystem_MapProjectCrc_Colon {
            get {
                return ResourceManager.GetString("TargetSystem_MapProjectCrc_Colon", resourceCulture);
            }
        }
        
        public static string TargetSystem_MapSerialNumber_Colon {
            get {
                return ResourceManager.GetString("TargetSystem_MapSerialNumber_Colon", resourceCulture);
            }
        }
        
        public static string TargetSystem_MapTargetSystem_ChooseTask {
            get {
                return ResourceManager.GetString("TargetSystem_MapTargetSystem_ChooseTask", resourceCulture);
            }
        }
        
        public static string TargetSystem_MapTargetSystem_ChooseTaskForMapping {
            get {
                return ResourceManager.GetString("TargetSystem_MapTargetSystem_ChooseTaskForMapping", resourceCulture);
            }
        }
        
        public static string TargetSystem_MapTargetSystem_EnterCredentialsForExternalTask {
            get {
                return ResourceManager.GetString("TargetSystem_MapTargetSystem_EnterCredentialsForExternalTask", resourceCulture);
            }
        }
        
        public static string TargetSystem_MapTargetSystem_ExternalTask {
            get {
                return ResourceManager.GetString("TargetSystem_MapTargetSystem_ExternalTask", resourceCulture);
            }
        }
        
        public static string TargetSystem_MapTargetSystem_Format_DisabledTextDecorator {
            get {
                return ResourceManager.GetString("TargetSystem_MapTargetSystem_Format_DisabledTextDecorator", resourceCulture);
            }
        }
        
        public static string TargetSystem_MapTargetSystem_Format_SelectedTextDecorator {
            get {
                return ResourceManager.GetString("TargetSystem_MapTargetSystem_Format_SelectedTextDecorator", resourceCulture);
            }
        }
        
        public static string TargetSystem_MapTargetSystem_NoMatchingTargetFound {
            get {
                return ResourceManager.GetString("TargetSystem_MapTargetSystem_NoMatchingTargetFound", resourceCulture);
            }
        }
        
        public static string TargetSystem_MapTargetSystem_NoTargetAvailable {
            get {
                return ResourceManager.GetString("TargetSystem_MapTargetSystem_NoTargetAvailable", resourceCulture);
            }
        }
        
        public static string TargetSystem_MapTargetSystem_RefreshTasksButtonTooltip {
            get {
                return ResourceManager.GetString("TargetSystem_MapTargetSystem_RefreshTasksButtonTooltip", resourceCulture);
            }
        }
        
        public static string TargetSystem_MapTargetSystem_RefreshTerminalsButtonTooltip {
            get {
                return ResourceManager.GetString("TargetSystem_MapTargetSystem_RefreshTerminalsButtonTooltip", resourceCulture);
            }
        }
        
        public static string TargetSystem_MapTargetSystem_Tasks_Colon {
            get {
                return ResourceManager.GetString("TargetSystem_MapTargetSystem_Tasks_Colon", resourceCulture);
            }
        }
        
        public static string TargetSystem_NoAccessRightsToDeleteProjectData {
            get {
                return ResourceManager.GetString("TargetSystem_NoAccessRightsToDeleteProjectData", resourceCulture);
            }
        }
        
        public static string TargetSystem_NoAccessRightsToDownloadProjectData {
            get {
                return ResourceManager.GetString("TargetSystem_NoAccessRightsToDownloadProjectData", resourceCulture);
            }
        }
        
        public static string TargetSystem_Passivate {
            get {
                return ResourceManager.GetString("TargetSystem_Passivate", resourceCulture);
            }
        }
        
        public static string TargetSystem_ProjectCrc_Colon {
            get {
                return ResourceManager.GetString("TargetSystem_ProjectCrc_Colon", resourceCulture);
            }
        }
        
        public static string TargetSystem_SoftwareVersion_Colon {
            get {
                return ResourceManager.GetString("TargetSystem_SoftwareVersion_Colon", resourceCulture);
            }
        }
        
        public static string TargetSystem_SubTypeIsNotSupported {
            get {
                return ResourceManager.GetString("TargetSystem_SubTypeIsNotSupported", resourceCulture);
            }
        }
        
        public static string TargetSystem_TakeOverAliasDeviceNameInProcessImage {
            get {
                return ResourceManager.GetString("TargetSystem_TakeOverAliasDeviceNameInProcessImage", resourceCulture);
            }
        }
        
        public static string TargetSystem_TakeOverSafetyAliasDeviceName {
            get {
                return ResourceManager.GetString("TargetSystem_TakeOverSafetyAliasDeviceName", resourceCulture);
            }
        }
        
        public static string TargetSystem_TakeOverStandardAliasDeviceName {
            get {
                return ResourceManager.GetString("TargetSystem_TakeOverStandardAliasDeviceName", resourceCulture);
            }
        }
        
        public static string TargetSystem_TargetSystem_Colon {
            get {
                return ResourceManager.GetString("TargetSystem_TargetSystem_Colon", resourceCulture);
            }
        }
        
        public static string TargetSystem_TerminalView {
            get {
                return ResourceManager.GetString("TargetSystem_TerminalView", resourceCulture);
            }
        }
        
        public static string TargetSystem_TwinCATSystemManagerProcessImage {
            get {
                return ResourceManager.GetString("TargetSystem_TwinCATSystemManagerProcessImage", resourceCulture);
            }
        }
        
        public static string TargetSystem_VersionHistory {
            get {
                return ResourceManager.GetString("TargetSystem_VersionHistory", resourceCulture);
            }
        }
        
        public static string TargetSystem_VersionNumber_Colon {
            get {
                return ResourceManager.GetString("TargetSystem_VersionNumber_Colon", resourceCulture);
            }
        }
        
        public static string TargetSystem_XmlCrcMismatchMessage {
            get {
                return ResourceManager.GetString("TargetSystem_XmlCrcMismatchMessage", resourceCulture);
            }
        }
        
        public static string TargetSystem_XmlCrcMismatchTitle {
            get {
                return ResourceManager.GetString("TargetSystem_XmlCrcMismatchTitle", resourceCulture);
            }
        }
        
        public static string TargetSystemConfig_Verify_ProgressBar {
            get {
                return ResourceManager.GetString("TargetSystemConfig_Verify_ProgressBar", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_DeleteProject_AccessRightsPageView {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_DeleteProject_AccessRightsPageView", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_PublishProject_ProgressBar {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_PublishProject_ProgressBar", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_DeleteTargetProjectsConfirmation {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_DeleteTargetProjectsConfirmation", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_DeleteTargetProjectsDialogHeader {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_DeleteTargetProjectsDialogHeader", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_DeleteTargetProjectsFailedToDeleteAllProjects {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_DeleteTargetProjectsFailedToDeleteAllProjects", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_DeleteTargetProjectsFailedToGetProjects {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_DeleteTargetProjectsFailedToGetProjects", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_DeleteTargetProjectsFailedUnknownReason {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_DeleteTargetProjectsFailedUnknownReason", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_DeleteTargetProjectsNoProjectsFound {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_DeleteTargetProjectsNoProjectsFound", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_DeleteTargetProjectsSuccess {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_DeleteTargetProjectsSuccess", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_DownloadErrorAddingProjectFolder {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_DownloadErrorAddingProjectFolder", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_DownloadErrorCreatingAcks {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_DownloadErrorCreatingAcks", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_DownloadErrorCreatingBaseFolder {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_DownloadErrorCreatingBaseFolder", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_DownloadErrorDeletingProjectFolder {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_DownloadErrorDeletingProjectFolder", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_DownloadErrorDeployingFile {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_DownloadErrorDeployingFile", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_DownloadErrorFileNotFound {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_DownloadErrorFileNotFound", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_DownloadErrorTargetFileNotValid {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_DownloadErrorTargetFileNotValid", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_DownloadHeader {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_DownloadHeader", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_DownloadLabelCrcToDownload {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_DownloadLabelCrcToDownload", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_DownloadProcess {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_DownloadProcess", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_ErrorDownloadFailed {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_ErrorDownloadFailed", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_ErrorTargetNotReachable {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_ErrorTargetNotReachable", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_ErrorTargetNotReachableHeader {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_ErrorTargetNotReachableHeader", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_UnlockingErrorCrcNotMatching {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_UnlockingErrorCrcNotMatching", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_UnlockingErrorIncorrectInput {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_UnlockingErrorIncorrectInput", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_UnlockingHeader {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_UnlockingHeader", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_UnlockingLabelConfirmCrc {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_UnlockingLabelConfirmCrc", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_UnlockingLabelOnlineCrc {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_UnlockingLabelOnlineCrc", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_UnlockingProcess {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_UnlockingProcess", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_UnlockingTitle {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_UnlockingTitle", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_UnlockProjectCouldNotGetCrc {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_UnlockProjectCouldNotGetCrc", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_UnlockProjectDialogHeader {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_UnlockProjectDialogHeader", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_UnlockProjectTcNotStarted {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_UnlockProjectTcNotStarted", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_WarningPlatformMissmatch {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_WarningPlatformMissmatch", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigTSafetyPLC_WarningPlatformMissmatchHeader {
            get {
                return ResourceManager.GetString("TargetSystemConfigTSafetyPLC_WarningPlatformMissmatchHeader", resourceCulture);
            }
        }
        
        public static string TargetSystemProcessImage_SelectTargetHardware_ChoosePhysicalChannel {
            get {
                return ResourceManager.GetString("TargetSystemProcessImage_SelectTargetHardware_ChoosePhysicalChannel", resourceCulture);
            }
        }
        
        public static string TargetSystemProcessImage_SelectTargetHardware_NoPhysicalDeviceChosen {
            get {
                return ResourceManager.GetString("TargetSystemProcessImage_SelectTargetHardware_NoPhysicalDeviceChosen", resourceCulture);
            }
        }
        
        public static string TargetSystemProcessImageUpdate_Dialog_Warning_AliasDeviceMappingFailure_TitleException {
            get {
                return ResourceManager.GetString("TargetSystemProcessImageUpdate_Dialog_Warning_AliasDeviceMappingFailure_TitleExcepti" +
                        "on", resourceCulture);
            }
        }
        
        public static string TargetSystemProcessImageUpdate_Dialog_Warning_AliasDeviceMappingFailure_TitleInvalidObjectId {
            get {
                return ResourceManager.GetString("TargetSystemProcessImageUpdate_Dialog_Warning_AliasDeviceMappingFailure_TitleInvalidO" +
                        "bjectId", resourceCulture);
            }
        }
        
        public static string TargetSystemProcessImageUpdate_Dialog_Warning_AliasDeviceMappingFailure_TitleInvalidTarget {
            get {
                return ResourceManager.GetString("TargetSystemProcessImageUpdate_Dialog_Warning_AliasDeviceMappingFailure_TitleInvalidTa" +
                        "rget", resourceCulture);
            }
        }
        
        public static string TargetSystemProcessImageUpdate_Dialog_Warning_AliasDeviceMappingFailure_TitleMain {
            get {
                return ResourceManager.GetString("TargetSystemProcessImageUpdate_Dialog_Warning_AliasDeviceMappingFailure_TitleMain", resourceCulture);
            }
        }
        
        public static string TargetSystemProcessImageUpdate_Dialog_WindowTitle {
            get {
                return ResourceManager.GetString("TargetSystemProcessImageUpdate_Dialog_WindowTitle", resourceCulture);
            }
        }
        
        public static string TargetSystemTemplateSettings_ValidationErrorsDialogText {
            get {
                return ResourceManager.GetString("TargetSystemTemplateSettings_ValidationErrorsDialogText", resourceCulture);
            }
        }
        
        public static string TargetSystemTemplateSettings_ValidationErrorsDialogTitle {
            get {
                return ResourceManager.GetString("TargetSystemTemplateSettings_ValidationErrorsDialogTitle", resourceCulture);
            }
        }
        
        public static string TransactionName_AddedNewVariable {
            get {
                return ResourceManager.GetString("TransactionName_AddedNewVariable", resourceCulture);
            }
        }
        
        public static string TransactionName_ChangedLink {
            get {
                return ResourceManager.GetString("TransactionName_ChangedLink", resourceCulture);
            }
        }
        
        public static string TransactionName_ChangedVariable {
            get {
                return ResourceManager.GetString("TransactionName_ChangedVariable", resourceCulture);
            }
        }
        
        public static string TransactionName_ClearedLinks {
            get {
                return ResourceManager.GetString("TransactionName_ClearedLinks", resourceCulture);
            }
        }
        
        public static string TransactionName_DeletedVariable {
            get {
                return ResourceManager.GetString("TransactionName_DeletedVariable", resourceCulture);
            }
        }
        
        public static string TransactionName_DeletedVariables {
            get {
                return ResourceManager.GetString("TransactionName_DeletedVariables", resourceCulture);
            }
        }
        
        public static string TransactionName_ExpandCollapseShape {
            get {
                return ResourceManager.GetString("TransactionName_ExpandCollapseShape", resourceCulture);
            }
        }
        
        public static string TransactionName_FixOrderOfExecutions {
            get {
                return ResourceManager.GetString("TransactionName_FixOrderOfExecutions", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupAliasPortToStringConverter_ComErr {
            get {
                return ResourceManager.GetString("TwinSAFEGroupAliasPortToStringConverter_ComErr", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupAliasPortToStringConverter_ComStartup {
            get {
                return ResourceManager.GetString("TwinSAFEGroupAliasPortToStringConverter_ComStartup", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupAliasPortToStringConverter_Disable {
            get {
                return ResourceManager.GetString("TwinSAFEGroupAliasPortToStringConverter_Disable", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupAliasPortToStringConverter_ErrAck {
            get {
                return ResourceManager.GetString("TwinSAFEGroupAliasPortToStringConverter_ErrAck", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupAliasPortToStringConverter_FbDeactive {
            get {
                return ResourceManager.GetString("TwinSAFEGroupAliasPortToStringConverter_FbDeactive", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupAliasPortToStringConverter_FbErr {
            get {
                return ResourceManager.GetString("TwinSAFEGroupAliasPortToStringConverter_FbErr", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupAliasPortToStringConverter_FbRun {
            get {
                return ResourceManager.GetString("TwinSAFEGroupAliasPortToStringConverter_FbRun", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupAliasPortToStringConverter_InRun {
            get {
                return ResourceManager.GetString("TwinSAFEGroupAliasPortToStringConverter_InRun", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupAliasPortToStringConverter_ModuleFault {
            get {
                return ResourceManager.GetString("TwinSAFEGroupAliasPortToStringConverter_ModuleFault", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupAliasPortToStringConverter_OtherErr {
            get {
                return ResourceManager.GetString("TwinSAFEGroupAliasPortToStringConverter_OtherErr", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupAliasPortToStringConverter_OutErr {
            get {
                return ResourceManager.GetString("TwinSAFEGroupAliasPortToStringConverter_OutErr", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupAliasPortToStringConverter_RunStop {
            get {
                return ResourceManager.GetString("TwinSAFEGroupAliasPortToStringConverter_RunStop", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupDiag_EL6910_1 {
            get {
                return ResourceManager.GetString("TwinSAFEGroupDiag_EL6910_1", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupDiag_EL6910_2 {
            get {
                return ResourceManager.GetString("TwinSAFEGroupDiag_EL6910_2", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupDiag_EL6910_3 {
            get {
                return ResourceManager.GetString("TwinSAFEGroupDiag_EL6910_3", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupDiag_EL6910_4 {
            get {
                return ResourceManager.GetString("TwinSAFEGroupDiag_EL6910_4", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupDiag_EL6910_5 {
            get {
                return ResourceManager.GetString("TwinSAFEGroupDiag_EL6910_5", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupDiag_EL6910_6 {
            get {
                return ResourceManager.GetString("TwinSAFEGroupDiag_EL6910_6", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupDiag_Unknown {
            get {
                return ResourceManager.GetString("TwinSAFEGroupDiag_Unknown", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupState_1 {
            get {
                return ResourceManager.GetString("TwinSAFEGroupState_1", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupState_16 {
            get {
                return ResourceManager.GetString("TwinSAFEGroupState_16", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupState_17 {
            get {
                return ResourceManager.GetString("TwinSAFEGroupState_17", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupState_2 {
            get {
                return ResourceManager.GetString("TwinSAFEGroupState_2", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupState_3 {
            get {
                return ResourceManager.GetString("TwinSAFEGroupState_3", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupState_4 {
            get {
                return ResourceManager.GetString("TwinSAFEGroupState_4", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupState_5 {
            get {
                return ResourceManager.GetString("TwinSAFEGroupState_5", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupState_6 {
            get {
                return ResourceManager.GetString("TwinSAFEGroupState_6", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupState_7 {
            get {
                return ResourceManager.GetString("TwinSAFEGroupState_7", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupState_Description_Format {
            get {
                return ResourceManager.GetString("TwinSAFEGroupState_Description_Format", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupState_Description_NotInRunSuffix {
            get {
                return ResourceManager.GetString("TwinSAFEGroupState_Description_NotInRunSuffix", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupState_Unknown {
            get {
                return ResourceManager.GetString("TwinSAFEGroupState_Unknown", resourceCulture);
            }
        }
        
        public static string TwinSafeOptionsAliasDevices_FilterAllSafetyProjects_Description {
            get {
                return ResourceManager.GetString("TwinSafeOptionsAliasDevices_FilterAllSafetyProjects_Description", resourceCulture);
            }
        }
        
        public static string TwinSafeOptionsAliasDevices_FilterAllSafetyProjects_DisplayName {
            get {
                return ResourceManager.GetString("TwinSafeOptionsAliasDevices_FilterAllSafetyProjects_DisplayName", resourceCulture);
            }
        }
        
        public static string TwinSafeOptionsAliasDevices_ImportAliasDevice_Category {
            get {
                return ResourceManager.GetString("TwinSafeOptionsAliasDevices_ImportAliasDevice_Category", resourceCulture);
            }
        }
        
        public static string TwinSafeOptionsGeneral_ErrorListSettings_Category {
            get {
                return ResourceManager.GetString("TwinSafeOptionsGeneral_ErrorListSettings_Category", resourceCulture);
            }
        }
        
        public static string TwinSafeOptionsGeneral_GlobalClear_Description {
            get {
                return ResourceManager.GetString("TwinSafeOptionsGeneral_GlobalClear_Description", resourceCulture);
            }
        }
        
        public static string TwinSafeOptionsGeneral_GlobalClear_DisplayName {
            get {
                return ResourceManager.GetString("TwinSafeOptionsGeneral_GlobalClear_DisplayName", resourceCulture);
            }
        }
        
        public static string TwinSafeOptionsGroupDiagramEditor_ActionOnFBPortDoubleClick_Description {
            get {
                return ResourceManager.GetString("TwinSafeOptionsGroupDiagramEditor_ActionOnFBPortDoubleClick_Description", resourceCulture);
            }
        }
        
        public static string TwinSafeOptionsGroupDiagramEditor_ActionOnFBPortDoubleClick_DisplayName {
            get {
                return ResourceManager.GetString("TwinSafeOptionsGroupDiagramEditor_ActionOnFBPortDoubleClick_DisplayName", resourceCulture);
            }
        }
        
        public static string TwinSafeOptionsGroupDiagramEditor_ActivateKeyboardNavigation_Description {
            get {
                return ResourceManager.GetString("TwinSafeOptionsGroupDiagramEditor_ActivateKeyboardNavigation_Description", resourceCulture);
            }
        }
        
        public static string TwinSafeOptionsGroupDiagramEditor_ActivateKeyboardNavigation_DisplayName {
            get {
                return ResourceManager.GetString("TwinSafeOptionsGroupDiagramEditor_ActivateKeyboardNavigation_DisplayName", resourceCulture);
            }
        }
        
        public static string TwinSafeOptionsGroupDiagramEditor_AutocompleteSettings_Category {
            get {
                return ResourceManager.GetString("TwinSafeOptionsGroupDiagramEditor_AutocompleteSettings_Category", resourceCulture);
            }
        }
    }
}
