/*
 * Adapts the AX891x target system configuration so that project limits, offered connection modes
 * and function block availability come from the descriptor returned by ModuleTwinSAFELogic
 * whenever it is non-null, and from the base class otherwise. The nested verifier rejects any
 * function block type that the descriptor does not enable, and only then defers to the base
 * verification. The nested online view adds no behavior. Both helpers are created in the
 * constructor bodies and handed out through the Verifier and OnlineViewer overrides. The total
 * connection limit also caps the three connection-kind limits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using FenteFen.SALDesigner.SafetyApplicationLanguage;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Each instance owns one verifier bound to itself; Clone gives the copy its own verifier but
    /// shares the online view with it.
    /// </summary>
    public class TargetSystemConfigAX891x : TargetSystemConfigAX891xBase
    {
        #region internal class VerifierAX891x

        /// <summary>
        /// The verifier is bound to its owning configuration through the base constructor.
        /// VerifyFbSpecific reads the owner's ModuleTwinSAFELogic on every call, so the check
        /// always follows the descriptor the owner currently reports.
        /// </summary>
        private class VerifierAX891x : VerifierAX891xBase
        {
            #region ctor ...

            /// <summary>
            /// Base class initialization.
            /// </summary>
            /// <param name="spn">SafetyProjectNode object</param>
            /// <param name="tscAX891x">TargetSystemConfigAX891x</param>
            public VerifierAX891x(SafetyProjectNode spn, TargetSystemConfigAX891xBase tscAX891x)
                : base(spn, tscAX891x)
            { }
            #endregion ctor ...

            #region Helper function...
            /// <summary>
            /// Supplies a slash-separated element path that descends through the Slot and Module
            /// levels to ModuleIdent. The base verifier uses it for the module ident check against
            /// the local safety alias device.
            /// </summary>
            protected override string GetPathToVerifyDeviceModuleIdentAgainstLocalSafetyAliasdevice()
            {
                return "TreeItem/EtherCAT/Slave/Slot/Module/ModuleIdent";
            }

            /// <summary>
            /// Runs in two stages: a capability check against the owner's logic descriptor, then,
            /// if that passes, the base class's function block checks. With no descriptor, the
            /// capability stage is skipped and only the base checks decide the result.
            /// </summary>
            protected override VerificationResult VerifyFbSpecific(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                // Starts as Valid so that a block passing the capability stage ends as Valid
                // combined with the base result.
                VerificationResult returnVerificationResult = VerificationResult.Valid;

                FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock fb = fbw.FunctionBlock;
                // The dispatch below compares this exact domain class id with each DomainClassId,
                // so the branch taken depends on the block's concrete domain class.
                Guid idFb = fb.GetDomainClass().Id;
                string strVerifyMsg = string.Empty;

                // The cast to TargetSystemConfigAX891x throws if mTsc holds another configuration
                // type. Both constructors in this file pass this when creating the verifier.
                Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base.TwinSAFELogicBase twinSAFELogic = ((TargetSystemConfigAX891x)mTsc).ModuleTwinSAFELogic;
                // A null descriptor means there are no capability flags to consult, so every block
                // type goes straight to the base verification.
                if (twinSAFELogic != null)
                {
                    // Stays false for any domain class that no branch below matches, so a block
                    // type missing from this chain is reported as unsupported whenever a
                    // descriptor is present.
                    bool isSupported = false;
                    #region IOConnectors
                    // Each branch maps one domain class id to the descriptor flag that enables it.
                    // For example, a block whose class id equals FBEstopBase.DomainClassId is
                    // accepted only if IsSupportedFbEStop is true.
                    if (idFb == FBEstopBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbEStop;
                    }
                    else if (idFb == FBMonBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbMon;
                    }
                    else if (idFb == FBAndBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbAnd;
                    }
                    else if (idFb == FBOrBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbOr;
                    }
                    else if (idFb == FBDecoupleBase.DomainClassId)
                    {
                        // Flag names do not always mirror class names: FBDecoupleBase maps to
                        // IsSupportedFbDecoupler, FBConnShutdownBase to
                        // IsSupportedFbConnectionShutdown, FBScalingBase to IsSupportedFbScale and
                        // FBCounterBase to IsSupportedFbCount.
                        isSupported = twinSAFELogic.IsSupportedFbDecoupler;
                    }
                    else if (idFb == FBOpmodeBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbOpMode;
                    }
                    else if (idFb == FBTwohandBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbTwohand;
                    }
                    else if (idFb == FBEdmBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbEdm;
                    }
                    else if (idFb == FBMutingBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbMuting;
                    }
                    else if (idFb == FBRsBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbRs;
                    }
                    else if (idFb == FBSrBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbSr;
                    }
                    else if (idFb == FBTofBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbTof;
                    }
                    else if (idFb == FBTonBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbTon;
                    }
                    else if (idFb == FBTon2Base.DomainClassId)
                    {
                        // FBTonBase and FBTon2Base are separate domain classes with separate
                        // flags, so a descriptor may enable one without the other.
                        isSupported = twinSAFELogic.IsSupportedFbTon2;
                    }
                    else if (idFb == FBConnShutdownBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbConnectionShutdown;
                    }
                    else if (idFb == FBXorBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbXor;
                    }
                    else if (idFb == FBAddBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbAdd;
                    }
                    else if (idFb == FBSubBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbSub;
                    }
                    else if (idFb == FBLimitBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbLimit;
                    }
                    else if (idFb == FBCompareBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbCompare;
                    }
                    else if (idFb == FBScalingBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbScale;
                    }
                    else if (idFb == FBSpeedBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbSpeed;
                    }
                    else if (idFb == FBCamMonitorBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbCamMon;
                    }
                    else if (idFb == FBMulBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbMul;
                    }
                    else if (idFb == FBDivBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbDiv;
                    }
                    else if (idFb == FBCounterBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbCount;
                    }
                    else if (idFb == FBLoadSensingBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbLoadSensing;
                    }
                    #endregion IOConnectors
                    #region logic only function blocks...
                    else if (idFb == FBEnvelopeBase.DomainClassId)
                    {
                        // This block type, like FBSLIBase and FBViolationCNTBase below, is
                        // accepted for any non-null descriptor without reading a flag.
                        isSupported = true;
                    }
                    else if (idFb == FBSLIBase.DomainClassId)
                    {
                        isSupported = true;
                    }
                    else if (idFb == FBSLI2Base.DomainClassId)
                    {
                        // Unlike FBSLIBase above, FBSLI2Base depends on its own descriptor flag,
                        // so the two versions can differ in support.
                        isSupported = twinSAFELogic.IsSupportedFbSli2;
                    }
                    else if (idFb == FBViolationCNTBase.DomainClassId)
                    {
                        isSupported = true;
                    }
                    else if (idFb == FBSLPBase.DomainClassId)
                    {
                        // The remaining logic blocks are gated by descriptor flags, just like the
                        // connector blocks above.
                        isSupported = twinSAFELogic.IsSupportedFbSLP;
                    }
                    else if (idFb == FBSBTBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbSBT;
                    }
                    else if (idFb == FBAdvPosMonBase.DomainClassId)
                    {
                        isSupported = twinSAFELogic.IsSupportedFbAdvPosMon;
                    }
                    #endregion logic only function blocks...

                    // An unsupported block returns at once. The base function block checks are not
                    // run for it, so this method reports only this one error for that block.
                    if (!isSupported)
                    {
                        // The message is formatted from the ErrorLists resource with the block's
                        // instance name as its only argument. The block must derive from
                        // FunctionBlockBase, or the cast throws.
                        strVerifyMsg = string.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigEL6910_VerifyFbSpecific_VerifyFbViolationCnt, ((FunctionBlockBase)fb).InstanceName);
                        // Records the error against the safety file node and the block wrapper,
                        // with the block itself as the associated model element.
                        base.AddFunctionBlockError(strVerifyMsg, safetyFileNode, fbw, new ModelElement[] { fb });
                        returnVerificationResult = VerificationResult.Invalid;
                        return returnVerificationResult;
                    }
                }
                // Reached with Valid in two cases: no descriptor exists, or the block passed the
                // capability stage. The &= combines that value bitwise with the base verification
                // result.
                returnVerificationResult &= base.VerifyFbSpecific(verificationLevel, fbw, safetyFileNode);

                return returnVerificationResult;
            }

            #endregion Helper function...
        }

        #endregion internal class VerifierAX891x

        #region  internal class OnlineViewAX891x : TargetSystemConfigEL6910.OnlineViewEL6910

        /// <summary>
        /// Adds no members. It only forwards the safety project node to the EL6910 online view
        /// constructor.
        /// </summary>
        private class OnlineViewAX891x : TargetSystemConfigEL6910.OnlineViewEL6910
        {

            #region ctor ...

            public OnlineViewAX891x(SafetyProjectNode spn)
                : base(spn)
            { }

            #endregion ctor ...
        }

        #endregion  internal class OnlineViewAX891x : TargetSystemConfigEL6910.OnlineViewEL6910

        #region helper function...

        public override int Max_FsoeAddress
        {
            get
            {
                // This is a fixed value. Unlike the limits below, it does not come from the logic
                // descriptor.
                return 65535;
            }
        }
        
        /// <summary>
        /// GroupNumber of the project is validated againt target hardware elements
        /// </summary>
        protected override int Max_GroupNumber
        {
            get
            {
                // Every limit property below follows the same pattern. When ModuleTwinSAFELogic is
                // non-null, it uses the descriptor's value cast to int; otherwise it falls back to
                // the base limit. For example, a descriptor reporting 128 groups yields 128
                // whatever the base value is.
                return (ModuleTwinSAFELogic != null) ? (int)this.ModuleTwinSAFELogic.Groups : (int)base.Max_GroupNumber;
            }
        }

        /// <summary>
        /// ConnectionNumber of the project is validated against target hardware elemnts
        /// </summary>
        protected override int Max_TsConnnectionNumber
        {
            get
            {
                // This limit also caps the three connection-kind limits further down, which each
                // take the smaller of their own descriptor value and this one.
                return (ModuleTwinSAFELogic != null) ? (int)this.ModuleTwinSAFELogic.Connections : (int)base.Max_TsConnnectionNumber;
            }
        }

        /// <summary>
        /// FunctionBlockNumber of the project is validated against target hardware elements
        /// </summary>
        protected override int Max_FunctionBlockNumber
        {
            get
            {
                return (ModuleTwinSAFELogic != null) ? (int)this.ModuleTwinSAFELogic.FBs : (int)base.Max_FunctionBlockNumber;
            }
        }

        /// <summary>
        /// ByteSizeOfInternalProcessImage of the project is validated against target hardware elements
        /// </summary>
        protected override int Max_ByteSizeOfInternalProcessImage
        {
            get
            {
                // Reads MaxProcessImageSize, a different descriptor member from the
                // MaxNearProcessImageSize used by Max_NearProcessImage.
                return (ModuleTwinSAFELogic != null) ? (int)this.ModuleTwinSAFELogic.MaxProcessImageSize : (int)base.Max_ByteSizeOfInternalProcessImage;
            }
        }

        internal override bool IsUsedVendorSpecficProjectLimitInfos
        {
            get
            {
                // Returns true even when no descriptor is present; in that case the limit
                // properties report the base values.
                return true;
            }
        }

        /// <summary>
        /// StdInSize of the project is validated against target hardware elements
        /// </summary>
        protected override int Max_StdInSize
        {
            get
            {
                return (ModuleTwinSAFELogic != null) ? (int)this.ModuleTwinSAFELogic.StdInSize : (int)base.Max_StdInSize;
            }
        }

        /// <summary>
        /// StdOutSize of the project is validated against target hardware elements
        /// </summary>
        protected override int Max_StdOutSize
        {
            get
            {
                return (ModuleTwinSAFELogic != null) ? (int)this.ModuleTwinSAFELogic.StdOutSize : (int)base.Max_StdOutSize;
            }
        }

        /// <summary>
        /// NearProcessImage of the project is validated against target hardware elements
        /// </summary>
        protected override int Max_NearProcessImage
        {
            get
            {
                return (ModuleTwinSAFELogic != null) ? (int)this.ModuleTwinSAFELogic.MaxNearProcessImageSize : (int)base.Max_NearProcessImage;
            }
        }

        /// <summary>
        /// EtherCATSize of the project is validated against target hardware elements
        /// </summary>
        protected override int Max_EtherCATSize
        {
            get
            {
                return (ModuleTwinSAFELogic != null) ? (int)this.ModuleTwinSAFELogic.MaxEtherCATSize : (int)base.Max_EtherCATSize;
            }
        }

        /// <summary>
        /// FSoEMessageSize of the project is validated against target hardware elements
        /// </summary>
        public override int Max_FSoEMessageSize
        {
            get
            {
                // SupportedConnectionTypesAndModes checks the same descriptor member: a zero value
                // here removes the FSoE and SC master modes from the offered list.
                return (ModuleTwinSAFELogic != null) ? (int)this.ModuleTwinSAFELogic.MaxFSoEMessageSize : (int)base.Max_FSoEMessageSize;
            }
        }

        /// <summary>
        /// FSoEUserParaSize of the project is validated against target hardware elements
        /// </summary>
        protected override int Max_FSoEUserParaSize
        {
            get
            {
                return (ModuleTwinSAFELogic != null) ? (int)this.ModuleTwinSAFELogic.MaxFSoEUserParaSize : (int)base.Max_FSoEUserParaSize;
            }
        }

        /// <summary>
        /// FramRetainSize of the project is validated against target hardware elements
        /// </summary>
        protected override int Max_FramDataSize
        {
            get
            {
                return (ModuleTwinSAFELogic != null) ? (int)this.ModuleTwinSAFELogic.MaxFramDataSize : (int)base.Max_FramDataSize;
            }
        }

        /// <summary>
        /// TwinSAFESCMasterConnections of the project is validated against target hardware elements
        /// </summary>
        protected override int Max_TwinSAFESCMasterConnections
        {
            get
            {
                // Takes the smaller of the descriptor's SC master connection count and
                // Max_TsConnnectionNumber. With a descriptor, Max_TsConnnectionNumber resolves to
                // its Connections value. Example: 64 SC master connections against 32 total
                // connections gives 32, while 8 against 32 gives 8.
                return (ModuleTwinSAFELogic != null) ? Math.Min((int)this.ModuleTwinSAFELogic.MaxTwinSAFESCMasterConnections, Max_TsConnnectionNumber) : (int)base.Max_TwinSAFESCMasterConnections;
            }

        }

        /// <summary>
        /// ProfisafeMasterConnections of the project is validated against target hardware elements
        /// </summary>
        protected override int Max_ProfisafeMasterConnections
        {
            get
            {
                // Uses the same capping as above, so the Profisafe master limit never exceeds the
                // total connection limit while a descriptor is present.
                return (ModuleTwinSAFELogic != null) ? Math.Min((int)this.ModuleTwinSAFELogic.MaxProfisafeMasterConnections, Max_TsConnnectionNumber) : (int)base.Max_ProfisafeMasterConnections;
            }
        }

        /// <summary>
        /// ProfisafeSlaveConnections of the project is validated against target hardware elements
        /// </summary>
        protected override int Max_ProfisafeSlaveConnections
        {
            get
            {
                // Capped the same way, independently of the master limit, so master and slave
                // limits may each reach the total.
                return (ModuleTwinSAFELogic != null) ? Math.Min((int)this.ModuleTwinSAFELogic.MaxProfisafeSlaveConnections, Max_TsConnnectionNumber) : (int)base.Max_ProfisafeSlaveConnections;
            }
        }

        /// <summary>
        /// ProfisafeMessageSize of the project is validated against target hardware elements
        /// </summary>
        protected override int Max_ProfisafeMessageSize
        {
            get
            {
                return (ModuleTwinSAFELogic != null) ? (int)this.ModuleTwinSAFELogic.MaxProfisafeMessageSize : (int)base.Max_ProfisafeMessageSize;
            }
        }

        /// <summary>
        /// SendMessageCrcs of the project is validated against target hardware elements
        /// </summary>
        protected override int Max_SendMessageCrcs
        {
            get
            {
                // Comes from the descriptor's MaxConnectionCRCs member, whose name differs from
                // the property name.
                return (ModuleTwinSAFELogic != null) ? (int)this.ModuleTwinSAFELogic.MaxConnectionCRCs : (int)base.Max_SendMessageCrcs;
            }
        }

        /// <summary>
        /// SafeLogicPages of the project is validated against target hardware elements
        /// </summary>
        protected override int Max_SafeLogicPages
        {
            get
            {
                return (ModuleTwinSAFELogic != null) ? (int)this.ModuleTwinSAFELogic.MaxSafeLogicPages : (int)base.Max_SafeLogicPages;
            }
        }

        /// <summary>
        /// SafeUserParamPages of the project is validated against target hardware elements
        /// </summary>
        protected override int Max_SafeUserParamPages
        {
            get
            {
                return (ModuleTwinSAFELogic != null) ? (int)this.ModuleTwinSAFELogic.MaxSafeUserParaPages : (int)base.Max_SafeUserParamPages;
            }
        }

        /// <summary>
        /// ByteSizeOfReplaceValue of the project is validated against target hardware elements
        /// </summary>
        protected override int Max_ReplacementCfgDataSize
        {
            // Converts a page count into bytes. For example, 4 replace-value pages give 4 * 2032 =
            // 8128 bytes. The base fallback is returned without multiplication.
            get
            {
                //one page contains 2032 byte data
                return (ModuleTwinSAFELogic != null) ? (int)(this.ModuleTwinSAFELogic.MaxSafeReplaceValuePages) * 2032 : (int)base.Max_ReplacementCfgDataSize;
            }
        }

        /// <summary>
        /// Size of languagefields in mapping section is validated against target hardware elements
        /// </summary>
        protected override int Max_MappingCodeSize
        {
            get
            {
                // Limits the mapping code size from the descriptor's MaxMappingCodeSize; it
                // follows the same fallback as the other limits.
                return (ModuleTwinSAFELogic != null) ? (int)this.ModuleTwinSAFELogic.MaxMappingCodeSize : (int)base.Max_MappingCodeSize;
            }
        }
        #endregion helper function...

        #region properties ...

        public override TargetSystemProcessImage TargetSystemProcessImage
        {
            get
            {
                // Builds a new process image on every read from this configuration and the project
                // node, so repeated reads return distinct instances.
                return new ProcessImageHSafetyPlcAX891x(this, mSafetyProjectNode);
            }
        }

        protected override TargetSystemConfig.VerifierSafetyPLC Verifier
        {
            // Returns the verifier created in the constructor body. It is null while the base
            // constructor runs, because the body has not executed yet.
            get { return mVerifierAX891x; }
        }

        public override TargetSystemConfig.OnlineViewSafetyPLC OnlineViewer
        {
            // Returns this instance's online view, which a clone shares with its original.
            get { return mOnlineViewAX891x; }
        }

        public override List<Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ConnectionTypeAndModeEnum> SupportedConnectionTypesAndModes
        {
            get 
            {
                // With a descriptor, the list is built only from its capabilities and the base
                // list is ignored, even when the result is empty.
                if (ModuleTwinSAFELogic != null)
                {
                    // A fresh list is created on each call, so callers can modify the result
                    // without affecting later reads.
                    List<Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ConnectionTypeAndModeEnum> lstSupCnTypesNuntime = new List<Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ConnectionTypeAndModeEnum>();
                    Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base.TwinSAFELogicBase twinSAFELogic = ModuleTwinSAFELogic;

                    // A descriptor with zero connections offers no mode at all, and the empty list
                    // is returned.
                    if (twinSAFELogic != null && twinSAFELogic.Connections > 0)
                    {
                        // The FSoE master and slave modes need only a nonzero FSoE message size.
                        if (twinSAFELogic.MaxFSoEMessageSize > 0)
                        {
                            lstSupCnTypesNuntime.Add(ConnectionTypeAndModeEnum.FSoE_master);
                            lstSupCnTypesNuntime.Add(ConnectionTypeAndModeEnum.FSoE_slave);
                        }
                        // The SC master modes for all eight CRC variants and the custom CRC are
                        // added together. They need both SC master connections and a nonzero FSoE
                        // message size.
                        if (twinSAFELogic.MaxTwinSAFESCMasterConnections > 0 && twinSAFELogic.MaxFSoEMessageSize > 0)
                        {
                            lstSupCnTypesNuntime.Add(ConnectionTypeAndModeEnum.TwinSafeScCrc1_master);
                            lstSupCnTypesNuntime.Add(ConnectionTypeAndModeEnum.TwinSafeScCrc2_master);
                            lstSupCnTypesNuntime.Add(ConnectionTypeAndModeEnum.TwinSafeScCrc3_master);
                            lstSupCnTypesNuntime.Add(ConnectionTypeAndModeEnum.TwinSafeScCrc4_master);
                            lstSupCnTypesNuntime.Add(ConnectionTypeAndModeEnum.TwinSafeScCrc5_master);
                            lstSupCnTypesNuntime.Add(ConnectionTypeAndModeEnum.TwinSafeScCrc6_master);
                            lstSupCnTypesNuntime.Add(ConnectionTypeAndModeEnum.TwinSafeScCrc7_master);
                            lstSupCnTypesNuntime.Add(ConnectionTypeAndModeEnum.TwinSafeScCrc8_master);
                            lstSupCnTypesNuntime.Add(ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master);
                        }
                        // The Profisafe master and slave modes are gated separately, each needing
                        // its own connection count plus a nonzero Profisafe message size. Example:
                        // 4 master connections, 0 slave connections and a positive message size
                        // add only PROFIsafe_master.
                        if (twinSAFELogic.MaxProfisafeMasterConnections > 0 && twinSAFELogic.MaxProfisafeMessageSize > 0)
                        {
                            lstSupCnTypesNuntime.Add(ConnectionTypeAndModeEnum.PROFIsafe_master);
                        }
                        if (twinSAFELogic.MaxProfisafeSlaveConnections > 0 && twinSAFELogic.MaxProfisafeMessageSize > 0)
                        {
                            lstSupCnTypesNuntime.Add(ConnectionTypeAndModeEnum.PROFIsafe_slave);
                        }
                    }
                    // Entries appear in check order: FSoE modes, then SC master modes, then the
                    // Profisafe modes.
                    return lstSupCnTypesNuntime;

                }
                // Reached only when no descriptor is present.
                return base.SupportedConnectionTypesAndModes;
            }
        }

        #endregion properties ...

        #region ctor...

        /// <summary>
        /// Public TwinSAFE device implementation to support AX891x devices
        /// </summary>
        /// <param name="fileName">file name of the target system config file</param>
        /// <param name="xmlDoc">initial content of target system config file</param>
        public TargetSystemConfigAX891x(string fileName, XmlDocument xmlDoc, SafetyProjectNode spn)
            : base(fileName, xmlDoc, spn)
        {
            // The helpers are created after the base constructor and bound to this instance. The
            // verifier needs the instance so it can read ModuleTwinSAFELogic later.
            mVerifierAX891x = new VerifierAX891x(mSafetyProjectNode, this);
            mOnlineViewAX891x = new OnlineViewAX891x(mSafetyProjectNode);
        }

        /// <summary>
        /// Public TwinSAFE device implementation to support AX891x devices
        /// </summary>
        /// <param name="spn">mSafetyProjectNode</param>
        public TargetSystemConfigAX891x(SafetyProjectNode spn)
            : base(spn)
        {
            // Sets up the same helpers as the file-based constructor, so both construction paths
            // give non-null Verifier and OnlineViewer results.
            mVerifierAX891x = new VerifierAX891x(mSafetyProjectNode, this);
            mOnlineViewAX891x = new OnlineViewAX891x(mSafetyProjectNode);
        }

        #endregion ctor...

        #region public interface ...

        /// <summary>
        /// Public clone member (deep copy)
        /// </summary>
        /// <returns>deep copy of this object</returns>
        public override object Clone()
        {
            // Builds the copy through the file-based constructor with this instance's file path,
            // XML document and project node, which also gives the copy a verifier bound to the
            // copy.
            TargetSystemConfigAX891x tSCAX891x = new TargetSystemConfigAX891x(FilePath, XmlDocument, mSafetyProjectNode);
            // The online and offline CRC fields and ProjectCrc are carried over after
            // construction, so the copy reports the same CRC state.
            tSCAX891x.mIntOnlineProjectCRC = mIntOnlineProjectCRC;
            tSCAX891x.ProjectCrc = ProjectCrc;
            tSCAX891x.mIntOfflineProjectCRC = mIntOfflineProjectCRC;
            // Replaces the copy's freshly built online view with this instance's, so the original
            // and the copy share one online view object.
            tSCAX891x.mOnlineViewAX891x = mOnlineViewAX891x;

            return tSCAX891x;
        }
        #endregion public interface ...


        #region Member variables
        /// <summary>
        /// The null initializer runs before the base constructor; the constructor bodies then
        /// assign the real verifier.
        /// </summary>
        VerifierAX891x mVerifierAX891x = null;
        /// <summary>
        /// Assigned in both constructors and possibly replaced by Clone on a copy. It is read
        /// through OnlineViewer.
        /// </summary>
        OnlineViewAX891x mOnlineViewAX891x = null;
        #endregion Member variables
    }
}
