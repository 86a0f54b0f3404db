/*
 * Turns raw status values from safe connections into display text and color categories, and builds
 * online-data wrappers for function blocks. Every lookup first switches on the connection type and
 * mode, which picks the state enum or diagnosis table to use, and then matches the incoming
 * integer against that table. Anything that matches no entry falls through to a generic "unknown",
 * "invalid" or "no info" result instead of throwing. The state-text and state-color methods walk
 * the same case lists and must be kept in step. Diagnosis is split into high-bit flags and low-bit
 * codes, each looked up by its own method. The nested factory checks its arguments and then
 * creates the wrapper, whose constructor stores the data and function block before it runs its
 * initialization.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    using System;
    using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties; 
    using System.Collections.Generic;

    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        protected partial class OnlineViewEL6910 : TargetSystemConfigHSafetyPLC.OnlineViewHSafetyPLC
        {
            /// <summary>
            /// Picks the protocol's state enum from connTypeMode, casts the raw int to it and
            /// returns the matching resource string. The cast is never range-checked, because C#
            /// lets any int be cast to an enum type. An unlisted value such as 9999 therefore
            /// reaches a default branch and yields SafeConnectionState_Unknown rather than an
            /// exception.
            /// </summary>
            public override string GetConnectionStateInfo(ConnectionTypeAndModeEnum connTypeMode, int state)
            {
                switch (connTypeMode)
                {
                    // FSoE master and slave share one state table. A master connection that
                    // reports a Slave* state still gets the slave text, because no check ties the
                    // state to the mode.
                    case ConnectionTypeAndModeEnum.FSoE_master:
                    case ConnectionTypeAndModeEnum.FSoE_slave:
                        switch ((TargetSystemConfig.FSoEConnectionStates)state)
                        {
                            //Master
                            case TargetSystemConfig.FSoEConnectionStates.MasterGetCrcLo:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_1;
                            case TargetSystemConfig.FSoEConnectionStates.MasterGetCrcHi:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_2;
                            case TargetSystemConfig.FSoEConnectionStates.MasterProjectCrcOk:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_3;
                            case TargetSystemConfig.FSoEConnectionStates.MasterProjectCrcFailed:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_4;

                            //Slave
                            case TargetSystemConfig.FSoEConnectionStates.SlaveGetCrcLo:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_5;
                            case TargetSystemConfig.FSoEConnectionStates.SlaveGetCrcHi:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_6;
                            case TargetSystemConfig.FSoEConnectionStates.SlaveProjectCrcOk:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_7;
                            case TargetSystemConfig.FSoEConnectionStates.SlaveProjectCrcFailed:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_8;

                            //Master/Slave
                            case TargetSystemConfig.FSoEConnectionStates.Reset:
                                // The common Reset through ShutdownDeactive states map in order to
                                // SafeConnectionState_100 through _106. The TwinSAFE SC branch
                                // reuses _100 to _104, so editing these resources changes both
                                // protocols' text.
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_100;
                            case TargetSystemConfig.FSoEConnectionStates.Session:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_101;
                            case TargetSystemConfig.FSoEConnectionStates.Connection:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_102;
                            case TargetSystemConfig.FSoEConnectionStates.Parameter:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_103;
                            case TargetSystemConfig.FSoEConnectionStates.Data:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_104;
                            case TargetSystemConfig.FSoEConnectionStates.Shutdown:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_105;
                            case TargetSystemConfig.FSoEConnectionStates.ShutdownDeactive:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_106;
                            default:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_Unknown;
                        }


                    // All nine TwinSAFE SC master variants, including the custom-CRC one, share
                    // one five-state table. Their state meaning therefore does not depend on the
                    // CRC variant. No Shutdown states are listed here, so a value from the FSoE
                    // shutdown states shows as Unknown under these modes.
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc1_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc2_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc3_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc4_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc5_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc6_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc7_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc8_master:
                        // The int is cast to the TwinSAFE SC enum rather than the FSoE enum. The
                        // same number can therefore name a different state, or none, depending on
                        // connTypeMode.
                        switch ((TargetSystemConfig.TwinSAFESCConnectionStates)state)
                        {
                            case TargetSystemConfig.TwinSAFESCConnectionStates.Reset:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_100;
                            case TargetSystemConfig.TwinSAFESCConnectionStates.Session:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_101;
                            case TargetSystemConfig.TwinSAFESCConnectionStates.Connection:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_102;
                            case TargetSystemConfig.TwinSAFESCConnectionStates.Parameter:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_103;
                            case TargetSystemConfig.TwinSAFESCConnectionStates.Data:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_104;
                            default:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_Unknown;
                        }

                    // PROFIsafe master recognizes only Run, Start and StartFirst, which map to the
                    // PSM_1, PSM_6 and PSM_7 resources. Every other value is Unknown.
                    case ConnectionTypeAndModeEnum.PROFIsafe_master:
                        switch ((TargetSystemConfig.PROFIsafeMasterStates)state)
                        {
                            case TargetSystemConfig.PROFIsafeMasterStates.Run:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_PSM_1;
                            case TargetSystemConfig.PROFIsafeMasterStates.Start:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_PSM_6;
                            case TargetSystemConfig.PROFIsafeMasterStates.StartFirst:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_PSM_7;
                            default:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_Unknown;
                        }

                    // The PROFIsafe slave table is a superset of the master's. It adds Inactive
                    // (PSS_0) and the Start1 to Start3 states (PSS_30 to PSS_32).
                    case ConnectionTypeAndModeEnum.PROFIsafe_slave:
                        switch ((TargetSystemConfig.PROFIsafeSlaveStates)state)
                        {
                            case TargetSystemConfig.PROFIsafeSlaveStates.Inactive:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_PSS_0;
                            case TargetSystemConfig.PROFIsafeSlaveStates.Run:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_PSS_1;
                            case TargetSystemConfig.PROFIsafeSlaveStates.Start:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_PSS_6;
                            case TargetSystemConfig.PROFIsafeSlaveStates.StartFirst:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_PSS_7;
                            //According to TS39850_Service_Specification_en_V1-4-15.doc PSS state F_Start1-3 may occur
                            case TargetSystemConfig.PROFIsafeSlaveStates.Start1:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_PSS_30;
                            case TargetSystemConfig.PROFIsafeSlaveStates.Start2:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_PSS_31;
                            case TargetSystemConfig.PROFIsafeSlaveStates.Start3:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_PSS_32;
                            default:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_Unknown;
                        }
                    // Any connection type not listed above gets Unknown text.
                    // GetConnectionStateColor returns Invalid for the same cases, so text and
                    // color agree.
                    default:
                        return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionState_Unknown;
                }
            }

            /// <summary>
            /// Mirrors GetConnectionStateInfo's case lists and returns a color category instead of
            /// text. Only the running state of each protocol (Data, or Run for PROFIsafe) is Ok.
            /// Every other recognized state is Info, and unrecognized values or connection types
            /// are Invalid. A state added to one method but not the other would show known text
            /// with an Invalid color, or the reverse.
            /// </summary>
            public override FenteFen.SALDesigner.SafetyApplicationLanguage.SafeConnectionOnlineViewToolWindow.ColorBrushs GetConnectionStateColor(ConnectionTypeAndModeEnum connTypeMode, int state)
            {
                switch (connTypeMode)
                {
                    case ConnectionTypeAndModeEnum.FSoE_master:
                    case ConnectionTypeAndModeEnum.FSoE_slave:
                        // The same unchecked enum cast as in the text lookup, so an out-of-range
                        // int ends at the Invalid default.
                        switch ((TargetSystemConfig.FSoEConnectionStates)state)
                        {
                            //Master
                            case TargetSystemConfig.FSoEConnectionStates.MasterGetCrcLo:
                            case TargetSystemConfig.FSoEConnectionStates.MasterGetCrcHi:
                            case TargetSystemConfig.FSoEConnectionStates.MasterProjectCrcOk:
                            case TargetSystemConfig.FSoEConnectionStates.MasterProjectCrcFailed:
                            //Slave
                            case TargetSystemConfig.FSoEConnectionStates.SlaveGetCrcLo:
                            case TargetSystemConfig.FSoEConnectionStates.SlaveGetCrcHi:
                            case TargetSystemConfig.FSoEConnectionStates.SlaveProjectCrcOk:
                            case TargetSystemConfig.FSoEConnectionStates.SlaveProjectCrcFailed:
                            //Master / Slave
                            case TargetSystemConfig.FSoEConnectionStates.Reset:
                            case TargetSystemConfig.FSoEConnectionStates.Session:
                            case TargetSystemConfig.FSoEConnectionStates.Connection:
                            case TargetSystemConfig.FSoEConnectionStates.Parameter:
                                // All sixteen cases above fall through to Info, including the
                                // CRC-failed states. A failed project CRC is therefore not colored
                                // differently from a normal start-up step.
                                return FenteFen.SALDesigner.SafetyApplicationLanguage.SafeConnectionOnlineViewToolWindow.ColorBrushs.Info;
                            case TargetSystemConfig.FSoEConnectionStates.Data:
                                return FenteFen.SALDesigner.SafetyApplicationLanguage.SafeConnectionOnlineViewToolWindow.ColorBrushs.Ok;
                            // Shutdown states are grouped separately from the start-up states but
                            // still return Info. Only Data counts as Ok.
                            case TargetSystemConfig.FSoEConnectionStates.Shutdown:
                            case TargetSystemConfig.FSoEConnectionStates.ShutdownDeactive:
                                return FenteFen.SALDesigner.SafetyApplicationLanguage.SafeConnectionOnlineViewToolWindow.ColorBrushs.Info;
                            default:
                                return FenteFen.SALDesigner.SafetyApplicationLanguage.SafeConnectionOnlineViewToolWindow.ColorBrushs.Invalid;
                        }

                    case ConnectionTypeAndModeEnum.TwinSafeScCrc1_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc2_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc3_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc4_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc5_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc6_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc7_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc8_master:
                        // The TwinSAFE SC colors follow the same pattern as FSoE: four start-up
                        // states are Info, Data is Ok, and the rest are Invalid.
                        switch ((TargetSystemConfig.TwinSAFESCConnectionStates)state)
                        {
                            case TargetSystemConfig.TwinSAFESCConnectionStates.Reset:
                            case TargetSystemConfig.TwinSAFESCConnectionStates.Session:
                            case TargetSystemConfig.TwinSAFESCConnectionStates.Connection:
                            case TargetSystemConfig.TwinSAFESCConnectionStates.Parameter:
                                return FenteFen.SALDesigner.SafetyApplicationLanguage.SafeConnectionOnlineViewToolWindow.ColorBrushs.Info;
                            case TargetSystemConfig.TwinSAFESCConnectionStates.Data:
                                return FenteFen.SALDesigner.SafetyApplicationLanguage.SafeConnectionOnlineViewToolWindow.ColorBrushs.Ok;
                            default:
                                return FenteFen.SALDesigner.SafetyApplicationLanguage.SafeConnectionOnlineViewToolWindow.ColorBrushs.Invalid;
                        }

                    // For a PROFIsafe master, Run is Ok and both start states are Info. A state
                    // outside these three is Invalid, even if the slave enum would know it.
                    case ConnectionTypeAndModeEnum.PROFIsafe_master:
                        switch ((TargetSystemConfig.PROFIsafeMasterStates)state)
                        {
                            //PSM
                            case TargetSystemConfig.PROFIsafeMasterStates.Run:
                                return FenteFen.SALDesigner.SafetyApplicationLanguage.SafeConnectionOnlineViewToolWindow.ColorBrushs.Ok;
                            case TargetSystemConfig.PROFIsafeMasterStates.Start:
                            case TargetSystemConfig.PROFIsafeMasterStates.StartFirst:
                                return FenteFen.SALDesigner.SafetyApplicationLanguage.SafeConnectionOnlineViewToolWindow.ColorBrushs.Info;
                            default:
                                return FenteFen.SALDesigner.SafetyApplicationLanguage.SafeConnectionOnlineViewToolWindow.ColorBrushs.Invalid;
                        }

                    // Inactive counts as Info here, not Invalid, so an inactive slave is shown
                    // like one that is starting up.
                    case ConnectionTypeAndModeEnum.PROFIsafe_slave:
                        switch ((TargetSystemConfig.PROFIsafeSlaveStates)state)
                        {
                            //PSS
                            case TargetSystemConfig.PROFIsafeSlaveStates.Run:
                                return FenteFen.SALDesigner.SafetyApplicationLanguage.SafeConnectionOnlineViewToolWindow.ColorBrushs.Ok;
                            case TargetSystemConfig.PROFIsafeSlaveStates.Inactive:
                            case TargetSystemConfig.PROFIsafeSlaveStates.Start:
                            case TargetSystemConfig.PROFIsafeSlaveStates.StartFirst:
                            case TargetSystemConfig.PROFIsafeSlaveStates.Start1:
                            case TargetSystemConfig.PROFIsafeSlaveStates.Start2:
                            case TargetSystemConfig.PROFIsafeSlaveStates.Start3:
                                return FenteFen.SALDesigner.SafetyApplicationLanguage.SafeConnectionOnlineViewToolWindow.ColorBrushs.Info;
                            default:
                                return FenteFen.SALDesigner.SafetyApplicationLanguage.SafeConnectionOnlineViewToolWindow.ColorBrushs.Invalid;
                        }
                    // An unlisted connection type is Invalid regardless of the state value.
                    default:
                        return FenteFen.SALDesigner.SafetyApplicationLanguage.SafeConnectionOnlineViewToolWindow.ColorBrushs.Invalid;
                }
            }

            /// <summary>
            /// Main Diagnosis content.
            /// </summary>
            public override string GetHighBitsDiagInfo(ConnectionTypeAndModeEnum connTypeMode, int diag)
            {
                // Each case tests diag for equality with a single bit value: 16, 32, 64 or 128. A
                // diag holding two flags, such as 48 (16|32), or one with low bits still set, such
                // as 17, matches nothing and gets the fallback text. For the FSoE and TwinSAFE SC
                // modes, the resource suffix equals the bit value shifted right by 4: 16 gives _1,
                // 32 gives _2, 64 gives _4 and 128 gives _8.
                switch (connTypeMode)
                {
                    case ConnectionTypeAndModeEnum.FSoE_master:
                    case ConnectionTypeAndModeEnum.FSoE_slave:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc1_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc2_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc3_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc4_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc5_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc6_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc7_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc8_master:
                        switch (diag)
                        {
                            case (int)(1 << 4):
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionBitDiagnosis_1;
                            case (int)(1 << 5):
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionBitDiagnosis_2;
                            case (int)(1 << 6):
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionBitDiagnosis_4;
                            case (int)(1 << 7):
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionBitDiagnosis_8;
                        }
                        // Breaking here leaves the outer switch and lands on the shared fallback
                        // return below.
                        break;
                    // PROFIsafe master has no case for bit 4 (16), so that value gets the fallback
                    // text. Bit 6 (64) reuses the generic SafeConnectionBitDiagnosis_4 text, while
                    // bits 5 and 7 have master-specific texts.
                    case ConnectionTypeAndModeEnum.PROFIsafe_master:
                        switch (diag)
                        {
                            case (int)(1 << 5):
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionBitDiagnosis_PROFIsafeMaster_5;
                            case (int)(1 << 6):
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionBitDiagnosis_4;
                            case (int)(1 << 7):
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionBitDiagnosis_PROFIsafeMaster_7;
                        }
                        break;
                    // The slave layout matches the master's: bit 6 uses the generic text, and bits
                    // 5 and 7 use slave-specific resources.
                    case ConnectionTypeAndModeEnum.PROFIsafe_slave:
                        switch (diag)
                        {
                            case (int)(1 << 5):
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionBitDiagnosis_PROFIsafeSlave_5;
                            case (int)(1 << 6):
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionBitDiagnosis_4;
                            case (int)(1 << 7):
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionBitDiagnosis_PROFIsafeSlave_7;
                        }
                        break;
                }

                // Returned for any mode or diag value without a matching entry, including unlisted
                // connection types. It is a literal, not a resource lookup.
                return "No additional Diagnosis info available";
            }


            /// <summary>
            /// Looks up a diagnosis code by exact value. For FSoE and all TwinSAFE SC modes, codes
            /// 1 to 15 each map to SafeConnectionDiagnosis_N. Zero, negative values or anything
            /// above 15 get the fallback. For example, diag 7 gives SafeConnectionDiagnosis_7 for
            /// FSoE, but the fallback for a PROFIsafe master, whose table stops at 5.
            /// </summary>
            public override string GetLowBitsDiagInfo(ConnectionTypeAndModeEnum connTypeMode, int diag)
            {
                switch (connTypeMode)
                {
                    case ConnectionTypeAndModeEnum.FSoE_master:
                    case ConnectionTypeAndModeEnum.FSoE_slave:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc1_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc2_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc3_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc4_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc5_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc6_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc7_master:
                    case ConnectionTypeAndModeEnum.TwinSafeScCrc8_master:
                        switch (diag)
                        {
                            case 1:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_1;
                            case 2:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_2;
                            case 3:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_3;
                            case 4:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_4;
                            case 5:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_5;
                            case 6:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_6;
                            case 7:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_7;
                            case 8:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_8;
                            case 9:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_9;
                            case 10:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_10;
                            case 11:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_11;
                            case 12:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_12;
                            case 13:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_13;
                            case 14:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_14;
                            case 15:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_15;
                        }
                        break;
                    // PROFIsafe master knows only codes 1 to 5 and uses PSM-specific texts for
                    // them. The explicit default break sends every other code to the fallback.
                    case ConnectionTypeAndModeEnum.PROFIsafe_master:
                        switch (diag)
                        {
                            case 1:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_PSM_1;
                            case 2:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_PSM_2;
                            case 3:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_PSM_3;
                            case 4:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_PSM_4;
                            case 5:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_PSM_5;
                            default:
                                break;
                        }

                        break;
                    // The PROFIsafe slave table is sparse: only 4, 5, 7 and 12 have texts, so
                    // codes such as 1 to 3 return the fallback.
                    case ConnectionTypeAndModeEnum.PROFIsafe_slave:
                        switch (diag)
                        {
                            // Breaking here sends code 6 to the generic fallback rather than
                            // choosing one of its possible meanings.
                            case 6:
                                //In PSS mode we can have diag 6 which can mean DIAG_6_DETECTED_SYNCHRO_FAILURE or DIAG_6_SW_INFO_ERROR_DEVICE_WAS_CHANGED_1
                                break;
                            //We simply use the EL6910 definition of what can happen on diag direct (low bits)
                            case 4:
                                // These slave codes use PSS_EL6910 resource names, which are
                                // separate from the master's PSM texts and the FSoE/TwinSAFE SC
                                // texts.
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_PSS_EL6910_4;
                            case 5:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_PSS_EL6910_5;
                            case 7:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_PSS_EL6910_7;
                            case 12:
                                return Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.SafeConnectionDiagnosis_PSS_EL6910_12;
                        }
                        break;
                }

                // The fallback for any unmatched mode and code pair. It is a different literal
                // from the high-bit method's fallback.
                return "No Diagnosis info";
            }

            /// <summary>
            /// Factory for EL6910 online-data wrappers. Because it is a private nested class, only
            /// OnlineViewEL6910 can create or use it. It rejects null arguments with
            /// ArgumentNullException carrying the parameter name before any wrapper is built. The
            /// wrapper constructor does no checks of its own.
            /// </summary>
            private class EL6910FbOnlineDataWrapperFactory : IFbOnlineDataWrapperFactory
            {
                public IFbOnlineDataWrapper CreateFbOnlineDataWrapper(FBOnlineData fBOnlineData, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock fb)
                {
                    if (fBOnlineData == null)
                    {
                        throw new ArgumentNullException("fBOnlineData");
                    }
                    if (fb == null)
                    {
                        throw new ArgumentNullException("fb");
                    }

                    // Always returns the one generic wrapper type, whatever kind of function block
                    // is passed in.
                    return new EL6910GenericFbOnlineDataWrapper(fBOnlineData, fb);
                }
            }

            private partial class EL6910GenericFbOnlineDataWrapper : IFbOnlineDataWrapper
            {
                /// <summary>
                /// Int-keyed maps of byte arrays for inputs and outputs. The constructor does not
                /// assign them directly and leaves that step to Initialize.
                /// </summary>
                private Dictionary<int, byte[]> mInputs;
                private Dictionary<int, byte[]> mOutputs;

                /// <summary>
                /// The two properties are assigned before Initialize runs, so InitializeInputs and
                /// InitializeOutputs can already read SourceOnlineData and FunctionBlock. Swapping
                /// this order would have them see null values. There is no null check here, so the
                /// factory is the place that guards the arguments.
                /// </summary>
                public EL6910GenericFbOnlineDataWrapper(FBOnlineData fbOnlineData, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock fb)
                {
                    SourceOnlineData = fbOnlineData;
                    FunctionBlock = fb;
                    Initialize();
                }

                /// <summary>
                /// Private setters mean only this class can change the data or block after
                /// construction.
                /// </summary>
                public FBOnlineData SourceOnlineData { get; private set; }
                public FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock FunctionBlock { get; private set; }

                /// <summary>
                /// Dispatches on the runtime type of the port. The explicit casts are needed
                /// because calling GetPortOnlineDataBytes with a FunctionBlockPort-typed argument
                /// would resolve to this same method and recurse without end. A null port fails
                /// both type tests and throws ArgumentException, not ArgumentNullException.
                /// </summary>
                public byte[] GetPortOnlineDataBytes(FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlockPort port)
                {
                    // InPort is tested first, so an object that passed both tests would take the
                    // input path.
                    if (port is FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)
                    {
                        return GetPortOnlineDataBytes((FenteFen.SALDesigner.SafetyApplicationLanguage.InPort)port);
                    }
                    else if (port is FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)
                    {
                        return GetPortOnlineDataBytes((FenteFen.SALDesigner.SafetyApplicationLanguage.OutPort)port);
                    }
                    else
                    {
                        // Any FunctionBlockPort subtype other than InPort or OutPort is rejected,
                        // so adding a new port kind requires a new branch here.
                        throw new ArgumentException("'port' is neither an InPort nor an OutPort.", "port");
                    }

                }

                /// <summary>
                /// Called once from the constructor. Inputs are prepared before outputs.
                /// </summary>
                private void Initialize()
                {
                    InitializeInputs();
                    InitializeOutputs();
                }
            }
        }
    }
}
