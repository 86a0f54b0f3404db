/*
 * Describes one kind of safety PLC target system. The XML constructor loads its settings from a
 * TargetSystemConfig document, and WriteXmlStart writes them back as elements in the same order.
 * Overridden properties report fixed capabilities to the base class: message size, info-data
 * flags, connection types and standard data types. The constructor reads values only for config
 * versions 1.2 to 1.5, but for any version it then creates the verifier, online viewer and header
 * publisher that Verifier, OnlineViewer and PublishHeaderIoData return. Backup/restore state
 * (Needed, Activated, SdsIds) is read from or added to the shared XmlDocument by
 * InitializeBackupRestoreXmlNode and written back under a BackupRestore element.
 */
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Microsoft.VisualStudio.Project;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.SafetyPlcActivationProcess;
using FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.SafetyPlcDownloadProcess;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using System.Windows.Threading;
using System.Threading.Tasks;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf;
using System.Security.Cryptography;
using Microsoft.VisualStudio.PlatformUI;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using System.Linq.Expressions;
using FenteFen.SALDesigner;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigTSafetyPLC : TargetSystemConfig
    {
        protected FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.SafetyPlcActivationProcess.SafetyPlcActivation mSafetyPlcActivationView;
        protected FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.SafetyPlcActivationProcess.SafetyPlcActivationViewModel mSafetyPlcActivationViewModel;

        protected FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.SafetyPlcDownloadProcess.SafetyPlcDownload mSafetyPlcDownloadView;
        protected FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.SafetyPlcDownloadProcess.SafetyPlcDownloadViewModel mSafetyPlcDownloadViewModel;

        protected FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.SafetyPlcDownloadProcess.SafetyPlcDownloadAck mSafetyPlcDownloadAckView;
        protected FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.TC3CustomCode.SafetyProject.TargetSystemHandling.SafetyPlcDownloadProcess.SafetyPlcDownloadAckViewModel mSafetyPlcDownloadAckViewModel;

        protected HostWizardDialogView mHostWizardDialogWindow;
        protected HostWizardViewModel mHostWizardViewModel;

        protected VisualStudioProgressBar mVsProgressBar;

        /// <summary>
        /// Keyed by folder node, holding one byte array per folder.
        /// </summary>
        private Dictionary<FolderNode, byte[]> mDictOfSHA256Checksums;
        /// <summary>
        /// Backing field for LastSafetyProjectBuildProcessExchangeData, which stores and returns it
        /// with no checks.
        /// </summary>
        private Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.ExtendedSafetyProjectBuildProcessExchangeData mLastSafetyProjectBuildProcessExchangeData;
        /// <summary>
        /// Built on first read of SupportedLocalIOAliasDeviceConfigurations and reused after that.
        /// </summary>
        private LocalIOAliasDeviceConfigurations mSupportedLocalIOAliasDeviceConfigurations;

        /// <summary>
        /// Each attribute is fetched through PropertyAttribute with a lambda in the constructor and
        /// in WriteXmlStart, and its XmlName is the element name that is read and written.
        /// </summary>
        [TargetSystemConfigParameter("TaskId", "Task Id", "")]
        public int TaskId { get; set; }
        [TargetSystemConfigParameter("TaskName", "Task Name", "")]
        public string TaskName { get; set; }
        /// <summary>
        /// Written with ToString even when it is -1, unlike TaskId, ProjectCrc, VersionNumber and
        /// FsoeAddress, which become empty elements at -1.
        /// </summary>
        [TargetSystemConfigParameter("Id", "Identification Number", "UDINT")]
        public long Id { get; set; }
        /// <summary>
        /// A value of -1 is stored as an empty element.
        /// </summary>
        [TargetSystemConfigParameter("ProjectCRC", "Project CRC", "WORD")]
        public override long ProjectCrc { get; set; }
        /// <summary>
        /// Loaded with Convert.ToBoolean from an element that must exist: if SelectSingleNode
        /// returns null, reading InnerText throws.
        /// </summary>
        [TargetSystemConfigParameter("MapId", "Map ID", "BOOL")]

        public bool MapId { get; set; }

        /// <summary>
        /// Fixed at 255 for this target, whatever the loaded configuration says.
        /// </summary>
        public override int Max_FSoEMessageSize
        {
            get
            {
                return 255;
            }
        }

        public override bool FBInfoDataSupported
        {
            get
            {
                return true;
            }
        }

        public override bool GroupInfoDataSupported
        {
            get
            {
                return true;
            }
        }

        public override bool GroupInfoDiagSupported
        {
            get
            {
                return true;
            }
        }

        public override bool ConnectionInfoDataSupported
        {
            get
            {
                return true;
            }
        }

        public override bool ConnectionErrAckSupported
        {
            get
            {
                return true;
            }
        }

        public override bool IsDynamicPortionSafeAddressSupported
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Created once with a single entry, LocalIOAliasDeviceConfiguration.Empty. Every later
        /// call returns that same instance, so changes a caller makes to it persist.
        /// </summary>
        public override LocalIOAliasDeviceConfigurations SupportedLocalIOAliasDeviceConfigurations
        {
            get
            {
                if (mSupportedLocalIOAliasDeviceConfigurations == null)
                {
                    mSupportedLocalIOAliasDeviceConfigurations = new LocalIOAliasDeviceConfigurations();
                    mSupportedLocalIOAliasDeviceConfigurations.Add(LocalIOAliasDeviceConfiguration.Empty);
                }
                return mSupportedLocalIOAliasDeviceConfigurations;
            }
        }

        /// <summary>
        /// The setter discards its value, so this property always reads false.
        /// </summary>
        public override bool CanSaveBinFile
        {
            get
            {
                return false;
            }
            protected set
            {
            }
        }

        /// <summary>
        /// Builds a new list on each call, so a caller that edits the result does not affect later
        /// calls. It holds eleven modes: FSoE master and slave, eight numbered CRC master modes and
        /// one custom CRC master mode.
        /// </summary>
        public override List<ConnectionTypeAndModeEnum> SupportedConnectionTypesAndModes
        {
            get
            {
                return new List<ConnectionTypeAndModeEnum> { ConnectionTypeAndModeEnum.FSoE_master, ConnectionTypeAndModeEnum.FSoE_slave, ConnectionTypeAndModeEnum.TwinSafeScCrc1_master, ConnectionTypeAndModeEnum.TwinSafeScCrc2_master, ConnectionTypeAndModeEnum.TwinSafeScCrc3_master, ConnectionTypeAndModeEnum.TwinSafeScCrc4_master, ConnectionTypeAndModeEnum.TwinSafeScCrc5_master, ConnectionTypeAndModeEnum.TwinSafeScCrc6_master, ConnectionTypeAndModeEnum.TwinSafeScCrc7_master, ConnectionTypeAndModeEnum.TwinSafeScCrc8_master, ConnectionTypeAndModeEnum.TwinSafeScCustomCrc_master };
            }
        }

        /// <summary>
        /// Builds a new list on each call with eight subtypes: input and output pairs for single,
        /// analog, float and array data.
        /// </summary>
        internal override List<StandardAliasDevice.StandardAliasDeviceSubType> SupportedStandardDataTypes
        {
            get
            {
                return new List<StandardAliasDevice.StandardAliasDeviceSubType>() { StandardAliasDevice.StandardAliasDeviceSubType.In_1, StandardAliasDevice.StandardAliasDeviceSubType.Out_1, StandardAliasDevice.StandardAliasDeviceSubType.In_Analog, StandardAliasDevice.StandardAliasDeviceSubType.Out_Analog, StandardAliasDevice.StandardAliasDeviceSubType.In_Float, StandardAliasDevice.StandardAliasDeviceSubType.Out_Float, StandardAliasDevice.StandardAliasDeviceSubType.In_Array, StandardAliasDevice.StandardAliasDeviceSubType.Out_Array };
            }
        }

        /// <summary>
        /// Creates a new process image object on every read, chosen by the project's application
        /// language. Any language other than the graphical editor or SafetyC gives null, so callers
        /// must handle a null result.
        /// </summary>
        public override TargetSystemProcessImage TargetSystemProcessImage
        {
            get
            {
                switch (mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage.Name)
                {
                    case Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.ApplicationLanguageEnum.GraphicalEditor:
                        return new ProcessImageTSafetyPLCGraphicalEditor(this, mSafetyProjectNode);
                    case Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.ApplicationLanguageEnum.SafetyC:
                        return new ProcessImageTSafetyPLCSafetyC(this, mSafetyProjectNode);
                    default:
                        return null;
                }
            }
        }

        private string mBaseFolder = "%TC_BOOTPRJPATH%";
        private string mGeneralSubFolder = "TcSafePLC";

        /// <summary>
        /// Assigned only in the XML constructor, so Verifier is null on an instance built with the
        /// single-argument constructor.
        /// </summary>
        private VerifierTSafetyPLC mVerifierTSafetyPLC;
        protected override VerifierSafetyPLC Verifier
        {
            get
            {
                return mVerifierTSafetyPLC;
            }
        }

        /// <summary>
        /// Assigned only in the XML constructor; otherwise OnlineViewer returns null.
        /// </summary>
        private OnlineViewTSafetyPLC mOnlineViewTSafetyPLC;
        public override OnlineViewSafetyPLC OnlineViewer
        {
            get
            {
                return mOnlineViewTSafetyPLC;
            }
        }

        /// <summary>
        /// No debugger is provided for this target; callers always get null.
        /// </summary>
        public override DebuggerSafetyPLC Debugger
        {
            get { return null; }
        }

        /// <summary>
        /// Assigned only in the XML constructor and exposed through PublishHeaderIoData.
        /// </summary>
        private PublisherHeaderIoData mPublisheHeaderIoData;
        public PublisherHeaderIoData PublishHeaderIoData
        {
            get
            {
                return mPublisheHeaderIoData;
            }
        }

        public override bool IsTargetSystemCustomizable
        {
            get
            {
                return true;
            }
        }

        public override bool IsSupportedBackupRestore
        {
            get
            {
                return true;
            }
        }

        public override bool CanCompile
        {
            get
            {
                return true;
            }
        }

        public override bool ShowUserAdministrationPropertyPage
        {
            get
            {
                return false;
            }
        }

        protected bool mDebuggingMode = false;

        public Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.ExtendedSafetyProjectBuildProcessExchangeData LastSafetyProjectBuildProcessExchangeData
        {
            get
            {
                return mLastSafetyProjectBuildProcessExchangeData;
            }
            set
            {
                mLastSafetyProjectBuildProcessExchangeData = value;
            }
        }

        /// <summary>
        /// Builds a new list on each call of the five type names listed.
        /// </summary>
        public List<string> SupportedDataTypes
        {
            get
            {
                return new List<string>() { "BIT", "INT", "UINT", "DINT", "UDINT" };
            }
        }

        /// <summary>
        /// Loads the properties from xmlDoc, then creates the verifier, online viewer and header
        /// publisher, which are passed spn and, except for the viewer, this instance.
        /// </summary>
        public TargetSystemConfigTSafetyPLC(string filePath, XmlDocument xmlDoc, SafetyProjectNode spn) : base(filePath, xmlDoc, spn)
        {
            // The status bar service is cast with as, so the progress bar gets null if the service
            // does not implement IVsStatusbar.
            mVsProgressBar = new VisualStudioProgressBar(mSafetyProjectNode.GetService(typeof(Microsoft.VisualStudio.Shell.Interop.SVsStatusbar)) as Microsoft.VisualStudio.Shell.Interop.IVsStatusbar);
            // Every read below starts at the root TargetSystemConfig element. If that element is
            // missing this is null, and the first read in the versioned branch throws.
            XmlNode targetSystemConfigParent = xmlDoc.SelectSingleNode("TargetSystemConfig");
            // Only these config versions are parsed. For any other version the properties keep
            // their defaults, but the helpers at the end are still created.
            switch (CurrentlyVersionOfTargetSystemConfigXml)
            {
                case "1.2":
                case "1.3":
                case "1.4":
                case "1.5":
                    try
                    {
                        TargetSystemType = TargetSystemTypeEnum.TSafetyPLC;
                        // The type and subtype are fixed values for this class, not read from the
                        // document.
                        this.TargetSystemSubType = "None";
                        this.TargetSystemObjectId = this.GetInt32FromTSCStringEmpty(targetSystemConfigParent, this.PropertyAttribute<TargetSystemConfigTSafetyPLC, int>(t => t.TargetSystemObjectId).XmlName);
                        // A required element: if it is absent, SelectSingleNode returns null and
                        // reading InnerText throws.
                        TargetSystemObjectName = targetSystemConfigParent.SelectSingleNode(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, string>(t => t.TargetSystemObjectName).XmlName).InnerText;
                        TaskId = this.GetInt32FromTSCStringEmpty(targetSystemConfigParent, this.PropertyAttribute<TargetSystemConfigTSafetyPLC, int>(t => t.TaskId).XmlName);
                        TaskName = targetSystemConfigParent.SelectSingleNode(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, string>(t => t.TaskName).XmlName).InnerText;
                        // Fixed to "1" rather than read, although WriteXmlStart writes it out.
                        SoftwareVersion = "1";
                        Id = this.GetInt64FromTSCStringEmpty(targetSystemConfigParent, this.PropertyAttribute<TargetSystemConfigTSafetyPLC, long>(t => t.Id).XmlName);
                        ProjectCrc = this.GetInt64FromTSCStringEmpty(targetSystemConfigParent, this.PropertyAttribute<TargetSystemConfigTSafetyPLC, long>(t => t.ProjectCrc).XmlName);
                        // WriteXmlStart writes these flags with XmlConvert as "true" or "false",
                        // which Convert.ToBoolean parses because it ignores case.
                        MapProjectCrc = Convert.ToBoolean(targetSystemConfigParent.SelectSingleNode(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, bool>(t => t.MapProjectCrc).XmlName).InnerText);
                        MapId = Convert.ToBoolean(targetSystemConfigParent.SelectSingleNode(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, bool>(t => t.MapId).XmlName).InnerText);
                        VersionNumber = this.GetInt32FromTSCStringEmpty(targetSystemConfigParent, this.PropertyAttribute<TargetSystemConfigTSafetyPLC, int>(t => t.VersionNumber).XmlName);
                        FsoeAddress = this.GetInt32FromTSCStringEmpty(targetSystemConfigParent, this.PropertyAttribute<TargetSystemConfigTSafetyPLC, int>(t => t.FsoeAddress).XmlName);
                        // These two elements are optional. When one is absent the flag becomes
                        // false, so files without them still load.
                        if (targetSystemConfigParent.SelectSingleNode(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, bool>(t => t.TakeOverSafetyAliasDeviceNamesInProcessImage).XmlName) != null)
                        {
                            TakeOverSafetyAliasDeviceNamesInProcessImage = Convert.ToBoolean(targetSystemConfigParent.SelectSingleNode(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, bool>(t => t.TakeOverSafetyAliasDeviceNamesInProcessImage).XmlName).InnerText);
                        }
                        else
                        {
                            TakeOverSafetyAliasDeviceNamesInProcessImage = false;
                        }
                        if (targetSystemConfigParent.SelectSingleNode(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, bool>(t => t.TakeOverStandardAliasDeviceNamesInProcessImage).XmlName) != null)
                        {
                            TakeOverStandardAliasDeviceNamesInProcessImage = Convert.ToBoolean(targetSystemConfigParent.SelectSingleNode(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, bool>(t => t.TakeOverStandardAliasDeviceNamesInProcessImage).XmlName).InnerText);
                        }
                        else
                        {
                            TakeOverStandardAliasDeviceNamesInProcessImage = false;
                        }
                        // Runs after the properties are read. It reads or creates the
                        // BackupRestore element in the same XmlDocument.
                        InitializeBackupRestoreXmlNode();
                    }
                    catch (InvalidCastException io)
                    {
                        throw io;
                    }
                    break;
                default:
                    break;
            }
            // These run for every version, including those that were not parsed.
            mVerifierTSafetyPLC = new VerifierTSafetyPLC(spn, this);
            mOnlineViewTSafetyPLC = new OnlineViewTSafetyPLC(spn);
            mPublisheHeaderIoData = new PublisherHeaderIoData(spn, this);
        }

        /// <summary>
        /// Does only the base initialisation. No verifier, online viewer or publisher is created,
        /// so the properties that expose them return null.
        /// </summary>
        public TargetSystemConfigTSafetyPLC(SafetyProjectNode spn) : base(spn)
        {
        }

        /// <summary>
        /// Reads a 32-bit value from the running target and stores it as OnlineProjectCRC on the
        /// stored configuration, not on this instance. Any exception is caught and ignored, so on
        /// failure OnlineProjectCRC keeps its previous value.
        /// </summary>
        internal override void UpdateOnlineProjectCRC()
        {
            try
            {
                TCatSysManagerLib.ITcSysManager5 sysManager = mSafetyProjectNode.GetSysManagerHierarchy();
                // The cast throws if the stored configuration is another type; the catch below
                // then ends the method.
                TargetSystemConfigTSafetyPLC targetSysConfig = (TargetSystemConfigTSafetyPLC)mSafetyProjectNode.TargetSystemHandler.StoredTargetSystemConfig;
                // Gets the XML of the task tree item whose id is the stored TaskId, to find the
                // port the task runs on.
                string strTaskXml = sysManager.LookupTreeItemById(0, targetSysConfig.TaskId).ProduceXml(true);
                System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
                xmlDocument.LoadXml(strTaskXml);
                System.Xml.XmlText xmlText = xmlDocument.SelectSingleNode("/TreeItem/TaskDef/AmsPort/text()") as System.Xml.XmlText;
                // A missing AmsPort text node gives an empty string, and the method then returns
                // without connecting.
                string strAmsPort = (xmlText != null && xmlText.Value != null) ? xmlText.Value : string.Empty;

                if (strAmsPort == null || strAmsPort == string.Empty)
                {
                    return;
                }
                int port;
                // A port that is not an integer skips the read silently.
                if (int.TryParse(strAmsPort, out port))
                {
                    // Builds the net id from the target net id string that the system manager
                    // reports.
                    global::TwinCAT.Ads.AmsNetId netId = new global::TwinCAT.Ads.AmsNetId(sysManager.GetTargetNetId());

                    System.UInt32 object_nr = 0;
                    using (global::TwinCAT.Ads.TcAdsClient tcClient = new global::TwinCAT.Ads.TcAdsClient())
                    {
                        tcClient.Connect(netId, port);
                        // The four-byte stream is filled from index group TargetSystemObjectId at
                        // offset 259 and decoded with BitConverter in host byte order.
                        using (global::TwinCAT.Ads.AdsStream stream = new global::TwinCAT.Ads.AdsStream(4))
                        {
                            tcClient.Read((uint)targetSysConfig.TargetSystemObjectId, 259, stream);
                            object_nr = BitConverter.ToUInt32(stream.ToArray(), 0);
                        }
                        // Explicit disconnect before the using block disposes the client.
                        tcClient.Disconnect();
                    }
                    // In the default unchecked context, values above int.MaxValue wrap to negative
                    // numbers; for example, 4294967295 is stored as -1.
                    targetSysConfig.OnlineProjectCRC = (int)object_nr;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Copies the package's device-info options into MapProjectCrc and MapId. Each flag is only
        /// ever set to true here: a false option leaves the current value unchanged.
        /// </summary>
        internal override void SetDeviceInfo()
        {
            if (((SafetyApplicationLanguagePackage)mSafetyProjectNode.Package).TwinSafeOptionsInfoData.DeviceInfoProjectCrc)
            {
                MapProjectCrc = ((SafetyApplicationLanguagePackage)mSafetyProjectNode.Package).TwinSafeOptionsInfoData.DeviceInfoProjectCrc;
            }
            if (((SafetyApplicationLanguagePackage)mSafetyProjectNode.Package).TwinSafeOptionsInfoData.DeviceInfoId)
            {
                MapId = ((SafetyApplicationLanguagePackage)mSafetyProjectNode.Package).TwinSafeOptionsInfoData.DeviceInfoId;
            }
        }

        /// <summary>
        /// Reports true for every connection type and mode.
        /// </summary>
        public override bool ConnectionModuleFaultIsComErrSupported(ConnectionTypeAndModeEnum typeMode)
        {
            return true;
        }

        /// <summary>
        /// Builds the copy by re-reading FilePath and the same XmlDocument instance, so property
        /// changes not yet in that document are not copied. The copy also creates its own verifier
        /// and viewer.
        /// </summary>
        public override object Clone()
        {
            return new TargetSystemConfigTSafetyPLC(FilePath, XmlDocument, mSafetyProjectNode);
        }

        /// <summary>
        /// Writes the base elements first, then this target's elements in the order the constructor
        /// reads them. If any write throws, the method returns false, and elements already written
        /// stay in the writer.
        /// </summary>
        protected override bool WriteXmlStart(XmlWriter xmlWriter)
        {
            bool result = base.WriteXmlStart(xmlWriter);
            try
            {
                // A value of -1 becomes an empty element, so each of these values can be written
                // out and read back even when unset.
                if (TargetSystemObjectId != -1)
                {
                    xmlWriter.WriteElementString(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, int>(t => t.TargetSystemObjectId).XmlName, TargetSystemObjectId.ToString());
                }
                else
                {
                    xmlWriter.WriteElementString(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, int>(t => t.TargetSystemObjectId).XmlName, string.Empty);
                }
                xmlWriter.WriteElementString(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, string>(t => t.TargetSystemObjectName).XmlName, TargetSystemObjectName);
                if (TaskId != -1)
                {
                    xmlWriter.WriteElementString(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, int>(t => t.TaskId).XmlName, TaskId.ToString());
                }
                else
                {
                    xmlWriter.WriteElementString(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, int>(t => t.TaskId).XmlName, string.Empty);
                }
                xmlWriter.WriteElementString(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, string>(t => t.TaskName).XmlName, TaskName);
                xmlWriter.WriteElementString(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, string>(t => t.SoftwareVersion).XmlName, SoftwareVersion.ToString());
                xmlWriter.WriteElementString(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, long>(t => t.Id).XmlName, Id.ToString());
                if (ProjectCrc != -1)
                {
                    xmlWriter.WriteElementString(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, long>(t => t.ProjectCrc).XmlName, ProjectCrc.ToString());
                }
                else
                {
                    xmlWriter.WriteElementString(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, long>(t => t.ProjectCrc).XmlName, string.Empty);
                }
                xmlWriter.WriteElementString(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, bool>(t => t.MapProjectCrc).XmlName, XmlConvert.ToString(MapProjectCrc));
                xmlWriter.WriteElementString(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, bool>(t => t.MapId).XmlName, XmlConvert.ToString(MapId));
                if (VersionNumber != -1)
                {
                    xmlWriter.WriteElementString(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, int>(t => t.VersionNumber).XmlName, VersionNumber.ToString());
                }
                else
                {
                    xmlWriter.WriteElementString(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, int>(t => t.VersionNumber).XmlName, string.Empty);
                }
                if (FsoeAddress != -1)
                {
                    xmlWriter.WriteElementString(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, int>(t => t.FsoeAddress).XmlName, FsoeAddress.ToString());
                }
                else
                {
                    xmlWriter.WriteElementString(this.PropertyAttribute<TargetSystemConfigTSafetyPLC, int>(t => t.FsoeAddress).XmlName, string.Empty);
                }
                // The element names here come from the attributes on TargetSystemConfigHSafetyPLC,
                // not on this class.
                xmlWriter.WriteElementString(this.PropertyAttribute<TargetSystemConfigHSafetyPLC, bool>(t => t.TakeOverSafetyAliasDeviceNamesInProcessImage).XmlName, XmlConvert.ToString(TakeOverSafetyAliasDeviceNamesInProcessImage));
                xmlWriter.WriteElementString(this.PropertyAttribute<TargetSystemConfigHSafetyPLC, bool>(t => t.TakeOverStandardAliasDeviceNamesInProcessImage).XmlName, XmlConvert.ToString(TakeOverStandardAliasDeviceNamesInProcessImage));
                // The BackupRestore element holds what WriteBackupRestoreToXml writes, then one Id
                // element per entry in SdsIds. InitializeBackupRestoreXmlNode reads these back
                // through //BackupRestore//Id. If SdsIds is null, the foreach throws and the
                // result becomes false.
                xmlWriter.WriteStartElement("BackupRestore");
                WriteBackupRestoreToXml(xmlWriter);
                foreach (int sdsId in SdsIds)
                {
                    xmlWriter.WriteElementString("Id", sdsId.ToString());
                }
                xmlWriter.WriteEndElement();
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Fills Needed, Activated and SdsIds from the BackupRestore element under
        /// TargetSystemConfig. Missing pieces are added to XmlDocument with defaults, so the shared
        /// document is changed in place.
        /// </summary>
        protected virtual void InitializeBackupRestoreXmlNode()
        {
            XmlNode targetSystemConfigParent = XmlDocument.SelectSingleNode("TargetSystemConfig");
            XmlElement backupRestore = targetSystemConfigParent.SelectSingleNode("BackupRestore") as XmlElement;

            // With no element at all, it is created with Needed "0" and Activated "False". The
            // else branch parses these back as 0 and false.
            if (backupRestore == null)
            {
                backupRestore = XmlDocument.CreateElement("BackupRestore");
                targetSystemConfigParent.AppendChild(backupRestore);

                backupRestore.SetAttribute("Needed", "0");
                backupRestore.SetAttribute("Activated", "False");
                this.Needed = 0;
                this.Activated = false;
                this.SdsIds = new List<int>();
            }
            else
            {
                if (backupRestore.Attributes["Needed"] == null)
                {
                    backupRestore.SetAttribute("Needed", "0");
                    this.Needed = 0;
                }
                else
                {
                    // int.Parse throws FormatException if the attribute text is not an integer,
                    // and this aborts the constructor that called it.
                    this.Needed = int.Parse(backupRestore.Attributes["Needed"].Value);
                }

                if (backupRestore.Attributes["Activated"] == null)
                {
                    backupRestore.SetAttribute("Activated", "False");
                    this.Activated = false;
                }
                else
                {
                    // bool.Parse accepts only "True" or "False" in any letter case, with optional
                    // surrounding whitespace; any other text throws.
                    this.Activated = bool.Parse(backupRestore.Attributes["Activated"].Value);
                }

                if (SdsIds == null)
                {
                    this.SdsIds = new List<int>();
                }

                // The XPath searches the whole document for Id elements at any depth below any
                // BackupRestore element. Each value is appended to SdsIds without clearing
                // existing entries, and non-numeric text makes Convert.ToInt32 throw.
                foreach (XmlNode item in XmlDocument.SelectNodes("//BackupRestore//Id"))
                {
                    int id = Convert.ToInt32(item.InnerText);
                    SdsIds.Add(id);
                }
            }
        }

        /// <summary>
        /// Clears the error list of messages under ten codes that cover target verification, SDS
        /// configuration checks, group checks, transformation and both compilation kinds.
        /// </summary>
        protected void RemoveDisplayedErrors()
        {
            mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("verifyTargetSystem");
            mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("sdsConfigurationVerification");
            mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("sdsConfigurationVerificationAdds");
            mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("sdsConfigurationVerificationNotMapped");
            mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("sdsConfigurationVerificationNotExisting");
            mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("sdsConfigurationVerificationWatchdog");
            mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("GroupConfigurationVerification");
            mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("Transformation");
            mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("Coded compilation");
            mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("Uncoded compilation");
        }
    }
}
