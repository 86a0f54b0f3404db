/*
 * Holds the settings of an HSafetyPLC target system in a safety project and loads them from its
 * TSC XML document, bringing older layouts up to the current one. The constructor picks a loader
 * from the version string on the project's target system handler, or from
 * CurrentlyVersionOfTargetSystemConfigXml when there is no handler. The 1.0 path edits the
 * XmlDocument in place, while versions 1.2 to 1.5 chain Load_1_5 into Load_1_4 into Load_1_3.
 * UpdateProjectCRC reconciles the downloaded CRC bytes with ProjectCrc and saves the file while
 * file-change tracking is paused. Verify runs the verifier's checks in a fixed order inside one
 * batch query context and drives an optional status bar progress bar. Most device addresses,
 * limits and wizard steps are abstract and supplied by derived classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows.Controls;
using System.Xml.Schema;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using EnvDTE;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using TwinCAT.Ads;
using System.Diagnostics;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling;
using Microsoft.VisualStudio.Project;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System.Xml.Serialization;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.FinalProjectVerification;
using TCatSysManagerLib;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class TargetSystemConfigHSafetyPLC : TargetSystemConfig
    {
        #region ////////// Variables

        // Login and logout to control
        protected string mLoginUserName = string.Empty; 
		/// <summary>
		/// Login credentials and serial kept as fields so that later login or logout calls can
		/// reuse them; they start empty rather than null.
		/// </summary>
		protected string mLoginPass = string.Empty; 
		protected string mLoginSerial = string.Empty;

        // Stores the value for login method selection - active / passive - multi selection in progress
        protected int mUseLoginSettings_MultiDownload = -1;

        // Downloaded projectCRC
        protected byte[] mDownloadedProjectCRC = new byte[2];

        // ASCII encoding instance
        protected ASCIIEncoding mASCIIEnc = new ASCIIEncoding();

        // Users
        protected const string ADMINISTRATOR = "Administrator";

        // FSoE-Address
        protected Dictionary<int, byte[]> mFsoeSafeParameters = new Dictionary<int, byte[]>();
        
        // User administration
        private bool mCanSaveBinFile;
        /// <summary>
        /// Wizard page views and their view models are kept in pairs; the activation page reuses
        /// the login page view and view model types.
        /// </summary>
        protected LoginPageView mLoginPageView;
        protected LoginPageViewModel mLoginPageViewModel;
        protected LoginPageView mActivationPageView;
        protected LoginPageViewModel mActivationPageViewModel;
        protected DownloadPageView mDownloadPageView;
        protected DownloadPageViewModel mDownloadPageViewModel;

        // Final project verification
        protected FinalProjectVerificationView mFinalProjectVerificationPageView;
        /// <summary>
        /// View model paired with the final project verification page view above.
        /// </summary>
        protected FinalProjectVerificationViewModel mFinalProjectVerificationPageViewModel;

        // New FSoE slave not empty but with project CRC Mismatch
        protected TextBoxPageView mFSoESlaveModuleCrcMismatchWarningView;
        /// <summary>
        /// View model behind the text box page that warns about a CRC mismatch on an FSoE slave
        /// that is not empty.
        /// </summary>
        protected FSoESlaveModuleCrcMismatchWarningTextBoxViewModel mFSoESlaveModuleCrcMismatchWarningViewModel;

        // Customize groups info
        protected TextPageView mCustomizeGroupsInfoView;
        /// <summary>
        /// View model for the text page that informs about customizing groups.
        /// </summary>
        protected CustomizeGroupsInfoViewModel mCustomizeGroupsInfoViewModel;

        // Host wizard dialog window
        protected HostWizardDialogView mHostWizardDialogWindow;
        /// <summary>
        /// Hosts the wizard pages above; the dialog window and its view model are stored together.
        /// </summary>
        protected HostWizardViewModel mHostWizardViewModel;

        // Publish
        protected bool mPublishingSuccessful;
        /// <summary>
        /// Each concrete target system states how many progress bar steps its publishing takes.
        /// </summary>
        internal abstract int PublishProgressBarSteps { get; }

        // Visual studio progress bar
        protected VisualStudioProgressBar mVsProgressBar;

        // Local IO alias device configurations
        protected LocalIOAliasDeviceConfigurations mSupportedLocalIOAliasDeviceConfigurations;

        #endregion

        #region ////////// Constants

            // For FSoE-Address
        public abstract int Max_FsoeAddress { get; }

        // For Group
        protected abstract int ConfigDataSetLength { get; set; }
        /// <summary>
        /// Upper limits per concrete target system, used when checking groups, function block
        /// instances, connections, process image size and user administration.
        /// </summary>
        protected abstract int Max_GroupNumber { get; }

        // For FB-Instance
        protected abstract int Max_FunctionBlockNumber { get; }

        // For Connections
        protected abstract int Max_TsConnnectionNumber { get; }

        // For TSPI
        protected abstract int Max_ByteSizeOfInternalProcessImage { get; }

        // For User Administration
        public abstract int Max_UserCount { get; }
        /// <summary>
        /// Largest size allowed for FSoE user parameters, set by each derived class.
        /// </summary>
        protected abstract int Max_FSoEUserParaSize { get; }

        #endregion

        #region ////////// Public properties

        /// <summary>
        /// The ADS communicator, CRC calculator and publisher are nested helper types whose
        /// concrete instances come from the derived class.
        /// </summary>
        public abstract TargetSystemConfigHSafetyPLC.AdsCommunicatorHSafetyPLC AdsCommunicator { get; }

        /// <summary>
        /// Index group and device addresses below are abstract so that each target system supplies
        /// its own ADS addressing for user manager, serial number, software version, project CRC
        /// and clearing data set.
        /// </summary>
        public abstract uint AdsMasterGroupIndex { get; }

        public abstract uint UserManager_DeviceAddress { get; }

        public abstract uint SerialNumber_DeviceAddress { get; }

        public abstract uint SoftwareVersion_DeviceAddress { get; }

        public abstract uint ProjectCRC_DeviceAddress { get; }

        public abstract uint ClearingDataSet_DeviceAddress { get; }

        /// <summary>
        /// Tells whether the concrete target system supports user access rights.
        /// </summary>
        public abstract bool IsSupportedUserAccessRight { get; }

        /// <summary>
        /// CRC calculator used for the project CRC; only derived classes reach it.
        /// </summary>
        protected abstract TargetSystemConfigHSafetyPLC.CalculatorProjectCrcHSafetyPLC CalcProjectCrc { get; }

        /// <summary>
        /// Publisher that writes data sets to the device; it is supplied by the derived class.
        /// </summary>
        public abstract TargetSystemConfigHSafetyPLC.PublisherHSafetyPLC Publisher { get; }

        /// <summary>
        /// Returns the CRCs of the offline project data sets as a string; the format is set by the
        /// derived class.
        /// </summary>
        internal abstract string GetOfflineProjectDataSetCrcs();

        /// <summary>
        /// Returns the language model to work on: a value set for multi-setting use takes
        /// precedence, otherwise the project node's own application language is cast to the
        /// SafetyDsl type.
        /// </summary>
        public Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.SafetyDsl ApplicationLanguage {
            get {
                // A null multi-setting means the normal single-project case, so the project node
                // must be set at that point.
                if (ApplicationLanguage_MultiSetting == null)
                {
                    return (Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.SafetyDsl)mSafetyProjectNode.ApplicationLanguageHandler.ApplicationLanguage;
                }
                return ApplicationLanguage_MultiSetting;
            }
        }

        /// <summary>
        /// Set during multi-device work so that ApplicationLanguage returns this model instead of
        /// the project node's model.
        /// </summary>
        public Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.SafetyDsl ApplicationLanguage_MultiSetting { get; set; }

        /// <summary>
        /// Total process image size in bytes, written from outside through the public setter.
        /// </summary>
        public int TotalByteSizeProcessImage { get; set; }

        #endregion

        // ////// Process image address calculation

        protected abstract void CalculateByteAddressesForInternalProcessImage();

        /// <summary>
        /// Maps a function block of the application language to an integer type code defined by the
        /// derived target system.
        /// </summary>
        public abstract int FbTypeConverter(FenteFen.SALDesigner.SafetyApplicationLanguage.FunctionBlock fb);

        #region ////////// Serial number

        /// <summary>
        /// Attribute values give the XML element name, a display text and a data type; here only
        /// the element name is given.
        /// </summary>
        [TargetSystemConfigParameter("IsExternalDevice", "", "")]
        public bool IsExternalDevice { get; set; }

        /// <summary>
        /// When true, the serial number is mapped; it is read from the MapSerialNumber element on
        /// every load path.
        /// </summary>
        [TargetSystemConfigParameter("MapSerialNumber", "", "BOOL")]
        public bool MapSerialNumber { get; set; }

        #endregion

        #region ////////// Project CRC handling

        /// <summary>
        /// Stored as long although typed as a WORD; -1 marks a value that isn't available, as
        /// ProjectCRCs shows.
        /// </summary>
        [TargetSystemConfigParameter("ProjectCRC", "Project CRC", "WORD")]
        public override long ProjectCrc { get; set; }

        /// <summary>
        /// Read from the SerialNumber element; the 1.0 path uses a helper that also handles a not
        /// available text.
        /// </summary>
        [TargetSystemConfigParameter("SerialNumber", "Serial Number", "UDINT")]
        public int SerialNumber { get; set; }

        /// <summary>
        /// Device address used for the safe login request, supplied by the derived class.
        /// </summary>
        protected abstract uint SafeLoginRequest_DeviceAddress { get; }

        /// <summary>
        /// Builds "online | project | offline" CRC text for display. Each value is cast to short
        /// before formatting with X4, so only the low 16 bits are shown as four hex digits; for
        /// example ProjectCrc 0x12345 becomes "0x2345", and 0xFFFF shows as "0xFFFF" rather than a
        /// negative number.
        /// </summary>
        internal virtual string ProjectCRCs
        {
            get
            {
                string result = string.Empty;

                // Online and offline CRCs use CRC_UNAVAILABLE as their marker, while ProjectCrc
                // uses -1; each missing value prints as "0x----".
                if (OnlineProjectCRC == CRC_UNAVAILABLE)
                {
                    result = "0x---- | ";
                }
                else
                {
                    result = "0x" + ((short)OnlineProjectCRC).ToString("X4") + " | ";
                }

                // ProjectCrc has its own marker of -1, set for example when the stored value could
                // not be read.
                if (ProjectCrc == -1)
                {
                    result += "0x---- | ";
                }
                else
                {
                    result += "0x" + ((short)ProjectCrc).ToString("X4") + " | ";
                }

                // The last part has no trailing separator, so the text always holds exactly three
                // parts.
                if (OfflineProjectCRC == CRC_UNAVAILABLE)
                {
                    result += "0x----";
                }
                else
                {
                    result += "0x" + ((short)OfflineProjectCRC).ToString("X4");
                }
                return result;
            }
        }

        /// <summary>
        /// Tooltip text for the CRC display, taken from the resources.
        /// </summary>
        internal virtual string ProjectCRCsTooltip
        {
            get
            {
                return Resources.Command_Tooltip_ProjectCrcDisplay_HSafetyPLC;
            }
        }

        /// <summary>
        /// Takes over the CRC of the last download as ProjectCrc and saves the config, then
        /// refreshes the online CRC. When this config has no project node, the call is passed to
        /// the active config of the selected safety node and nothing else is done here.
        /// </summary>
        internal override void UpdateProjectCRC()
        {
            // Indication that a project compare should be done because this TargetSystemConfig is not active
            if (this.mSafetyProjectNode == null)
            {
                // GetSelectedSafetyNode returns false when no safety node is selected, and then
                // the update is skipped.
                SafetyProjectNode safetyProjectNode = null;
                if (this.GetSelectedSafetyNode(out safetyProjectNode) == true)
                {
                    safetyProjectNode.TargetSystemHandler.ActiveTargetSystemConfig.UpdateProjectCRC();
                }
                return;
            }

            // The two downloaded bytes are read in machine byte order; the array must hold at
            // least two bytes, which the field initializer guarantees.
            ushort downloadProjCRC = (ushort)BitConverter.ToUInt16(mDownloadedProjectCRC, 0);

            // A long is compared with a ushort, so a ProjectCrc of -1 never matches and is always
            // replaced by the downloaded value.
            if (downloadProjCRC != this.ProjectCrc)
            {
                // ProjectCrc is only changed when the online view is off or the debugger view is
                // on; in plain online view the stored value is kept.
                if (!mSafetyProjectNode.TargetSystemHandler.IsOnlineViewActivated || mSafetyProjectNode.TargetSystemHandler.IsDebuggerViewActivated)
                {
                    // New ProjectCRC
                    this.ProjectCrc = downloadProjCRC;

                    // In multi-setting mode the new CRC stays in memory and the file isn't saved.
                    if (!this.IsMultiSetting)
                    {
                        // Update file contents for project file modification dialog/changes
                        SafetyFileNode safetyFileNode = this.mSafetyProjectNode.FindChild(this.FilePath) as SafetyFileNode;
                        // Without the file node the method returns at once, which also skips
                        // UpdateOnlineProjectCRC below.
                        if (safetyFileNode == null)
                        {
                            //failed... shouldn't be the case.
                            return;
                        }
                        // File change notices are paused around Save so that writing the file
                        // itself doesn't show the project file modification dialog; finally turns
                        // them back on even when Save throws.
                        safetyFileNode.IgnoreItemFileChanges(true);
                        try
                        {
                            this.Save();
                        }
                        finally
                        {
                            safetyFileNode.IgnoreItemFileChanges(false);
                        }
                    }
                }
            }

        // Connection HW Online
        UpdateOnlineProjectCRC();
    }

        /// <summary>
        /// True only when the online CRC is available and equals both ProjectCrc and the offline
        /// CRC; for example online 0x1A2B, project 0x1A2B and offline 0x1A2C gives false.
        /// </summary>
        internal bool AreProjectCRCsEqual
        {
            get
            {
                return (OnlineProjectCRC != CRC_UNAVAILABLE) && 
                       (OnlineProjectCRC == ProjectCrc) &&
                       (OnlineProjectCRC == OfflineProjectCRC);
            }
        }

        #endregion

        #region ////// Delete device

        /// <summary>
        /// Device address of the deletion data set, supplied by the derived class.
        /// </summary>
        protected abstract uint DeletionDataSet_DeviceAddress { get; }

        /// <summary>
        /// Delete steps are abstract; InitializeDelete receives the wizard, progress bar, ADS
        /// target, FSoE address and login and access rights view models it needs.
        /// </summary>
        internal abstract bool DelegateLoginUserDelete();

        internal abstract bool PublishDeletionDataSet();

        internal abstract bool InitializeDelete(HostWizardViewModel hostWizardViewModel,
                                                VisualStudioProgressBar vsProgressBar,
                                                AmsNetId amsNetId,
                                                int amsPort,
                                                int fsoeAddress,
                                                LoginPageViewModel viewModel,
                                                AccessRightsPageViewModel accessRightsPageViewModel);
        #endregion

        #region ////////// FSoE-Address

        /// <summary>
        /// Read from the DipSwitch element; the 1.0 path uses the helper that handles a not
        /// available text.
        /// </summary>
        [TargetSystemConfigParameter("DipSwitch", "", "")]
        public int DipSwitch { get; set; }
        /// <summary>
        /// Device address where the FSoE address is read or written.
        /// </summary>
        public abstract uint FsoeAddress_DeviceAddress { get; }

        #endregion

        #region ////////// Common target system functionality

        /// <summary>
        /// True only for a device that isn't external, whose process image has a tree object, and
        /// whose Disabled value is not zero; every other case, including a missing process image or
        /// object, gives false.
        /// </summary>
        public bool IsTargetSystemTreeItemDisabled
        {
            get
            {
                bool isDisabled = false;
                if (this.IsExternal == false)
                {
                    // Each read of TargetSystemProcessImage builds a new process image object, so
                    // this check creates one on every call.
                    ProcessImageHSafetyPLC pi = this.TargetSystemProcessImage as ProcessImageHSafetyPLC;
                    if (pi != null)
                    {
                        ITcSmTreeItem targetSystemObject = pi.TargetSystemObjectNode;
                        if (targetSystemObject != null)
                        {
                            if (targetSystemObject.Disabled != 0)
                            {
                                isDisabled = true;
                            }
                        }
                    }
                }
                return isDisabled;
            }
        }
        #endregion

        #region ////////// TargetSystemConfighSafetyPLC extentions

        /// <summary>
        /// Target of ADS communication; read through a helper that turns the stored text into an
        /// AmsNetId.
        /// </summary>
        [TargetSystemConfigParameter("AmsNetID", "", "")]
        public AmsNetId AmsNetId { get; set; }

        /// <summary>
        /// ADS port that goes with AmsNetId.
        /// </summary>
        [TargetSystemConfigParameter("AmsPort", "", "")]
        public int AmsPort { get; set; }

        // Included for compatibility with prior SAL versions, in which path + _mapping had info on IO mapping.
        [TargetSystemConfigParameter("ConnectionInfoDataConfigOld", "", "BOOL")]
        public bool ConnectionInfoDataConfigOld { get; set; }

        #endregion

        #region ////////// User administration

        //////////////////////////////////////////////////////////
        // For login to control
        //////////////////////////////////////////////////////////

        #region User administration - Upload feature - restore backup


        public bool RestoreUserAdministration { get; set; }

        /// <summary>
        /// Objects for backing up and restoring safety alias devices, used together with
        /// RestoreUserAdministration.
        /// </summary>
        public List<SafetyAliasDeviceBackupRestoreObject> SafetyAliasDeviceBackupRestoreObjectList { get; set; }

        #endregion

        #region User administration - Login

        /// <summary>
        /// Start login/logout process
        /// </summary>
        /// <returns>Error code</returns>
        public abstract int DoLoginOnUserAdminPage(string loginUserName, string loginPass, string loginSerial);

        #endregion

        //////////////////////////////////////////////////////////
        // End - For login to control
        //////////////////////////////////////////////////////////

        #endregion

        #region ////////// Getter internal process image

        // Retrieve the filtered process image of the target system
        // - without empty structured variables (e.g. empty arrays or structures)
        public override TargetSystemProcessImage TargetSystemProcessImage
        {
            // No caching: a new ProcessImageHSafetyPLC is built from this config and the project
            // node on each access.
            get
            {
                return new ProcessImageHSafetyPLC(this, mSafetyProjectNode);
            }
        }

        #endregion

        #region ////////// Functions External / Backup Restore / Documentation

        /// <summary>
        /// External status comes straight from the stored IsExternalDevice value.
        /// </summary>
        public override bool IsExternal
        {
            get
            {
                return IsExternalDevice;
            }
        }

        public override bool IsSupportedBackupRestore
        {
            get { return true; }
        }

        public override bool IsSupportedDocumentation
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Virtual so that a derived target system can allow groups that have no function blocks.
        /// </summary>
        public virtual bool IsSupportedGroupWithoutFbs
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Function block info data, group info data and connection info data are supported here,
        /// while group diagnosis is not.
        /// </summary>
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
                return false;
            }
        }

        public override bool ConnectionInfoDataSupported
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region ////////// Connection manager

        /// <summary>
        /// Returns null rather than an empty list, so callers must handle null.
        /// </summary>
        public override List<ConnectionTypeAndModeEnum> SupportedConnectionTypesAndModes
        {
            get
            {
                return null;
            }
        }

        #endregion

        #region ////////// Alias devices

        /// <summary>
        /// A new list with one input type and one output type of standard alias device is built on
        /// each call.
        /// </summary>
        internal override List<StandardAliasDevice.StandardAliasDeviceSubType> SupportedStandardDataTypes
        {
            get
            {
                return new List<StandardAliasDevice.StandardAliasDeviceSubType>() { 
                    StandardAliasDevice.StandardAliasDeviceSubType.In_1, 
                    StandardAliasDevice.StandardAliasDeviceSubType.Out_1 
                };
            }
        }

        #endregion

        #region ////////// Downlaod

        #region ////// Multi device download

        /// <summary>
        /// Derived classes add their download wizard pages to the dictionary passed by reference,
        /// each with its control and its next and back actions.
        /// </summary>
        internal abstract void InitializeDownloadWizardPages(ref Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>> dict);

        /// <summary>
        /// Fills the collection with download data set info and reports success as bool.
        /// </summary>
        internal abstract bool DisplayDownloadDataSets(ref System.Collections.ObjectModel.ObservableCollection<DownloadInfo> dict);

        internal abstract void InitializeDownloadResultWizardPage();

        internal abstract void IntendDisplayNamesOfDownloadWizardPages();

        #endregion

        #region ////// Single device download

        /// <summary>
        /// Activates the project after a download in the multi-device case.
        /// </summary>
        internal abstract bool ActivateDownloadedProject_MultiDownload();
        
        #endregion

        /// <summary>
        /// Only derived classes can set this, through the protected setter backed by
        /// mCanSaveBinFile.
        /// </summary>
        public override bool CanSaveBinFile
        {
            get
            {
                return mCanSaveBinFile;
            }
            protected set
            {
                mCanSaveBinFile = value;
            }
        }
        #endregion

        #region ////////// Protected by access rights / customizable

        /// <summary>
        /// This target system is never customizable at this level.
        /// </summary>
        public override bool IsTargetSystemCustomizable
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region ////////// Local IO alias devices

        /// <summary>
        /// Built once on first access and then cached in the field, so a later change of
        /// TargetSystemSubType is not picked up while the field is set. Needs the project node and
        /// its package.
        /// </summary>
        public override LocalIOAliasDeviceConfigurations SupportedLocalIOAliasDeviceConfigurations
        {
            get
            {
                if (mSupportedLocalIOAliasDeviceConfigurations == null)
                {
                    mSupportedLocalIOAliasDeviceConfigurations = new LocalIOAliasDeviceConfigurations();

                    // Template settings come from the package, which must be the safety
                    // application language package for this cast to work.
                    TargetSystemTemplateSettings salTargetSystemTemplateSettings = ((SafetyApplicationLanguagePackage)(this.mSafetyProjectNode.Package)).TargetSystemTemplateSettings;
                    bool addEmpty = false;
                    TargetSystemTemplateSettings.TargetSystemTypes targetSystemSettings = salTargetSystemTemplateSettings.TargetSystemSettings;
                    // Looks up the template entry of the HSafetyPLC type; when there are no
                    // settings or no such entry, one empty configuration is added.
                    TargetSystemTemplateSettings.TargetSystemType targetSystemType = (targetSystemSettings == null) ? null : targetSystemSettings.SupportedTargetSystemTypes.FirstOrDefault((TargetSystemTemplateSettings.TargetSystemType i) => i.Type == TargetSystemTypeEnum.HSafetyPLC);
                    if (targetSystemType != null)
                    {
                            // Picks the sub type entry that matches this config's
                            // TargetSystemSubType string; no match also falls back to one empty
                            // configuration.
                            TargetSystemTemplateSettings.TargetSystemSubType targetSystemSubType = targetSystemType.TargetSystemSubTypes.FirstOrDefault((TargetSystemTemplateSettings.TargetSystemSubType i) => i.Type == this.TargetSystemSubType);
                            if (targetSystemSubType != null)
                            {
                                // Each integrated module yields one configuration, made of one
                                // alias device type per module ident; a module with idents 5 and 6
                                // gives a configuration with two types.
                                if (targetSystemSubType.HasIntegratedModules)
                                {
                                    foreach (TargetSystemTemplateSettings.Modules module in targetSystemSubType.IntegratedModules.Modules)
                                    {
                                        List<AliasDeviceType> identList = new List<AliasDeviceType>();
                                        foreach (int item in module.ModuleIdents)
                                        {
                                            // Each ident becomes an Esi alias device type with the
                                            // fixed value 2u as its third argument.
                                            identList.Add(new AliasDeviceType(AliasDeviceTypeEnum.Esi, item, 2u));
                                        }
                                        this.mSupportedLocalIOAliasDeviceConfigurations.Add(new LocalIOAliasDeviceConfiguration(identList));
                                    }
                                }
                                else
                                {
                                    // A known sub type without integrated modules still gets
                                    // exactly one empty configuration.
                                    mSupportedLocalIOAliasDeviceConfigurations.Add(TargetSystemConfig.LocalIOAliasDeviceConfiguration.Empty);
                                }
                            }
                            else
                            {
                                addEmpty = true;
                            }
                    }
                    else
                    {
                        addEmpty = true;
                    }

                    if (addEmpty == true)
                    {
                        mSupportedLocalIOAliasDeviceConfigurations.Add(TargetSystemConfig.LocalIOAliasDeviceConfiguration.Empty);
                    }
                }
                return mSupportedLocalIOAliasDeviceConfigurations;
            }
        }
        #endregion

        #region ////////// Verifier / Online view / Debugger

        /// <summary>
        /// Verifier, online viewer and debugger are null at this level; Verify below casts the
        /// Verifier to the nested HSafetyPLC verifier type.
        /// </summary>
        protected override TargetSystemConfig.VerifierSafetyPLC Verifier
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// No online viewer is given at this level.
        /// </summary>
        public override TargetSystemConfig.OnlineViewSafetyPLC OnlineViewer
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// No debugger is given at this level.
        /// </summary>
        public override TargetSystemConfig.DebuggerSafetyPLC Debugger
        {
            get
            {
                return null;
            }
        }

        #endregion

        #region ////////// XML Handling

        /// <summary>
        /// Loads the config from its XML document and brings old layouts up to date. The project
        /// node must be set by the base constructor, since the progress bar and the version lookup
        /// both use it. Unknown version strings fall to default, so nothing is read and every
        /// property keeps its default.
        /// </summary>
        public TargetSystemConfigHSafetyPLC(string filename,
                                             XmlDocument xmlDoc,
                                             SafetyProjectNode spn)
            : base(filename, xmlDoc, spn)
        {
            // The progress bar wraps the Visual Studio status bar service; the cast gives null
            // when the service isn't there.
            mVsProgressBar = new VisualStudioProgressBar(mSafetyProjectNode.GetService(typeof(SVsStatusbar)) as IVsStatusbar);

            // Root element whose children hold the settings; every path below reads from it.
            XmlNode targetConfig = xmlDoc.SelectSingleNode("TargetSystemConfig");

            string loadedVersionOfTargetSystemConfigXml = string.Empty;
            // Without a target system handler the current version is assumed, so the file is read
            // with the newest layout.
            if (mSafetyProjectNode.TargetSystemHandler != null)
            { 
                loadedVersionOfTargetSystemConfigXml = mSafetyProjectNode.TargetSystemHandler.LoadedVersionOfTargetSystemConfigXml;
            }
            else
            {
                // Try to load used version
                loadedVersionOfTargetSystemConfigXml = CurrentlyVersionOfTargetSystemConfigXml;
            }

            try
            {
                // Versions 1.2 and 1.3 share one loader, and each newer loader calls the older one
                // before reading its own extra elements.
                switch (loadedVersionOfTargetSystemConfigXml)
                {
                    // A 1.0 file is rewritten in the XmlDocument: elements are added, renamed or
                    // removed so that it matches the 1.5 layout, while the values are read at the
                    // same time.
                    case "1.0":
                        // Add the version attribute to the xml
                        System.Xml.XmlAttribute versionAttr = xmlDoc.CreateAttribute("Version");
                        // The version attribute is appended with "1.5", since the steps below
                        // bring the document to that layout.
                        versionAttr.InnerText = "1.5";
                        xmlDoc.SelectSingleNode("TargetSystemConfig").Attributes.Append(versionAttr);

                        // Add the target system type element to the xml
                        if (targetConfig.SelectSingleNode("TargetSystemType") == null)
                        {
                            XmlNode targetTypeNode = xmlDoc.CreateElement("TargetSystemType");
                            targetTypeNode.InnerText = TargetSystemTypeEnum.HSafetyPLC.ToString();
                            targetConfig.AppendChild(targetTypeNode);
                        }

                        TargetSystemType = TargetSystemTypeEnum.HSafetyPLC;

                        // Add the target system sub type element to the xml
                        if (targetConfig.SelectSingleNode("TargetSystemSubType") == null)
                        {
                            // The default sub type string depends on the concrete class: one value
                            // for the TargetSystemConfigEL6930 class and another for all other
                            // classes.
                            if (this is TargetSystemConfigEL6930)
                            {
                                this.TargetSystemSubType = "EL6930";
                            }
                            else
                            {
                                this.TargetSystemSubType = "EL6900";
                            }
                            XmlNode subTypeNode = xmlDoc.CreateElement("TargetSystemSubType");
                            subTypeNode.InnerText = this.TargetSystemSubType.ToString();
                            targetConfig.AppendChild(subTypeNode);
                        }
                        else
                        {
                            this.TargetSystemSubType = targetConfig.SelectSingleNode("TargetSystemSubType").InnerText;
                        }

                        // IsExternalDevice must exist and hold text that Convert.ToBoolean
                        // accepts, such as "True"; a missing element makes InnerText throw.
                        this.IsExternalDevice = Convert.ToBoolean(targetConfig.SelectSingleNode("IsExternalDevice").InnerText);

                        // ItemId is replaced by TargetSystemObjectId: the value is read as a hex
                        // string, written to a new element, and the old element is removed.
                        if (targetConfig.SelectSingleNode("TargetSystemObjectId") == null)
                        {
                            // A hex-string helper is used here, while Load_1_3 uses the
                            // plain-string helper for the same value.
                            this.TargetSystemObjectId = GetInt32FromTSCXmlHexStringEmpty(targetConfig, "ItemId");
                            XmlNode itemIdNode = xmlDoc.CreateElement("TargetSystemObjectId");
                            itemIdNode.InnerText = TargetSystemObjectId.ToString();
                            targetConfig.AppendChild(itemIdNode);
                            // Removing ItemId assumes it exists when TargetSystemObjectId is
                            // missing; RemoveChild with null throws.
                            targetConfig.RemoveChild(targetConfig.SelectSingleNode("ItemId"));
                        }
                        else
                        {
                            TargetSystemObjectId = GetInt32FromTSCXmlHexStringEmpty(targetConfig, "TargetSystemObjectId");
                        }

                        // Rename ElementName to TargetSystemObjectName of TSC.xmls
                        if (targetConfig.SelectSingleNode("TargetSystemObjectName") == null)
                        {
                            XmlNode elementNameNode = xmlDoc.CreateElement("TargetSystemObjectName");
                            // DeviceName is renamed to TargetSystemObjectName, and DeviceName must
                            // exist here.
                            string elementName = targetConfig.SelectSingleNode("DeviceName").InnerText;
                            if (!string.IsNullOrEmpty(elementName))
                            {
                                elementName = elementName.Trim();
                            }
                            elementNameNode.InnerText = elementName;
                            
                        	targetConfig.AppendChild(elementNameNode);
                            // A not available text stays in the new XML element, but the property
                            // becomes empty.
                            if (elementNameNode.InnerText.Contains("not available"))
                            {
                                TargetSystemObjectName = string.Empty;
                            }
                            else
                            {
                                TargetSystemObjectName = elementNameNode.InnerText;
                            }
                            // The old DeviceName element is dropped only after its value has been
                            // copied.
                            targetConfig.RemoveChild(targetConfig.SelectSingleNode("DeviceName"));
                        }
                        else
                        {
                            TargetSystemObjectName = targetConfig.SelectSingleNode("TargetSystemObjectName").InnerText;
                        }


                        // SoftwareVersion will be available not as text string "... not available!..." but could be initialized with empty string
                        if (!targetConfig.SelectSingleNode("SoftwareVersion").InnerText.Contains("not available"))
                        {
                            string softwareVersion = targetConfig.SelectSingleNode("SoftwareVersion").InnerText;
                            if (!string.IsNullOrEmpty(softwareVersion))
                            {
                                softwareVersion = softwareVersion.Trim();
                            }
                            SoftwareVersion = softwareVersion;
                            
                        }
                        else
                        {
                            // A not available text is cleared in both the XML and the property, so
                            // the saved file holds an empty string.
                            targetConfig.SelectSingleNode("SoftwareVersion").InnerText = string.Empty;
                            SoftwareVersion = string.Empty;
                        }

                        // SerialNumber will be available not as text string "... not available!..." but could be initialized with empty string
                        SerialNumber = GetInt32FromTSCStringNA(targetConfig, "SerialNumber");

                        // ProjectCRC will be available not as text string "... not available!..." but could be initialized with empty string
                        ProjectCrc = GetInt64FromTSCXmlHexStringNA(targetConfig, "ProjectCRC");

                        // MapProjectCRC and MapSerialNumber must exist and hold boolean text.
                        MapProjectCrc = Convert.ToBoolean(targetConfig.SelectSingleNode("MapProjectCRC").InnerText);
                        MapSerialNumber = Convert.ToBoolean(targetConfig.SelectSingleNode("MapSerialNumber").InnerText);
                        VersionNumber = GetInt32FromTSCStringEmpty(targetConfig, "VersionNumber");
                        // Reads VersionNumber, FSOEAddress, DipSwitch and the ADS settings;
                        // DipSwitch goes through the helper that handles a not available text.
                        FsoeAddress = GetInt32FromTSCStringEmpty(targetConfig, "FSOEAddress");
                        DipSwitch = GetInt32FromTSCStringNA(targetConfig, "DipSwitch");

                        AmsNetId = GetAmsNetIdFromTSCXmlStringEmpty(targetConfig, "AmsNetID");
                        AmsPort = GetInt32FromTSCStringEmpty(targetConfig, "AmsPort");

                        // The old FieldBusAdress element is removed when present and has no
                        // property.
                        if (targetConfig.SelectSingleNode("FieldBusAdress") != null)
                        {
                            targetConfig.RemoveChild(targetConfig.SelectSingleNode("FieldBusAdress"));
                        }
                        // Always set ConnectionInfoDataConfigOld if old file was loaded
                        ConnectionInfoDataConfigOld = true;

                        // Not available in "1.0" and "1.2"
                        TakeOverSafetyAliasDeviceNamesInProcessImage = false;
                        TakeOverStandardAliasDeviceNamesInProcessImage = false;

                        // "1.0" and "1.2" will be converted "1.3":
                        InitializeBackupRestoreXmlNode();

                        // Breaking here skips the later loaders, since the 1.0 path already read
                        // every value itself.
                        break;

                    // Files of version 1.2 and 1.3 share one layout; the backup restore node is
                    // initialized after loading, as for 1.0.
                    case "1.2":
                    case "1.3":

                        Load_1_3(targetConfig);
                        InitializeBackupRestoreXmlNode();
                        break;

                    // Load_1_4 sets up the backup restore node by itself, so no extra call
                    // follows.
                    case "1.4":

                        Load_1_4(targetConfig);
                        break;

                    // Load_1_5 is virtual, so a derived class can read more elements after the
                    // shared ones.
                    case "1.5":

                        Load_1_5(targetConfig);
                        break;

                    // Unknown versions load nothing; properties keep their defaults.
                    default:
                        break;
                }
            }
            catch (InvalidCastException e)
            {
                // Only InvalidCastException is caught and thrown again; other exceptions pass
                // through unchanged.
                throw e;
            }
        }

        /// <summary>
        /// Creates a config for a project node without reading any XML.
        /// </summary>
        public TargetSystemConfigHSafetyPLC(SafetyProjectNode spn)
            : base(spn)
        {
        }

        /// <summary>
        /// Parameterless constructor; no fields beyond the initializers are set.
        /// </summary>
        public TargetSystemConfigHSafetyPLC()
        {
        }
        #endregion

        #region ////////// Transmit versions

        /// <summary>
        /// Reads the values shared by versions 1.2 to 1.5. TargetSystemSubType, IsExternalDevice,
        /// TargetSystemObjectName, SoftwareVersion, MapProjectCRC and MapSerialNumber must exist,
        /// since InnerText is read from them directly.
        /// </summary>
        private void Load_1_3(XmlNode targetConfig)
        {
            TargetSystemType = TargetSystemTypeEnum.HSafetyPLC;

            // An empty or whitespace sub type falls back to a fixed default sub type string.
            if (!string.IsNullOrWhiteSpace((targetConfig.SelectSingleNode("TargetSystemSubType")).InnerText))
            {
                this.TargetSystemSubType = targetConfig.SelectSingleNode("TargetSystemSubType").InnerText;
            }
            else
            {
                this.TargetSystemSubType = "EL6900";
            }

            this.IsExternalDevice = Convert.ToBoolean(targetConfig.SelectSingleNode("IsExternalDevice").InnerText);

            // Object id, serial number and ProjectCRC are read with the plain-string helpers
            // rather than the hex ones used by the 1.0 path.
            TargetSystemObjectId = GetInt32FromTSCStringEmpty(targetConfig, "TargetSystemObjectId");
            TargetSystemObjectName = targetConfig.SelectSingleNode("TargetSystemObjectName").InnerText;
            SoftwareVersion = targetConfig.SelectSingleNode("SoftwareVersion").InnerText;

            SerialNumber = GetInt32FromTSCStringEmpty(targetConfig, "SerialNumber");

            // ProjectCrc is read as a 64-bit value, matching its long type.
            ProjectCrc = GetInt64FromTSCStringEmpty(targetConfig, "ProjectCRC");

            MapProjectCrc = Convert.ToBoolean(targetConfig.SelectSingleNode("MapProjectCRC").InnerText);
            MapSerialNumber = Convert.ToBoolean(targetConfig.SelectSingleNode("MapSerialNumber").InnerText);
            VersionNumber = GetInt32FromTSCStringEmpty(targetConfig, "VersionNumber");

            FsoeAddress = GetInt32FromTSCStringEmpty(targetConfig, "FSOEAddress");
            DipSwitch = GetInt32FromTSCStringEmpty(targetConfig, "DipSwitch");

            AmsNetId = GetAmsNetIdFromTSCXmlStringEmpty(targetConfig, "AmsNetID");
            AmsPort = GetInt32FromTSCStringEmpty(targetConfig, "AmsPort");

            // ConnectionInfoDataConfigOld is optional: when missing it is false, while the 1.0
            // path always sets it true.
            if (targetConfig.SelectSingleNode("ConnectionInfoDataConfigOld") != null)
            {
                ConnectionInfoDataConfigOld = Convert.ToBoolean(targetConfig.SelectSingleNode("ConnectionInfoDataConfigOld").InnerText);
            }
            else
            {
                ConnectionInfoDataConfigOld = false;
            }
        }

        /// <summary>
        /// Reads the 1.3 values first, then the two optional take over flags, each false when
        /// missing, and sets up the backup restore node the 1.4 way.
        /// </summary>
        private void Load_1_4(XmlNode targetConfig)
        {
            Load_1_3(targetConfig);

            // Missing elements mean older content, so false keeps the previous behavior.
            if (targetConfig.SelectSingleNode("TakeOverSafetyAliasDeviceNamesInProcessImage") != null)
            {
                TakeOverSafetyAliasDeviceNamesInProcessImage = Convert.ToBoolean(targetConfig.SelectSingleNode("TakeOverSafetyAliasDeviceNamesInProcessImage").InnerText);
            }
            else
            {
                TakeOverSafetyAliasDeviceNamesInProcessImage = false;
            }

            if (targetConfig.SelectSingleNode("TakeOverStandardAliasDeviceNamesInProcessImage") != null)
            {
                TakeOverStandardAliasDeviceNamesInProcessImage = Convert.ToBoolean(targetConfig.SelectSingleNode("TakeOverStandardAliasDeviceNamesInProcessImage").InnerText);
            }
            else
            {
                TakeOverStandardAliasDeviceNamesInProcessImage = false;
            }

            // Called at the end so the backup restore node is set up after all other values are
            // loaded.
            InitializeBackupRestoreXmlNode_Load_1_4();
        }

        /// <summary>
        /// Reads everything Load_1_4 reads, then may clear the FSoE address. Derived classes can
        /// override it and add elements.
        /// </summary>
        protected virtual void Load_1_5(XmlNode targetConfig)
        {
            Load_1_4(targetConfig);

            // This variable is here to overcome the possible states, where the FSoE address is available in the TSC.xml but should be different
            XmlNode TakeFsoeConnAddressNode = targetConfig.SelectSingleNode("TakeFsoeConnAddress");

            // When the element is missing or false, the FSoE address read by Load_1_3 stays as it
            // is.
            if (TakeFsoeConnAddressNode != null)
            {
                if (Convert.ToBoolean(TakeFsoeConnAddressNode.InnerText) == true)
                {
                    // Invoke FSoE address as invalid - will be recalculated during load project
                    FsoeAddress = 0;
                }
            }
        }

        #endregion

        #region ////////// Scans/Verification

        /// <summary>
        /// Verifies with error removal on and no progress bar.
        /// </summary>
        public VerificationResult VerifyProjectWithoutProgressBar(VerificationLevel verificationLevel)
        {
            return this.Verify(verificationLevel, true);
        }

        /// <summary>
        /// Runs the verifier steps in a fixed order and combines their results with bitwise AND, so
        /// a flag stays set only when every step keeps it; the verifier is cleared afterwards.
        /// Displayed errors are removed first when removeErrMsgs is true.
        /// </summary>
        protected virtual VerificationResult Verify(VerificationLevel verificationLevel,
                                                    bool removeErrMsgs = true,
                                                    VisualStudioProgressBar vsProgressBar = null)
        {
            // Starts from Valid so that the first AND keeps only the flags the first step returns.
            VerificationResult result = VerificationResult.Valid;

            if (removeErrMsgs)
            {
                this.RemoveDisplayedErrors();
            }

            // The progress bar is optional; every step checks for null before moving it.
            if (vsProgressBar != null)
            {
                // Nine steps match the nine increments when all checks run: one at start, seven
                // checks and one after the error list step. If group checks stop the later checks,
                // only six increments happen before the bar is finished or aborted.
                uint steps = 9;
                vsProgressBar.ProgressBarInit("Verification Process", steps);
                vsProgressBar.ProgressBarIncreaseValue();
            }

            // All checks run inside one batch query context on the language model, which is
            // disposed when the block ends, even on an exception.
            using (this.ApplicationLanguage.GetBatchQueryContext())
            {
                // Target system checks run first, then process image, groups and global variables;
                // every one of these always runs.
                result &= this.Verifier.VerifyTargetSystem(verificationLevel);
                if (vsProgressBar != null)
                {
                    vsProgressBar.ProgressBarIncreaseValue();
                }

                result &= ((TargetSystemConfigHSafetyPLC.VerifierHSafetyPLC)this.Verifier).VerifyProcessImage(verificationLevel);
                if (vsProgressBar != null)
                {
                    vsProgressBar.ProgressBarIncreaseValue();
                }

                // VerifyTwinSAFEGroups may set this flag to false by reference, which skips the
                // function block, SDS and backup restore checks.
                bool validateSettingsDueToFurtherVerificationResults = true;
                result &= ((TargetSystemConfigHSafetyPLC.VerifierHSafetyPLC)this.Verifier).VerifyTwinSAFEGroups(ref validateSettingsDueToFurtherVerificationResults);
                if (vsProgressBar != null)
                {
                    vsProgressBar.ProgressBarIncreaseValue();
                }

                result &= ((TargetSystemConfigHSafetyPLC.VerifierHSafetyPLC)this.Verifier).VerifyGlobalVariables();
                if (vsProgressBar != null)
                {
                    vsProgressBar.ProgressBarIncreaseValue();
                }

                // Function block, SDS configuration and backup restore checks need valid group
                // results, so they run only when the flag is still true.
                if (validateSettingsDueToFurtherVerificationResults)
                {
                    result &= ((TargetSystemConfigHSafetyPLC.VerifierHSafetyPLC)this.Verifier).VerifyFunctionBlocks(verificationLevel);
                    if (vsProgressBar != null)
                    {
                        vsProgressBar.ProgressBarIncreaseValue();
                    }

                    result &= ((TargetSystemConfigHSafetyPLC.VerifierHSafetyPLC)this.Verifier).VerifySdsConfiguration(verificationLevel);
                    if (vsProgressBar != null)
                    {
                        vsProgressBar.ProgressBarIncreaseValue();
                    }

                    result &= ((TargetSystemConfigHSafetyPLC.VerifierHSafetyPLC)this.Verifier).VerifyBackupAndRestore(verificationLevel);
                    if (vsProgressBar != null)
                    {
                        vsProgressBar.ProgressBarIncreaseValue();
                    }
                }

                // Error list items are passed to the models only when a project node and an error
                // list handler that isn't disposed exist, and a language model is available.
                if (mSafetyProjectNode != null &&
                    mSafetyProjectNode.ErrorListHandler != null &&
                    mSafetyProjectNode.ErrorListHandler.IsDisposed == false &&
                    ApplicationLanguage != null)
                {
                    // add error list task provider
                    IEnumerable<IVsTaskItem> items = mSafetyProjectNode.ErrorListHandler.OfType<IVsTaskItem>();

                    // All task items of the error list are handed to the language model in one
                    // call.
                    ApplicationLanguage.TasksToModels(items);
                }
                if (vsProgressBar != null)
                {
                    vsProgressBar.ProgressBarIncreaseValue();
                }
            }

            // The bar finishes when CurrentValid survived every AND and is aborted otherwise.
            if (vsProgressBar != null)
            {
                if (result.HasFlag(VerificationResult.CurrentValid))
                {
                    vsProgressBar.ProgressBarFinish();
                }
                else
                {
                    vsProgressBar.ProgressBarAbort();
                }
            }

            ((TargetSystemConfigHSafetyPLC.VerifierHSafetyPLC)this.Verifier).Clear();

            // The combined flags are returned; the caller can check CurrentValid as done above.
            return result;
        }
        #endregion
    }
}
