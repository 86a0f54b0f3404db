/*
 * Supplies the resource limits, supported connection kinds and function block checks for one kind
 * of safety target system, built from the logic module that ModuleTwinSAFELogic describes. Nearly
 * every limit property reads its value from that module when it is present and falls back to the
 * inherited value when it is null, so the same code serves a configuration with or without module
 * data. The nested verifier reads the module's per-block support flags before it runs the
 * inherited block checks. The nested online view reuses another configuration's viewer unchanged.
 * The file also declares an attribute that tags configuration properties and the event arguments
 * passed when a configuration has been saved.
 */
using System;
using System.Collections.Generic;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.ComponentModel;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// This is the TargetSystemConfigClass for EK1960 based Logic and IO devices
    /// </summary>
    public class TargetSystemConfigLogicAndIOEK1960Based : TargetSystemConfigEK1960Base
    {
        #region Private / Protected Fields
        /// <summary>
        /// Created in both constructors with this configuration as its owner and returned through
        /// Verifier, so verification always checks against this instance's module limits.
        /// </summary>
        private VerifierLogicAndIO mVerifierLogicAndIO;

        /// <summary>
        /// Returned through OnlineViewer; unlike the verifier, Clone hands this same object to the
        /// copy instead of the fresh one the copy's constructor made.
        /// </summary>
        private OnlineViewLogicAndIO mOnlineViewLogicAndIO;
        #endregion Private / Protected Fields

        #region Public Properties
        /// <summary>
        /// Fixed at the largest 16-bit unsigned value and, unlike the limits below, not taken from
        /// the module.
        /// </summary>
        public override int Max_FsoeAddress => 65535;

        /// <summary>
        /// Pattern shared by the limit overrides that follow: module present gives the module's
        /// value cast to int, module null gives the inherited limit.
        /// </summary>
        protected override int Max_GroupNumber
        {
            get
            {
                if (ModuleTwinSAFELogic != null)
                {
                    return (int) ModuleTwinSAFELogic.Groups;
                }
                return base.Max_GroupNumber;
            }
        }

        /// <summary>
        /// Also caps the three per-protocol connection limits further down, which take the smaller
        /// of their own module value and this one.
        /// </summary>
        protected override int Max_TsConnnectionNumber
        {
            get 
            {
                if (ModuleTwinSAFELogic != null)
                {
                    return (int)ModuleTwinSAFELogic.Connections;
                }                
                return base.Max_TsConnnectionNumber;
            }
        }

        /// <summary>
        /// Upper bound on function block count, read from the module's FBs value when a module is
        /// known.
        /// </summary>
        protected override int Max_FunctionBlockNumber
        {
            get 
            {
                if (ModuleTwinSAFELogic != null)
                {
                    return (int) ModuleTwinSAFELogic.FBs;
                }
                return base.Max_FunctionBlockNumber;
            }
        }

        /// <summary>
        /// The module's maximum process image size is used as the byte limit for the internal
        /// process image.
        /// </summary>
        protected override int Max_ByteSizeOfInternalProcessImage
        {
            get
            {
                if (ModuleTwinSAFELogic != null)
                {
                    return (int)ModuleTwinSAFELogic.MaxProcessImageSize;
                }
                return base.Max_ByteSizeOfInternalProcessImage;
            }
        }

        /// <summary>
        /// Always true for this configuration, in contrast to the module-dependent limits around
        /// it.
        /// </summary>
        internal override bool IsUsedVendorSpecficProjectLimitInfos
        {
            get { return true; }
        }

        /// <summary>
        /// Standard input and output size limits come straight from the module when present.
        /// </summary>
        protected override int Max_StdInSize
        {
            get
            {
                if (ModuleTwinSAFELogic != null)
                {
                    return (int) ModuleTwinSAFELogic.StdInSize;
                }
                return base.Max_StdInSize;
            }
        }

        protected override int Max_StdOutSize
        {
            get
            {
                if (ModuleTwinSAFELogic != null)
                {
                    return (int) ModuleTwinSAFELogic.StdOutSize;
                }
                return base.Max_StdOutSize;
            }
        }

        /// <summary>
        /// Near process image and EtherCAT size limits follow the same module-or-base rule.
        /// </summary>
        protected override int Max_NearProcessImage
        {
            get
            {
                if (ModuleTwinSAFELogic != null)
                {
                    return (int) ModuleTwinSAFELogic.MaxNearProcessImageSize;
                }
                return base.Max_NearProcessImage;
            }
        }

        protected override int Max_EtherCATSize
        {
            get
            {
                if (ModuleTwinSAFELogic != null)
                {
                    return (int) ModuleTwinSAFELogic.MaxEtherCATSize;
                }
                return base.Max_EtherCATSize;
            }
        }

        /// <summary>
        /// Public rather than protected, so code outside the class hierarchy can read the FSoE
        /// message size limit; SupportedConnectionTypesAndModes also tests the module's value of
        /// it.
        /// </summary>
        public override int Max_FSoEMessageSize
        {
            get
            {
                if (ModuleTwinSAFELogic != null)
                {
                    return (int) ModuleTwinSAFELogic.MaxFSoEMessageSize;
                }
                return base.Max_FSoEMessageSize;
            }
        }

        /// <summary>
        /// User parameter and FRAM data size limits are read from the module without any further
        /// adjustment.
        /// </summary>
        protected override int Max_FSoEUserParaSize
        {
            get
            {
                if (ModuleTwinSAFELogic != null)
                {
                    return (int)ModuleTwinSAFELogic.MaxFSoEUserParaSize;
                }
                return base.Max_FSoEUserParaSize; 
            }
        }

        protected override int Max_FramDataSize
        {
            get
            {
                if (ModuleTwinSAFELogic != null)
                {
                    return (int)ModuleTwinSAFELogic.MaxFramDataSize;
                }
                return base.Max_FramDataSize;
            }
        }

        /// <summary>
        /// Maximum number of TwinSafe SC Connections in ProcessImageConfiguration ST_FSoE_MASTERMAPPING_B4
        /// Master only
        /// </summary>
        protected override int Max_TwinSAFESCMasterConnections
        {
            get
            {
                if (ModuleTwinSAFELogic != null)
                {
                    // Clamped by the overall connection limit, so with a module reporting 128 such
                    // connections but only 64 connections in total the result is 64.
                    return Math.Min((int)ModuleTwinSAFELogic.MaxTwinSAFESCMasterConnections, Max_TsConnnectionNumber);
                }
                return base.Max_TwinSAFESCMasterConnections;
            }
        }

        /// <summary>
        /// Maximum number of ProfisafeMasterConnections in ProcessImageConfiguration ST_FSoE_MASTERMAPPING_B4
        /// </summary>
        protected override int Max_ProfisafeMasterConnections
        {
            get
            {
                if (ModuleTwinSAFELogic != null)
                {
                    // Same clamp as the TwinSAFE SC limit: the PROFIsafe master count can never
                    // exceed Max_TsConnnectionNumber.
                    return Math.Min((int)ModuleTwinSAFELogic.MaxProfisafeMasterConnections, Max_TsConnnectionNumber);
                }
                return base.Max_ProfisafeMasterConnections;
            }
        }

        /// <summary>
        /// Maximum number of ProfisafeSlaveConnections in ProcessImageConfiguration ST_FSoE_MASTERMAPPING_B4
        /// </summary>
        protected override int Max_ProfisafeSlaveConnections
        {
            get
            {
                if (ModuleTwinSAFELogic != null)
                {
                    // PROFIsafe slave connections are bounded by the overall connection limit in
                    // the same way.
                    return Math.Min((int)ModuleTwinSAFELogic.MaxProfisafeSlaveConnections, Max_TsConnnectionNumber);
                }
                return base.Max_ProfisafeSlaveConnections;
            }
        }

        protected override int Max_ProfisafeMessageSize
        {
            get
            {
                if (ModuleTwinSAFELogic != null)
                {
                    return (int)ModuleTwinSAFELogic.MaxProfisafeMessageSize;
                }
                return base.Max_ProfisafeMessageSize;
            }
        }

        /// <summary>
        /// Takes its value from the module's MaxConnectionCRCs figure, whose name differs from this
        /// property's.
        /// </summary>
        protected override int Max_SendMessageCrcs
        {
            get
            {
                if (ModuleTwinSAFELogic != null)
                {
                    return (int)ModuleTwinSAFELogic.MaxConnectionCRCs;
                }
                return base.Max_SendMessageCrcs;
            }
        }

        /// <summary>
        /// Page counts for safe logic and safe user parameters are read from the module as they
        /// stand.
        /// </summary>
        protected override int Max_SafeLogicPages
        {
            get
            {
                if (ModuleTwinSAFELogic != null)
                {
                    return (int)ModuleTwinSAFELogic.MaxSafeLogicPages;
                }
                return base.Max_SafeLogicPages;
            }
        }

        protected override int Max_SafeUserParamPages
        {
            get
            {
                if (ModuleTwinSAFELogic != null)
                {
                    return (int)ModuleTwinSAFELogic.MaxSafeUserParaPages;
                }
                return base.Max_SafeUserParamPages;
            }
        }

        protected override int Max_ReplacementCfgDataSize
        {
            get
            {
                if (ModuleTwinSAFELogic != null)
                {
                    // Pages are converted to bytes at 2032 per page, so a module reporting 3 pages
                    // gives 3 * 2032 = 6096; no check guards the int product against overflow for
                    // very large page counts.
                    return (int)ModuleTwinSAFELogic.MaxSafeReplaceValuePages * 2032;
                }
                return base.Max_ReplacementCfgDataSize;
            }
        }

        protected override int Max_MappingCodeSize
        {
            get
            {
                if (ModuleTwinSAFELogic != null)
                {
                    return (int)ModuleTwinSAFELogic.MaxMappingCodeSize;
                }
                return base.Max_MappingCodeSize;
            }
        }

        public override TargetSystemProcessImage TargetSystemProcessImage
        {
            get
            {
                // A new process image object is built on every read, bound to this configuration
                // and its project node, so callers do not share one instance between reads.
                return new ProcessImageHSafetyPlcEK1960(this, this.mSafetyProjectNode);
            }
        }

        protected override VerifierSafetyPLC Verifier
        {
            get
            {
                // Exposes the nested verifier through the base type, so base verification code
                // dispatches to the overrides below.
                return this.mVerifierLogicAndIO;
            }
        }

        override public OnlineViewSafetyPLC OnlineViewer
        {
            get
            {
                return this.mOnlineViewLogicAndIO;
            }
        }

        public override List<AliasDeviceHandling.ConnectionTypeAndModeEnum> SupportedConnectionTypesAndModes
        {
            get
            {
                // With a module present the list is built from its capabilities and the inherited
                // list is not consulted; with no module the inherited list is returned.
                if (ModuleTwinSAFELogic != null)
                {
                    var result = new List<AliasDeviceHandling.ConnectionTypeAndModeEnum>();

                    var modul = ModuleTwinSAFELogic;
                    // A module with zero connections yields an empty list rather than the base
                    // list.
                    if (modul != null && modul.Connections > 0)
                    {
                        // Both FSoE roles depend only on a non-zero FSoE message size.
                        if (modul.MaxFSoEMessageSize > 0)
                        {
                            result.Add(AliasDeviceHandling.ConnectionTypeAndModeEnum.FSoE_master);
                            result.Add(AliasDeviceHandling.ConnectionTypeAndModeEnum.FSoE_slave);
                        }
                        // The nine TwinSAFE SC master variants are added together and need both SC
                        // master connections and an FSoE message size, so a module with SC
                        // connections but a zero FSoE message size offers none of them.
                        if (modul.MaxTwinSAFESCMasterConnections > 0 && modul.MaxFSoEMessageSize > 0)
                        {
                            result.Add(AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc1_master);
                            result.Add(AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc2_master);
                            result.Add(AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc3_master);
                            result.Add(AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc4_master);
                            result.Add(AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc5_master);
                            result.Add(AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc6_master);
                            result.Add(AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc7_master);
                            result.Add(AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCrc8_master);
                            result.Add(AliasDeviceHandling.ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master);
                        }
                        // The two PROFIsafe roles are gated independently, each needing its own
                        // connection count plus a non-zero PROFIsafe message size; a module with
                        // only slave connections yields just PROFIsafe_slave.
                        if (modul.MaxProfisafeMasterConnections > 0 && modul.MaxProfisafeMessageSize > 0)
                        {
                            result.Add(AliasDeviceHandling.ConnectionTypeAndModeEnum.PROFIsafe_master);
                        }
                        if (modul.MaxProfisafeSlaveConnections > 0 && modul.MaxProfisafeMessageSize > 0)
                        {
                            result.Add(AliasDeviceHandling.ConnectionTypeAndModeEnum.PROFIsafe_slave);
                        }
                    }
                    // Order follows the checks above: FSoE, then TwinSAFE SC, then PROFIsafe
                    // master, then PROFIsafe slave.
                    return result;
                }
                else
                {
                    return base.SupportedConnectionTypesAndModes;
                }
            }
        }

        #endregion Public Properties

        #region Construction
        /// <summary>
        /// The base constructor runs first, so the verifier and online view are built from
        /// mSafetyProjectNode as the base leaves it; the verifier also keeps this instance to read
        /// module limits later.
        /// </summary>
        public TargetSystemConfigLogicAndIOEK1960Based(string fileName, System.Xml.XmlDocument xmlDoc, SafetyProjectNode spn)
        : base(fileName, xmlDoc, spn)
        {
            this.mVerifierLogicAndIO = new VerifierLogicAndIO(this.mSafetyProjectNode, this);
            this.mOnlineViewLogicAndIO = new OnlineViewLogicAndIO(this.mSafetyProjectNode);
        }

        /// <summary>
        /// Same setup as the file-based constructor, for a configuration created from the project
        /// node alone.
        /// </summary>
        public TargetSystemConfigLogicAndIOEK1960Based(SafetyProjectNode spn)
            : base(spn)
        {           
            this.mVerifierLogicAndIO = new VerifierLogicAndIO(this.mSafetyProjectNode, this);
            this.mOnlineViewLogicAndIO = new OnlineViewLogicAndIO(this.mSafetyProjectNode);
        }

        #endregion Construction

        #region Clone
        public override object Clone()
        {
            // The copy is rebuilt from the same file path, XML document and project node, so its
            // constructor creates a new verifier bound to the copy itself.
            TargetSystemConfigLogicAndIOEK1960Based tscEL6910 = new TargetSystemConfigLogicAndIOEK1960Based(this.FilePath, this.XmlDocument, this.mSafetyProjectNode);
            // The online and offline CRC fields and ProjectCrc are not rebuilt by the constructor,
            // so they are carried over by hand to keep the copy's CRC state equal to the source's.
            tscEL6910.mIntOnlineProjectCRC = this.mIntOnlineProjectCRC;
            tscEL6910.ProjectCrc = this.ProjectCrc;
            tscEL6910.mIntOfflineProjectCRC = this.mIntOfflineProjectCRC;

            // Replaces the copy's freshly built viewer with the source's, so both configurations
            // share one online view object afterwards.
            tscEL6910.mOnlineViewLogicAndIO = mOnlineViewLogicAndIO; 

            return tscEL6910;
        }

        #endregion Clone

        #region Verification
        /// <summary>
        /// implements verification rules for LogicAndIO TargetSystemConfig
        /// </summary>
        protected class VerifierLogicAndIO : VerifierEK1960Base
        {
            /// <summary>
            /// CTor
            /// </summary>
            public VerifierLogicAndIO(SafetyProjectNode spn, TargetSystemConfigLogicAndIOEK1960Based tscLogicAndIO)
                : base(spn, tscLogicAndIO)
            {
            }

            /// <summary>
            /// Group run input checking only happens when ShouldVerifyGroupRunInput allows it;
            /// otherwise the group is reported Valid without any check.
            /// </summary>
            protected override VerificationResult VerifyGroupRunInput(SafetyApplication sApp, SafetyFileNode safetyFileNode)
            {
                if (!ShouldVerifyGroupRunInput())
                {
                    return VerificationResult.Valid;
                }

                // Delegates to the three-argument overload, passing 0 as its last argument.
                return VerifyGroupRunInput(sApp, safetyFileNode, 0);
            }


            /// <summary>
            /// Rejects a function block whose type the module marks unsupported before any
            /// inherited block checks run; without module data only the inherited checks apply.
            /// </summary>
            protected override VerificationResult VerifyFbSpecific(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                VerificationResult vr = VerificationResult.Valid;

                FunctionBlock fb = fbw.FunctionBlock;
                // The domain class Id of the block's exact class is compared for equality with
                // each listed DomainClassId, so only an exact match selects a branch.
                Guid fbType = fb.GetDomainClass().Id;

                string error = String.Empty;

                // Reads the owning configuration back from the base's mTscEL6910 to reach its
                // ModuleTwinSAFELogic; this verifier is only constructed with a
                // TargetSystemConfigLogicAndIOEK1960Based.
                var tscEL6910Logic = mTscEL6910 as TargetSystemConfigLogicAndIOEK1960Based;

                var logic = tscEL6910Logic.ModuleTwinSAFELogic;
                // No module means no capability data, so the support check is skipped and control
                // passes straight to the base verification.
                if (logic != null)
                {
                    // Starts false, so a block type that matches none of the branches below counts
                    // as unsupported and is rejected when a module is present.
                    bool boolSupport = false;
                    if (fbType == FBEstopBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbEStop;
                    }
                    else if (fbType == FBMonBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbMon;
                    }
                    else if (fbType == FBAndBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbAnd;
                    }
                    else if (fbType == FBOrBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbOr;
                    }
                    else if (fbType == FBDecoupleBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbDecoupler;
                    }
                    else if (fbType == FBOpmodeBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbOpMode;
                    }
                    else if (fbType == FBTwohandBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbTwohand;
                    }
                    else if (fbType == FBEdmBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbEdm;
                    }
                    else if (fbType == FBMutingBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbMuting;
                    }
                    else if (fbType == FBRsBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbRs;
                    }
                    else if (fbType == FBSrBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbSr;
                    }
                    else if (fbType == FBTofBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbTof;
                    }
                    else if (fbType == FBTonBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbTon;
                    }
                    else if (fbType == FBTon2Base.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbTon2;
                    }
                    else if (fbType == FBConnShutdownBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbConnectionShutdown;
                    }
                    else if (fbType == FBXorBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbXor;
                    }
                    else if (fbType == FBAddBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbAdd;
                    }
                    else if (fbType == FBSubBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbSub;
                    }
                    else if (fbType == FBLimitBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbLimit;
                    }
                    else if (fbType == FBCompareBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbCompare;
                    }
                    else if (fbType == FBScalingBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbScale;
                    }
                    else if (fbType == FBSpeedBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbSpeed;
                    }
                    else if (fbType == FBCamMonitorBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbCamMon;
                    }
                    else if (fbType == FBMulBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbMul;
                    }
                    else if (fbType == FBDivBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbDiv;
                    }
                    else if (fbType == FBCounterBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbCount;
                    }
                    else if (fbType == FBLoadSensingBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbLoadSensing;
                    }
                    else if (fbType == FBEnvelopeBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbEnvelope || true;
                    }
                    else if (fbType == FBSLIBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbSli || true;
                    }
                    else if (fbType == FBSLI2Base.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbSli2;
                    }
                    else if (fbType == FBViolationCNTBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbViolationCounter || true;
                    }
                    else if (fbType == FBSLPBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbSLP;
                    }
                    else if (fbType == FBSBTBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbSBT;
                    }
                    else if (fbType == FBAdvPosMonBase.DomainClassId)
                    {
                        boolSupport = logic.IsSupportedFbAdvPosMon;
                    }

                    // For example, a timer block on a module whose IsSupportedFbTon is false ends
                    // here with an error naming that block instance.
                    if (!boolSupport)
	                {
                        // The localized message template is filled with the block's instance name
                        // so the error points to the offending instance.
                        error = string.Format(global::Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists.TargetSystemConfigLogicAndIOEK1960Based_VerifyFbSpecific, fb.InstanceName);
                        AddFunctionBlockError(error, safetyFileNode, fbw, fb);
                        vr = VerificationResult.Invalid;
                        // Returning here skips the inherited block checks, so an unsupported block
                        // reports only this one error.
                        return vr;
	                }
                }

                // The inherited result is combined with vr, which is still Valid at this point, so
                // the base checks decide the final outcome for supported blocks.
                vr &= base.VerifyFbSpecific(verificationLevel, fbw, safetyFileNode);

                return vr;
            }    
        }
        
        #endregion Verification

        #region nested Class OnlineViewLogicAndIO
        /// <summary>
        /// Adds nothing to the EL6910 online view; it only passes the project node through its
        /// constructor.
        /// </summary>
        class OnlineViewLogicAndIO : TargetSystemConfigEL6910.OnlineViewEL6910
        {
            public OnlineViewLogicAndIO(SafetyProjectNode spn)
                : base(spn)
            {
            }
        }
        #endregion
    }

    /// <summary>
    /// Mark properties of TargetSystemConfig as configuration items
    /// </summary> 
    [AttributeUsage(AttributeTargets.Property)]
    public class TargetSystemConfigParameter : Attribute
    {
        /// <summary>
        /// Name under which the tagged property is identified in XML.
        /// </summary>
        public string XmlName { get; set; }

        /// <summary>
        /// Name shown for the tagged property.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Base type name stored for the tagged property as given.
        /// </summary>
        public string TcBaseTypeName { get; set; }
        
        public TargetSystemConfigParameter(string xmlName, string displayName, string tcBaseTypeName)
        {
            this.XmlName = xmlName;
            this.DisplayName = displayName;
            this.TcBaseTypeName = tcBaseTypeName;
        }
    }

    /// <summary>
    /// Event to be fired when a Target System config has been saved (and all observers have been notified)
    /// </summary>
    public class TargetSystemConfigSavedEventArgs : EventArgs
    {
        /// <summary>
        /// Setters are protected, so outside code can read both configurations but only the
        /// constructor or a subclass can set them.
        /// </summary>
        public TargetSystemConfig NewValue { get; protected set; }

        public TargetSystemConfig OldValue { get; protected set; }

        /// <summary>
        /// Carries the configuration after saving and the one it replaced, in that argument order;
        /// neither argument is checked for null.
        /// </summary>
        public TargetSystemConfigSavedEventArgs(TargetSystemConfig newValue, TargetSystemConfig oldValue)
        {
            this.NewValue = newValue;
            this.OldValue = oldValue;
        }
    }
}
