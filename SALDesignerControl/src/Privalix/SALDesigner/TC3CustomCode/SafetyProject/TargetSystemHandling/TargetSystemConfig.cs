/*
 * Defines the shared target system settings and the services derived targets build on. A nested
 * verifier checks alias devices, groups, models, safe addresses and connection ids against the
 * target's limits and posts each finding to the project's error list. An abstract online viewer
 * maps live states and diagnosis numbers to text and colours, leaving group and function block
 * mappings to each target. Save writes the XML into memory, reads it back as a check, and only
 * then overwrites FilePath. Device lists come from the project directory unless a multi-setting
 * list overrides them, and IsMultiSetting decides the kind of error task created.
 */
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig.ViewModel;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TaskHandling;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using System.Linq.Expressions;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific.ErrorListHandling;
using Microsoft.CSharp.RuntimeBinder;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UInt32BasedSerialization;

using System.IO;
using TaskErrorCategory = Microsoft.VisualStudio.Shell.TaskErrorCategory;
using AliasDeviceViewModelTabType = Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ViewModel.AliasDeviceTabViewModel.AliasDeviceViewModelTabType;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// Class representing the 'common' properties of a target device used for handling with SAL and the hardware
    /// </summary>
    public abstract class TargetSystemConfig : ICloneable, IDisposable
    {
        #region Constants
        /// <summary>
        /// Marker value held by both project CRC fields until a computed CRC is assigned. Compare
        /// against it to tell whether a CRC is known.
        /// </summary>
        public const int CRC_UNAVAILABLE = -40000;

        #endregion Constants

        #region protected fields




        /// <summary>
        /// The online and offline CRCs are kept separately and both start at CRC_UNAVAILABLE.
        /// Within this class only the OnlineProjectCRC and OfflineProjectCRC setters change them.
        /// </summary>
        protected int mIntOnlineProjectCRC = CRC_UNAVAILABLE;
        protected int mIntOfflineProjectCRC = CRC_UNAVAILABLE;

        /// <summary>
        /// Project node read by DisplayName, the alias device list properties, Save and the
        /// verifier. It is null after the parameterless constructor, so those members throw until
        /// it is set.
        /// </summary>
        protected SafetyProjectNode mSafetyProjectNode = null;
        #endregion protected fields

        #region Properties

        /// <summary>
        /// Document from the first constructor. Only CurrentlyVersionOfTargetSystemConfigXml reads
        /// it here; Save builds fresh XML from the properties instead of writing this document
        /// back.
        /// </summary>
        public XmlDocument XmlDocument { get; set; }
        /// <summary>
        /// File that Save writes. FileMode.Create is used, so an existing file is replaced
        /// entirely.
        /// </summary>
        public String FilePath { get; set; }

        public string CurrentlyVersionOfTargetSystemConfigXml
        {
            get
            {
                // GetAttribute returns an empty string for a missing Version attribute, and that
                // case is reported as "1.0", the oldest layout. WriteXmlStart always writes "1.5".
                // If no TargetSystemConfig root exists, the cast yields null and the getter
                // throws.
                if (string.IsNullOrEmpty(((XmlElement)XmlDocument.SelectSingleNode("TargetSystemConfig")).GetAttribute("Version")))
                {
                    return "1.0";
                }
                
                return ((XmlElement)XmlDocument.SelectSingleNode("TargetSystemConfig")).GetAttribute("Version");
            }
        }

        /// <summary>
        /// The TwinSAFE target system type
        /// </summary>
        [TargetSystemConfigParameter("TargetSystemType", "", "")]
        public TargetSystemTypeEnum TargetSystemType { get; set; }

        /// <summary>
        /// The TwinSAFE target system subtype
        /// </summary>
        [TargetSystemConfigParameter("TargetSystemSubType", "", "")]
        public string TargetSystemSubType { get; set; }

        /// <summary>
        /// The TwinSAFE target system object id
        /// </summary>
        [TargetSystemConfigParameter("TargetSystemObjectId", "", "")]
        public int TargetSystemObjectId { get; set; }

        /// <summary>
        /// The TwinSAFE target system object name
        /// </summary>
        [TargetSystemConfigParameter("TargetSystemObjectName", "", "")]
        public string TargetSystemObjectName { get; set; }

        /// <summary>
        /// The TwinSAFE target system Software Version
        /// </summary>
        [TargetSystemConfigParameter("SoftwareVersion", @"Software Version", @"UINT")]
        public string SoftwareVersion { get; set; }

        /// <summary>
        /// The TwinSAFE target system Software Version Number
        /// </summary>
        [TargetSystemConfigParameter("VersionNumber", @"Version Number", @"UINT")]
        public int VersionNumber { get; set; }

        /// <summary>
        /// Determines if the Project CRC shall be mapped
        /// </summary>
        [TargetSystemConfigParameter("MapProjectCRC", @"Map Project CRC", @"BOOL")]
        public bool MapProjectCrc { get; set; }

        /// <summary>
        /// The TwinSAFE FSoE-Address
        /// </summary>
        [TargetSystemConfigParameter("FSOEAddress", @"FSoE-Address", @"UDINT")]
        public int FsoeAddress { get; set; }

        public virtual bool IsExternal
        {
            get
            {
                // Base targets are not external. VerifyMultiUsageSafeAddress passes this flag to
                // the target-system warning selector when the target's address is shared.
                return false;
            }
        }

        /// <summary>
        /// The digit value of the software version of the target device. 
        /// </summary>
        public virtual int SoftwareVersionAsInt
        {
            // SoftwareVersion must be non-null. TrimEnd with an empty array trims trailing white
            // space, and the result must be exactly two characters; the first two characters are
            // then parsed. "12" gives 12, "07 " gives 7, "1.2" gives -1, and "A1" gives -1.
            get
            {
                // nur aktuell erste dezimale Stelle
                if (this.SoftwareVersion.TrimEnd(new char[] { }).Length != 2)
                {
                    return -1;
                }
                else
                {
                    int decDig;
                    if (Int32.TryParse(this.SoftwareVersion.Substring(0, 2), out decDig))
                    {
                        return decDig;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
        }

        /// <summary>
        /// Determines if the devices are taken over in the safety process image 
        /// </summary>
        [TargetSystemConfigParameter("TakeOverSafetyAliasDeviceNamesInProcessImage", "", "BOOL")]
        public bool TakeOverSafetyAliasDeviceNamesInProcessImage { get; set; }

        /// <summary>
        /// Determines if the devices for standard IO slaves are taken over in the standard process image 
        /// </summary>
        [TargetSystemConfigParameter("TakeOverStandardAliasDeviceNamesInProcessImage", "", "BOOL")]
        public bool TakeOverStandardAliasDeviceNamesInProcessImage { get; set; }
        #region import TSC Backup/Restore

        /// <summary>
        /// Needed
        /// </summary>
        public int Needed { get; set; }

        /// <summary>
        /// Activated
        /// </summary>
        public bool Activated { get; set; }

        /// <summary>
        /// sdsIds
        /// </summary>
        public List<int> SdsIds { get; set; }

        #endregion

        /// <summary>
        /// Comes from the project property "TargetSystem" on every read rather than from
        /// TargetSystemObjectName.
        /// </summary>
        public string DisplayName { get { return this.mSafetyProjectNode.GetProjectProperty("TargetSystem"); } } 

        #region CRC for offline and online project

        /// <summary>
        /// Definition of safety relevant parameter by using the attribute 'TargetSystemConfigParameter'.
        /// </summary>
        [TargetSystemConfigParameter("ProjectCRC", "", "")]
        public abstract long ProjectCrc
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the offline CRC calculated by the TwinSAFE Software
        /// </summary>
        public Int32 OfflineProjectCRC { get { return this.mIntOfflineProjectCRC; } set { this.mIntOfflineProjectCRC = value; } }

        /// <summary>
        /// Holds the online CRC calculated by the TwinSAFE Software
        /// </summary>
        public Int32 OnlineProjectCRC { get { return this.mIntOnlineProjectCRC; } set { this.mIntOnlineProjectCRC = value; } }
        #endregion CRC for offline and online project
        #endregion

        #region SupportedXxx Properties

        /// <summary>
        /// Capability flags each derived target must answer. ConnectionErrAckSupported is the one
        /// read in this code, by VerifyAliasDeviceComErrAckSetting, to reject a configured COM ERR
        /// Ack.
        /// </summary>
        public abstract bool FBInfoDataSupported { get; }

        public abstract bool GroupInfoDataSupported { get; }

        public abstract bool GroupInfoDiagSupported { get; }

        public abstract bool ConnectionInfoDataSupported { get; }

        public abstract bool ConnectionErrAckSupported { get; }

        public abstract bool IsDynamicPortionSafeAddressSupported { get; }

        /// <summary>
        /// Backup/restore support is false by default. Both ShowBackupRestorePropertyPage and
        /// IsSupportedBackupRestorePropertyPage return this value, so one override switches both.
        /// </summary>
        public virtual bool IsSupportedBackupRestore { get { return false; } }

        /// <summary>
        /// Documentation support is false by default. ShowDocumentationPropertyPage and
        /// IsSupportedDocumentationPropertyPage both forward to it.
        /// </summary>
        public virtual bool IsSupportedDocumentation { get { return false; } }

        /// <summary>
        /// Returns if the backup page and the restore page is supported.
        /// </summary>
        public virtual bool IsSupportedBackupRestoreForUserAdmin { get { return false; } }

        /// <summary>
        /// Returns the property 'IsSupportedBackupRestore'
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show backup restore property page]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowBackupRestorePropertyPage { get { return IsSupportedBackupRestore; } }

        /// <summary>
        /// Returns the specification 'IsSupportedDocumentation'.
        /// </summary>
        public bool ShowDocumentationPropertyPage { get { return IsSupportedDocumentation; } }

        /// <summary>
        /// Returns the specification 'CanCompile'.
        /// </summary>
        public virtual bool CanCompile { get { return false; } }

        /// <summary>
        /// Determines whether the UserAdministrationProperty page should shown in TwinCAT.
        /// </summary>
        public virtual bool ShowUserAdministrationPropertyPage
        {
            get
            {
                // The user administration page is shown by default, unlike the other pages;
                // overriding this getter hides it.
                return true;
            }
        }

        /// <summary>
        /// The specification property if the restore page is supported.
        /// </summary>
        public bool IsSupportedBackupRestorePropertyPage { get { return IsSupportedBackupRestore; } }

        /// <summary>
        /// The specification property if the documentation page is supported.
        /// </summary>
        public bool IsSupportedDocumentationPropertyPage { get { return IsSupportedDocumentation; } }


        #region Abstract Specifications

        /// <summary>
        /// Specifieds the TwinSAFE target system supports the FSoE connection types and modes of a set of Alias Devices. 
        /// </summary>
        public abstract List<ConnectionTypeAndModeEnum> SupportedConnectionTypesAndModes { get; }

        /// <summary>
        /// Specifies supported configurations of local I/O alias devices.
        /// </summary>
        public abstract LocalIOAliasDeviceConfigurations SupportedLocalIOAliasDeviceConfigurations { get; }

        /// <summary>
        /// Specifies the maximum message size for FSoE connections of this target system.
        /// </summary>
        public abstract Int32 Max_FSoEMessageSize { get; }

        /// <summary>
        /// Specifies the possibility of saving the target device configuration in a binary file.
        /// </summary>
        /// <remarks>
        /// This feature is used, for example, for a possible verification in the field of the user configuration by the SIL12 entity.
        /// </remarks>
        public abstract bool CanSaveBinFile { get; protected set; }

        /// <summary>
        /// Specifies the standard alias device sub types supported by the target system.
        /// </summary>
        internal abstract List<StandardAliasDevice.StandardAliasDeviceSubType> SupportedStandardDataTypes { get; }

        #endregion Abstract Specifications

        #endregion

        #region services

        /// <summary>
        /// Settings for the process image positions concerning the safety relevant data 
        /// </summary>
        public abstract TargetSystemProcessImage TargetSystemProcessImage { get; }

        /// <summary>
        /// Verification services 
        /// </summary>
        protected abstract VerifierSafetyPLC Verifier { get; }

        /// <summary>
        /// Online Viewer services 
        /// </summary>
        public abstract OnlineViewSafetyPLC OnlineViewer { get; }

        /// <summary>
        /// Debugger services 
        /// </summary>
        public abstract DebuggerSafetyPLC Debugger { get; }

        /// <summary>
        /// Specification of the possibility to adapt the mapped TwinCAT IoGroups of the I/O devices in the safety default project 
        /// </summary>
        public abstract bool IsTargetSystemCustomizable { get; }
        #endregion

        /// <summary>
        /// All verification reads devices through this property. A non-null
        /// SafetyAliasDevices_MultiSetting list takes the place of the directory's list; null means
        /// the project's own devices are used.
        /// </summary>
        internal List<SafetyAliasDevice> SafetyAliasDevices { get { return SafetyAliasDevices_MultiSetting ?? this.mSafetyProjectNode.AliasDeviceDirectory.SafetyAliasDevices; } }

        /// <summary>
        /// Null unless assigned. Any assigned list, empty included, becomes the device list
        /// returned by SafetyAliasDevices.
        /// </summary>
        internal List<SafetyAliasDevice> SafetyAliasDevices_MultiSetting { get; set; }

        /// <summary>
        /// Same override rule as SafetyAliasDevices, for the directory's local safety alias
        /// devices.
        /// </summary>
        internal List<SafetyAliasDevice> LocalSafetyAliasDevices { get { return LocalSafetyAliasDevices_MultiSetting ?? this.mSafetyProjectNode.AliasDeviceDirectory.LocalSafetyAliasDevices; } }

        /// <summary>
        /// IsMultiSetting below depends only on MultiSettingId being greater than 1, not on these
        /// lists. Ids 0 and 1 both count as a single setting.
        /// </summary>
        internal List<SafetyAliasDevice> LocalSafetyAliasDevices_MultiSetting { get; set; }

        #region MultiSetting Specification

        /// <summary>
		/// Returns the multi setting id.
		/// </summary>
		internal int MultiSettingId { get; set; }

		/// <summary>
		/// Determines whether the TargetSystemConfig is a multi setting.
		/// </summary>
		internal bool IsMultiSetting { get { return MultiSettingId > 1; } }

        #endregion MultiSetting Specification


        #region Abstract Methods

        /// <summary>
        /// Members each derived target must implement: CRC updates, cloning, verification,
        /// publishing, online view and debugger control, binary export and disposal. None of them
        /// is called from this base class.
        /// </summary>
        internal abstract void UpdateOnlineProjectCRC();

        internal abstract void UpdateProjectValues();

        public abstract Object Clone();

        /// <summary>
        /// Verify the device configuration against its limitations. 
        /// </summary>
        /// <param name="verLevel">Verification depth</param>
        /// <returns>Valid or invalid enum result</returns>
        public abstract VerificationResult Verify(VerificationLevel verLevel, bool removeErrMsgs = true);

        public abstract void CalculateOfflineProjectCrc();

        public abstract bool PublishProject();

        public abstract void StartOnlineView(Action<bool> setInOnlineViewAction);

        public abstract void StopOnlineView();

        public abstract void StartDebugger(Action<bool> setInOnlineViewAction);

        public abstract void StopDebugger();

        public abstract void DeleteProject();

        internal abstract void UpdateProjectCRC();

        /// <summary>
        /// Saves the content of the target system configuration to a binary file.
        /// </summary>
        /// <param name="fileName">The binary file name.</param>
        /// <returns>True if successful, else false.</returns>
        public abstract bool SaveBinFile(string fileName);

        /// <summary>
        /// Customization of the standard configuration for expert use.
        /// </summary>
        /// <returns>True if successful, else false.</returns>
        public abstract bool CustomizeSafetyProject();

        /// <summary>
        /// Get the requested supported of the COM ERR Ack at FSoE alias device level. 
        /// </summary>
        /// <param name="typeMode">Connection Type and Mode</param>
        /// <returns>The requested supported if 'true'</returns>
        public abstract bool ConnectionModuleFaultIsComErrSupported(ConnectionTypeAndModeEnum typeMode);

        internal abstract void SetDeviceInfo();

        public abstract void Dispose();
        #endregion region Abstract Methods

        #region ctor





        /// <summary>
        /// ctor when existing XML-Configuration is addes
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="spn"></param>
        public TargetSystemConfig(string filePath, XmlDocument xmlDoc, SafetyProjectNode spn)
        {
            // Only stores the path, the document and the project node; no XML is read here. The
            // GetInt32 and GetInt64 helpers below read values from the document.
            this.FilePath = filePath;
            this.XmlDocument = xmlDoc;
            mSafetyProjectNode = spn;
        }

        /// <summary>
        /// ctor when new one is created
        /// </summary>
        /// <param name="spn"></param>
        public TargetSystemConfig(SafetyProjectNode spn)
        {
            // New-configuration case: FilePath and XmlDocument remain null. FilePath must be set
            // before Save writes, and a document must be set before the version getter works.
            mSafetyProjectNode = spn;
        }

        /// <summary>
        /// ctor when new is done for cloning
        /// </summary>
        public TargetSystemConfig()
        {
        }
        #endregion ctor        

        /// <summary>
        /// Gives the number of diagnosis bytes for a function block type by matching its domain
        /// class id against three lists. RS, SR, AND, OR, timers and similar blocks give 0. Add,
        /// Limit, Scaling, Speed, SLI and similar blocks give 1. Twohand, Mon, CamMonitor,
        /// ConnShutdown, Estop and Muting give 2. A target can override it.
        /// </summary>
        public virtual UInt32 FbDiagnoseByteLength(Guid fbTypeGuid)
        {
            if (fbTypeGuid == FBRsBase.DomainClassId ||
                fbTypeGuid == FBSrBase.DomainClassId ||
                fbTypeGuid == FBOrBase.DomainClassId ||
                fbTypeGuid == FBAndBase.DomainClassId ||
                fbTypeGuid == FBDecoupleBase.DomainClassId ||
                fbTypeGuid == FBTonBase.DomainClassId ||
                fbTypeGuid == FBTon2Base.DomainClassId ||
                fbTypeGuid == FBTofBase.DomainClassId ||
                fbTypeGuid == FBLoadSensingBase.DomainClassId ||
                fbTypeGuid == FBViolationCNTBase.DomainClassId ||
                fbTypeGuid == FBXorBase.DomainClassId ||
                fbTypeGuid == FBSBTBase.DomainClassId
                )
            {
                // Blocks that are known to have no diagnosis byte; unknown ids end with the same
                // result below.
                return 0;
            }
            else if (fbTypeGuid == FBAddBase.DomainClassId ||
                fbTypeGuid == FBLimitBase.DomainClassId ||
                fbTypeGuid == FBSubBase.DomainClassId ||
                fbTypeGuid == FBScalingBase.DomainClassId ||
                fbTypeGuid == FBOpmodeBase.DomainClassId ||
                fbTypeGuid == FBMulBase.DomainClassId ||
                fbTypeGuid == FBDivBase.DomainClassId ||
                fbTypeGuid == FBCounterBase.DomainClassId ||
                fbTypeGuid == FBEdmBase.DomainClassId ||
                fbTypeGuid == FBEnvelopeBase.DomainClassId ||
                fbTypeGuid == FBSLIBase.DomainClassId ||
                fbTypeGuid == FBSLI2Base.DomainClassId ||
                fbTypeGuid == FBCompareBase.DomainClassId ||
                fbTypeGuid == FBSpeedBase.DomainClassId ||
                fbTypeGuid == FBSLPBase.DomainClassId ||
                fbTypeGuid == FBAdvPosMonBase.DomainClassId)
            {
                // One diagnosis byte; for example, FBLimitBase.DomainClassId returns 1.
                return 1;
            }
            else if (fbTypeGuid == FBTwohandBase.DomainClassId ||
                fbTypeGuid == FBMonBase.DomainClassId ||
                fbTypeGuid == FBCamMonitorBase.DomainClassId ||
                fbTypeGuid == FBConnShutdownBase.DomainClassId ||
                fbTypeGuid == FBEstopBase.DomainClassId ||
                fbTypeGuid == FBMutingBase.DomainClassId)
            {
                // Two diagnosis bytes for these six types.
                return 2;
            }
            else
            {
                // Any id in none of the lists, Guid.Empty included, returns 0. A new block type
                // with diagnosis therefore needs an entry above.
                return 0;
            }
        }

        /// <summary>
        /// Writes the start part and then the end part through the CRC-aware writer, flushes writer
        /// and stream, and disposes the writer. The result is false if either part reports a
        /// failure; Save then throws XmlException.
        /// </summary>
        private bool ToXml(MemoryStream memStream)
        {
            bool ret = true;


            using (TargetSystemConfigXmlCrcWriter xmlWriter = new TargetSystemConfigXmlCrcWriter(memStream))
            {

                // WriteXmlStart opens the document and the root element and WriteXmlEnd closes
                // both, so an override that adds content must write it within WriteXmlStart.
                ret = WriteXmlStart(xmlWriter);

                // &= keeps a failure from the start part but still runs the end part; the result
                // is true only if both succeed.
                ret &= WriteXmlEnd(xmlWriter);

                // Flushing moves buffered XML into memStream before Save rewinds it for the
                // read-back check.
                xmlWriter.Flush();

                memStream.Flush();
            }
            return ret;
        }

        #region Write TSC Xml Part
        /// <summary>
        /// Writes the xml start element
        /// </summary>
        /// <param name="xmlWriter"></param>
        /// <returns></returns>
        protected virtual bool WriteXmlStart(XmlWriter xmlWriter)
        {
            bool ret = true;
            try
            {
                // Writes the declaration and the root TargetSystemConfig element with Version
                // "1.5", which the version getter later reports for files saved here.
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement("TargetSystemConfig");
                xmlWriter.WriteAttributeString("Version", "1.5");
                // Element names are read from the TargetSystemConfigParameter attribute's XmlName,
                // so changing the attribute changes the written name. A missing attribute makes
                // PropertyAttribute return null and this access throw, which the catch reports as
                // false.
                xmlWriter.WriteElementString(this.PropertyAttribute((TargetSystemConfig t) => t.TargetSystemType).XmlName, this.TargetSystemType.ToString());

                // A null or empty subtype becomes "None" on the object itself before it is
                // written, so Save changes TargetSystemSubType. The verifier checks for "None" to
                // word its messages without a target name.
                if (string.IsNullOrEmpty(this.TargetSystemSubType))
                    this.TargetSystemSubType = "None";

                xmlWriter.WriteElementString(this.PropertyAttribute((TargetSystemConfig t) => t.TargetSystemSubType).XmlName, this.TargetSystemSubType.ToString());
            }
            catch
            {
                // Every exception is swallowed here and reported only as false, which can leave
                // the writer mid-document.
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Writes the xml end element
        /// </summary>
        /// <param name="xmlWriter"></param>
        /// <returns></returns>
        protected virtual bool WriteXmlEnd(XmlWriter xmlWriter)
        {
            bool ret = true;
            try
            {
                // Closes the root element opened in WriteXmlStart and ends the document; exactly
                // those elements must still be open.
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
            }
            catch
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// write to backup-RestoreObject to xml
        /// </summary>
        /// <param name="xmlWriter"></param>
        protected virtual void WriteBackupRestoreToXml(XmlWriter xmlWriter)
        {
            // write to tsc backup/restore 
            xmlWriter.WriteAttributeString("Needed", this.Needed.ToString());
            // Attributes may only be written while an element's start tag is open, so call this
            // right after WriteStartElement and before any child content. The flag is written as
            // "true" or "false" by XmlConvert.
            xmlWriter.WriteAttributeString("Activated", XmlConvert.ToString(this.Activated));
        }
        #endregion Write TSC Xml Part

        /// <summary>
        /// Three stages: serialize into a memory buffer, read the buffer back through the CRC
        /// reader to prove it parses, and copy it to FilePath only when the project node allows
        /// editing that file. A failure in the first two stages throws XmlException and the file on
        /// disk stays as it was.
        /// </summary>
        public virtual void Save()
        {
            MemoryStream memStream = null;
            try
            {

                // save memStream
                memStream = new MemoryStream();
                // Serializing to memory first keeps a failed serialization from truncating the
                // existing file.
                if (!ToXml(memStream))
                {
                    throw new XmlException(string.Format("Saving of target system device failed due to a serialization failure."));
                }
                // test deserialization and throw error message instead here if that fails
                try
                {
                    // Rewinding is needed because writing left the position at the end; otherwise
                    // the reader would hit EOF at once and check nothing.
                    memStream.Position = 0;
                    using (TargetSystemConfigXmlCrcReader reader = new TargetSystemConfigXmlCrcReader(memStream))
                    {
                        // Reading every node is the whole check. Any reader exception is caught
                        // below and rethrown as XmlException with the inner exception's text.
                        while (!reader.EOF)
                        {
                            reader.Read();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The caught exception goes into the message through ToString; it is not set
                    // as InnerException.
                    throw new XmlException(string.Format("Saving of target system device failed due to a (de-)serialization failure: {0}", ex));
                }

                // Check EditFile PendingState
                if (mSafetyProjectNode.CanEditFile(FilePath))
                {
                    // FileMode.Create creates the file or truncates an existing one, and WriteTo
                    // copies the full buffer regardless of its position. If CanEditFile returns
                    // false, Save ends without writing and without an error.
                    using (FileStream fileStream = new FileStream(this.FilePath, FileMode.Create, FileAccess.Write))
                    {
                        memStream.WriteTo(fileStream);
                    }
                }
            }
            finally
            {
                // The buffer is released on all paths, including both XmlException throws.
                if (memStream != null)
                {
                    memStream.Dispose();
                }
            }
        }
        #region Get Attribute of Property
        /// <summary>
        /// Get the 'TargetSystemConfigParameter' attribute of an expression.
        /// </summary>
        /// <typeparam name="T">Class type of the container</typeparam>
        /// <param name="expression">The property of the class</param>
        /// <returns>The requested attribute, null if not available</returns>
        public virtual TargetSystemConfigParameter PropertyAttribute<T, TReturn>(Expression<Func<T, TReturn>> expression)
        {
            // Takes the property name from the lambda, looks it up on this instance's runtime
            // type, and returns its TargetSystemConfigParameter attribute, or null if it has none.
            // An unknown property name makes GetProperty return null and GetCustomAttribute throw
            // ArgumentNullException.
            return Attribute.GetCustomAttribute(this.GetType().GetProperty(Names.GetPropertyName(expression)), typeof(TargetSystemConfigParameter)) as TargetSystemConfigParameter;
        }

        /// <summary>
        /// Determines whether the provided alias device type can be used as a local device.
        /// </summary>
        /// <param name="type">Alias device type</param>
        /// <returns>True, if alias device type can be used as a local device</returns>
        public virtual bool CanBeUsedAsLocalIODevice(AliasDeviceType type)
        {
            // Without a list of local configurations no type can be local. Otherwise the type must
            // appear in at least one supported configuration; see CanBeLocal.
            if (SupportedLocalIOAliasDeviceConfigurations == null)
            {
                return false;
            }
            return SupportedLocalIOAliasDeviceConfigurations.CanBeLocal(type);
        }


        /// <summary>
        /// Sort function for two Safety-Alias-Device-Nodes.
        /// </summary>
        /// <param name="sad1"></param>
        /// <param name="sad2"></param>
        /// <returns></returns>
        public virtual int CompareSafetyAliasDeviceNodesAccordingProcessImagePosition(SafetyAliasDevice sad1, SafetyAliasDevice sad2)
        {
            // Returns sad2.ConnectionNo minus sad1.ConnectionNo, so sorting with it orders devices
            // from the highest connection number to the lowest; equal numbers give 0.
            return sad2.ConnectionNo - sad1.ConnectionNo;
        }

        /// <summary>
        /// The child node must exist, because a missing node leads to a null InnerText access.
        /// Empty text gives -1; other text is passed to StringParsing.ParseHexDecValue without
        /// catching its errors.
        /// </summary>
        protected int GetInt32FromTSCXmlHexStringEmpty(XmlNode targetConfig, string nodeName)
        {
            if (!string.IsNullOrEmpty(targetConfig.SelectSingleNode(nodeName).InnerText))
            {
                return StringParsing.ParseHexDecValue(targetConfig.SelectSingleNode(nodeName).InnerText);
            }
            else
            {
                // -1 marks empty text, so a value of -1 stored in the node reads the same as an
                // empty node.
                return -1;
            }
        }

        /// <summary>
        /// Decimal int parse with the invariant culture; empty or unparsable text gives -1. "42"
        /// gives 42, " 7 " gives 7 because NumberStyles.Integer allows surrounding white space, and
        /// "0x10" gives -1. The node must exist.
        /// </summary>
        protected int GetInt32FromTSCStringEmpty(XmlNode targetConfig, string nodeName)
        {
            int parsed = -1;
            if (!string.IsNullOrEmpty(targetConfig.SelectSingleNode(nodeName).InnerText))
            {
                if (!int.TryParse(targetConfig.SelectSingleNode(nodeName).InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
                {
                    // A failed TryParse leaves parsed at 0, so it is set back to -1 to keep a
                    // single failure value.
                    parsed =  -1;
                }
            }
            return parsed;
        }

        /// <summary>
        /// 64-bit reader with stricter rules: long.Parse uses the current culture and throws
        /// FormatException or OverflowException on bad text; only empty text gives -1. A missing
        /// node also throws.
        /// </summary>
        protected long GetInt64FromTSCStringEmpty(XmlNode targetConfig, string nodeName)
        {
            if (!string.IsNullOrEmpty(targetConfig.SelectSingleNode(nodeName).InnerText))
            {
                return long.Parse(targetConfig.SelectSingleNode(nodeName).InnerText);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Lenient 64-bit reader. An absent node gives -1 and leaves the document as it is. Text
        /// accepted by StringParsing.TryParseHexDecValue gives its value. Rejected text gives -1
        /// and clears the node's text in the loaded document.
        /// </summary>
        protected long GetInt64FromTSCXmlHexStringNA(XmlNode targetConfig, string nodeName)
        {
            long ret = -1; ;

            XmlNode node = targetConfig.SelectSingleNode(nodeName);


            // These null checks make a missing node return -1 instead of throwing, which sets the
            // NA helpers apart from the Empty helpers.
            if (node != null && node.InnerText != null)
            {
                long parsed;
                if (StringParsing.TryParseHexDecValue(node.InnerText, out parsed))
                {
                    ret = parsed;
                }
                else
                {
                    // Clearing the text edits XmlDocument in place, so the next read of this node
                    // sees an empty value.
                    node.InnerText = string.Empty;
                }
            }
            return ret;
        }

        /// <summary>
        /// Decimal int counterpart of the 64-bit NA helper: an absent node gives -1, and unparsable
        /// text gives -1 and empties the node. Int32.TryParse here follows the current culture.
        /// "300" gives 300, while "abc" gives -1 and leaves an empty node.
        /// </summary>
        protected int GetInt32FromTSCStringNA(XmlNode targetConfig, string nodeName)
        {
            int ret = -1; ;

            XmlNode node = targetConfig.SelectSingleNode(nodeName);

            if (node != null && node.InnerText != null)
            {
                int parsed;
                if (Int32.TryParse(node.InnerText, out parsed))
                {
                    ret = parsed;
                }
                else
                {
                    node.InnerText = string.Empty;
                }
            }
            return ret;
        }

        #endregion Properties of XML-Config

        #region FSoE connection states


/// <summary>
/// Verifies a target's configuration and posts each finding as a task to the project's error list.
/// Most checks carry on after a finding, so one run reports everything it can see. Limits such as
/// supported connection modes, maximum message size and the target's own FSoE address come from the
/// target; devices, groups and settings come from the project node.
/// </summary>
public class VerifierSafetyPLC
        {
            #region protected fields

            protected SafetyProjectNode mSafetyProjectNode;
            /// <summary>
            /// The TargetSystemConfigTSafePLC object.
            /// </summary>
            protected TargetSystemConfig mTsc;

            /// <summary>
            /// False at start and reachable only through ExitsAnySoftwareVersionDependentError; no
            /// check in this class changes it.
            /// </summary>
            protected bool mAnySoftwareVersionDependentError = false;

            internal bool ExitsAnySoftwareVersionDependentError
            {
                get { return this.mAnySoftwareVersionDependentError; }
                set { this.mAnySoftwareVersionDependentError = value; }
            }

            #endregion protected fields

            /// <summary>
            /// Stores the project node, used for the error list and project data, and the target,
            /// used for its limits, device lists and the IsMultiSetting switch read by the list
            /// helpers.
            /// </summary>
            public VerifierSafetyPLC(SafetyProjectNode spn, TargetSystemConfig tsc)
            {
                this.mSafetyProjectNode = spn;
                this.mTsc = tsc;
            }

            #region Helper Methods

            /// <summary>
            /// Add an error to the error list
            /// </summary>
            /// <param name="errorDesc">Error description</param>
            /// <param name="errorSubCategory">Error SubCategory</param>
            /// <param name="aliasDevice">The alias device element, used as error item's the double click navigation reference</param>
            /// <param name="tabType">The alias device view model tab type used as error item's navigation feature</param>
            protected void AddSdsConfigurationError(string errorDesc, string errorSubCategory, AliasDevice aliasDevice, AliasDeviceViewModelTabType tabType)
            {
                // Adds an error-category SDSErrorListTask tied to the device and tab.
                // IsMultiSetting is not consulted here, unlike in AddToAliasDeviceErrorList.
                SDSErrorListTask task = new SDSErrorListTask(errorDesc, TaskErrorCategory.Error, errorSubCategory, aliasDevice, tabType);
                mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
            }

            /// <summary>
            /// Add a warning to the error list
            /// </summary>
            /// <param name="errorDesc">Warning description</param>
            /// <param name="errorSubCategory">Warning subcategory</param>
            /// <param name="aliasDevice">The alias device element, used as warning item's the double click navigation reference</param>
            /// <param name="tabType">The alias device view model tab type used as warning item's navigation feature</param>
            protected void AddSdsConfigurationWarning(string errorDesc, string errorSubCategory, AliasDevice aliasDevice, AliasDeviceViewModelTabType tabType)
            {
                // Warning twin of AddSdsConfigurationError; it also ignores IsMultiSetting.
                SDSErrorListTask task = new SDSErrorListTask(errorDesc, TaskErrorCategory.Warning, errorSubCategory, aliasDevice, tabType);
                mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
            }

            /// <summary>
            /// Adds an error to the target system error list. 
            /// It will set up a MultiSettingErrorListTask for multi settings and a TargetSystemErrorListTask otherwise.
            /// </summary>
            /// <param name="text">error text</param>
            /// <param name="category">error category</param>
            /// <param name="subCat">sub category</param>
            /// <param name="safetyProjectNode">The safety project node.</param>
            protected void AddToTargetSystemErrorList(string text, TaskErrorCategory category, string subCat, SafetyProjectNode safetyProjectNode)
            {
                // A single setting gets a TargetSystemErrorListTask on the project node. A multi
                // setting gets a MultiSettingErrorListTask that also carries this target
                // configuration.
                if (!this.mTsc.IsMultiSetting)
                {
                    TargetSystemErrorListTask task = new TargetSystemErrorListTask(text, category, subCat, this.mSafetyProjectNode);
                    this.mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
                }
                else
                {
                    MultiSettingErrorListTask task = new MultiSettingErrorListTask(text, category, subCat, this.mSafetyProjectNode, this.mTsc);
                    this.mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
                }
            }

            /// <summary>
            /// Adds an error to the alias device error list. 
            /// </summary>
            /// <param name="text">error text</param>
            /// <param name="category">error category</param>
            /// <param name="subCat">sub category</param>
            /// <param name="aliasDevice">The alias device element, used as error item's the double click navigation reference.</param>
            /// <param name="tabTypeToNavigateTo">The alias device view model tab type used as error item's navigation feature</param>
            protected void AddToAliasDeviceErrorList(string text, TaskErrorCategory category, string subCat, AliasDevice aliasDevice, AliasDeviceViewModelTabType tabTypeToNavigateTo)
            {
                // Single setting: Error and Warning go to the device-linked helpers above, and any
                // other category adds nothing. Multi setting: a MultiSettingErrorListTask tied to
                // the target is added instead, without device or tab.
                if (!this.mTsc.IsMultiSetting)
                {
                    if (category == TaskErrorCategory.Error)
                    {
                        this.AddSdsConfigurationError(text, subCat, aliasDevice, tabTypeToNavigateTo);
                    }
                    else if (category == TaskErrorCategory.Warning)
                    {
                        this.AddSdsConfigurationWarning(text, subCat, aliasDevice, tabTypeToNavigateTo);
                    }
                }
                else
                {
                    MultiSettingErrorListTask task = new MultiSettingErrorListTask(text, category, subCat, this.mSafetyProjectNode, this.mTsc);
                    this.mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
                }
            }

            #endregion region Helper Methods

            #region static definitions of TSC related SAL FBs, Connections and errors
            #endregion region static definitions of TSC related SAL FBs, Connections and errors

            #region verify Project





            #endregion verify Project

            #region verify process image

            /// <summary>
            /// Consistency and plausibility checks of the TwinSAFE target system specific process image.
            /// </summary>
            /// <param name="verLevel">The verification depth</param>
            /// <returns>True, if success; else false.</returns>
            public virtual VerificationResult VerifyProcessImage(VerificationLevel verLevel)
            {
                // Every non-PROFIsafe device whose write data or read data exceeds
                // Max_FSoEMessageSize bytes adds one error and makes the result Invalid; the loop
                // still visits all devices.
                VerificationResult ret = VerificationResult.Valid;
                foreach (SafetyAliasDevice sa in this.mTsc.SafetyAliasDevices.Where(sappl => !(sappl.ConnectionType == ConnectionTypeEnum.PROFIsafe)))
                {

                    // Bits are turned into bytes by integer division, so a partial byte is
                    // dropped. 100 bits count as 12 bytes and pass a 12-byte limit, while 104 bits
                    // count as 13 and fail.
                    if ((sa.DataType.GetBitSize(DataTypeConversionTarget.ByteSizeWriteData) / 8 > this.mTsc.Max_FSoEMessageSize ||
                        sa.DataType.GetBitSize(DataTypeConversionTarget.ByteSizeReadData) / 8 > this.mTsc.Max_FSoEMessageSize))
                    {
                        SDSErrorListTask task = new SDSErrorListTask(
                            string.Format("The message byte size of the connection '{0}' is too large. The chosen target system {1} only supports message sizes up to and including {2} bytes.", sa.Name, this.mTsc.TargetSystemObjectName, this.mTsc.Max_FSoEMessageSize),
                            TaskErrorCategory.Error, "verifyProcessImage", sa, AliasDeviceViewModelTabType.ProcessImageTab);
                        this.mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
                        ret = VerificationResult.Invalid;
                    }

                }
                return ret;
            }
            #endregion region verify process image

            #region Verify TSC and TaskId

            /// <summary>
            /// Verifies the connected TargetSystemTask Id related to the safety project
            /// </summary>
            /// <param name="taskId"></param>
            /// <returns></returns>
            public virtual VerificationResult VerifyTaskId(Int32 taskId)
            {
                VerificationResult ret = VerificationResult.Valid;
                // -1 stands for "no task assigned"; every other id, 0 included, is accepted.
                if (taskId == -1)
                {
                    TargetSystemErrorListTask task = new TargetSystemErrorListTask("The Project is not assigned to a Task",
                         TaskErrorCategory.Error, "verifyTargetSystem", mSafetyProjectNode);
                    this.mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
                    ret = VerificationResult.Invalid;
                }

                return ret;
            }

            /// <summary>
            /// Verifies the tsc data file against file changes from extern modifications.
            /// </summary>
            /// <returns></returns>
            public virtual VerificationResult VerifyTargetSystem(VerificationLevel verLevel)
            {
                VerificationResult ret = VerificationResult.Valid;
                // Depends only on the target system handler's FileCrcMismatch flag. The message
                // names the project file without its extension.
                if (mSafetyProjectNode.TargetSystemHandler.FileCrcMismatch)
                {
                    TargetSystemErrorListTask task = new TargetSystemErrorListTask(
                        string.Format(Resources.TargetSystem_XmlCrcMismatchMessage, Path.GetFileNameWithoutExtension(mSafetyProjectNode.ProjectFile)),
                        TaskErrorCategory.Error, "verifyTargetSystem", mSafetyProjectNode);
                    this.mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);

                    ret = VerificationResult.Invalid;
                }
                return ret;
            }
            #endregion

            #region Verify TSGroup

            /// <summary>
            /// Verify the Configuration of the Groups of the project
            /// </summary>
            /// <returns>True if verification is positive, else false.</returns>
            public virtual VerificationResult VerifyGroupConfiguration()
            {
                // Folds the result of VerifySingleGroupConfiguration into valid with &, calling it
                // once per group info.
                VerificationResult valid = VerificationResult.Valid;

                foreach (TwinSAFEGroupInfo twinsafeGroupInfo in ((SafetyC)this.mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage).ListOfGroupInfos)
                {

                    valid &= this.VerifySingleGroupConfiguration();
                }
                return valid;
            }

            /// <summary>
            /// Verifies all TSGroup Configurations.
            /// </summary>
            /// <returns>True if verification is positive, else false.</returns>
            public virtual VerificationResult VerifySingleGroupConfiguration()
            {
                // For each group of the application language, which must cast to SafetyC, this
                // checks that its group configuration loads and that the ErrAck port has at least
                // one mapping. Each failure adds a GroupErrorListTask and sets Invalid, and the
                // loop moves on.
                VerificationResult valid = VerificationResult.Valid;


                // iterate over all TSGroups
                foreach (TwinSAFEGroupInfo twinSAFEGroupInfo in ((SafetyC)this.mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage).ListOfGroupInfos)
                {
                    // try get the GroupConfiguration
                    GroupConfig groupConfig;
                    // GroupNodeID.Value throws when a group info has no node id, so each group
                    // must carry one.
                    if (!this.mSafetyProjectNode.GroupConfigHandler.TryGetGroupConfig(twinSAFEGroupInfo.GroupNodeID.Value, out groupConfig))
                    {
                        GroupErrorListTask task = new GroupErrorListTask("Group Configuration cannot be loaded",
                            TaskErrorCategory.Error, "GroupConfigurationVerification", (SafetyFolderNode)mSafetyProjectNode.GetHierarchyNode(twinSAFEGroupInfo.GroupNodeID.Value), groupConfig != null ? groupConfig.SafetyFileNode : null);
                        // A load failure points the user to the general tab. groupConfig comes
                        // from the failed lookup, so the task usually has no file node.
                        task.TabTypeToNavigateTo = GroupConfigBaseTabViewModel.GroupConfigViewModelTabType.GeneralTab;
                        this.mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
                        valid = VerificationResult.Invalid;
                    }
                    else if (groupConfig.GroupPortsConfig.FirstOrDefault(p => p.GroupPortXmlName == TargetSystemConfigTSafetyPLC.GroupPorts.ErrAck).GroupPortMappings.FirstOrDefault() == null)
                    {
                        //It's necessary to wire twinsafe group error ack output when the target system has a twinsafe group and twinsafe connections
                        GroupErrorListTask task = new GroupErrorListTask("Error Ack must be connected",
                            TaskErrorCategory.Error, "GroupConfigurationVerification", (SafetyFolderNode)mSafetyProjectNode.GetHierarchyNode(twinSAFEGroupInfo.GroupNodeID.Value), groupConfig.SafetyFileNode);
                        // A missing ErrAck mapping points the user to the ports tab of that
                        // group's configuration.
                        task.TabTypeToNavigateTo = GroupConfigBaseTabViewModel.GroupConfigViewModelTabType.PortsTab;
                        this.mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
                        valid = VerificationResult.Invalid;
                    }
                    
                    
                }
                return valid;
            }

            #endregion Verify TSGroup

            #region Verify SAL

            protected virtual VerificationResult VerifyAliasDeviceAgainstSupportedConnectionTypesAndModes(SafetyAliasDevice safetyAliasDevice)
            {
                // The device's connection type and mode must be listed in
                // SupportedConnectionTypesAndModes; otherwise one error is added on its connection
                // tab.
                ConnectionTypeAndModeEnum typeMode = safetyAliasDevice.ConnectionTypeAndMode;
                if (this.mTsc.SupportedConnectionTypesAndModes.Contains(typeMode))
                {
                    return VerificationResult.Valid;
                }
                else
                {
                    string msgFormat = @"The target system '{0}' does not support the connection type and mode '{1}' of the alias device '{2}'";
                    // The enum's TypeConverter provides the type and mode text used in the
                    // message.
                    string typeModeString = TypeDescriptor.GetConverter(typeMode).ConvertToString(typeMode);
                    string msg = string.Format(msgFormat, this.mTsc.TargetSystemSubType, typeModeString, safetyAliasDevice.Name);
                    // A subtype of "None", stored by WriteXmlStart in place of an empty subtype,
                    // selects the message without a target name.
                    if (this.mTsc.TargetSystemSubType.CompareTo("None") == 0)
                    {
                        msg = string.Format(@"The target system does not support the connection type and mode '{0}' of the alias device '{1}'", typeModeString, safetyAliasDevice.Name);
                    }
                    this.AddSdsConfigurationError(msg, "sdsConfigurationVerification", safetyAliasDevice, AliasDeviceViewModelTabType.ConnectionTab);
                    return VerificationResult.Invalid;
                }
            }

            protected virtual VerificationResult VerifyAliasDeviceComErrAckSetting(SafetyAliasDevice safetyAliasDevice)
            {
                // Acts only on a set COM ERR Ack, meaning not null and not LinkType.Unset. The
                // target must support it. An alias-device link must reach an existing input with
                // the same bit offset and, when both ids are non-zero, the same function id.
                var ret = VerificationResult.Valid;

                if (safetyAliasDevice.ComErrAck != null && safetyAliasDevice.ComErrAck.Type != SafetyAliasDeviceComErrAck.LinkType.Unset)
                {
                    if (!this.mTsc.ConnectionErrAckSupported)
                    {
                        string msg = string.Format(@"The target system '{0}' does not support a connection COM ERR Ack. Please remove the set COM ERR Ack at the AliasDevice '{1}'.", this.mTsc.TargetSystemSubType, safetyAliasDevice.Name);
                        this.AddSdsConfigurationError(msg, "sdsConfigurationVerification", safetyAliasDevice, AliasDeviceViewModelTabType.ConnectionTab);
                        // This finding only clears ForceHardwareRecreation from ret; the checks
                        // below still run.
                        ret &= (~VerificationResult.ForceHardwareRecreation);
                    }

                    if (safetyAliasDevice.ComErrAck.IsUpgradeNeeded)
                    {
                        // Upgrade happens before Value1 to Value4 are read, so the link fields are
                        // read in their upgraded form.
                        safetyAliasDevice.ComErrAck.Upgrade(this.mTsc.mSafetyProjectNode.AliasDeviceDirectory, this.mTsc.mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage as SafetyDsl);
                    }

                    if (SafetyAliasDeviceComErrAck.LinkType.AliasDevice == safetyAliasDevice.ComErrAck.Type)
                    {
                        // For an alias-device link: Value1 is the linked connection id, Value2 the
                        // IO direction, Value3 the bit offset within the linked device's data, and
                        // Value4 the expected function id.
                        int linkedConnectionId = (int)safetyAliasDevice.ComErrAck.Value1;
                        IoDirection direction = (IoDirection)safetyAliasDevice.ComErrAck.Value2;
                        int bitOffs = (int)safetyAliasDevice.ComErrAck.Value3;
                        int linkedFunctionId = (int)safetyAliasDevice.ComErrAck.Value4;

                        // A direction other than In is reported, but the existence checks still
                        // follow, so one device can get two errors.
                        if (direction != IoDirection.In)
                        {
                            string msg = string.Format(@"The specified COM ERR Ack at AliasDevice '{0}' is not an input.", safetyAliasDevice.Name);
                            this.AddSdsConfigurationError(msg, "sdsConfigurationVerification", safetyAliasDevice, AliasDeviceViewModelTabType.ConnectionTab);
                            ret = VerificationResult.Invalid;
                        }

                        string msgNotExists = string.Format(@"The specified COM ERR Ack at AliasDevice '{0}' does not exist.", safetyAliasDevice.Name);
                        // The linked device is looked up by connection id in the project's alias
                        // device directory; null means the Ack target does not exist.
                        AliasDevice linkedDevice = this.mTsc.mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(linkedConnectionId);
                        if (linkedDevice == null)
                        {
                            this.AddSdsConfigurationError(msgNotExists, "sdsConfigurationVerification", safetyAliasDevice, AliasDeviceViewModelTabType.ConnectionTab);
                            ret = VerificationResult.Invalid;
                        }
                        else
                        {


                            // Direction and bit offset must both match for the IO to count.
                            IAliasDeviceIO io = linkedDevice.IOs.FirstOrDefault(i => i.Direction == direction && i.BitOffsData == bitOffs);
                            if (io == null)
                            {
                                this.AddSdsConfigurationError(msgNotExists, "sdsConfigurationVerification", safetyAliasDevice, AliasDeviceViewModelTabType.ConnectionTab);
                                ret = VerificationResult.Invalid;
                            }
                            else if (linkedFunctionId != 0 && io.FunctionId != 0 && linkedFunctionId != io.FunctionId)
                            {
                                // Function id 0 on either side is a wildcard. Linked 5 with IO 5
                                // passes, linked 0 with IO 5 passes, and linked 3 with IO 5 fails
                                // with the "does not exist" text.
                                this.AddSdsConfigurationError(msgNotExists, "sdsConfigurationVerification", safetyAliasDevice, AliasDeviceViewModelTabType.ConnectionTab);
                                ret = VerificationResult.Invalid;
                            }
                        }
                    }
                }

                return ret;
            }

            /// <summary>
            /// Master configuration verification.
            /// </summary>
            public virtual VerificationResult VerifySdsConfiguration(VerificationLevel verLevel)
            {
                // Runs the checks in a fixed order: file CRC and file presence for alias devices;
                // per-device checks for non-local safety devices; safe-address range and reuse;
                // connection id reuse; safe timers; and standard alias device subtypes. All
                // findings are collected before the combined result is returned.
                VerificationResult success = VerificationResult.Valid;

                //Array für verschiedene Devices
                List<SafetyAliasDevice> safetyAliasDevicesWithSafeAddress;
                List<SafetyAliasDevice> safetyAliasDevicesWithConnectionId;

                //Test if file crc changes are not enabled
                foreach (AliasDevice aliasDevice in this.mSafetyProjectNode.AliasDeviceDirectory.AliasDevices)
                {
                    // Walks the directory's whole AliasDevices list, not the target's
                    // SafetyAliasDevices, so multi-setting lists do not limit this check.
                    if (aliasDevice.FileCrcMismatch)
                    {
                        SDSErrorListTask task = new SDSErrorListTask("The calculated CRC checksum for the alias device file \"" + Path.GetFileNameWithoutExtension(aliasDevice.Name) + "\" does not match the saved CRC checksum. Please verify the parameters of the alias device properties",
                            TaskErrorCategory.Error, "sdsConfigurationVerification", aliasDevice);
                        this.mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
                        success = VerificationResult.Invalid;
                    }
                }

                safetyAliasDevicesWithSafeAddress = new List<SafetyAliasDevice>();
                safetyAliasDevicesWithConnectionId = new List<SafetyAliasDevice>();

                //Test if file exits with full origin
                foreach (
                    AliasDevice aliasDevice in
                    this.mSafetyProjectNode.AliasDeviceDirectory.AliasDevices.Where(ad => !File.Exists(ad.SafetyFileNode.Url)))
                {
                    // A device whose file node URL is not found on disk gets an error. File.Exists
                    // also returns false for an invalid path, so that case is reported too.
                    SDSErrorListTask task = new SDSErrorListTask("Alias Device \"" + aliasDevice.Name +"\" does not exist on hard disk",
                        TaskErrorCategory.Error, "sdsConfigurationVerification", aliasDevice);
                    this.mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
                    success = VerificationResult.Invalid;
                }

                //NOTE: Mismatch Error/Warning if there is no type mapping
                TaskErrorCategory aliasDeviceAutoLinkMismatchTaskCategory = TaskErrorCategory.Error;
                // The project setting chooses Error or Warning for auto-link mismatches. An
                // unknown setting throws NotImplementedException here, after the file checks have
                // already posted their findings but before any per-device check.
                switch (this.mSafetyProjectNode.AliasDeviceAutoLinkingVerificationSetting)
                {
                    case AliasDeviceAutoLinkingVerificationType.MismatchAsError:
                        aliasDeviceAutoLinkMismatchTaskCategory = TaskErrorCategory.Error;
                        break;
                    case AliasDeviceAutoLinkingVerificationType.MismatchAsWarning:
                        aliasDeviceAutoLinkMismatchTaskCategory = TaskErrorCategory.Warning;
                        break;
                    default:
                        throw new NotImplementedException(string.Format(@"Case '{0}' not implemented (yet).", this.mSafetyProjectNode.AliasDeviceAutoLinkingVerificationSetting));
                }

                // Devices linked as Local are left out of every check in this loop.
                foreach (SafetyAliasDevice safetyAliasDevice in this.mTsc.SafetyAliasDevices.Where(sad => sad.LinkingMode != LinkingModeEnum.Local))
                {

                    // Writing each call before & success makes every check run even after an
                    // earlier failure, so a device collects all its findings.
                    success = VerifyAliasDeviceAgainstSupportedConnectionTypesAndModes(safetyAliasDevice) & success;

                    // VerifyIODataTypeConfiguration is virtual and returns Valid in this class.
                    success = this.VerifyIODataTypeConfiguration(safetyAliasDevice) & success;

                    success = this.VerifyAliasDeviceComErrAckSetting(safetyAliasDevice) & success;

                    // A ConnectionId of 0 means unset and is kept out of the duplicate-id check
                    // below.
                    if (safetyAliasDevice.ConnectionId != 0)
                    {
                        safetyAliasDevicesWithConnectionId.Add(safetyAliasDevice);
                    }

                    // An automatically linked device is checked against its hardware target only
                    // when verLevel contains CompleteHardware; at lower levels the link is
                    // skipped.
                    if (safetyAliasDevice.LinkingMode == LinkingModeEnum.Automatic)
                    {
                        //Verify linking with hardware.
                        var resultHardwareCrossLinking = VerificationResult.CurrentValid; //<- dummy variable for project wide verification. Validity of linking can be found in error list.
                        if (verLevel.HasFlag(VerificationLevel.CompleteHardware))
                        {
                            resultHardwareCrossLinking = VerifyAliasDeviceAutoLinkTarget(safetyAliasDevice, aliasDeviceAutoLinkMismatchTaskCategory);
                            success &= resultHardwareCrossLinking;
                        }
                    }

                    //CanWatchdogAttribute
                    int reasonableAutoMinWatchdogLimit = 2;
                    // The watchdog range starts at 2..60000 and is narrowed by the device limits:
                    // MinWatchdog can only raise the lower bound and MaxWatchdog can only lower
                    // the upper one. With MinWatchdog 10, MaxWatchdog 500 and Watchdog 5, the
                    // range is 10..500 and an error follows. A MaxWatchdog of 100000 keeps 60000.
                    // A lower bound above the upper bound rejects every value.
                    int reasonableAutoMaxWatchdogLimit = 60 * 1000;
                    if (safetyAliasDevice.MinWatchdog.HasValue)
                    {
                        reasonableAutoMinWatchdogLimit = Math.Max(reasonableAutoMinWatchdogLimit, safetyAliasDevice.MinWatchdog.Value);
                    }
                    if (safetyAliasDevice.MaxWatchdog.HasValue)
                    {
                        reasonableAutoMaxWatchdogLimit = Math.Min(reasonableAutoMaxWatchdogLimit, safetyAliasDevice.MaxWatchdog.Value);
                    }

                    if (safetyAliasDevice.Watchdog < reasonableAutoMinWatchdogLimit ||
                        safetyAliasDevice.Watchdog > reasonableAutoMaxWatchdogLimit)
                    {
                        string errText = string.Format(Resources.Error_InvalidWatchdogTimeOnAliasDevice_Message, safetyAliasDevice.Watchdog, safetyAliasDevice.Name, reasonableAutoMinWatchdogLimit, reasonableAutoMaxWatchdogLimit);
                        // Because AddToAliasDeviceErrorList is used, a multi setting records this
                        // error against the setting rather than the device.
                        this.AddToAliasDeviceErrorList(errText, TaskErrorCategory.Error, "sdsConfigurationVerification", safetyAliasDevice, AliasDeviceViewModelTabType.ConnectionTab);
                        success = VerificationResult.Invalid;
                    }

                    // Add warning, if there is no crc specified or the known crc is not supported by the target.
                    EsiFsoeAliasDevice fsoeDevice = safetyAliasDevice as EsiFsoeAliasDevice;
                    if (fsoeDevice != null)
                    {

                        // "Not specified" applies to non-SC devices without a positive specified
                        // Crc32; "mismatch" applies to a specified Crc32 that fails Crc32IsValid.
                        // SC devices can only hit the mismatch case, and if both apply, the
                        // not-specified text is used.
                        bool crcIsNotSpecified = !fsoeDevice.IsTwinSafeScConnection && !(fsoeDevice.Crc32Specified && fsoeDevice.Crc32 > 0);
                        bool crcIsMismatchWithVendorList = fsoeDevice.Crc32Specified && !fsoeDevice.Crc32IsValid;
                        if (crcIsNotSpecified || crcIsMismatchWithVendorList)
                        {
                            string fsoeDeviceType = fsoeDevice.IsTwinSafeScConnection ? Resources.Warning_Crc32ModuleDescr_TscSlave : Resources.Warning_Crc32ModuleDescr_FSoESlave;
                            string errText = string.Empty;
                            if (crcIsNotSpecified)
                            {
                                errText = Resources.Warning_Crc32ModuleDescr_NotSpecified;
                            }
                            else if (crcIsMismatchWithVendorList)
                            {
                                errText = Resources.Warning_Crc32ModuleDescr_Mismatch;
                            }
                            StringBuilder formattedWarningText = new StringBuilder();
                            // The warning text is made of the prefix, device kind, vendor part,
                            // module part and reason, joined by spaces. As a warning, it does not
                            // change success.
                            formattedWarningText
                                .Append(Resources.Warning_Crc32ModuleDescr_Prefix)
                                .Append(fsoeDeviceType).Append(" ")
                                .AppendFormat(Resources.Warning_Crc32ModuleDescr_VendorFormat, fsoeDevice.VendorName, fsoeDevice.Type.VendorId)
                                .Append(" ")
                                .AppendFormat(Resources.Warning_Crc32ModuleDescr_ModuleFormat, fsoeDevice.Type.SubType)
                                .Append(" ")
                                .Append(errText)
                            ;
                            SDSErrorListTask task = new SDSErrorListTask(formattedWarningText.ToString(), TaskErrorCategory.Warning, "sdsConfigurationVerification", fsoeDevice);
                            this.mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
                        }
                    }
                }

                // Address validation also fills safetyAliasDevicesWithSafeAddress with the
                // in-range devices, and only those are grouped. An out-of-range address is
                // reported once and skipped by the reuse check.
                success &= this.VerifyAliasDeviceSafeAddresses(verLevel, ref safetyAliasDevicesWithSafeAddress);
                // Each distinct address and all its users go to VerifyMultiUsageSafeAddress, which
                // decides whether the reuse gives nothing, warnings or errors.
                IEnumerable<IGrouping<uint, SafetyAliasDevice>> sadGroupedBySafeAddress = safetyAliasDevicesWithSafeAddress.GroupBy(a=> a.SafeAddress);
                foreach (IGrouping<uint, SafetyAliasDevice> safeAdresses in sadGroupedBySafeAddress)
                {
                    success &= this.VerifyMultiUsageSafeAddress(safeAdresses.Key, safeAdresses);
                }

                // For a non-zero ConnectionId used by more than one device, every such device gets
                // an error naming all of them. For example, id 3 on 'A' and 'B' gives two errors,
                // each listing 'A', 'B'.
                IEnumerable<IGrouping<int, SafetyAliasDevice>> sadGroupedByConnectionId = safetyAliasDevicesWithConnectionId.GroupBy(a => a.ConnectionId);

                    foreach (IGrouping<int, SafetyAliasDevice> connectionIds in sadGroupedByConnectionId)
                    {
                        if (connectionIds.Count() > 1)
                        {
                           
                                success = VerificationResult.Invalid;
                            string combined = string.Empty;
                            int index = 0;
                            foreach (SafetyAliasDevice sa in connectionIds)
                            {
                                // The comma goes before every name except the first.
                                if (index != 0)
                                {
                                     combined += ", ";
                                }
                                index++;
                                combined += "'" + sa.Name + "'";
                            }

                            foreach (SafetyAliasDevice sa in connectionIds)
                            {
                                SDSErrorListTask task = new SDSErrorListTask(
                                    string.Format(@"Connection Id '{0}' is used multiple times on devices {1}.", connectionIds.Key, combined),
                                    TaskErrorCategory.Error, "sdsConfigurationVerificationAdds", sa, AliasDeviceViewModelTabType.ConnectionTab);
                                this.mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);      
                            }
                            
                            }
                }
                // Only warnings come from the safe timer check, so success is unchanged by it in
                // this class.
                success &= this.VerifySdsConfigurationSafeTimers();

                

                // Each standard alias device's Type.SubType is cast to the standard subtype enum
                // and must be in SupportedStandardDataTypes; otherwise one error is added on the
                // process image tab.
                foreach (StandardAliasDevice standardAliasDevice in this.mSafetyProjectNode.AliasDeviceDirectory.StandardAliasDevices)
                {
                    if (!this.mTsc.SupportedStandardDataTypes.Contains((StandardAliasDevice.StandardAliasDeviceSubType)standardAliasDevice.Type.SubType))
                    {
                        string msg = @"The selected target system does not support Standard Alias Devices of type " + ((StandardAliasDevice.StandardAliasDeviceSubType)standardAliasDevice.Type.SubType).ToString() + @".";
                        this.AddSdsConfigurationError(msg, "sdsConfigurationVerification", standardAliasDevice, AliasDeviceViewModelTabType.ProcessImageTab);
                        success = VerificationResult.Invalid;
                    }
                }

                return success;
            }

            public virtual VerificationResult VerifyIODataTypeConfiguration(SafetyAliasDevice safetyAliasDevice)
            {
                // The base verifier accepts every data type configuration. The method is virtual
                // and runs for every non-local safety device.
                return VerificationResult.Valid;
            }

            protected virtual VerificationResult VerifyAliasDeviceAutoLinkTarget(AliasDevice aliasDevice, TaskErrorCategory aliasDeviceAutoLinkMismatchTaskCategory)
            {
                // Only automatically linked safety alias devices are checked; everything else
                // returns Valid without a finding.
                var result = VerificationResult.Valid;
                var sad = aliasDevice as SafetyAliasDevice;
                if (sad != null && sad.LinkingMode == LinkingModeEnum.Automatic)
                {
                    var checkAutoLinkResult = sad.CheckAutoLinkedTarget();
                    string message = null;
                    TaskErrorCategory? cat = null;
                    // A message with the configured category is produced for not checkable, wrong
                    // target type, invalid object id and unset object id. Valid,
                    // Error_NotImplemented and any other result produce no message.
                    switch (checkAutoLinkResult)
                    {
                        case CheckAutoLinkTargetResult.Error_NotCheckable:
                            message = string.Format(Resources.Error_AliasDeviceMappingNotChecked_Format, sad.Name);
                            cat = aliasDeviceAutoLinkMismatchTaskCategory;
                            break;
                        case CheckAutoLinkTargetResult.Error_NotImplemented:
                            // used for non auto linked devices
                            break;
                        case CheckAutoLinkTargetResult.Valid:
                            break;
                        case CheckAutoLinkTargetResult.InvalidTarget:
                            message = string.Format(Resources.Error_AliasDeviceTypeMismatchMappedTreeItem_Format, sad.Name);
                            cat = aliasDeviceAutoLinkMismatchTaskCategory;
                            break;
                        case CheckAutoLinkTargetResult.InvalidObjectId:
                            message = string.Format(Resources.Error_AliasDeviceInvalidMapping_Format, sad.Name);
                            cat = aliasDeviceAutoLinkMismatchTaskCategory;
                            break;
                        case CheckAutoLinkTargetResult.UnsetObjectId:
                            message = string.Format(Resources.Error_AliasDeviceIsNotMapped_Format, sad.Name);
                            cat = aliasDeviceAutoLinkMismatchTaskCategory;
                            break;
                        default:
                            break;
                    }

                    if (cat.HasValue)
                    {
                        this.AddToAliasDeviceErrorList(message, cat.Value, "sdsConfigurationVerification", sad, AliasDeviceViewModelTabType.LinkingTab);
                        // With the Error category, the finding makes the result Invalid; with
                        // Warning, the result stays Valid.
                        result = cat.Value == TaskErrorCategory.Error ? VerificationResult.Invalid : VerificationResult.Valid;
                    }
                }

                return result;
            }

            /// <summary>
            /// Validates one safety application model and returns Invalid if validation reports
            /// error or fatal messages. The controller and store of the document open in the editor
            /// are used when available. Otherwise a new controller checks the model's own store,
            /// with temporary resolvers that the finally block takes away again.
            /// </summary>
            public VerificationResult VerifyModels(SafetyApplication sapp)
            {
                IGlobalRefLinkResolver grlResolver = null;
                IAliasDeviceIoUsageResolver aioiResolver = null;
                IGlobalVariableReferenceResolver gvrResolver = null;
                

                try
                {
                    Microsoft.VisualStudio.Modeling.Shell.VsValidationController validationController = null;
                    
                    Microsoft.VisualStudio.Modeling.Store validationStore = null;
                    bool yetLoaded = false;

                    SafetyFileNode safetyFileNode = ((SafetyDsl)this.mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage).GetSafetyFileNodeByModel(sapp);

                    // The open document is looked up only if the model has a file node and error
                    // messages are not suppressed; otherwise the fallback below runs.
                    if (safetyFileNode != null && !this.mSafetyProjectNode.ErrorListHandler.SuppressMessages)
                    {
                        
                        Microsoft.VisualStudio.Project.DocumentManager docMan = safetyFileNode.GetDocumentManager();
                        if (docMan != null)
                        {
                            bool isDocOpen, isDocDirty, isOpenedByUs;
                            uint docCookie;
                            Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData persistDocData;
                            docMan.GetDocInfo(out isDocOpen, out isDocDirty, out isOpenedByUs, out docCookie, out persistDocData);
                            SafetyApplicationLanguageDocData docData = persistDocData as SafetyApplicationLanguageDocData;
                            if (docData != null)
                            {
                                if (docData.Store != null && docData.ValidationController != null)
                                {
                                    validationController = docData.ValidationController;
                                    validationStore = docData.Store;
                                    // Marks that the open document's controller is used, which
                                    // later suppresses the extra diagram-failure entry.
                                    yetLoaded = true;
                                }
                            }
                        }
                    }
                    if (validationController == null || validationStore == null)
                    {

                        // The fallback controller uses the project site and validates the store of
                        // the model itself.
                        validationController = new FenteFen.SALDesigner.SafetyApplicationLanguage.SafetyApplicationLanguageValidationController(mSafetyProjectNode.Site);
                        validationStore = sapp.Store;
                        yetLoaded = false;
                        

                        //IDE-61 call designer verification 
                        if (sapp.GlobalRefLinkResolver == null)
                        { 
                            // A resolver is added only where the model lacks one, and the local
                            // variable records what this call added, so finally removes only that.
                            sapp.GlobalRefLinkResolver = (grlResolver = new GlobalRefLinkResolver(mSafetyProjectNode));
                        }
                        

                        //IDE-61 call designer verification
                        if (sapp.AliasDeviceIoUsageResolver == null)
                        {
                            sapp.AliasDeviceIoUsageResolver = (aioiResolver = new AliasDeviceIoUsageResolver(mSafetyProjectNode));
                        }

                        //IDE-61 call designer verification
                        if (sapp.GlobalVariableReferenceResolver == null)
                        {
                            sapp.GlobalVariableReferenceResolver = (gvrResolver = new GlobalVariableReferenceResolver(mSafetyProjectNode));
                        }
                    }

                    
                    // Validation runs with the Menu categories. A false result with no error or
                    // fatal message still counts as success, so warnings alone give Valid.
                    if (!validationController.Validate(validationStore, (Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Menu)))
                    {
                        

                        //Validation failed because of syntax,compiler or other errors.
                        if (validationController.ErrorMessages.Count > 0 || validationController.FatalMessages.Count > 0)
                        {
                            //It could be, that the Group diag=0 is the group document is not open
                            if (!yetLoaded && safetyFileNode != null)
                            {
                                // Group-level entry with no model elements, added only when the
                                // fallback controller was used.
                                SALErrorListTask diagVal = new SALErrorListTask("Diagram validation failed for TwinSAFE Group '"+ safetyFileNode.Caption +"'.",
                                    TaskErrorCategory.Error, "singleTSGroupVerification", safetyFileNode, new Microsoft.VisualStudio.Modeling.ModelElement[0]);
                                mSafetyProjectNode.ErrorListHandler.AddErrorTask(diagVal);
                            }
                            return VerificationResult.Invalid;
                        }

                    }
                }
                finally
                {
                    // A resolver is removed only if this call created it and the model still holds
                    // the same instance, so resolvers from elsewhere remain.
                    if (grlResolver != null && sapp.GlobalRefLinkResolver == grlResolver)
                    {
                        sapp.GlobalRefLinkResolver = null;
                    }
                    if (aioiResolver != null && sapp.AliasDeviceIoUsageResolver == aioiResolver)
                    {
                        sapp.AliasDeviceIoUsageResolver = null;
                    }
                    if (gvrResolver != null && sapp.GlobalVariableReferenceResolver == gvrResolver)
                    {
                        sapp.GlobalVariableReferenceResolver = null;
                    }
                }
                return VerificationResult.Valid;
            }

            /// <summary>
            /// Reports a model/diagram CRC mismatch as an error tied to the file node and model.
            /// The file node must be found, because its Caption is part of the message.
            /// </summary>
            protected VerificationResult VerifyCRCsModelAndDiagram(SafetyApplication sapp)
            {
                VerificationResult success = VerificationResult.Valid;
                if (sapp.FilesCrcsMismatch)
                {
                    SafetyFileNode sfn = ((SafetyDsl)this.mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage).GetSafetyFileNodeByModel(sapp);
                    SALErrorListTask task = new SALErrorListTask("The calculated CRC checksum for the diagram file of the TwinSAFE group \"" + sfn.Caption + "\" does not match the saved CRC checksum. Please verify their configuration.",
                        TaskErrorCategory.Error, "verifyTargetSystem",sfn, sapp);
                    this.mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
                    success = VerificationResult.Invalid;
                }
                return success;
            }
           
            /// <summary>
            /// Verification of output alias devices which can publish their safe timer.
            /// </summary>
            /// <returns></returns>
            protected virtual VerificationResult VerifySdsConfigurationSafeTimers()
            {
                VerificationResult success = VerificationResult.Valid;

                // Takes every IO of the devices that publish a safe timer and keeps the outputs
                // flagged as safe timers. The query is lazy and runs again in the foreach.
                var safeTimerDevices = this.mTsc.SafetyAliasDevices
                                            .Where(alias => alias.PublishesSafeTimer)
                                            .SelectMany(alias => alias.IOs)
                                            .Where(io => IoDirection.Out == io.Direction && io.IsSafeTimer);
                

                if (safeTimerDevices.Any())
                {
                    foreach (var alias in safeTimerDevices)
                    {
                        // The position is shown as byte.bit, so bit offset 19 is shown as "2.3".
                        int bitOffs = alias.BitOffsData;
                        SDSErrorListTask task = new SDSErrorListTask(
                            string.Format("Safe Timer publishing is not supported by the selected target system: Output '{0}' of AliasDevice '{2}' at Position: '{1}' is defined as Safe Timer.", alias.Name, string.Format("{0}.{1}", bitOffs/8, bitOffs%8), alias.AliasDevice.Name),
                            TaskErrorCategory.Warning, "sdsConfigurationVerification", alias.AliasDevice, AliasDeviceViewModelTabType.ProcessImageTab);
                        mSafetyProjectNode.ErrorListHandler.AddErrorTask(task);
                    }
                }

                // Only warnings are produced, so Valid is always returned.
                return success;
            }

            protected virtual VerificationResult VerifyAliasDeviceSafeAddresses(VerificationLevel verificationLevel, ref List<SafetyAliasDevice> safetyAliasDevicesWithSafeAddress)
            {
                // Valid addresses run from 1 to 0xFFFF, so 0 and 65536 fail and 65535 passes.
                // Passing devices are added to the caller's list for the reuse check, and each
                // failing device gets one error on the linking tab.
                VerificationResult success = VerificationResult.Valid;

                foreach (SafetyAliasDevice safetyAliasDevice in this.mTsc.SafetyAliasDevices.Where(sad => sad.LinkingMode != LinkingModeEnum.Local))
                {
                    if (0 < safetyAliasDevice.SafeAddress && safetyAliasDevice.SafeAddress < 0x10000)
                    {
                        safetyAliasDevicesWithSafeAddress.Add(safetyAliasDevice);
                    }
                    else
                    {
                        string errText = "Invalid address (" + safetyAliasDevice.SafeAddress.ToString() + ") on Alias Device \"" + safetyAliasDevice.Name + "\"";
                        this.AddToAliasDeviceErrorList(errText, TaskErrorCategory.Error, "sdsConfigurationVerification", safetyAliasDevice, AliasDeviceViewModelTabType.LinkingTab);
                        success = VerificationResult.Invalid;
                    }
                }

                return success;
            }

            protected virtual VerificationResult VerifyMultiUsageSafeAddress(uint safeAddress, IEnumerable<SafetyAliasDevice> safeAliasDevicesWithThatSafeAddress)
            {
                // A null or empty group is valid at once.
                int safeAddressUseCount = safeAliasDevicesWithThatSafeAddress != null ? safeAliasDevicesWithThatSafeAddress.Count() : 0;
                if (safeAddressUseCount == 0)
                {
                    return VerificationResult.Valid;
                }

                // Throws ArgumentException unless every device carries safeAddress; the GroupBy in
                // VerifySdsConfiguration always meets this.
                if (!(safeAliasDevicesWithThatSafeAddress.All(a => safeAddress == a.SafeAddress)))
                {
                    throw new ArgumentException("At least one of the given SafetyAliasDevice does not use the given safe address", "safeAliasDevicesWithThatSafeAddress");
                }

                //Get the address of the target system to check against usage of the same address for other devices
                uint? targetSystemSafeAddress = null;
                bool isExternTargetSystem = false;


                    // -1 means the target has no address of its own. Otherwise FsoeAddress is cast
                    // to uint, and a match with safeAddress makes the target one more user of that
                    // address.
                    if (this.mTsc.FsoeAddress != -1)
                {
                    targetSystemSafeAddress = (uint)this.mTsc.FsoeAddress;
                }
                isExternTargetSystem = this.mTsc.IsExternal;


                bool useOfTargetSystemAddress = targetSystemSafeAddress.HasValue && targetSystemSafeAddress.Value == safeAddress;
                // One device and no target match means no reuse. With the target or a second
                // device involved, findings are produced.
                if (safeAddressUseCount == 1 && !useOfTargetSystemAddress)
                {
                    return VerificationResult.Valid;
                }

                SafeAddressVerificationType aliasVerificationType = SafeAddressVerificationType.ProjectWideUnique;
                if (this.mSafetyProjectNode != null)
                {
                    // Without a project node, ProjectWideUnique, the strictest setting, applies.
                    aliasVerificationType = this.mSafetyProjectNode.SafeAddressVerificationSetting;
                }

                //compose the error/warning message
                string names = string.Empty;
                int index = 0;
                // names lists every user as 'A', 'B', and so on, then "target system" plus the
                // subtype in brackets unless it is "None". All findings for this address share the
                // list.
                foreach (SafetyAliasDevice sap in safeAliasDevicesWithThatSafeAddress)
                {
                    if (index != 0)
                    {
                        names += ", ";
                    }
                    names += "'" + sap.Name + "'";
                    index++;
                }
                if (useOfTargetSystemAddress)
                {
                    names += ", ";
                    names += "target system";
                    if (this.mTsc.TargetSystemSubType.CompareTo("None") != 0)
                    {
                        names += string.Format(@" ({0})",this.mTsc.TargetSystemSubType);
                    }
                    index++;
                }

                VerificationResult result = VerificationResult.Valid;

                //setup Predicates
                Predicate<SafetyAliasDevice> aliasWarningSelector = GetSafeAddressWarningSelector(aliasVerificationType);
                Predicate<bool> targetSystemErrorSelector = GetSafeAddressTargetSystemWarningSelector(aliasVerificationType);

                //count the users of the address that would get an error (target system + safety aliases)
                int numberOfWarnings = 0;
                // numberOfWarnings actually counts users that the selectors would make errors: the
                // target when its selector returns false, plus every device its selector rejects.
                // If at most one exists, all findings become warnings. ProjectWideUnique with 'A'
                // and 'B' sharing address 5 counts 2, so both get errors. MultipleUsageAllowed
                // with one non-FSoE device on the target's address counts 1, so both entries are
                // warnings.
                if (useOfTargetSystemAddress && !targetSystemErrorSelector(isExternTargetSystem))
                {
                    numberOfWarnings++;
                }

                IEnumerable<SafetyAliasDevice> aliasErrors = safeAliasDevicesWithThatSafeAddress.Where(a => !(aliasWarningSelector(a)));
                numberOfWarnings += aliasErrors.Count();
                bool hasOnlyWarnings = numberOfWarnings <= 1;

                //generate error messages
                foreach (SafetyAliasDevice sa in safeAliasDevicesWithThatSafeAddress)
                {
                    // A device gets a warning if all findings are warnings or its selector allows
                    // it; each device receives exactly one entry.
                    bool useWarningInsteadOfError = hasOnlyWarnings || aliasWarningSelector(sa);
                    string message;
                    TaskErrorCategory category;
                    string subCategory;
                    result &= VerifyMultiUsageSafeAddress(useWarningInsteadOfError, safeAddress, names, out message, out category, out subCategory);
                    //Alias Device Docking Tab
                    this.AddToAliasDeviceErrorList(message, category, subCategory, sa, AliasDeviceViewModelTabType.LinkingTab);
                }

                if (useOfTargetSystemAddress)
                {
                    // The target's own entry is classified the same way with the target selector
                    // and goes through AddToTargetSystemErrorList.
                    bool useWarningInsteadOfError = hasOnlyWarnings || targetSystemErrorSelector(isExternTargetSystem);
                    string message;
                    TaskErrorCategory category;
                    string subCategory;
                    result &= VerifyMultiUsageSafeAddress(useWarningInsteadOfError, safeAddress, names, out message, out category, out subCategory);
                    this.AddToTargetSystemErrorList(message, category, subCategory, mSafetyProjectNode);
                }

                return result;
            }

            /// <summary>
            /// Returns a Predicate which decides whether to generate an error or a warning for the given
            /// SafeAddressVerificationType.
            /// </summary>
            /// <remarks>
            /// - Predicate matches -> create warning
            /// - Predicate does not match -> create error
            /// </remarks>
            /// <param name="safeAddressVerification">the current setting for safe address verification</param>
            /// <returns>the Predicate according to the given SafeAddressVerificationType</returns>
            private Predicate<SafetyAliasDevice> GetSafeAddressWarningSelector(SafeAddressVerificationType safeAddressVerification)
            {
                // True means warning, false means error. ProjectWideUnique gives errors for every
                // device. TwinCAT2Style gives warnings only to manually linked FSoE devices that
                // are not SC connections. MultipleUsageAllowed gives warnings to every FSoE
                // device. Other settings fall back to ProjectWideUnique through one recursive
                // call.
                Predicate<SafetyAliasDevice> result = null;

                switch (safeAddressVerification)
                {
                    case SafeAddressVerificationType.ProjectWideUnique:
                        //errors for all AliasDevices
                        result = (a) => { return false; };
                        break;
                    case SafeAddressVerificationType.TwinCAT2Style:
                        //errors for everything except
                        // FSoEAliasDevices with manual linking
                        result = (a) =>
                        {
                            return (a is FsoeAliasDevice &&
                                    a.LinkingMode == LinkingModeEnum.Manual &&
                                    !((FsoeAliasDevice)a).IsTwinSafeScConnection);
                        };
                        break;
                    case SafeAddressVerificationType.MultipleUsageAllowed:
                        //warnings for FSoEAliasDevices only
                        result = (a) => { return (a is FsoeAliasDevice); };
                        break;
                    default:
                       
                        result = GetSafeAddressWarningSelector(SafeAddressVerificationType.ProjectWideUnique);
                        break;
                }

                return result;
            }

            /// <summary>
            /// Returns a Predicate which decides whether to generate an error or a warning (for the targetsystem)
            /// for the given SafeAddressVerificationType.
            /// </summary>
            /// <remarks>
            /// - Predicate matches -> create warning
            /// - Predicate does not match -> create error
            /// </remarks>
            /// <param name="safeAddressVerification">the current setting for safe address verification</param>
            /// <returns>the Predicate according to the given SafeAddressVerificationType</returns>
            private Predicate<bool> GetSafeAddressTargetSystemWarningSelector(SafeAddressVerificationType safeAddressVerification)
            {
                // The target's finding is an error under ProjectWideUnique and TwinCAT2Style and a
                // warning under MultipleUsageAllowed. Each predicate returns a constant, whatever
                // IsExternal value it is given.
                Predicate<bool> result = null;

                switch (safeAddressVerification)
                {
                    case SafeAddressVerificationType.ProjectWideUnique:
                        //only errors
                        result = (a) => { return false; };
                        break;
                    case SafeAddressVerificationType.TwinCAT2Style:
                        //only errors
                        result = (a) => { return false; };
                        break;
                    case SafeAddressVerificationType.MultipleUsageAllowed:
                        //only warnings
                        result = (a) => { return true; };
                        break;
                    default:
                        result = GetSafeAddressTargetSystemWarningSelector(SafeAddressVerificationType.ProjectWideUnique);
                        break;
                }

                return result;
            }

            /// <summary>
            /// Chooses only the text and category: a warning returns Valid and an error returns
            /// Invalid. Both use the subcategory sdsConfigurationVerificationAdds and show the
            /// address in decimal.
            /// </summary>
            protected VerificationResult VerifyMultiUsageSafeAddress(bool warningInsteadOfError, uint safeAddress, string names, out string message, out TaskErrorCategory category, out string subCategory)
            {
                string warningMessage = @"Safety-relevant Warning: Illegal address configuration according to IEC 61784-3 Ed. 2.0 (Chapter 11). The same safe address '{0}' is in multiple use in one communication system: {1}";
                string errorMessage = @"Safe address '{0}' is used multiple times on devices: {1}";

                VerificationResult result;
                string messageFormat;
                if (warningInsteadOfError)
                {
                    messageFormat = warningMessage;
                    category = TaskErrorCategory.Warning;
                    result = VerificationResult.Valid;
                }
                else
                {
                    messageFormat = errorMessage;
                    category = TaskErrorCategory.Error;
                    result = VerificationResult.Invalid;
                }

                message = string.Format(messageFormat, safeAddress, names);
                subCategory = "sdsConfigurationVerificationAdds";

                return result;
            }

            #endregion Verify SAL
        }

        #endregion FSoE connection states

        /// <summary>
        /// Abstract viewer that turns raw online values into text and colours. Group and function
        /// block states, function block diagnosis and low connection diagnosis bits must come from
        /// each target. Connection states, high connection diagnosis bits, function block state
        /// texts and per-block diagnosis maps have defaults here.
        /// </summary>
        public abstract class OnlineViewSafetyPLC
        {
            #region protected fields

            /// <summary>
            /// Parent SafetyProjectNode
            /// </summary>
            protected SafetyProjectNode mSafetyProjectNode;

            #endregion protected fields

            #region ctor





            public OnlineViewSafetyPLC(SafetyProjectNode spn)
            {
                // Stores the project node for derived viewers; nothing in this class reads it.
                this.mSafetyProjectNode = spn;
            }
            #endregion

            #region Status Information

            #region FB State

            /// <summary>
            /// The generell run-string for functionblock states
            /// </summary>
            /// <returns></returns>
            protected string GetFbStateRunString()
            {
                // Each state getter returns a fixed resource text, for example
                // FunctionBlockState_1 for run and FunctionBlockState_0 for unknown.
                return Resources.FunctionBlockState_1;
            }

            /// <summary>
            /// The generell stop-string for functionblock states
            /// </summary>
            /// <returns></returns>
            protected string GetFbStateStoptring()
            {
                return Resources.FunctionBlockState_2;
            }

            /// <summary>
            /// The generell safe-string for functionblock states
            /// </summary>
            /// <returns></returns>
            protected string GetFbStateSafeString()
            {
                return Resources.FunctionBlockState_3;
            }

            /// <summary>
            /// The generell error-string for functionblock states
            /// </summary>
            /// <returns></returns>
            protected string GetFbStateErrorString()
            {
                return Resources.FunctionBlockState_4;
            }

            /// <summary>
            /// The generell reset-string for functionblock states
            /// </summary>
            /// <returns></returns>
            protected string GetFbStateResetString()
            {
                return Resources.FunctionBlockState_5;
            }

            /// <summary>
            /// The generell start-string for functionblock states
            /// </summary>
            /// <returns></returns>
            protected string GetFbStateStartString()
            {
                return Resources.FunctionBlockState_6;
            }

            /// <summary>
            /// The generell sli-exceeded-string for functionblock states
            /// </summary>
            /// <returns></returns>
            protected string GetFbStateExceededString()
            {
                return Resources.FunctionBlockState_7_Sli;
            }

            /// <summary>
            /// The generell delayout-string for functionblock states
            /// </summary>
            /// <returns></returns>
            protected string GetFbStateDelayoutString()
            {
                return Resources.FunctionBlockState_8;
            }

            /// <summary>
            /// The generell unknown-string for functionblock states
            /// </summary>
            /// <returns></returns>
            protected string GetFbStateUndefinedString()
            {
                return Resources.FunctionBlockState_0;
            }
            #endregion FB State

            #region FB Diag

            /// <summary>
            /// Provide a map to all diag values only supported by TwinSafe Estop.
            /// </summary>
            protected virtual Dictionary<int, string> GetSupportedFbEstopDiagInfo()
            {
                // Keys are single-bit masks from 1 to 32. A new dictionary is created on every
                // call, so a caller can change it without affecting later calls.
                return new Dictionary<int, string>()
                {
                    {1, Resources.FunctionBlockBitDiagnosis_0_EStop},
                    {2, Resources.FunctionBlockBitDiagnosis_1_EStop},
                    {4, Resources.FunctionBlockBitDiagnosis_2_EStop},
                    {8, Resources.FunctionBlockBitDiagnosis_3_EStop},
                    {16, Resources.FunctionBlockBitDiagnosis_4_EStop},
                    {32, Resources.FunctionBlockBitDiagnosis_5_EStop}
                };
            }

            /// <summary>
            /// Provide a map to all diag values only supported by TwinSafe OpMode.
            /// </summary>
            protected virtual Dictionary<int, string> GetSupportedFbOpModeDiagInfo()
            {
                // OpMode has a text only for the lowest bit.
                return new Dictionary<int, string>()
                {
                    {1, Resources.FunctionBlockBitDiagnosis_0_Opmode}
                };
            }

            protected virtual Dictionary<int, string> GetSupportedFbMonDiagInfo()
            {
                // Mask 8 is missing for Mon, so a lookup of 8 finds nothing.
                return new Dictionary<int, string>()
                {
                    {1, Resources.FunctionBlockBitDiagnosis_0_Mon},
                    {2, Resources.FunctionBlockBitDiagnosis_1_Mon},
                    {4, Resources.FunctionBlockBitDiagnosis_2_Mon},
                    {16, Resources.FunctionBlockBitDiagnosis_4_Mon},
                    {32, Resources.FunctionBlockBitDiagnosis_5_Mon}
                };
            }

            protected virtual Dictionary<int, string> GetSupportedFbTwohandDiagInfo()
            {
                // Twohand covers masks 1, 2 and 4.
                return new Dictionary<int, string>()
                {
                    {1, Resources.FunctionBlockBitDiagnosis_0_Twohand},
                    {2, Resources.FunctionBlockBitDiagnosis_1_Twohand},
                    {4, Resources.FunctionBlockBitDiagnosis_2_Twohand}
                };
            }

            protected virtual Dictionary<int, string> GetSupportedFbMutingDiagInfo()
            {
                // Muting covers every bit of the byte except mask 8.
                return new Dictionary<int, string>()
                {
                    {1, Resources.FunctionBlockBitDiagnosis_0_Muting},
                    {2, Resources.FunctionBlockBitDiagnosis_1_Muting},
                    {4, Resources.FunctionBlockBitDiagnosis_2_Muting},
                    {16, Resources.FunctionBlockBitDiagnosis_4_Muting},
                    {32, Resources.FunctionBlockBitDiagnosis_5_Muting},
                    {64, Resources.FunctionBlockBitDiagnosis_6_Muting},
                    {128, Resources.FunctionBlockBitDiagnosis_7_Muting}
                };
            }

            protected virtual Dictionary<int, string> GetSupportedFbEdmDiagInfo()
            {
                return new Dictionary<int, string>()
                {
                    {1, Resources.FunctionBlockBitDiagnosis_0_Edm},
                    {2, Resources.FunctionBlockBitDiagnosis_1_Edm}
                };
            }

            protected virtual Dictionary<int, string> GetSupportedFbConnectionShutdownDiagInfo()
            {
                return new Dictionary<int, string>()
                {
                    {1, Resources.FunctionBlockBitDiagnosis_0_ConnShutdown}
                };
            }

            protected virtual Dictionary<int, string> GetSupportedFbAddDiagInfo()
            {
                return new Dictionary<int, string>()
                {
                    {1, Resources.FunctionBlockBitDiagnosis_0_Add},
                    {2, Resources.FunctionBlockBitDiagnosis_1_Add}
                };
            }

            protected virtual Dictionary<int, string> GetSupportedFbSubDiagInfo()
            {
                // Sub shares Add's texts and receives a fresh copy on each call.
                return GetSupportedFbAddDiagInfo();
            }

            protected virtual Dictionary<int, string> GetSupportedFbMulDiagInfo()
            {
                // Mul shares Add's texts the same way.
                return GetSupportedFbAddDiagInfo();
            }

            protected virtual Dictionary<int, string> GetSupportedFbSpeedDiagInfo()
            {
                return new Dictionary<int, string>()
                {
                    {1, Resources.FunctionBlockBitDiagnosis_0_Speed},
                    {2, Resources.FunctionBlockBitDiagnosis_1_Speed}
                };
            }

            protected virtual Dictionary<int, string> GetSupportedFbDivDiagInfo()
            {
                // Div begins with a fresh copy of Add's map and adds mask 4, so Add's own result
                // keeps its two entries. If an override of the Add map already contained key 4,
                // Add here would throw ArgumentException.
                Dictionary<int, string> map = GetSupportedFbAddDiagInfo();

                map.Add(4, Resources.FunctionBlockBitDiagnosis_2_Div);

                return map;
            }

            protected virtual Dictionary<int, string> GetSupportedFbCounterDiagInfo()
            {
                return new Dictionary<int, string>()
                {
                    {1, Resources.FunctionBlockBitDiagnosis_0_Counter},
                    {2, Resources.FunctionBlockBitDiagnosis_1_Counter}
                };
            }

            protected virtual Dictionary<int, string> GetSupportedFbScaleDiagInfo()
            {
                // Scale is numbered 1 to 4 rather than by bit masks, consistent with
                // DiagnosisMessageAsBitInterpretation returning false for scaling blocks.
                return new Dictionary<int, string>()
                {
                    {1, Resources.FunctionBlockBitDiagnosis_1_Scale},
                    {2, Resources.FunctionBlockBitDiagnosis_2_Scale},
                    {3, Resources.FunctionBlockBitDiagnosis_3_Scale},
                    {4, Resources.FunctionBlockBitDiagnosis_4_Scale}
                };
            }

            protected virtual Dictionary<int, string> GetSupportedFbCompareDiagInfo()
            {
                return new Dictionary<int, string>()
                {
                    {1, Resources.FunctionBlockBitDiagnosis_0_Cmp},
                    {2, Resources.FunctionBlockBitDiagnosis_1_Cmp}
                };
            }

            protected virtual Dictionary<int, string> GetSupportedFbLimitDiagInfo()
            {
                return new Dictionary<int, string>()
                {
                    {1, Resources.FunctionBlockBitDiagnosis_0_Limit}
                };
            }

            protected virtual Dictionary<int, string> GetSupportedFbSliDiagInfo()
            {
                return new Dictionary<int, string>()
                {
                    {1, Resources.FunctionBlockBitDiagnosis_0_Sli},
                    {2, Resources.FunctionBlockBitDiagnosis_1_Sli}
                };
            }

            protected virtual Dictionary<int, string> GetSupportedFbEnvelopeDiagInfo()
            {
                // Envelope is also numbered 1 to 4 and is listed as non-bit in
                // DiagnosisMessageAsBitInterpretation.
                return new Dictionary<int, string>()
                {
                    {1, Resources.FunctionBlockBitDiagnosis_1_Envelope},
                    {2, Resources.FunctionBlockBitDiagnosis_2_Envelope},
                    {3, Resources.FunctionBlockBitDiagnosis_3_Envelope},
                    {4, Resources.FunctionBlockBitDiagnosis_4_Envelope}
                };
            }

            protected virtual Dictionary<int, string> GetSupportedFbSlpDiagInfo()
            {
                // Two bit texts used for SLP blocks.
                return new Dictionary<int, string>()
                {
                    {1, Resources.FunctionBlockBitDiagnosis_1_SBT},
                    {2, Resources.FunctionBlockBitDiagnosis_2_SBT}
                };
            }

            protected virtual Dictionary<int, string> GetSupportedFbAdvPosMonDiagInfo()
            {
                // AdvPosMon is numbered 1 to 4, matching its non-bit entry in
                // DiagnosisMessageAsBitInterpretation.
                return new Dictionary<int, string>()
                {
                    {1, Resources.FunctionBlockBitDiagnosis_1_AdvPosMon},
                    {2, Resources.FunctionBlockBitDiagnosis_2_AdvPosMon},
                    {3, Resources.FunctionBlockBitDiagnosis_3_AdvPosMon},
                    {4, Resources.FunctionBlockBitDiagnosis_4_AdvPosMon}
                };
            }

            /// <summary>
            /// Provide a map to all diag values supported by TwinSafe CamMonitor.
            /// </summary>
            protected virtual Dictionary<int, string> GetSupportedFbCamMonitorDiagInfo()
            {
                // CamMonitor diagnosis is a single number from 0 to 50, not a bit set. 6 has no
                // entry, so a lookup of 6 finds nothing.
                return new Dictionary<int, string>()
                {
                    {0, Resources.FunctionBlockDiagnosis_0_CamM},
                    {1, Resources.FunctionBlockDiagnosis_1_CamM},
                    {2, Resources.FunctionBlockDiagnosis_2_CamM},
                    {3, Resources.FunctionBlockDiagnosis_3_CamM},
                    {4, Resources.FunctionBlockDiagnosis_4_CamM},
                    {5, Resources.FunctionBlockDiagnosis_5_CamM},
                    {7, Resources.FunctionBlockDiagnosis_7_CamM},
                    {8, Resources.FunctionBlockDiagnosis_8_CamM},
                    {9, Resources.FunctionBlockDiagnosis_9_CamM},
                    {10, Resources.FunctionBlockDiagnosis_A_CamM},
                    {11, Resources.FunctionBlockDiagnosis_B_CamM},
                    {12, Resources.FunctionBlockDiagnosis_C_CamM},
                    {13, Resources.FunctionBlockDiagnosis_D_CamM},
                    {14, Resources.FunctionBlockDiagnosis_E_CamM},
                    {15, Resources.FunctionBlockDiagnosis_F_CamM},
                    {16, Resources.FunctionBlockDiagnosis_10_CamM},
                    {17, Resources.FunctionBlockDiagnosis_11_CamM},
                    {18, Resources.FunctionBlockDiagnosis_12_CamM},
                    {19, Resources.FunctionBlockDiagnosis_13_CamM},
                    {20, Resources.FunctionBlockDiagnosis_14_CamM},
                    {21, Resources.FunctionBlockDiagnosis_15_CamM},
                    {22, Resources.FunctionBlockDiagnosis_16_CamM},
                    {23, Resources.FunctionBlockDiagnosis_17_CamM},
                    {24, Resources.FunctionBlockDiagnosis_18_CamM},
                    {25, Resources.FunctionBlockDiagnosis_19_CamM},
                    {26, Resources.FunctionBlockDiagnosis_1A_CamM},
                    {27, Resources.FunctionBlockDiagnosis_1B_CamM},
                    {28, Resources.FunctionBlockDiagnosis_1C_CamM},
                    {29, Resources.FunctionBlockDiagnosis_1D_CamM},
                    {30, Resources.FunctionBlockDiagnosis_1E_CamM},
                    {31, Resources.FunctionBlockDiagnosis_1F_CamM},
                    {32, Resources.FunctionBlockDiagnosis_20_CamM},
                    {33, Resources.FunctionBlockDiagnosis_21_CamM},
                    {34, Resources.FunctionBlockDiagnosis_22_CamM},
                    {35, Resources.FunctionBlockDiagnosis_23_CamM},
                    {36, Resources.FunctionBlockDiagnosis_24_CamM},
                    {37, Resources.FunctionBlockDiagnosis_25_CamM},
                    {38, Resources.FunctionBlockDiagnosis_26_CamM},
                    {39, Resources.FunctionBlockDiagnosis_27_CamM},
                    {40, Resources.FunctionBlockDiagnosis_28_CamM},
                    {41, Resources.FunctionBlockDiagnosis_29_CamM},
                    {42, Resources.FunctionBlockDiagnosis_2A_CamM},
                    {43, Resources.FunctionBlockDiagnosis_2B_CamM},
                    {44, Resources.FunctionBlockDiagnosis_2C_CamM},
                    {45, Resources.FunctionBlockDiagnosis_2D_CamM},
                    {46, Resources.FunctionBlockDiagnosis_2E_CamM},
                    {47, Resources.FunctionBlockDiagnosis_2F_CamM},
                    {48, Resources.FunctionBlockDiagnosis_30_CamM},
                    {49, Resources.FunctionBlockDiagnosis_31_CamM},
                    {50, Resources.FunctionBlockDiagnosis_32_CamM}
                };
            }
            #endregion FB Diag

            public bool DiagnosisMessageAsBitInterpretation(FunctionBlock fb)
            {

                // CamMonitor, Envelope, SLI, Scaling and AdvPosMon report a plain number; every
                // other block type, unknown ones included, is read bit by bit.
                Guid fbTypeGuid = fb.GetDomainClass().Id;

                if (fbTypeGuid == FBCamMonitorBase.DomainClassId ||
                    fbTypeGuid == FBEnvelopeBase.DomainClassId ||
                    fbTypeGuid == FBSLIBase.DomainClassId ||
                    fbTypeGuid == FBScalingBase.DomainClassId ||
                    fbTypeGuid == FBAdvPosMonBase.DomainClassId)
                {
                    return false;
                }
                else
                {
                    return true;                    
                }

                
            }

            #region Connection State

            /// <summary>
            /// Group state text and colour have no default; each target maps its own group state
            /// numbers.
            /// </summary>
            public abstract string GetTSGroupStateInfo(int state);

            public abstract SafeConnectionOnlineViewToolWindow.ColorBrushs GetTSGroupStateColor(int state);

            /// <summary>
            /// Text of a group's diagnosis; targets without group diagnosis have none.
            /// </summary>
            public virtual string GetTSGroupDiagInfo(int diag)
            {
                return string.Empty;
            }

            /// <summary>
            /// Function block state text, colour and diagnosis text are target-specific too. The
            /// protected state getters and diagnosis maps above are available to an implementation.
            /// </summary>
            public abstract string GetFunctionBlockStateInfo(int fbType, int state);

            public abstract SafeConnectionOnlineViewToolWindow.ColorBrushs GetFunctionBlockStateColor(int fbType, int state);

            public abstract string GetFunctionBlockDiagInfo(int fbType, int diagIntMasked);

            /// <summary>
            /// Low connection diagnosis bits are left to the target, while GetHighBitsDiagInfo
            /// below covers the bits 16 to 128.
            /// </summary>
            public abstract string GetLowBitsDiagInfo(ConnectionTypeAndModeEnum connTypeMode, int diag);

            /// <summary>
            /// Online view information at connection level
            /// </summary>
            /// <param name="connTypeMode"></param>
            /// <param name="state"></param>
            /// <returns></returns>
            public virtual SafeConnectionOnlineViewToolWindow.ColorBrushs GetConnectionStateColor(ConnectionTypeAndModeEnum connTypeMode, int state)
            {
                // Switching on the uint value lets FSoE and TSoE masters share one branch. Master
                // Reset, Session, Connection, Parameter and Shutdown are Info, Data is Ok, and
                // other values, such as ShutdownDeactive or the CRC steps, are Invalid. PROFIsafe
                // slave inactive and start states are Info and Run is Ok. Any other mode is
                // Invalid.
                switch ((uint)connTypeMode)
                {
                    case (uint)ConnectionTypeAndModeEnum.FSoE_master:
                    case (uint)ConnectionTypeAndModeEnum.TSoE_master:
                    switch ((FSoEConnectionStates)state)
                    {
                        case FSoEConnectionStates.Reset:
                        case FSoEConnectionStates.Session:
                        case FSoEConnectionStates.Connection:
                        case FSoEConnectionStates.Parameter:
                        case FSoEConnectionStates.Shutdown:
                            return SafeConnectionOnlineViewToolWindow.ColorBrushs.Info;
                        case FSoEConnectionStates.Data:
                            return SafeConnectionOnlineViewToolWindow.ColorBrushs.Ok;
                        default:
                            return SafeConnectionOnlineViewToolWindow.ColorBrushs.Invalid;
                    }
                    case (uint)ConnectionTypeAndModeEnum.PROFIsafe_slave:
                        switch ((PROFIsafeSlaveStates)state)
                        {
                            case PROFIsafeSlaveStates.Inactive:
                            case PROFIsafeSlaveStates.Start:
                            case PROFIsafeSlaveStates.StartFirst:
                            case PROFIsafeSlaveStates.Start1:
                            case PROFIsafeSlaveStates.Start2:
                            case PROFIsafeSlaveStates.Start3:
                                return SafeConnectionOnlineViewToolWindow.ColorBrushs.Info;
                            case PROFIsafeSlaveStates.Run:
                                return SafeConnectionOnlineViewToolWindow.ColorBrushs.Ok;
                            default:
                                return SafeConnectionOnlineViewToolWindow.ColorBrushs.Invalid;
                        }
                    default:
                        return SafeConnectionOnlineViewToolWindow.ColorBrushs.Invalid;
                }
            }

            /// <summary>
            /// Online view information at connection level
            /// </summary>
            /// <param name="connTypeMode"></param>
            /// <param name="state"></param>
            /// <returns></returns>
            public virtual string GetConnectionStateInfo(ConnectionTypeAndModeEnum connTypeMode, int state)
            {
                // Texts follow the colour cases. Master states 100 to 105 use
                // SafeConnectionState_100 to _105, PROFIsafe slave states use the PSS texts whose
                // suffix is the state number, and everything else uses the unknown text.
                switch ((uint)connTypeMode)
                {
                    case (uint)ConnectionTypeAndModeEnum.FSoE_master:
                    case (uint)ConnectionTypeAndModeEnum.TSoE_master:
                    switch ((FSoEConnectionStates)state)
                    {
                        case FSoEConnectionStates.Reset:
                            return Resources.SafeConnectionState_100;
                        case FSoEConnectionStates.Session:
                            return Resources.SafeConnectionState_101;
                        case FSoEConnectionStates.Connection:
                            return Resources.SafeConnectionState_102;
                        case FSoEConnectionStates.Parameter:
                            return Resources.SafeConnectionState_103;
                        case FSoEConnectionStates.Data:
                            return Resources.SafeConnectionState_104;
                        case FSoEConnectionStates.Shutdown:
                            return Resources.SafeConnectionState_105;
                        default:
                            return Resources.SafeConnectionState_Unknown;
                    }
                    case (uint)ConnectionTypeAndModeEnum.PROFIsafe_slave:
                        switch ((PROFIsafeSlaveStates)state)
                        {
                            case PROFIsafeSlaveStates.Inactive:
                                return Resources.SafeConnectionState_PSS_0;
                            case PROFIsafeSlaveStates.Run:
                                return Resources.SafeConnectionState_PSS_1;
                            case PROFIsafeSlaveStates.Start:
                                return Resources.SafeConnectionState_PSS_6;
                            case PROFIsafeSlaveStates.StartFirst:
                                return Resources.SafeConnectionState_PSS_7;
                            case PROFIsafeSlaveStates.Start1:
                                return Resources.SafeConnectionState_PSS_30;
                            case PROFIsafeSlaveStates.Start2:
                                return Resources.SafeConnectionState_PSS_31;
                            case PROFIsafeSlaveStates.Start3:
                                return Resources.SafeConnectionState_PSS_32;
                            default:
                                return Resources.SafeConnectionState_Unknown;
                        }
                    default:
                        return Resources.SafeConnectionState_Unknown;
                }
            }

            #endregion Connection State

            #region Connection Diag

            /// <summary>
            /// Online view information for connection diags which are not masked as a bit set byte.
            /// </summary>
            /// <param name="connTypeMode"></param>
            /// <param name="diag"></param>
            /// <returns></returns>
            public virtual string GetHighBitsDiagInfo(ConnectionTypeAndModeEnum connTypeMode, int diag)
            {
                // Only exactly 16, 32, 64 or 128 gets a text. Combined bits, such as 48, get the
                // default message.
                switch (diag) 
	            {
                    case 16:
                        return Resources.SafeConnectionBitDiagnosis_1;
                    case 32:
                        return Resources.SafeConnectionBitDiagnosis_2;
                    case 64:
                        return Resources.SafeConnectionBitDiagnosis_4;
                    case 128:
                        return Resources.SafeConnectionBitDiagnosis_8;
                    default:
                        return "No additional Diagnosis info available";
	            } 
            }

            #endregion Connection Diag

            #endregion Status Information

            protected IDictionary<string, EnvDTE.Document> GetDteDocumentsDictionary(EnvDTE.DTE dte)
            {
                // Keys compare with PathEqualityComparer, and setting a key through the indexer
                // lets a later document replace an earlier one with an equal key. Documents whose
                // FullName throws are skipped, and a null DTE yields an empty dictionary.
                Dictionary<string, EnvDTE.Document> documents = new Dictionary<string, EnvDTE.Document>(new PathEqualityComparer());
                if (dte != null)
                {
                    foreach (EnvDTE.Document doc in dte.Documents)
                    {
                        try
                        {
                            string key = doc.FullName;
                            documents[key] = doc;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                return documents;
            }

           
            
            
        }
        /// <summary>
        /// Base debugger: three flags that only code in this assembly may set, and virtual
        /// operations that do nothing here.
        /// </summary>
        public class DebuggerSafetyPLC
        {
            #region protected fields

            protected SafetyProjectNode mSafetyProjectNode;
            #endregion protected fields

            public DebuggerSafetyPLC(SafetyProjectNode spn)
            {
                this.mSafetyProjectNode = spn;
            }

            /// <summary>
            /// All three flags are false until set from inside the assembly.
            /// </summary>
            public bool IsInStepModus { get; internal set; }
            public bool LogicIsRunning { get; internal set; }
            public bool DebuggerIsStarted { get; internal set; }

            internal virtual void ForceValue(IAliasDeviceIO device, OnlineValue onlineValue)
            {
            }

            internal virtual void DebuggerPause()
            {
            }

            internal virtual void DebuggerStart()
            {
            }

            internal virtual void DebuggerStepCycle()
            {
            }

            internal virtual int DebuggerStepSingle()
            {
                // Returns 0 and does not step.
                return 0;
            }
            


        }

        /// <summary>
        /// A set of alias device types which can be used together as local I/O devices.
        /// </summary>
        public class LocalIOAliasDeviceConfiguration : IEnumerable<AliasDeviceType>, IEquatable<LocalIOAliasDeviceConfiguration>
        {
            /// <summary>
            /// Private copy of the types in their given order, which Equals compares.
            /// </summary>
            private List<AliasDeviceType> mAliasDeviceTypes;

            /// <summary>
            /// Single empty configuration built by the static constructor and used by IsEmpty for
            /// comparison.
            /// </summary>
            private static LocalIOAliasDeviceConfiguration mEmpty;

            /// <summary>
            /// The configuration without any alias device type.
            /// </summary>
            public static LocalIOAliasDeviceConfiguration Empty { get { return mEmpty; } }

            /// <summary>
            /// Determines whether the configuration holds no alias device type.
            /// </summary>
            public bool IsEmpty { get { return Equals(Empty); } }

            static LocalIOAliasDeviceConfiguration()
            {
                mEmpty = new LocalIOAliasDeviceConfiguration(new AliasDeviceType[0]);
            }

            public LocalIOAliasDeviceConfiguration(IEnumerable<AliasDeviceType> aliasDeviceTypes)
            {
                // Copies the sequence, so later edits to the caller's collection have no effect
                // here. A null argument throws ArgumentNullException from the List constructor.
                mAliasDeviceTypes = new List<AliasDeviceType>(aliasDeviceTypes);
            }

            public IEnumerator<AliasDeviceType> GetEnumerator()
            {
                return mAliasDeviceTypes.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return ((System.Collections.IEnumerable)mAliasDeviceTypes).GetEnumerator();
            }

            /// <summary>
            /// Compares contents in order: [A, B] equals [A, B] but not [B, A]. Null gives false,
            /// and the same instance gives true without enumerating.
            /// </summary>
            public bool Equals(LocalIOAliasDeviceConfiguration other)
            {
                if ((object)other == null)
                {
                    return false;
                }
                if ((object)other == (object)this)
                {
                    return true;
                }
                return this.SequenceEqual(other);
            }

            public override bool Equals(object obj)
            {
                // The object overload keeps reference equality from the base class; only the typed
                // Equals and == compare contents.
                return base.Equals(obj);
            }

            public override int GetHashCode()
            {
                // shift never changes from 0, and C# uses only the low five bits of an int shift
                // count, so >> 32 behaves as >> 0 and each item hash stays as it is. The hash is
                // the count XORed with all item hashes, so it ignores order: [A, B] and [B, A]
                // hash alike but are not equal.
                int hash = mAliasDeviceTypes.Count;
                int shift = 0;
                foreach (AliasDeviceType aliasDeviceType in this)
                {
                    int itemHash = aliasDeviceType.GetHashCode();
                    itemHash = itemHash << shift | itemHash >> (32 - shift);
                    hash ^= itemHash;
                }
                return hash;
            }

            public static bool operator ==(LocalIOAliasDeviceConfiguration a, LocalIOAliasDeviceConfiguration b)
            {
                // Same reference, or two nulls, is equal. One null is unequal. Otherwise the
                // order-sensitive Equals decides.
                if ((object)a == (object)b)
                {
                    return true;
                }
                if ((object)a == null || (object)b == null)
                {
                    return false;
                }
                return a.Equals(b);
            }

            public static bool operator !=(LocalIOAliasDeviceConfiguration a, LocalIOAliasDeviceConfiguration b)
            {
                // Negates ==, so nulls are handled the same way.
                return !(a == b);
            }
        }

        /// <summary>
        /// A list of supported local I/O alias device configurations.
        /// </summary>
        public class LocalIOAliasDeviceConfigurations : List<LocalIOAliasDeviceConfiguration>
        {
            /// <summary>
            /// Determines whether all configurations are empty.
            /// </summary>
            public bool IsEmpty
            {
                get
                {
                    // True when no configuration holds a type; an empty list also reports true.
                    bool isEmpty = true;
                    foreach (LocalIOAliasDeviceConfiguration configuration in this)
                    {
                        isEmpty &= configuration.IsEmpty;
                    }
                    return isEmpty;
                }
            }

            public LocalIOAliasDeviceConfigurations()
            {
            }

            public LocalIOAliasDeviceConfigurations(IEnumerable<LocalIOAliasDeviceConfiguration> collection)
                : base(collection)
            {
            }

            /// <summary>
            /// Determines whether the alias device type is part of any configuration.
            /// </summary>
            public bool CanBeLocal(AliasDeviceType aliasDeviceType)
            {
                // Searches the flattened configurations for the type with its default equality;
                // appearing in any configuration is enough.
                return this.SelectMany(c => c).Contains(aliasDeviceType);
            }

            /// <summary>
            /// Searches the configurations which match the given configuration.
            /// </summary>
            /// <param name="toCheck">The configuration to look for</param>
            /// <param name="matches">The matching configurations</param>
            /// <param name="ignoreOrder">True, if the order of the alias device types does not matter</param>
            /// <returns>True, if at least one configuration matches</returns>
            public bool Contains(LocalIOAliasDeviceConfiguration toCheck, out LocalIOAliasDeviceConfigurations matches, bool ignoreOrder)
            {
                // Without ignoreOrder, Equals is used, so order counts: [A, B] does not match [B,
                // A].
                if (!ignoreOrder)
                {
                    matches = new LocalIOAliasDeviceConfigurations(this.Where(c => c.Equals(toCheck)));
                }
                else
                {
                    matches = new LocalIOAliasDeviceConfigurations();
                    // With ignoreOrder, both sides are sorted by AliasDeviceType's default
                    // ordering and compared element by element, so repeated types still count: [B,
                    // A] matches [A, B], but [A, A, B] does not.
                    IEnumerable<AliasDeviceType> orderedToCheck = toCheck.OrderBy(t => t);
                    foreach (LocalIOAliasDeviceConfiguration configuration in this)
                    {
                        IEnumerable<AliasDeviceType> orderedConfiguration = configuration.OrderBy(t => t);
                        if (orderedToCheck.SequenceEqual(orderedConfiguration))
                        {
                            matches.Add(configuration);
                        }
                    }
                }
                // matches is set on every path, possibly to an empty list, so it can be read when
                // false is returned.
                return matches.Count > 0;
            }
        }

        #region ConnectionTypeXXX Support Declaration
       

        /// <summary>
        /// SC states reuse FSoE values 100 to 104, so a raw state casts to either enum. Shutdown
        /// and ShutdownDeactive have no SC member.
        /// </summary>
        public enum TwinSAFESCConnectionStates : uint
        {
            /// <summary>TwinSAFE SC connection state Reset.</summary>
            Reset = (uint)FSoEConnectionStates.Reset,
            /// <summary>TwinSAFE SC connection state Session.</summary>
            Session = (uint)FSoEConnectionStates.Session,
            /// <summary>TwinSAFE SC connection state Connection.</summary>
            Connection = (uint)FSoEConnectionStates.Connection,
            /// <summary>TwinSAFE SC connection state Parameter.</summary>
            Parameter = (uint)FSoEConnectionStates.Parameter,
            /// <summary>TwinSAFE SC connection state Data.</summary>
            Data = (uint)FSoEConnectionStates.Data
        }

        /// <summary>
        /// Master states share the numbers of the slave enum's Run, Start and StartFirst, without
        /// Inactive or the later start phases.
        /// </summary>
        public enum PROFIsafeMasterStates : uint
        {
            /// <summary>Run (active) corresponds to data.</summary>
            Run = 1, /* corresponds to Data */
            /// <summary>Protocol in the startup phase.</summary>
            Start = 6, /* corresponds to Comming */
            /// <summary>Protocol in the first startup phase.</summary>
            StartFirst = 7
        }

        /// <summary>
        /// The online view casts a slave's state int to this enum for colour and text, so only
        /// these seven numbers get a specific result.
        /// </summary>
        public enum PROFIsafeSlaveStates : uint
        {
            /// <summary>Inactive state.</summary>
            Inactive = 0,
            /// <summary>Run (active) corresponds to data.</summary>
            Run = 1, /* corresponds to Data */
            /// <summary>Protocol in the startup phase.</summary>
            Start = 6, /* corresponds to Comming */
            /// <summary>Protocol in the first startup phase.</summary>
            StartFirst = 7,
            /// <summary>Protocol in the next startup phase.</summary>
            Start1 = 30,
            /// <summary>Protocol in the next startup phase.</summary>
            Start2 = 31,
            /// <summary>Protocol in the next startup phase.</summary>
            Start3 = 32
        }

        public enum FSoEConnectionStates : uint
        {
            /// <summary>
            /// Values 1 to 8 name the CRC steps for master and slave. No online view mapping
            /// handles them, so they show as Invalid with the unknown text.
            /// </summary>
            MasterGetCrcLo = 1,
            MasterGetCrcHi = 2,
            MasterProjectCrcOk = 3,
            MasterProjectCrcFailed = 4,
            SlaveGetCrcLo = 5,
            SlaveGetCrcHi = 6,
            SlaveProjectCrcOk = 7,
            SlaveProjectCrcFailed = 8,
            /// <summary>
            /// Protocol states 100 to 106. Data maps to Ok and Reset through Shutdown map to Info,
            /// while ShutdownDeactive falls to Invalid.
            /// </summary>
            Reset = 100,
            Session = 101,
            Connection = 102,
            Parameter = 103,
            Data = 104,
            Shutdown = 105,
            ShutdownDeactive = 106
        }
        #endregion ConnectionTypeXXX Support Declaration
    }
}
