/*
 * Supplies the target-specific part of a safety-PLC configuration for the base
 * TargetSystemConfigHSafetyPLC: fixed limits, ADS addresses, feature flags and helper objects (ADS
 * communicator, verifier, publisher, CRC calculator, online view) that each constructor creates
 * with the project node and this instance. Publishing and deleting build wizard pages, show them
 * in a modal dialog, and clear the progress bar if the dialog is closed without Finish.
 * SaveBinFile writes the four configuration data set lists plus a clearing step into one file,
 * with a 4-byte header before each block. CalculateByteAddressesForInternalProcessImage lays out
 * consecutive regions of the internal process image and stores its total size.
 */
using EnvDTE;
using EnvDTE80;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Text;
using System.ComponentModel;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using System.IO;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using System.Windows;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards;
using System.ComponentModel.Composition;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using Microsoft.Internal.VisualStudio.PlatformUI;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Modeling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6900 : TargetSystemConfigHSafetyPLC
    {
        /// <summary>
        /// Display names for the four rows of the download result page, listed in the same order
        /// that SaveBinFile writes the matching data set lists.
        /// </summary>
        private string OUTPUTMAPPINGDATASET_NAME = "Output Mappings";
        private string GROUPDATASET_NAME = "Groups";
        private string TWINSAFECONNECTIONDATASET_NAME = "TwinSAFE Connections";
        private string FUNCTIONBLOCKDATASET_NAME = "Functionblocks";
        /// <summary>
        /// Returned by ConfigDataSetLength, whose setter ignores assignments, so this value is
        /// always what callers read.
        /// </summary>
        private const int CONFIG_DATASET_LENGTH = 64;

        #region members

        private int mCurrentVersionControlNumber;
        /// <summary>
        /// Configuration data sets as raw byte arrays, one list per kind; SaveBinFile writes the
        /// four data lists, and the getters at the end of the class return the same list instances.
        /// </summary>
        List<byte[]> mOutputMappings = new List<byte[]>();
        List<byte[]> mCRCsOutputMappings = new List<byte[]>();
        List<byte[]> mGroupDataSets = new List<byte[]>();
        List<byte[]> mCRCsGroupDataSets = new List<byte[]>();
        List<byte[]> mTsConnDataSets = new List<byte[]>();
        List<byte[]> mCRCsTsConnDataSets = new List<byte[]>();
        List<byte[]> mFBDataSets = new List<byte[]>();
        List<byte[]> mCRCsFBDataSets = new List<byte[]>();
        /// <summary>
        /// Byte offsets into the internal process image, filled by
        /// CalculateByteAddressesForInternalProcessImage; each offset starts where the previous
        /// region ends.
        /// </summary>
        int mStandardInputOffset;
        int mStandardOutputOffset;
        int mSafetyInputMessageOffset;
        int mSafetyOutputMessageOffset;
        int mGroupOutputsOffset;
        int mFunctionBlockOutputOffset;
        int mSafeInputsOffset;
        int mSafeOutputsOffset;
        int mOutputMappingsNumber;

        /// <summary>
        /// Helper objects created in both constructors and handed out through the override
        /// properties AdsCommunicator, Verifier, Publisher, CalcProjectCrc and OnlineViewer.
        /// </summary>
        AdsCommunicatorEL6900 mAdsCommunicator;
        VerifierEL6900 mVerifierEL6900;
        PublisherEL6900 mPublisherEL6900;
        CalculatorProjectCrcEL6900 mCalcProjectCrcEL6900;
        OnlineViewEL6900 mOnlineViewEL6900;

        #endregion


        #region constructors

        /// <summary>
        /// Loads from a file and XML document through the base constructor, then creates the
        /// helpers; they receive mSafetyProjectNode, which is available once the base constructor
        /// has run.
        /// </summary>
        public TargetSystemConfigEL6900(string fileName, XmlDocument xmlDoc, SafetyProjectNode spn) : base(fileName, xmlDoc, spn)
        {
            mAdsCommunicator = new AdsCommunicatorEL6900(mSafetyProjectNode, this);
            mVerifierEL6900 = new VerifierEL6900(mSafetyProjectNode, this);
            mPublisherEL6900 = new PublisherEL6900(mSafetyProjectNode, this);
            mCalcProjectCrcEL6900 = new CalculatorProjectCrcEL6900(mSafetyProjectNode, this);
            mOnlineViewEL6900 = new OnlineViewEL6900(mSafetyProjectNode);
        }


        /// <summary>
        /// Same helper setup as the file-based constructor, for a configuration built only from the
        /// project node.
        /// </summary>
        public TargetSystemConfigEL6900(SafetyProjectNode spn) : base(spn)
        {
            mAdsCommunicator = new AdsCommunicatorEL6900(mSafetyProjectNode, this);
            mVerifierEL6900 = new VerifierEL6900(mSafetyProjectNode, this);
            mPublisherEL6900 = new PublisherEL6900(mSafetyProjectNode, this);
            mCalcProjectCrcEL6900 = new CalculatorProjectCrcEL6900(mSafetyProjectNode, this);
            mOnlineViewEL6900 = new OnlineViewEL6900(mSafetyProjectNode);
        }

        #endregion


        /// <summary>
        /// The copy is built through the file-based constructor, so it gets fresh helper objects
        /// and fresh empty data set lists; only the CRC values are carried over, and the online
        /// view is shared by reference rather than recreated.
        /// </summary>
        public override object Clone()
        {
            var newTargetSystem = new TargetSystemConfigEL6900(FilePath, XmlDocument, mSafetyProjectNode);
            newTargetSystem.mIntOnlineProjectCRC = mIntOnlineProjectCRC;
            newTargetSystem.ProjectCrc = ProjectCrc;
            newTargetSystem.mIntOfflineProjectCRC = mIntOfflineProjectCRC;
            newTargetSystem.mOnlineViewEL6900 = mOnlineViewEL6900;
            return newTargetSystem;
        }

        /// <summary>
        /// Returns the value of mPublishingSuccessful as it stands after the modal wizard closes;
        /// it is reset to false first, so a failed base check or an aborted wizard reports false
        /// unless something has set the flag to true.
        /// </summary>
        public override bool PublishProject()
        {
            this.mPublishingSuccessful = false;
            if (!base.PublishProject()) return this.mPublishingSuccessful;


            var pages = new Dictionary<Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards.HostWizardPageViewModelBase,
                Tuple<UserControl, MoveNextAction, MoveBackAction>>();

            // General pages are always added; the download pages are added only when the verifier
            // reports no software-version-dependent error, so in that case the wizard shows only
            // the general pages.
            InitializeGeneralDownloadWizardPages(ref pages);

            //Do we have a error which should disable the download procedure? if so skip the download wizard pages
            if (!this.Verifier.ExitsAnySoftwareVersionDependentError)
                InitializeDownloadWizardPages(ref pages);

            // The view model takes the collected pages, and the view and dialog are then built
            // around it; the dialog title combines the resource text with this target's object
            // name.
            mHostWizardViewModel = new Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards.HostWizardViewModel(pages);
            var view = new Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards.HostWizardView(mHostWizardViewModel);

            mHostWizardDialogWindow = new Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards.HostWizardDialogView(600, 400);
            mHostWizardDialogWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            mHostWizardDialogWindow.ViewModel.WizardTitle = string.Format("{0} ({1})",
                Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_Download_DownloadProjectData,
                this.TargetSystemObjectName);

            mHostWizardDialogWindow.ViewModel.SetUserControl = view;

            // Blocks until the dialog is closed, so the check below sees the final button state.
            WindowHelper.ShowModal(mHostWizardDialogWindow);

            // Both conditions must hold: a dialog closed by any button other than Finish counts as
            // an abort and the progress bar is cleared; after Finish the progress bar is left as
            // it is.
            if (mHostWizardViewModel.LastButtonActivation != HostWizardViewModel.ButtonText.Finish &&
                mHostWizardDialogWindow.IsClosed)
            {
                //Donwload wizard aborted by user, clear progressbar
                mVsProgressBar.ProgressBarClear(string.Empty);
            }

            return this.mPublishingSuccessful;
        }

        /// <summary>
        /// Deletion uses a five-step progress bar and advances it once before the wizard opens; the
        /// wizard holds a warning page and a login page whose next action is LoginDeleteUpDateCRC,
        /// with no back action.
        /// </summary>
        public override void DeleteProject()
        {
            base.DeleteProject();
            // Fixed step count passed to ProgressBarInit; the first step is consumed immediately
            // below.
            uint deleteProgressStepsFixed = 5;
            mVsProgressBar.ProgressBarInit("Deletetion Process", deleteProgressStepsFixed);
            mVsProgressBar.ProgressBarIncreaseValue();
            InitializeLoginWizardPage("Login/Delete");
            var pages = new Dictionary<HostWizardPageViewModelBase, Tuple<UserControl, MoveNextAction, MoveBackAction>>();
            InitializeWarningWizardPage(ref pages);
            // The cast to MoveNextAction turns the LoginDeleteUpDateCRC method into the delegate
            // that the login page runs when the user moves forward.
            Tuple<UserControl, MoveNextAction, MoveBackAction> tupleLogin = Tuple.Create((UserControl)this.mLoginPageView, (MoveNextAction)LoginDeleteUpDateCRC, (MoveBackAction)null);
            pages.Add(mLoginPageViewModel, tupleLogin);
            mHostWizardViewModel = new HostWizardViewModel(pages);

            var view = new HostWizardView(mHostWizardViewModel);

            mHostWizardDialogWindow = new HostWizardDialogView(600, 400);
            mHostWizardDialogWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            mHostWizardDialogWindow.ViewModel.WizardTitle = string.Format("{0} ({1})",
                "Delete Project Data",
                this.TargetSystemObjectName);
            mHostWizardDialogWindow.ViewModel.SetUserControl = view;

            WindowHelper.ShowModal(mHostWizardDialogWindow);
            // Same abort check as in PublishProject: closing without Finish clears the progress
            // bar.
            if (mHostWizardViewModel.LastButtonActivation != HostWizardViewModel.ButtonText.Finish &&
                mHostWizardDialogWindow.IsClosed)
            {
                //Download wizard aborted by user, clear progressbar
                mVsProgressBar.ProgressBarClear(string.Empty);
            }
        }

        /// <summary>
        /// Returns false and shows a critical message box if building or writing the file throws;
        /// otherwise returns true. Each data set becomes a 4-byte header followed by its bytes, and
        /// blocks are written in list order.
        /// </summary>
        public override bool SaveBinFile(string fileName)
        {
            bool success = true;

            try
            {
                //Erzeuge das gesamte Byte-Array
                List<byte> binargs = new List<byte>();

                //Liste fuer die Codierung der für den Download benoetigten Tripel
                var downloadTripplesAndConfigData = new List<Tuple<uint, uint, List<byte[]>>>()
                    { Tuple.Create(0x2040u, 1u, mOutputMappings),
                      Tuple.Create(0x2020u, 1u, mGroupDataSets),
                      Tuple.Create(0x2010u, 1u, mTsConnDataSets),
                      Tuple.Create(0x2030u, 1u, mFBDataSets) };

                //Fuege die Clearing-Steps nach den restlichen DatenSets dem Byte-Array hinzu
                List<byte[]> lastSteps = new List<byte[]>() { Publisher.BuildClearingDataSet(true) };
                // The clearing step goes last, under sub-device 0x2000 and starting at config
                // number 0, while the other lists start numbering at 1.
                downloadTripplesAndConfigData.Add(Tuple.Create(0x2000u, (uint)0x00, lastSteps));

                foreach (var downloadTrippelAndConfigData in downloadTripplesAndConfigData)
                {
                    uint subDevNr = downloadTrippelAndConfigData.Item1;
                    uint configNr = downloadTrippelAndConfigData.Item2;
                    foreach (var cfgDataSet in downloadTrippelAndConfigData.Item3)
                    {
                        //Add The 4 Byte Megadatablock Header
                        byte[] singleCfgData = new byte[cfgDataSet.Length + 4];
                        // The header packs the sub-device number into the upper 16 bits and the
                        // config number into the lower 16, e.g. 0x2040 and 1 give 0x20400001; as a
                        // uint this yields 4 bytes.
                        byte[] header = BitConverter.GetBytes(((subDevNr) << (2 * 8)) | configNr); //Zusammensetzen der 4 Bytes der Header-Information

                        // BitConverter follows machine byte order, so reversing on big-endian
                        // machines makes the header always little-endian, e.g. 0x20400001 is
                        // stored as 01 00 40 20.
                        if (!BitConverter.IsLittleEndian)
                            Array.Reverse(header);

                        // The header fills bytes 0-3 and the data set is copied after it, so each
                        // block is 4 bytes longer than its data set.
                        Array.Copy(header, 0, singleCfgData, 0, 4);
                        Array.Copy(cfgDataSet, 0, singleCfgData, 4, cfgDataSet.Length);

                        binargs.AddRange(singleCfgData);

                        // Consecutive data sets in one list get consecutive config numbers, e.g.
                        // three group data sets get headers 0x20200001, 0x20200002 and 0x20200003.
                        configNr++;
                    }
                }

                // FileMode.Create replaces an existing file of that name.
                using (FileStream writer = new FileStream(fileName, System.IO.FileMode.Create))
                {
                    using (BinaryWriter sw = new BinaryWriter(writer))
                    {
                        sw.Write(binargs.ToArray());
                    }
                }
            }
            catch
            {
                // Any exception, whether from building the bytes or from file access, is turned
                // into a false result and reported through the message box below.
                success = false;
            }


            if (!success)
            {
                string title = string.Empty;
                string message = "The project bin file could not be saved.";
                OLEMSGICON icon = OLEMSGICON.OLEMSGICON_CRITICAL;
                OLEMSGBUTTON btns = OLEMSGBUTTON.OLEMSGBUTTON_OK;
                OLEMSGDEFBUTTON defaultBtn = OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST;

                // The message box is hosted by the project node's site, with an empty title and a
                // single OK button.
                VsShellUtilities.ShowMessageBox(mSafetyProjectNode.Site, message, title, icon, btns, defaultBtn);
            }

            return success;
        }

        /// <summary>
        /// Every function block type gets the same diagnosis length of 2 bytes; the GUID is not
        /// consulted.
        /// </summary>
        public override uint FbDiagnoseByteLength(Guid fbTypeGuid)
        {
            return 2;
        }
        /// <summary>
        /// Only FSoE master reports fault/ComErr support; slave and any other enum value fall
        /// through to false.
        /// </summary>
        public override bool ConnectionModuleFaultIsComErrSupported(Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ConnectionTypeAndModeEnum typeMode)
        {
            bool retVal = false;
            switch (typeMode)
            {
                case Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ConnectionTypeAndModeEnum.FSoE_master:
                    retVal = true;
                    break;
                case Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ConnectionTypeAndModeEnum.FSoE_slave:
                    retVal = false;
                    break;
            }
            return retVal;
        }

        #region generated code
        /// <summary>
        /// Layout order: standard inputs at 0, safety input messages, standard outputs, safety
        /// output messages, group outputs (one byte per safety file node and model), function block
        /// outputs (two bytes each), safe inputs, safe outputs. Bit counts are rounded up to whole
        /// bytes with (n + 7) / 8.
        /// </summary>
        protected override void CalculateByteAddressesForInternalProcessImage()
        {
            mStandardInputOffset = 0;

            var allSafetyAliasDevices = SafetyAliasDevices;
            var allStundardAliasDevices = mSafetyProjectNode.AliasDeviceDirectory.StandardAliasDevices;


            // One bit per standard input alias device, rounded up: 10 input devices give (10 + 7)
            // / 8 = 2 bytes, so safety input messages start at byte 2.
            mSafetyInputMessageOffset = (allStundardAliasDevices.Count(asd => asd.IsInput) + 7) / 8;
            // Safety input message bits are summed over all input devices with the Bit8 size rule
            // and rounded up once for the whole region.
            mStandardOutputOffset = mSafetyInputMessageOffset + ((int)allSafetyAliasDevices.Where(asd => asd.IsInput).Sum(asd => asd.DataType.GetBitSize(DataTypeConversionTarget.Bit8)) + 7) / 8;
            mSafetyOutputMessageOffset = mStandardOutputOffset + (allStundardAliasDevices.Count(asd => asd.IsOutput) + 7) / 8;
            // Safety output messages use the Bit16 size rule instead of Bit8, so the same data
            // type may take a different number of bits than on the input side.
            mGroupOutputsOffset = mSafetyOutputMessageOffset + ((int)allSafetyAliasDevices.Where(asd => asd.IsOutput).Sum(asd => asd.DataType.GetBitSize(DataTypeConversionTarget.Bit16)) + 7) / 8;
            mFunctionBlockOutputOffset = mGroupOutputsOffset + ApplicationLanguage.GetAllSafetyFileNodesAndModels().Count;
            mSafeInputsOffset = mFunctionBlockOutputOffset + 2 * ApplicationLanguage.AllFunctionBlocks.Count;

            var mSafeInputsSize = 0;

            // Only devices that have inputs but no outputs count as safe inputs; devices with
            // outputs are counted below. The >> 3 applies after + 7, so each device is rounded up
            // on its own: three 1-bit devices take 3 bytes, not 1.
            foreach (var safetyAD in allSafetyAliasDevices.Where(def => HasIo(def, IoDirection.In) && !HasIo(def, IoDirection.Out)))
            {
                mSafeInputsSize += (int)safetyAD.DataType.GetBitSize(DataTypeConversionTarget.Parameter) +7 >> 3;
            }
            mSafeOutputsOffset = mSafeInputsOffset + mSafeInputsSize;
            var mSafeOutputsSize = 0;
            // Every device with outputs counts here, whether or not it also has inputs, sized with
            // the HmiData rule and rounded up per device.
            foreach (var safetyAD in allSafetyAliasDevices.Where(def => HasIo(def, IoDirection.Out)))
            {
                mSafeOutputsSize += (int)safetyAD.DataType.GetBitSize(DataTypeConversionTarget.HmiData) + 7 >> 3;
            }
            // The total is the end of the safe outputs region, i.e. the sum of all regions above.
            TotalByteSizeProcessImage = mSafeOutputsOffset + mSafeOutputsSize;
        }

        /// <summary>
        /// Maps a function block's domain class to a numeric type code by exact Id equality, so a
        /// block whose domain class is not one of those listed returns -1.
        /// </summary>
        public override int FbTypeConverter(FunctionBlock fb)
        {
            var typeValue = -1;
            var currentDomainClassId = fb.GetDomainClass().Id;
            if (currentDomainClassId == FBEstopBase.DomainClassId)
            {
                typeValue = 11;
            }
            else if (currentDomainClassId == FBMonBase.DomainClassId)
            {
                typeValue = 12;
            }
            else if (currentDomainClassId == FBTwohandBase.DomainClassId)
            {
                typeValue = 20;
            }
            else if (currentDomainClassId == FBMutingBase.DomainClassId)
            {
                typeValue = 22;
            }
            else if (currentDomainClassId == FBDecoupleBase.DomainClassId)
            {
                typeValue = 15;
            }
            else if (currentDomainClassId == FBAndBase.DomainClassId)
            {
                typeValue = 13;
            }
            else if (currentDomainClassId == FBOrBase.DomainClassId)
            {
                typeValue = 14;
            }
            else if (currentDomainClassId == FBTofBase.DomainClassId)
            {
                typeValue = 25;
            }
            else if (currentDomainClassId == FBTonBase.DomainClassId)
            {
                typeValue = 26;
            }
            else if (currentDomainClassId == FBSrBase.DomainClassId)
            {
                typeValue = 24;
            }
            else if (currentDomainClassId == FBRsBase.DomainClassId)
            {
                typeValue = 23;
            }
            else if (currentDomainClassId == FBOpmodeBase.DomainClassId)
            {
                typeValue = 16;
            }
            else if (currentDomainClassId == FBConnShutdownBase.DomainClassId)
            {
                typeValue = 27;
            }
            else if (currentDomainClassId == FBEdmBase.DomainClassId)
            {
                typeValue = 21;
            }
            return typeValue;
        }
        #endregion
        /// <summary>
        /// Sets the indent flag on the download and activation pages; the final verification page
        /// is handled only when it exists.
        /// </summary>
        internal override void IntendDisplayNamesOfDownloadWizardPages()
        {
            mDownloadPageViewModel.IntendDisplayName = true;
            mActivationPageViewModel.IntendDisplayName = true;
            if (mFinalProjectVerificationPageViewModel != null)
                mFinalProjectVerificationPageViewModel.IntendDisplayName = true;
        }
        /// <summary>
        /// Builds the download result page with one row per data set kind, each starting with
        /// DownloadResult false.
        /// </summary>
        internal override void InitializeDownloadResultWizardPage()
        {
            mDownloadPageView = new Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration.DownloadPageView();
            mDownloadPageViewModel = mDownloadPageView.ViewModel;
            mDownloadPageViewModel.DisplayName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_DownloadResult;
            var downloadCollection = new System.Collections.ObjectModel.ObservableCollection<Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration.DownloadInfo>
            {
                new Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration.DownloadInfo {CfgDataName = OUTPUTMAPPINGDATASET_NAME, DownloadResult = false},
                new Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration.DownloadInfo {CfgDataName = GROUPDATASET_NAME, DownloadResult = false},
                new Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration.DownloadInfo {CfgDataName = TWINSAFECONNECTIONDATASET_NAME, DownloadResult = false},
                new Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration.DownloadInfo {CfgDataName = FUNCTIONBLOCKDATASET_NAME, DownloadResult = false}
            };
            mDownloadPageViewModel.CfgDownloadCollection = downloadCollection;
        }

        /// <summary>
        /// Fixed limits reported to the base class for this target system.
        /// </summary>
        public override int Max_FsoeAddress
        {
            get
            {
                return 1023;
            }
        }

        protected override int Max_GroupNumber
        {
            get
            {
                return 32;
            }
        }

        protected override int Max_FunctionBlockNumber
        {
            get
            {
                return 255;
            }
        }

        protected override int Max_TsConnnectionNumber
        {
            get
            {
                return 128;
            }
        }

        protected override int Max_ByteSizeOfInternalProcessImage
        {
            get
            {
                return 2912;
            }
        }

        /// <summary>
        /// The setter does nothing, so the length cannot be changed from outside.
        /// </summary>
        protected override int ConfigDataSetLength
        {
            get
            {
                return CONFIG_DATASET_LENGTH;
            }
            set
            {
                ;
            }
        }

        /// <summary>
        /// Number of progress bar steps used when publishing to this target.
        /// </summary>
        internal override int PublishProgressBarSteps
        {
            get
            {
                return 17;
            }
        }

        #region inherited
        

        public override int Max_UserCount
        {
            get
            {
                return 8;
            }
        }

        protected override int Max_FSoEUserParaSize
        {
            get
            {
                return 32;
            }
        }

        /// <summary>
        /// Override properties that hand the base class the helper instances created in the
        /// constructor.
        /// </summary>
        public override TargetSystemConfigHSafetyPLC.AdsCommunicatorHSafetyPLC AdsCommunicator
        {
            get
            {
                return this.mAdsCommunicator;
            }
        }

        /// <summary>
        /// Fixed ADS index group and device addresses used when communicating with the device.
        /// </summary>
        public override uint AdsMasterGroupIndex
        {
            get
            {
                return 0xF302;
            }
        }

        public override uint UserManager_DeviceAddress
        {
            get
            {
                return 0x20041001;
            }
        }

        public override uint SerialNumber_DeviceAddress
        {
            get
            {
                return 0xF9A00202;
            }
        }

        public override uint SoftwareVersion_DeviceAddress
        {
            get
            {
                return 0x10450300;
            }
        }

        public override uint FsoeAddress_DeviceAddress
        {
            get
            {
                return 0xF9A00201;
            }
        }

        protected override uint SafeLoginRequest_DeviceAddress
        {
            get
            {
                return 0xFB070001;
            }
        }

        public override uint ProjectCRC_DeviceAddress
        {
            get
            {
                return 0xF9A00203;
            }
        }

        /// <summary>
        /// Equals the header of the clearing block in SaveBinFile: 0x2000 shifted left 16 bits with
        /// config number 0 gives 0x20000000; the deletion data set uses the same address.
        /// </summary>
        public override uint ClearingDataSet_DeviceAddress
        {
            get
            {
                return 0x20000000;
            }
        }

        protected override uint DeletionDataSet_DeviceAddress
        {
            get
            {
                return 0x20000000;
            }
        }

        protected override TargetSystemConfigHSafetyPLC.CalculatorProjectCrcHSafetyPLC CalcProjectCrc
        {
            get
            {
                return this.mCalcProjectCrcEL6900;
            }
        }

        public override TargetSystemConfigHSafetyPLC.PublisherHSafetyPLC Publisher
        {
            get
            {
                return this.mPublisherEL6900;
            }
        }

        public override int Max_FSoEMessageSize
        {
            get
            {
                return 31;
            }
        }

        /// <summary>
        /// Each read returns a new list, so changes made by a caller do not affect later reads.
        /// </summary>
        public override List<Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ConnectionTypeAndModeEnum> SupportedConnectionTypesAndModes
        {
            get
            {
                return new List<Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ConnectionTypeAndModeEnum>()
                {
                    Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ConnectionTypeAndModeEnum.FSoE_master,
                    Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.ConnectionTypeAndModeEnum.FSoE_slave
                };
            }
        }

        /// <summary>
        /// Feature flags that tell the base class which optional functions this target supports.
        /// </summary>
        public override bool GroupInfoDiagSupported
        {
            get
            {
                return true;
            }
        }

        protected override TargetSystemConfig.VerifierSafetyPLC Verifier
        {
            get
            {
                return this.mVerifierEL6900;
            }
        }

        public override TargetSystemConfig.OnlineViewSafetyPLC OnlineViewer
        {
            get
            {
                return this.mOnlineViewEL6900;
            }
        }

        public override bool ConnectionErrAckSupported
        {
            get
            {
                return false;
            }
        }

        public override bool IsDynamicPortionSafeAddressSupported
        {
            get
            {
                return false;
            }
        }

        public override bool IsSupportedUserAccessRight
        {
            get
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// These getters return the live lists, not copies, so changes by callers change what
        /// SaveBinFile writes.
        /// </summary>
        public List<byte[]> GetFunctionblockDataSets
        {
            get { return this.mFBDataSets; }
        }

        public List<byte[]> GetConnectionDataSets
        {
            get { return this.mTsConnDataSets; }
        }

        public List<byte[]> GetGroupDataSets
        {
            get { return this.mGroupDataSets; }
        }
    }
}
