/*
 * Reads and writes project, user and diagnostic data on a safety target over ADS, through a nested
 * communicator class and a nested CRC calculator class of the partial target config. Each
 * communicator method opens its own TcAdsClient, resolves the absolute AMS net id with
 * TryToGetAbsoluteAmsNetId, connects on the configured port and reads or writes offsets under
 * AdsMasterGroupIndex, and the using block disposes the client before the method returns. Failed
 * reads are reported through the project node's error list under a message code and return a
 * sentinel (-40000, -1, null or empty information). Write methods catch AdsException and return 1.
 * The user methods build on GetCurrentUserCount, whose count sets how many one-based user entries
 * after UserManager_DeviceAddress the other user methods read, shift or append. The calculator
 * folds the two-byte CRCs held by the owning config into one CRC16-CCITT value with its two bytes
 * swapped.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Ads;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TwinCAT.Ads;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public partial class TargetSystemConfigEL6900 : TargetSystemConfigHSafetyPLC
    {
        #region protected classes

        protected new partial class AdsCommunicatorEL6900 : AdsCommunicatorHSafetyPLC
        {
            #region methods

            /// <summary>
            /// Method using Ads read on the target. Reads the ClearingDataSet and receives the CRC from it
            /// NOTE: The PLC must be in config mode when this is called
            /// </summary>
            /// <returns>ProjectCRC(0x1103)</returns>
            public override int GetOnlineProjectCRC()
            {
                // Returns the -40000 sentinel without any ADS traffic when the port is unset (-1)
                // or no net id is configured. A successful result is always in 0..65535, so
                // callers can tell the sentinel from a real CRC.
                if (mTscEL6900.AmsPort == -1 || mTscEL6900.AmsNetId == AmsNetId.Empty)
                {
                    return -40000;
                }

                // A disabled target tree item gives the same sentinel, so no connection is
                // attempted for it either.
                if (mTscEL6900.IsTargetSystemTreeItemDisabled) return -40000;

                // -40000 stays the result on every path that does not read the clearing dataset
                // successfully, including a failed net id lookup.
                int projectCRC = -40000;
                using (TcAdsClient client = new TcAdsClient())
                {
                    AmsNetId absoluteAmsNetId;
                    // Returning inside the using block disposes the client before it ever
                    // connects, and no error message is added on this path.
                    if (!TryToGetAbsoluteAmsNetId(out absoluteAmsNetId)) return projectCRC;

                    client.Connect(absoluteAmsNetId, mTscEL6900.AmsPort);

                    // The buffer is sized to ConfigDataSetLength, which caps how many bytes
                    // TryRead can deliver into it.
                    using (AdsStream readBuffer = new AdsStream(mTscEL6900.ConfigDataSetLength))
                    {
                        int bytesRead;

                        // TryRead reports failure as an error code instead of throwing, so only
                        // the returned code decides the branch below.
                        AdsErrorCode error = client.TryRead(mTscEL6900.AdsMasterGroupIndex, mTscEL6900.ClearingDataSet_DeviceAddress, readBuffer, out bytesRead);

                        if (error == AdsErrorCode.NoError)
                        {
                            byte[] readedBuffer = readBuffer.ToArray();
                            byte[] crc = new byte[2];
                            // The CRC sits at bytes 8 and 9 of the clearing dataset, so the read
                            // data must be at least 10 bytes long for this copy to succeed.
                            Array.Copy(readedBuffer, 8, crc, 0, 2);

                            // Read as unsigned little-endian: bytes 0x34 0x12 give 0x1234, which
                            // is 4660. The value is never negative and cannot collide with the
                            // -40000 sentinel.
                            projectCRC = BitConverter.ToUInt16(crc, 0);
                            return projectCRC;
                        }
                        else if (mSafetyProjectNode != null)
                        {
                            // With no project node the error text is dropped and only the sentinel
                            // reaches the caller.
                            string errorCode = error.GetErrorCodeText();
                            mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorCode, mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");
                        }
                    }
                }
                return projectCRC;
            }

            /// <summary>
            /// Method using Ads read on the target. Reads the ClearingDataSet and receives the CRC from it
            /// NOTE: The PLC must be in config mode when this is called
            /// </summary>
            /// <param name="amsNetId">ams net id of the device</param>
            /// <param name="amsPort">ams port of the device</param>
            /// <returns>ProjectCRC(0x1103)</returns>
            public override int GetOnlineProjectCRC(AmsNetId amsNetId, int amsPort)
            {
                // Unlike the parameterless overload, the port and the disabled tree item are not
                // checked here; only the net id resolution can end the call early.
                int projectCRC = -40000;
                using (TcAdsClient client = new TcAdsClient())
                {
                    AmsNetId absoluteAmsNetId;
                    // Resolves the net id passed in rather than the one stored in the config.
                    if (!TryToGetAbsoluteAmsNetId(amsNetId, out absoluteAmsNetId)) return projectCRC;

                    // Connects on the caller's port, while the index group, the offset and the
                    // buffer length still come from the stored config.
                    client.Connect(absoluteAmsNetId, amsPort);

                    using (AdsStream readBuffer = new AdsStream(mTscEL6900.ConfigDataSetLength))
                    {
                        int bytesRead;

                        AdsErrorCode error = client.TryRead(mTscEL6900.AdsMasterGroupIndex, mTscEL6900.ClearingDataSet_DeviceAddress, readBuffer, out bytesRead);

                        if (error == AdsErrorCode.NoError)
                        {
                            byte[] readedBuffer = readBuffer.ToArray();
                            byte[] crc = new byte[2];
                            // Same layout as the other overload: the CRC is taken from bytes 8 and
                            // 9 and read as unsigned.
                            Array.Copy(readedBuffer, 8, crc, 0, 2);

                            projectCRC = BitConverter.ToUInt16(crc, 0);
                            return projectCRC;
                        }
                        else if (mSafetyProjectNode != null)
                        {
                            string errorCode = error.GetErrorCodeText();
                            mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorCode, mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");
                        }
                    }
                }
                return projectCRC;
            }

            /// <summary>
            /// Gets the current number of users
            /// </summary>
            /// <returns>The number of users, returns -1 if there is an error</returns>
            public override int GetCurrentUserCount()
            {
                // -1 is the failure value that GetUserIndex, GetCurrentUserList and the user
                // download methods test for before doing any further work.
                int numOfUsers = -1;

                using (TcAdsClient client = new TcAdsClient())
                {
                    AmsNetId absoluteAmsNetId;
                    if (!TryToGetAbsoluteAmsNetId(out absoluteAmsNetId)) return numOfUsers;

                    client.Connect(absoluteAmsNetId, mTscEL6900.AmsPort);

                    using (AdsStream readBuffer = new AdsStream(mTscEL6900.ConfigDataSetLength))
                    {
                        int bytesRead;

                        // Reads the user manager dataset at its base offset; the individual user
                        // entries are read by other methods at base + 1, base + 2 and so on.
                        AdsErrorCode error = client.TryRead(mTscEL6900.AdsMasterGroupIndex, mTscEL6900.UserManager_DeviceAddress, readBuffer, out bytesRead);

                        if (error == AdsErrorCode.NoError)
                        {
                            byte[] readedBuffer = readBuffer.ToArray();

                            byte[] userNumberBuffer = new byte[2];
                            // The count is the two-byte little-endian value at bytes 32 and 33 of
                            // the user manager dataset.
                            Array.Copy(readedBuffer, 32, userNumberBuffer, 0, 2);

                            // The conversion is signed, so stored bytes 0xFF 0xFF would read as -1
                            // and look like a failed read to every caller.
                            numOfUsers = BitConverter.ToInt16(userNumberBuffer, 0);
                            return numOfUsers;
                        }
                        else if (mSafetyProjectNode != null)
                        {
                            string errorCode = error.GetErrorCodeText();
                            mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorCode, mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");
                        }
                    }
                }
                return numOfUsers;
            }

            /// <summary>
            /// Get the index of the given user
            /// </summary>
            /// <param name="user">the given user to get the index from</param>
            /// <returns>The index of the given user</returns>
            public override int GetUserIndex(string user)
            {
                // The count is read over one connection, then the names are read over a second one
                // opened below; both go to the same target.
                int numOfUsers = GetCurrentUserCount();

                // A failed count read ends the lookup with -1 before any name is read, and this
                // holds even for "Administrator".
                if (numOfUsers == -1)
                {
                    return numOfUsers;
                }

                using (TcAdsClient client = new TcAdsClient())
                {
                    AmsNetId absoluteAmsNetId;
                    // Returns -1 without adding an error message when the net id cannot be
                    // resolved.
                    if (!TryToGetAbsoluteAmsNetId(out absoluteAmsNetId)) return -1;

                    client.Connect(absoluteAmsNetId, mTscEL6900.AmsPort);

                    // User entries are one-based: entry i is read at UserManager_DeviceAddress +
                    // i, so the base offset that carries the count is not scanned as a user.
                    for (uint i = 1; i <= numOfUsers; i++)
                    {
                        uint adsDeviceAddress;
                        // Unsigned addition of the loop counter to the base, e.g. i = 3 reads
                        // three offsets past the user manager base.
                        adsDeviceAddress = mTscEL6900.UserManager_DeviceAddress + i;

                        using (AdsStream readBuffer = new AdsStream(mTscEL6900.ConfigDataSetLength))
                        {
                            int bytesRead;

                            AdsErrorCode error = client.TryRead(mTscEL6900.AdsMasterGroupIndex, adsDeviceAddress, readBuffer, out bytesRead);

                            if (error == AdsErrorCode.NoError)
                            {
                                byte[] readedBuffer = readBuffer.ToArray();
                                byte[] userNameBuffer = new byte[16];
                                // The user name is the first 16 bytes of the entry, decoded as
                                // UTF-8.
                                Array.Copy(readedBuffer, 0, userNameBuffer, 0, 16);
                                string rawUserName = Encoding.UTF8.GetString(userNameBuffer);
                                // Removes NUL padding and then surrounding whitespace, so a stored
                                // "bob" followed by zero bytes compares equal to "bob".
                                var loginUser = rawUserName.Replace(Convert.ToChar(0).ToString(), "").Trim();
                                // This test looks only at the argument, so "Administrator" returns
                                // 0 as soon as the first entry is read without error, whatever
                                // name is stored there.
                                if (user == "Administrator")
                                {
                                    // Administrator has index 0
                                    return 0;
                                }
                                else if (loginUser == user)
                                {
                                    // The one-based entry number is the index, the same offset
                                    // that DownloadSafeUserDataSet(byte[], string) adds to the
                                    // base when it writes that user's dataset.
                                    return (int)i;
                                }
                            }
                            else if (mSafetyProjectNode != null)
                            {
                                string errorCode = error.GetErrorCodeText();
                                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorCode, mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");
                                // Any failed entry read ends the whole scan with -1, even if a
                                // later entry would have matched.
                                return -1;
                            }
                            else
                            {
                                // Without a project node a failed read still returns -1, only
                                // without an error message.
                                return -1;
                            }
                        }
                    }
                }
                // Reached when no stored name matches, and also when the count is 0. Only
                // "Administrator" maps to index 0 here; any other name gives -1.
                return user == "Administrator" ? 0 : -1;
            }

            /// <summary>
            /// Method to get a list with current users logged in
            /// </summary>
            /// <returns>a list containing current users</returns>
            public override List<String> GetCurrentUserList()
            {
                List<String> usernames = new List<String>();
                // The count is read first and decides both the special results below and how many
                // entries the loop reads.
                int numOfUsers = GetCurrentUserCount();

                // A count of 0 gives an empty list while a failed count read gives null, so
                // callers can tell "no users" from "target not readable".
                if (numOfUsers == 0)
                {
                    return new List<string>();
                }
                else if (numOfUsers == -1)
                {
                    return null;
                }

                using (TcAdsClient client = new TcAdsClient())
                {
                    AmsNetId absoluteAmsNetId;
                    // A net id that cannot be resolved also gives null, without an error message.
                    if (!TryToGetAbsoluteAmsNetId(out absoluteAmsNetId)) return null;

                    client.Connect(absoluteAmsNetId, mTscEL6900.AmsPort);

                    // Entries are read in offset order from base + 1 to base + count, so the list
                    // order follows the entry numbers.
                    for (uint i = 1; i <= numOfUsers; i++)
                    {
                        using (AdsStream readBuffer = new AdsStream(mTscEL6900.ConfigDataSetLength))
                        {
                            uint adsDeviceAddress = mTscEL6900.UserManager_DeviceAddress + i;

                            int bytesRead;

                            AdsErrorCode error = client.TryRead(mTscEL6900.AdsMasterGroupIndex, adsDeviceAddress, readBuffer, out bytesRead);

                            if (error == AdsErrorCode.NoError)
                            {
                                byte[] readedBuffer = readBuffer.ToArray();
                                byte[] userNameBuffer = new byte[16];
                                Array.Copy(readedBuffer, 0, userNameBuffer, 0, 16);
                                // The name is taken from the first 16 bytes of the entry, decoded
                                // as UTF-8 as in GetUserIndex.
                                string username = Encoding.UTF8.GetString(userNameBuffer);
                                // NUL padding is removed before trimming so padded names come back
                                // without trailing zero characters.
                                username = username.Replace(Convert.ToChar(0).ToString(), "");
                                username = username.Trim(); // remove whitespaces

                                usernames.Add(username);
                            }
                            else
                            {
                                if (mSafetyProjectNode != null)
                                {
                                    string errorCode = error.GetErrorCodeText();
                                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorCode, mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");
                                }
                                // One failed entry discards the names gathered so far, and null is
                                // returned instead of a partial list.
                                return null;
                            }
                        }
                    }
                }
                return usernames;
            }

            internal override bool CanUserDownloadCompleteProject(string user)
            {
                // The decision rests entirely on GetUserIndex, so "Administrator" passes whenever
                // the count and the first user entry can be read.
                int userIndex = GetUserIndex(user);
                // Any index of 0 or more allows a download; -1, returned on failure or when no
                // name matches, blocks it.
                bool userCanDownload = (0 <= userIndex);
                return userCanDownload;
            }

            /// <summary>
            /// Method to get the version history stored in the target system.
            /// </summary>
            /// <returns>Version history items</returns>
            public override List<VersionHistoryItem> GetVersionHistory()
            {
                if (mSafetyProjectNode != null)
                {
                    // Clears earlier version history messages so the error list only shows the
                    // outcome of this call.
                    mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("versionHistoryUpdate");
                }

                // success decides whether the list is returned; it starts false for a disabled
                // target item and turns false on any failed entry read.
                bool success = !mTscEL6900.IsTargetSystemTreeItemDisabled;

                string errorMessage = string.Empty;
                if (!success)
                {
                    // The not-reachable text is formatted with the project file name, without its
                    // extension, and is added to the error list at the end of the method.
                    errorMessage = String.Format(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Resources.ProjectConfigVerification_TargetSystemNotReachable, Path.GetFileNameWithoutExtension(mSafetyProjectNode.ProjectFile));
                }

                if (success)
                {
                    using (TcAdsClient client = new TcAdsClient())
                    {
                        AmsNetId absoluteAmsNetId;
                        // A net id that cannot be resolved returns null directly, without adding
                        // the version history error message.
                        if (!TryToGetAbsoluteAmsNetId(out absoluteAmsNetId)) return null;

                        client.Connect(absoluteAmsNetId, mTscEL6900.AmsPort);

                        // Each history entry is 10 bytes: user index (1), project index (1),
                        // timestamp seconds (4), version number (2) and CRC (2). One stream of
                        // that length is reused for every entry.
                        const int historyItemLength = 10;
                        using (AdsStream readBuffer = new AdsStream(historyItemLength))
                        {
                            int newestEntryPosition = 0;
                            byte newestIndex = 0;
                            List<VersionHistoryItem> versions = new List<VersionHistoryItem>();

                            // Read all items until no more items or an item with the same index.
                            const int numberOfHistoryItems = 32;
                            // At most 32 entries are read, at consecutive offsets counting up from
                            // a fixed start.
                            for (int i = 0; i < numberOfHistoryItems; i++)
                            {
                                // The offset is the loop counter added to a fixed start, so entry
                                // 5 is read five offsets after entry 0.
                                int deviceAddress = 537460737 + i;
                                int bytesRead;

                                // Read the bytes to read into the stream readBuffer

                                AdsErrorCode error = client.TryRead(mTscEL6900.AdsMasterGroupIndex, (uint)deviceAddress, readBuffer, out bytesRead);

                                if (error == AdsErrorCode.NoError)
                                {

                                    byte[] readedBuffer = readBuffer.ToArray();

                                    // Exit the loop if the list is empty (all entries are 0)
                                    if (readedBuffer.All(b => b == 0))
                                        break;

                                    // Read user index - one byte
                                    short userIndex = readedBuffer[0];

                                    // Read Project Index - one byte
                                    byte projectIndex = readedBuffer[1];

                                    // Seeding with one below the first project index, wrapping at
                                    // 0, keeps the stop test below from firing on the first entry:
                                    // a first index of 7 gives 6, and 0 gives 255.
                                    if (i == 0)
                                    {
                                        // Save the latest index (or the largest minus 1 if 255)
                                        newestIndex = (byte)((projectIndex + 255) % 256);
                                    }

                                    // Read four bytes of seconds since epoch
                                    // and convert into local datetime.
                                    DateTime timeStamp = TimeStampHelper.FromEpochTimeSeconds(BitConverter.ToInt32(readedBuffer, 2));
                                    // The seconds value at bytes 2 to 5 is turned into a DateTime
                                    // and then converted with ToLocalTime.
                                    timeStamp = timeStamp.ToLocalTime();

                                    // Read project version numbers
                                    short projectVersionNumber = BitConverter.ToInt16(readedBuffer, 6);

                                    // Read two bytes (short / uint16) CRC and convert into string.
                                    short tmpCrc = BitConverter.ToInt16(readedBuffer, 8);
                                    // The CRC is read signed, but "X4" on a short prints its
                                    // 16-bit pattern, e.g. -1 becomes "0xFFFF", so the text
                                    // matches the stored bytes.
                                    string projectCrc = "0x" + tmpCrc.ToString("X4");

                                    // Create and add a new version history item
                                    VersionHistoryItem item = new VersionHistoryItem();
                                    item.ProjectCRC = projectCrc;
                                    item.DateTime = timeStamp;
                                    item.VersionNumber = projectVersionNumber;

                                    // Get username if its a valid index
                                    if (userIndex <= 8)
                                    {
                                        // The user index comes from a byte, so it is never
                                        // negative; indices 0 to 8 are looked up by
                                        // GetUserNameByIndex and larger ones get "Unknown user".
                                        item.UserName = GetUserNameByIndex(userIndex);
                                    }
                                    else
                                    {
                                        item.UserName = "Unknown user";
                                    }

                                    // if the user name returned is a null string
                                    if (string.IsNullOrEmpty(item.UserName))
                                    {
                                        // Also covers a lookup that returns null or an empty name,
                                        // so every item ends up with a non-empty user name.
                                        item.UserName = "Unknown user";
                                    }

                                    // Read until the entry is the last entry, and end.
                                    if (newestIndex == projectIndex)
                                    {
                                        // Stops when an entry repeats the project index of the
                                        // entry before it; the item built for that repeated entry
                                        // is not added to the list.
                                        break;
                                    }

                                    // The expected index if entries keep ascending: the previous
                                    // index plus one, wrapping 255 to 0. For the first entry it
                                    // always equals its own index because of the seed.
                                    byte nextIndexToUse = (byte)((newestIndex + 1) % 256);

                                    // Save the start location of the newest entry if we don't have the
                                    // start of the sorted list yet.
                                    if (newestEntryPosition == 0 && nextIndexToUse != projectIndex)
                                    {
                                        // The first entry that breaks the ascending run marks
                                        // where later entries go. With indices 5,6,7,2,3,4 the
                                        // list grows to 7,6,5 at position 0, then 2 breaks the run
                                        // and sets position 3, and 2,3,4 are inserted there,
                                        // giving 7,6,5,4,3,2, newest first.
                                        newestEntryPosition = versions.Count;
                                    }

                                    // Insert the new history item at the newest entry position
                                    // to get the correct order 
                                    versions.Insert(newestEntryPosition, item);

                                    // The next entry is compared with this one, both for the stop
                                    // test and for the expected next index.
                                    newestIndex = projectIndex;
                                }
                                else
                                {
                                    // A failed read ends the loop; the entries read so far are
                                    // discarded and the error text is reported under
                                    // "versionHistoryUpdate".
                                    errorMessage = error.GetErrorCodeText();
                                    success = false;
                                    break;
                                }
                            }

                            if (success)
                            {
                                // Reached after a stop on an all-zero entry, a repeated index or
                                // all 32 entries read without error.
                                return versions;
                            }
                        }
                    }
                }

                // Reached only for a disabled target item or a failed entry read, with
                // errorMessage set by either case.
                if (mSafetyProjectNode != null)
                {
                    mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorMessage, mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "versionHistoryUpdate");
                }
                return null;
            }

            /// <summary>
            /// Method for reading online data from the target
            /// </summary>
            /// <returns> Online data information in ascending order of execution. Returns empty information if the target could not be read </returns>
            public override TargetSystemConfigHSafetyPLC.OnlineViewHSafetyPLC.OnlineDataInformation GetOnlineDataSet(int softwareVersion = 0, bool updateSafeConnOnlineViewToolWindow = true)
            {
                if (mSafetyProjectNode != null)
                {
                    // Clears earlier online data messages so only the outcome of this call stays
                    // in the error list.
                    mSafetyProjectNode.ErrorListHandler.RemoveMessagesOfCode("onlineData");
                }

                // This empty information is returned when the net id, the main read or a
                // connection diagnosis read fails, so callers get an object rather than null.
                OnlineViewHSafetyPLC.OnlineDataInformation onlineDataInformation = new OnlineViewHSafetyPLC.OnlineDataInformation();
                
                using (TcAdsClient client = new TcAdsClient())
                {
                    AmsNetId absoluteAmsNetId;
                    if (!TryToGetAbsoluteAmsNetId(out absoluteAmsNetId)) return onlineDataInformation;

                    client.Connect(absoluteAmsNetId, mTscEL6900.AmsPort);

                    byte[] readedBuffer;
                    // The whole online dataset comes from one read of up to 4096 bytes at a fixed
                    // offset.
                    using (AdsStream readBuffer = new AdsStream(4096))
                    {
                        int bytesRead;

                        AdsErrorCode error = client.TryRead(mTscEL6900.AdsMasterGroupIndex, 4211015680u, readBuffer, out bytesRead);

                        if (error != AdsErrorCode.NoError) // no connection to the target
                        {
                            if (mSafetyProjectNode != null)
                            {
                                string errorCode = error.GetErrorCodeText();
                                mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorCode, mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "onlineData");
                            }
                            return onlineDataInformation;
                        }

                        // The bytes are copied out before the stream is disposed at the end of the
                        // using block.
                        readedBuffer = readBuffer.ToArray();
                    }

                    byte[] tmpBuffer = new byte[2];
                    // Each one-byte field is widened to 16 bits by pairing it with a zero high
                    // byte, so every such value lies in 0..255. Only a first byte of 1 counts as a
                    // valid dataset; otherwise the information stays empty.
                    tmpBuffer[0] = readedBuffer[0];
                    tmpBuffer[1] = 0;
                    if (BitConverter.ToInt16(tmpBuffer, 0) == 1) // if valid dataset
                    {
                        tmpBuffer = new byte[2];
                        tmpBuffer[0] = readedBuffer[1];
                        tmpBuffer[1] = 0;
                        // The header is bytes 1 to 3: function block count, group count and
                        // connection count. The records start at byte 4 in that order: function
                        // blocks, then groups, then connections.
                        onlineDataInformation.NumberOfFBs = BitConverter.ToInt16(tmpBuffer, 0);

                        tmpBuffer = new byte[2];
                        tmpBuffer[0] = readedBuffer[2];
                        tmpBuffer[1] = 0;
                        onlineDataInformation.NumberOfGroups = BitConverter.ToInt16(tmpBuffer, 0);

                        tmpBuffer = new byte[2];
                        tmpBuffer[0] = readedBuffer[3];
                        tmpBuffer[1] = 0;
                        onlineDataInformation.NumberOfTsConns = BitConverter.ToInt16(tmpBuffer, 0);

                        int currentByteIndex = 4;
                        // The order of execution is the one-based position of the function block
                        // record, e.g. the third record gets 3.
                        int orderOfExecution = 1;

                        // Each function block record is 8 bytes: type (1), state (1), diagnosis
                        // (2), input (2) and output (2). After n records the index is 4 + 8n, so 3
                        // blocks put the first group record at byte 28.
                        for (int i = 0; i < onlineDataInformation.NumberOfFBs; i++)
                        {
                            TargetSystemConfigHSafetyPLC.OnlineViewHSafetyPLC.FBOnlineData fBOnlineData = new TargetSystemConfigHSafetyPLC.OnlineViewHSafetyPLC.FBOnlineData();
                            fBOnlineData.OrderOfExecution = orderOfExecution;
                            orderOfExecution++;

                            tmpBuffer = new byte[2];
                            tmpBuffer[0] = readedBuffer[currentByteIndex];
                            tmpBuffer[1] = 0;
                            fBOnlineData.Type = BitConverter.ToInt16(tmpBuffer, 0);

                            currentByteIndex++;

                            tmpBuffer = new byte[2];
                            tmpBuffer[0] = readedBuffer[currentByteIndex];
                            tmpBuffer[1] = 0;
                            fBOnlineData.State = BitConverter.ToInt16(tmpBuffer, 0);

                            currentByteIndex++;

                            tmpBuffer = new byte[2];
                            tmpBuffer[0] = readedBuffer[currentByteIndex];
                            tmpBuffer[1] = readedBuffer[currentByteIndex + 1];
                            // The two-byte fields are kept as raw bytes, and a new array is
                            // created for each field so no two records share a buffer.
                            fBOnlineData.DiagData = tmpBuffer;

                            currentByteIndex += 2;

                            tmpBuffer = new byte[2];
                            tmpBuffer[0] = readedBuffer[currentByteIndex];
                            tmpBuffer[1] = readedBuffer[currentByteIndex + 1];
                            fBOnlineData.InputData = tmpBuffer;

                            currentByteIndex += 2;
                            
                            tmpBuffer = new byte[2];
                            tmpBuffer[0] = readedBuffer[currentByteIndex];
                            tmpBuffer[1] = readedBuffer[currentByteIndex + 1];
                            fBOnlineData.OutputData = tmpBuffer;

                            currentByteIndex += 2;

                            onlineDataInformation.FbDataSetList.Add(fBOnlineData);
                        }

                        // Each group record is four one-byte fields. Diagnosis, input and output
                        // are stored as two-byte arrays whose second byte is 0, and g groups move
                        // the index on by 4g bytes.
                        for (int i = 0; i < onlineDataInformation.NumberOfGroups; i++)
                        {
                            OnlineViewHSafetyPLC.GroupOnlineData groupOnlineData = new OnlineViewHSafetyPLC.GroupOnlineData();

                            tmpBuffer = new byte[2];
                            tmpBuffer[0] = readedBuffer[currentByteIndex];
                            tmpBuffer[1] = 0;
                            groupOnlineData.State = BitConverter.ToInt16(tmpBuffer, 0);
                            currentByteIndex++;

                            tmpBuffer = new byte[2];
                            tmpBuffer[0] = readedBuffer[currentByteIndex];
                            tmpBuffer[1] = 0;
                            groupOnlineData.DiagData = tmpBuffer;
                            currentByteIndex++;

                            tmpBuffer = new byte[2];
                            tmpBuffer[0] = readedBuffer[currentByteIndex];
                            tmpBuffer[1] = 0;
                            groupOnlineData.InputData = tmpBuffer;
                            currentByteIndex++;

                            tmpBuffer = new byte[2];
                            tmpBuffer[0] = readedBuffer[currentByteIndex];
                            tmpBuffer[1] = 0;
                            groupOnlineData.OutputData = tmpBuffer;
                            currentByteIndex++;
                            
                            onlineDataInformation.GroupDataSetList.Add(groupOnlineData);
                        }

                        // With false, no connection record is parsed, so TsConnDataSetList stays
                        // empty while NumberOfTsConns still holds the header count.
                        if (updateSafeConnOnlineViewToolWindow)
                        {
                            int readDevice = 1;
                            // readDevice ends as 1 for a software version below 5, including the
                            // default 0 (1 & 1 = 1), and 0 otherwise (1 & 0 = 0). With 1, each
                            // connection's state and diagnosis come from a separate ADS read
                            // rather than from the main buffer.
                            readDevice &= softwareVersion < 5 ? readDevice : 0;
                            var tempOwner = mTscEL6900.OnlineViewer;
                            // OnlineViewer is cast to OnlineViewHSafetyPLC to reach its cached
                            // alias devices, which supply the connection type for each connection
                            // number below.
                            var devices = ((TargetSystemConfigHSafetyPLC.OnlineViewHSafetyPLC)tempOwner).CachedSafeyAliasDevices;

                            for (int i = 0; i < onlineDataInformation.NumberOfTsConns; i++)
                            {
                                TargetSystemConfigHSafetyPLC.OnlineViewHSafetyPLC.TsConnOnlineData tsConnOnlineData = new TargetSystemConfigHSafetyPLC.OnlineViewHSafetyPLC.TsConnOnlineData();

                                if (readDevice == 1)
                                {
                                    const int diagListItems = 2;

                                    using (AdsStream diagListBuffer = new AdsStream(4096))
                                    {
                                        // The one-based connection number is ORed into a fixed
                                        // base offset, so connection 1 is read at the base with
                                        // its lowest bit set.
                                        var diagListAdsDeviceAddress = 554696704 | (i + 1);
                                        int bytesRead;

                                        // Read the bytes to read into the stream diagListBuffer
                                        if (client.TryRead(mTscEL6900.AdsMasterGroupIndex, (uint)diagListAdsDeviceAddress, diagListBuffer, out bytesRead) == AdsErrorCode.NoError)
                                        {
                                            byte[] diagListBytes = diagListBuffer.ToArray();
                                            tmpBuffer = new byte[2];
                                            tmpBuffer[0] = diagListBytes[0];
                                            tmpBuffer[1] = 0;
                                            // The first two bytes of the connection read give the
                                            // state and the diagnosis byte, in the same one-byte
                                            // form as the main buffer.
                                            tsConnOnlineData.State = BitConverter.ToInt16(tmpBuffer, 0);

                                            tmpBuffer = new byte[2];
                                            tmpBuffer[0] = diagListBytes[1];
                                            tmpBuffer[1] = 0;
                                            tsConnOnlineData.DiagData = tmpBuffer;
                                        }
                                        else
                                        {
                                            // A failed connection read discards everything parsed
                                            // so far, function block and group data included, and
                                            // returns empty information without adding an error
                                            // message.
                                            return new OnlineViewHSafetyPLC.OnlineDataInformation();
                                        }

                                        // The two state and diagnosis bytes in the main buffer are
                                        // skipped as well, so the alias and abort reason fields
                                        // below are read from the same positions as in the other
                                        // branch.
                                        currentByteIndex += diagListItems;
                                    }
                                }
                                else
                                {
                                    // From software version 5 on, state and diagnosis are taken
                                    // directly from the main buffer at the current position.
                                    tmpBuffer = new byte[2];
                                    tmpBuffer[0] = readedBuffer[currentByteIndex];
                                    tmpBuffer[1] = 0;
                                    tsConnOnlineData.State = BitConverter.ToInt16(tmpBuffer, 0);
                                    currentByteIndex++;

                                    tmpBuffer = new byte[2];
                                    tmpBuffer[0] = readedBuffer[currentByteIndex];
                                    tmpBuffer[1] = 0;
                                    tsConnOnlineData.DiagData = tmpBuffer;
                                    currentByteIndex++;
                                }

                                tmpBuffer = new byte[2];
                                tmpBuffer[0] = readedBuffer[currentByteIndex];
                                // The alias field is a length byte followed by that many bytes,
                                // which are skipped; a length of 5 moves the index on by 6 bytes.
                                int tempAlias = BitConverter.ToInt16(tmpBuffer, 0);
                                currentByteIndex++;
                                currentByteIndex += tempAlias;

                                tmpBuffer = new byte[2];
                                tmpBuffer[0] = readedBuffer[currentByteIndex];
                                // The abort reason uses the same length-prefixed form and is
                                // skipped the same way without being stored.
                                int tempAbortReason = BitConverter.ToInt16(tmpBuffer, 0);
                                currentByteIndex++;
                                currentByteIndex += tempAbortReason;

                                // Connection numbers are one-based, hence i + 1. Without a
                                // matching alias device, Type keeps its default value.
                                var connAliasDevice = devices.FirstOrDefault(ad => ad.ConnectionNo == (i + 1));
                                if (connAliasDevice != null)
                                {
                                    tsConnOnlineData.Type = connAliasDevice.ConnectionTypeAndMode;
                                }
                                onlineDataInformation.TsConnDataSetList.Add(tsConnOnlineData);
                            }
                        }
                    }
                }

                return onlineDataInformation;
            }

            /// <summary>
            /// Writes each array in dataSets to consecutive sub-indices, with the DataSetIndex
            /// value in the high 16 bits of the offset. An index value of 2 with startSubIndex 5
            /// writes to 0x00020005, then 0x00020006. Returns 0 on success and 1 on failure.
            /// </summary>
            public Int32 DownloadDataSets(DataSetIndex index, uint startSubIndex, List<byte[]> dataSets)
            {
                uint adsDeviceAddress = 0;
                uint subIndex = startSubIndex;

                try
                {
                    using (TcAdsClient client = new TcAdsClient())
                    {
                        AmsNetId absoluteAmsNetId;
                        // A net id that cannot be resolved returns 1 without adding an error
                        // message.
                        if (!TryToGetAbsoluteAmsNetId(out absoluteAmsNetId)) return 1;

                        client.Connect(absoluteAmsNetId, mTscEL6900.AmsPort);

                        foreach (byte[] dataSet in dataSets)
                        {
                            using (AdsStream writeBuffer = new AdsStream())
                            {
                                using (BinaryWriter writer = new BinaryWriter(writeBuffer))
                                {
                                    // BinaryWriter.Write(byte[]) writes the raw bytes with no
                                    // length prefix, so the stream holds exactly the dataset.
                                    writer.Write(dataSet);
                                    writer.Flush();
                                    adsDeviceAddress = (uint)index << 16 | subIndex;

                                    // Write throws AdsException on failure, which is caught below;
                                    // datasets written before the failure stay on the target.
                                    client.Write(mTscEL6900.AdsMasterGroupIndex, adsDeviceAddress, writeBuffer);
                                }
                            }

                            subIndex++;
                        }
                    }
                }
                catch (AdsException e)
                {
                    if (mSafetyProjectNode != null)
                    {
                        mSafetyProjectNode.ErrorListHandler.AddErrorMessage(e.Message, mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");
                    }
                    return 1;
                }
                return 0;
            }

            /// <summary>
            /// Downloads the Safe User Data Set to the drive
            /// </summary>
            /// <param name="safeUserDataSet">The user data set to download</param>
            /// <param name="newUserName">The new user to be added</param>
            /// <returns>1 if the download fails, 0 if it succeeds</returns>
            public override Int32 DownloadSafeUserDataSet(byte[] safeUserDataSet, String newUserName)
            {
                // The base class override runs first, and its failure value 1 stops the download
                // before any connection is made.
                if (base.DownloadSafeUserDataSet(safeUserDataSet, newUserName) == 1)
                    return 1;

                try
                {
                    using (TcAdsClient client = new TcAdsClient())
                    {
                        AmsNetId absoluteAmsNetId;
                        if (!TryToGetAbsoluteAmsNetId(out absoluteAmsNetId)) return 1;

                        client.Connect(absoluteAmsNetId, mTscEL6900.AmsPort);

                        using (AdsStream writeBuffer = new AdsStream())
                        {
                            using (BinaryWriter writer = new BinaryWriter(writeBuffer))
                            {
                                writer.Write(safeUserDataSet);
                                writer.Flush();
                                // GetUserIndex opens its own connections while this one is open.
                                // The new user's name must already be readable from a stored
                                // entry, otherwise 1 is returned and nothing is written.
                                int userIndex = GetUserIndex(newUserName);
                                if(userIndex == -1)
                                {
                                    return 1;
                                }

                                // The dataset goes to the user's entry at base + index;
                                // "Administrator" maps to index 0, so it is written to the base
                                // offset.
                                uint adsDeviceAddress = mTscEL6900.UserManager_DeviceAddress + (uint)userIndex;
                                client.Write(mTscEL6900.AdsMasterGroupIndex, adsDeviceAddress, writeBuffer);
                            }
                        }
                    }
                }
                catch (AdsException e)
                {
                    if (mSafetyProjectNode != null)
                    {
                        mSafetyProjectNode.ErrorListHandler.AddErrorMessage(e.Message, mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");
                    }
                    return 1;
                }
                return 0;
            }

            /// <summary>
            /// Downloads the Safe User Data Set to the drive
            /// </summary>
            /// <param name="safeUserDataSet">The current user data set to overwrite</param>
            /// <param name="safeAdminUserDataSet">The first user data set to download</param>
            /// <returns>1 if the download fails, 0 if it succeeds</returns>
            public override Int32 DownloadSafeUserDataSet(byte[] safeUserDataSet, byte[] safeAdminUserDataSet)
            {
                if (base.DownloadSafeUserDataSet(safeUserDataSet, safeAdminUserDataSet) == 1)
                    return 1;

                // A failed count read returns 1 before any connection is opened for writing.
                if (GetCurrentUserCount() == -1)
                {
                    return 1;
                }

                try
                {
                    using (TcAdsClient client = new TcAdsClient())
                    {
                        AmsNetId absoluteAmsNetId;
                        if (!TryToGetAbsoluteAmsNetId(out absoluteAmsNetId)) return 1;

                        client.Connect(absoluteAmsNetId, mTscEL6900.AmsPort);

                        using (AdsStream writeUserBuffer = new AdsStream())
                        {
                            using (BinaryWriter writer = new BinaryWriter(writeUserBuffer))
                            {
                                writer.Write(safeUserDataSet);
                                writer.Flush();

                                // The count is read again here. The next free entry is count + 1,
                                // so with 2 users the dataset goes to base + 3.
                                uint nextFreeUserAdsDeviceAddress = mTscEL6900.UserManager_DeviceAddress + (uint)GetCurrentUserCount() + 1;  // next free user index
                                client.Write(mTscEL6900.AdsMasterGroupIndex, nextFreeUserAdsDeviceAddress, writeUserBuffer);
                            }
                        }

                        using (AdsStream writeAdminBuffer = new AdsStream())
                        {
                            using (BinaryWriter writer = new BinaryWriter(writeAdminBuffer))
                            {
                                writer.Write(safeAdminUserDataSet);
                                writer.Flush();

                                uint adsDeviceAddress = mTscEL6900.UserManager_DeviceAddress;
                                // The admin dataset overwrites the base offset after the user
                                // entry is written; if the first write throws, this write never
                                // happens.
                                client.Write(mTscEL6900.AdsMasterGroupIndex, adsDeviceAddress, writeAdminBuffer);
                            }
                        }
                    }
                }
                catch (AdsException e)
                {
                    if (mSafetyProjectNode != null)
                    {
                        mSafetyProjectNode.ErrorListHandler.AddErrorMessage(e.Message, mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");
                    }
                    return 1;
                }
                return 0;
            }

            /// <summary>
            /// Downloads the Safe User Data Set to the drive
            /// </summary>
            /// <param name="safeAdminUserDataSet">The user data set to download</param>
            /// <param name="userIndex">The index of the users whoms credentials are to be changed</param>
            /// <returns>1 if the download fails, 0 if it succeeds</returns>
            public override Int32 DownloadSafeUserDataSet(byte[] safeAdminUserDataSet, Int32 userIndex)
            {
                if (base.DownloadSafeUserDataSet(safeAdminUserDataSet, userIndex) == 1)
                    return 1;
                // A failed count read returns 1 before any entry is moved.
                if (GetCurrentUserCount() == -1)
                {
                    return 1;
                }

                // The user datasets after the given index are moved one index down, the Admin user at index 0 is replaced with its new credentials
                try
                {

                    using (TcAdsClient client = new TcAdsClient())
                    {
                        AmsNetId absoluteAmsNetId;
                        if (!TryToGetAbsoluteAmsNetId(out absoluteAmsNetId)) return 1;

                        client.Connect(absoluteAmsNetId, mTscEL6900.AmsPort);
                        // The count is read once more for the loop. Entries userIndex + 1 to count
                        // each move one offset down: with index 2 and 4 users, entry 3 goes to 2
                        // and entry 4 to 3. When userIndex is at or above the count, nothing
                        // moves.
                        uint numOfUsers = (uint)GetCurrentUserCount();
                        // rewrite the user credential datasets accordning to the current index
                        for (int i = userIndex+1 ; i <= numOfUsers; i++)
                        {
                            using (AdsStream readBuffer = new AdsStream(mTscEL6900.ConfigDataSetLength))
                            {
                                uint adsDeviceAddress = mTscEL6900.UserManager_DeviceAddress + (uint)i;

                                int bytesRead;

                                AdsErrorCode error = client.TryRead(mTscEL6900.AdsMasterGroupIndex, adsDeviceAddress, readBuffer, out bytesRead);
                                
                                if (error == AdsErrorCode.NoError)
                                {
                                    // write the index before
                                    adsDeviceAddress--;
                                    // The stream as filled by TryRead is written back unchanged to
                                    // the offset one lower.
                                    client.Write(mTscEL6900.AdsMasterGroupIndex, adsDeviceAddress, readBuffer);
                                }
                                else
                                {
                                    if (mSafetyProjectNode != null)
                                    {
                                        string errorCode = error.GetErrorCodeText();
                                        mSafetyProjectNode.ErrorListHandler.AddErrorMessage(errorCode, mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");
                                    }
                                    // A failed read returns 1 at once, and entries moved before it
                                    // stay moved.
                                    return 1;
                                }
                            }
                        }
                        using (AdsStream writeBuffer = new AdsStream())
                        {
                            using (BinaryWriter writer = new BinaryWriter(writeBuffer))
                            {
                                writer.Write(safeAdminUserDataSet);
                                writer.Flush();
                                // The new admin credentials always go to the base offset, whatever
                                // userIndex was.
                                uint adsDeviceAddress = mTscEL6900.UserManager_DeviceAddress + (uint)0;

                                client.Write(mTscEL6900.AdsMasterGroupIndex, adsDeviceAddress, writeBuffer);

                            }
                        }
                    }
                }
                catch (AdsException e)
                {
                    if (mSafetyProjectNode != null)
                    {
                        mSafetyProjectNode.ErrorListHandler.AddErrorMessage(e.Message, mSafetyProjectNode.ProjectFile, mSafetyProjectNode.ProjectFile, 0, 0, "error", "adsError");
                    }
                    return 1;
                }
                return 0;
            }
            #endregion

        }
        protected new partial class CalculatorProjectCrcEL6900 : CalculatorProjectCrcHSafetyPLC
        {
            /// <summary>
            /// The owning config, whose stored output mapping and group CRC lists are combined by
            /// the methods below.
            /// </summary>
            private TargetSystemConfigEL6900 mTscEL6900;

            #region constructors
            public CalculatorProjectCrcEL6900(SafetyProjectNode spn, TargetSystemConfigEL6900 tscEL6900)
                : base(spn, tscEL6900)
            {
                // Kept alongside the base constructor so the methods below can reach the config's
                // CRC lists directly.
                mTscEL6900 = tscEL6900;
            }
            #endregion

            #region methods
            /// <summary>
            /// Method to get the CRC sum from given bytes for the project crc
            /// </summary>
            /// <param name="input">Bytes to calculate from</param>
            /// <param name="numberOfBytesToCalc">Number of byts to do the calculation of</param>
            /// <returns>Crc sum</returns>
            public byte[] GetCrcCheckSumForProjectCrc(byte[] input, int numberOfBytesToCalc)
            {
                // Only the first numberOfBytesToCalc bytes are used, so input must be at least
                // that long or Array.Copy throws.
                byte[] readyForCrcArray = new byte[numberOfBytesToCalc];

                Array.Copy(input, readyForCrcArray, numberOfBytesToCalc);

                Crc16Ccitt crc16 = new Crc16Ccitt();
                byte[] checksum = crc16.ComputeChecksumBytes(readyForCrcArray);
                // The two checksum bytes are swapped: a checksum of [0x12, 0x34] is returned as
                // [0x34, 0x12].
                byte[] requiredByteOrder = { checksum[1], checksum[0] };
                return requiredByteOrder;
            }

            /// <summary>
            /// Joins the first two bytes of each stored output mapping CRC in list order and
            /// computes one CRC over them; three stored CRCs give 6 input bytes. Each stored array
            /// must hold at least two bytes.
            /// </summary>
            public byte[] GetOutputMappingDataSetsCRC()
            {
                // First collect all the CRCs in a large array
                byte[] bytesForCRCCalculation = new byte[(2 * mTscEL6900.mCRCsOutputMappings.Count())];
                int current = 0;
                foreach (byte[] dataSet in mTscEL6900.mCRCsOutputMappings)
                {
                    Array.Copy(dataSet, 0, bytesForCRCCalculation, current, 2);
                    current += 2;
                }
                // An empty list gives a zero-length array, so the result is the checksum of no
                // bytes.
                return GetCrcCheckSumForProjectCrc(bytesForCRCCalculation, bytesForCRCCalculation.Count());
            }

            /// <summary>
            /// Same scheme as GetOutputMappingDataSetsCRC, applied to the stored group dataset
            /// CRCs.
            /// </summary>
            public byte[] GetGroupDataSetsCRC()
            {
                // First collect all the CRCs in a large array
                byte[] bytesForCRCCalculation = new byte[(2 * mTscEL6900.mCRCsGroupDataSets.Count())];
                int current = 0;
                foreach (byte[] dataSet in mTscEL6900.mCRCsGroupDataSets)
                {
                    Array.Copy(dataSet, 0, bytesForCRCCalculation, current, 2);
                    current += 2;
                }
                // As above, the result is the byte-swapped CRC16-CCITT of the joined two-byte
                // values.
                return GetCrcCheckSumForProjectCrc(bytesForCRCCalculation, bytesForCRCCalculation.Count());
            }
            #endregion
        }
        #endregion

    }
}
