using System;
using System.Xml;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

using TCatSysManagerLib;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using static Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.StandardAliasDevice;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;

using Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser.Base;
using TwinSafeResources = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        #region Fields for Access Rights
        private AccessRightsPageView mAccessRightsPageView;
        private AccessRightsPageViewModel mAccessRightsPageViewModel;

        private CustomizeGroupsView mCustomizeGroupsView;
        private CustomizeGroupsViewModel mCustomizeGroupsViewModel;
        private ObservableCollection<CustomizeGroups> mCustomzeGroupsOnlineCollection;

        private PublishBackupRestoreSlaveCrcPageView mPublishBackupRestoreSlaveCrcPageView;
        private PublishBackupRestoreSlaveCrcPageViewModel mPublishBackupRestoreSlaveCrcPageViewModel;
        #endregion

        #region Constants

        //Name of Project Data that is listed in XML-File
        public const string SAFELOGIC_DATA = "Safe Logic Data";
        private const string SAFELOGIC_MAPIING_DATA = "Safe Logic and Mapping Data";
        private const string SAFELOGIC_MAPPING_PARAMETER_DATA = "Safe Logic, Mapping and Parameter Data";
        public const string PARAMETER_DATA = "Parameter Data";
        public const string MAPPING_DATA = "Mapping Data";
        private const string MAPPING_INFO_DATA = "Mapping and Info Data";
        private const string MAPPING_PARAMETER_DATA = "Mapping and Parameter Data";
        private const string MAPPING_PARAMETER_INFO_DATA = "Mapping, Parameter and Info Data";
        private const string PARAMETER_INFO_DATA = "Parameter and Info Data";
        private const string COMPLETE_PROJECT_DATA = "Complete Project Data";
        public const string INFO_DATA = "Info Data";
        private const string GROUP_DEACTIVATE_DATA = "Customize Groups";
        private const string CUSTOMIZING_DATA = "Customizing Data";
        private const int CONFIG_DATASET_LENGTH = 2048;
        private const int LOGIN_DATASET_LENGTH = 44;
        private const int LOGOUT_DATASET_LENGTH = 2;
        private const int DEACTIVATEGROUPS_DATASET_LENGTH = 256;

        #endregion    

        #region Fields
        private int mSendMessagesOffset;

        private int mStandardInputOffset;
        private int mStandardOutputOffset;
        private int mGroupInputsOffset;
        private int mGroupOutputsOffset;
        private int mFbInputsOffset;
        private int mFbOutputsOffset;
        private int mSafeInputsOffset;
        private int mSafeOutputsOffset;
        private int mConnectionInputsOffset;
        protected int mLocalSafetyOutputsOffset;
        protected int mLocalSafetyInputsOffset;
        private int mLocalStandardOutputsOffset;
        private int mLocalStandardInputsOffset;
        private int mReceiveMessagesOffset;
        private int mPROFIsafeReceiveMessagesOffset;
        private int mWordAlignOffset;
        private int mFbAnalogInputsOffset;
        private int mFbAnalogOutputsOffset;
        private int mCyclicFramDataOffset;
        private int mGroupsCyclicFramDataOffset;
        private int mGroupStatusDataOffset;
        private int mConnStatusDataOffset;
        private int mFbStatusDataOffset;
        private int mChangeFbParameterData;

        /// <summary>
        /// Variables for internal use
        /// </summary>
        private List<Byte[]> mPureOfflineSafeLogicDataSets = new List<Byte[]>();
        private List<Byte[]> mSafeLogicDataSets = new List<Byte[]>();
        private List<Byte[]> mGroupDataSets = new List<Byte[]>();
        private List<Byte[]> mConnDataSets = new List<Byte[]>();
        private List<Byte[]> mFbDataSets = new List<Byte[]>();
        private List<Byte[]> mInputMappingDataSets = new List<Byte[]>();
        private List<Byte[]> mOutputMappingDataSets = new List<Byte[]>();
        private List<Byte[]> mSafeUserParamDataSets = new List<Byte[]>();
        private List<Byte[]> mReplacementValuesDataSets = new List<Byte[]>();
        private int mConfigDataLength = CONFIG_DATASET_LENGTH;

        protected CfgDataIndex mSelectedCfgDataIndex;

        private TwinSAFELogicBase mDeviceOrModuleTwinSAFELogic;
        protected Dictionary<Guid, int> mCustomizedGroups;
        protected Dictionary<Guid, int> mCustomizingSettingsTemp;

        #endregion

        #region internal methods
        /// <summary>
        /// Maps a combination of access-right flags to the name of the download or deletion data
        /// set. Only the listed combinations have a fixed name; any other combination falls back to
        /// the enum's ToString() text, so callers must accept names that are not among the
        /// constants.
        /// </summary>
        internal static string ConvertToDownloadAndDeletionDataSetName(AccessRights accessRight)
        {
            switch (accessRight)
            {
                case AccessRights.Logic:
                    return SAFELOGIC_DATA;

                case AccessRights.Mapping:
                    return MAPPING_DATA;

                case AccessRights.Parameter:
                // GroupCustomizing does not change the data set name here: Parameter with or
                // without it maps to the same set. The same holds for the other pairs below, but
                // not for Logic|Mapping or Mapping|Info, where adding GroupCustomizing falls
                // through to the default.
                case AccessRights.Parameter | AccessRights.GroupCustomizing:
                    return PARAMETER_DATA;

                case AccessRights.Info:
                    return INFO_DATA;

                // GroupCustomizing on its own selects the group deactivation set, unlike its
                // combinations with Parameter.
                case AccessRights.GroupCustomizing:
                    return GROUP_DEACTIVATE_DATA;

                // All four main rights together count as the complete project, whether or not
                // GroupCustomizing is added.
                case AccessRights.Logic | AccessRights.Mapping | AccessRights.Parameter | AccessRights.Info:
                case AccessRights.Logic | AccessRights.Mapping | AccessRights.Parameter | AccessRights.Info | AccessRights.GroupCustomizing:
                    return COMPLETE_PROJECT_DATA;

                case AccessRights.Logic | AccessRights.Mapping | AccessRights.Parameter:
                case AccessRights.Logic | AccessRights.Mapping | AccessRights.Parameter | AccessRights.GroupCustomizing:
                    return SAFELOGIC_MAPPING_PARAMETER_DATA;

                case AccessRights.Logic | AccessRights.Mapping:
                    return SAFELOGIC_MAPIING_DATA;

                case AccessRights.Mapping | AccessRights.Parameter | AccessRights.Info:
                case AccessRights.Mapping | AccessRights.Parameter | AccessRights.Info | AccessRights.GroupCustomizing:
                    return MAPPING_PARAMETER_INFO_DATA;

                case AccessRights.Mapping | AccessRights.Parameter:
                case AccessRights.Mapping | AccessRights.Parameter | AccessRights.GroupCustomizing:
                    return MAPPING_PARAMETER_DATA;

                case AccessRights.Parameter | AccessRights.Info:
                case AccessRights.Parameter | AccessRights.Info | AccessRights.GroupCustomizing:
                    return PARAMETER_INFO_DATA;

                case AccessRights.Mapping | AccessRights.Info:
                    return MAPPING_INFO_DATA;

                default:
                    return accessRight.ToString();
            }
        }
        /// <summary>
        /// Lazily determines the logic from the local safety alias devices. It shares the cache
        /// field with DeviceTwinSAFELogic and DeviceOrModuleTwinSAFELogic, so whichever getter
        /// fills it first decides what all three return afterwards.
        /// </summary>
        internal TwinSAFELogicBase ModuleTwinSAFELogic
        {
            get
            {
                // determine the module twinsafe logic based on the align device

                if (mDeviceOrModuleTwinSAFELogic == null &&
                        !SupportedLocalIOAliasDeviceConfigurations.IsEmpty)
                {
                    // Only the first supported configuration is examined; later configurations
                    // never influence the result.
                    var configurationType = SupportedLocalIOAliasDeviceConfigurations.FirstOrDefault();

                    if (configurationType != null)
                    {
                        EsiFsoeAliasDevice esiFsoeAliasDevice = null;
                        var safAliasDevices = LocalSafetyAliasDevices;

                        // With exactly one local safety alias device that device is used directly;
                        // the cast throws if it is not an EsiFsoeAliasDevice.
                        if (safAliasDevices.Count == 1)
                        {
                            esiFsoeAliasDevice = (EsiFsoeAliasDevice)safAliasDevices.FirstOrDefault();
                        }
                        else
                        {
                            // find the first device of the configuration type
                            var selectedDevice = configurationType.FirstOrDefault();

                            if (selectedDevice != null)
                            {
                                try
                                {
                                    // The prototype lookup may throw when no prototype exists; the
                                    // exception is swallowed and the result stays null. The cast
                                    // also throws for a prototype of another type, and that is
                                    // swallowed as well.
                                    esiFsoeAliasDevice = (EsiFsoeAliasDevice)mSafetyProjectNode.AliasDeviceDirectory.AliasDevicePrototypeDirectory.GetPrototype(selectedDevice);
                                }
                                catch
                                {
                                    // ignore missing info about the alias device's prototype
                                }
                            }
                        }

                        // Only a logic of LogicType 2 is taken. Otherwise nothing is cached, and
                        // the lookup runs again on the next access.
                        if (esiFsoeAliasDevice != null && esiFsoeAliasDevice.TwinSAFELogic != null && esiFsoeAliasDevice.TwinSAFELogic.LogicType == 2)
                        {
                            mDeviceOrModuleTwinSAFELogic = esiFsoeAliasDevice.TwinSAFELogic.BaseTwinSAFELogic;
                        }
                    }
                }

                return mDeviceOrModuleTwinSAFELogic;
            }
        }
        /// <summary>
        /// return the module twin safe logic or the device twin safe logic.
        /// </summary>
        internal TwinSAFELogicBase DeviceTwinSAFELogic
        {
            get
            {
                // Once the field holds any value, that value is returned even if it came from
                // ModuleTwinSAFELogic.
                if (mDeviceOrModuleTwinSAFELogic == null)
                {
                    // Each access to TargetSystemProcessImage builds a new process image object,
                    // so this runs only while the cache is still empty.
                    mDeviceOrModuleTwinSAFELogic = TargetSystemProcessImage.DeviceTwinSAFELogic;
                }

                return mDeviceOrModuleTwinSAFELogic;
            }
        }
        /// <summary>
        /// Prefers the module logic and falls back to the device logic when no module logic is
        /// found.
        /// </summary>
        internal TwinSAFELogicBase DeviceOrModuleTwinSAFELogic
        {
            get
            {
                if (mDeviceOrModuleTwinSAFELogic == null)
                {
                    mDeviceOrModuleTwinSAFELogic = ModuleTwinSAFELogic;

                    if (mDeviceOrModuleTwinSAFELogic == null)
                    {
                        mDeviceOrModuleTwinSAFELogic = DeviceTwinSAFELogic;
                    }
                }

                return mDeviceOrModuleTwinSAFELogic;
            }
        }
        #endregion

        #region Properties
        internal virtual bool IsUsedVendorSpecficProjectLimitInfos
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Defines if GroupInputModuleFault can be used for the offline project CRC calculation (always includes TwinSAFEModuleFault)
        /// </summary>
        public virtual bool IsSupportedGroupInputModuleFault
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// This value defines the max, available byte size of the standard in this CPU type.
        /// </summary>
        protected virtual int Max_StdInSize
        {
            get
            {
                return 1484;
            }
        }
        /// <summary>
        /// This value defines the max, available byte size of the standard out image in this CPU type.
        /// </summary>
        protected virtual int Max_StdOutSize
        {
            get
            {
                return 1484;
            }
        }
        /// <summary>
        /// This value defines the max, available byte size of the FRAM Data in this CPU type.
        /// </summary>
        protected virtual int Max_FramDataSize
        {
            get
            {
                return CONFIG_DATASET_LENGTH; // Normal FRAM-Data 
            }
        }
        /// <summary>
        /// This value defines the maximum overwriting size that can be handled with the current CPU type.
        /// </summary>
        protected virtual int Max_ReplacementCfgDataSize
        {
            get
            {
                return 2032;
            }
        }
        /// <summary>
        /// Max size of a PROFisafe message.
        /// </summary>
        protected virtual int Max_ProfisafeMessageSize
        {
            get
            {
                return 16;
            }
        }
        /// <summary>
        /// This value defines the max, available byte size of the EtherCAT I/O Image in this CPU type.
        /// </summary>
        protected virtual int Max_EtherCATSize
        {
            get
            {
                return 1486;
            }
        }
        /// <summary>
        /// This value defines the total PI Size 
        /// </summary>
        protected virtual int Max_NearProcessImage
        {
            get
            {
                return 12288;
            }
        }
        /// <summary>
        /// This value defines the max, available number of CRC Codes that can be loaded into the targe system.
        /// </summary>
        protected virtual int Max_SendMessageCrcs
        {
            get
            {
                return 255;
            }
        }
        /// <summary>
        /// This value defines the max, available number of safe logic pages in teh target system.
        /// </summary>
        protected virtual int Max_SafeLogicPages
        {
            get
            {
                return 16;
            }
        }
        /// <summary>
        /// This value defines the max, available number of safe user parameter pages in the target system.
        /// </summary>
        protected virtual int Max_SafeUserParamPages
        {
            get
            {
                return 8;
            }
        }

        /// <summary>
        /// This value defines the max, available mapping code size in the target system.
        /// </summary>
        protected virtual int Max_MappingCodeSize
        {
            get
            {
                return 59388;
            }
        }
        /// <summary>
        /// This value defines the max, available number of TwinSAFE SC connections in this CPU type.
        /// </summary>
        protected virtual int Max_TwinSAFESCMasterConnections
        {
            get
            {
                return 212;
            }
        }
        /// <summary>
        /// This value defines the max, available number of PROFIsafe Masterconnections in this CPU type.
        /// </summary>
        protected virtual int Max_ProfisafeMasterConnections
        {
            get
            {
                return 127;
            }
        }
        /// <summary>
        /// This value defines the max, available number of PROFIsafe Slave connections in this CPU type.
        /// </summary>
        protected virtual int Max_ProfisafeSlaveConnections
        {
            get
            {
                return 127;
            }
        }

        /// <summary>
        /// -40000 serves as the initial value before any CRC has been assigned.
        /// </summary>
        protected int mIntPureOfflineProjectCRC = -40000;
        /// <summary>
        /// get & set PureOfflineProjectCRC
        /// </summary>
        public int PureOfflineProjectCRC
        {
            get
            {
                return mIntPureOfflineProjectCRC;
            }
            set
            {
                mIntPureOfflineProjectCRC = value;
            }
        }

        /// <summary>
        /// get access rights per user
        /// </summary>
        public Dictionary<string, uint> GetAccessRightsAsDictionary
        {
            get
            {
                // A new dictionary is built on every access. Each value is the numeric code of the
                // right shown by its localized label. Because the keys are resource strings, two
                // labels with the same text would make the initializer throw.
                return new Dictionary<string, uint>()
                {
                    {TwinSafeResources.UserAdministration_ChangePassword, 2u},
                    {TwinSafeResources.UserAdministration_DownloadSafeLogicData, 3u},
                    {TwinSafeResources.UserAdministration_DownloadMappingData, 4u},
                    {TwinSafeResources.UserAdministration_DownloadSafeUserDataReplacementValues, 5u},
                    {TwinSafeResources.UserAdministration_DownloadInfoData, 6u},
                    {TwinSafeResources.UserAdministration_DownloadProjectDataInRestoreMode, 7u},
                    {TwinSafeResources.UserAdministration_ActivateDeactivateGroups, 16u}
                };
            }
        }

        /// <summary>
        /// get or set customized Groups
        /// </summary>
        internal Dictionary<System.Guid, int> CustomizedGroups
        {
            get
            {
                // Created on first access, so callers never receive null unless null is set
                // explicitly through the setter.
                if (mCustomizedGroups == null)
                    mCustomizedGroups = new Dictionary<Guid, int>();
                return mCustomizedGroups;
            }
            set { mCustomizedGroups = value; }
        }

        internal Dictionary<System.Guid, int> CustomizedGroupsTemp
        {
            get
            {
                if (mCustomizingSettingsTemp == null)
                    mCustomizingSettingsTemp = new Dictionary<Guid, int>();
                return mCustomizingSettingsTemp;
            }
        }

        protected virtual bool CanShowMappingData
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Starts at CONFIG_DATASET_LENGTH (2048) and can be overridden through the setter.
        /// </summary>
        protected override int ConfigDataSetLength
        {
            get
            {
                return mConfigDataLength;
            }
            set
            {
                mConfigDataLength = value;
            }
        }

        internal override int PublishProgressBarSteps
        {
            get
            {
                // Number of progress bar steps used while publishing for this controller type.
                return 23;
            }
        }

        /// <summary>
        /// Max. safe address configurations on the EL6910 controller
        /// </summary>
        public override int Max_FsoeAddress
        {
            get
            {
                return 1023;
            }
        }
        /// <summary>
        /// This value defines the max, available number of Groups for this CPU type.
        /// </summary>
        protected override int Max_GroupNumber
        {
            get
            {
                return 128;
            }
        }
        /// <summary>
        /// This value defines the max, available number of FunctionBlocks for this CPU type.
        /// </summary>
        protected override int Max_FunctionBlockNumber
        {
            get
            {
                return 512; //Can differ depending on CPU type.
            }
        }
        /// <summary>
        /// This value defines the max, available number of SC connections for this CPU type.
        /// </summary>
        protected override int Max_TsConnnectionNumber
        {
            get
            {
                return 212;
            }
        }
        /// <summary>
        /// This Value defines the total PI size (In TcFramData DS)
        /// </summary>
        protected override int Max_ByteSizeOfInternalProcessImage
        {
            get
            {
                return 28672;
            }
        }
        /// <summary>
        /// Amount of user administrations that canbe configured
        /// </summary>
        public override int Max_UserCount
        {
            get
            {
                return 40;
            }
        }
        /// <summary>
        /// Max. FSoE parameter size can be configured
        /// </summary>
        protected override int Max_FSoEUserParaSize
        {
            get
            {
                return 244;
            }
        }

        private CalculatorProjectCrcEL6910 mCalcProjectCrcEL6910;
        /// <summary>
        /// retrives CalculatorProjectCrc
        /// </summary>
        protected override CalculatorProjectCrcHSafetyPLC CalcProjectCrc
        {
            get { return mCalcProjectCrcEL6910; }
        }

        private AdsCommunicatorEL6910 mAdsCommunicator;
        /// <summary>
        /// retrives AdsCommunicator
        /// </summary>
        public override AdsCommunicatorHSafetyPLC AdsCommunicator
        {
            get { return mAdsCommunicator; }
        }

        /// <summary>
        /// indexGroup for the write/read operation
        /// </summary>
        public override uint AdsMasterGroupIndex
        {
            // Index group used for reads and writes to this controller.
            get { return (uint)62210; }
        }

        /// <summary>
        /// deviceAddress for the write/read operation
        /// </summary>
        public override uint UserManager_DeviceAddress
        {
            // The device addresses below are fixed for this controller type and are passed on as
            // they are.
            get { return 4262002688u; }
        }

        /// <summary>
        /// deviceAddress of Serial Number
        /// </summary>
        public override uint SerialNumber_DeviceAddress
        {
            get { return 4185915394u; }
        }
        /// <summary>
        /// deviceAddress of SoftwareVersion
        /// </summary>
        public override uint SoftwareVersion_DeviceAddress
        {
            get { return 269090816u; }
        }

        /// <summary>
        /// deviceAddress of Fsoe Address
        /// </summary>
        public override uint FsoeAddress_DeviceAddress
        {
            get { return 4185915393u; }
        }
        /// <summary>
        /// deviceAddress of SafeLoginRequest
        /// </summary>
        protected override uint SafeLoginRequest_DeviceAddress
        {
            get { return 4261412865u; }
        }

        /// <summary>
        /// deviceAddress of ProjectCRC
        /// </summary>
        public override uint ProjectCRC_DeviceAddress
        {
            get { return 4185915395u; }
        }
        /// <summary>
        /// deviceAddress of ClearingDataSet
        /// </summary>
        public override uint ClearingDataSet_DeviceAddress
        {
            get { return 4261478400u; }
        }
        /// <summary>
        /// deviceAddress of DeleteFrom
        /// </summary>
        protected override uint DeletionDataSet_DeviceAddress
        {
            get { return 4261543936u; }
        }

        private PublisherEL6910 mPublisherEL6910;
        /// <summary>
        /// retrives Publisher
        /// </summary>
        public override PublisherHSafetyPLC Publisher
        {
            get { return mPublisherEL6910; }
        }
        public override bool IsSupportedUserAccessRight
        {
            get { return true; }
        }

        /// <summary>
        /// This value defines the max, available byte size of FSoE Messages in this CPU type.
        /// </summary>
        public override int Max_FSoEMessageSize
        {
            get
            {
                return 255;
            }
        }

        /// <summary>
        /// Property to reference the TargetSystemProcessImage belonging to the current TargetSystemConfig
        /// in order to have a common interface for all AMS/ADS-related routines
        /// </summary>
        public override TargetSystemProcessImage TargetSystemProcessImage
        {
            // Returns a new process image object on every call; callers that want a stable
            // instance must keep their own reference.
            get { return new ProcessImageHSafetyPlcEL6910(this, mSafetyProjectNode); }
        }
        public override List<ConnectionTypeAndModeEnum> SupportedConnectionTypesAndModes
        {
            get
            {
                return new List<ConnectionTypeAndModeEnum>() { 
                    ConnectionTypeAndModeEnum.FSoE_master,
                    ConnectionTypeAndModeEnum.FSoE_slave,
                    ConnectionTypeAndModeEnum.PROFIsafe_master,
                    ConnectionTypeAndModeEnum.PROFIsafe_slave,
                    ConnectionTypeAndModeEnum.TwinSafeScCrc1_master,
                    ConnectionTypeAndModeEnum.TwinSafeScCrc2_master,
                    ConnectionTypeAndModeEnum.TwinSafeScCrc3_master,
                    ConnectionTypeAndModeEnum.TwinSafeScCrc4_master,
                    ConnectionTypeAndModeEnum.TwinSafeScCrc5_master,
                    ConnectionTypeAndModeEnum.TwinSafeScCrc6_master,
                    ConnectionTypeAndModeEnum.TwinSafeScCrc7_master,
                    ConnectionTypeAndModeEnum.TwinSafeScCrc8_master,
                    ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master
                };
            }
        }
        internal override List<StandardAliasDeviceSubType> SupportedStandardDataTypes
        {
            get
            {
                return new List<StandardAliasDeviceSubType>() { 
                    StandardAliasDeviceSubType.In_1,
                    StandardAliasDeviceSubType.Out_1,
                    StandardAliasDeviceSubType.In_Analog, // EL6910 supports analog mapping 
                    StandardAliasDeviceSubType.Out_Analog };//EL6910 Supports analog Mapping                
            }
        }

        public override bool IsTargetSystemCustomizable { get { return true; } }

        public override bool IsSupportedBackupRestoreForUserAdmin
        {
            get
            {
                return true;
            }
        }
        public override bool IsSupportedGroupWithoutFbs
        {
            get
            {
                // Analog mapping and group support without function blocks both depend on having
                // at least one non-empty local I/O configuration.
                return SupportedLocalIOAliasDeviceConfigurations.Any(x => null != x && !x.IsEmpty);
            }
        }
        public override bool GroupInfoDiagSupported { get { return true; } }


        private OnlineViewEL6910 mOnlineViewEL6910;
        /// <summary>
        /// retrieves OnlineViewer
        /// </summary>
        public override TargetSystemConfig.OnlineViewSafetyPLC OnlineViewer
        {
            get { return mOnlineViewEL6910; }
        }

        private VerifierEL6910 mVerifierEL6910;
        /// <summary>
        /// retrieves Verifier
        /// </summary>
        protected override TargetSystemConfig.VerifierSafetyPLC Verifier
        {
            get { return mVerifierEL6910; }
        }

        private DebuggerEL6910 mDebuggerEL6910;
        public override TargetSystemConfig.DebuggerSafetyPLC Debugger
        {
            get { return mDebuggerEL6910; }
        }
        public override bool ConnectionErrAckSupported
        {
            get { return true; }
        }
        /// <summary>
        /// Used to enable/disable DynamicPortions + SafeAddresses within Mapping.
        /// </summary>
        public override bool IsDynamicPortionSafeAddressSupported { get { return true; } }
        /// <summary>
        /// Property to reference the SoftwareVersion in the same way in every 
        /// </summary>
        public override int SoftwareVersionAsInt
        {
            get
            {
                // The major version is taken from the first two characters. The result is -1 when
                // fewer than two non-blank characters exist, and also when those two characters do
                // not parse as an integer. For example, "03..." gives 3.
                if (SoftwareVersion.TrimEnd().Length < 2)
                {
                    return -1;
                }

                int versionNumber;
                // Substring takes the untrimmed string, so leading whitespace counts as part of
                // the two characters; TrimEnd removes only trailing whitespace.
                if (int.TryParse(SoftwareVersion.Substring(0, 2), out versionNumber))
                {
                    return versionNumber;
                }
                return -1;
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor, creates an instance of filetype according (GVL or whatever needed)
        /// </summary>
        public TargetSystemConfigEL6910(string fileName, XmlDocument xmlDoc, SafetyProjectNode spn)
            : base(fileName, xmlDoc, spn)
        {
            mAdsCommunicator = new AdsCommunicatorEL6910(mSafetyProjectNode, this);

            mVerifierEL6910 = new VerifierEL6910(mSafetyProjectNode, this);
            mPublisherEL6910 = new PublisherEL6910(mSafetyProjectNode, this);
            mCalcProjectCrcEL6910 = new CalculatorProjectCrcEL6910(mSafetyProjectNode, this);
            mOnlineViewEL6910 = new OnlineViewEL6910(mSafetyProjectNode);
            mDebuggerEL6910 = new DebuggerEL6910(mSafetyProjectNode, this);
        }

        /// <summary>
        /// Constructor, creates an instance of filetype according (GVL or whatever needed)
        /// </summary>
        public TargetSystemConfigEL6910(SafetyProjectNode spn)
            : base(spn)
        {
            mAdsCommunicator = new AdsCommunicatorEL6910(mSafetyProjectNode, this);

            mVerifierEL6910 = new VerifierEL6910(mSafetyProjectNode, this);
            mPublisherEL6910 = new PublisherEL6910(mSafetyProjectNode, this);
            mCalcProjectCrcEL6910 = new CalculatorProjectCrcEL6910(mSafetyProjectNode, this);
            mOnlineViewEL6910 = new OnlineViewEL6910(mSafetyProjectNode);
            mDebuggerEL6910 = new DebuggerEL6910(mSafetyProjectNode, this);
        }

        /// <summary>
        /// default constructor
        /// </summary>
        public TargetSystemConfigEL6910()
        {
        }

        /// <summary>
        /// make a clone of this object
        /// </summary>
        /// <returns>made clone of this object</returns>
        public override object Clone()
        {
            // The clone is built with the full constructor, so its helpers are new instances. The
            // online view and the customized groups dictionary are shared with the source object,
            // not copied, so changes to one affect both.
            return new TargetSystemConfigEL6910(this.FilePath, this.XmlDocument, mSafetyProjectNode)
            {
                mIntOnlineProjectCRC = mIntOnlineProjectCRC,
                ProjectCrc = this.ProjectCrc,
                mIntOfflineProjectCRC = mIntOfflineProjectCRC,
                mOnlineViewEL6910 = mOnlineViewEL6910,
                mCustomizedGroups = mCustomizedGroups
            };
        }
        #endregion
    }
}
