/*
 * Computes the byte layout of this device's internal process image and supports its download,
 * login and activation workflow. CalculateByteAddressesForInternalProcessImage goes through safety
 * and standard alias devices, groups and function blocks to set a chain of region offsets that
 * ends in TotalByteSizeProcessImage. FbTypeConverter turns a function block's domain class into a
 * numeric type code. The wizard and transfer methods share the page view and view model fields:
 * InitializeDownloadWizardPages creates them, and later steps such as
 * IntendDisplayNamesOfDownloadWizardPages, DisplayDownloadDataSets and
 * PublishCompleteProject_MultiDownload read them. DoLoginOnUserAdminPage switches the shared
 * dataset length field for the span of one login write.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TwinCAT.Ads;

using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

using PrivalixApplicationLanguage = FenteFen.SALDesigner.SafetyApplicationLanguage;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.FinalProjectVerification;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.UserAdministration;


namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        #region +++++++++++++ ProcessImage functions

        /// <summary>
        /// These function calculate the offsets. Should be called before every change in PI structure
        ///    (loaded project or changes in safety logic)
        /// </summary>
        protected override void CalculateByteAddressesForInternalProcessImage()
        {
            // Offsets are chained: each region starts where the one before it ends, so inserting,
            // removing or resizing a region shifts every later offset, and the total size is the
            // sum of all region sizes plus alignment padding. Despite its name, bitsToAllocate
            // holds a byte count from the group regions onward; only in the two standard loops
            // does it count bits before they are rounded to bytes.
            System.Int32 bitsToAllocate = 0;
            List<SafetyAliasDevice> safetyAliasDevices = SafetyAliasDevices;
            List<StandardAliasDevice> standardAliasDevices = mSafetyProjectNode.AliasDeviceDirectory.StandardAliasDevices;

            // Safety communication
            int i16BitAliasDevices = (int)safetyAliasDevices
                .Where(x => !AliasDeviceConstants.BITONLY_POINTER_DATA_TYPES_REQUIRING_PADDING.Contains(x.DataType))
                .Sum(safetyAliasDevice => safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.Source));

            // The first region holds the bits of every safety alias device whose type is not in
            // the padding list, rounded up to whole bytes and then to an even count; since >>
            // binds looser than +, 'x + 7 >> 3' means (x + 7) / 8. Example: 20 bits give 27 >> 3 =
            // 3 bytes, and (3 + 1) & ~1 makes 4, so send messages start at byte 4; 16 bits give 2
            // bytes and stay at 2.
            mSendMessagesOffset = (int)(((i16BitAliasDevices + 7 >> 3) + 1) & 0xFFFFFFFE);

            // The padding-list types are summed on their own and fill the send-messages region,
            // rounded up to whole bytes but not to an even count.
            int i8BitAliasDevices = (int)safetyAliasDevices
                .Where(x => AliasDeviceConstants.BITONLY_POINTER_DATA_TYPES_REQUIRING_PADDING.Contains(x.DataType))
                .Sum(safetyAliasDevice => safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.Source));

            mStandardOutputOffset = mSendMessagesOffset + (i8BitAliasDevices + 7 >> 3);

            // Standard communication
            bitsToAllocate = 0;
            // Standard send values are packed bit by bit, but a value of 8, 16 or 32 bits is first
            // moved to the next byte boundary. Example: three 1-bit values leave the count at 3; a
            // following 16-bit value moves it to 3 + 8 - 3 = 8 and then to 24, so the region takes
            // 3 bytes. Any other size is added with no alignment.
            foreach (StandardAliasDevice standardAliasDevice in standardAliasDevices.Where(x => x.ExchangeMode == StandardExchangeModes.Send))
            {
                int tmpSize = (int)standardAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.OUT_STD);
                switch (tmpSize)
                {
                    case 32:
                    case 16:
                    case 8:
                        if ((bitsToAllocate & 0x07) > 0)
                            bitsToAllocate = bitsToAllocate + 8 - (bitsToAllocate & 0x07);
                        break;
                }

                bitsToAllocate = bitsToAllocate + tmpSize;
            }

            mStandardInputOffset = mStandardOutputOffset + (bitsToAllocate + 7 >> 3);

            bitsToAllocate = 0;
            // Receive values follow the same alignment rule, but their sizes come from
            // DataTypeConversionTarget.Code instead of OUT_STD.
            foreach (StandardAliasDevice standardAliasDevice in standardAliasDevices.Where(x => x.ExchangeMode == StandardExchangeModes.Receive))
            {
                int tmpSize = (int)standardAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.Code);
                switch (tmpSize)
                {
                    case 32:
                    case 16:
                    case 8:
                        if ((bitsToAllocate & 0x07) > 0)
                            bitsToAllocate = bitsToAllocate + 8 - (bitsToAllocate & 0x07);
                        break;
                }

                bitsToAllocate = bitsToAllocate + tmpSize;
            }

            mGroupInputsOffset = mStandardInputOffset + (bitsToAllocate + 7 >> 3);

            // One byte per safety file node or model is reserved for group inputs, and the same
            // count again for group outputs, so both regions have equal size.
            bitsToAllocate = ApplicationLanguage.GetAllSafetyFileNodesAndModels().Count;
            mGroupOutputsOffset = mGroupInputsOffset + bitsToAllocate;

            mFbInputsOffset = mGroupOutputsOffset + bitsToAllocate;
            // Each function block gets two bytes, and FB inputs and FB outputs share that size.
            // Example: 5 blocks reserve 10 bytes each, so mSafeInputsOffset lies 20 bytes after
            // mFbInputsOffset.
            bitsToAllocate = 2 * ApplicationLanguage.AllFunctionBlocks.Count;
            mFbOutputsOffset = mFbInputsOffset + bitsToAllocate;

            mSafeInputsOffset = mFbOutputsOffset + bitsToAllocate;

            bitsToAllocate = 0;
            // Here each send device is rounded up to whole bytes on its own, so every device
            // starts on a byte boundary: two 3-bit devices take 2 bytes, not 1.
            foreach (SafetyAliasDevice safetyAliasDevice in safetyAliasDevices.Where(x => x.ExchangeMode == SafetyExchangeModes.Send))
                bitsToAllocate += (int)safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.SplitBoolOutputType) + 7 >> 3;

            mSafeOutputsOffset = mSafeInputsOffset + bitsToAllocate;

            bitsToAllocate = 0;
            foreach (SafetyAliasDevice safetyAliasDevice in safetyAliasDevices.Where(x => x.ExchangeMode == SafetyExchangeModes.Receive))
                bitsToAllocate += (int)safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.SplitBoolInputType) + 7 >> 3;

            mConnectionInputsOffset = mSafeOutputsOffset + bitsToAllocate;


            // Connection inputs hold one bit per safety alias device whatever its exchange mode;
            // 10 devices need 17 >> 3 = 2 bytes.
            bitsToAllocate = safetyAliasDevices.Count + 7 >> 3;
            mLocalSafetyInputsOffset = mConnectionInputsOffset + bitsToAllocate;
            bitsToAllocate = 0;

            // Local safe inputs are moved to an even offset only when they take space; with a size
            // of zero the offset stays as computed, odd or even.
            bitsToAllocate = GetLocalSafeInputsSizeForInternalProcessImage();
            if (bitsToAllocate > 0)
            {
                mLocalSafetyInputsOffset = (int)((mLocalSafetyInputsOffset + 1) & 0xFFFFFFFE);
            }


            mLocalSafetyOutputsOffset = mLocalSafetyInputsOffset + bitsToAllocate;
            
            bitsToAllocate = GetLocalSafeOutputsSizeForInternalProcessImage();


            mLocalStandardInputsOffset = mLocalSafetyOutputsOffset + bitsToAllocate;

            bitsToAllocate = GetLocalStandardInputsSizeForInternalProcessImage();

            mLocalStandardOutputsOffset = mLocalStandardInputsOffset + bitsToAllocate;
            bitsToAllocate = GetLocalStandardOutputsSizeForInternalProcessImage();


            mReceiveMessagesOffset = mLocalStandardOutputsOffset + bitsToAllocate;

            // Unlike the split-bool regions, the PROFIsafe bits of all send devices are summed
            // first and rounded once, so two 3-bit devices take 13 >> 3 = 1 byte here.
            bitsToAllocate = (int)safetyAliasDevices
                .Where(x => x.ExchangeMode == SafetyExchangeModes.Send)
                .Sum(safetyAliasDevice => safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.PROFISafeOutputType)) + 7 >> 3;

            mPROFIsafeReceiveMessagesOffset = mReceiveMessagesOffset + bitsToAllocate;

            bitsToAllocate = (int)safetyAliasDevices
                .Where(x => x.ExchangeMode == SafetyExchangeModes.Receive)
                .Sum(safetyAliasDevice => safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.PROFISafeInputType)) + 7 >> 3;

             
            // mWordAlignOffset is the raw end of the PROFIsafe receive region; the analog FB
            // inputs start at that value rounded up to even, so 37 becomes 38 and 38 stays 38.
            mWordAlignOffset = mPROFIsafeReceiveMessagesOffset + bitsToAllocate;

            mFbAnalogInputsOffset = (int)((mWordAlignOffset + 1) & 0xFFFFFFFE);
            bitsToAllocate = 0;

            bitsToAllocate = AnalogFbInputOffset(null, null);
            mFbAnalogOutputsOffset = mFbAnalogInputsOffset + bitsToAllocate;

            bitsToAllocate = 0;
            bitsToAllocate = AnalogFbOutputOffset(null, null);
            mCyclicFramDataOffset = mFbAnalogOutputsOffset + bitsToAllocate;
            bitsToAllocate = 0;

            bitsToAllocate = FramCyclicDataLength();
            mChangeFbParameterData = mCyclicFramDataOffset + bitsToAllocate;

            bitsToAllocate = GetChangeFbParameterData();
            // When change-parameter data exists, four extra bytes are added to its region; with
            // none, the region has size zero and group status follows directly after the cyclic
            // data.
            if (bitsToAllocate > 0)
            {
                bitsToAllocate = bitsToAllocate + 4;
            }
            mGroupStatusDataOffset = mChangeFbParameterData + bitsToAllocate;

            // Each group gets four status bytes, counted from the same list of safety file nodes
            // and models as the group inputs and outputs.
            bitsToAllocate = ApplicationLanguage.GetAllSafetyFileNodesAndModels().Count * 4;
            mConnStatusDataOffset = mGroupStatusDataOffset + bitsToAllocate;

            bitsToAllocate = ConnectionsStatusDataLength(safetyAliasDevices.Count);
            mFbStatusDataOffset = mConnStatusDataOffset + bitsToAllocate;

            bitsToAllocate = FbsStatusDataLength(0,0);
            // The FB status region is the last in the chain, so its end is the total image size.
            TotalByteSizeProcessImage = mFbStatusDataOffset + bitsToAllocate;
        }

        public override int FbTypeConverter(PrivalixApplicationLanguage.FunctionBlock fb)
        {
            // The result stays -1 when the class ID matches none of the listed classes, so any
            // function block type not handled here yields -1.
            int fbType = -1;

            Guid classId = fb.GetDomainClass().Id;


            // Codes fall in 0x20 to 0x2E and 0x40 to 0x50. Two pairs share a code: FBTonBase and
            // FBTon2Base both give 0x2C, and FBSLIBase and FBSLI2Base both give 0x4C.
            if (classId == PrivalixApplicationLanguage.FBEstopBase.DomainClassId)
                fbType = 0x20;
            else if (classId == PrivalixApplicationLanguage.FBMonBase.DomainClassId)
                fbType = 0x21;
            else if (classId == PrivalixApplicationLanguage.FBAndBase.DomainClassId)
                fbType = 0x22;
            else if (classId == PrivalixApplicationLanguage.FBOrBase.DomainClassId)
                fbType = 0x23;
            else if (classId == PrivalixApplicationLanguage.FBDecoupleBase.DomainClassId)
                fbType = 0x24;
            else if (classId == PrivalixApplicationLanguage.FBOpmodeBase.DomainClassId)
                fbType = 0x25;
            else if (classId == PrivalixApplicationLanguage.FBTwohandBase.DomainClassId)
                fbType = 0x26;
            else if (classId == PrivalixApplicationLanguage.FBEdmBase.DomainClassId)
                fbType = 0x27;
            else if (classId == PrivalixApplicationLanguage.FBMutingBase.DomainClassId)
                fbType = 0x28;
            else if (classId == PrivalixApplicationLanguage.FBRsBase.DomainClassId)
                fbType = 0x29;
            else if (classId == PrivalixApplicationLanguage.FBSrBase.DomainClassId)
                fbType = 0x2A; 
            else if (classId == PrivalixApplicationLanguage.FBTofBase.DomainClassId)
                fbType = 0x2B;
            else if (classId == PrivalixApplicationLanguage.FBTonBase.DomainClassId)
                fbType = 0x2C;
            else if (classId == PrivalixApplicationLanguage.FBTon2Base.DomainClassId)
                fbType = 0x2C;
            else if (classId == PrivalixApplicationLanguage.FBConnShutdownBase.DomainClassId)
                fbType = 0x2D;
            else if (classId == PrivalixApplicationLanguage.FBXorBase.DomainClassId)
                fbType = 0x2E;
            else if (classId == PrivalixApplicationLanguage.FBCompareBase.DomainClassId)
                fbType = 0x40;
            else if (classId == PrivalixApplicationLanguage.FBAddBase.DomainClassId)
                fbType = 0x41;
            else if (classId == PrivalixApplicationLanguage.FBSubBase.DomainClassId)
                fbType = 0x42;
            else if (classId == PrivalixApplicationLanguage.FBMulBase.DomainClassId)
                fbType = 0x43;
            else if (classId == PrivalixApplicationLanguage.FBDivBase.DomainClassId)
                fbType = 0x44;
            else if (classId == PrivalixApplicationLanguage.FBCounterBase.DomainClassId)
                fbType = 0x45;
            else if (classId == PrivalixApplicationLanguage.FBLimitBase.DomainClassId)
                fbType = 0x46;
            else if (classId == PrivalixApplicationLanguage.FBScalingBase.DomainClassId)
                fbType = 0x47;
            else if (classId == PrivalixApplicationLanguage.FBCamMonitorBase.DomainClassId)
                fbType = 0x48;
            else if (classId == PrivalixApplicationLanguage.FBSpeedBase.DomainClassId)
                fbType = 0x49;
            else if (classId == PrivalixApplicationLanguage.FBLoadSensingBase.DomainClassId)
                fbType = 0x4A;
            else if (classId == PrivalixApplicationLanguage.FBViolationCNTBase.DomainClassId)
                fbType = 0x4B;
            else if (classId == PrivalixApplicationLanguage.FBSLIBase.DomainClassId)
                fbType = 0x4C;
            else if (classId == PrivalixApplicationLanguage.FBSLI2Base.DomainClassId)
                fbType = 0x4C;
            else if (classId == PrivalixApplicationLanguage.FBEnvelopeBase.DomainClassId)
                fbType = 0x4D;
            else if (classId == PrivalixApplicationLanguage.FBSLPBase.DomainClassId)
                fbType = 0x4E;
            else if (classId == PrivalixApplicationLanguage.FBSBTBase.DomainClassId)
                fbType = 0x4F;
            else if (classId == PrivalixApplicationLanguage.FBAdvPosMonBase.DomainClassId)
                fbType = 0x50;
   
            return fbType;
        }
        #endregion
         

        #region ++++++++++++ Transfer functions ++++++++++++

        protected override void InitializeBackupRestoreXmlNode()
        {
            // The base initialization runs first; the user administration settings are loaded only
            // after it returns.
            base.InitializeBackupRestoreXmlNode();
            LoadUserAdministrationSettings();
        }

        public override int DoLoginOnUserAdminPage(string loginUserName, string loginPass, string loginSerial)
        {
            mConfigDataLength = LOGIN_DATASET_LENGTH; // Change EL6910's login-dataset size for write login request

            // The login dataset built from user name, password and serial is written to the login
            // request address, and the download's int result is passed back unchanged.
            int result = AdsCommunicator.DownloadDataSet(
                this.Publisher.BuildLoginDataSet(loginUserName, loginPass, loginSerial),
                SafeLoginRequest_DeviceAddress, 1);


            // The login length holds only for this one request: whatever DownloadDataSet returns,
            // the field is set back before returning, so later dataset writes see the normal
            // config length.
            mConfigDataLength = CONFIG_DATASET_LENGTH; // restore PLCs dataset size 
            return result;
        }
        #endregion

        #region ++++++++++++ Download History ++++++++++++
        internal override void IntendDisplayNamesOfDownloadWizardPages()
        {
            // Six download wizard pages are marked; the login page view model is not among them.
            // All six fields are dereferenced, so they must already exist, as
            // InitializeDownloadWizardPages creates them.
            mAccessRightsPageViewModel.IntendDisplayName = true;
            mCustomizeGroupsViewModel.IntendDisplayName = true;
            mDownloadPageViewModel.IntendDisplayName = true;
            mFinalProjectVerificationPageViewModel.IntendDisplayName = true;
            mActivationPageViewModel.IntendDisplayName = true;
            mPublishBackupRestoreSlaveCrcPageViewModel.IntendDisplayName = true;
        }

        internal override void InitializeDownloadResultWizardPage()
        {
            // A fresh view and view model replace any earlier download page, so the previous
            // result collection is dropped.
            mDownloadPageView = new DownloadPageView();
            mDownloadPageViewModel = mDownloadPageView.ViewModel;
            mDownloadPageViewModel.DisplayName = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_DownloadResult;

            // The list is seeded with four entries in the order logic, mapping, parameter, info,
            // each starting with DownloadResult false.
            ObservableCollection<DownloadInfo> tmp = new ObservableCollection<DownloadInfo>();

            DownloadInfo slCfgInfo = new DownloadInfo();
            slCfgInfo.CfgDataName = SAFELOGIC_DATA;
            slCfgInfo.DownloadResult = false;
            tmp.Add(slCfgInfo);

            DownloadInfo mappCfgInfo = new DownloadInfo();
            mappCfgInfo.CfgDataName = MAPPING_DATA;
            mappCfgInfo.DownloadResult = false;
            tmp.Add(mappCfgInfo);

            DownloadInfo paramCfgInfo = new DownloadInfo();
            paramCfgInfo.CfgDataName = PARAMETER_DATA;
            paramCfgInfo.DownloadResult = false;
            tmp.Add(paramCfgInfo);

            DownloadInfo infoCfgInfo = new DownloadInfo();
            infoCfgInfo.CfgDataName = INFO_DATA;
            infoCfgInfo.DownloadResult = false;
            tmp.Add(infoCfgInfo);

            mDownloadPageViewModel.CfgDownloadCollection = tmp;
        }

        internal override bool DisplayDownloadDataSets(ref ObservableCollection<DownloadInfo> dict)
        {

            // Entries are appended in the order logic, mapping, parameter. If one of these CRC
            // displays fails, the method returns mPublishingSuccessful at once; entries already
            // added stay in dict and the later ones are never added.
            DownloadInfo slDwnldInfo = new DownloadInfo();
            if (!this.DisplaySafeLogicDataSetsCRCs(ref slDwnldInfo, true))
                return mPublishingSuccessful;
            dict.Add(slDwnldInfo);

            DownloadInfo mappingDwnldInfo = new DownloadInfo();
            if (!this.DisplayMappingDataSetsCRCs(ref mappingDwnldInfo, true))
                return mPublishingSuccessful;
            dict.Add(mappingDwnldInfo);

            DownloadInfo paramDwnldInfo = new DownloadInfo();
            if (!this.DisplayParameterDataSetsCRCs(ref paramDwnldInfo, true))
                return mPublishingSuccessful;
            dict.Add(paramDwnldInfo);


            // Download 'ProjectGroup settings' just if 'CustomizeGroupsView' has selected groups
            if (mCustomizeGroupsViewModel != null && mCustomizeGroupsViewModel.CanChange)
            {
                // The customizing entry is optional: a failed CRC display here only leaves it out
                // and does not change the return value.
                DownloadInfo customDwnldInfo = new DownloadInfo();
                if (this.DisplayCustomizingDataSetsCRCs(ref customDwnldInfo, true))
                    dict.Add(customDwnldInfo);
            }

            // True is returned whenever the three mandatory entries were added, whatever happened
            // to the customizing entry.
            return true;
        }
        #endregion

        #region +++++++++++++ GUI functions ++++++++++++++
        internal override void InitializeDownloadWizardPages(ref Dictionary<TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards.HostWizardPageViewModelBase, Tuple<System.Windows.Controls.UserControl, TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards.MoveNextAction, TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards.MoveBackAction>> dict)
        {
            // login
            InitializeLoginWizardPage(null);
            // user rights
            mAccessRightsPageView = new AccessRightsPageView();
            // Only the login and access rights pages are added to dict here; the other views and
            // view models are only created and kept in fields. Moving next from the login page
            // runs DelegateLoginUserWithLogout, from the access rights page
            // DelegateSelectAccessRights, and neither tuple carries a back action.
            mAccessRightsPageView.ViewModel.ComboBoxLabel = TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.GeneralStrings_SelectData;
            mAccessRightsPageViewModel = mAccessRightsPageView.ViewModel;
            mAccessRightsPageViewModel.DisplayName = TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_Download_SelectProjectData;
            // ProjectGroup settings of downloadable TwinSAFE groups
            mCustomizeGroupsView = new CustomizeGroupsView();
            mCustomizeGroupsViewModel = mCustomizeGroupsView.ViewModel;
            mCustomizeGroupsViewModel.DisplayName = TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_CustomizeTwinSAFEGroups;
            // download result
            mDownloadPageView = new DownloadPageView();
            mDownloadPageViewModel = mDownloadPageView.ViewModel;
            mDownloadPageViewModel.DisplayName = TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_DownloadResult;
            // final project analysis
            mFinalProjectVerificationPageView = new Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.FinalProjectVerification.FinalProjectVerificationView();
            mFinalProjectVerificationPageViewModel = mFinalProjectVerificationPageView.ViewModel;
            mFinalProjectVerificationPageViewModel.DisplayName = TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.Control_FinalVerification_Title;
            // activation
            mActivationPageView = new LoginPageView();
            // The activation page reuses the login view, with the user name box disabled.
            mActivationPageViewModel = mActivationPageView.ViewModel;
            mActivationPageViewModel.IsUserNameTextboxEnabled = false;
            mActivationPageViewModel.DisplayName = TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_Activation;
            // automatic publish connection crc
            mPublishBackupRestoreSlaveCrcPageViewModel = new PublishBackupRestoreSlaveCrcPageViewModel();
            // This page's view model is constructed directly and attached as DataContext, unlike
            // the other pages, whose view models come from the view's ViewModel property.
            mPublishBackupRestoreSlaveCrcPageView = new PublishBackupRestoreSlaveCrcPageView();
            mPublishBackupRestoreSlaveCrcPageView.DataContext = mPublishBackupRestoreSlaveCrcPageViewModel;

            dict.Add(mLoginPageViewModel, new Tuple<System.Windows.Controls.UserControl, TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards.MoveNextAction, TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards.MoveBackAction>
                (mLoginPageView, delegate() { return this.DelegateLoginUserWithLogout(); }, null));
            dict.Add(mAccessRightsPageViewModel, new Tuple<System.Windows.Controls.UserControl, TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards.MoveNextAction, TwinCAT.XAE.Vsx.TwinSafe.Utilities.Wpf.Wizards.MoveBackAction>
                (mAccessRightsPageView, delegate() { return this.DelegateSelectAccessRights(); }, null));
        }
        #endregion




        internal override bool PublishCompleteProject_MultiDownload()
        {
            // The base publish runs first; customizing settings are then taken from the designer
            // whenever that view model exists, even if the base step failed.
            bool result = base.PublishCompleteProject_MultiDownload();

            // load ProjectGroup settings from designer
            if (mCustomizeGroupsViewModel != null)
                this.SetCustomizeSettings();

            AccessRights combinedDataSet = AccessRights.Logic | AccessRights.Mapping | AccessRights.Parameter | AccessRights.Info;

            // Logic, mapping, parameter and info data are downloaded in one call; because of &&,
            // DelegateDownload is not called at all when the base publish returned false.
            return (result && DelegateDownload(TargetSystemConfigEL6910.CfgDataIndex.LogicMappingParameterCfgData, combinedDataSet, true));
        }

        internal override bool ActivateDownloadedProject_MultiDownload()
        {
            return DelegateActivation();
        }

        internal override bool CanCustomizeProject(string userName)
        {
            AccessRights rights;
            // Rights are read from the device only when the base check passes; the user may
            // customize only if that read succeeds and the GroupCustomizing flag is set, and gets
            // false in every other case.
            if (base.CanCustomizeProject(userName) && mAdsCommunicator.GetUserAccessRights(userName, out rights))
                return rights.HasFlag(AccessRights.GroupCustomizing);
            return false;
        }
    }
}
