namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties {
    
    
    public partial class Resources {
        
        /// <summary>
        ///   查找类似 CRC of online configuration for detecting mismatches between controller configuration and this EtherCAT Slave configuration 的本地化字符串。
        /// </summary>
        public static string Command_Tooltip_ProjectCrcDisplay_TSafetyPLC {
            get {
                return ResourceManager.GetString("Command_Tooltip_ProjectCrcDisplay_TSafetyPLC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Add a new global variable list 的本地化字符串。
        /// </summary>
        public static string CommandText_AddGlobalVariableList {
            get {
                return ResourceManager.GetString("CommandText_AddGlobalVariableList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Add HashValues 的本地化字符串。
        /// </summary>
        public static string CommandText_AddHashDefinitions {
            get {
                return ResourceManager.GetString("CommandText_AddHashDefinitions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Create UserFB 的本地化字符串。
        /// </summary>
        public static string CommandText_UserFB {
            get {
                return ResourceManager.GetString("CommandText_UserFB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Calculated CRC 的本地化字符串。
        /// </summary>
        public static string Control_FinalVerification_CalculatedCrc {
            get {
                return ResourceManager.GetString("Control_FinalVerification_CalculatedCrc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Display origin data of the verification online 的本地化字符串。
        /// </summary>
        public static string Control_FinalVerification_CheckboxText {
            get {
                return ResourceManager.GetString("Control_FinalVerification_CheckboxText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Configured datasets 的本地化字符串。
        /// </summary>
        public static string Control_FinalVerification_ConfiguredDatasets {
            get {
                return ResourceManager.GetString("Control_FinalVerification_ConfiguredDatasets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Online CRC of the safety controller 的本地化字符串。
        /// </summary>
        public static string Control_FinalVerification_OnlineCrc {
            get {
                return ResourceManager.GetString("Control_FinalVerification_OnlineCrc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Verification for TwinSafe 的本地化字符串。
        /// </summary>
        public static string Control_FinalVerification_Title {
            get {
                return ResourceManager.GetString("Control_FinalVerification_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Verification result 的本地化字符串。
        /// </summary>
        public static string Control_FinalVerification_VerificationResult {
            get {
                return ResourceManager.GetString("Control_FinalVerification_VerificationResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 (Already mapped) 的本地化字符串。
        /// </summary>
        public static string CustomAliasDeviceSelectionDlg_AlreadyMapped {
            get {
                return ResourceManager.GetString("CustomAliasDeviceSelectionDlg_AlreadyMapped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 All 的本地化字符串。
        /// </summary>
        public static string CustomAliasDeviceSelectionDlg_ConnectionMode_All {
            get {
                return ResourceManager.GetString("CustomAliasDeviceSelectionDlg_ConnectionMode_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Masters only 的本地化字符串。
        /// </summary>
        public static string CustomAliasDeviceSelectionDlg_ConnectionMode_MastersOnly {
            get {
                return ResourceManager.GetString("CustomAliasDeviceSelectionDlg_ConnectionMode_MastersOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Slaves only 的本地化字符串。
        /// </summary>
        public static string CustomAliasDeviceSelectionDlg_ConnectionMode_SlavesOnly {
            get {
                return ResourceManager.GetString("CustomAliasDeviceSelectionDlg_ConnectionMode_SlavesOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Connection Mode 的本地化字符串。
        /// </summary>
        public static string CustomAliasDeviceSelectionDlg_GroupHeader_ConnectionMode {
            get {
                return ResourceManager.GetString("CustomAliasDeviceSelectionDlg_GroupHeader_ConnectionMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Project 的本地化字符串。
        /// </summary>
        public static string CustomAliasDeviceSelectionDlg_GroupHeader_Project {
            get {
                return ResourceManager.GetString("CustomAliasDeviceSelectionDlg_GroupHeader_Project", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Size 的本地化字符串。
        /// </summary>
        public static string CustomAliasDeviceSelectionDlg_GroupHeader_Size {
            get {
                return ResourceManager.GetString("CustomAliasDeviceSelectionDlg_GroupHeader_Size", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Show all pysical devices 的本地化字符串。
        /// </summary>
        public static string CustomAliasDeviceSelectionDlg_Project_All {
            get {
                return ResourceManager.GetString("CustomAliasDeviceSelectionDlg_Project_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Show all other pysical devices 的本地化字符串。
        /// </summary>
        public static string CustomAliasDeviceSelectionDlg_Project_OthersOnly {
            get {
                return ResourceManager.GetString("CustomAliasDeviceSelectionDlg_Project_OthersOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Input &amp; Output 的本地化字符串。
        /// </summary>
        public static string CustomAliasDeviceSelectionDlg_Size_AllSizes {
            get {
                return ResourceManager.GetString("CustomAliasDeviceSelectionDlg_Size_AllSizes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Show devices with matching size only 的本地化字符串。
        /// </summary>
        public static string CustomAliasDeviceSelectionDlg_Size_MatchingSizeOnly {
            get {
                return ResourceManager.GetString("CustomAliasDeviceSelectionDlg_Size_MatchingSizeOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Visualize mapping to physical device 的本地化字符串。
        /// </summary>
        public static string CustomAliasDeviceSelectionDlg_Title {
            get {
                return ResourceManager.GetString("CustomAliasDeviceSelectionDlg_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Finished 的本地化字符串。
        /// </summary>
        public static string Debugger_Active_NotRunning {
            get {
                return ResourceManager.GetString("Debugger_Active_NotRunning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Running 的本地化字符串。
        /// </summary>
        public static string Debugger_Active_Running {
            get {
                return ResourceManager.GetString("Debugger_Active_Running", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ConfigData 的本地化字符串。
        /// </summary>
        public static string DeleteProcess_LoginForm_CfgDataSelection {
            get {
                return ResourceManager.GetString("DeleteProcess_LoginForm_CfgDataSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Map Project CRCs 的本地化字符串。
        /// </summary>
        public static string DeviceParameter_MapProjectCRC {
            get {
                return ResourceManager.GetString("DeviceParameter_MapProjectCRC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Map Serial Number 的本地化字符串。
        /// </summary>
        public static string DeviceParameter_MapSerialNumber {
            get {
                return ResourceManager.GetString("DeviceParameter_MapSerialNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Comment: {0} 的本地化字符串。
        /// </summary>
        public static string Diagram_Tooltip_FunctionBlockPort_Fmt_Comment {
            get {
                return ResourceManager.GetString("Diagram_Tooltip_FunctionBlockPort_Fmt_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Errors: {0} 的本地化字符串。
        /// </summary>
        public static string Diagram_Tooltip_FunctionBlockPort_Fmt_Errors {
            get {
                return ResourceManager.GetString("Diagram_Tooltip_FunctionBlockPort_Fmt_Errors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Online value: {0} 的本地化字符串。
        /// </summary>
        public static string Diagram_Tooltip_FunctionBlockPort_Fmt_OnlineValue {
            get {
                return ResourceManager.GetString("Diagram_Tooltip_FunctionBlockPort_Fmt_OnlineValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Port name: {0} 的本地化字符串。
        /// </summary>
        public static string Diagram_Tooltip_FunctionBlockPort_Fmt_PortName {
            get {
                return ResourceManager.GetString("Diagram_Tooltip_FunctionBlockPort_Fmt_PortName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Warnings: {0} 的本地化字符串。
        /// </summary>
        public static string Diagram_Tooltip_FunctionBlockPort_Fmt_Warnings {
            get {
                return ResourceManager.GetString("Diagram_Tooltip_FunctionBlockPort_Fmt_Warnings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Don&apos;t show this message again 的本地化字符串。
        /// </summary>
        public static string Dialog_CheckboxText_DoNotShowAgain {
            get {
                return ResourceManager.GetString("Dialog_CheckboxText_DoNotShowAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Current Safe Address 的本地化字符串。
        /// </summary>
        public static string Dialog_CheckSafeAddresses_CurrentSoftAddr {
            get {
                return ResourceManager.GetString("Dialog_CheckSafeAddresses_CurrentSoftAddr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Generate Safe Address 的本地化字符串。
        /// </summary>
        public static string Dialog_CheckSafeAddresses_GenerateSoftwareAddr {
            get {
                return ResourceManager.GetString("Dialog_CheckSafeAddresses_GenerateSoftwareAddr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Hardware Address 的本地化字符串。
        /// </summary>
        public static string Dialog_CheckSafeAddresses_HarwareAddr {
            get {
                return ResourceManager.GetString("Dialog_CheckSafeAddresses_HarwareAddr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 New Safe Address 的本地化字符串。
        /// </summary>
        public static string Dialog_CheckSafeAddresses_NewSoftAddr {
            get {
                return ResourceManager.GetString("Dialog_CheckSafeAddresses_NewSoftAddr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Safe Project 的本地化字符串。
        /// </summary>
        public static string Dialog_CheckSafeAddresses_ProjectGroup {
            get {
                return ResourceManager.GetString("Dialog_CheckSafeAddresses_ProjectGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Reset New Safe Address 的本地化字符串。
        /// </summary>
        public static string Dialog_CheckSafeAddresses_ResetNewSoftwareAddr {
            get {
                return ResourceManager.GetString("Dialog_CheckSafeAddresses_ResetNewSoftwareAddr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Take Current Safe Address 的本地化字符串。
        /// </summary>
        public static string Dialog_CheckSafeAddresses_TakeCurrentSoftAddr {
            get {
                return ResourceManager.GetString("Dialog_CheckSafeAddresses_TakeCurrentSoftAddr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Take Hardware Addresses 的本地化字符串。
        /// </summary>
        public static string Dialog_CheckSafeAddresses_TakeHardwareAddr {
            get {
                return ResourceManager.GetString("Dialog_CheckSafeAddresses_TakeHardwareAddr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Take New Safe Address 的本地化字符串。
        /// </summary>
        public static string Dialog_CheckSafeAddresses_TakeNewSoftAddr {
            get {
                return ResourceManager.GetString("Dialog_CheckSafeAddresses_TakeNewSoftAddr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Target System - TwinSafe Alias Device 的本地化字符串。
        /// </summary>
        public static string Dialog_CheckSafeAddresses_TargetSystemSafetyAliasDevice {
            get {
                return ResourceManager.GetString("Dialog_CheckSafeAddresses_TargetSystemSafetyAliasDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Displaying Datasets CRCs 的本地化字符串。
        /// </summary>
        public static string Dialog_DisplayDatasetsCrcs_Title {
            get {
                return ResourceManager.GetString("Dialog_DisplayDatasetsCrcs_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 1 Unused User FB was found. All unlocked User FBs will be removed.{0}Continue? 的本地化字符串。
        /// </summary>
        public static string Dialog_RemoveUnusedUserFbs_OneUserFb {
            get {
                return ResourceManager.GetString("Dialog_RemoveUnusedUserFbs_OneUserFb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 {0} unused User FBs were found. All unlocked User FBs will be removed.{1}Continue? 的本地化字符串。
        /// </summary>
        public static string Dialog_RemoveUnusedUserFbs_SeveralUserFbs {
            get {
                return ResourceManager.GetString("Dialog_RemoveUnusedUserFbs_SeveralUserFbs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ConfigData 的本地化字符串。
        /// </summary>
        public static string DownloadProcess_LoginForm_CfgDataSelection {
            get {
                return ResourceManager.GetString("DownloadProcess_LoginForm_CfgDataSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The configured firmware version could not be processed. Would you like to configure and download the available version:{0}{0}{1}? 的本地化字符串。
        /// </summary>
        public static string DownloadProcess_UpgradeDevice_Message {
            get {
                return ResourceManager.GetString("DownloadProcess_UpgradeDevice_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Download Mismatching Firmware Versions 的本地化字符串。
        /// </summary>
        public static string DownloadProcess_WizardPage_FwMismatchWarning_Caption {
            get {
                return ResourceManager.GetString("DownloadProcess_WizardPage_FwMismatchWarning_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The download to at least one device will fail due to an incompatible hardware and configured firmware version. The server firmware version repository supports firmware updates.
        ///
        ///If required, you can automatically perform a firmware update during the download.
        ///To do so, click on Configure Firmware Updates..., set the corresponding checkbox and configure the desired firmware versions.
        ///
        ///Continue the download or cancel? 的本地化字符串。
        /// </summary>
        public static string DownloadProcess_WizardPage_FwMismatchWarning_Description {
            get {
                return ResourceManager.GetString("DownloadProcess_WizardPage_FwMismatchWarning_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Download Safe Address 的本地化字符串。
        /// </summary>
        public static string DownloadSafeAddressWizard_DownloadSafeAddress {
            get {
                return ResourceManager.GetString("DownloadSafeAddressWizard_DownloadSafeAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Start the process to transfer generated safe addresses to the physical devices by clicking on Next 的本地化字符串。
        /// </summary>
        public static string DownloadSafeAddressWizard_InfoMessage {
            get {
                return ResourceManager.GetString("DownloadSafeAddressWizard_InfoMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Set Safe Address 的本地化字符串。
        /// </summary>
        public static string DownloadSafeAddressWizard_SetSafeAddress {
            get {
                return ResourceManager.GetString("DownloadSafeAddressWizard_SetSafeAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Download Safe Address Wizard 的本地化字符串。
        /// </summary>
        public static string DownloadSafeAddressWizard_Title {
            get {
                return ResourceManager.GetString("DownloadSafeAddressWizard_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Paste Selected Entries 的本地化字符串。
        /// </summary>
        public static string Dsl_Transaction_Paste {
            get {
                return ResourceManager.GetString("Dsl_Transaction_Paste", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 DT byte Size: 的本地化字符串。
        /// </summary>
        public static string DTHandling_DTEditDialogByteSizeLabel {
            get {
                return ResourceManager.GetString("DTHandling_DTEditDialogByteSizeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 DT comment: 的本地化字符串。
        /// </summary>
        public static string DTHandling_DTEditDialogCommentLabel {
            get {
                return ResourceManager.GetString("DTHandling_DTEditDialogCommentLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Edit an already existing DT for your user defined data structure 的本地化字符串。
        /// </summary>
        public static string DTHandling_DTEditDialogLabel {
            get {
                return ResourceManager.GetString("DTHandling_DTEditDialogLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Add User Types 的本地化字符串。
        /// </summary>
        public static string DTHandling_DTOverviewDataAddButtonText {
            get {
                return ResourceManager.GetString("DTHandling_DTOverviewDataAddButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 User Types 的本地化字符串。
        /// </summary>
        public static string DTHandling_DTOverviewTabName {
            get {
                return ResourceManager.GetString("DTHandling_DTOverviewTabName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 SIL3 的本地化字符串。
        /// </summary>
        public static string EnumDesc_ExchangeIoSafetyType_SafetySil3 {
            get {
                return ResourceManager.GetString("EnumDesc_ExchangeIoSafetyType_SafetySil3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Standard 的本地化字符串。
        /// </summary>
        public static string EnumDesc_ExchangeIoSafetyType_Standard {
            get {
                return ResourceManager.GetString("EnumDesc_ExchangeIoSafetyType_Standard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Unknown 的本地化字符串。
        /// </summary>
        public static string EnumDesc_ExchangeIoSafetyType_Unknown {
            get {
                return ResourceManager.GetString("EnumDesc_ExchangeIoSafetyType_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The assigned &apos;TwinSafe Alias Device&apos; ({0}) has a FbPort address, which doesn&apos;t match the configured address of the assigned &apos;Out&apos; port. Please find a resolution in the Problems and Alias device tooltip. 的本地化字符串。
        /// </summary>
        public static string Error_AliasDeviceAddressesDoNotMatch_Format {
            get {
                return ResourceManager.GetString("Error_AliasDeviceAddressesDoNotMatch_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The physical device, referenced by the selected &apos;TwinSafe Alias Device&apos; has been deleted. Assist yourself with your Problems to find a potential solution. 的本地化字符串。
        /// </summary>
        public static string Error_AliasDeviceDoesNotExistAnymore {
            get {
                return ResourceManager.GetString("Error_AliasDeviceDoesNotExistAnymore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The &apos;TwinSafe Alias Device&apos; ({0}) does not relate to any physical device. Map it to a corresponding &apos;TwinSafe compatible Box&apos; or configure a correct manual &apos;TwinSafe Connection&apos; on the corresponding device. 的本地化字符串。
        /// </summary>
        public static string Error_AliasDeviceInvalidMapping_Format {
            get {
                return ResourceManager.GetString("Error_AliasDeviceInvalidMapping_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The assigned &apos;TwinSafe Alias Device&apos; ({0}) is currently not mapped to a physical device. Assist yourself with your Problems to map it to the corresponding &apos;TwinSafe Box&apos; or &apos;TwinSafe OEM Kit Device&apos; respectively. 的本地化字符串。
        /// </summary>
        public static string Error_AliasDeviceIsNotMapped_Format {
            get {
                return ResourceManager.GetString("Error_AliasDeviceIsNotMapped_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Mapping to current physical device has not been fully checked for the assigned &apos;TwinSafe Alias Device&apos;: (Mapped PC-Target name: {0}). Navigate to the mapped device and assist yourself with the device specific tooltip. Maybe you need to verify the device identification to proceed. 的本地化字符串。
        /// </summary>
        public static string Error_AliasDeviceMappingNotChecked_Format {
            get {
                return ResourceManager.GetString("Error_AliasDeviceMappingNotChecked_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The assigned &apos;TwinSafe Alias Device&apos; ({0}) does not match the configured &apos;TwinSafe relevant Box/TwinSafe Connection&apos;. Please find a resolution in the Problems and Alias device tooltip. 的本地化字符串。
        /// </summary>
        public static string Error_AliasDeviceTypeMismatchMappedTreeItem_Format {
            get {
                return ResourceManager.GetString("Error_AliasDeviceTypeMismatchMappedTreeItem_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The command is not supported by the target system! 的本地化字符串。
        /// </summary>
        public static string Error_CommandNotSupportedByTargetSystem {
            get {
                return ResourceManager.GetString("Error_CommandNotSupportedByTargetSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Group already exists 的本地化字符串。
        /// </summary>
        public static string Error_GroupAlreadyExists_Caption {
            get {
                return ResourceManager.GetString("Error_GroupAlreadyExists_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 A group with this name already exists, please choose a different name. 的本地化字符串。
        /// </summary>
        public static string Error_GroupAlreadyExists_Message {
            get {
                return ResourceManager.GetString("Error_GroupAlreadyExists_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Error while renaming group 的本地化字符串。
        /// </summary>
        public static string Error_GroupNameCaseChangeOnlyRenaming_Caption {
            get {
                return ResourceManager.GetString("Error_GroupNameCaseChangeOnlyRenaming_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Renaming of a group with a new name differing only in casing is not allowed! 的本地化字符串。
        /// </summary>
        public static string Error_GroupNameCaseChangeOnlyRenaming_Message {
            get {
                return ResourceManager.GetString("Error_GroupNameCaseChangeOnlyRenaming_Message", resourceCulture);
            }
        }
        
        public static string Error_GroupNameContainsDot_Caption {
            get {
                return ResourceManager.GetString("Error_GroupNameContainsDot_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 &apos;.&apos; is not allowed in group names! 的本地化字符串。
        /// </summary>
        public static string Error_GroupNameContainsDot_Message {
            get {
                return ResourceManager.GetString("Error_GroupNameContainsDot_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Group name is reserved 的本地化字符串。
        /// </summary>
        public static string Error_GroupNameIsReserved_Caption {
            get {
                return ResourceManager.GetString("Error_GroupNameIsReserved_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The group name &apos;Project&apos; is reserved, it can only be used in automatically created Safe Projects. Please choose a different group name. 的本地化字符串。
        /// </summary>
        public static string Error_GroupNameIsReserved_Message {
            get {
                return ResourceManager.GetString("Error_GroupNameIsReserved_Message", resourceCulture);
            }
        }
        
        public static string Error_InvalidAliasDeviceNamePerGroup_Message {
            get {
                return ResourceManager.GetString("Error_InvalidAliasDeviceNamePerGroup_Message", resourceCulture);
            }
        }
        
        public static string Error_InvalidReferenceLinkFormatted_Message {
            get {
                return ResourceManager.GetString("Error_InvalidReferenceLinkFormatted_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 {0} is not a valid variable reference {1}. 的本地化字符串。
        /// </summary>
        public static string Error_InvalidVariableReferenceFormatted_Message {
            get {
                return ResourceManager.GetString("Error_InvalidVariableReferenceFormatted_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Offline Protection is not possible for the TwinSafe Alias Device &quot;{0}&quot; and the physical device &quot;{1}&quot;. Online Protection needs to be configured within this alias device. Specify and compile datasets and conditions for this alias device. 的本地化字符串。
        /// </summary>
        public static string Error_InvalidWatchdogTimeOnAliasDevice_Message {
            get {
                return ResourceManager.GetString("Error_InvalidWatchdogTimeOnAliasDevice_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The linked variable doesn&apos;t exist, fetch for references from the connection menu. 的本地化字符串。
        /// </summary>
        public static string Error_LinkedVariableDoesNotExistAnymore {
            get {
                return ResourceManager.GetString("Error_LinkedVariableDoesNotExistAnymore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 A physical device referenced by a TwinSafe Alias Device has been deleted. 的本地化字符串。
        /// </summary>
        public static string Error_MappedPhysicalDeviceDoesNotExistAnymore {
            get {
                return ResourceManager.GetString("Error_MappedPhysicalDeviceDoesNotExistAnymore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Merging safety networks failed! 的本地化字符串。
        /// </summary>
        public static string Error_MergeNetworks_Message {
            get {
                return ResourceManager.GetString("Error_MergeNetworks_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Failed to attach a debugger to the selected module and process. Make sure that the device for running the test has the same architecture as the development device.
        ///
        ///Do you want to proceed without debugger? The test run will proceed, but no breakpoints will be triggered. 的本地化字符串。
        /// </summary>
        public static string Error_ModuleDebug_Attaching_Failed_or_TimedOut {
            get {
                return ResourceManager.GetString("Error_ModuleDebug_Attaching_Failed_or_TimedOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Building the environment for testing failed.
        ///
        ///Please either open the affected modules and tests of the build process in the editor and run them independently,
        ///or open the Internal View Log for more details.
        ///
        ///Please also see the section &quot;Troubleshooting&quot; in the documentation of the module tests. 的本地化字符串。
        /// </summary>
        public static string Error_ModuleDebug_BuildFailed {
            get {
                return ResourceManager.GetString("Error_ModuleDebug_BuildFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Error Starting Debugging 的本地化字符串。
        /// </summary>
        public static string Error_ModuleDebug_Execution_Aborted {
            get {
                return ResourceManager.GetString("Error_ModuleDebug_Execution_Aborted", resourceCulture);
            }
        }
        
        public static string Error_ModuleDebug_FileError {
            get {
                return ResourceManager.GetString("Error_ModuleDebug_FileError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Module Testing 的本地化字符串。
        /// </summary>
        public static string Error_ModuleDebug_Title {
            get {
                return ResourceManager.GetString("Error_ModuleDebug_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The following file types are not supported for scheduling:
        ///
        ///{0}
        ///
        ///NOTE: Configuration files &apos;_waTestConfig.xml&apos; need to be scheduled by referencing the corresponding test report &apos;_waTestReport.xml&apos; in the test module file &apos;_waTestModule.xml&apos;, otherwise they will be ignored when running tests. 的本地化字符串。
        /// </summary>
        public static string Error_ModuleTests_AddItemsFailed_Invalid_Filetype {
            get {
                return ResourceManager.GetString("Error_ModuleTests_AddItemsFailed_Invalid_Filetype", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Scheduling Failed 的本地化字符串。
        /// </summary>
        public static string Error_ModuleTests_AddItemsFailed_Title {
            get {
                return ResourceManager.GetString("Error_ModuleTests_AddItemsFailed_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Building the environment for testing failed.
        ///
        ///Please either open the affected modules and tests of the build process in the editor and run them independently,
        ///or open the Internal View Log for more details.
        ///
        ///Please also see the section &quot;Troubleshooting&quot; in the documentation of the module tests. 的本地化字符串。
        /// </summary>
        public static string Error_ModuleTests_BuildFailed {
            get {
                return ResourceManager.GetString("Error_ModuleTests_BuildFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Execution Terminated Abnormally 的本地化字符串。
        /// </summary>
        public static string Error_ModuleTests_Execution_Abnormal_Exit {
            get {
                return ResourceManager.GetString("Error_ModuleTests_Execution_Abnormal_Exit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Execution Module test scheduler: 的本地化字符串。
        /// </summary>
        public static string Error_ModuleTests_FileError {
            get {
                return ResourceManager.GetString("Error_ModuleTests_FileError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Failed to import module meta data from the test database file:
        ///
        ///{0}
        ///
        ///Please check the permissions to read and write this database file and restart the operation as admin, if necessary. Also see the section &quot;Troubleshooting&quot; in the documentation of the module tests. 的本地化字符串。
        /// </summary>
        public static string Error_ModuleTests_Import_FileErrorDB {
            get {
                return ResourceManager.GetString("Error_ModuleTests_Import_FileErrorDB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Failed to read test report from file:
        ///
        ///{0}
        ///
        ///Details on the problem:
        ///
        ///{1}
        ///
        ///Excluding this file from import and continuing without it. 的本地化字符串。
        /// </summary>
        public static string Error_ModuleTests_Import_FileErrorTIXML {
            get {
                return ResourceManager.GetString("Error_ModuleTests_Import_FileErrorTIXML", resourceCulture);
            }
        }
        
        public static string Error_ModuleTests_Import_FileErrorWriteDB {
            get {
                return ResourceManager.GetString("Error_ModuleTests_Import_FileErrorWriteDB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Excluding test report from import: {0}
        ///
        ///Module version shown in the test report (v.{1}) is not compatible with imported module data (v.{2}).
        ///
        ///If you are sure that this is an significant change to the module (e.g. an interface change), you can activate the restore block {3}_A in the test project for this module and run it. This will update the module version to the newly released one. 的本地化字符串。
        /// </summary>
        public static string Error_ModuleTests_Import_IncompatibleChecksums {
            get {
                return ResourceManager.GetString("Error_ModuleTests_Import_IncompatibleChecksums", resourceCulture);
            }
        }
        
        public static string Error_ModuleTests_Import_InconsistentModuleDatabase {
            get {
                return ResourceManager.GetString("Error_ModuleTests_Import_InconsistentModuleDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Excluding test report from import: {0}
        ///
        ///Module version in the test report (v. {1}) is not consistent with imported module data (v. {2}).
        ///
        ///This happens if the module has been changed without updating the test case(s) properly. If the module has been changed legitimately, please activate the restore block {3}_A in the test project, build and run it in order to update the test report accordingly.
        ///
        ///If an introspection into the test module was performed and you are unsure whether you have unintentionally reverted the module to older status, please restart the introspection and empty the introspection isolation folder as described in the section &quot;Introspection&quot; of the documentation of the module tests with an externally restarted instance of TwinCAT/XAE. 的本地化字符串。
        /// </summary>
        public static string Error_ModuleTests_Import_InconsistentTestReport {
            get {
                return ResourceManager.GetString("Error_ModuleTests_Import_InconsistentTestReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Module Testing 的本地化字符串。
        /// </summary>
        public static string Error_ModuleTests_Title {
            get {
                return ResourceManager.GetString("Error_ModuleTests_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Data Import 的本地化字符串。
        /// </summary>
        public static string Error_ModuleTests_Title_ImportFailure {
            get {
                return ResourceManager.GetString("Error_ModuleTests_Title_ImportFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Data from this device contains strings that are neither compatible with the current C variable declaration convention, nor are they compatible with an existing target system global variable. Rename your variable accordingly to one of these options suggested within the tooltip of the other errors. 的本地化字符串。
        /// </summary>
        public static string Error_NeitherCCompliantNorRefLink_Message {
            get {
                return ResourceManager.GetString("Error_NeitherCCompliantNorRefLink_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 No relevant Safe Project selected! 的本地化字符串。
        /// </summary>
        public static string Error_NoSafetyProjectSelected_Message {
            get {
                return ResourceManager.GetString("Error_NoSafetyProjectSelected_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Data name &apos;{0}&apos; is not C compliant! 的本地化字符串。
        /// </summary>
        public static string Error_NotCCompliantAnonymous_Message {
            get {
                return ResourceManager.GetString("Error_NotCCompliantAnonymous_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Naming violation 的本地化字符串。
        /// </summary>
        public static string Error_NotCCompliantFormatted_Caption {
            get {
                return ResourceManager.GetString("Error_NotCCompliantFormatted_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Declaration &apos;{0}&apos; is not conformant to C naming standards! 的本地化字符串。
        /// </summary>
        public static string Error_NotCCompliantFormatted_Message {
            get {
                return ResourceManager.GetString("Error_NotCCompliantFormatted_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Data &apos;{0}&apos; is not C compliant! 的本地化字符串。
        /// </summary>
        public static string Error_NotCCompliantSubpart_Message {
            get {
                return ResourceManager.GetString("Error_NotCCompliantSubpart_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Different CRCs of online configuration and safety project have been detected! Please download safe project and check again. 的本地化字符串。
        /// </summary>
        public static string Error_OnlineView_MismatchingCrcs {
            get {
                return ResourceManager.GetString("Error_OnlineView_MismatchingCrcs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Target system could not be reached! 的本地化字符串。
        /// </summary>
        public static string Error_OnlineView_TargetSystemNotReachable {
            get {
                return ResourceManager.GetString("Error_OnlineView_TargetSystemNotReachable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The physical device, referenced by the selected &apos;TwinSafe Alias Device&apos; has been deleted. Scan for I/O devices (after deleting all associated &apos;TwinSafe Slots&apos;) to find a potential solution. 的本地化字符串。
        /// </summary>
        public static string Error_PhysicalDeviceDoesNotExistAnymore {
            get {
                return ResourceManager.GetString("Error_PhysicalDeviceDoesNotExistAnymore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Safe project is not valid! Please check the error list window for output. 的本地化字符串。
        /// </summary>
        public static string Error_SafetyProjectIsNotValid_Message {
            get {
                return ResourceManager.GetString("Error_SafetyProjectIsNotValid_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Modifications to this TwinSafe project have been detected that have not been saved and/or compiled yet. Save all files and compile the corresponding safety project to proceed with the download. 的本地化字符串。
        /// </summary>
        public static string Error_SaveAll_BeforeDownload_Message {
            get {
                return ResourceManager.GetString("Error_SaveAll_BeforeDownload_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Modifications to this TwinSafe project have been detected that have not been saved and/or compiled yet. Save all files and compile the corresponding safety project to proceed with the export. 的本地化字符串。
        /// </summary>
        public static string Error_SaveAll_BeforeExport_Message {
            get {
                return ResourceManager.GetString("Error_SaveAll_BeforeExport_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Modifications to this TwinSafe project have been detected that have not been saved and/or compiled yet. Save all files and compile the corresponding safety project to proceed with the generate documentation. 的本地化字符串。
        /// </summary>
        public static string Error_SaveAll_BeforeGenerateDocumentation_Message {
            get {
                return ResourceManager.GetString("Error_SaveAll_BeforeGenerateDocumentation_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Modifications to this TwinSafe project have been detected that have not been saved and/or compiled yet. Save all files and compile the corresponding safety project to proceed. 的本地化字符串。
        /// </summary>
        public static string Error_SaveAll_BeforeOnlineView_Message {
            get {
                return ResourceManager.GetString("Error_SaveAll_BeforeOnlineView_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Modifications to this TwinSafe project have been detected that have not been saved and/or compiled yet. Save all files and compile the corresponding safety project to proceed with the well-formedness verification. 的本地化字符串。
        /// </summary>
        public static string Error_SaveAll_BeforeVerification_Message {
            get {
                return ResourceManager.GetString("Error_SaveAll_BeforeVerification_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Upcoming operation(s) require(s) successful compile, which is not up-to-date right now! Do you want to save all files and compile the corresponding safety project? 的本地化字符串。
        /// </summary>
        public static string Error_SaveAll_Message {
            get {
                return ResourceManager.GetString("Error_SaveAll_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The project configuration for the Safety Project &apos;{0}&apos; is not applicable for the detected PC-Target &apos;{1}&apos;. Make sure to select a supported PC-Target (This may require the download of software packages that currently have not been installed and the restart of the engineering environment). 的本地化字符串。
        /// </summary>
        public static string Error_TargetSystemTypeDoesNotMatchConfiguredOne {
            get {
                return ResourceManager.GetString("Error_TargetSystemTypeDoesNotMatchConfiguredOne", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Unallowed Extension 的本地化字符串。
        /// </summary>
        public static string Error_UnallowedExtension_Caption {
            get {
                return ResourceManager.GetString("Error_UnallowedExtension_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Specifying extensions is invalid! 的本地化字符串。
        /// </summary>
        public static string Error_UnallowedExtension_Message {
            get {
                return ResourceManager.GetString("Error_UnallowedExtension_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Unallowed Extension Change 的本地化字符串。
        /// </summary>
        public static string Error_UnallowedExtensionChange_Caption {
            get {
                return ResourceManager.GetString("Error_UnallowedExtensionChange_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Changing the extension of the selected file(s) is invalid! Please leave it at {0}. 的本地化字符串。
        /// </summary>
        public static string Error_UnallowedExtensionChange_Message {
            get {
                return ResourceManager.GetString("Error_UnallowedExtensionChange_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Naming not allowed 的本地化字符串。
        /// </summary>
        public static string Error_UnallowedRenamingFilesInOnlineView_Caption {
            get {
                return ResourceManager.GetString("Error_UnallowedRenamingFilesInOnlineView_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Renaming files in Online Safety View is not allowed! 的本地化字符串。
        /// </summary>
        public static string Error_UnallowedRenamingFilesInOnlineView_Message {
            get {
                return ResourceManager.GetString("Error_UnallowedRenamingFilesInOnlineView_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Unallowed File Name 的本地化字符串。
        /// </summary>
        public static string Error_UnallowedWhitespacesInFileName_Caption {
            get {
                return ResourceManager.GetString("Error_UnallowedWhitespacesInFileName_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 File name should not contain any whitespaces! 的本地化字符串。
        /// </summary>
        public static string Error_UnallowedWhitespacesInFileName_Message {
            get {
                return ResourceManager.GetString("Error_UnallowedWhitespacesInFileName_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Add New Variable 的本地化字符串。
        /// </summary>
        public static string FbPortDoubleClickAction_Enum_AddNewVariable {
            get {
                return ResourceManager.GetString("FbPortDoubleClickAction_Enum_AddNewVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Append 的本地化字符串。
        /// </summary>
        public static string FbPortDoubleClickAction_Enum_Append {
            get {
                return ResourceManager.GetString("FbPortDoubleClickAction_Enum_Append", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Change Link 的本地化字符串。
        /// </summary>
        public static string FbPortDoubleClickAction_Enum_ChangeLink {
            get {
                return ResourceManager.GetString("FbPortDoubleClickAction_Enum_ChangeLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Suggest 的本地化字符串。
        /// </summary>
        public static string FbPortDoubleClickAction_Enum_Suggest {
            get {
                return ResourceManager.GetString("FbPortDoubleClickAction_Enum_Suggest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Suggest and Append 的本地化字符串。
        /// </summary>
        public static string FbPortDoubleClickAction_Enum_SuggestAppend {
            get {
                return ResourceManager.GetString("FbPortDoubleClickAction_Enum_SuggestAppend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Analysis 的本地化字符串。
        /// </summary>
        public static string FOLDER_Analysis {
            get {
                return ResourceManager.GetString("FOLDER_Analysis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FSoE Devices 的本地化字符串。
        /// </summary>
        public static string FOLDER_FSOEDevices {
            get {
                return ResourceManager.GetString("FOLDER_FSOEDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Generated Safe C Files 的本地化字符串。
        /// </summary>
        public static string FOLDER_GeneratedSafetyCFiles {
            get {
                return ResourceManager.GetString("FOLDER_GeneratedSafetyCFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Global Variable Lists 的本地化字符串。
        /// </summary>
        public static string FOLDER_GlobalVariableLists {
            get {
                return ResourceManager.GetString("FOLDER_GlobalVariableLists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 HashValues 的本地化字符串。
        /// </summary>
        public static string FOLDER_HashValues {
            get {
                return ResourceManager.GetString("FOLDER_HashValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Headerfiles 的本地化字符串。
        /// </summary>
        public static string FOLDER_Headerfiles {
            get {
                return ResourceManager.GetString("FOLDER_Headerfiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Sourcefiles 的本地化字符串。
        /// </summary>
        public static string FOLDER_Sourcefiles {
            get {
                return ResourceManager.GetString("FOLDER_Sourcefiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Testfiles 的本地化字符串。
        /// </summary>
        public static string FOLDER_Testfiles {
            get {
                return ResourceManager.GetString("FOLDER_Testfiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 TwinSafe Group 的本地化字符串。
        /// </summary>
        public static string FOLDER_TwinSafeGroup {
            get {
                return ResourceManager.GetString("FOLDER_TwinSafeGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 User FBs 的本地化字符串。
        /// </summary>
        public static string Folder_UserFBs {
            get {
                return ResourceManager.GetString("Folder_UserFBs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Add Channel 的本地化字符串。
        /// </summary>
        public static string FunctionBlockBitDiagnosis_0_Add {
            get {
                return ResourceManager.GetString("FunctionBlockBitDiagnosis_0_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Compare Channel 的本地化字符串。
        /// </summary>
        public static string FunctionBlockBitDiagnosis_0_Cmp {
            get {
                return ResourceManager.GetString("FunctionBlockBitDiagnosis_0_Cmp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Conn Shutdown 的本地化字符串。
        /// </summary>
        public static string FunctionBlockBitDiagnosis_0_ConnShutdown {
            get {
                return ResourceManager.GetString("FunctionBlockBitDiagnosis_0_ConnShutdown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Counter 的本地化字符串。
        /// </summary>
        public static string FunctionBlockBitDiagnosis_0_Counter {
            get {
                return ResourceManager.GetString("FunctionBlockBitDiagnosis_0_Counter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 EDM Setup 的本地化字符串。
        /// </summary>
        public static string FunctionBlockBitDiagnosis_0_Edm {
            get {
                return ResourceManager.GetString("FunctionBlockBitDiagnosis_0_Edm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 E-Stop Setup 的本地化字符串。
        /// </summary>
        public static string FunctionBlockBitDiagnosis_0_EStop {
            get {
                return ResourceManager.GetString("FunctionBlockBitDiagnosis_0_EStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Limit Compare 的本地化字符串。
        /// </summary>
        public static string FunctionBlockBitDiagnosis_0_Limit {
            get {
                return ResourceManager.GetString("FunctionBlockBitDiagnosis_0_Limit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Monitoring Setup 的本地化字符串。
        /// </summary>
        public static string FunctionBlockBitDiagnosis_0_Mon {
            get {
                return ResourceManager.GetString("FunctionBlockBitDiagnosis_0_Mon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Muting Setup 的本地化字符串。
        /// </summary>
        public static string FunctionBlockBitDiagnosis_0_Muting {
            get {
                return ResourceManager.GetString("FunctionBlockBitDiagnosis_0_Muting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Operating Mode 的本地化字符串。
        /// </summary>
        public static string FunctionBlockBitDiagnosis_0_Opmode {
            get {
                return ResourceManager.GetString("FunctionBlockBitDiagnosis_0_Opmode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 SLI Setup 的本地化字符串。
        /// </summary>
        public static string FunctionBlockBitDiagnosis_0_Sli {
            get {
                return ResourceManager.GetString("FunctionBlockBitDiagnosis_0_Sli", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Speed Monitoring 的本地化字符串。
        /// </summary>
        public static string FunctionBlockBitDiagnosis_0_Speed {
            get {
                return ResourceManager.GetString("FunctionBlockBitDiagnosis_0_Speed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Two-Hand Control 的本地化字符串。
        /// </summary>
        public static string FunctionBlockBitDiagnosis_0_Twohand {
            get {
                return ResourceManager.GetString("FunctionBlockBitDiagnosis_0_Twohand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Add Channel 的本地化字符串。
        /// </summary>
        public static string FunctionBlockBitDiagnosis_1_Add {
            get {
                return ResourceManager.GetString("FunctionBlockBitDiagnosis_1_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Advanced Pos. Monitoring 的本地化字符串。
        /// </summary>
        public static string FunctionBlockBitDiagnosis_1_AdvPosMon {
            get {
                return ResourceManager.GetString("FunctionBlockBitDiagnosis_1_AdvPosMon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Compare Channel 的本地化字符串。
        /// </summary>
        public static string FunctionBlockBitDiagnosis_1_Cmp {
            get {
                return ResourceManager.GetString("FunctionBlockBitDiagnosis_1_Cmp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Counter 的本地化字符串。
        /// </summary>
        public static string FunctionBlockBitDiagnosis_1_Counter {
            get {
                return ResourceManager.GetString("FunctionBlockBitDiagnosis_1_Counter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 EDM Setup 的本地化字符串。
        /// </summary>
        public static string FunctionBlockBitDiagnosis_1_Edm {
            get {
                return ResourceManager.GetString("FunctionBlockBitDiagnosis_1_Edm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Envelope Mon. Setup 的本地化字符串。
        /// </summary>
        public static string FunctionBlockBitDiagnosis_1_Envelope {
            get {
                return ResourceManager.GetString("FunctionBlockBitDiagnosis_1_Envelope", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 E-Stop Setup 的本地化字符串。
        /// </summary>
        public static string FunctionBlockBitDiagnosis_1_EStop {
            get {
                return ResourceManager.GetString("FunctionBlockBitDiagnosis_1_EStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Monitoring Setup 的本地化字符串。
        /// </summary>
        public static string FunctionBlockBitDiagnosis_1_Mon {
            get {
                return ResourceManager.GetString("FunctionBlockBitDiagnosis_1_Mon", resourceCulture);
            }
        }
    }
}
