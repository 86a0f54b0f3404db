/*
 * Defines the shared base for a safety PLC's publisher, which builds binary data sets and
 * downloads them over the outer configuration's ADS communicator, and for its online view, which
 * caches project data for display. Derived classes supply the data set layouts, while the
 * publisher supplies common helpers: fixed-size user name, password hash and serial number fields,
 * I/O offset tables for alias devices, and the mapping of a user FB's meta output port to the
 * flattened function block it stands for. Both nested classes rely on the project node passed at
 * construction. The online view creates its state converter and data wrapper factory lazily
 * through abstract factory methods.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using System.Collections;
using System.Linq.Expressions;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using EnvDTE;
using Microsoft.CSharp;
using System.Security.Cryptography;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.MultiSettingHandling;
using System.Security.Cryptography.X509Certificates;
using System.Drawing.Drawing2D;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.UserFbHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
#endregion

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class TargetSystemConfigHSafetyPLC : TargetSystemConfig
    {
        public abstract partial class PublisherHSafetyPLC
        {
            /// <summary>
            /// Encodes how the given safety alias device is connected as a single byte, in a layout
            /// defined by the derived publisher.
            /// </summary>
            public abstract byte ConnectionTypeInByte(SafetyAliasDevice sad);

            /// <summary>
            /// Builds the data set for a user administration action; userNameToDelete is passed
            /// alongside userInfo so that one builder can cover both adding and deleting users.
            /// </summary>
            public abstract byte[] BuildSafeUserDataSet(int newUserCount, UserInfo userInfo, UserAdministrationActions userAdminActions, string userNameToDelete);

            public abstract byte[] BuildLoginDataSet();

            public abstract byte[] BuildLoginDataSet(string loginUserName, string loginPass, string loginSerial);

            public abstract byte[] BuildLogoutDataSet();

            public abstract byte[] BuildDeletionDataSet();

            /// <summary>
            /// When skipDownloadSpecificInfos is true, derived builders may leave out
            /// download-related content; PublishClearingDataSet always passes false.
            /// </summary>
            public abstract byte[] BuildClearingDataSet(bool skipDownloadSpecificInfos = false);

            public abstract void BuildCfgDataSets();

            public abstract int PublishLogoutDataSet();

            /// <summary>
            /// Project node used for alias device directories and user FB models; the offset and
            /// port resolution methods below dereference it, so they need a publisher built with a
            /// non-null node.
            /// </summary>
            protected SafetyProjectNode mSafetyProjectNode;
            /// <summary>
            /// Outer configuration providing the encoder, the ADS communicator, the device
            /// addresses and the application language used below.
            /// </summary>
            private TargetSystemConfigHSafetyPLC mTscHSafetyPLC;

            internal IDictionary<AliasDevice, AliasOffsets> mAliasOffsetsDictInput;
            internal IDictionary<AliasDevice, AliasOffsets> mAliasOffsetsDictOutput;
            
            protected IGlobalVariableReferenceResolver mGlobalVariableReferenceResolver;
            protected IFbPortUsageResolver mFbPortUsageResolver;
            protected IGlobalRefLinkResolver mGlobalReferenceLinkResolver;
            protected IAliasDeviceIoUsageResolver mIoUsageResolver;
            protected IAliasDeviceIoResolver mIoResolver;

            /// <summary>
            /// Checksum of the most recent clearing data set; it stays null until a derived class
            /// sets it.
            /// </summary>
            public ushort? LastClearingDatasetCrcChecksum { get; protected set; }

            #region Construction + Init

            public PublisherHSafetyPLC(SafetyProjectNode spn, TargetSystemConfigHSafetyPLC tscHSafetyPLC)
            {
                mSafetyProjectNode = spn;

                mTscHSafetyPLC = tscHSafetyPLC;

                mAliasOffsetsDictInput = new Dictionary<AliasDevice, AliasOffsets>();
                mAliasOffsetsDictOutput = new Dictionary<AliasDevice, AliasOffsets>();

                // Without a project node the resolvers are never created and stay null.
                if (spn != null)
                {
                    mGlobalVariableReferenceResolver = new GlobalVariableReferenceResolver(mSafetyProjectNode);
                    mFbPortUsageResolver = new FbPortUsageResolver(mSafetyProjectNode);
                    mGlobalReferenceLinkResolver = new GlobalRefLinkResolver(mSafetyProjectNode);
                    mIoUsageResolver = new AliasDeviceIoUsageResolver(mSafetyProjectNode);
                    mIoResolver = new AliasDeviceIoUsageResolver(mSafetyProjectNode);
                }
            }

            #endregion


            #region Build Data Sets

            /// <summary>
            /// Copies the encoded name into a zero-filled buffer of byteCount bytes, so shorter
            /// names are padded with zeros; the encoded name must not be longer than byteCount, or
            /// the copy loop runs past the buffer.
            /// </summary>
            protected byte[] GetUserNameBytes(string userName, int byteCount) 
            {
                byte[] buffer = new byte[byteCount];

                byte[] userNameBytes = mTscHSafetyPLC.mASCIIEnc.GetBytes(userName);
                for (int i = 0; i < userNameBytes.Length; i++)
                {
                    buffer[i] = userNameBytes[i];
                }
                return buffer;
            }

            /// <summary>
            /// Returns the MD5 digest of the encoded password, which is always 16 bytes long.
            /// </summary>
            protected byte[] GetPasswordHashBytes(string pass, int byteCount)
            {
                MD5CryptoServiceProvider md5Service = new MD5CryptoServiceProvider();
                byte[] passwordBytes = mTscHSafetyPLC.mASCIIEnc.GetBytes(pass);
                return md5Service.ComputeHash(passwordBytes);
            }

            /// <summary>
            /// Parses the serial number as a 32-bit integer and copies its first byteCount bytes in
            /// BitConverter's platform byte order. For example, "258" on a little-endian machine
            /// with byteCount 2 gives 0x02, 0x01. byteCount must be at most 4, and a non-numeric
            /// string makes Convert.ToInt32 throw.
            /// </summary>
            protected byte[] GetSerialNumberBytes(string serialNumber, int byteCount)
            {
                byte[] buffer = new byte[byteCount];
                Array.Copy(BitConverter.GetBytes(Convert.ToInt32(serialNumber)), 0, buffer, 0, byteCount);
                return buffer;
            }

            /// <summary>
            /// Seeds the order of execution with the destination FB's offset for the user FB that
            /// owns the port, then resolves the port; the resulting order is discarded.
            /// </summary>
            protected FunctionBlockWrapper CalculateConnectedOriginalPortFromUserFbDef(ref OutPort connectedPort, SafetyApplication groupAppl, FunctionBlockWrapper dstfbw)
            {
                int tempOrder = dstfbw.GetOrderOfExectutionToSpecifcUserFb(connectedPort.SafetyApplication.UserFbId);
                return CalculateConnectedOriginalPort(ref connectedPort, ref tempOrder, groupAppl);
            }

            /// <summary>
            /// Same as the overload above, but hands the accumulated order back to the caller.
            /// Before resolving, a meta port whose user FB has no library GUID takes the
            /// destination FB's library GUID when the destination comes from a library. This writes
            /// into the port's safety application, which changes the model itself.
            /// </summary>
            protected internal FunctionBlockWrapper CalculateConnectedOriginalPortFromUserFbDef(ref OutPort connectedPort, ref int orderOfExecution, SafetyApplication groupAppl, FunctionBlockWrapper dstfbw)
            {
                orderOfExecution = dstfbw.GetOrderOfExectutionToSpecifcUserFb(connectedPort.SafetyApplication.UserFbId);

                if (connectedPort.IsMetaPort == true && 
                     connectedPort.UserFunctionBlock.IsLibraryGuidEmpty == true && dstfbw.UserFunctionBlock.IsFromLibrary == true)
                {
                    connectedPort.SafetyApplication.LibraryGuid = dstfbw.UserFunctionBlock.LibraryGuid;
                }
                return CalculateConnectedOriginalPort(ref connectedPort, ref orderOfExecution, groupAppl);
            }
            /// <summary>
            /// Resolves a port starting from order 0, for ports that are not reached through a user
            /// FB definition.
            /// </summary>
            protected FunctionBlockWrapper CalculateConnectedOriginalPort(ref OutPort connectedPort, SafetyApplication groupAppl)
            {
                int tempOrder = 0;
                return CalculateConnectedOriginalPort(ref connectedPort, ref tempOrder, groupAppl);
            }


            /// <summary>
            /// Walks from a connected output port down to the plain FB port that really drives it
            /// and returns that FB's wrapper in the group application, or null when no model or
            /// port is found. Each meta port level adds its user FB's order minus one, and the
            /// final plain port adds its own order. For example, a user FB at order 3 whose inner
            /// driving FB is at order 2 gives 0 + (3 - 1) + 2 = 4, so the fourth flattened FB is
            /// returned. connectedPort is rewritten to the innermost port.
            /// </summary>
            protected internal FunctionBlockWrapper CalculateConnectedOriginalPort(ref OutPort connectedPort, ref int orderOfExecution, SafetyApplication groupAppl)
            {
                FunctionBlockWrapper ret = null;
                if (connectedPort.IsMetaPort == true)
                {
                    Guid libGuid = connectedPort.UserFunctionBlock.LibraryGuid;
                    // A user FB with no library GUID of its own can still belong to a library
                    // through its network's safety application, so that GUID is used as a
                    // fallback.
                    if (libGuid == Guid.Empty && connectedPort.UserFunctionBlock.Network.SafetyApplication.LibraryGuid != Guid.Empty)
                    {
                        libGuid = connectedPort.UserFunctionBlock.Network.SafetyApplication.LibraryGuid;
                    }

                    // Any library GUID found moves resolution to the overload that loads the user
                    // FB model from that library.
                    if (libGuid != Guid.Empty)
                    {
                        return CalculateConnectedOriginalPort(ref connectedPort, ref orderOfExecution, groupAppl, libGuid);
                    }
                    orderOfExecution += ((int)connectedPort.UserFunctionBlock.OrderOfExecution - 1);
                    //get the Userfb and get the metaoutport
                    SafetyApplication sappAppl = mSafetyProjectNode.UserFbHandler.GetModel(connectedPort.UserFunctionBlock);
                    if (sappAppl == null)
                    {
                        return ret;
                    }

                    Guid schemId = ((MetaOutPort)connectedPort).SchematicVarId;
                    // The meta port's schematic variable identifies the inner output; the FB port
                    // behind the variable's first source usage is taken as the port that drives
                    // it.
                    connectedPort = (sappAppl.Variables.FirstOrDefault<Variable>(i => i.Id == schemId).SourceUsages.Usages[0] as FbPortUsage).FunctionBlockPort as OutPort;
                    if (connectedPort == null)
                    {
                        return ret;
                    }

                    UserFunctionBlock ufb = connectedPort.FbBase as UserFunctionBlock;
                    // When the inner port belongs to a user FB from a different library, recursion
                    // continues with that library's GUID so nested models load from the right
                    // place.
                    if ((ufb != null) && (ufb.LibraryGuid != Guid.Empty) && (ufb.LibraryGuid != libGuid))
                    {
                        libGuid = ufb.LibraryGuid;
                    }
                    ret = CalculateConnectedOriginalPort(ref connectedPort, ref orderOfExecution, groupAppl, libGuid);
                }
                else
                {
                    orderOfExecution += (int)connectedPort.FbBase.OrderOfExecution;
                    int tmpOrder = orderOfExecution;

                    // The loop variable is copied into a local because orderOfExecution is a ref
                    // parameter and so cannot be captured by the lambda.
                    ret = mTscHSafetyPLC.ApplicationLanguage.GetAllFunctionBlocksFromSafetyApp(groupAppl).FirstOrDefault(i => i.OrderOfExecution == tmpOrder);
                }
                return ret;
            }

            /// <summary>
            /// Library-aware form of the walk above: the same order arithmetic and recursion, but
            /// user FB models are loaded with the given library GUID.
            /// </summary>
            private FunctionBlockWrapper CalculateConnectedOriginalPort(ref OutPort connectedPort, ref int orderOfExecution, SafetyApplication groupAppl, Guid libGuid)
            {
                FunctionBlockWrapper ret = null;
                if (connectedPort.IsMetaPort == true)
                {
                    orderOfExecution += ((int)connectedPort.UserFunctionBlock.OrderOfExecution - 1);
                    //get the Userfb and get the metaoutport
                    SafetyApplication sappAppl = mSafetyProjectNode.UserFbHandler.GetModel(connectedPort.UserFunctionBlock, libGuid);
                    if (sappAppl == null)
                    {
                        return ret;
                    }

                    Guid schemId = ((MetaOutPort)connectedPort).SchematicVarId;
                    connectedPort = (sappAppl.Variables.FirstOrDefault<Variable>(i => i.Id == schemId).SourceUsages.Usages[0] as FbPortUsage).FunctionBlockPort as OutPort;
                    if (connectedPort == null)
                    {
                        return ret;
                    }

                    UserFunctionBlock ufb = connectedPort.FbBase as UserFunctionBlock;
                    if ((ufb != null) && (ufb.LibraryGuid != Guid.Empty) && (ufb.LibraryGuid != libGuid))
                    {
                        libGuid = ufb.LibraryGuid;
                    }
                    ret = CalculateConnectedOriginalPort(ref connectedPort, ref orderOfExecution, groupAppl, libGuid);
                }
                else
                {
                    orderOfExecution += (int)connectedPort.FbBase.OrderOfExecution;
                    int tmpOrder = orderOfExecution;

                    ret = mTscHSafetyPLC.ApplicationLanguage.GetAllFunctionBlocksFromSafetyApp(groupAppl).FirstOrDefault(i => i.OrderOfExecution == tmpOrder);
                }
                return ret;
            }

            internal Dictionary<AliasDevice, AliasOffsets> GetAliasOffsetsOutput()
            {
                return GetAliasOffsets(IoDirection.Out);
            }

            internal Dictionary<AliasDevice, AliasOffsets> GetAliasOffsetsInput()
            {
                return GetAliasOffsets(IoDirection.In);
            }
            /// <summary>
            /// Returns a new table with one entry for each alias device; the instance dictionaries
            /// are not filled here. Adding a device that appears twice in the directory would make
            /// Dictionary.Add throw. Safe offsets count bytes, while standard offsets count bits.
            /// </summary>
            internal virtual Dictionary<AliasDevice, AliasOffsets> GetAliasOffsets(IoDirection direction)
            {
                Dictionary<AliasDevice, AliasOffsets> allAliasOffsets = new Dictionary<AliasDevice, AliasOffsets>();

                foreach (AliasDevice ad in mSafetyProjectNode.AliasDeviceDirectory.AliasDevices)
                {
                    allAliasOffsets.Add(ad, new AliasOffsets(ad));
                }

                // Each safe device takes a whole number of bytes: a 1-bit device uses 1 byte and a
                // 12-bit device uses (12 + 7) / 8 = 2 bytes. A device whose bit size cannot be
                // determined still gets an offset, but the offset does not advance.
                uint currentOffset = 0;
                foreach (SafetyAliasDevice safeAliasDev in mSafetyProjectNode.AliasDeviceDirectory.SafetyAliasDevices)
                {
                    // offsets
                    if (allAliasOffsets.ContainsKey(safeAliasDev))
                    {
                        allAliasOffsets[safeAliasDev].SafeOffset = currentOffset;
                    }

                    // bit size
                    DataTypeConversionTarget conversionTarget = (direction == IoDirection.Out) ? DataTypeConversionTarget.SafetyAddressOut : DataTypeConversionTarget.SafetyAddressIn;
                    if (safeAliasDev.DataType.CanGetBitSize(conversionTarget) == true)
                    {
                        uint aliasBitSize = safeAliasDev.DataType.GetBitSize(conversionTarget);
                        currentOffset += (aliasBitSize + 7) / 8;
                    }
                }

                // Standard devices are laid out in their own space, which starts again at zero.
                currentOffset = 0;
                foreach (StandardAliasDevice standardAliasDev in mSafetyProjectNode.AliasDeviceDirectory.StandardAliasDevices)
                {
                    //offsets
                    if (allAliasOffsets.ContainsKey(standardAliasDev))
                    {
                        allAliasOffsets[standardAliasDev].StandardOffset = currentOffset;
                    }

                    //bit size
                    DataTypeConversionTarget conversionTarget = (direction == IoDirection.Out) ? DataTypeConversionTarget.TcOut : DataTypeConversionTarget.TcIn;
                    if (standardAliasDev.DataType.CanGetBitSize(conversionTarget) == true)
                    {
                        uint aliasBitSize = standardAliasDev.DataType.GetBitSize(conversionTarget);
                        // Only 8, 16 and 32-bit types are moved to a byte boundary; other sizes,
                        // such as single bits, are packed right after the previous device.
                        switch (aliasBitSize)
                        {
                            case 8:
                            case 16:
                            case 32:
                            {
                                // byte align
                                if ((currentOffset % 8) > 0)
                                {
                                    // Rounds up to the next multiple of 8 bits. For example, after
                                    // a 1-bit device at offset 0 the offset is 1, so a following
                                    // 16-bit device is moved to 8 and the next offset becomes 24.
                                    currentOffset = (currentOffset + 7) & ~7u;
                                }
                                break;
                            }
                        }
                        currentOffset += aliasBitSize;
                    }
                }

                return allAliasOffsets;
            }


            /// <summary>
            /// Offsets of one alias device; a field stays null for any layout the device was not
            /// placed in.
            /// </summary>
            internal class AliasOffsets
            {
                public AliasOffsets(AliasDevice aliasDevice)
                {
                    AliasDevice = aliasDevice;
                }
                public AliasDevice AliasDevice { get; private set; }
                public uint? SafeOffset;
                public uint? LocalSafeOffset;
                public uint? StandardOffset;
            }

            /// <summary>
            /// Builds the login data set with the current credentials and downloads it to the safe
            /// login request address, returning the communicator's result unchanged.
            /// </summary>
            public virtual int PublishLoginDataSet()
            {
                return mTscHSafetyPLC.AdsCommunicator.DownloadDataSet(BuildLoginDataSet(), mTscHSafetyPLC.SafeLoginRequest_DeviceAddress, 1);
            }

            public virtual int PublishDeletionDataSet()
            {
                return mTscHSafetyPLC.AdsCommunicator.DownloadDataSet(BuildDeletionDataSet(), mTscHSafetyPLC.DeletionDataSet_DeviceAddress, 11);
            }

            /// <summary>
            /// Always builds the full clearing data set, without skipping download-specific
            /// information, before downloading it.
            /// </summary>
            public int PublishClearingDataSet()
            {
                return mTscHSafetyPLC.AdsCommunicator.DownloadDataSet(BuildClearingDataSet(false), mTscHSafetyPLC.ClearingDataSet_DeviceAddress, 1);
            }

            #endregion
        }

        public abstract partial class OnlineViewHSafetyPLC : TargetSystemConfig.OnlineViewSafetyPLC
        {
            private System.Threading.Thread mUpdateThread;
            /// <summary>
            /// Token source for cancelling work on the update thread.
            /// </summary>
            private CancellationTokenSource mCancelUpdateThreadToken;
            /// <summary>
            /// Context captured so that updates can be posted back to the thread that owns the
            /// view.
            /// </summary>
            private SynchronizationContext mSynchronizationContext;
            private Action<bool> mSetInOnlineViewActivatedAction;

            private IGroupStateToTextConverter mGroupStateToTextConverter;
            private IFbOnlineDataWrapperFactory mFbOnlineDataWrapperFactory;
            private GlobalVariableListOnlineUpdateHelper mGvlOnlineViewUpdater;
            /// <summary>
            /// Default interval between online updates.
            /// </summary>
            private int mUpdateInterval = 500;

            #region Construction + Init

            /// <summary>
            /// Creates all caches empty, so collection code can fill them without checking for
            /// null.
            /// </summary>
            public OnlineViewHSafetyPLC(SafetyProjectNode spn) : base(spn)
            {
                mGvlOnlineViewUpdater = new GlobalVariableListOnlineUpdateHelper(this);

                mUserFbHierarchy = new List<UserFbHierarchy>();
                mAllSafetyAliasDevices = new List<SafetyAliasDevice>();
                mAllGroupSafetyApplications = new List<SafetyApplication>();
                mAllGroupSafetyApplicationsUrl = new List<string>();

                mDictSappAndFbws = new Dictionary<ushort, List<FunctionBlockWrapper>>();
                // Keyed by an integer, each entry pairs a list of four-part connection tuples with
                // the FB wrappers that belong to that key.
                mDictPrecGroupsConnsAndFbs = new Dictionary<int, Tuple<List<Tuple<string, int, int, string>>, List<FunctionBlockWrapper>>>();
                mAllFbws = new List<FunctionBlockWrapper>();
                mMsFbParameterList = new List<MsFbParameter>();
            }

            protected abstract IGroupStateToTextConverter CreateGroupStateToTextConverter();

            protected abstract IFbOnlineDataWrapperFactory CreateFbOnlineDataWrapperFactory();

            /// <summary>
            /// Creates the converter on first access through the derived class's factory method and
            /// reuses it afterwards.
            /// </summary>
            protected IGroupStateToTextConverter GroupStateToTextConverter
            {
                get
                {
                    if (mGroupStateToTextConverter == null)
                    {
                        mGroupStateToTextConverter = CreateGroupStateToTextConverter();
                    }
                    return mGroupStateToTextConverter;
                }
            }

            /// <summary>
            /// Created on first access in the same way as the converter and then kept.
            /// </summary>
            protected IFbOnlineDataWrapperFactory FbOnlineDataWrapperFactory
            {
                get
                {
                    if (mFbOnlineDataWrapperFactory == null)
                    {
                        mFbOnlineDataWrapperFactory = CreateFbOnlineDataWrapperFactory();
                    }
                    return mFbOnlineDataWrapperFactory;
                }
            }

            #region collect data

            protected List<FunctionBlockWrapper> mAllFbws;
            protected List<SafetyApplication> mAllGroupSafetyApplications;
            protected List<string> mAllGroupSafetyApplicationsUrl;
            protected List<UserFbHierarchy> mUserFbHierarchy;
            protected List<SafetyAliasDevice> mAllSafetyAliasDevices;

            protected IDictionary<ushort, List<FunctionBlockWrapper>> mDictSappAndFbws;
            protected Dictionary<int, Tuple<List<Tuple<string, int, int, string>>, List<FunctionBlockWrapper>>> mDictPrecGroupsConnsAndFbs;
            List<MsFbParameter> mMsFbParameterList;

            /// <summary>
            /// Returns the live cached list itself, not a copy, so callers see later changes to it.
            /// </summary>
            internal List<SafetyAliasDevice> CachedSafeyAliasDevices
            {
                get
                {
                    return mAllSafetyAliasDevices;
                }
            }


            protected abstract GroupPortOnlineViewValues GetGroupPortOnlineViewValues(GroupOnlineData groupOnlineData);

            #endregion

            #region onlineview data helper

            /// <summary>
            /// The derived view decodes the FB's online data into a state text and the four state
            /// flags.
            /// </summary>
            protected abstract void UpdateFbStateOnlineData(FBOnlineData fbData, FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock fbIntern, out string state, out bool isInError, out bool isInRun, out bool isInSafe, out bool isInStart);

            #endregion

            #endregion
        }
    }
}
