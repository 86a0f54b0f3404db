/*
 * Defines the identifiers that tie this designer's menu commands, tool windows, package, editor
 * factory and file types to the host shell. Most commands appear twice, once as a CommandID built
 * from the package's command-set Guid and a number, and once as a plain int constant holding the
 * same number. Code that registers or looks up a menu command can use the CommandID, while code
 * that needs a compile-time value, such as a switch label or an attribute argument, can use the
 * int or the string constants. The two forms only refer to the same command while their numbers
 * agree, so a change to one must be repeated in the other.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage {
    using System;
    using Microsoft.VisualStudio.Modeling.Shell;
    using Microsoft.VisualStudio.Project;
    using System.ComponentModel.Design;
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using Microsoft.VisualStudio.Modeling;
    using DslModeling = global::Microsoft.VisualStudio.Modeling;
    using DslDesign = global::Microsoft.VisualStudio.Modeling.Design;
    using DslShell = global::Microsoft.VisualStudio.Modeling.Shell;
    using DslDiagrams = global::Microsoft.VisualStudio.Modeling.Diagrams;

    /// <summary>
    /// Holds only static members, so every identifier is read through the class name and no
    /// instance ever exists.
    /// </summary>
    internal static class Constants {
        /// <summary>
        /// Parsed from the same text as the SafetyApplicationLanguageCommandSetId constant at the
        /// end of the class, so both must change together. Static readonly initializers run in
        /// textual order, and the CommandID fields below read this value. If it were moved beneath
        /// them, they would be built with Guid.Empty.
        /// </summary>
        public static readonly System.Guid CommandSetId = new System.Guid("671064ea-efc6-41a9-9f05-94bed7cabae0");
        /// <summary>
        /// The number in each CommandID matches an int constant further down; for example 259 here
        /// equals AutoLayoutOrderOfExecutionId. Lookups that compare a CommandID's ID with one of
        /// those ints only match while both numbers are kept in step.
        /// </summary>
        public static readonly System.ComponentModel.Design.CommandID AutoLayoutOrderOfExecutionCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 259);
        public static readonly System.ComponentModel.Design.CommandID AutoLayoutGraphLevelCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 260);
        /// <summary>
        /// The order of declaration does not follow the numbers: 275 comes before 261. Only the
        /// number identifies the command, so fields can be reordered without effect, except that
        /// CommandSetId must stay above them.
        /// </summary>
        public static readonly System.ComponentModel.Design.CommandID PageBreakPreviewByDiagramCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 275);
        public static readonly System.ComponentModel.Design.CommandID PageBreakPreviewBySwimlaneCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 261);
        public static readonly System.ComponentModel.Design.CommandID ChangeLinkCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 262);
        public static readonly System.ComponentModel.Design.CommandID ShowAlwaysOnlineValuesCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 263);
        public static readonly System.ComponentModel.Design.CommandID ChangeExecutionOrderFBsCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 272);
        public static readonly System.ComponentModel.Design.CommandID MenuUserFbHandlingCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 264);
        public static readonly System.ComponentModel.Design.CommandID UserFbAddCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 266);
        public static readonly System.ComponentModel.Design.CommandID UserFbCreateCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 267);
        public static readonly System.ComponentModel.Design.CommandID UserFbExtractCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 268);
        /// <summary>
        /// This command is built from the shell's standard command set with ID 935, not from
        /// CommandSetId. It therefore answers to the host's built-in command with that ID, and it
        /// has no matching int constant in this class.
        /// </summary>
        public static readonly System.ComponentModel.Design.CommandID UserFbGotoDefintionCmdId = new System.ComponentModel.Design.CommandID(VsMenus.guidStandardCommandSet97, 935);
        public static readonly System.ComponentModel.Design.CommandID UserFbUpdateCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 270);
        public static readonly System.ComponentModel.Design.CommandID ChangeInPortSettingsCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 276);
        public static readonly System.ComponentModel.Design.CommandID AddNewVariableCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 279);
        public static readonly System.ComponentModel.Design.CommandID ClearLinksCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 281);
        /// <summary>
        /// GotoLinkPortButton uses 4096 and UsedBy below uses 8192, with the MAX_SUPPORTED_COMMANDS
        /// constants giving 4096 and 1024 for them. Counting 4096 IDs from 4096 ends at 8191,
        /// exactly one below UsedBy's 8192, so any change to either base or count can make the two
        /// ranges overlap.
        /// </summary>
        public static readonly System.ComponentModel.Design.CommandID GotoLinkPortButtonCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 4096);
        public static readonly System.ComponentModel.Design.CommandID MenuUsedByCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 300);
        public static readonly System.ComponentModel.Design.CommandID UsedByCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 8192);
        public static readonly System.ComponentModel.Design.CommandID ShowReferencesCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 289);
        public static readonly System.ComponentModel.Design.CommandID CommandLineCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 290);
        public static readonly System.ComponentModel.Design.CommandID ShowVariableMappingCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 512);
        public static readonly System.ComponentModel.Design.CommandID ShowSafeShowSafeConnOnlineViewCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 513);
        public static readonly System.ComponentModel.Design.CommandID VerificationProjectCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 769);
        public static readonly System.ComponentModel.Design.CommandID VerificationProjectAndHardwareCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 770);
        public static readonly System.ComponentModel.Design.CommandID DownloadProjectCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 1025);
        public static readonly System.ComponentModel.Design.CommandID DeleteProjectCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 1026);
        public static readonly System.ComponentModel.Design.CommandID CustomizeProjectCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 1027);
        public static readonly System.ComponentModel.Design.CommandID MultiDownloadProjectCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 1028);
        public static readonly System.ComponentModel.Design.CommandID DownloadSafeAddressCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 1029);
        public static readonly System.ComponentModel.Design.CommandID OnlineViewToggleCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 1281);
        public static readonly System.ComponentModel.Design.CommandID SafeMotionWizardCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 1285);
        public static readonly System.ComponentModel.Design.CommandID FwUpdateWizardCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 1286);
        public static readonly System.ComponentModel.Design.CommandID ProjectCrcDisplayCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 1537);
        public static readonly System.ComponentModel.Design.CommandID DatasetCrcsCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 1539);
        public static readonly System.ComponentModel.Design.CommandID GenerateDocumentationCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 1793);
        public static readonly System.ComponentModel.Design.CommandID ExportXmlCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 1794);
        public static readonly System.ComponentModel.Design.CommandID ExportBinCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 1795);
        public static readonly System.ComponentModel.Design.CommandID EditGroupOrderCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 1796);
        public static readonly System.ComponentModel.Design.CommandID CheckSafeAddressesCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 1797);
        public static readonly System.ComponentModel.Design.CommandID SortGroupsCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 1798);
        public static readonly System.ComponentModel.Design.CommandID SortGroupsOrderIdAscendingCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 1800);
        public static readonly System.ComponentModel.Design.CommandID SortGroupsAlphabeticalAscendingCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 1801);
        public static readonly System.ComponentModel.Design.CommandID SortGroupsAlphabeticalDescendingCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 1802);
        public static readonly System.ComponentModel.Design.CommandID ExportProjectMenuCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 1803);
        public static readonly System.ComponentModel.Design.CommandID AddMultipleStandardAliasesCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2049);
        public static readonly System.ComponentModel.Design.CommandID ImportAliasesFromIoCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2050);
        public static readonly System.ComponentModel.Design.CommandID SortAliasDevicesCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2051);
        public static readonly System.ComponentModel.Design.CommandID SortAliasDevicesAlphabeticalAscendingCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2052);
        public static readonly System.ComponentModel.Design.CommandID SortAliasDevicesAlphabeticalDescendingCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2053);
        public static readonly System.ComponentModel.Design.CommandID SortAliasDevicesProcessImagePositionCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2054);
        public static readonly System.ComponentModel.Design.CommandID ModuleTestsCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2056);
        public static readonly System.ComponentModel.Design.CommandID BuildModuleTestsCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2058);
        public static readonly System.ComponentModel.Design.CommandID DebugModuleTestsCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2059);
        public static readonly System.ComponentModel.Design.CommandID RunModuleTestsCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2060);
        public static readonly System.ComponentModel.Design.CommandID AddGlobalVariableListCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2177);
        public static readonly System.ComponentModel.Design.CommandID AddUserFbCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2178);
        public static readonly System.ComponentModel.Design.CommandID AddMultiSettingCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2179);
        public static readonly System.ComponentModel.Design.CommandID AddHashValueDefinitionsCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2180);
        public static readonly System.ComponentModel.Design.CommandID DebuggerProjectCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2305);
        /// <summary>
        /// Named DebuggerStart here but DebuggerRunId among the int constants; the number 2306 is
        /// what links them. The same applies to the two step commands, 2308 and 2309, whose word
        /// order differs between the two forms.
        /// </summary>
        public static readonly System.ComponentModel.Design.CommandID DebuggerStartCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2306);
        public static readonly System.ComponentModel.Design.CommandID DebuggerPauseCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2307);
        public static readonly System.ComponentModel.Design.CommandID DebuggerStepCycleCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2308);
        public static readonly System.ComponentModel.Design.CommandID DebuggerStepSingleCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2309);
        public static readonly System.ComponentModel.Design.CommandID GotoTargetSystemPhysicalDeviceTaskCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2562);
        public static readonly System.ComponentModel.Design.CommandID GotoConnectionPhysicalDeviceCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2565);
        public static readonly System.ComponentModel.Design.CommandID GotoStandardSingleLinkVariableCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2567);
        public static readonly System.ComponentModel.Design.CommandID GotoStandardLinkVariableCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2570);
        /// <summary>
        /// Declared after 2570 but numbered 2568, which sits between GotoStandardSingleLinkVariable
        /// at 2567 and GotoStandardLinkVariable at 2570.
        /// </summary>
        public static readonly System.ComponentModel.Design.CommandID GotoStandardLinkVariableMenuCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2568);
        public static readonly System.ComponentModel.Design.CommandID TakeNameOverFromLinkedVariableCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 2817);
        public static readonly System.ComponentModel.Design.CommandID UserFbFileNodeMenuUsedByCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 3328);
        public static readonly System.ComponentModel.Design.CommandID UserFbFolderNodeRemoveUnusedUFbsCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 3330);
        public static readonly System.ComponentModel.Design.CommandID UserFbFolderNodeSaveAsLibCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 3335);
        public static readonly System.ComponentModel.Design.CommandID UserFbFolderNodeSaveAsLibAndInstallCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 3336);
        public static readonly System.ComponentModel.Design.CommandID UserFbFileNodeUsedByCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 3338);
        public static readonly System.ComponentModel.Design.CommandID SafetyReferencesAddLibCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 3586);
        public static readonly System.ComponentModel.Design.CommandID SafetyReferencesRepositoryCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 3587);
        public static readonly System.ComponentModel.Design.CommandID SafetyReferencesRemovedUnusedLibsCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 3588);
        public static readonly System.ComponentModel.Design.CommandID SafetyReferenceDetailsCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 3842);
        public static readonly System.ComponentModel.Design.CommandID SafetyReferenceDependenciesCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 3843);
        public static readonly System.ComponentModel.Design.CommandID SafetyReferenceMenuUsedByCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 3844);
        public static readonly System.ComponentModel.Design.CommandID SafetyReferenceUsedByCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 3850);
        public static readonly System.ComponentModel.Design.CommandID ProjectTargetCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 12289);
        public static readonly System.ComponentModel.Design.CommandID ProjectTargetListCmdId = new System.ComponentModel.Design.CommandID(CommandSetId, 12290);
        /// <summary>
        /// Uses its own Guid literal and 24608, so it belongs to a different command set from the
        /// designer's own commands and has no int counterpart here.
        /// </summary>
        public static readonly System.ComponentModel.Design.CommandID ClearErrorListCommand = new System.ComponentModel.Design.CommandID(new System.Guid("{3b11520b-7e70-4008-a6cf-b60ae84e12b1}"), 24608);
        /// <summary>
        /// These three CommandIDs parse the command-set string constant instead of reading
        /// CommandSetId, so they give the same Guid. Because they read a const, their position in
        /// the class does not affect their value. 65536 and 65537 (0x10000 and 0x10001) lie above
        /// every other number in this set, the highest of which is 12290, while the explorer view
        /// command below uses 1.
        /// </summary>
        public static readonly System.ComponentModel.Design.CommandID SafetyApplicationLanguageDiagramMenu = new System.ComponentModel.Design.CommandID(new System.Guid(SafetyApplicationLanguage.Constants.SafetyApplicationLanguageCommandSetId), 65536);
        public static readonly System.ComponentModel.Design.CommandID SafetyApplicationLanguageExplorerMenu = new System.ComponentModel.Design.CommandID(new System.Guid(SafetyApplicationLanguage.Constants.SafetyApplicationLanguageCommandSetId), 65537);
        public static readonly System.ComponentModel.Design.CommandID ViewSafetyApplicationLanguageExplorerCommand = new System.ComponentModel.Design.CommandID(new System.Guid(SafetyApplicationLanguage.Constants.SafetyApplicationLanguageCommandSetId), 1);
        /// <summary>
        /// These counts are uint while the command IDs are int, so arithmetic that combines them
        /// needs a cast. Counting 128 IDs from GotoStandardLinkVariableId (2570) ends at 2697,
        /// below TakeNameOverFromLinkedVariableId at 2817.
        /// </summary>
        public const uint MAX_SUPPORTED_COMMANDS_FOR_GOTOSTANDARDLINKS = 128;
        /// <summary>
        /// Counting 128 IDs from UserFbFileNodeUsedById (3338) ends at 3465, below
        /// SafetyReferencesMenuId at 3584.
        /// </summary>
        public const uint MAX_SUPPORTED_COMMANDS_FOR_USERFBFILENODEUSEDBY = 128;
        public const uint MAX_SUPPORTED_COMMANDS_FOR_GOTOLINKPORT = 4096;
        /// <summary>
        /// Counting 1024 IDs from UsedById (8192) ends at 9215, below ProjectTargetId at 12289.
        /// </summary>
        public const uint MAX_SUPPORTED_COMMANDS_FOR_USEDBY = 1024;
        public const uint MAX_SUPPORTED_COMMANDS_FOR_USERFBREFNODEUSEDBY = 128;
        /// <summary>
        /// 327680 equals 0x50000, as the trailing comment says, and no CommandID in this class uses
        /// it.
        /// </summary>
        internal const int ProjectCrcToolbarId = 327680; //0x50000;
        /// <summary>
        /// These const ints repeat the CommandID numbers as compile-time constants. Unlike the
        /// static readonly CommandIDs, they can appear in switch case labels and attribute
        /// arguments. Each trailing hex comment restates the same value in base 16.
        /// </summary>
        public const int AutoLayoutOrderOfExecutionId = 259; //0x00000103;
        public const int AutoLayoutGraphLevelId = 260;       //0x00000104;
        public const int PageBreakPreviewBySwimlaneId = 261; //0x00000105;
        public const int ChangeLinkId = 262; //0x00000106;
        public const int ShowAlwaysOnlineValuesId = 263; //0x00000107;
        public const int MenuUserFbHandlingId = 264; //0x00000108;
        public const int UserFbAddId = 266;     //0x0000010A;
        public const int UserFbCreateId = 267;  //0x0000010B;
        public const int UserFbExtractId = 268; //0x0000010C;
        public const int UserFbUpdateId = 270;  //0x0000010E;
        public const int ChangeExecutionOrderFBsId = 272; //0x00000110;
        /// <summary>
        /// 300 appears here among numbers in the 270s, so the block is not sorted by value; when
        /// adding an ID, search the whole list for collisions, not just its neighbours.
        /// </summary>
        public const int MenuUsedById = 300;       //0x0000012C;
        public const int PageBreakPreviewByDiagramId = 275; //0x00000113;
        public const int ChangeInPortSettingsId = 276;            //0x00000114;
        public const int AddNewVariableId = 279;                  //0x00000117;
        public const int ClearLinksId = 281;                      //0x00000119;
        public const int ShowReferencesId = 289; //0x00000121
        public const int CommandLineId = 290; //0x00000122
        public const int GotoLinkPortButtonId = 4096; //0x00001000;
        public const int UsedById = 8192;       //0x00002000;
        public const int ShowVariableMappingId = 512; //0x00000200
        public const int ShowSafeShowSafeConnOnlineViewId = 513; //0x00000201
        public const int VerificationProjectId = 769; //0x00000301
        public const int VerificationProjectAndHardwareId = 770; //0x00000302
        public const int DownloadProjectId = 1025; //0x0000401
        public const int DeleteProjectId = 1026; //0x0000402
        public const int CustomizeProjectId = 1027; //0x0000403
        public const int MultiDownloadProjectId = 1028; //0x0000404
        public const int DownloadSafeAddressId = 1029; //0x0000405
        public const int OnlineViewToggleId = 1281; //0x00000501
        public const int SafeMotionWizardId = 1285; //0x00000505
        public const int FwUpdateWizardId = 1286; //0x00000506
        public const int ProjectCrcDisplayId = 1537; //0x00000601
        public const int DatasetCrcsId = 1539; //0x00000603

        public const int GenerateDocumentationId = 1793; //0x00000701
        public const int ExportXmlId = 1794; //0x00000702
        public const int ExportBinId = 1795; //0x00000703
        public const int EditGroupOrderId = 1796; //0x00000704
        public const int CheckSafeAddressesId = 1797; //0x00000705
        public const int SortGroupsId = 1798; //0x00000706
        public const int SortGroupsOrderIdAscendingId = 1800; //0x00000708
        public const int SortGroupsAlphabeticalAscendingId = 1801; //0x00000709
        public const int SortGroupsAlphabeticalDescendingId = 1802; //0x0000070A
        public const int ExportProjectMenuId = 1803; //0x0000070B
        public const int AddMultipleStandardAliasesId = 2049; //0x00000801
        public const int ImportAliasesFromIoId = 2050; //0x00000802
        public const int SortAliasDevicesId = 2051; //0x00000803
        public const int SortAliasDevicesAlphabeticalAscendingId = 2052; //0x00000804
        public const int SortAliasDevicesAlphabeticalDescendingId = 2053; //0x00000805
        public const int SortAliasDevicesProcessImagePositionId = 2054; //0x00000806
        public const int ModuleTestsId = 2056; //0x00000808
        public const int BuildModuleTestsId = 2058; //0x0000080a
        public const int DebugModuleTestsId = 2059; //0x0000080b
        public const int RunModuleTestsId = 2060; //0x0000080c
        public const int AddGlobalVariableListId = 2177; //0x00000881
        public const int AddUserFbId = 2178; //0x00000882
        public const int AddMultiSettingId = 2179; //0x00000883
        public const int AddHashValueDefinitionsId = 2180; //0x00000884
        public const int DebuggerProjectId = 2305; //0x00000901
        /// <summary>
        /// The int names differ from the CommandID field names for the debugger commands,
        /// DebuggerRunId versus DebuggerStartCmdId, so search by number, not by name, when pairing
        /// them.
        /// </summary>
        public const int DebuggerRunId = 2306;          //0x00000902
        public const int DebuggerPauseId = 2307; //0x00000903
        public const int DebuggerCycleStepId = 2308; //0x00000904
        public const int DebuggerSingleStepId = 2309; //0x00000905
        public const int GotoTargetSystemPhysicalDeviceTaskId = 2562; //0x00000a02
        public const int GotoConnectionPhysicalDeviceId = 2565; //0x00000a05
        public const int GotoStandardSingleLinkVariableId = 2567; //0x00000a07
        public const int GotoStandardLinkVariableMenuId = 2568; //0x00000a08
        public const int GotoStandardLinkVariableId = 2570; //0x00000a0a
        public const int TakeNameOverFromLinkedVariableId = 2817; //0x00000b01
        public const int UserFbFileNodeMenuUsedById = 3328;       //0x00000d00
        public const int UserFbFolderNodeRemoveUnusedUFbsId = 3330; //0x00000d02
        public const int UserFbFolderNodeSaveAsLibId = 3335; //0x00000d07
        public const int UserFbFolderNodeSaveAsLibAndInstallId = 3336; //0x00000d08
        public const int UserFbFileNodeUsedById = 3338; //0x00000d0a
        /// <summary>
        /// 3584 has no CommandID counterpart in this class, unlike most neighbouring constants.
        /// </summary>
        public const int SafetyReferencesMenuId = 3584; //0x00000e00
        public const int SafetyReferencesAddLibId = 3586;   //0x00000e02
        public const int SafetyReferencesRepositoryId = 3587; //0x00000e03
        public const int SafetyReferencesRemovedUnusedLibsId = 3588; //0x00000e04
        public const int SafetyReferenceDetailsId = 3842; //0x00000f02
        public const int SafetyReferenceDependenciesId = 3843; //0x00000f03
        public const int SafetyReferenceMenuUsedById = 3844; //0x00000f04
        public const int SafetyReferenceUsedById = 3850; //0x00000f0a
        /// <summary>
        /// 12289 and 12290 equal 0x3001 and 0x3002, the highest command numbers in the class apart
        /// from the menu IDs.
        /// </summary>
        public const int ProjectTargetId = 12289; //0x00003001
        public const int ProjectTargetListId = 12290; //0x00003002

        /// <summary>
        /// Kept as strings because a Guid cannot be a const; the two differ in letter case, which
        /// Guid parsing ignores.
        /// </summary>
        public const string VariableMappingToolWindowId = "a670dbcb-6561-4900-87fd-1d347f47d8ab";
        public const string SafeConnectionOnlineViewToolWindowId = "CF2098A1-AB04-4A52-944C-F3DB99ACD511";

        /// <summary>
        /// Holds the extension without a leading dot, while DefaultDiagramExtension below includes
        /// it. Code that joins either one to a file name has to add the dot for this one and not
        /// for the other.
        /// </summary>
        public const string DesignerFileExtension = "sal";
        public const string ProductName = "SALDesigner";
        public const string CompanyName = "FenteFen";
        public const string ProductVersion = "1.5.0.0";
        /// <summary>
        /// Kept as const strings so they can be used in attribute arguments, where a Guid value is
        /// not allowed.
        /// </summary>
        public const string SafetyApplicationLanguagePackageId = "9d1c2038-1880-43d6-b49f-db604855f2a9";
        public const string SafetyApplicationLanguageEditorFactoryId = "7a10fa58-4f3a-4be2-a36f-edd9fb94ab85";
        public const string DefaultDiagramExtension = ".diagram";
        /// <summary>
        /// Same text as the Guid parsed into CommandSetId at the top of the class. The menu
        /// CommandIDs also parse this string, so changing only one of the two splits the commands
        /// across two command sets.
        /// </summary>
        public const string SafetyApplicationLanguageCommandSetId = "671064ea-efc6-41a9-9f05-94bed7cabae0";
    }
}
