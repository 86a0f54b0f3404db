/*
 * Reads configuration and state data from an EL6910 unit over ADS and turns it into group
 * customization items, user access rights and CRC values. Most reading methods follow the same
 * path: resolve the absolute AMS Net ID with TryToGetAbsoluteAmsNetId, connect a new TcAdsClient
 * to the target's port, call TryRead on AdsMasterGroupIndex with a dataset index in the high 16
 * bits and a subindex in the low 16 bits, then decode the returned bytes. ADS read errors go to
 * the project's error list only when a safety project node is attached, and callers otherwise see
 * them only as null, false or FailSafeDataNotValid. Write and Read do not open a client of their
 * own; GetFramData passes them its connection for a write-then-read sequence.
 */
namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Resources;
    using System.Text;
    using System.IO;
    using System.Collections;
    using FenteFen.SALDesigner.SafetyApplicationLanguage;
    using TargetSystemHandling.UserAdministration;
    using global::TwinCAT.Ads;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
    using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads;

    /// <summary>
    /// The target system EL6910.
    /// </summary>
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        /// <summary>
        /// ADS communicator for the EL6910.
        /// </summary>
        public partial class AdsCommunicatorEL6910 : AdsCommunicatorHSafetyPLC
        {

           /// <summary>
            /// Retrieves the dataset containing the customization for specific target system.
            /// If an error occurs while reading the data null is returned.
            /// </summary>
            ///<returns>The customizable groups, or null if reading the data failed.</returns>
            public ObservableCollection<CustomizeGroups> GetDeactivateGroupsDataSet()
            {
                // Returned on success; an item is added only for models that allow passivation or
                // some kind of deactivation.
                ObservableCollection<CustomizeGroups> coll = new ObservableCollection<CustomizeGroups>();

                // The client is created for this call alone and is disposed on every exit path,
                // including the early returns.
                using (TcAdsClient tcClient = new TcAdsClient())
                {
                    AmsNetId fullAmsNetId;
                    // If the absolute AMS Net ID cannot be resolved, null is returned and nothing
                    // is added to the error list.
                    if (!TryToGetAbsoluteAmsNetId(out fullAmsNetId))
                    {
                        return null;
                    }

                    tcClient.Connect(fullAmsNetId, mTscEL6910.AmsPort);

                    // The dataset holds one state byte per model, so it must be at least as long
                    // as the number of models that GetAllModels returns.
                    using (AdsStream stream = new AdsStream(DEACTIVATEGROUPS_DATASET_LENGTH))
                    {
                        int bytesReturned;

                        // The ADS offset puts the dataset index in the high 16 bits and the
                        // subindex in the low 16 bits, the same scheme that Write and Read use.
                        AdsErrorCode err = tcClient.TryRead(mTscEL6910.AdsMasterGroupIndex, (uint)DataSetIndex.DeactivateGroups << 16 | (uint)SubIndex.DeactivateGroupSubIndex.DissolvingDataSet, stream, out bytesReturned);
                        if (err == AdsErrorCode.NoError)
                        {
                            byte[] result = ((MemoryStream)stream).ToArray();
                            // Counts every model, not just the added ones, so result[itemCount]
                            // and the state offset below follow the model's position in
                            // GetAllModels order. For example, if only the second model allows
                            // deactivation, its state comes from result[1] and its Index is 2.
                            int itemCount = 0;
                            foreach (var group in this.mTscEL6910.ApplicationLanguage.GetAllModels())
                            {
                                if (group.PermamentDeactivationAllowed || group.PassificationAllowed || group.TemporaryDeactivationAllowed)
                                {
                                    CustomizeGroups item = new CustomizeGroups();
                                    item.TwinSAFEGroupName = this.mTscEL6910.ApplicationLanguage.GetModelName(group);
                                    item.TwinSAFEGroupId = group.Id;
                                    item.Index = itemCount + 1;
                                    // Activation is offered for every group. The other options
                                    // start from the model's permissions, and a state the unit
                                    // already reports enables its option below even when the model
                                    // does not allow it.
                                    item.IsEnabledActivate = true;
                                    item.IsEnabledPassivate = group.PassificationAllowed;
                                    item.IsEnabledDeactivateTemporarily = group.TemporaryDeactivationAllowed;
                                    item.IsEnabledDeactivatePermanently = group.PermamentDeactivationAllowed;
                                    // An Unknown state byte is shown as Activate. A byte that
                                    // matches none of the four states leaves every selection
                                    // false.
                                    if (result[itemCount] == (byte)DeactivateGroupState.Activate || result[itemCount] == (byte)DeactivateGroupState.Unknown)
                                    {
                                        item.IsEnabledActivate = true;
                                        item.Activate = true;
                                    }

                                    if (result[itemCount] == (byte)DeactivateGroupState.Passivate)
                                    {
                                        item.IsEnabledPassivate = true;
                                        item.Passivate = true;
                                    }

                                    if (result[itemCount] == (byte)DeactivateGroupState.DeactivateTemporarily)
                                    {
                                        item.IsEnabledDeactivateTemporarily = true;
                                        item.DeactivateTemporarily = true;
                                    }

                                    if (result[itemCount] == (byte)DeactivateGroupState.DeactivatePermanently)
                                    {
                                        item.IsEnabledDeactivatePermanently = true;
                                        item.DeactivatePermanently = true;
                                    }

                                    // The item is marked as current only after the device state
                                    // has been applied, and before ActivateDeactivateState is set.
                                    item.AreSettingFromProjectDownload = true;
                                    item.MarkAsCurrentState();

                                    // Only groups shown as active get a second one-byte read of
                                    // their runtime state.
                                    if (item.Activate)
                                    {
                                        using (AdsStream state = new AdsStream(1))
                                        {
                                            // The state offset is the fixed base plus the 1-based
                                            // model position; for example, the third model
                                            // (itemCount 2) reads at 0xF1920003.
                                            uint stateIndex = 0xF1920000 + (uint)itemCount + 1;
                                            int localByteRead;
                                            AdsErrorCode stateErr = tcClient.TryRead(mTscEL6910.AdsMasterGroupIndex, stateIndex, state, out localByteRead);

                                            if (stateErr == AdsErrorCode.NoError)
                                            {
                                                byte[] state_result = ((MemoryStream)state).ToArray();
                                                // ActivateDeactivateState becomes true only when the
                                                // unit answers with Activate; an empty or different
                                                // reply leaves it unchanged.
                                                if (state_result.Length > 0 && (byte)DeactivateGroupState.Activate == state_result[0])
                                                {
                                                   item.ActivateDeactivateState = true;
                                                }
                                            }
                                            else if (mSafetyProjectNode != null)
                                            {
                                                // A failed state read is logged but does not stop
                                                // the loop, and the item is still added.
                                                string errorString = stateErr.GetErrorCodeText();
                                                this.mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorString, this.mSafetyProjectNode.ProjectFile, this.mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");
                                            }
                                        }
                                    }
                                    coll.Add(item);
                                }

                                // Incremented for every model, skipped ones too, so that byte
                                // positions stay aligned with model order.
                                itemCount++;
                            }

                            return coll;
                        }
                        else if (mSafetyProjectNode != null)
                        {
                            // A failed dataset read is logged only when a project node exists; in
                            // either case control falls through to the final return of null.
                            string errorString = err.GetErrorCodeText();
                            this.mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorString, this.mSafetyProjectNode.ProjectFile, this.mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// This methode sets permissions (<see cref="CustomizeProperties.IsEnabledActivate"/>, <see cref="CustomizeProperties.IsEnabledDeactivatePermanently"/>, <see cref="CustomizeProperties.IsEnabledDeactivateTemporarily"/> and <see cref="CustomizeProperties.IsEnabledPassivate"/>) for each downloadable group.
            /// </summary>
            /// <remarks>
            /// This function should be used to prevent users from being allowed to customize certain options.
            /// </remarks>
            /// <param name="coll">The customize group collection for which the permissions should be set.</param>
            /// <param name="canChange">Set to true, if changing the values in unit are permitted. Set to false if changing the values in the unit isn't permitted(e.g. through the EtherCAT State).</param>
            /// <param name="canChangeReason">Provides a description why the changing isn't permitted.</param>
            /// <returns>True if determining the permissions was successful; Otherwise false.</returns>
            internal bool GetIsCustomizationChangeable(IEnumerable<CustomizeGroups> coll, out bool canChange, out string canChangeReason)
            {
                // The out values are assigned before the try block so every path sets them. If an
                // exception is caught they keep what was set before it, so they only mean
                // something when true is returned.
                canChange = true;
                canChangeReason = null;

                try
                {
                    // Only the bits under DEVICE_STATE_MASK are compared, so other flags in the
                    // slave state do not affect the decision. SAFEOP and OP allow changes, INIT
                    // and PREOP give the insufficient-state reason, and BOOTSTRAP or any other
                    // value gives the unknown-state reason.
                    switch (this.GetEtherCATSlaveState() & EtherCATSlaveState.DEVICE_STATE_MASK)
                    {
                        case EtherCATSlaveState.DEVICE_STATE_SAFEOP:
                        case EtherCATSlaveState.DEVICE_STATE_OP:
                            canChange = true;
                            break;
                        case EtherCATSlaveState.DEVICE_STATE_INIT:
                        case EtherCATSlaveState.DEVICE_STATE_PREOP:
                            canChange = false;
                            canChangeReason = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_Customization_EtherCATStateInsufficient;
                            break; 
                        case EtherCATSlaveState.DEVICE_STATE_BOOTSTRAP:
                            canChange = false;
                            canChangeReason = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_Customization_EtherCATStateUnknown;
                            break;
                        default:
                            canChange = false;
                            canChangeReason = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.TargetSystem_Customization_EtherCATStateUnknown;
                            break;
                    }

                    // A null or empty collection skips the item updates; the EtherCAT decision
                    // still comes back through the out values.
                    if (coll != null && coll.Any())
                    {
                        foreach (var item in coll)
                        {
                            // Tooltips are changed only when a reason exists, so in SAFEOP or OP
                            // any existing tooltips stay as they are.
                            if (!string.IsNullOrWhiteSpace(canChangeReason))
                            {
                                // The reason appears on options that are enabled but not selected,
                                // which are the ones a user would try to switch to; every other
                                // option gets a null tooltip.
                                item.ToolTipTextActivate = item.IsEnabledActivate && item.Activate == false ? canChangeReason : null;
                                item.ToolTipTextPassivate = item.IsEnabledPassivate && item.Passivate == false ? canChangeReason : null;
                                item.ToolTipTextDeactivateTemporarily = item.IsEnabledDeactivateTemporarily && item.DeactivateTemporarily == false ? canChangeReason : null;
                                item.ToolTipTextDeactivatePermanently = item.IsEnabledDeactivatePermanently && item.DeactivatePermanently == false ? canChangeReason : null;
                            }

                            // When changes are blocked, each option stays enabled only if it is
                            // the one currently selected. For example, a group in Passivate keeps
                            // only its Passivate option enabled.
                            if (!canChange)
                            {
                                item.IsEnabledActivate = item.Activate;
                                item.IsEnabledPassivate = item.Passivate;
                                item.IsEnabledDeactivateTemporarily = item.DeactivateTemporarily;
                                item.IsEnabledDeactivatePermanently = item.DeactivatePermanently;
                            }
                        }
                    }

                    return true;
                }
                catch (Exception)
                {
                    // Any exception, whether from reading the slave state or from the item
                    // setters, becomes a false result.
                    return false;
                }
            }

            /// <summary>
            /// Returns the <see cref="AccessRights"/> for a specific user.
            /// </summary>
            /// <param name="userName">The username for which the AccessRights are to be determined.</param>
            /// <param name="accessRights">Represents the calculated AccessRights.</param>
            /// <returns>Returns True if determining the AccessRights was successful; Otherwise false.</returns>
            internal bool GetUserAccessRights(string userName, out AccessRights accessRights)
            {
                // None is the value left behind on every path that returns false.
                accessRights = AccessRights.None;

                // A return of -1 from GetUserIndex means the user was not found, and the method
                // ends with false.
                int userIndex = this.GetUserIndex(userName);
                if (userIndex == -1)
                {
                    return false;
                }

                // Administrator has all access rights; for any other name, index 0 means it is not
                // stored on the target, so it has none.
                if (userIndex == 0)
                {
                    // The == comparison is ordinal and case-sensitive, so only this exact spelling
                    // receives All.
                    accessRights = userName == "Administrator" ? AccessRights.All : AccessRights.None;
                    return true;
                }

                // The access rights follow the 16 byte user name and the 16 byte password.
                userIndex = userIndex + (32);

                using (TcAdsClient tcClient = new TcAdsClient())
                {
                    AmsNetId fullAmsNetId;
                    if (!TryToGetAbsoluteAmsNetId(out fullAmsNetId))
                    {
                        return false;
                    }

                    tcClient.Connect(fullAmsNetId, mTscEL6910.AmsPort);
                    // The whole user dataset of ConfigDataSetLength bytes is read from
                    // UserManager_DeviceAddress, and the rights are taken from the computed
                    // offset.
                    using (AdsStream stream = new AdsStream(mTscEL6910.ConfigDataSetLength))
                    {
                        int bytesReturned;

                        AdsErrorCode err = tcClient.TryRead(mTscEL6910.AdsMasterGroupIndex, mTscEL6910.UserManager_DeviceAddress, stream, out bytesReturned);
                        if (err == AdsErrorCode.NoError)
                        {
                            byte[] result = ((MemoryStream) stream).ToArray();
                            // The four bytes at the offset are read as one UInt32 in host byte
                            // order and cast to the AccessRights flags. The dataset must reach at
                            // least four bytes past the offset, or BitConverter throws.
                            accessRights = (AccessRights)BitConverter.ToUInt32(result, userIndex);
                        }
                        else
                        {
                            if (mSafetyProjectNode != null)
                            {
                                string errorString = err.GetErrorCodeText();
                                this.mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorString, this.mSafetyProjectNode.ProjectFile, this.mSafetyProjectNode.ProjectFile, 0, 0, "error", "versionHistoryUpdate");
                            }

                            return false;
                        }
                    }
                }

                return true;
            }

            /// <summary>
            /// Returns the list of operations the user is allowed to perform.
            /// </summary>
            /// <param name="userName">Name of the user for whom determine right.</param>
            /// <returns>List of rights, that the user can alter. Null when an error occured. Empty when nothing can be altered.</returns>
            public virtual List<string> GetUserAccessRightsToChange(string userName)
            {
                // Starts empty, so a successful read with no rights bits set gives an empty list
                // instead of null.
                List<string> result = new List<string>();

                // Unlike the AccessRights overload, index 0 gets no special case here and is
                // shifted like any other index, giving offset 32.
                int userIndex = this.GetUserIndex(userName);
                if (userIndex == -1)
                {
                    return null;
                }

                // The access rights follow the 16 byte user name and the 16 byte password.
                userIndex = userIndex + 32;

                using (TcAdsClient tcClient = new TcAdsClient())
                {
                    AmsNetId fullAmsNetId;
                    if (!TryToGetAbsoluteAmsNetId(out fullAmsNetId))
                    {
                        return null;
                    }

                    tcClient.Connect(fullAmsNetId, mTscEL6910.AmsPort);
                    using (AdsStream stream = new AdsStream(mTscEL6910.ConfigDataSetLength))
                    {
                        int bytesReturned;

                        AdsErrorCode err = tcClient.TryRead(mTscEL6910.AdsMasterGroupIndex, mTscEL6910.UserManager_DeviceAddress, stream, out bytesReturned);
                        if (err == AdsErrorCode.NoError)
                        {
                            byte[] bytes = ((MemoryStream) stream).ToArray();
                            // The private overload turns the rights bits into display names and
                            // returns null when the dataset is too short for the offset.
                            result = this.GetUserAccessRights(bytes, userIndex);
                        }
                        else
                        {
                            if (this.mSafetyProjectNode != null)
                            {
                                string errorString = err.GetErrorCodeText();
                                this.mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorString, this.mSafetyProjectNode.ProjectFile, this.mSafetyProjectNode.ProjectFile, 0, 0, "error", "versionHistoryUpdate");
                            }

                            // A read error gives null, which callers can tell apart from the empty
                            // list of a user with no rights.
                            result = null;
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Returns the dataset for the TwinSAFE Users as it is in the plc.            
            /// </summary>
            /// <returns>Dataset containing bytes for the TwinSAFE users. Null if there was an error.</returns>
            public virtual byte[] GetUserDataSet()
            {
                // try to read user dataset
                using (TcAdsClient tcClient = new TcAdsClient())
                {
                    AmsNetId fullAmsNetId;
                    if (!TryToGetAbsoluteAmsNetId(out fullAmsNetId))
                    {
                        return null;
                    }

                    tcClient.Connect(fullAmsNetId, mTscEL6910.AmsPort);
                    // The raw bytes are returned without parsing; the parameterless
                    // GetUserAccessRights decodes them into names and rights.
                    using (AdsStream stream = new AdsStream(mTscEL6910.ConfigDataSetLength))
                    {
                        int bytesReturned;

                        AdsErrorCode err = tcClient.TryRead(mTscEL6910.AdsMasterGroupIndex, mTscEL6910.UserManager_DeviceAddress, stream, out bytesReturned);
                        if (err == AdsErrorCode.NoError)
                        {
                            return ((MemoryStream) stream).ToArray();
                        }
                        else if (mSafetyProjectNode != null)
                        {
                            string errorString = err.GetErrorCodeText();
                            this.mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorString, this.mSafetyProjectNode.ProjectFile, this.mSafetyProjectNode.ProjectFile, 0, 0, "error", "versionHistoryUpdate");
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Returns all user rights as collection
            /// </summary>
            /// <returns>Dictionary with user as key and value list of rights; null if an error occurred.</returns>
            public Dictionary<string, List<string>> GetUserAccessRights()
            {
                Dictionary<string, List<string>> result = new Dictionary<string, List<string>>();

                // A disabled target system tree item gives null without any ADS traffic.
                if (mTscEL6910.IsTargetSystemTreeItemDisabled)
                {
                    return null;
                }

                // Any read failure, including an AMS Net ID that cannot be resolved, arrives here
                // as null and is passed on as null.
                byte[] bytes = this.GetUserDataSet();

                if (bytes == null)
                {
                    return null;
                }

                // Each user data set contains 16 byte user name and 16 byte password followed by the access rights.

                byte numberOfUsers = bytes[0]; // first byte contains number of registered users

                // The offset grows by 48 before each record is read, so the first record read
                // starts at byte 48 and record n, counting from 0, starts at 48 * (n + 1).
                int userOffset = 0; // start byte
                for (byte i = 0; i <= numberOfUsers; i++)
                {
                    // jump 48 byte for every user
                    userOffset += (16 * 2 + 16);

                    var userNameBytes = new byte[16];
                    Array.Copy(bytes, userOffset, userNameBytes, 0, userNameBytes.Length);
                    // The 16 name bytes are decoded as UTF-8, and NUL padding and surrounding
                    // whitespace are removed. A record whose name is blank after this is skipped.
                    string userName = Encoding.UTF8.GetString(userNameBytes);
                    userName = userName.Replace("\0", string.Empty).Trim();

                    // The rights sit 32 bytes into the record, after the 16-byte name and the
                    // 16-byte password.
                    int accessRightsOffset = userOffset + 16 * 2;

                    var accessRight = GetUserAccessRights(bytes, accessRightsOffset);

                    // Records with a blank name, or whose rights lie past the end of the data, are
                    // left out. Dictionary.Add throws if the same name appears twice.
                    if (!string.IsNullOrWhiteSpace(userName) && accessRight != null)
                    {
                        result.Add(userName, accessRight);
                    }
                }

                return result;
            }

            /// <summary>
            /// Returns list of rights for a particular user of a TwinSAFE Unit provided bytes read from unit
            /// </summary>
            /// <param name="bytes">Dataset, as it is bytes in the plc</param>
            /// <param name="userOffset">Start position of the access rights in the dataset</param>
            /// <returns>null if the dataset is too short.</returns>
            private List<string> GetUserAccessRights(byte[] bytes, int userOffset)
            {
                // The four rights bytes must fit inside the dataset; otherwise null reports that
                // the data is too short.
                if (bytes.Length < userOffset + 4)
                {
                    return null;
                }

                List<string> result = new List<string>();
                try
                {
                    byte[] accessRightsBytes = new byte[4];
                    Array.Copy(bytes, userOffset, accessRightsBytes, 0, 4);
                    // BitArray numbers bits from the least significant bit of the first byte, so
                    // bits 2 to 7 lie in the first rights byte and bit 16 is the lowest bit of the
                    // third.
                    BitArray accessRightsBitArray = new BitArray(accessRightsBytes);

                    // consideration of the data mapping of the members AccessRights
                    if (accessRightsBitArray[2])
                    {
                        // Each set bit adds the key whose dictionary value equals the matching
                        // AccessRights member. For example, rights bytes 0x24, 0x00, 0x01, 0x00
                        // set bits 2, 5 and 16 and give the keys for TakeControl, Commission and
                        // ManageUsers, in that order.
                        result.Add(this.mTscEL6910.GetAccessRightsAsDictionary.First(v => v.Value == (uint)AccessRights.TakeControl).Key);
                    }

                    if (accessRightsBitArray[3])
                    {
                        result.Add(this.mTscEL6910.GetAccessRightsAsDictionary.First(v => v.Value == (uint)AccessRights.ManageFirmware).Key);    
                    }

                    if (accessRightsBitArray[4])
                    {
                        result.Add(this.mTscEL6910.GetAccessRightsAsDictionary.First(v => v.Value == (uint)AccessRights.Customize).Key);
                    }

                    if (accessRightsBitArray[5])
                    {
                        result.Add(this.mTscEL6910.GetAccessRightsAsDictionary.First(v => v.Value == (uint)AccessRights.Commission).Key);
                    }

                    if (accessRightsBitArray[6])
                    {
                        result.Add(this.mTscEL6910.GetAccessRightsAsDictionary.First(v => v.Value == (uint)AccessRights.FsoReset).Key);
                    }

                    if (accessRightsBitArray[7])
                    {
                        result.Add(this.mTscEL6910.GetAccessRightsAsDictionary.First(v => v.Value == (uint)AccessRights.FsoReadAndWrite).Key);
                    }

                    if (accessRightsBitArray[16])
                    {
                        result.Add(this.mTscEL6910.GetAccessRightsAsDictionary.First(v => v.Value == (uint)AccessRights.ManageUsers).Key);
                    }
                }
                catch
                {
                    // First throws when the dictionary has no entry for a set right, and that
                    // exception turns the whole result into null.
                    result = null;
                }

                return result;
            }

            /// <summary>
            /// Returns the CRC for the dataset of the specified index, if index is Logic, Parameter, InputMapping or OutputMapping the CRC will be calculated by all subindex.
            /// </summary>
            /// <param name="index">Index of the dataset</param>
            /// <param name="dataSetLength">Length of the dataset</param>
            /// <param name="startSubIndex">Start subindex of the dataset (Only used for Logic, Parameter, InputMapping and OutputMapping) </param>
            /// <returns>null if reading the datasets for the index failed. Otherwise the CRC of the dataset (two bytes).</returns>
            public byte[] GetDataSetsCRC(DataSetIndex index, int dataSetLength, uint startSubIndex)
            {
                // try to read dataset
                using (TcAdsClient tcClient = new TcAdsClient())
                {
                    AmsNetId fullAmsNetId;
                    if (!TryToGetAbsoluteAmsNetId(out fullAmsNetId))
                    {
                        return null;
                    }

                    tcClient.Connect(fullAmsNetId, mTscEL6910.AmsPort);
                    // Collects the two CRC bytes of every subindex dataset in read order; the
                    // combined CRC is calculated over this list.
                    List<byte> crcByteList = new List<byte>();

                    // The CRC of each dataset sits just before its 6-byte tail; for example, with
                    // dataSetLength 100 the CRC is read from bytes 92 and 93.
                    int crcPos = dataSetLength - 2 - 6; // 6 bytes for namur-Id and 2 bytes for CRC
                    // Starts at 1 so that the first subindex is always read; for some indexes the
                    // first reply then sets the real count.
                    UInt32 numOfSubIndex = 1;
                    for (UInt32 i = 0; i < numOfSubIndex; i++)
                    {
                        using (AdsStream stream = new AdsStream(dataSetLength))
                        {
                            // The index fills the high 16 bits and startSubIndex + i fills the low
                            // 16 bits, because the addition and the shift both bind tighter than
                            // the OR.
                            UInt32 fullSubIndex = (UInt32)index << 16 | (UInt32)startSubIndex + (UInt32)i;
                            int bytesReturned;

                            AdsErrorCode err = tcClient.TryRead(mTscEL6910.AdsMasterGroupIndex, fullSubIndex, stream, out bytesReturned);
                            // Any failed read ends the method with null, and the CRC bytes
                            // collected so far are discarded.
                            if (err == AdsErrorCode.NoError)
                            {
                                var res = ((MemoryStream)stream).ToArray();

                                // Only the first reply sets the loop bound; later replies add
                                // nothing but their CRC bytes.
                                if (i == 0)
                                {
                                    // Indexes not listed here keep numOfSubIndex at 1, so only one
                                    // dataset contributes to the CRC.
                                    switch (index)
                                    {
                                        case DataSetIndex.Logic:
                                        case DataSetIndex.Parameter:
                                            // For Logic and Parameter, the first UInt16 of the
                                            // first dataset is the number of subindexes to read. A
                                            // value of 0 or 1 leaves just the one dataset that has
                                            // already been read.
                                            numOfSubIndex = (uint)BitConverter.ToUInt16(res, 0);
                                            break;
                                        case DataSetIndex.InputMapping:
                                        case DataSetIndex.OutputMapping:
                                            // For the mappings, the first UInt16 is divided by 338
                                            // and rounded up; for example, 700 gives (700 + 337) /
                                            // 338 = 3 subindexes.
                                            numOfSubIndex = (uint)((BitConverter.ToUInt16(res, 0) + 338 - 1) / 338);
                                            break;
                                    }
                                }

                                crcByteList.Add(res[crcPos]);
                                crcByteList.Add(res[crcPos + 1]);
                            }
                            else return null;
                        }
                    }

                    // The target's project CRC calculator is cast to the EL6910 type, and the cast
                    // throws if the target holds a different calculator.
                    var crc = ((CalculatorProjectCrcEL6910)this.mTscEL6910.CalcProjectCrc).GetCrcCheckSum(crcByteList.ToArray(), crcByteList.Count);
                    return crc;
                }
            }

            /// <summary>
            /// Reads the raw clearing dataset from ClearingDataSet_DeviceAddress. It returns null
            /// if the target has no port or AMS Net ID, is disabled, or the read fails.
            /// </summary>
            internal byte[] GetClearingDataSet()
            {
                byte[] result = null;

                // A port of -1 or an empty AMS Net ID means no address is configured, so no client
                // is opened.
                if (mTscEL6910.AmsPort == -1 || mTscEL6910.AmsNetId == AmsNetId.Empty)
                {
                    return result;
                }

                // The disabled-item check applies only while a project node is attached; without
                // one, the read goes ahead.
                if (mSafetyProjectNode != null)
                {
                    if (mTscEL6910.IsTargetSystemTreeItemDisabled)
                    {
                        return result;
                    }
                }

                using (TcAdsClient tcClient = new TcAdsClient())
                {
                    AmsNetId fullAmsNetId;
                    if (!TryToGetAbsoluteAmsNetId(out fullAmsNetId))
                    {
                        return null;
                    }

                    tcClient.Connect(fullAmsNetId, mTscEL6910.AmsPort);
                    using (AdsStream stream = new AdsStream(CONFIG_DATASET_LENGTH))
                    {
                        int bytesReturned;
                        AdsErrorCode err = tcClient.TryRead(mTscEL6910.AdsMasterGroupIndex, mTscEL6910.ClearingDataSet_DeviceAddress, stream, out bytesReturned);
                        if (err == AdsErrorCode.NoError)
                        {
                            result = ((MemoryStream)stream).ToArray();
                        }
                        else if (mSafetyProjectNode != null)
                        {
                            string errorString = err.GetErrorCodeText();
                            this.mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorString, this.mSafetyProjectNode.ProjectFile, this.mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Reads the program CRC from the unit.
            /// </summary>
            internal int GetDefaultProjectCrc()
            {
                // FailSafeDataNotValid, cast to int, is what every failing path returns; a
                // successful read replaces it with the 16-bit CRC.
                int result = (int)TargetSystemConfigSafetyContext.FailSafeDataNotValid;

                if (mTscEL6910.AmsPort == -1 || mTscEL6910.AmsNetId == AmsNetId.Empty)
                {
                    return result;
                }

                if (mSafetyProjectNode != null)
                {
                    if (mTscEL6910.IsTargetSystemTreeItemDisabled)
                    {
                        return result;
                    }
                }

                using (TcAdsClient tcClient = new TcAdsClient())
                {
                    AmsNetId fullAmsNetId;
                    if (!TryToGetAbsoluteAmsNetId(out fullAmsNetId))
                    {
                        return result;
                    }

                    tcClient.Connect(fullAmsNetId, mTscEL6910.AmsPort);
                    // Two bytes hold the CRC, which is exactly what ToUInt16 reads.
                    using (AdsStream stream = new AdsStream(2))
                    {
                        int bytesReturned;

                        // Reads the ProgramCRC subindex of the extended fail-safe data index,
                        // packed into high and low 16 bits like the other offsets.
                        AdsErrorCode err = tcClient.TryRead(mTscEL6910.AdsMasterGroupIndex, (uint)EL6910_F.DataSetIndex.ExtendedFailSafeData << 16 | (uint)EL6910_F.SubIndex.ReadFailsafeOutputDataSubIndex.ProgramCRC, stream, out bytesReturned);
                        if (err == AdsErrorCode.NoError)
                        {
                            // The UInt16 widens to int, so a CRC read from the unit lies between 0
                            // and 65535.
                            result = BitConverter.ToUInt16(((MemoryStream)stream).ToArray(), 0);
                        }
                        else if (mSafetyProjectNode != null)
                        {
                            string errorString = err.GetErrorCodeText();
                            this.mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorString, this.mSafetyProjectNode.ProjectFile, this.mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Reads length bytes from the unit's FRAM, starting at offset, over one client
            /// connection. It writes a debug address and then reads the data back in 4-byte
            /// fragments.
            /// </summary>
            internal bool GetFramData(ushort offset, ushort length, out byte[] data)
            {
                data = null;
                // data is allocated before anything can fail, so a false result may leave it
                // partly filled.
                data = new byte[length];
                // j is the write position in data. It can go negative so that the leading bytes of
                // an aligned fragment are skipped.
                int j = 0;

                // try to read fram data
                using (TcAdsClient tcClient = new TcAdsClient())
                {
                    AmsNetId fullAmsNetId;
                    if (!TryToGetAbsoluteAmsNetId(out fullAmsNetId))
                    {
                        return false;
                    }

                    tcClient.Connect(fullAmsNetId, mTscEL6910.AmsPort);

                    // Each round writes the current offset once and reads up to 255 fragments,
                    // which is up to 1020 bytes. A new round starts from the updated offset only
                    // while data is not yet full.
                    while (j < length)
                    {
                        // Address to read from the Fram
                        byte[] addr = BitConverter.GetBytes(0x8000C000 + (uint)offset);

                        // Send address to TC
                        if (!Write(tcClient, (uint)EL6910_F.DataSetIndex.WriteFailSafeInputData, (uint)EL6910_F.SubIndex.WriteFailsafeInputDataSubIndex.DebugAddress, addr))
                        {
                            return false;
                        }

                        // Fragments come back word-aligned, so j is moved back by the offset's
                        // position inside its 4-byte word. For example, offset 6 with length 5
                        // sets j to -2: the first fragment's first two bytes are skipped, its last
                        // two fill data[0] and data[1], and the second fragment's first three fill
                        // data[2] to data[4].
                        j -= offset % 4;

                        //Fetch each 4 bytes data from the fram
                        for (uint i = 1; j < length && i < 256; i++)
                        {
                            byte[] fragment;

                            if (!Read(tcClient, (uint)EL6910_F.DataSetIndex.ReadFailsafeOutputData, i, 4, out fragment))
                            {
                                return false;
                            }

                            //Copy a 4 byte fragment to the data
                            for (int k = 0; k < 4; k++)
                            {
                                if (0 <= j && j < length)
                                {
                                    data[j] = fragment[k];

                                    // offset advances only for bytes that are actually stored, so
                                    // the next round resumes at the first byte not yet copied.
                                    offset++;
                                }
                                j++;
                            }
                        }
                    }
                }

                return true;
            }

            /// <summary>
            /// Writes data to the given dataset index and subindex over the caller's client, and
            /// returns true only when the ADS write reports NoError.
            /// </summary>
            public bool Write(TcAdsClient tcClient, UInt32 index, UInt32 subIndex, byte[] data)
            {
                // A missing, disconnected or disposed client is treated as a caller error and
                // throws, instead of returning false.
                if (tcClient == null || !tcClient.IsConnected || tcClient.Disposed)
                {
                    throw new InvalidOperationException();
                }

                // index goes to the high 16 bits and subIndex to the low 16 bits; a subIndex wider
                // than 16 bits would overlap the index bits.
                var fullSubIndex = index << 16 | subIndex;
                AdsErrorCode err = tcClient.TryWrite(mTscEL6910.AdsMasterGroupIndex, fullSubIndex, data, 0, data.Length);

                return err == AdsErrorCode.NoError;
            }

            /// <summary>
            /// Reads from the given index and subindex into a new array of exactly length bytes,
            /// and reports whether the ADS read succeeded.
            /// </summary>
            public bool Read (TcAdsClient tcClient, UInt32 index, UInt32 subIndex, UInt32 length, out byte[] data)
            {
                if (tcClient == null || !tcClient.IsConnected || tcClient.Disposed)
                {
                    throw new InvalidOperationException();
                }

                data = new byte[length];
                int numBytesRead = 0;
                var fullSubIndex = index << 16 | subIndex;
                AdsErrorCode err = AdsErrorCode.NoError;

                // The stream is sized to CONFIG_DATASET_LENGTH whatever length is. Only the first
                // min(length, bytes returned) bytes are copied, and the rest of data stays zero.
                using (AdsStream stream = new AdsStream(CONFIG_DATASET_LENGTH))
                {
                    err = tcClient.TryRead(mTscEL6910.AdsMasterGroupIndex, fullSubIndex, stream, out numBytesRead);
                    // The copy runs before err is checked, so callers must check the return value
                    // before using data.
                    Array.Copy(((MemoryStream)stream).ToArray(), data, Math.Min((long)length, (long)numBytesRead));
                }

                return err == AdsErrorCode.NoError;
            }

            public override int GetOnlineProjectCRC()
            {
                // Uses the same failure value as GetDefaultProjectCrc, but this CRC comes from the
                // clearing dataset instead of the fail-safe data.
                int result = (int)TargetSystemConfigSafetyContext.FailSafeDataNotValid;

                if (mTscEL6910.AmsPort == -1 || mTscEL6910.AmsNetId == AmsNetId.Empty)
                {
                    return result;
                }

                // Here the disabled check applies even without a project node, unlike in
                // GetClearingDataSet.
                if (mTscEL6910.IsTargetSystemTreeItemDisabled)
                {
                    return result;
                }

                using (TcAdsClient tcClient = new TcAdsClient())
                {
                    AmsNetId fullAmsNetId;
                    if (!TryToGetAbsoluteAmsNetId(out fullAmsNetId))
                    {
                        return result;
                    }

                    tcClient.Connect(fullAmsNetId, mTscEL6910.AmsPort);
                    using (AdsStream stream = new AdsStream(CONFIG_DATASET_LENGTH))
                    {
                        int bytesReturned;
                        AdsErrorCode err = tcClient.TryRead(mTscEL6910.AdsMasterGroupIndex, mTscEL6910.ClearingDataSet_DeviceAddress, stream, out bytesReturned);
                        if (err == AdsErrorCode.NoError)
                        {
                            byte[] bytes = ((MemoryStream)stream).ToArray();
                            byte[] currentCrcBytes = new byte[2];
                            // Bytes 2 and 3 of the clearing dataset are read as the UInt16 result;
                            // for example, 0x34 followed by 0x12 gives 0x1234 on a little-endian
                            // host.
                            Array.Copy(bytes, 2, currentCrcBytes, 0, 2);                            
                            result = BitConverter.ToUInt16(currentCrcBytes, 0);
                        }
                        else if (mSafetyProjectNode != null)
                        {
                            string errorString = err.GetErrorCodeText();
                            this.mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorString, this.mSafetyProjectNode.ProjectFile, this.mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Reads the same two bytes from a unit given by an explicit AMS Net ID and port,
            /// without the configured-address and disabled checks of the parameterless overload.
            /// </summary>
            public override int GetOnlineProjectCRC(AmsNetId amsNetId, int amsPort) 
            {
                int result = (int)TargetSystemConfigSafetyContext.FailSafeDataNotValid;

                using (TcAdsClient tcClient = new TcAdsClient())
                {
                    AmsNetId fullAmsNetId;
                    // The given Net ID is resolved through the TryToGetAbsoluteAmsNetId overload
                    // that takes it, not from the target's own address.
                    if (!TryToGetAbsoluteAmsNetId(amsNetId, out fullAmsNetId))
                    {
                        return result;
                    }

                    // The group index still comes from mTscEL6910, so only the address and the
                    // port differ from the parameterless overload.
                    tcClient.Connect(fullAmsNetId, amsPort);
                    using (AdsStream stream = new AdsStream(CONFIG_DATASET_LENGTH))
                    {
                        int bytesReturned;
                        AdsErrorCode err = tcClient.TryRead(mTscEL6910.AdsMasterGroupIndex, mTscEL6910.ClearingDataSet_DeviceAddress, stream, out bytesReturned);
                        if (err == AdsErrorCode.NoError)
                        {
                            byte[] bytes = ((MemoryStream)stream).ToArray();
                            byte[] currentCrcBytes = new byte[2];
                            Array.Copy(bytes, 2, currentCrcBytes, 0, 2);
                            // The result is decoded exactly as in the parameterless overload, and
                            // any failure leaves FailSafeDataNotValid.
                            result = BitConverter.ToUInt16(currentCrcBytes, 0);
                        }
                        else if (mSafetyProjectNode != null)
                        {
                            string errorString = err.GetErrorCodeText();
                            this.mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorString, this.mSafetyProjectNode.ProjectFile, this.mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");
                        }
                    }
                }

                return result;
            }
        }
    }
}
