namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ErrorLists {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ErrorLists() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists", typeof(ErrorLists).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        public static string AliasDeviceIoUsageResolver_ToString {
            get {
                return ResourceManager.GetString("AliasDeviceIoUsageResolver_ToString", resourceCulture);
            }
        }
        
        public static string AliasDevice_Initialize_AliasDeviceSDSFileContentNotLoad {
            get {
                return ResourceManager.GetString("AliasDevice_Initialize_AliasDeviceSDSFileContentNotLoad", resourceCulture);
            }
        }
        
        public static string AliasDevice_Load_1_2_VersionDoesNotMatch {
            get {
                return ResourceManager.GetString("AliasDevice_Load_1_2_VersionDoesNotMatch", resourceCulture);
            }
        }
        
        public static string AliasDevice_Load_AliasDeviecHasToCopyPrototype {
            get {
                return ResourceManager.GetString("AliasDevice_Load_AliasDeviecHasToCopyPrototype", resourceCulture);
            }
        }
        
        public static string AliasDevice_Load_LoadSDSFileVersionNotImplement {
            get {
                return ResourceManager.GetString("AliasDevice_Load_LoadSDSFileVersionNotImplement", resourceCulture);
            }
        }
        
        public static string AliasDevice_Reload_AliasDeviceHasToInitialize {
            get {
                return ResourceManager.GetString("AliasDevice_Reload_AliasDeviceHasToInitialize", resourceCulture);
            }
        }
        
        public static string AliasDevice_TryLoadCoreSettingsVersion_1_0_FormatVersion1ModuleIdentNotAllowed {
            get {
                return ResourceManager.GetString("AliasDevice_TryLoadCoreSettingsVersion_1_0_FormatVersion1ModuleIdentNotAllowed", resourceCulture);
            }
        }
        
        public static string AliasDeviec_Load_1_2_NodeMustBeElementName {
            get {
                return ResourceManager.GetString("AliasDeviec_Load_1_2_NodeMustBeElementName", resourceCulture);
            }
        }
        
        public static string AliasDeviec_Load_1_2_TypeDoesNotMatch {
            get {
                return ResourceManager.GetString("AliasDeviec_Load_1_2_TypeDoesNotMatch", resourceCulture);
            }
        }
        
        public static string AligningTextField_AlighingTextFieldCtorProperties {
            get {
                return ResourceManager.GetString("AligningTextField_AlighingTextFieldCtorProperties", resourceCulture);
            }
        }
        
        public static string BinaryExporter_Export {
            get {
                return ResourceManager.GetString("BinaryExporter_Export", resourceCulture);
            }
        }
        
        public static string BrokenBrushesHelper_CreateSplittedBrush {
            get {
                return ResourceManager.GetString("BrokenBrushesHelper_CreateSplittedBrush", resourceCulture);
            }
        }
        
        public static string ClickToToggleBooleanImageField_Initialize {
            get {
                return ResourceManager.GetString("ClickToToggleBooleanImageField_Initialize", resourceCulture);
            }
        }
        
        public static string CustomCopyPaste_OnMergedCopyUserFbFailed {
            get {
                return ResourceManager.GetString("CustomCopyPaste_OnMergedCopyUserFbFailed", resourceCulture);
            }
        }
        
        public static string CustomCopyPaste_OnMergedDragDropUserFb {
            get {
                return ResourceManager.GetString("CustomCopyPaste_OnMergedDragDropUserFb", resourceCulture);
            }
        }
        
        public static string CustomCopyPaste_OnMergedFailedAddUserFb {
            get {
                return ResourceManager.GetString("CustomCopyPaste_OnMergedFailedAddUserFb", resourceCulture);
            }
        }
        
        public static string CustomCopyPaste_OnMergedFailedCopyNetworkWithUserFb {
            get {
                return ResourceManager.GetString("CustomCopyPaste_OnMergedFailedCopyNetworkWithUserFb", resourceCulture);
            }
        }
        
        public static string CustomCopyPaste_OnMergedNoInnerFbs {
            get {
                return ResourceManager.GetString("CustomCopyPaste_OnMergedNoInnerFbs", resourceCulture);
            }
        }
        
        public static string CustomDocData_CanUndoRedoNotPossibleCaption {
            get {
                return ResourceManager.GetString("CustomDocData_CanUndoRedoNotPossibleCaption", resourceCulture);
            }
        }
        
        public static string CustomDocData_CanUndoRedoNotPossibleChangedAliasDevicesMessage {
            get {
                return ResourceManager.GetString("CustomDocData_CanUndoRedoNotPossibleChangedAliasDevicesMessage", resourceCulture);
            }
        }
        
        public static string CustomDocData_CanUndoRedoNotPossibleInOnlineViewMessage {
            get {
                return ResourceManager.GetString("CustomDocData_CanUndoRedoNotPossibleInOnlineViewMessage", resourceCulture);
            }
        }
        
        public static string CustomDocData_ElementDeletedHandlerDeleteUnusedVariable {
            get {
                return ResourceManager.GetString("CustomDocData_ElementDeletedHandlerDeleteUnusedVariable", resourceCulture);
            }
        }
        
        public static string CustomFsoeAliasDevice_Load_1_0_PROFIsafeConnectionNotSupport {
            get {
                return ResourceManager.GetString("CustomFsoeAliasDevice_Load_1_0_PROFIsafeConnectionNotSupport", resourceCulture);
            }
        }
        
        public static string CustomInPortProperty_ChannelInterfaceIsNotSupported {
            get {
                return ResourceManager.GetString("CustomInPortProperty_ChannelInterfaceIsNotSupported", resourceCulture);
            }
        }
        
        public static string CustomInPortProperty_DiscrepancyTimeIsNotSupported {
            get {
                return ResourceManager.GetString("CustomInPortProperty_DiscrepancyTimeIsNotSupported", resourceCulture);
            }
        }
        
        public static string CustomInPortProperty_SingleChannel1IsUnknown {
            get {
                return ResourceManager.GetString("CustomInPortProperty_SingleChannel1IsUnknown", resourceCulture);
            }
        }
        
        public static string CustomInPortProperty_SingleChannel2IsUnknown {
            get {
                return ResourceManager.GetString("CustomInPortProperty_SingleChannel2IsUnknown", resourceCulture);
            }
        }
        
        public static string CustomNetwork_IsChangeValidNetworkName {
            get {
                return ResourceManager.GetString("CustomNetwork_IsChangeValidNetworkName", resourceCulture);
            }
        }
        
        public static string CustomNetwork_NetworkCtorIntId {
            get {
                return ResourceManager.GetString("CustomNetwork_NetworkCtorIntId", resourceCulture);
            }
        }
        
        public static string CustomOutPortProperty_OnValueChangingIsNotValidRange {
            get {
                return ResourceManager.GetString("CustomOutPortProperty_OnValueChangingIsNotValidRange", resourceCulture);
            }
        }
        
        public static string CustomOutPortProperty_SettingReplacementValueIsForbidden {
            get {
                return ResourceManager.GetString("CustomOutPortProperty_SettingReplacementValueIsForbidden", resourceCulture);
            }
        }
        
        public static string Debugger_CouldNotInitDebugger {
            get {
                return ResourceManager.GetString("Debugger_CouldNotInitDebugger", resourceCulture);
            }
        }
        
        public static string ECatModuleItemViewModel_EtherCAT {
            get {
                return ResourceManager.GetString("ECatModuleItemViewModel_EtherCAT", resourceCulture);
            }
        }
        
        public static string ECatModuleItemViewModel_ITcSmTreeItem {
            get {
                return ResourceManager.GetString("ECatModuleItemViewModel_ITcSmTreeItem", resourceCulture);
            }
        }
        
        public static string Enumerations_CombinationOfValuesIsNotValid {
            get {
                return ResourceManager.GetString("Enumerations_CombinationOfValuesIsNotValid", resourceCulture);
            }
        }
        
        public static string Enumerations_ConvertTargetTypeNotSupported {
            get {
                return ResourceManager.GetString("Enumerations_ConvertTargetTypeNotSupported", resourceCulture);
            }
        }
        
        public static string Enumerations_ConvertValueNotAnInstanceOfClass {
            get {
                return ResourceManager.GetString("Enumerations_ConvertValueNotAnInstanceOfClass", resourceCulture);
            }
        }
        
        public static string EsiFsoeAliasDevice_CreateIfNeededAndSelectSingleElement_ExistMoreThanOneElementName {
            get {
                return ResourceManager.GetString("EsiFsoeAliasDevice_CreateIfNeededAndSelectSingleElement_ExistMoreThanOneElementName", resourceCulture);
            }
        }
        
        public static string EsiFsoeAliasDevice_CreateIfNeededAndSelectSingleElement_XPathElementMustContainValidName {
            get {
                return ResourceManager.GetString("EsiFsoeAliasDevice_CreateIfNeededAndSelectSingleElement_XPathElementMustContainValidName", resourceCulture);
            }
        }
        
        public static string EsiFsoeAliasDevice_CreateIfNeededAndSelectSingleElement_XPathElementMustHaveAtLeast1Element {
            get {
                return ResourceManager.GetString("EsiFsoeAliasDevice_CreateIfNeededAndSelectSingleElement_XPathElementMustHaveAtLeast1Element", resourceCulture);
            }
        }
        
        public static string EsiFsoeAliasDevice_FromXml_RootElementNotExpect {
            get {
                return ResourceManager.GetString("EsiFsoeAliasDevice_FromXml_RootElementNotExpect", resourceCulture);
            }
        }
        
        public static string ExtendedMinimumSizeTextField_ExtendedMinimumSizeTextFieldCtorNegativeNotAllowed {
            get {
                return ResourceManager.GetString("ExtendedMinimumSizeTextField_ExtendedMinimumSizeTextFieldCtorNegativeNotAllowed", resourceCulture);
            }
        }
        
        public static string ExtendedMinimumSizeTextField_ExtraWidthInCharacters {
            get {
                return ResourceManager.GetString("ExtendedMinimumSizeTextField_ExtraWidthInCharacters", resourceCulture);
            }
        }
        
        public static string FbPortAssignmentEditorBase_AddNewVariableFbPortEditor {
            get {
                return ResourceManager.GetString("FbPortAssignmentEditorBase_AddNewVariableFbPortEditor", resourceCulture);
            }
        }
        
        public static string FbPortAssignmentEditorBase_GetActionPerformingEditorThrow {
            get {
                return ResourceManager.GetString("FbPortAssignmentEditorBase_GetActionPerformingEditorThrow", resourceCulture);
            }
        }
        
        public static string FbPortUsageConverters_FunctionBlockPort {
            get {
                return ResourceManager.GetString("FbPortUsageConverters_FunctionBlockPort", resourceCulture);
            }
        }
        
        public static string FbPortUsageConverters_PortLocalReferenceLinkPath {
            get {
                return ResourceManager.GetString("FbPortUsageConverters_PortLocalReferenceLinkPath", resourceCulture);
            }
        }
        
        public static string FunctionBlockBase_ValidateInstanceNameCCompliant {
            get {
                return ResourceManager.GetString("FunctionBlockBase_ValidateInstanceNameCCompliant", resourceCulture);
            }
        }
        
        public static string GeneralString_CriticalExceptionCaught {
            get {
                return ResourceManager.GetString("GeneralString_CriticalExceptionCaught", resourceCulture);
            }
        }
        
        public static string GeneralString_ErrorInitializeExportXmlNode {
            get {
                return ResourceManager.GetString("GeneralString_ErrorInitializeExportXmlNode", resourceCulture);
            }
        }
        
        public static string GeneralString_FailedToOpenAllFilesInEditor {
            get {
                return ResourceManager.GetString("GeneralString_FailedToOpenAllFilesInEditor", resourceCulture);
            }
        }
        
        public static string GeneralString_MissingNonOptionalElement {
            get {
                return ResourceManager.GetString("GeneralString_MissingNonOptionalElement", resourceCulture);
            }
        }
        
        public static string GeneralString_MissingNonOptionalSetting {
            get {
                return ResourceManager.GetString("GeneralString_MissingNonOptionalSetting", resourceCulture);
            }
        }
        
        public static string GeneralString_No {
            get {
                return ResourceManager.GetString("GeneralString_No", resourceCulture);
            }
        }
        
        public static string GeneralString_PortNotFound {
            get {
                return ResourceManager.GetString("GeneralString_PortNotFound", resourceCulture);
            }
        }
        
        public static string GeneralString_PortNotFoundAnyMore {
            get {
                return ResourceManager.GetString("GeneralString_PortNotFoundAnyMore", resourceCulture);
            }
        }
        
        public static string GeneralString_ReadOnly {
            get {
                return ResourceManager.GetString("GeneralString_ReadOnly", resourceCulture);
            }
        }
        
        public static string GeneralString_SafetyProjectInvalid {
            get {
                return ResourceManager.GetString("GeneralString_SafetyProjectInvalid", resourceCulture);
            }
        }
        
        public static string GeneralString_SafetyProjectInvalidAndUnloadable {
            get {
                return ResourceManager.GetString("GeneralString_SafetyProjectInvalidAndUnloadable", resourceCulture);
            }
        }
        
        public static string GeneralString_UserFunctionBlockContainItself {
            get {
                return ResourceManager.GetString("GeneralString_UserFunctionBlockContainItself", resourceCulture);
            }
        }
        
        public static string GeneralString_Value {
            get {
                return ResourceManager.GetString("GeneralString_Value", resourceCulture);
            }
        }
        
        public static string GraphBasedLayoutCreator_AddConnectionFrom {
            get {
                return ResourceManager.GetString("GraphBasedLayoutCreator_AddConnectionFrom", resourceCulture);
            }
        }
        
        public static string GraphBasedLayoutCreator_FunctionBlockGraphNode {
            get {
                return ResourceManager.GetString("GraphBasedLayoutCreator_FunctionBlockGraphNode", resourceCulture);
            }
        }
        
        public static string GroupPortUsagesControl_GlobalVariableReference {
            get {
                return ResourceManager.GetString("GroupPortUsagesControl_GlobalVariableReference", resourceCulture);
            }
        }
        
        public static string GroupPortUsagesControl_MissingVariable {
            get {
                return ResourceManager.GetString("GroupPortUsagesControl_MissingVariable", resourceCulture);
            }
        }
        
        public static string InPortSettings_DiscrepancyTimeIsNotSupported {
            get {
                return ResourceManager.GetString("InPortSettings_DiscrepancyTimeIsNotSupported", resourceCulture);
            }
        }
        
        public static string InPortSettings_SetCurrentSateActivationStateNotAllowed {
            get {
                return ResourceManager.GetString("InPortSettings_SetCurrentSateActivationStateNotAllowed", resourceCulture);
            }
        }
        
        public static string InPort_ValidateVariableWithConnectionNotAllowed {
            get {
                return ResourceManager.GetString("InPort_ValidateVariableWithConnectionNotAllowed", resourceCulture);
            }
        }
        
        public static string LegacyKlFsoeAliasDevice_FromXml_RootElementNotExpect {
            get {
                return ResourceManager.GetString("LegacyKlFsoeAliasDevice_FromXml_RootElementNotExpect", resourceCulture);
            }
        }
        
        public static string LegacyKlFsoeAliasDevice_LegacyKlFsoeAliasDeviceParameter_DataArrayLength1 {
            get {
                return ResourceManager.GetString("LegacyKlFsoeAliasDevice_LegacyKlFsoeAliasDeviceParameter_DataArrayLength1", resourceCulture);
            }
        }
        
        public static string LegacyKlFsoeAliasDevice_LegacyKlFsoeAliasDeviceParameter_OtherDataTypesNotImplement {
            get {
                return ResourceManager.GetString("LegacyKlFsoeAliasDevice_LegacyKlFsoeAliasDeviceParameter_OtherDataTypesNotImplement", resourceCulture);
            }
        }
        
        public static string Network_ValidateNetworkNameCCompliant {
            get {
                return ResourceManager.GetString("Network_ValidateNetworkNameCCompliant", resourceCulture);
            }
        }
        
        public static string OrderOfExecutionLayoutCreator_GetMaxDisplayedAssignedVariableTextLengthT {
            get {
                return ResourceManager.GetString("OrderOfExecutionLayoutCreator_GetMaxDisplayedAssignedVariableTextLengthT", resourceCulture);
            }
        }
        
        public static string OrderOfExecutionLayoutCreator_GetMaxDisplayedAssignedVariableTextLengthV {
            get {
                return ResourceManager.GetString("OrderOfExecutionLayoutCreator_GetMaxDisplayedAssignedVariableTextLengthV", resourceCulture);
            }
        }
        
        public static string PreVariableSafetyApplicationRenamingHelper_PreVariableSafetyApplicationRenamingHelper {
            get {
                return ResourceManager.GetString("PreVariableSafetyApplicationRenamingHelper_PreVariableSafetyApplicationRenamingHelper", resourceCulture);
            }
        }
        
        public static string ProcessImageHSafetyPLC_IsExistTargetSystemObjectNode_FailToUpdateTargetSystemProcessImage {
            get {
                return ResourceManager.GetString("ProcessImageHSafetyPLC_IsExistTargetSystemObjectNode_FailToUpdateTargetSystemProcessImage", resourceCulture);
            }
        }
        
        public static string ProcessImageHSafetyPLC_IsExistTargetSystemObjectNode_SaveAmsNetIdNotMatchTreeItemAmsNetId {
            get {
                return ResourceManager.GetString("ProcessImageHSafetyPLC_IsExistTargetSystemObjectNode_SaveAmsNetIdNotMatchTreeItemAmsNetId", resourceCulture);
            }
        }
        
        public static string ProcessImageHSafetyPLC_IsExistTargetSystemObjectNode_SaveTargetSystemDoesNotExist {
            get {
                return ResourceManager.GetString("ProcessImageHSafetyPLC_IsExistTargetSystemObjectNode_SaveTargetSystemDoesNotExist", resourceCulture);
            }
        }
        
        public static string ProcessImageHSafetyPLC_IsExistTargetSystemObjectNode_SaveTargetSystemNameNotMatchTreeItemName {
            get {
                return ResourceManager.GetString("ProcessImageHSafetyPLC_IsExistTargetSystemObjectNode_SaveTargetSystemNameNotMatchTreeItemName", resourceCulture);
            }
        }
        
        public static string ProfiSafeAliasDevice_ExportData_ExportDataMissingImplementation {
            get {
                return ResourceManager.GetString("ProfiSafeAliasDevice_ExportData_ExportDataMissingImplementation", resourceCulture);
            }
        }
        
        public static string ProfiSafeAliasDevice_ImportData_ImportDataMissingImplementation {
            get {
                return ResourceManager.GetString("ProfiSafeAliasDevice_ImportData_ImportDataMissingImplementation", resourceCulture);
            }
        }
        
        public static string SALErrorListTask_NavigateToElement_ProjectChangeLastVerifcationMayChange {
            get {
                return ResourceManager.GetString("SALErrorListTask_NavigateToElement_ProjectChangeLastVerifcationMayChange", resourceCulture);
            }
        }
        
        public static string SALErrorListTask_NavigateToElement_VerifyProjectAgainToGetError {
            get {
                return ResourceManager.GetString("SALErrorListTask_NavigateToElement_VerifyProjectAgainToGetError", resourceCulture);
            }
        }
        
        public static string SafetyAliasDevice_ConnectionTypeAndMode_NotInTheListAllowedValue {
            get {
                return ResourceManager.GetString("SafetyAliasDevice_ConnectionTypeAndMode_NotInTheListAllowedValue", resourceCulture);
            }
        }
        
        public static string SafetyAliasDevice_CopyFrom_HasToBeSafetyAliasDevice {
            get {
                return ResourceManager.GetString("SafetyAliasDevice_CopyFrom_HasToBeSafetyAliasDevice", resourceCulture);
            }
        }
        
        public static string SafetyAliasDevice_Load_LoadSdsFileVersionNotImplement {
            get {
                return ResourceManager.GetString("SafetyAliasDevice_Load_LoadSdsFileVersionNotImplement", resourceCulture);
            }
        }
        
        public static string SafetyApplicationExtensions_FixConnectionShutdownConnId {
            get {
                return ResourceManager.GetString("SafetyApplicationExtensions_FixConnectionShutdownConnId", resourceCulture);
            }
        }
        
        public static string SafetyApplicationExtensions_ICrossFileReferenceUpdator {
            get {
                return ResourceManager.GetString("SafetyApplicationExtensions_ICrossFileReferenceUpdator", resourceCulture);
            }
        }
        
        public static string SafetyApplicationLanguageModelingDocStore_ShouldRefreshPropertyBrowserFallback {
            get {
                return ResourceManager.GetString("SafetyApplicationLanguageModelingDocStore_ShouldRefreshPropertyBrowserFallback", resourceCulture);
            }
        }
        
        public static string SafetyApplicationLanguageValidationController_CreateValidationContext {
            get {
                return ResourceManager.GetString("SafetyApplicationLanguageValidationController_CreateValidationContext", resourceCulture);
            }
        }
        
        public static string SafetyApplicationSerializationHelper_InternalSaveDiagramWithCrc1 {
            get {
                return ResourceManager.GetString("SafetyApplicationSerializationHelper_InternalSaveDiagramWithCrc1", resourceCulture);
            }
        }
        
        public static string SafetyApplicationSerializationHelper_InternalSaveModelWithCrc1 {
            get {
                return ResourceManager.GetString("SafetyApplicationSerializationHelper_InternalSaveModelWithCrc1", resourceCulture);
            }
        }
        
        public static string SafetyApplicationSerializationHelper_InternalSaveWithCrc {
            get {
                return ResourceManager.GetString("SafetyApplicationSerializationHelper_InternalSaveWithCrc", resourceCulture);
            }
        }
        
        public static string SafetyApplicationSerializationHelper_LoadModelAndDiagramFile1 {
            get {
                return ResourceManager.GetString("SafetyApplicationSerializationHelper_LoadModelAndDiagramFile1", resourceCulture);
            }
        }
        
        public static string SafetyApplicationSerializationHelper_LoadModelAndDiagramFile2 {
            get {
                return ResourceManager.GetString("SafetyApplicationSerializationHelper_LoadModelAndDiagramFile2", resourceCulture);
            }
        }
        
        public static string SafetyProjectNode_Initialize_ErrorMessageHeader {
            get {
                return ResourceManager.GetString("SafetyProjectNode_Initialize_ErrorMessageHeader", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6900_VerifyProcessImage_ExceededMaxTwinSAFEConnectionsAsSlaves {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6900_VerifyProcessImage_ExceededMaxTwinSAFEConnectionsAsSlaves", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6900_VerifyProcessImage_ExceededMaxTwinSAFEConnectionsChosenTargetSystem {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6900_VerifyProcessImage_ExceededMaxTwinSAFEConnectionsChosenTargetSystem", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_DelegateActivation_FailedClearingDataSetDownloadProcessAborted {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_DelegateActivation_FailedClearingDataSetDownloadProcessAborted", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_SaveBinFile_CouldNotSaveProjectBinFile {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_SaveBinFile_CouldNotSaveProjectBinFile", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_SetCustomizeSettings_ProjectNotConfigureForCustomizationSetting {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_SetCustomizeSettings_ProjectNotConfigureForCustomizationSetting", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyAliasDeviceAgainstSupportedConnectionTypesAndModes {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyAliasDeviceAgainstSupportedConnectionTypesAndModes", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyBackupAndRestore_ReadCRCFromMaster {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyBackupAndRestore_ReadCRCFromMaster", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyBackupAndRestore_StoreCRCInSlave {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyBackupAndRestore_StoreCRCInSlave", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyBackupAndRestore_StoreMasterInSlave {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyBackupAndRestore_StoreMasterInSlave", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyBackupAndRestore_StoreSlaveInMaster {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyBackupAndRestore_StoreSlaveInMaster", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyDelayTime {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyDelayTime", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyEdmInPortsResetTime {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyEdmInPortsResetTime", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyEdmInPortsResetTime_DuplicateTwinSafeScCrcs {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyEdmInPortsResetTime_DuplicateTwinSafeScCrcs", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyEdmInPortsResetTime_IsPortConnected {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyEdmInPortsResetTime_IsPortConnected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyEdmInPortsResetTime_Message {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyEdmInPortsResetTime_Message", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyEdmInPortsResetTime_TwinSafeScCustomCrcMaster {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyEdmInPortsResetTime_TwinSafeScCustomCrcMaster", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbAdd_AllInPortsHaveToBeActiveAndConnected {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbAdd_AllInPortsHaveToBeActiveAndConnected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_AllAnalogPortHaveSameDataType {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_AllAnalogPortHaveSameDataType", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPOsitionJitterTypeUINT {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPOsitionJitterTypeUINT", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndBDCLowrLimitGreaterThanMaxPosition {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndBDCLowrLimitGreaterThanMaxPosition", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndBDCUpperLimitGreaterThanTDC1LowerLimit {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndBDCUpperLimitGreaterThanTDC1LowerLimit", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndMaxPositionGeraterThanBDCUpperLimit {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndMaxPositionGeraterThanBDCUpperLimit", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndOverrunMaxGreaterThanBDCLowerLimit {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndOverrunMaxGreaterThanBDCLowerLimit", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndTDC1LowerLimitGreaterThanMaxPosition {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndTDC1LowerLimitGreaterThanMaxPosition", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndTDC1LowerLimitGreaterThanTDC1UpperLimit {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndTDC1LowerLimitGreaterThanTDC1UpperLimit", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndTDC1UpperLimitGreaterThanMaxPosition {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndTDC1UpperLimitGreaterThanMaxPosition", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndTDC1UpperLimitGreaterThanOverrunMax {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndTDC1UpperLimitGreaterThanOverrunMax", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndTDC2LowerLimitGreaterThanBDCLowerLimit {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndTDC2LowerLimitGreaterThanBDCLowerLimit", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndTDC2UpperLimitGreaterThanTDC2LowerLimit {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterAndTDC2UpperLimitGreaterThanTDC2LowerLimit", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterGreaterThanTDC1UpperLimit {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterGreaterThanTDC1UpperLimit", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterGreaterThanTDC2UpperLimit {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_AllowedPositionJitterGreaterThanTDC2UpperLimit", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_InPortConnectedAssociatedAnalogInPortsExcentricMode {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_InPortConnectedAssociatedAnalogInPortsExcentricMode", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_InPortConnectedAssociatedAnalogInPortsPendulumMode {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_InPortConnectedAssociatedAnalogInPortsPendulumMode", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_InPortHasToBeConnected {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_InPortHasToBeConnected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_InPortHasToBeDisconnectedInExcentricMode {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_InPortHasToBeDisconnectedInExcentricMode", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_InPortHasToBeDisconnectedInPendulumMode {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_InPortHasToBeDisconnectedInPendulumMode", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_InPortHasToConnectedIfOutPortConnected {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_InPortHasToConnectedIfOutPortConnected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_MinPositionChangeUDINT {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_MinPositionChangeUDINT", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_MoveDetectionTime {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_MoveDetectionTime", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_OutPortHasToBeDisconnectedInPendulumMode {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_OutPortHasToBeDisconnectedInPendulumMode", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_PressStartDelayTimeUINT {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_PressStartDelayTimeUINT", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCamMonitor_StopDetectionTimeTypeUINT {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCamMonitor_StopDetectionTimeTypeUINT", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCompare_AllInPortsHaveToBeActiveAndConnected {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCompare_AllInPortsHaveToBeActiveAndConnected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCompare_First2InPortsHaveToBeActiveAndConnected {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCompare_First2InPortsHaveToBeActiveAndConnected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCompare_First3InPortsHaveToBeActiveAndConnected {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCompare_First3InPortsHaveToBeActiveAndConnected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCompare_OneOfComparisonModesHasToBeActive {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCompare_OneOfComparisonModesHasToBeActive", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCounter_FBDoesNotHaveActiveAndConnectedInPort {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCounter_FBDoesNotHaveActiveAndConnectedInPort", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbCounter_InnerFBDoesNotHaveActiveAndConnectedInPort {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbCounter_InnerFBDoesNotHaveActiveAndConnectedInPort", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbEnvelope_NotSupportSelectedDataType {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbEnvelope_NotSupportSelectedDataType", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbEnvelope_ValueExceedMaxOfSpecifiedDataType {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbEnvelope_ValueExceedMaxOfSpecifiedDataType", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbEnvelope_ValueExceedMaxOfSpecifiedDataTypeInnerFB {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbEnvelope_ValueExceedMaxOfSpecifiedDataTypeInnerFB", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbEnvelope_ValueNotSmallerThanAnotherInnerParameterPortValue {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbEnvelope_ValueNotSmallerThanAnotherInnerParameterPortValue", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbEnvelope_ValueNotSmallerThanAnotherValue {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbEnvelope_ValueNotSmallerThanAnotherValue", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbEnvelope_ValueOfNotSmallerThanAnotherValue {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbEnvelope_ValueOfNotSmallerThanAnotherValue", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbEstop {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbEstop", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbLimit_DataTypeHasToBeTheSame {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbLimit_DataTypeHasToBeTheSame", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbLimit_DefinitionPortIsNotActivated {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbLimit_DefinitionPortIsNotActivated", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbLimit_InPortHasToBeActiveAndConnected {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbLimit_InPortHasToBeActiveAndConnected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbLimit_IsActivatedButNotConnected {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbLimit_IsActivatedButNotConnected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbLimit_IsNotConnected {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbLimit_IsNotConnected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbLimit_NotActivatedButConnected {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbLimit_NotActivatedButConnected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbLimit_NotImplemented {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbLimit_NotImplemented", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbLoadSensing_BothInPortHaveToBeConnected {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbLoadSensing_BothInPortHaveToBeConnected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbLoadSensing_NotConnected {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbLoadSensing_NotConnected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbLoadSensing_XValuesDoNotMatchWithInPortDataType {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbLoadSensing_XValuesDoNotMatchWithInPortDataType", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbLoadSensing_XValuesMustBeWrittenAscending {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbLoadSensing_XValuesMustBeWrittenAscending", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbLoadSensing_XValuesMustSetCorrectlyInEnvelopeTable {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbLoadSensing_XValuesMustSetCorrectlyInEnvelopeTable", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbLoadSensing_YValuesDoNotMatchWithInPortDataType {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbLoadSensing_YValuesDoNotMatchWithInPortDataType", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbLoadSensing_YValuesMustBeInOrderWY1Y1Y2WY2 {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbLoadSensing_YValuesMustBeInOrderWY1Y1Y2WY2", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbLoadSensing_YValuesMustBeInOrderY1WY1WY2Y2 {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbLoadSensing_YValuesMustBeInOrderY1WY1WY2Y2", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbMon {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbMon", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbMul_AnalogIn1And2Is32BitAnalogOut16Bit {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbMul_AnalogIn1And2Is32BitAnalogOut16Bit", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbMuting_SequentialInputs {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbMuting_SequentialInputs", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbMuting_SequentialInputs_MetaConnected {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbMuting_SequentialInputs_MetaConnected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbScaling_InPortHasToBeActiveAndConnected {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbScaling_InPortHasToBeActiveAndConnected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSli2_CombinationDataTypeInPortAndOutPortNotAllowed {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSli2_CombinationDataTypeInPortAndOutPortNotAllowed", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSli2_UnsignedDataTypeValidForInPort {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSli2_UnsignedDataTypeValidForInPort", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSli_OutPortHasInvalidDataType {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSli_OutPortHasInvalidDataType", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSli_ValueNotCompatibleWithDataTypeInnerOutPort {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSli_ValueNotCompatibleWithDataTypeInnerOutPort", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSli_ValueNotCompatibleWithDataTypeOutPort {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSli_ValueNotCompatibleWithDataTypeOutPort", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSli_ValueNotValidWithDataTypeOutPort {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSli_ValueNotValidWithDataTypeOutPort", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSlp_EncoderMaskContainsGaps {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSlp_EncoderMaskContainsGaps", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSlp_EncoderSubMaskContainsGaps {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSlp_EncoderSubMaskContainsGaps", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSlp_EncoderSubMaskGreaterEncoderMask {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSlp_EncoderSubMaskGreaterEncoderMask", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosDisconInSingleturnMode {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosDisconInSingleturnMode", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosLL0InSingleturnMode {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosLL0InSingleturnMode", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosLLConIfSingleturnPosLLCon {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosLLConIfSingleturnPosLLCon", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosLLDisconInSingleturnMode {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosLLDisconInSingleturnMode", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosSmallerMultiturnPosLL {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosSmallerMultiturnPosLL", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosUL0InSingleturnMode {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosUL0InSingleturnMode", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosULConIfSingleturnPosULCon {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosULConIfSingleturnPosULCon", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosULDisconInSingleturnmode {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSlp_MultiturnPosULDisconInSingleturnmode", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSlp_SingleturnPosLLConIfMultiturnPosLLCon {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSlp_SingleturnPosLLConIfMultiturnPosLLCon", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSlp_SingleturnPosSmallerSingleturnPosLL {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSlp_SingleturnPosSmallerSingleturnPosLL", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSlp_SingleturnPosULConIfMultiturnPosULCon {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSlp_SingleturnPosULConIfMultiturnPosULCon", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSpecific_IsMultiSetting {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSpecific_IsMultiSetting", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSpecific_MapDiag {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSpecific_MapDiag", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSpecific_VerifyFbViolationCnt {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSpecific_VerifyFbViolationCnt", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSpeed_InPortAndOutPortDataTypeCannotCombine {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSpeed_InPortAndOutPortDataTypeCannotCombine", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSpeed_InPortHasToBeActiveAndConnected {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSpeed_InPortHasToBeActiveAndConnected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbSpeed_SpeedOutPortIsUnsignedValue {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbSpeed_SpeedOutPortIsUnsignedValue", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbTon2_Active {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbTon2_Active", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbTon2_Connected {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbTon2_Connected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbTon2_StartsWithRemainingTime_Active {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbTon2_StartsWithRemainingTime_Active", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbTon2_StartsWithRemainingTime_Deactive {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbTon2_StartsWithRemainingTime_Deactive", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbXor_ActivatedButNotConnected {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbXor_ActivatedButNotConnected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbXor_InPartActivatedButNotConnected {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbXor_InPartActivatedButNotConnected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFunctionBlocks {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFunctionBlocks", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFunctionBlocks_IsMetaPort {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFunctionBlocks_IsMetaPort", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyGroupRunInput {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyGroupRunInput", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyMappingDownload_SafeLogicDataHasToBeDownloaded {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyMappingDownload_SafeLogicDataHasToBeDownloaded", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyParameterInfoDownload_MappingDataHasToBeDownloaded {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyParameterInfoDownload_MappingDataHasToBeDownloaded", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyProcessImage {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyProcessImage", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyProcessImage_CountProfisafeMaster {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyProcessImage_CountProfisafeMaster", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyProcessImage_CountProfisafeSlave {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyProcessImage_CountProfisafeSlave", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyProcessImage_CountTwinSAFESCMasterConnections {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyProcessImage_CountTwinSAFESCMasterConnections", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyProcessImage_MaxSafeUserDataByteSize {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyProcessImage_MaxSafeUserDataByteSize", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyProcessImage_ProjectFramDataByteSize {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyProcessImage_ProjectFramDataByteSize", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyProcessImage_TscEL6910MaxEtherCATSize_RxPdo {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyProcessImage_TscEL6910MaxEtherCATSize_RxPdo", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyProcessImage_TscEL6910MaxEtherCATSize_TxPdo {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyProcessImage_TscEL6910MaxEtherCATSize_TxPdo", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyProcessImage_TscEL6910MaxReplacementCfgDataSize {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyProcessImage_TscEL6910MaxReplacementCfgDataSize", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyProcessImage_TscEL6910MaxSendMessageCrcs {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyProcessImage_TscEL6910MaxSendMessageCrcs", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyProcessImage_TscEL6910MaxStdInSize {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyProcessImage_TscEL6910MaxStdInSize", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyProcessImage_TscEL6910MaxStdOutSize {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyProcessImage_TscEL6910MaxStdOutSize", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyProcessImage_VerifyStandardInputsOutputs {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyProcessImage_VerifyStandardInputsOutputs", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifySdsConfigurationSafeTimers {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifySdsConfigurationSafeTimers", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifySingleTwinSAFEGroup_DivisionResult {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifySingleTwinSAFEGroup_DivisionResult", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifySingleTwinSAFEGroup_NoFunctionBlocksAndGroupCustomization {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifySingleTwinSAFEGroup_NoFunctionBlocksAndGroupCustomization", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifySingleTwinSAFEGroup_PassificationAllowed {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifySingleTwinSAFEGroup_PassificationAllowed", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifySingleTwinSAFEGroup_TimeoutPassificationAllowed {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifySingleTwinSAFEGroup_TimeoutPassificationAllowed", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifySingleTwinSAFEGroup_VerifyAnalogFBInputsIfStart {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifySingleTwinSAFEGroup_VerifyAnalogFBInputsIfStart", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_CatchSm2StartAddress {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_CatchSm2StartAddress", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_CatchSm5StartAddress {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_CatchSm5StartAddress", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_RxpdoSize {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_RxpdoSize", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_Sm2StartAddress {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_Sm2StartAddress", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_Sm3StartAddress {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_Sm3StartAddress", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_Sm4StartAddress {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_Sm4StartAddress", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_Sm5StartAddress {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_Sm5StartAddress", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_TxpdoSize {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifySyncManagerStorageAreaSizesWithoutProfiSafe_TxpdoSize", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_ActiveNotConnect {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_ActiveNotConnect", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_AddFunctionBlockError_ErrorUserFBLibrary {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_AddFunctionBlockError_ErrorUserFBLibrary", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_AddFunctionBlockError_WarningUserFBLibrary {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_AddFunctionBlockError_WarningUserFBLibrary", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_IsGivenValueValid {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_IsGivenValueValid", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_IsGivenValueValid_IsTime {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_IsGivenValueValid_IsTime", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_IsGivenValueValid_MultiSettingTime {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_IsGivenValueValid_MultiSettingTime", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_IsGivenValueValid_MultiSettingTimeRange {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_IsGivenValueValid_MultiSettingTimeRange", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_IsGivenValueValid_MultiSettingValue {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_IsGivenValueValid_MultiSettingValue", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_IsGivenValueValid_MultiSettingValueRange {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_IsGivenValueValid_MultiSettingValueRange", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_IsGivenValueValid_OnlyIntegerValuesAllowed {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_IsGivenValueValid_OnlyIntegerValuesAllowed", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_IsGivenValueValid_ScalingFactor {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_IsGivenValueValid_ScalingFactor", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_NotActive {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_NotActive", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_NotActiveConnect {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_NotActiveConnect", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_NotActiveConnectMetaPort {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_NotActiveConnectMetaPort", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_NotConnected {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_NotConnected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_ValidateUserFbFromLibrary_DiagramValidation {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_ValidateUserFbFromLibrary_DiagramValidation", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_ValidateUserFb_ValidationFailed {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_ValidateUserFb_ValidationFailed", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_Configured {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_Configured", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_ConfiguredWhichPlural {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_ConfiguredWhichPlural", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_ConfiguredWhichSingular {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_ConfiguredWhichSingular", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_EnableRestoring {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_EnableRestoring", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_SelectedToStore {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_SelectedToStore", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_Support {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_Support", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_SupportPlural {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_SupportPlural", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_SupportSingular {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyBackupAndRestore_SupportSingular", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyCustomFsoeAliasDevice_ConnectionGuidAndMultipleCounterPartsFound {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyCustomFsoeAliasDevice_ConnectionGuidAndMultipleCounterPartsFound", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyCustomFsoeAliasDevice_ConnectionGuidAndReadCrcFromMasterButNoCounterPartFound {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyCustomFsoeAliasDevice_ConnectionGuidAndReadCrcFromMasterButNoCounterPartFound", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyCustomFsoeAliasDevice_ConnectionGuidButNoCounterPartFound {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyCustomFsoeAliasDevice_ConnectionGuidButNoCounterPartFound", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyCustomFsoeAliasDevice_NoConnectionGuidButReadBackupRestoreCrcFromMaster {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyCustomFsoeAliasDevice_NoConnectionGuidButReadBackupRestoreCrcFromMaster", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbAnd_NumberOfActiveMetaPorts {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbAnd_NumberOfActiveMetaPorts", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbAnd_NumberOfActivePorts {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbAnd_NumberOfActivePorts", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbConnShutdown_Connection {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbConnShutdown_Connection", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbConnShutdown_ConnectionType {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbConnShutdown_ConnectionType", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbConnShutdown_MetaConnection {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbConnShutdown_MetaConnection", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbEdm_ChannelInterfaceActive {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbEdm_ChannelInterfaceActive", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbEdm_ChannelInterfaceConnect {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbEdm_ChannelInterfaceConnect", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbEdm_SwitchOnTiming {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbEdm_SwitchOnTiming", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbEstop {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbEstop", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbEstop_NumberOfActiveMetaPorts {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbEstop_NumberOfActiveMetaPorts", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbEstop_NumberOfActivePorts {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbEstop_NumberOfActivePorts", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbMon {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbMon", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbMon_NumberOfActiveMetaPorts {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbMon_NumberOfActiveMetaPorts", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbMon_NumberOfActivePorts {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbMon_NumberOfActivePorts", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbMuting {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbMuting", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbMuting_BackwardMode {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbMuting_BackwardMode", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbMuting_ChannelInterface {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbMuting_ChannelInterface", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbMuting_EnablePort {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbMuting_EnablePort", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbMuting_FilterTime {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbMuting_FilterTime", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbMuting_MetaBackwardMode {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbMuting_MetaBackwardMode", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbMuting_MetaOSSD {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbMuting_MetaOSSD", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbMuting_MetaSequentialInputs {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbMuting_MetaSequentialInputs", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbMuting_Muting3Port {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbMuting_Muting3Port", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbMuting_NoDiscrepancyTime {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbMuting_NoDiscrepancyTime", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbMuting_NotMetaSequentialInputs {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbMuting_NotMetaSequentialInputs", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbMuting_NotSequentialInputs {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbMuting_NotSequentialInputs", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbMuting_OSSD {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbMuting_OSSD", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbMuting_SequentialInputs {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbMuting_SequentialInputs", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbOpMode_NumberOfActiveMetaPorts {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbOpMode_NumberOfActiveMetaPorts", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbOpMode_NumberOfActivePorts {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbOpMode_NumberOfActivePorts", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbOr_NumberOfActiveMetaPorts {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbOr_NumberOfActiveMetaPorts", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbOr_NumberOfActivePorts {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbOr_NumberOfActivePorts", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbTwoHand_Connect {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbTwoHand_Connect", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFbTwoHand_MetaConnect {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFbTwoHand_MetaConnect", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_ContainItself {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_ContainItself", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryCRCMismatch {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryCRCMismatch", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryModified {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryModified", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryNotExist {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryNotExist", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryNotFound {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryNotFound", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryNotLoaded {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryNotLoaded", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryUninstalled {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryUninstalled", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryUsingAnotherTargetSystem {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryUsingAnotherTargetSystem", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryUsingAnotherTargetSystemFirmware {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_LibraryUsingAnotherTargetSystemFirmware", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_UserFunctionBlockNoLibraryReference {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_UserFunctionBlockNoLibraryReference", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_UserFunctionBlocks {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_UserFunctionBlocks", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_UserFunctionBlocksNotEmpty {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_UserFunctionBlocksNotEmpty", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_UserFunctionBlocksNotUpToDate {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyFunctionBlocks_UserFunctionBlocksNotUpToDate", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyGlobalReferenceLinks_CounterPart {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyGlobalReferenceLinks_CounterPart", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyGlobalReferenceLinks_RefLinkDetectNotDefine {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyGlobalReferenceLinks_RefLinkDetectNotDefine", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyGlobalReferenceLinks_RefLinkDetectRefLinkTwinSAFEGroup {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyGlobalReferenceLinks_RefLinkDetectRefLinkTwinSAFEGroup", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyGlobalReferenceLinks__DataTypeNotEqual {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyGlobalReferenceLinks__DataTypeNotEqual", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyGlobalReferenceLinks__LinkBackIsMissing {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyGlobalReferenceLinks__LinkBackIsMissing", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyGlobalVariableReferences_ConnectButLinkMissing {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyGlobalVariableReferences_ConnectButLinkMissing", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyGlobalVariableReferences_CounterPartNotDefine {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyGlobalVariableReferences_CounterPartNotDefine", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyGlobalVariableReferences_FBPortNotExist {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyGlobalVariableReferences_FBPortNotExist", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyGlobalVariableReferences_GlobalSpecifiedNotExist {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyGlobalVariableReferences_GlobalSpecifiedNotExist", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyGlobalVariableReferences_GroupPortHasGlobalVarRef {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyGlobalVariableReferences_GroupPortHasGlobalVarRef", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyGlobalVariableReferences_GroupPortLinkMissing {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyGlobalVariableReferences_GroupPortLinkMissing", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyGlobalVariableReferences_ReferencedVariable {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyGlobalVariableReferences_ReferencedVariable", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyGlobalVariables_GVLFile {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyGlobalVariables_GVLFile", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyGlobalVariables_GlobalVariable {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyGlobalVariables_GlobalVariable", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyGlobalVariables__GlobalVariableChecksum {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyGlobalVariables__GlobalVariableChecksum", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyLocalReferenceLinks_DetectRefLink {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyLocalReferenceLinks_DetectRefLink", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyLocalReferenceLinks_RefLinkFunctionBlock {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyLocalReferenceLinks_RefLinkFunctionBlock", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyLocalReferenceLinks_RefLinkPortFunctionBlock {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyLocalReferenceLinks_RefLinkPortFunctionBlock", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyLocalReferenceLinks_RefLinkTwinSAFEGroup {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyLocalReferenceLinks_RefLinkTwinSAFEGroup", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyMetaPortConnected {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyMetaPortConnected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyMetaPortConnected_OfComma {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyMetaPortConnected_OfComma", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyProcessImage {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyProcessImage", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyProcessImage_AllModels {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyProcessImage_AllModels", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyProcessImage_MaxFSoEUserParaSize {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyProcessImage_MaxFSoEUserParaSize", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyProcessImage_MaxFunctionBlockNumber {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyProcessImage_MaxFunctionBlockNumber", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyProcessImage_MaxGroupNumber {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyProcessImage_MaxGroupNumber", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyProcessImage_MaxTsConnnectionNumber {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyProcessImage_MaxTsConnnectionNumber", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyProcessImage_SafeUserParameterBytes {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyProcessImage_SafeUserParameterBytes", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifySdsConfiguration_AliasDeviceNotConnected {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifySdsConfiguration_AliasDeviceNotConnected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifySdsConfiguration_AliasDeviceUseAsLocalIONotSupport {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifySdsConfiguration_AliasDeviceUseAsLocalIONotSupport", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifySdsConfiguration_GlobalVariableInUsed {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifySdsConfiguration_GlobalVariableInUsed", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifySdsConfiguration_LocalIONotSupport {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifySdsConfiguration_LocalIONotSupport", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifySdsConfiguration_VariableInUsed {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifySdsConfiguration_VariableInUsed", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifySdsConfiguration_VerifyLocalIO {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifySdsConfiguration_VerifyLocalIO", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifySingleTwinSAFEGroup_ErrAckGroupPortIsConnected {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifySingleTwinSAFEGroup_ErrAckGroupPortIsConnected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifySysManConsistency_AmsNetId {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifySysManConsistency_AmsNetId", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifySysManConsistency_AmsPort {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifySysManConsistency_AmsPort", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifySysManConsistency_SaveTargetSystemNotMatch {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifySysManConsistency_SaveTargetSystemNotMatch", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifySysManConsistency_TargetSystemDisable {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifySysManConsistency_TargetSystemDisable", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifySysManConsistency_TargetSystemNotExist {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifySysManConsistency_TargetSystemNotExist", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyTargetSystem_VerifyLocalAliasDevice {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyTargetSystem_VerifyLocalAliasDevice", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyTonTofRsSrInPorts_IsInPortStandaloneActive {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyTonTofRsSrInPorts_IsInPortStandaloneActive", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyTonTofRsSrInPorts_IsPortConnected {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyTonTofRsSrInPorts_IsPortConnected", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyTwinSAFEGroups {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyTwinSAFEGroups", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigLogicAndIOEK1960Based_VerifyFbSpecific {
            get {
                return ResourceManager.GetString("TargetSystemConfigLogicAndIOEK1960Based_VerifyFbSpecific", resourceCulture);
            }
        }
        
        public static string TargetSystemConfig_BackupRestoreCRCNotStoredOnDevice {
            get {
                return ResourceManager.GetString("TargetSystemConfig_BackupRestoreCRCNotStoredOnDevice", resourceCulture);
            }
        }
        
        public static string TargetSystemConfig_DownloadFail_DownloadFailDeactivateGroup {
            get {
                return ResourceManager.GetString("TargetSystemConfig_DownloadFail_DownloadFailDeactivateGroup", resourceCulture);
            }
        }
        
        public static string TargetSystemConfig_DownloadFail_DownloadFailInfoData {
            get {
                return ResourceManager.GetString("TargetSystemConfig_DownloadFail_DownloadFailInfoData", resourceCulture);
            }
        }
        
        public static string TargetSystemConfig_DownloadFail_DownloadFailInputMapping {
            get {
                return ResourceManager.GetString("TargetSystemConfig_DownloadFail_DownloadFailInputMapping", resourceCulture);
            }
        }
        
        public static string TargetSystemConfig_DownloadFail_DownloadFailLogicDataSet {
            get {
                return ResourceManager.GetString("TargetSystemConfig_DownloadFail_DownloadFailLogicDataSet", resourceCulture);
            }
        }
        
        public static string TargetSystemConfig_DownloadFail_DownloadFailLoginSetDownload {
            get {
                return ResourceManager.GetString("TargetSystemConfig_DownloadFail_DownloadFailLoginSetDownload", resourceCulture);
            }
        }
        
        public static string TargetSystemConfig_DownloadFail_DownloadFailOutputMapping {
            get {
                return ResourceManager.GetString("TargetSystemConfig_DownloadFail_DownloadFailOutputMapping", resourceCulture);
            }
        }
        
        public static string TargetSystemConfig_DownloadFail_DownloadFailSafeParameter {
            get {
                return ResourceManager.GetString("TargetSystemConfig_DownloadFail_DownloadFailSafeParameter", resourceCulture);
            }
        }
        
        public static string TargetSystemConfig_DownloadFail_DownloadFailSubstitueValues {
            get {
                return ResourceManager.GetString("TargetSystemConfig_DownloadFail_DownloadFailSubstitueValues", resourceCulture);
            }
        }
        
        public static string TargetSystemConfig_MaxMappingCodeSize {
            get {
                return ResourceManager.GetString("TargetSystemConfig_MaxMappingCodeSize", resourceCulture);
            }
        }
        
        public static string TargetSystemConfig_MaxSafeLogicPages {
            get {
                return ResourceManager.GetString("TargetSystemConfig_MaxSafeLogicPages", resourceCulture);
            }
        }
        
        public static string TargetSystemConfig_MaxSafeUserParamPages {
            get {
                return ResourceManager.GetString("TargetSystemConfig_MaxSafeUserParamPages", resourceCulture);
            }
        }
        
        public static string TargetSystemConfig_MinInputMapping {
            get {
                return ResourceManager.GetString("TargetSystemConfig_MinInputMapping", resourceCulture);
            }
        }
        
        public static string TargetSystemConfig_MinOutputMapping {
            get {
                return ResourceManager.GetString("TargetSystemConfig_MinOutputMapping", resourceCulture);
            }
        }
        
        public static string TargetSystemConfig_MinSafeOutputMappingsInProject {
            get {
                return ResourceManager.GetString("TargetSystemConfig_MinSafeOutputMappingsInProject", resourceCulture);
            }
        }
        
        public static string TargetSystemConfig_NoAccessRightsCustomization {
            get {
                return ResourceManager.GetString("TargetSystemConfig_NoAccessRightsCustomization", resourceCulture);
            }
        }
        
        public static string TargetSystemConfig_VerifySdsConfiguration_AliasDeviceInvalidAddress {
            get {
                return ResourceManager.GetString("TargetSystemConfig_VerifySdsConfiguration_AliasDeviceInvalidAddress", resourceCulture);
            }
        }
        
        public static string TargetSystemConfig_VerifySyncManagerStorageAreaSizes_SyncManager6SizePleaseReduce {
            get {
                return ResourceManager.GetString("TargetSystemConfig_VerifySyncManagerStorageAreaSizes_SyncManager6SizePleaseReduce", resourceCulture);
            }
        }
        
        public static string TargetSystemConfig_VerifySyncManagerStorageAreaSizes_SyncManager7SizePleaseReduce {
            get {
                return ResourceManager.GetString("TargetSystemConfig_VerifySyncManagerStorageAreaSizes_SyncManager7SizePleaseReduce", resourceCulture);
            }
        }
        
        public static string TargetSystemConfig_VerifyTargetSystem_LocalMapInputsActivateButTargetSystemNotSupport {
            get {
                return ResourceManager.GetString("TargetSystemConfig_VerifyTargetSystem_LocalMapInputsActivateButTargetSystemNotSupport", resourceCulture);
            }
        }
        
        public static string TargetSystemConfig_VerifyTargetSystem_LocalMapOutputsActivateButTargetSystemNotSupport {
            get {
                return ResourceManager.GetString("TargetSystemConfig_VerifyTargetSystem_LocalMapOutputsActivateButTargetSystemNotSupport", resourceCulture);
            }
        }
        
        public static string TargetSystem_SubTypeNotConfiguredCorrectly {
            get {
                return ResourceManager.GetString("TargetSystem_SubTypeNotConfiguredCorrectly", resourceCulture);
            }
        }
        
        public static string Tc2XmlExportMessages_LinkCreationFailedEndPointA {
            get {
                return ResourceManager.GetString("Tc2XmlExportMessages_LinkCreationFailedEndPointA", resourceCulture);
            }
        }
        
        public static string Tc2XmlExportMessages_LinkCreationFailedEndPointAB {
            get {
                return ResourceManager.GetString("Tc2XmlExportMessages_LinkCreationFailedEndPointAB", resourceCulture);
            }
        }
        
        public static string Tc2XmlExportMessages_NotSupportedVersionNumber {
            get {
                return ResourceManager.GetString("Tc2XmlExportMessages_NotSupportedVersionNumber", resourceCulture);
            }
        }
        
        public static string Tc2XmlExportMessages_ParentIdMissing {
            get {
                return ResourceManager.GetString("Tc2XmlExportMessages_ParentIdMissing", resourceCulture);
            }
        }
        
        public static string Tc2XmlExportMessages_SlotIdMissing {
            get {
                return ResourceManager.GetString("Tc2XmlExportMessages_SlotIdMissing", resourceCulture);
            }
        }
        
        public static string Tc2XmlExportMessages_UnsupportedAliasDeviceType {
            get {
                return ResourceManager.GetString("Tc2XmlExportMessages_UnsupportedAliasDeviceType", resourceCulture);
            }
        }
        
        public static string Tc2XmlExportMessages_UnsupportedGroupPort {
            get {
                return ResourceManager.GetString("Tc2XmlExportMessages_UnsupportedGroupPort", resourceCulture);
            }
        }
        
        public static string Tc2XmlExportMessages_UnsupportedGvl {
            get {
                return ResourceManager.GetString("Tc2XmlExportMessages_UnsupportedGvl", resourceCulture);
            }
        }
        
        public static string Tc2XmlExporter_ExportCanSaveBinFile {
            get {
                return ResourceManager.GetString("Tc2XmlExporter_ExportCanSaveBinFile", resourceCulture);
            }
        }
        
        public static string Tc2XmlExporter_ExportExportInfos1 {
            get {
                return ResourceManager.GetString("Tc2XmlExporter_ExportExportInfos1", resourceCulture);
            }
        }
        
        public static string Tc2XmlExporter_ExportExportInfos2 {
            get {
                return ResourceManager.GetString("Tc2XmlExporter_ExportExportInfos2", resourceCulture);
            }
        }
        
        public static string Tc2XmlExporter_ExportExportInfos3 {
            get {
                return ResourceManager.GetString("Tc2XmlExporter_ExportExportInfos3", resourceCulture);
            }
        }
        
        public static string Tc2XmlExporter_ExportNotSupportedTargetTypes {
            get {
                return ResourceManager.GetString("Tc2XmlExporter_ExportNotSupportedTargetTypes", resourceCulture);
            }
        }
        
        public static string Tc2XmlExporter_ExportUsedUserFbLibraries {
            get {
                return ResourceManager.GetString("Tc2XmlExporter_ExportUsedUserFbLibraries", resourceCulture);
            }
        }
        
        public static string Tc2XmlExporter_InitializeConnectionsInformationWarning {
            get {
                return ResourceManager.GetString("Tc2XmlExporter_InitializeConnectionsInformationWarning", resourceCulture);
            }
        }
        
        public static string Tc2XmlImportMessages_AliasDeviceCreationFailed {
            get {
                return ResourceManager.GetString("Tc2XmlImportMessages_AliasDeviceCreationFailed", resourceCulture);
            }
        }
        
        public static string Tc2XmlImportMessages_BuildProjectInitializationFailed {
            get {
                return ResourceManager.GetString("Tc2XmlImportMessages_BuildProjectInitializationFailed", resourceCulture);
            }
        }
        
        public static string Tc2XmlImportMessages_GettingImportInfoObjectFailed {
            get {
                return ResourceManager.GetString("Tc2XmlImportMessages_GettingImportInfoObjectFailed", resourceCulture);
            }
        }
        
        public static string Tc2XmlImportMessages_GettingPortPropertiesFailed {
            get {
                return ResourceManager.GetString("Tc2XmlImportMessages_GettingPortPropertiesFailed", resourceCulture);
            }
        }
        
        public static string Tc2XmlImportMessages_GettingProjectNameFailed {
            get {
                return ResourceManager.GetString("Tc2XmlImportMessages_GettingProjectNameFailed", resourceCulture);
            }
        }
        
        public static string Tc2XmlImportMessages_GettingSafetyAliasDeviceTypeFailed {
            get {
                return ResourceManager.GetString("Tc2XmlImportMessages_GettingSafetyAliasDeviceTypeFailed", resourceCulture);
            }
        }
        
        public static string Tc2XmlImportMessages_GettingSolutionFileNameFailed {
            get {
                return ResourceManager.GetString("Tc2XmlImportMessages_GettingSolutionFileNameFailed", resourceCulture);
            }
        }
        
        public static string Tc2XmlImportMessages_ImportSafeParametersFailed {
            get {
                return ResourceManager.GetString("Tc2XmlImportMessages_ImportSafeParametersFailed", resourceCulture);
            }
        }
        
        public static string Tc2XmlImportMessages_ImportValueFromTreeItemFailed {
            get {
                return ResourceManager.GetString("Tc2XmlImportMessages_ImportValueFromTreeItemFailed", resourceCulture);
            }
        }
        
        public static string Tc2XmlImportMessages_ImportedObjectAlreadySpecified {
            get {
                return ResourceManager.GetString("Tc2XmlImportMessages_ImportedObjectAlreadySpecified", resourceCulture);
            }
        }
        
        public static string Tc2XmlImportMessages_InvalidArgumentNull {
            get {
                return ResourceManager.GetString("Tc2XmlImportMessages_InvalidArgumentNull", resourceCulture);
            }
        }
        
        public static string Tc2XmlImportMessages_MappingSafetyDeviceFailed {
            get {
                return ResourceManager.GetString("Tc2XmlImportMessages_MappingSafetyDeviceFailed", resourceCulture);
            }
        }
        
        public static string Tc2XmlImportMessages_MappingStandardDeviceFailed {
            get {
                return ResourceManager.GetString("Tc2XmlImportMessages_MappingStandardDeviceFailed", resourceCulture);
            }
        }
        
        public static string Tc2XmlImportMessages_MissingPortMapping {
            get {
                return ResourceManager.GetString("Tc2XmlImportMessages_MissingPortMapping", resourceCulture);
            }
        }
        
        public static string Tc2XmlImportMessages_ParsingElementValueFailed {
            get {
                return ResourceManager.GetString("Tc2XmlImportMessages_ParsingElementValueFailed", resourceCulture);
            }
        }
        
        public static string Tc2XmlImportMessages_SafetyAliasDeviceNotSupported {
            get {
                return ResourceManager.GetString("Tc2XmlImportMessages_SafetyAliasDeviceNotSupported", resourceCulture);
            }
        }
        
        public static string Tc2XmlImportMessages_SaveModelAndDiagramFailed {
            get {
                return ResourceManager.GetString("Tc2XmlImportMessages_SaveModelAndDiagramFailed", resourceCulture);
            }
        }
        
        public static string Tc2XmlImportMessages_SpecifiedTargetIsNotModuleInstance {
            get {
                return ResourceManager.GetString("Tc2XmlImportMessages_SpecifiedTargetIsNotModuleInstance", resourceCulture);
            }
        }
        
        public static string Tc2XmlImportMessages_StandardAliasDevicePdoFailure {
            get {
                return ResourceManager.GetString("Tc2XmlImportMessages_StandardAliasDevicePdoFailure", resourceCulture);
            }
        }
        
        public static string Tc2XmlImportMessages_TargetSystemTypeNotSupported {
            get {
                return ResourceManager.GetString("Tc2XmlImportMessages_TargetSystemTypeNotSupported", resourceCulture);
            }
        }
        
        public static string Tc2XmlImportMessages_VersionNumberMissing {
            get {
                return ResourceManager.GetString("Tc2XmlImportMessages_VersionNumberMissing", resourceCulture);
            }
        }
        
        public static string Tc2XmlImporter_GroupPortImportInfo {
            get {
                return ResourceManager.GetString("Tc2XmlImporter_GroupPortImportInfo", resourceCulture);
            }
        }
        
        public static string Tc2XmlImporter_InitializePortError {
            get {
                return ResourceManager.GetString("Tc2XmlImporter_InitializePortError", resourceCulture);
            }
        }
        
        public static string Tc2XmlImporter_InitializeSafetyMappingFbPortUsages {
            get {
                return ResourceManager.GetString("Tc2XmlImporter_InitializeSafetyMappingFbPortUsages", resourceCulture);
            }
        }
        
        public static string Tc2XmlImporter_InitializeSafetyMappingFbPortUsagesFirst {
            get {
                return ResourceManager.GetString("Tc2XmlImporter_InitializeSafetyMappingFbPortUsagesFirst", resourceCulture);
            }
        }
        
        public static string Tc2XmlImporter_InitializeSafetyMappingName {
            get {
                return ResourceManager.GetString("Tc2XmlImporter_InitializeSafetyMappingName", resourceCulture);
            }
        }
        
        public static string Tc2XmlImporter_InitializeSafetyMappingVariable {
            get {
                return ResourceManager.GetString("Tc2XmlImporter_InitializeSafetyMappingVariable", resourceCulture);
            }
        }
        
        public static string Tc2XmlImporter_InitializeSafetyMappingsImportValueFromTreeItemFailed {
            get {
                return ResourceManager.GetString("Tc2XmlImporter_InitializeSafetyMappingsImportValueFromTreeItemFailed", resourceCulture);
            }
        }
        
        public static string Tc2XmlImporter_InitializeStdGroupMappingsError {
            get {
                return ResourceManager.GetString("Tc2XmlImporter_InitializeStdGroupMappingsError", resourceCulture);
            }
        }
        
        public static string Tc2XmlImporter_WriteFiles {
            get {
                return ResourceManager.GetString("Tc2XmlImporter_WriteFiles", resourceCulture);
            }
        }
        
        public static string Tc3XmlExporter_Export_CannotExportNotValid {
            get {
                return ResourceManager.GetString("Tc3XmlExporter_Export_CannotExportNotValid", resourceCulture);
            }
        }
        
        public static string Tc3XmlExporter_Export_CannotExportThisTargetSystem {
            get {
                return ResourceManager.GetString("Tc3XmlExporter_Export_CannotExportThisTargetSystem", resourceCulture);
            }
        }
        
        public static string Tc3XmlExporter_InitializeAliasDevices_AliasDeviceTypeNotImplement {
            get {
                return ResourceManager.GetString("Tc3XmlExporter_InitializeAliasDevices_AliasDeviceTypeNotImplement", resourceCulture);
            }
        }
        
        public static string Tc3XmlExporter_InitializeAliasDevices_ErrorInitializeAliasDevice {
            get {
                return ResourceManager.GetString("Tc3XmlExporter_InitializeAliasDevices_ErrorInitializeAliasDevice", resourceCulture);
            }
        }
        
        public static string Tc3XmlExporter_InitializeGeneralInformation_GeneralInformation {
            get {
                return ResourceManager.GetString("Tc3XmlExporter_InitializeGeneralInformation_GeneralInformation", resourceCulture);
            }
        }
        
        public static string Tc3XmlExporter_InitializeGroups_ErrorInitializeTwinSAFEGroup {
            get {
                return ResourceManager.GetString("Tc3XmlExporter_InitializeGroups_ErrorInitializeTwinSAFEGroup", resourceCulture);
            }
        }
        
        public static string Tc3XmlExporter_InitializeGroups_TwoGroupSameOrderId {
            get {
                return ResourceManager.GetString("Tc3XmlExporter_InitializeGroups_TwoGroupSameOrderId", resourceCulture);
            }
        }
        
        public static string Tc3XmlExporter_InitializeMappings_ErrorInitializeMappings {
            get {
                return ResourceManager.GetString("Tc3XmlExporter_InitializeMappings_ErrorInitializeMappings", resourceCulture);
            }
        }
        
        public static string Tc3XmlExporter_InitializeMappings_FailToExportMapping {
            get {
                return ResourceManager.GetString("Tc3XmlExporter_InitializeMappings_FailToExportMapping", resourceCulture);
            }
        }
        
        public static string Tc3XmlExporter_InitializeMappings_FailToExportMappingAllVariable {
            get {
                return ResourceManager.GetString("Tc3XmlExporter_InitializeMappings_FailToExportMappingAllVariable", resourceCulture);
            }
        }
        
        public static string Tc3XmlExporter_InitializeMappings_FailToExportMappingFromFbToOutPort {
            get {
                return ResourceManager.GetString("Tc3XmlExporter_InitializeMappings_FailToExportMappingFromFbToOutPort", resourceCulture);
            }
        }
        
        public static string Tc3XmlExporter_InitializeMappings_FailToExportMappingGVL {
            get {
                return ResourceManager.GetString("Tc3XmlExporter_InitializeMappings_FailToExportMappingGVL", resourceCulture);
            }
        }
        
        public static string Tc3XmlExporter_InitializeMappings_FailToExportMappingVariable {
            get {
                return ResourceManager.GetString("Tc3XmlExporter_InitializeMappings_FailToExportMappingVariable", resourceCulture);
            }
        }
        
        public static string Tc3XmlExporter_InitializeProcessImage_CannotProduceElement {
            get {
                return ResourceManager.GetString("Tc3XmlExporter_InitializeProcessImage_CannotProduceElement", resourceCulture);
            }
        }
        
        public static string Tc3XmlExporter_InitializeProcessImage_TargetSystemProcessImage {
            get {
                return ResourceManager.GetString("Tc3XmlExporter_InitializeProcessImage_TargetSystemProcessImage", resourceCulture);
            }
        }
        
        public static string Tc3XmlExporter_InitializeReferences_References {
            get {
                return ResourceManager.GetString("Tc3XmlExporter_InitializeReferences_References", resourceCulture);
            }
        }
        
        public static string Tc3XmlExporter_InitializeTargetSystemConfiguration_TargetSystemConfiguration {
            get {
                return ResourceManager.GetString("Tc3XmlExporter_InitializeTargetSystemConfiguration_TargetSystemConfiguration", resourceCulture);
            }
        }
        
        public static string Tc3XmlExporter_InitializeUserFbs_UserFBs {
            get {
                return ResourceManager.GetString("Tc3XmlExporter_InitializeUserFbs_UserFBs", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupPortTypeToStringConverteConverterValue {
            get {
                return ResourceManager.GetString("TwinSAFEGroupPortTypeToStringConverteConverterValue", resourceCulture);
            }
        }
        
        public static string TwinSAFEGroupPortTypeToStringConverterTargetType {
            get {
                return ResourceManager.GetString("TwinSAFEGroupPortTypeToStringConverterTargetType", resourceCulture);
            }
        }
        
        public static string UserFbHandler_CalculateCRCDoNotMatchSaveCRC {
            get {
                return ResourceManager.GetString("UserFbHandler_CalculateCRCDoNotMatchSaveCRC", resourceCulture);
            }
        }
        
        public static string UserFbHandler_CanUpdateUserFbs {
            get {
                return ResourceManager.GetString("UserFbHandler_CanUpdateUserFbs", resourceCulture);
            }
        }
        
        public static string UserFbHandler_UserFbHandlerChanged_UserFBHandlerNewAppEvent {
            get {
                return ResourceManager.GetString("UserFbHandler_UserFbHandlerChanged_UserFBHandlerNewAppEvent", resourceCulture);
            }
        }
        
        public static string UserFbLibraryHandler_CannotAddUserFbToLibrary {
            get {
                return ResourceManager.GetString("UserFbLibraryHandler_CannotAddUserFbToLibrary", resourceCulture);
            }
        }
        
        public static string UserFbLibraryHandler_CreateAndShowTemporaryUfbModelAndDiagramFiles {
            get {
                return ResourceManager.GetString("UserFbLibraryHandler_CreateAndShowTemporaryUfbModelAndDiagramFiles", resourceCulture);
            }
        }
        
        public static string UserFbLibraryHandler_UsedUserFbLibraryChanged_UserFBLibraryNewEvent {
            get {
                return ResourceManager.GetString("UserFbLibraryHandler_UsedUserFbLibraryChanged_UserFBLibraryNewEvent", resourceCulture);
            }
        }
        
        public static string UserFunctionBlockHandler_CreateUserFunctionBlockArePortNamesUnique {
            get {
                return ResourceManager.GetString("UserFunctionBlockHandler_CreateUserFunctionBlockArePortNamesUnique", resourceCulture);
            }
        }
        
        public static string UserFunctionBlockHandler_CreateUserFunctionBlockIsOrderOfExecutionInSequence {
            get {
                return ResourceManager.GetString("UserFunctionBlockHandler_CreateUserFunctionBlockIsOrderOfExecutionInSequence", resourceCulture);
            }
        }
        
        public static string UserFunctionBlockHandler_CreateUserFunctionBlockMessage {
            get {
                return ResourceManager.GetString("UserFunctionBlockHandler_CreateUserFunctionBlockMessage", resourceCulture);
            }
        }
        
        public static string UserFunctionBlockHandler_CreateUserFunctionBlockShowWarningForOverridenParameterPortsInUserFbDef {
            get {
                return ResourceManager.GetString("UserFunctionBlockHandler_CreateUserFunctionBlockShowWarningForOverridenParameterPortsInUserFbDef", resourceCulture);
            }
        }
        
        public static string UserFunctionBlockHandler_CreateUserFunctionBlockTitle {
            get {
                return ResourceManager.GetString("UserFunctionBlockHandler_CreateUserFunctionBlockTitle", resourceCulture);
            }
        }
        
        public static string UserFunctionBlockHandler_CreateUserFunctionBlockUfbFolderNode {
            get {
                return ResourceManager.GetString("UserFunctionBlockHandler_CreateUserFunctionBlockUfbFolderNode", resourceCulture);
            }
        }
        
        public static string UserFunctionBlockHandler_ExtractUserFunctionBlockLocalVariableMappingsReplacedByWiredLink {
            get {
                return ResourceManager.GetString("UserFunctionBlockHandler_ExtractUserFunctionBlockLocalVariableMappingsReplacedByWiredLink", resourceCulture);
            }
        }
        
        public static string UserFunctionBlockHandler_ExtractUserFunctionBlockMessage {
            get {
                return ResourceManager.GetString("UserFunctionBlockHandler_ExtractUserFunctionBlockMessage", resourceCulture);
            }
        }
        
        public static string UserFunctionBlockHandler_ExtractUserFunctionBlockMsgTitles {
            get {
                return ResourceManager.GetString("UserFunctionBlockHandler_ExtractUserFunctionBlockMsgTitles", resourceCulture);
            }
        }
        
        public static string UserFunctionBlockHandler_ExtractUserFunctionBlockShowWarningForOverridenParameterPortsInUserFbDef {
            get {
                return ResourceManager.GetString("UserFunctionBlockHandler_ExtractUserFunctionBlockShowWarningForOverridenParameterPortsInUserFbDef", resourceCulture);
            }
        }
        
        public static string UserFunctionBlockHandler_ExtractUserFunctionBlockTitle {
            get {
                return ResourceManager.GetString("UserFunctionBlockHandler_ExtractUserFunctionBlockTitle", resourceCulture);
            }
        }
        
        public static string UserFunctionBlockHandler_ValidateApplModel {
            get {
                return ResourceManager.GetString("UserFunctionBlockHandler_ValidateApplModel", resourceCulture);
            }
        }
        
        public static string ValidateUniquenesses_OrderOfExecutionHint {
            get {
                return ResourceManager.GetString("ValidateUniquenesses_OrderOfExecutionHint", resourceCulture);
            }
        }
        
        public static string ValidateUniquenesses_OrderOfExecutionMissingNumberFormat {
            get {
                return ResourceManager.GetString("ValidateUniquenesses_OrderOfExecutionMissingNumberFormat", resourceCulture);
            }
        }
        
        public static string ValidateUniquenesses_OrderOfExecutionNotUniqueFormat {
            get {
                return ResourceManager.GetString("ValidateUniquenesses_OrderOfExecutionNotUniqueFormat", resourceCulture);
            }
        }
        
        public static string ValidateUniquenesses_OrderOfExecutionOutOfBoundsFormat {
            get {
                return ResourceManager.GetString("ValidateUniquenesses_OrderOfExecutionOutOfBoundsFormat", resourceCulture);
            }
        }
        
        public static string ValidateUniquenesses_ValidateFunctionBlockInstanceNameUniqueness {
            get {
                return ResourceManager.GetString("ValidateUniquenesses_ValidateFunctionBlockInstanceNameUniqueness", resourceCulture);
            }
        }
        
        public static string ValidateUniquenesses_ValidateNetworkNetworkNameUniqueness {
            get {
                return ResourceManager.GetString("ValidateUniquenesses_ValidateNetworkNetworkNameUniqueness", resourceCulture);
            }
        }
        
        public static string ValidateUniquenesses_ValidateVariableNameUniqueness {
            get {
                return ResourceManager.GetString("ValidateUniquenesses_ValidateVariableNameUniqueness", resourceCulture);
            }
        }
        
        public static string VariableUsages_AddUsageInTransactionNotAllowed {
            get {
                return ResourceManager.GetString("VariableUsages_AddUsageInTransactionNotAllowed", resourceCulture);
            }
        }
        
        public static string VariableUsages_AddUsageInternalInTransactionNotAllowed {
            get {
                return ResourceManager.GetString("VariableUsages_AddUsageInternalInTransactionNotAllowed", resourceCulture);
            }
        }
        
        public static string VariableUsages_RemoveUsageInternalInTransactionNotAllowed {
            get {
                return ResourceManager.GetString("VariableUsages_RemoveUsageInternalInTransactionNotAllowed", resourceCulture);
            }
        }
        
        public static string Variable_AddRemoveUsage {
            get {
                return ResourceManager.GetString("Variable_AddRemoveUsage", resourceCulture);
            }
        }
        
        public static string Variable_RemoveUsageInTransactionNotAllowed {
            get {
                return ResourceManager.GetString("Variable_RemoveUsageInTransactionNotAllowed", resourceCulture);
            }
        }
        
        public static string Variable_ValidateOrderOfExecutionOrderPortStrFormat {
            get {
                return ResourceManager.GetString("Variable_ValidateOrderOfExecutionOrderPortStrFormat", resourceCulture);
            }
        }
        
        public static string Variable_ValidateOrderOfExecutionOrderUseValueLastUpdateCycle {
            get {
                return ResourceManager.GetString("Variable_ValidateOrderOfExecutionOrderUseValueLastUpdateCycle", resourceCulture);
            }
        }
        
        public static string Variable_ValidateVariableCCompliant {
            get {
                return ResourceManager.GetString("Variable_ValidateVariableCCompliant", resourceCulture);
            }
        }
        
        public static string Variable_ValidateVariableUsages {
            get {
                return ResourceManager.GetString("Variable_ValidateVariableUsages", resourceCulture);
            }
        }
        
        public static string Variable_ValidateVariableUsagesCanBeUsedWithTheSameDataType {
            get {
                return ResourceManager.GetString("Variable_ValidateVariableUsagesCanBeUsedWithTheSameDataType", resourceCulture);
            }
        }
        
        public static string Variable_ValidateVariableUsagesLocalVariableShouldBeAssigned {
            get {
                return ResourceManager.GetString("Variable_ValidateVariableUsagesLocalVariableShouldBeAssigned", resourceCulture);
            }
        }
        
        public static string Variable_ValidateVariableUsagesVariableIsAssignedFromDifferentSources {
            get {
                return ResourceManager.GetString("Variable_ValidateVariableUsagesVariableIsAssignedFromDifferentSources", resourceCulture);
            }
        }
        
        public static string Variable_ValidateVariableUsagesVariableNeverAssigned {
            get {
                return ResourceManager.GetString("Variable_ValidateVariableUsagesVariableNeverAssigned", resourceCulture);
            }
        }
        
        public static string WiredLink_ValidateOrderOfExecutionOrder1 {
            get {
                return ResourceManager.GetString("WiredLink_ValidateOrderOfExecutionOrder1", resourceCulture);
            }
        }
        
        public static string WiredLink_ValidateOrderOfExecutionOrder2 {
            get {
                return ResourceManager.GetString("WiredLink_ValidateOrderOfExecutionOrder2", resourceCulture);
            }
        }
        
        public static string WiredLink_ValidateOrderOfExecutionOrder2_2 {
            get {
                return ResourceManager.GetString("WiredLink_ValidateOrderOfExecutionOrder2_2", resourceCulture);
            }
        }
        
        public static string WiredLink_ValidateOrderOfExecutionOrder2_3 {
            get {
                return ResourceManager.GetString("WiredLink_ValidateOrderOfExecutionOrder2_3", resourceCulture);
            }
        }
        
        public static string WiredLink_ValidateOrderOfExecutionOrder2_4 {
            get {
                return ResourceManager.GetString("WiredLink_ValidateOrderOfExecutionOrder2_4", resourceCulture);
            }
        }
        
        public static string WiredLink_ValidateOrderOfExecutionOrder3 {
            get {
                return ResourceManager.GetString("WiredLink_ValidateOrderOfExecutionOrder3", resourceCulture);
            }
        }
        
        public static string WiredLink_ValidateOrderOfExecutionOrder4 {
            get {
                return ResourceManager.GetString("WiredLink_ValidateOrderOfExecutionOrder4", resourceCulture);
            }
        }
        
        public static string WiredLink_ValidateOrderOfExecutionOrder5 {
            get {
                return ResourceManager.GetString("WiredLink_ValidateOrderOfExecutionOrder5", resourceCulture);
            }
        }
        
        public static string WiredLink_ValidateSameFbPortDataTypes1 {
            get {
                return ResourceManager.GetString("WiredLink_ValidateSameFbPortDataTypes1", resourceCulture);
            }
        }
        
        public static string WiredLink_ValidateSameFbPortDataTypes2 {
            get {
                return ResourceManager.GetString("WiredLink_ValidateSameFbPortDataTypes2", resourceCulture);
            }
        }
        
        public static string WiredLink_ValidateSameFbPortDataTypes3 {
            get {
                return ResourceManager.GetString("WiredLink_ValidateSameFbPortDataTypes3", resourceCulture);
            }
        }
        
        public static string WiredLink_ValidateSameFbPortDataTypes4 {
            get {
                return ResourceManager.GetString("WiredLink_ValidateSameFbPortDataTypes4", resourceCulture);
            }
        }
        
        public static string SerializationElement_AlreadySpecifiedElement {
            get {
                return ResourceManager.GetString("SerializationElement_AlreadySpecifiedElement", resourceCulture);
            }
        }
        
        public static string SerializationElement_MissingNonOptionalAttribute {
            get {
                return ResourceManager.GetString("SerializationElement_MissingNonOptionalAttribute", resourceCulture);
            }
        }
        
        public static string SerializationElement_ElementsSpecifiedNotOftenEnough {
            get {
                return ResourceManager.GetString("SerializationElement_ElementsSpecifiedNotOftenEnough", resourceCulture);
            }
        }
        
        public static string SerializationElement_ElementsSpecifiedTooOften {
            get {
                return ResourceManager.GetString("SerializationElement_ElementsSpecifiedTooOften", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyProcessImage_NoFunctionBlocksAndNoConnections {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyProcessImage_NoFunctionBlocksAndNoConnections", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigHSafetyPLC_VerifyProcessImage_FunctionBlockBases {
            get {
                return ResourceManager.GetString("TargetSystemConfigHSafetyPLC_VerifyProcessImage_FunctionBlockBases", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbLimit_MinValueGreaterThanMaxValue {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbLimit_MinValueGreaterThanMaxValue", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbLimit_MaxValueSmallerThanMinValue {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbLimit_MaxValueSmallerThanMinValue", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbViolationCnt_NotSupportSelectedDataType {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbViolationCnt_NotSupportSelectedDataType", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbViolationCnt_ErrorMsgFmtCounterLimitMetaPort {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbViolationCnt_ErrorMsgFmtCounterLimitMetaPort", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbViolationCnt_ErrorMsgFmtCounterLimit {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbViolationCnt_ErrorMsgFmtCounterLimit", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbViolationCnt_ErrorMsgFmtIncValueCounterLimit {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbViolationCnt_ErrorMsgFmtIncValueCounterLimit", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbViolationCnt_ErrorMsgFmtIncValueMetaPortCounterLimit {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbViolationCnt_ErrorMsgFmtIncValueMetaPortCounterLimit", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbViolationCnt_ErrorMsgFmtIncValueCounterLimitMetaPort {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbViolationCnt_ErrorMsgFmtIncValueCounterLimitMetaPort", resourceCulture);
            }
        }
        
        public static string TargetSystemConfigEL6910_VerifyFbViolationCnt_ErrorMsgFmtIncValueMetaPortCounterLimitMetaPort {
            get {
                return ResourceManager.GetString("TargetSystemConfigEL6910_VerifyFbViolationCnt_ErrorMsgFmtIncValueMetaPortCounterLimitMetaPort", resourceCulture);
            }
        }
    }
}
