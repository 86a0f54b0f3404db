using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using TwinCAT.Ads;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables;
using TCatSysManagerLib;
using System.Xml;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads;
using Microsoft.VisualStudio.Modeling;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using System.Windows.Forms;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling;
using Microsoft.VisualStudio.Shell;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
using Resources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using ErrorLists = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.ErrorLists;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// This class represents a TargetSystemConfig of a hardware safety PLC device type.
    /// </summary>
    public abstract partial class TargetSystemConfigHSafetyPLC : TargetSystemConfig
    {
        /// <summary>
        /// AdsCommunicator
        /// </summary>
        public partial class AdsCommunicatorHSafetyPLC : AdsCommunicator
        {
            /// <summary>
            /// Tries to get absolute ams net identifier.
            /// </summary>
            /// <param name="amsNetId">The ams net identifier.</param>
            /// <param name="absoluteNetId">The absolute net identifier.</param>
            /// <returns><c>true</c> if the absolute net identifier could be resolved, <c>false</c> otherwise.</returns>
            protected bool TryToGetAbsoluteAmsNetId(AmsNetId amsNetId, out AmsNetId absoluteNetId)
            {
                // The out value is set first so every early return leaves it null.
                absoluteNetId = null;

                if (amsNetId == null)
                {
                    return false;
                }

                absoluteNetId = null;

                // The safety project node takes precedence; the system manager is only a fallback
                // when no node is set.
                if (this.mSafetyProjectNode != null)
                {
                    absoluteNetId = amsNetId.ResolveRelative(this.mSafetyProjectNode);
                }
                else
                {
                    if (this.SysManager == null)
                    {
                        // Without a node and without a system manager there is nothing to resolve
                        // against, so resolution fails.
                        return false;
                    }

                    absoluteNetId = amsNetId.ResolveRelative(this.SysManager);
                }

                // True only means a resolver was available; the resolved id itself is not checked
                // here.
                return true;
            }
        }

        /// <summary>
        /// CalculatorProjectCrcHSafetyPLC
        /// </summary>
        public abstract partial class CalculatorProjectCrcHSafetyPLC
        {
            public abstract byte[] GetCrcCheckSum(byte[] input, int numberOfBytesToCalc);

            public abstract byte[] GetProjectCrcByte();

            /// <summary>
            /// member variable
            /// </summary>
            protected SafetyProjectNode mSafetyProjectNode;
            /// <summary>
            /// member variable
            /// </summary>
            protected TargetSystemConfigHSafetyPLC mTscHSafetyPLC;

            /// <summary>
            /// Initializes a new instance of the <see cref="CalculatorProjectCrcHSafetyPLC"/> class.
            /// </summary>
            /// <param name="spn">The spn.</param>
            /// <param name="tscHSafetyPLC">The TSC h safety PLC.</param>
            public CalculatorProjectCrcHSafetyPLC(SafetyProjectNode spn, TargetSystemConfigHSafetyPLC tscHSafetyPLC)
            {
                this.mSafetyProjectNode = spn;
                this.mTscHSafetyPLC = tscHSafetyPLC;
            }

            /// <summary>
            /// Gets the project CRC byte for download.
            /// </summary>
            /// <returns></returns>
            public virtual byte[] GetProjectCrcByteForDownload()
            {
                // Only a temporary list copy is cleared; the field is then replaced by the freshly
                // computed CRC array, and the same array is returned.
                this.mTscHSafetyPLC.mDownloadedProjectCRC.ToList().Clear();
                this.mTscHSafetyPLC.mDownloadedProjectCRC = this.GetProjectCrcByte();
                return this.mTscHSafetyPLC.mDownloadedProjectCRC;
            }

            /// <summary>
            /// Calculates the offline project CRCS.
            /// </summary>
            public virtual void CalculateOfflineProjectCrcs()
            {
                // Only the first two bytes of the CRC are read, as a little- or big-endian ushort
                // per the platform; e.g. bytes {0x34, 0x12} give 0x1234 on little-endian.
                // GetProjectCrcByte must return at least two bytes or ToUInt16 throws.
                this.mTscHSafetyPLC.mIntOfflineProjectCRC = BitConverter.ToUInt16(this.GetProjectCrcByte(), 0);
            }

            /// <summary>
            /// Sets the offline project CRCS invalid.
            /// </summary>
            public virtual void SetOfflineProjectCrcsInvalid()
            {
                // -40000 lies outside the ushort range 0..65535 that line 121 can produce, so no
                // computed CRC can ever equal this marker.
                this.mTscHSafetyPLC.mIntOfflineProjectCRC = -40000;
            }
        }

        /// <summary>
        /// VerifierHSafetyPLC
        /// </summary>
        public abstract partial class VerifierHSafetyPLC : VerifierSafetyPLC
        {
            /// <summary>
            /// member variable
            /// </summary>
            protected TargetSystemConfigHSafetyPLC mTscHSafetyPLC;
            /// <summary>
            /// member variable
            /// </summary>
            protected Dictionary<Tuple<int, int, bool, int>, List<Object>> mChnDict = new Dictionary<Tuple<int, int, bool, int>, List<Object>>();
            /// <summary>
            /// member variable
            /// </summary>
            protected Dictionary<int, int> mSdsDict = new Dictionary<int, int>();
            /// <summary>
            /// member variable
            /// </summary>
            protected XmlDocument mTargetDeviceTreeItem;
            /// <summary>
            /// member variable
            /// </summary>
            protected FbInPortActivationVerificationType mFbInPortActivationVerification;
            /// <summary>
            /// member variable
            /// </summary>
            protected IGlobalVariableReferenceResolver mGlobalVariableReferenceResolver;
            /// <summary>
            /// member variable
            /// </summary>
            protected IGlobalRefLinkResolver mGlobalReferenceLinkResolver;
            /// <summary>
            /// member variable
            /// </summary>
            protected IAliasDeviceIoUsageResolver mIoUsageResolver;
            /// <summary>
            /// member variable
            /// </summary>
            protected IAliasDeviceIoResolver mIoResolver;

            /// <summary>
            /// Initializes a new instance of the <see cref="VerifierHSafetyPLC"/> class.
            /// </summary>
            /// <param name="spn">The spn.</param>
            /// <param name="tscHSafetyPLC">The TSC h safety PLC.</param>
            public VerifierHSafetyPLC(SafetyProjectNode spn, TargetSystemConfigHSafetyPLC tscHSafetyPLC) : base(spn, tscHSafetyPLC)
            {
                mSafetyProjectNode = spn;
                mTscHSafetyPLC = tscHSafetyPLC;
                // The resolvers stay null when no project node is given, so the connection checks
                // that use them require a non-null node.
                if (spn != null)
                {
                    mGlobalVariableReferenceResolver = new GlobalVariableReferenceResolver(mSafetyProjectNode);
                    mGlobalReferenceLinkResolver = new GlobalRefLinkResolver(mSafetyProjectNode);
                    mIoUsageResolver = new AliasDeviceIoUsageResolver(mSafetyProjectNode);
                    // mIoResolver is created with the same usage resolver type as
                    // mIoUsageResolver.
                    mIoResolver = new AliasDeviceIoUsageResolver(mSafetyProjectNode);
                }
            }

            protected abstract IVariableConstraintsChecker CreateVariableConstraintsChecker(IVariableContainer variableContainer, SafetyFileNode variableContainerFileNode, string variableContainerName, Action<int, int, bool, int, object> reportAliasDeviceIoUsageAction);

            /// <summary>
            /// Fb specific checks.
            /// </summary>
            /// <param name="verificationLevel">The verification level.</param>
            /// <param name="fbw">The FWB.</param>
            /// <param name="safetyFileNode">The safety file node.</param>
            protected abstract VerificationResult VerifyFbSpecific(VerificationLevel verificationLevel, FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode);

            /// <summary>
            /// Check the offline published parameter.
            /// </summary>
            /// <param name="fbw">The fbw.</param>
            /// <param name="safetyFileNode">The safety file node.</param>
            /// <returns></returns>
            protected abstract VerificationResult VerifyEdmInPortsResetTime(FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode);

            /// <summary>
            /// Gets a value indicating whether target system safe address is in valid range.
            /// </summary>
            ///<value><c>true</c> if this instance is target system address in valid range; otherwise, <c>false</c>.</value>
            protected virtual bool IsTargetSystemSafeAddressInValidRange
            {
                get
                {
                    // The valid address range is 1..Max_FsoeAddress inclusive; zero is rejected.
                    return mTscHSafetyPLC.FsoeAddress <= mTscHSafetyPLC.Max_FsoeAddress
                            && mTscHSafetyPLC.FsoeAddress > 0;
                }
            }

            /// <summary>
            /// Check whether target system without dipswitch.
            /// </summary>
            /// <value>
            /// <c>true</c> if target system without dip switch; otherwise, <c>false</c>.
            /// </value>
            protected virtual bool IsTargetSystemWithoutDipSwitch
            {
                get
                {
                    return false;
                }
            }

            /// <summary>
            /// Clears this instance.
            /// </summary>
            public void Clear()
            {
                // Both lookups must be emptied between verification runs so entries from a
                // previous run are not counted again.
                if (mSdsDict != null)
                {
                    mSdsDict.Clear();
                }
                if (mChnDict != null)
                {
                    mChnDict.Clear();
                }
            }

            /// <summary>
            /// Adds the safety application error.
            /// </summary>
            /// <param name="errorDesc">The error desc.</param>
            /// <param name="safetyFileNode">The safety file node which contains the modelElements</param>
            /// <param name="modelElements">The model elements.</param>
            protected void AddSafetyApplicationError(string errorDesc, SafetyFileNode safetyFileNode, params ModelElement[] modelElements)
            {
                // Nothing is reported without model elements, since the error list entry needs at
                // least one element to point to.
                if (modelElements == null || modelElements.Length == 0)
                {
                    return;
                }
                const string subCategory = "singleTSGroupVerification";
                SALErrorListTask errorTask = new SALErrorListTask(errorDesc,
                                                                  TaskErrorCategory.Error, subCategory, safetyFileNode, modelElements);

                mSafetyProjectNode.ErrorListHandler.AddErrorTask(errorTask);
            }

            /// <summary>
            /// Adds the safety application warning.
            /// </summary>
            /// <param name="errorDesc">The error desc.</param>
            /// <param name="safetyFileNode">The safety file node which contains the modelElements</param>
            /// <param name="modelElements">The model elements.</param>
            protected void AddSafetyApplicationWarning(string errorDesc, SafetyFileNode safetyFileNode, params ModelElement[] modelElements)
            {
                if (modelElements == null || modelElements.Length == 0)
                {
                    return;
                }
                const string subCategory = "singleTSGroupVerification";
                SALErrorListTask errorTask = new SALErrorListTask(errorDesc,
                                                                  TaskErrorCategory.Warning, subCategory, safetyFileNode, modelElements);

                mSafetyProjectNode.ErrorListHandler.AddErrorTask(errorTask);
            }

            /// <summary>
            /// Adds the function block error.
            /// </summary>
            /// <param name="errorDesc">The error desc.</param>
            /// <param name="safetyFileNode">The safety file node which contains the modelElements</param>
            /// <param name="fbw">The FWB.</param>
            /// <param name="modelElements">The model element.</param>
            protected void AddFunctionBlockError(string errorDesc, SafetyFileNode safetyFileNode, FunctionBlockWrapper fbw, params ModelElement[] modelElements)
            {
                AddFunctionBlockError(errorDesc, "singleFBVerification", safetyFileNode, fbw, modelElements);
            }

            /// <summary>
            /// Adds the function block error.
            /// </summary>
            /// <param name="errorDesc">The error desc.</param>
            /// <param name="subCategory">The sub category.</param>
            /// <param name="safetyFileNode">The safety file node which contains the modelElements</param>
            /// <param name="fbw">The FWB.</param>
            /// <param name="modelElements">The model elements.</param>
            protected void AddFunctionBlockError(string errorDesc, string subCategory, SafetyFileNode safetyFileNode, FunctionBlockWrapper fbw, params ModelElement[] modelElements)
            {
                // An empty or null element list suppresses the error entirely, even though the
                // library branch does not use the elements.
                if (modelElements == null || modelElements.Length == 0)
                {
                    return;
                }

                SALErrorListTask errorTask = null;
                // When the function block comes from a user FB library and no file node was given,
                // the message is prefixed with the library name (or left empty when the library is
                // unknown) and pinned to the user function block's own application file instead of
                // the passed elements.
                if (fbw != null && fbw.UserFunctionBlock != null && !fbw.UserFunctionBlock.IsLibraryGuidEmpty && safetyFileNode == null)
                {
                    UserFbLibraryHandling.UserFbLibrary dependentLib = this.mSafetyProjectNode.UserFbLibraryHandler.GetUserFbLibraryById(fbw.UserFunctionBlock.LibraryGuid);

                    errorDesc = dependentLib == null ?
                        string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_AddFunctionBlockError_ErrorUserFBLibrary, ": " + errorDesc) :
                        string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_AddFunctionBlockError_ErrorUserFBLibrary, dependentLib.Name + ": " + errorDesc);

                    safetyFileNode = this.mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.UserFunctionBlock.Network.SafetyApplication);
                    errorTask = new SALErrorListTask(errorDesc,
                                                                  TaskErrorCategory.Error, subCategory, safetyFileNode, fbw.UserFunctionBlock);
                }
                else
                {
                    errorTask = new SALErrorListTask(errorDesc,
                                                                  TaskErrorCategory.Error, subCategory, safetyFileNode, modelElements);
                }

                mSafetyProjectNode.ErrorListHandler.AddErrorTask(errorTask);
            }

            /// <summary>
            /// Adds the function block multi setting error.
            /// </summary>
            /// <param name="errorDesc">The error description</param>
            /// <param name="safetyFileNode">The safety file node which contains the modelElements</param>
            /// <param name="fbw">The FWB.</param>
            /// <param name="modelElements">The model elements.</param>
            protected void AddFunctionBlockMultiSettingError(string errorDesc, SafetyFileNode safetyFileNode, FunctionBlockWrapper fbw, params ModelElement[] modelElements)
            {
                if (modelElements == null || modelElements.Length == 0)
                {
                    return;
                }

                // Outside a multi setting, or when more than one element is involved, the error
                // always goes to the plain function block path; only a single port can map to one
                // multi setting parameter entry.
                if (!mTsc.IsMultiSetting || modelElements.Length > 1)
                {
                    AddFunctionBlockError(errorDesc, safetyFileNode, fbw, modelElements);
                    return;
                }

                FunctionBlockPort fbp = modelElements[0] as FunctionBlockPort;

                MultiSetting ms = mSafetyProjectNode.MultiSettingHandler?.MultiSettingSaved;
                if (fbp != null && ms != null)
                {
                    // The matching multi setting project data is found by MultiSettingId here,
                    // while the warning variant matches by target system object id.
                    MsProjectData tsConfig = ms.ProjectDataList.FirstOrDefault(i => i.Id == mTscHSafetyPLC.MultiSettingId);

                    // Only when the saved multi setting holds a parameter for this exact port,
                    // function block and application is the error routed to the multi setting
                    // error list instead of the function block.
                    if (tsConfig != null && tsConfig.FbParameters().FirstOrDefault(i => i.PortId == fbp.Id && i.FbId == fbp.FbBase.Id && i.ApplicationId == fbp.SafetyApplication.Id) != null)
                    {
                        MultiSettingErrorListTask errorTask = new MultiSettingErrorListTask(errorDesc, TaskErrorCategory.Error, "singleFBVerification", this.mSafetyProjectNode, this.mTsc);
                        mSafetyProjectNode.ErrorListHandler.AddErrorTask(errorTask);
                        return;
                    }
                }

                // Ports without a multi setting parameter, and non-port elements, fall back to the
                // ordinary function block error.
                this.AddFunctionBlockError(errorDesc, safetyFileNode, fbw, modelElements);
            }

            /// <summary>
            /// Adds the function block warning.
            /// </summary>
            /// <param name="errorDesc">The error description</param>
            /// <param name="safetyFileNode">The safety file node which contains the modelElements</param>
            /// <param name="fbw">The FWB.</param>
            /// <param name="modelElements">The model elements.</param>
            protected void AddFunctionBlockWarning(string errorDesc, SafetyFileNode safetyFileNode, FunctionBlockWrapper fbw, params ModelElement[] modelElements)
            {
                AddFunctionBlockWarning(errorDesc, "singleFBVerification", safetyFileNode, fbw, modelElements);
            }

            /// <summary>
            /// Adds the function block warning.
            /// </summary>
            /// <param name="errorDesc">The error description</param>
            /// <param name="subCategory">The sub category.</param>
            /// <param name="safetyFileNode">The safety file node which contains the modelElements</param>
            /// <param name="fbw">The FWB.</param>
            /// <param name="modelElements">The model elements.</param>
            protected void AddFunctionBlockWarning(string errorDesc, string subCategory, SafetyFileNode safetyFileNode, FunctionBlockWrapper fbw, params ModelElement[] modelElements)
            {
                if (modelElements == null || modelElements.Length == 0)
                {
                    return;
                }

                SALErrorListTask errorTask = null;
                // Same library redirection as for errors: the warning is reported against the user
                // function block in its own application file.
                if (fbw != null && fbw.UserFunctionBlock != null && !fbw.UserFunctionBlock.IsLibraryGuidEmpty && safetyFileNode == null)
                {
                    UserFbLibraryHandling.UserFbLibrary dependentLib = this.mSafetyProjectNode.UserFbLibraryHandler.GetUserFbLibraryById(fbw.UserFunctionBlock.LibraryGuid);

                    errorDesc = dependentLib == null ?
                        string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_AddFunctionBlockError_WarningUserFBLibrary, ": " + errorDesc) :
                        string.Format(ErrorLists.TargetSystemConfigHSafetyPLC_AddFunctionBlockError_WarningUserFBLibrary, dependentLib.Name + ": " + errorDesc);

                    safetyFileNode = this.mTscHSafetyPLC.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.UserFunctionBlock.Network.SafetyApplication);
                    errorTask = new SALErrorListTask(errorDesc,
                                                                  TaskErrorCategory.Warning, subCategory, safetyFileNode, fbw.UserFunctionBlock);
                }
                else
                {
                    errorTask = new SALErrorListTask(errorDesc,
                                                                  TaskErrorCategory.Warning, subCategory, safetyFileNode, modelElements);
                }

                mSafetyProjectNode.ErrorListHandler.AddErrorTask(errorTask);
            }

            /// <summary>
            /// Adds the function block multi setting warning.
            /// </summary>
            /// <param name="errorDesc">The error description.</param>
            /// <param name="safetyFileNode">The safety file node which contains the modelElements</param>
            /// <param name="fbw">The FWB.</param>
            /// <param name="modelElements">The model elements.</param>
            protected void AddFunctionBlockMultiSettingWarning(string errorDesc, SafetyFileNode safetyFileNode, FunctionBlockWrapper fbw, params ModelElement[] modelElements)
            {
                if (modelElements == null || modelElements.Length == 0)
                {
                    return;
                }

                // Same routing rule as the multi setting error: only a single element within a
                // multi setting can be redirected.
                if (!mTsc.IsMultiSetting || modelElements.Length > 1)
                {
                    AddFunctionBlockWarning(errorDesc, safetyFileNode, fbw, modelElements);
                    return;
                }

                // Only parameter ports are considered here, unlike the error variant, which looks
                // at function block ports.
                ParameterPort pp = modelElements[0] as ParameterPort;

                MultiSetting ms = mSafetyProjectNode.MultiSettingHandler?.MultiSettingSaved;
                if (pp != null && ms != null)
                {
                    MsProjectData tsConfig = ms.ProjectDataList.FirstOrDefault(i => i.TargetSystem.ObjectId == this.mTscHSafetyPLC.TargetSystemObjectId);

                    if (tsConfig != null && tsConfig.FbParameters().FirstOrDefault(i => i.PortId == pp.Id && i.FbId == pp.FbBase.Id && i.ApplicationId == pp.SafetyApplication.Id) != null)
                    {
                        // A matching parameter is reported with TaskErrorCategory.Warning, and
                        // against the multi setting rather than the element.
                        MultiSettingErrorListTask errorTask = new MultiSettingErrorListTask(errorDesc, TaskErrorCategory.Warning, "singleFBVerification", this.mSafetyProjectNode, this.mTsc);
                        mSafetyProjectNode.ErrorListHandler.AddErrorTask(errorTask);
                        return;
                    }
                }

                // Non-matching cases fall back to an ordinary function block warning.
                this.AddFunctionBlockWarning(errorDesc, safetyFileNode, fbw, modelElements);
            }

            /// <summary>
            /// Determines whether [is port connected].
            /// </summary>
            /// <param name="port">The port.</param>
            public bool IsPortConnected(FunctionBlockPort port)
            {
                return port.IsConnected;
            }

            /// <summary>
            /// Determines whether [is port connected] [the specified port].
            /// </summary>
            /// <param name="port">The port.</param>
            /// <param name="fbw">The FBW.</param>
            public bool IsPortConnected(FunctionBlockPort port, FunctionBlockWrapper fbw)
            {
                if (fbw != null)
                {
                    //for User FB, need to consider whether its access variable is connected
                    if (fbw.UserFunctionBlock != null && port is OutPort)
                    {
                        bool hasFbPort = port.IsConnectedToLocalGroupFbPort(mGlobalVariableReferenceResolver);
                        if (hasFbPort)
                            return true;
                    }
                    // With a wrapper, the port counts as connected if any port the wrapper maps it
                    // to is connected.
                    foreach (FunctionBlockPort fbPPort in fbw.FunctionBlockPorts(port))
                    {
                        if (fbPPort.IsConnected)
                        {
                            return true;
                        }
                    }
                    return false;
                }
                // Without a wrapper only the port's own connection state is used.
                return port.IsConnected;
            }

            /// <summary>
            /// Determines whether [is port connected to local group FB ports] [the specified port].
            /// </summary>
            /// <param name="port">The port.</param>
            public bool IsPortConnectedToLocalGroupFbPorts(FunctionBlockPort port)
            {
                //This contains SafetyLink port connections to FBs in the same SafetyApplication, or links to local FBs
                return port.IsConnectedToLocalGroupFbPort(mGlobalVariableReferenceResolver);
            }

            /// <summary>
            /// Determines whether [is port connected to other group FB ports] [the specified port].
            /// </summary>
            /// <param name="port">The port.</param>
            public bool IsPortConnectedToOtherGroupFbPorts(FunctionBlockPort port)
            {
                //This contains SafetyLink port connections to FBs in a network outside the SafetyApplication, or links to FBs within other SafetyApplications
                return port.IsConnectedToOtherGroupFbPort(mGlobalVariableReferenceResolver);
            }

            /// <summary>
            /// Determines whether [is port connected to any group FB ports] [the specified port].
            /// </summary>
            /// <param name="port">The port.</param>
            /// <param name="fbw">The FBW.</param>
            public bool IsPortConnectedToAnyGroupFbPorts(FunctionBlockPort port, FunctionBlockWrapper fbw)
            {
                if (fbw != null)
                {
                    foreach (FunctionBlockPort fbPPort in fbw.FunctionBlockPorts(port))
                    {
                        // Any mapped port linked to a function block in the same or another group
                        // is enough.
                        if (IsPortConnectedToLocalGroupFbPorts(fbPPort) || IsPortConnectedToOtherGroupFbPorts(fbPPort))
                        {
                            return true;
                        }
                    }
                    return false;
                }
                else
                {
                    //This contains SafetyLink port and local connections
                    return IsPortConnectedToLocalGroupFbPorts(port) || IsPortConnectedToOtherGroupFbPorts(port);
                }
            }

            /// <summary>
            /// Determines whether [is port connected to I alias device I o] [the specified port].
            /// </summary>
            /// <param name="port">The port.</param>
            /// <param name="fbw">The FBW.</param>
            public bool IsPortConnectedToIAliasDeviceIO(FunctionBlockPort port, FunctionBlockWrapper fbw)
            {
                if (fbw != null)
                {
                    foreach (FunctionBlockPort fbPPort in fbw.FunctionBlockPorts(port))
                    {
                        if (fbPPort.IsConnectedToIAliasDeviceIO(mGlobalVariableReferenceResolver))
                        {
                            return true;
                        }
                    }
                    return false;
                }
                else
                {
                    return port.IsConnectedToIAliasDeviceIO(mGlobalVariableReferenceResolver);
                }
            }

            /// <summary>
            /// Determines whether [is port connected to local group port] [the specified port].
            /// </summary>
            /// <param name="port">The port.</param>
            public bool IsPortConnectedToLocalGroupPort(FunctionBlockPort port)
            {
                return port.IsConnectedToLocalGroupPort(mGlobalVariableReferenceResolver);
            }

            /// <summary>
            /// Determines whether [is port connected to other group port] [the specified port].
            /// </summary>
            /// <param name="port">The port.</param>
            public bool IsPortConnectedToOtherGroupPort(FunctionBlockPort port)
            {
                return port.IsConnectedToOtherGroupPort(mGlobalVariableReferenceResolver);
            }

            /// <summary>
            /// Determines whether [is port connected to any group port] [the specified port].
            /// </summary>
            /// <param name="port">The port.</param>
            public bool IsPortConnectedToAnyGroupPort(FunctionBlockPort port)
            {
                return IsPortConnectedToLocalGroupPort(port) || IsPortConnectedToOtherGroupPort(port);
            }

            /// <summary>
            /// Determines whether [is port connected to other group] [the specified port].
            /// </summary>
            /// <param name="port">The port.</param>
            /// <param name="fbw">The FBW.</param>
            public bool IsPortConnectedToOtherGroup(FunctionBlockPort port, FunctionBlockWrapper fbw)
            {
                if (fbw != null)
                {
                    foreach (FunctionBlockPort fbPPort in fbw.FunctionBlockPorts(port))
                    {
                        // Any mapped port reaching another group, either via a function block port
                        // or a plain group port, makes the result true.
                        if (IsPortConnectedToOtherGroupFbPorts(fbPPort) || IsPortConnectedToOtherGroupPort(fbPPort))
                        {
                            return true;
                        }
                    }
                    return false;
                }
                else
                {
                    //This contains SafetyLink port and (local)aliasDeviceIO connections
                    return IsPortConnectedToOtherGroupFbPorts(port) || IsPortConnectedToOtherGroupPort(port);
                }
            }

            /// <summary>
            /// Determines whether [is in port first channel of group active] [the specified first channel].
            /// </summary>
            /// <param name="firstChannel">The first channel.</param>
            public bool IsInPortFirstChannelOfGroupActive(InPort firstChannel)
            {
                // A channel interface that is null or not a string is treated as inactive.
                String channelInterface = firstChannel.ChannelInterface as String;
                if (channelInterface == null)
                {
                    return false;
                }
                // The first channel is active when channel 1 alone, both single channels, or the
                // two-channel mode is set.
                if ((channelInterface == Resources.SA_FB_Port_Status_Single_Channel_Activated) || (channelInterface == Resources.SA_FB_Port_Status_Single_Channel_Both_Activated) || (channelInterface == Resources.SA_FB_Port_Status_Two_Channel))
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Determines whether [is in port second channel of group active] [the specified first channel].
            /// </summary>
            /// <param name="firstChannel">The first channel.</param>
            public bool IsInPortSecondChannelOfGroupActive(InPort firstChannel)
            {
                String channelInterface = firstChannel.ChannelInterface as String;
                if (channelInterface == null)
                {
                    return false;
                }
                // The second channel is active when channel 2 alone, both single channels, or the
                // two-channel mode is set.
                if ((channelInterface == Resources.SA_FB_Port_Status_Single_Channel2_Activated) || (channelInterface == Resources.SA_FB_Port_Status_Single_Channel_Both_Activated) || (channelInterface == Resources.SA_FB_Port_Status_Two_Channel))
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Determines whether [is in port standalone active] [the specified port].
            /// </summary>
            /// <param name="port">The port.</param>
            public bool IsInPortStandaloneActive(InPort port)
            {
                String channelInterface = port.ChannelInterface as String;
                if (channelInterface == null)
                {
                    return false;
                }
                // A standalone port compares against the literal "Activated" rather than a
                // resource string, so a localized status text would not match.
                if (channelInterface == "Activated")
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Check the connection path of FB port.
            /// </summary>
            /// <param name="functionBlock">The FB.</param>
            /// <param name="port">The port.</param>
            /// <param name="inPortLinkDataTypeMisMatch">Being linked <see cref="InPort"/> List</param>
            /// <param name="groupName">Group name.</param>
            /// <param name="safetyFileNode">Safety file node.</param>
            /// <returns>Value indicating whether the path is valid. (true = valid).</returns>
            [Obsolete("This method is not needed anymore. It has to be replaced with methods to verify 'Variable', 'GlobalReferenceLink' and 'LocalReferenceLink' instances.", true)]
            protected bool IsValidConnectionPath(FunctionBlock functionBlock, FunctionBlockPort port, List<InPort> inPortLinkDataTypeMisMatch, string groupName, SafetyFileNode safetyFileNode)
            {
                // Marked obsolete with error set, so any call fails to compile; the body is never
                // reached.
                return true;
            }
        }
    }
}
