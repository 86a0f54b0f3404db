using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using FenteFen.SALDesigner;
using FenteFen.SALDesigner.SafetyApplicationLanguage;
using TwinCAT.Ads;
using Microsoft.VisualStudio.Modeling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System.ComponentModel.Design;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using System.Windows.Forms;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    /// <summary>
    /// addtional implementations for the EL6910 compared to the base class <see cref="TargetSystemConfig"/>
    /// </summary>
    public partial class TargetSystemConfigEL6910 : TargetSystemConfigHSafetyPLC
    {
        /// <summary>
        /// The adscommunicator child class for the EL6910.
        /// Contains all methods for requesting and communicating with the targetsystem EL6910.
        /// </summary>
        public partial class AdsCommunicatorEL6910 : AdsCommunicatorHSafetyPLC
        {
            /// <summary>
            /// Gets the safety PLC's current user count.
            /// </summary>
            /// <returns>The user count, or -1 in case of an error.</returns>
            public override int GetCurrentUserCount()
            {
                // Stays -1 unless the read succeeds, so callers can tell a failed read from an
                // empty user list.
                int currentUserCount = -1;
                //Make an ADS connection to the safety target system
                using (var adsClient = new TcAdsClient())
                {
                    // mtscEL6910.AmsNetId could be an absolute ADS address of the HOST or TARGET, or just the relative ADS address of the TARGET.
                    // In the relative case the HOST's ADS address is used, which differs from the one in tcSystemService->ServiceStateGet()->NetId().
                    AmsNetId targetAmsNetId = mTscEL6910.AmsNetId;
                    // Only a relative address needs resolving here; an absolute one is used as
                    // configured.
                    if (targetAmsNetId.IsRelative() && !TryToGetAbsoluteAmsNetId(out targetAmsNetId))
                    {
                        // error in TryToGetAbsoluteAmsNetId() are reported via error list
                        return -1;
                    }
                    adsClient.Connect(targetAmsNetId, mTscEL6910.AmsPort);
                    // The whole user manager data set is read in one request; its first byte is
                    // the user count.
                    using (AdsStream adsStreamConfigurationData = new AdsStream(mTscEL6910.ConfigDataSetLength))
                    {
                        int bytesRead;
                        AdsErrorCode adsError = adsClient.TryRead(mTscEL6910.AdsMasterGroupIndex, mTscEL6910.UserManager_DeviceAddress,
                                                        adsStreamConfigurationData, out bytesRead);
                        if (adsError == AdsErrorCode.NoError)
                        {
                            // TargetSystem responded without error
                            // Evaluate the user count from the first byte:
                            currentUserCount = Convert.ToInt32(adsStreamConfigurationData.ToArray()[0]);
                        }
                        else
                        {
                            if (mSafetyProjectNode != null)
                            {
                                string errorMessage = adsError.GetErrorCodeText();
                                // Failures are only reported to the error list; the caller sees
                                // just the -1 result.
                                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorMessage,
                                    mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile,
                                    0, 0, "error", "adsError");
                            }
                        }
                    }
                }
                return currentUserCount;
            }

            /// <summary>
            /// Get user index of some user with given name, respectively the starting index in the TargetSystem's dataset.
            /// </summary>
            /// <param name="user">The user's name.</param>
            /// <returns>The index for user management, -1 in case of communication errors, 0 if user not available.</returns>
            public override int GetUserIndex(string user)
            {
                // Stays 0 when the name is not found, which the contract reports as "user not
                // available"; -1 is set only on an ADS read error.
                int userIndex = 0;
                //Make an ADS connection to the safety target system
                using (var adsClient = new TcAdsClient())
                {
                    AmsNetId targetAmsNetId;
                    if (!TryToGetAbsoluteAmsNetId(out targetAmsNetId))
                    {
                        // error in TryToGetAbsoluteAmsNetId() are reported via error list
                        return -1;
                    }
                    adsClient.Connect(targetAmsNetId, mTscEL6910.AmsPort);

                    using (AdsStream adsStreamConfigurationData = new AdsStream(mTscEL6910.ConfigDataSetLength))
                    {
                        int bytesRead;
                        AdsErrorCode adsError = adsClient.TryRead(mTscEL6910.AdsMasterGroupIndex, mTscEL6910.UserManager_DeviceAddress,
                                                        adsStreamConfigurationData, out bytesRead);
                        if (adsError == AdsErrorCode.NoError)
                        {
                            // TargetSystem responded without error
                            // Evaluate the user count from the first byte:
                            if (user == "Administrator")
                            {
                                return 0;
                            }
                            ushort userCount = Convert.ToUInt16(adsStreamConfigurationData.ToArray()[0]);

                            // The loop runs userCount + 1 times and adds 48 before reading, so it
                            // checks the records at 48, 96, ... up to 48 * (userCount + 1); record
                            // 0 holds the count and the administrator, which is why
                            // "Administrator" returns 0 before this point.
                            for (uint idx = 0; idx <= userCount; ++idx)
                            {
                                // Each user record is 48 bytes with the name in its first 16; for
                                // example, the second checked record starts at byte 96 and its
                                // name spans bytes 96 to 111.
                                userIndex += 48;

                                // read user name.
                                Byte[] canvas = new Byte[16];
                                Array.Copy(adsStreamConfigurationData.ToArray(), userIndex, canvas, 0, 16);
                                // Names are zero-padded to 16 bytes, so the NUL characters are
                                // removed before comparing; the comparison is exact and
                                // case-sensitive.
                                string userName = System.Text.Encoding.UTF8.GetString(canvas).Replace("\0", "").Trim();

                                if (userName == user)
                                {
                                    // The returned value is the byte offset of the user's record
                                    // in the data set, not an ordinal, so callers can address the
                                    // record directly.
                                    return userIndex;
                                }
                            }
                        }
                        else
                        {
                            if (mSafetyProjectNode != null)
                            {
                                string errorMessage = adsError.GetErrorCodeText();
                                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorMessage,
                                    mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile,
                                    0, 0, "error", "adsError");
                            }
                            userIndex = -1;
                        }
                    }
                }
                return userIndex;
            }

            /// <summary>
            /// Gets a list of all currently logged in users, fetched from the safety PLC.
            /// </summary>
            /// <returns>A list of user names in the safety PLC, null if an error occurs.</returns>
            public override List<string> GetCurrentUserList() 
            {
                List<string> currentUserList = new List<string>();
                //Make an ADS connection to the safety target system
                using (var adsClient = new TcAdsClient())
                {
                    AmsNetId targetAmsNetId;
                    if (!TryToGetAbsoluteAmsNetId(out targetAmsNetId) )
                    {
                        // error in TryToGetAbsoluteAmsNetId() are reported via error list
                        return null;
                    }
                    adsClient.Connect(targetAmsNetId, mTscEL6910.AmsPort);
                    using (AdsStream adsStreamConfigurationData = new AdsStream( mTscEL6910.ConfigDataSetLength))
                    {
                        int bytesRead;
                        AdsErrorCode adsError = adsClient.TryRead(mTscEL6910.AdsMasterGroupIndex, mTscEL6910.UserManager_DeviceAddress,
                                                        adsStreamConfigurationData, out bytesRead);
                        if (adsError == AdsErrorCode.NoError)
                        {
                            // TargetSystem responded without error
                            // Evaluate the user count from the first byte:
                            int userCount = Convert.ToInt32(adsStreamConfigurationData.ToArray()[0]);
                            // With no users the result is an empty list rather than null, so null
                            // keeps meaning a read error.
                            if (userCount == 0)
                            {
                                return new List<string>();
                            }
                            // each user consumes 48 Bytes, the first 16 the name, the rest for meta data
                            // we have to skip the first 48 bytes (contain number of users and meta data for admin itself
                            int userIndex = 48;
                            // Continue with evaluating the user names
                            for (uint idx = 1; idx <= userCount; ++idx)
                            {
                                // copy out the user name
                                Byte[] canvas = new Byte[16];
                                // The name sits in the first 16 of the 48 bytes; for idx = 2 the
                                // offset is 96, so bytes 96 to 111 are copied.
                                Array.Copy(adsStreamConfigurationData.ToArray(), userIndex, canvas, 0, 16);

                                // convert it from byte to string, and trim it
                                string userName = Encoding.UTF8.GetString(canvas);
                                // Names shorter than 16 bytes are padded with zero bytes, which
                                // would otherwise remain in the string.
                                userName = userName.Replace("\0", "");
                                userName = userName.Trim();

                                // add it to our result list
                                currentUserList.Add(userName);

                                // update offset for next user
                                userIndex += 48;
                            }
                        }
                        else
                        {
                            if (mSafetyProjectNode != null)
                            {
                                string errorMessage = adsError.GetErrorCodeText();
                                // Reported under the "versionHistoryUpdate" code, so clearing that
                                // code in GetVersionHistory also removes this message.
                                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorMessage,
                                    mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile,
                                    0, 0, "error", "versionHistoryUpdate");
                            }
                            // Null tells callers the read failed, as opposed to the empty list for
                            // zero users.
                            currentUserList = null;
                        }
                    }
                }
                return currentUserList;
            }

            /// <summary>
            /// Check whether the given user is able to download the complete project to the safety PLC.
            /// </summary>
            /// <param name="user">The user in question</param>
            /// <returns>True if the user is able to download the project, false otherwise (or if an error occurs)</returns>
            internal override bool CanUserDownloadCompleteProject(string user)
            {
                AccessRights accessRights;
                if (!GetUserAccessRights(user, out accessRights))
                {
                    return false;
                }

                // All four rights are required; a user holding any subset, for example only Logic
                // and Mapping, cannot download the complete project.
                AccessRights neededRights = AccessRights.Logic | AccessRights.Mapping
                    | AccessRights.Parameter | AccessRights.Info;

                // Masking drops extra rights the user may hold, so having more than the needed
                // rights still compares equal.
                accessRights &= neededRights;

                return accessRights == neededRights;
            }

            /// <summary>
            /// Fetches the list of past version-change logs from the safety PLC.
            /// </summary>
            /// <returns>The list of past version logs, or null if an error occurs.</returns>
            public override List<VersionHistoryItem> GetVersionHistory()
            {
                if (mSafetyProjectNode != null)
                {
                    // Old messages are cleared first so that only the result of this fetch stays
                    // in the error list.
                    mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("versionHistoryUpdate");
                }

                // check if target system is reachable, or if disabled in SAL designer
                bool targetSystemIsReachable = !mTscEL6910.IsTargetSystemTreeItemDisabled;
                string errorMessage = string.Empty;
                if (!targetSystemIsReachable)
                {
                    // When the target system item is disabled, no connection is tried; only this
                    // message is logged and null is returned.
                    errorMessage = String.Format(Resources.ProjectConfigVerification_TargetSystemNotReachable,
                        System.IO.Path.GetFileNameWithoutExtension(mSafetyProjectNode.ProjectFile));
                }

                // no need to enter the following block, if target system is not available.
                if (targetSystemIsReachable)
                {
                    // Make an ADS connection to the safety target system
                    using (var adsClient = new TcAdsClient())
                    {
                        // mtscEL6910.AmsNetId could be an absolute ADS address of the HOST or TARGET, or just the relative ADS address of the TARGET.
                        // In the relative case the HOST's ADS address is used, which differs from the one in tcSystemService->ServiceStateGet()->NetId().
                        AmsNetId targetAmsNetId;
                        if (!TryToGetAbsoluteAmsNetId(out targetAmsNetId))
                        {
                            // error in TryToGetAbsoluteAmsNetId() are reported via error list
                            return null;
                        }

                        adsClient.Connect(targetAmsNetId,
                            mTscEL6910.AmsPort);
                        using (AdsStream adsStreamConfigurationData = new AdsStream(mTscEL6910.ConfigDataSetLength))
                        {
                            // Device address of the version log data set on the terminal, read
                            // with the same master group index as the user data.
                            const uint VERSION_LOG_DEVICE_ADDRESS = 4263575552;

                            int bytesRead;

                            AdsErrorCode adsError = adsClient.TryRead(mTscEL6910.AdsMasterGroupIndex, VERSION_LOG_DEVICE_ADDRESS,
                                                            adsStreamConfigurationData, out bytesRead);
                            if (adsError == AdsErrorCode.NoError)
                            {
                                var rawArray = adsStreamConfigurationData.ToArray();
                                List<VersionHistoryItem> result = new List<VersionHistoryItem>();
                                // Log record consists of 32 byte entries
                                for (int startIndex = 0; startIndex + 32 <= rawArray.Length; startIndex += 32)
                                {
                                    // Detect unset entries

                                    int zeroByteIndex = Array.FindIndex(rawArray, startIndex, 32, (byte b) => b != 0);
                                    // The first all-zero entry ends the log; later entries are not
                                    // read even if they contain data.
                                    if (zeroByteIndex < 0)
                                        break;

                                    // Extract username
                                    var userName = System.Text.Encoding.UTF8.GetString(rawArray, startIndex, 16);
                                    userName = userName.Replace("\0", "");
                                    userName = userName.Trim();

                                    // Extract date
                                    DateTime? fromEcatTimeStampDateTime;
                                    // If the upper four bytes of the time stamp are set, it holds distributed clock nanoseconds, otherwise epoch seconds
                                    zeroByteIndex = Array.FindIndex(rawArray, 16 + 4 + startIndex, 4, (byte b) => b != 0);
                                    if (zeroByteIndex >= 0)
                                    {
                                        fromEcatTimeStampDateTime =  TimeStampHelper.FromECatDistributedClocksNanoseconds(BitConverter.ToInt64(rawArray, 16 + startIndex));
                                    }
                                    else
                                        fromEcatTimeStampDateTime = TimeStampHelper.FromEpochTimeSeconds(BitConverter.ToInt32(rawArray, 16 + startIndex));

                                    // Timestamps are shown in local time; this assumes both
                                    // helpers return a value, since .Value throws on null.
                                    fromEcatTimeStampDateTime = fromEcatTimeStampDateTime.Value.ToLocalTime();

                                    // Extract CRC
                                    Int16 intProjectCRC = BitConverter.ToInt16(rawArray, 24 + startIndex);
                                    // The CRC is shown as four hex digits; for example, bytes 0x34
                                    // 0x12 become "0x1234" because BitConverter reads
                                    // little-endian on this platform.
                                    string strProjectCRC = @"0x" + intProjectCRC.ToString(@"X4");

                                    // Extract version
                                    Int16 intProjectVersion = BitConverter.ToInt16(rawArray, 26 + startIndex);

                                    VersionHistoryItem vItem = new VersionHistoryItem();
                                    vItem.ProjectCRC = strProjectCRC;
                                    vItem.DateTime = (DateTime)fromEcatTimeStampDateTime;
                                    vItem.VersionNumber = intProjectVersion;
                                    vItem.UserName = userName;

                                    result.Add(vItem);
                                }

                                return result;
                            }
                            else
                            {
                                // Only the message is stored here; it is logged together with the
                                // unreachable case after the using blocks.
                                errorMessage = adsError.GetErrorCodeText();
                            }
                        }
                    }
                }
                // add error output to error list.
                if (mSafetyProjectNode != null)
                {
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorMessage,
                        mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile,
                        0, 0, "error", "versionHistoryUpdate");
                }
                return null;
            }

            /// <summary>
            /// Fetches the current online data set from the safety PLC
            /// </summary>
            /// <param name="softwareVersion">Version of Firmware</param>
            /// <returns></returns>
            public override OnlineViewHSafetyPLC.OnlineDataInformation GetOnlineDataSet(int softwareVersion = 0, bool updateSafeConnOnlineViewToolWindow = true)
            {
                if (mSafetyProjectNode != null)
                {
                    // Clears earlier online-data messages so that only failures from this fetch
                    // are listed.
                    mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("onlineData");
                }

                // An empty information object, not null, is returned on every failure path, so
                // callers always get an instance.
                OnlineViewHSafetyPLC.OnlineDataInformation odip = new OnlineViewHSafetyPLC.OnlineDataInformation();

                List<byte> rawOnlineView = new List<byte>();

                int sizeProcessImage = mTscEL6910.TotalByteSizeProcessImage;
                // Rounds the process image size up to whole data sets, assuming
                // CONFIG_DATASET_LENGTH is 2048; for example, 3000 bytes gives (3000 + 2047) /
                // 2048 = 2 data sets.
                int numOnlineViewDataSets = (sizeProcessImage + 2047) / CONFIG_DATASET_LENGTH;

                using (var adsClient = new TcAdsClient())
                {
                    AmsNetId targetAmsNetId;
                    if (!TryToGetAbsoluteAmsNetId(out targetAmsNetId))
                    {
                        // error in TryToGetAbsoluteAmsNetId() are reported via error list
                        return odip;
                    }
                    adsClient.Connect(targetAmsNetId,
                        mTscEL6910.AmsPort);

                    // Data set sub-indexes start at 1, so the first read is from 0xFAA80001.
                    for (int iOnlineView = 1; iOnlineView <= numOnlineViewDataSets; iOnlineView++)
                    {
                        using (AdsStream adsStreamOnlineData = new AdsStream(CONFIG_DATASET_LENGTH))
                        {
                            uint nextdataSetOffsetAddress = 0xFAA80000 + (uint)iOnlineView;
                            int bytesRead;

                            AdsErrorCode adsError = adsClient.TryRead(mTscEL6910.AdsMasterGroupIndex, nextdataSetOffsetAddress,
                                                            adsStreamOnlineData, out bytesRead);

                            if (adsError == AdsErrorCode.NoError)
                            {
                                // Every data set adds a full CONFIG_DATASET_LENGTH buffer, so the
                                // combined data can be longer than the process image.
                                rawOnlineView.AddRange(adsStreamOnlineData.ToArray());
                            }
                            else
                            {
                                if (mSafetyProjectNode != null)
                                {
                                    string errorMessage = adsError.GetErrorCodeText();
                                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorMessage,
                                        mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile,
                                        0, 0, "error", "onlineData");
                                }
                                // A single failed read drops everything read so far; partial
                                // online data is never processed.
                                return odip;
                            }
                        }
                    }
                }

                byte[] onlineViewData = rawOnlineView.ToArray();

                odip = mTscEL6910.ProcessOnlineData(onlineViewData, updateSafeConnOnlineViewToolWindow);
                return odip;
            }

            #region Download methods

            /// <summary>
            /// Writes each data set to its own sub-index, starting at startSubIndex and counting
            /// up. Returns 0 on success and 1 on any failure, which may leave earlier sets already
            /// written.
            /// </summary>
            public int DownloadDataSets(DataSetIndex index, uint startSubIndex, List<byte[]> dataSets)
            {
                uint deviceAddress = 0;
                uint currentSubIndex = startSubIndex;
                try
                {
                    using (var adsClient = new TcAdsClient())
                    {
                        AmsNetId targetAmsNetId;
                        if (!TryToGetAbsoluteAmsNetId(out targetAmsNetId))
                        {
                            // error in TryToGetAbsoluteAmsNetId() are reported via error list
                            return 1;
                        }

                        adsClient.Connect(targetAmsNetId,
                            mTscEL6910.AmsPort);

                        foreach (var dataSet in dataSets)
                        {
                            using (AdsStream adsStreamTransportData = new AdsStream())
                            {
                                using (BinaryWriter bw = new BinaryWriter(adsStreamTransportData))
                                {
                                    bw.Write(dataSet);
                                    bw.Flush();

                                    // Index goes in the upper 16 bits and sub-index in the lower;
                                    // for example, index 0x1234 with sub-index 5 gives 0x12340005.
                                    // A sub-index above 0xFFFF would spill into the index bits.
                                    deviceAddress = ((uint)index << 16) | currentSubIndex;

                                    adsClient.Write(mTscEL6910.AdsMasterGroupIndex,
                                        deviceAddress, adsStreamTransportData);
                                }
                            }
                            currentSubIndex++;
                        }
                    }
                }
                catch (AdsException adsEx)
                {
                    if (mSafetyProjectNode != null)
                    {
                        mSafetyProjectNode.ErrorListHandler.AddErrorMessage(adsEx.Message,
                            mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile,
                            0, 0, "error", "adsError");
                    }
                    return 1;
                }
                return 0;
            }


            /// <summary>
            /// Downloads a safe user data set to the target system.
            /// </summary>
            /// <param name="safeUserDataSet">The data set. Maximum length of 48 bytes.</param>
            /// <param name="newUserName">The new User name.</param>
            /// <returns>0 if no error occurs, otherwise non-zero.</returns>
            public override int DownloadSafeUserDataSet(byte[] safeUserDataSet, string newUserName) 
            {
                // The base class runs first; this override stops only when it returns exactly 1,
                // and any other value goes on to the write below.
                int res = base.DownloadSafeUserDataSet(safeUserDataSet, newUserName);
                if (res == 1)
                {
                    return 1;
                }

                try
                {
                    using (var adsClient = new TcAdsClient())
                    {
                        AmsNetId targetAmsNetId;
                        if (!TryToGetAbsoluteAmsNetId(out targetAmsNetId))
                        {
                            // error in TryToGetAbsoluteAmsNetId() are reported via error list
                            return 1;
                        }

                        adsClient.Connect(targetAmsNetId,
                            mTscEL6910.AmsPort);

                        using (AdsStream adsStreamTransportData = new AdsStream())
                        {
                            using (BinaryWriter bw = new BinaryWriter(adsStreamTransportData))
                            {
                                bw.Write(safeUserDataSet);
                                bw.Flush();
                                // The user data set is always written to the user manager address,
                                // whichever user it is for.
                                adsClient.Write(mTscEL6910.AdsMasterGroupIndex,
                                    mTscEL6910.UserManager_DeviceAddress, adsStreamTransportData);
                            }
                        }
                    }
                }
                catch (AdsException adsEx)
                {
                    if (mSafetyProjectNode != null)
                    {
                        mSafetyProjectNode.ErrorListHandler.AddErrorMessage(adsEx.Message,
                            mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile,
                            0, 0, "error", "adsError");
                    }
                    return 1;
                }

                return 0;
            }

            /// <summary>
            /// Downloads a safe user data set to the target system.
            /// </summary>
            /// <param name="safeAdminUserDataSet">Password of admin user.</param>
            /// <param name="userIndex">The user's index.</param>
            /// <returns>0 if no error occurs, otherwise non-zero.</returns>
            public override int DownloadSafeUserDataSet(byte[] safeAdminUserDataSet, int userIndex)
            {
                // The user index is not used; the data set is written to the same user manager
                // address as in the other overloads.
                return this.DownloadSafeUserDataSet(safeAdminUserDataSet, string.Empty);
            }

            /// <summary>
            /// Downloads a safe user data set to the target system.
            /// </summary>
            /// <param name="safeUserDataSet">The old user's password hash.</param>
            /// <param name="safeAdminUserDataSet">Password of admin user.</param>
            /// <returns>0 if no error occurs, otherwise non-zero.</returns>
            public override int DownloadSafeUserDataSet(byte[] safeUserDataSet, byte[] safeAdminUserDataSet)
            {
                // Only the first data set is written; the admin data set argument is not passed
                // on.
                return this.DownloadSafeUserDataSet(safeUserDataSet, string.Empty);
            }

            /// <summary>
            /// Downloads a byte  data set to the target system.
            /// </summary>
            /// <param name="dataset">The data set.</param>
            /// <param name="address">The address.</param>
            /// <param name="errorIndex">Index of the error.</param>
            /// <returns>0 if no error occurs, otherwise the error index.</returns>
            public override int DownloadDataSet(byte[] dataset, uint address, int errorIndex)
            {
                try
                {
                    using (var adsClient = new TcAdsClient())
                    {
                        AmsNetId targetAmsNetId;
                        if (!TryToGetAbsoluteAmsNetId(out targetAmsNetId))
                        {
                            // error in TryToGetAbsoluteAmsNetId() are reported via error list
                            return errorIndex;
                        }

                        adsClient.Connect(targetAmsNetId,
                            mTscEL6910.AmsPort);
                        // The clearing of a TwinSAFE Parameters needs more ADS time
                        // and would otherwise run to a timeout.
                        if (address == mTscEL6910.ClearingDataSet_DeviceAddress)
                        {
                            // Only the clearing address gets the longer 20-second timeout; other
                            // writes keep the client default.
                            adsClient.Timeout = 20000;
                        }
                        // The stream starts with the data-set length as capacity, but the write
                        // sends what BinaryWriter put into it.
                        using (AdsStream adsStreamTransportData = new AdsStream(mTscEL6910.ConfigDataSetLength))
                        {
                            using (BinaryWriter bw = new BinaryWriter(adsStreamTransportData))
                            {
                                bw.Write(dataset);
                                bw.Flush();

                                adsClient.Write(mTscEL6910.AdsMasterGroupIndex,
                                    address, adsStreamTransportData);
                            }
                        }
                    }
                }
                catch (AdsException adsEx)
                {
                    if (mSafetyProjectNode != null)
                    {
                        mSafetyProjectNode.ErrorListHandler.AddErrorMessage(adsEx.Message,
                            mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile,
                            0, 0, "error", "adsError");
                    }
                    // On failure the caller's errorIndex is returned, so it needs to be non-zero
                    // to be told apart from success.
                    return errorIndex;
                }
                return 0;
            }

            #endregion
        }

        /// <summary>
        /// A calculator for the project crcs, specialized for the EL6910
        /// </summary>
        protected class CalculatorProjectCrcEL6910 : CalculatorProjectCrcHSafetyPLC
        {
            /// <summary>
            /// Reference to target system config object
            /// </summary>
            TargetSystemConfigEL6910 mTscEL6910;

            /// <summary>
            /// Initializes a new instance of the <see cref="CalculatorProjectCrcEL6910" /> class.
            /// </summary>
            /// <param name="spn">The reference to safety project node.</param>
            /// <param name="tscEL6910">The reference to target system config object.</param>
            public CalculatorProjectCrcEL6910(SafetyProjectNode spn, TargetSystemConfigEL6910 tscEL6910)
                : base(spn, tscEL6910)
            {
                this.mTscEL6910 = tscEL6910;
            }


            /// <summary>
            /// Computes the CRC over the first "numberOfBytesToCalc" bytes of the input array
            /// and writes it into the last two bytes of the input array.
            /// </summary>
            /// <param name="input">The input byte array to calculate the CRC for.</param>
            /// <param name="numberOfBytesToCalc">The number of bytes to calculate the CRC for. The specified bytes of the input array.</param>
            /// <returns>The input array with the CRC in its last two bytes.</returns>
            public byte[] GetDataSetWithCrc(byte[] input, int numberOfBytesToCalc)
            {
                Byte[] inputCopy = new Byte[numberOfBytesToCalc];
                Array.Copy(input, inputCopy, numberOfBytesToCalc);
                // The CRC covers only the first numberOfBytesToCalc bytes and overwrites the last
                // two bytes of input, changing the caller's array in place. If those two bytes lie
                // in the covered range, the CRC includes its own old value.
                Array.Copy((new Crc16nuk(0).ComputeChecksumBytes(inputCopy)), 0, input, input.Count() - 2, 2);
                return input;
            }

            /// <summary>
            /// Gets the project logic CRC.
            /// </summary>
            /// <returns>The project logic CRC.</returns>
            public virtual byte[] GetProjectLogicCRC()
            {
                int startIndex = 0;

                int length = 2 * mTscEL6910.mSafeLogicDataSets.Count;
                byte[] canvas = new byte[length];

                foreach (Byte[] aPedentitySet in mTscEL6910.mSafeLogicDataSets)
                {
                    // Bytes 2040 and 2041 of each data set are taken as its CRC; the project CRC
                    // is a CRC over these per-set values in list order, so reordering the sets
                    // changes the result.
                    Array.Copy(aPedentitySet, 2040, canvas, startIndex, 2);
                    startIndex = startIndex + 2;
                }
                return GetCrcCheckSum(canvas, length);
            }

            /// <summary>
            /// Gets the project logic CRC on pure offline base.
            /// </summary>
            /// <returns>The project logic CRC for pure offline.</returns>
            public virtual byte[] GetPureOfflineProjectLogicCRC()
            {
                int startIndex = 0;

                int length = 2 * mTscEL6910.mPureOfflineSafeLogicDataSets.Count;
                byte[] canvas = new byte[length];

                foreach (Byte[] aPedentitySet in mTscEL6910.mPureOfflineSafeLogicDataSets)
                {
                    Array.Copy(aPedentitySet, 2040, canvas, startIndex, 2);
                    startIndex = startIndex + 2;
                }
                return GetCrcCheckSum(canvas, length);
            }

            /// <summary>
            /// Gets the project mapping CRC.
            /// </summary>
            /// <returns>The project mapping CRC.</returns>
            public virtual byte[] GetProjectMappingCRC()
            {
                int startIndex = 0;

                int length = 2 * (mTscEL6910.mInputMappingDataSets.Count + mTscEL6910.mOutputMappingDataSets.Count);
                byte[] canvas = new byte[length];

                foreach (Byte[] aPedentitySet in mTscEL6910.mInputMappingDataSets)
                {
                    Array.Copy(aPedentitySet, 2040, canvas, startIndex, 2);
                    startIndex = startIndex + 2;
                }

                foreach (Byte[] aPedentitySet in mTscEL6910.mOutputMappingDataSets)
                {
                    Array.Copy(aPedentitySet, 2040, canvas, startIndex, 2);
                    startIndex = startIndex + 2;
                }
                return GetCrcCheckSum(canvas, length);
            }

            /// <summary>
            /// Gets the project parameter CRC.
            /// </summary>
            /// <returns>The project parameter CRC.</returns>
            public virtual byte[] GetProjectParameterCRC()
            {
                int startIndex = 0;

                // The canvas is sized for replacement values even when they are skipped below;
                // those slots stay zero and are still part of the CRC input.
                int length = 2 * (mTscEL6910.mSafeUserParamDataSets.Count + mTscEL6910.mReplacementValuesDataSets.Count);
                byte[] canvas = new byte[length];

                foreach (Byte[] aPedentitySet in mTscEL6910.mSafeUserParamDataSets)
                {
                    Array.Copy(aPedentitySet, 2040, canvas, startIndex, 2);
                    startIndex = startIndex + 2;
                }

                // if any deactivation is possible, use also RVs for CRC calculation
                if (mTscEL6910.ApplicationLanguage.GetAllModels().Where(app => app.PermamentDeactivationAllowed || app.PassificationAllowed || app.TemporaryDeactivationAllowed).Count() > 0)
                {

                    foreach (Byte[] aPedentitySet in mTscEL6910.mReplacementValuesDataSets)
                    {
                        Array.Copy(aPedentitySet, 2040, canvas, startIndex, 2);
                        startIndex = startIndex + 2;
                    }
                }

                return GetCrcCheckSum(canvas, length);
            }

            /// <summary>
            /// Gets the pure offline project parameter CRC.
            /// </summary>
            /// <returns>The pure offline project parameter CRC in bytes as message is built.</returns>
            public byte[] GetPureOfflineProjectCrcByte()
            {
                int length = 6;
                Byte[] canvas = new Byte[length];
                // Same layout as GetProjectCrcByte, 2 bytes each for logic, mapping and parameter,
                // but the logic part comes from the pure offline data sets.
                Array.Copy(this.GetPureOfflineProjectLogicCRC(), 0, canvas, 0, 2);
                Array.Copy(this.GetProjectMappingCRC(), 0, canvas, 2, 2);
                Array.Copy(this.GetProjectParameterCRC(), 0, canvas, 4, 2);
                return this.GetCrcCheckSum(canvas, length);
            }

            /// <summary>
            /// Gets the CRC for the given input and the number of bytes to calculate.
            /// </summary>
            /// <param name="input">The input byte array to retrieving the numberOfBytesToCalc bytes from.</param>
            /// <param name="numberOfBytesToCalc">The number of bytes to calculate the CRC for.</param>
            /// <returns>The CRC.</returns>
            public override byte[] GetCrcCheckSum(byte[] input, int numberOfBytesToCalc)
            {
                // Empty or missing input gives a zero CRC of two bytes rather than an exception.
                if (input == null || input.Length == 0 || numberOfBytesToCalc <= 0)
                {
                    return new byte[2];
                }

                byte[] comparedBytes = new Byte[numberOfBytesToCalc];
                // Throws if numberOfBytesToCalc is larger than input.Length.
                Array.Copy(input, comparedBytes, numberOfBytesToCalc);
                var cco = new Crc16nuk(0); // Custom Crc Calculation Object
                return cco.ComputeChecksumBytes(comparedBytes);
            }

            /// <summary>
            /// Calculates the offline project crc.
            /// </summary>
            public override void CalculateOfflineProjectCrcs()
            {
                base.CalculateOfflineProjectCrcs();
                // The base class computes the regular offline CRCs first; the pure offline CRC is
                // added here.
                mTscEL6910.mIntPureOfflineProjectCRC =
                    BitConverter.ToUInt16(this.GetPureOfflineProjectCrcByte(), 0);
            }

            public override void SetOfflineProjectCrcsInvalid()
            {
                // -40000 cannot be produced by a 16-bit unsigned CRC, so it marks both values as
                // invalid.
                mTscEL6910.mIntOfflineProjectCRC = -40000;
                mTscEL6910.mIntPureOfflineProjectCRC = -40000;
            }

            /// <summary>
            /// Gets the project CRC in bytes as message is built.
            /// </summary>
            /// <returns>The project CRC in bytes as message is built.</returns>
            public override byte[] GetProjectCrcByte()
            {
                int length = 6;
                Byte[] canvas = new Byte[length];
                Array.Copy(this.GetProjectLogicCRC(), 0, canvas, 0, 2);
                Array.Copy(this.GetProjectMappingCRC(), 0, canvas, 2, 2);
                Array.Copy(this.GetProjectParameterCRC(), 0, canvas, 4, 2);
                return this.GetCrcCheckSum(canvas, length);
            }

        }

        /// <summary>
        /// The EL6910 implementation of verifier.
        /// </summary>
        protected partial class VerifierEL6910 : VerifierHSafetyPLC
        {
            /// <summary>
            /// The target system config EL6910
            /// </summary>
            protected TargetSystemConfigEL6910 mTscEL6910;

            /// <summary>
            /// Gets a value indicating whether [is target system without dip switch].
            /// </summary>
            /// <value>
            /// <c>true</c> if [is target system without dip switch]; otherwise, <c>false</c>.
            /// </value>
            protected override bool IsTargetSystemWithoutDipSwitch
            {
                get
                {
                    // A missing module counts as a target system that has a dip switch.
                    return mTscEL6910.ModuleTwinSAFELogic != null && mTscEL6910.ModuleTwinSAFELogic.IsSupportedNoDipSwitch;
                }
            }


            /// <summary>
            /// Gets a value indicating whether the assigned fsoe address of the targetsystem is in valid range.
            /// </summary>
            protected override bool IsTargetSystemSafeAddressInValidRange
            {
                get
                {
                    // Address 0 is also accepted when the device exists and does not support
                    // running without a dip switch.
                    return base.IsTargetSystemSafeAddressInValidRange
                        || (this.mTscHSafetyPLC.FsoeAddress == 0 &&
                            mTscEL6910.DeviceTwinSAFELogic != null &&
                            !mTscEL6910.DeviceTwinSAFELogic.IsSupportedNoDipSwitch);
                }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="VerifierEL6910"/> class.
            /// </summary>
            /// <param name="spn">The reference to safety project node.</param>
            /// <param name="tscEL6910">The reference to target system config object.</param>
            public VerifierEL6910(SafetyProjectNode spn, TargetSystemConfigEL6910 tscEL6910)
                : base(spn, tscEL6910)
            {
                this.mTscEL6910 = tscEL6910;
            }

            /// <summary>Verifies the delay time of the TOF.</summary>
            /// <param name="fbw">The functionblockwrapper.</param>
            /// <param name="safetyFileNode">The safety file node.</param>
            /// <returns>A value that indicates whether the verification was successful.</returns>
            private VerificationResult VerifyDelayTimeOfTof(FunctionBlockWrapper fbw, SafetyFileNode safetyFileNode)
            {
                VerificationResult returnValue = VerificationResult.Valid;

                ParameterPort foundPort = fbw.FunctionBlock.ParameterPorts.FirstOrDefault();
                double foundTimeValue = 0;

                // If we are checking a USFB, look for metaport
                if (fbw.UserFunctionBlock != null)
                {
                    // In a user function block the port is mapped through the wrapper; a meta
                    // port's error is reported against the file of the inner application.
                    foundPort = fbw.ParameterPort(foundPort);
                    if (foundPort.IsMetaPort)
                    {
                        safetyFileNode = this.mTscEL6910.ApplicationLanguage.GetSafetyFileNodeByModel(fbw.UserFunctionBlock.Network.SafetyApplication);
                    }
                }


                // Existence of a time was already checked.
                if (!double.TryParse(foundPort.Timing, NumberStyles.Float,
                        CultureInfo.InvariantCulture, out foundTimeValue) ||
                    (foundTimeValue * 1000) > 600 * 1000)
                {
                    string errorMessage = string.Format(ErrorLists.TargetSystemConfigEL6910_VerifyDelayTime,
                        foundPort.PortName, foundPort.FbBase.InstanceName);
                    this.AddFunctionBlockMultiSettingError(errorMessage, safetyFileNode, fbw,
                        new ModelElement[] { foundPort });
                    returnValue = VerificationResult.Invalid;
                }
                else if (Math.Round(foundTimeValue * 1000, 6) % 10 > 0)
                {
                    returnValue &= this.IsGivenValueValid(true, foundPort.Timing, false, false, 0.001,
                        60, foundPort, 1000, foundPort.PortName, fbw);
                }
                else
                {
                    returnValue &= this.IsGivenValueValid(true, foundPort.Timing, false, false, 0.01,
                        600, foundPort, 1000, foundPort.PortName, fbw);
                }

                return returnValue;
            }
        }
    }
}
