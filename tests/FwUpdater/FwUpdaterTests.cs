/*
 * Runs the firmware updater against an in-process EtherCATMaster with one SafetyLogic slave. The
 * static constructor writes an update catalog and an encrypted firmware image into a
 * Firmwares.resources file. It then swaps that file into the updater assembly's generated
 * Firmwares class through reflection, so every FwUpdaterFactory.Create in the run reads it. The
 * instance constructor gives each test a fresh master, slave and log file, and Dispose unregisters
 * the net id and deletes the log. The tests call SetLogin with the right password before
 * CreateDataBackup, then Update, RestoreDataBackup and GetDownloadHistory, and check device
 * objects and log text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using Ads.StandIn;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater;
using TwinCAT.Ads;
using Xunit;

namespace Tests.FwUpdater
{
    // Firmware update of a safety logic that the ADS device stand-in presents. The updater is
    // found through the update list in the Firmwares resources (here a resource file the test
    // writes, as the build would embed it), then login, serial number, backup, update by FoE,
    // restore and download history run against the device, logged to a text file.
    public partial class FwUpdaterTests : IDisposable
    {
        /// <summary>
        /// Used both as the slave's address and as the AMS port that Create passes, so log lines
        /// name the device as "5.80.201.17.2.1:1003".
        /// </summary>
        private const ushort PhysAddr = 1003;
        /// <summary>
        /// GetSerialNumber returns this value and the tests feed it back into SetLogin.
        /// </summary>
        private const uint SerialNo = 0x00C0FFEE;
        /// <summary>
        /// Its MD5 goes into the user list at offset 16, and only SetLogin with this password makes
        /// TestLogin and CreateDataBackup succeed.
        /// </summary>
        private const string DefaultPassword = "TwinSAFE";
        /// <summary>
        /// Written to object 0x1018:2, these bytes equal the Data '361B0000' of the first catalog
        /// entry, so that entry is chosen. The tests change byte 0 to reach the hidden entry or no
        /// entry, and byte 1 to break the restore condition.
        /// </summary>
        private static readonly byte[] ProductCode = { 0x36, 0x1B, 0x00, 0x00 };
        /// <summary>
        /// 40000 bytes of (i * 7 + 3) truncated to a byte, e.g. i = 0 gives 3 and i = 37 gives 262
        /// - 256 = 6. Because the pattern varies, any offset or length error in decryption shows
        /// when this is compared with the file the slave received.
        /// </summary>
        private static readonly byte[] Firmware = Enumerable.Range(0, 40000).Select(i => (byte)(i * 7 + 3)).ToArray();
        private static readonly AmsNetId NetId = new AmsNetId("5.80.201.17.2.1");

        private readonly EtherCATMaster mMaster;
        private readonly SafetyLogic mLogic;
        /// <summary>
        /// xUnit makes a new instance per test, so each test's log assertions see only that test's
        /// output.
        /// </summary>
        private readonly string mLogFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");

        static FwUpdaterTests()
        {
            // Both entries use the same updater type. The first moves version 11 to 12 for the
            // 0x1018:2 data above. Its restore condition compares the first two bytes of that
            // object (CompareIndex 0, CompareLength 2), and its single step 'Fw' takes resource
            // Fw12 and also updates the ASIC EEPROM. The second entry carries a HiddenKey and
            // other Data, and the tests expect Create to return null for it.
            string catalog =
                "<FwCollection>" +
                "  <FwInformation UpdaterType='EL6910FwUpdater' DeviceTypeName='Logic' FromFwVersion='11' ToFwVersion='12'>" +
                "    <TargetIdentification><CoeCondition Index='0x1018' SubIndex='2' Data='361B0000' /></TargetIdentification>" +
                "    <ProjectRestoreConditions><CoeCondition Index='0x1018' SubIndex='2' Length='4' CompareIndex='0' CompareLength='2' /></ProjectRestoreConditions>" +
                "    <EfwFilesGraph StartStep='Fw'>" +
                "      <EfwStep Name='Fw' DisplayName='Firmware 12' ResourceName='Fw12' UpdateAsicEeprom='true'" +
                "               SuccessAction='Success' FailureAction='Error' FailureNextStep='Fw' />" +
                "    </EfwFilesGraph>" +
                "  </FwInformation>" +
                "  <FwInformation UpdaterType='EL6910FwUpdater' DeviceTypeName='Hidden' FromFwVersion='11' ToFwVersion='13'>" +
                "    <HiddenKey>" + new string('A', 64) + "</HiddenKey>" +
                "    <TargetIdentification><CoeCondition Index='0x1018' SubIndex='2' Data='371B0000' /></TargetIdentification>" +
                "    <EfwFilesGraph StartStep='Fw'>" +
                "      <EfwStep Name='Fw' ResourceName='Fw12' SuccessAction='Success' FailureAction='Error' FailureNextStep='Fw' />" +
                "    </EfwFilesGraph>" +
                "  </FwInformation>" +
                "</FwCollection>";
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            // ResourceWriter writes the file only when it is disposed, so this block must end
            // before the ResourceManager below reads the directory.
            using (ResourceWriter writer = new ResourceWriter(Path.Combine(dir, "Firmwares.resources")))
            {
                writer.AddResource("FwCollection", catalog);
                // The key Fw12 is the ResourceName that both catalog steps name.
                writer.AddResource("Fw12", EncryptEfw(Firmware));
            }
            // GetType by full name returns null if the generated class is renamed or moved, and
            // the next line then throws a NullReferenceException.
            Type firmwares = typeof(FwUpdaterFactory).Assembly.GetType("Privalix.TwinCAT.XAE.Vsx.TwinSafe.FwUpdater.Internal.GeneratedCode.Firmwares");
            // Generated resource classes use the cached resourceMan field once it is set. Storing
            // a file-based manager that looks for Firmwares.resources in dir makes the updater's
            // resource lookups read the file written above.
            firmwares.GetField("resourceMan", BindingFlags.NonPublic | BindingFlags.Static)
                     .SetValue(null, ResourceManager.CreateFileBasedResourceManager("Firmwares", dir, null));
        }

        // The format the updater decrypts: IV length, IV, then AES-CBC of IV and firmware.
        private static byte[] EncryptEfw(byte[] data)
        {
            using (Aes aes = Aes.Create())
            using (MemoryStream stream = new MemoryStream())
            {
                aes.Key = new byte[32];
                // Each call makes a new random IV, which is stored in clear ahead of the
                // ciphertext.
                aes.GenerateIV();
                // Four length bytes, little-endian on the usual platforms; the AES IV is 16 bytes,
                // so the header is 4 + 16 = 20 bytes.
                stream.Write(BitConverter.GetBytes(aes.IV.Length), 0, 4);
                stream.Write(aes.IV, 0, aes.IV.Length);
                // Disposing the CryptoStream writes the final PKCS7 block. 16 + 40000 = 40016
                // plaintext bytes are a whole number of blocks, so a full pad block follows: 40032
                // bytes of ciphertext, 40052 in all. Disposal also closes the MemoryStream, which
                // ToArray can still read.
                using (CryptoStream crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    crypto.Write(aes.IV, 0, aes.IV.Length);
                    crypto.Write(data, 0, data.Length);
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Builds a 2048-byte (0x800) data set with count in byte 0, zero in byte 1 and fill after;
        /// DataSet(3, 0x11) starts 03 00 11 11.
        /// </summary>
        private static byte[] DataSet(int count, byte fill)
        {
            byte[] data = Enumerable.Repeat(fill, 0x800).ToArray();
            data[0] = (byte)count;
            // Without this, fill would occupy byte 1 too.
            data[1] = 0;
            return data;
        }

        public FwUpdaterTests()
        {
            mMaster = new EtherCATMaster(NetId);
            mLogic = mMaster.AddSlave(new SafetyLogic(PhysAddr, SerialNo));
            // The update test checks that the slave is back in Op afterwards, so it starts there.
            mLogic.RequestState(EtherCATSlave.StateOp);
            mLogic.SetObject(0x1018, 2, ProductCode, EtherCATSlave.AccessRead);
            mLogic.SetObject(0x100A, 0, Encoding.ASCII.GetBytes("12"), EtherCATSlave.AccessRead);
            mLogic.SetObject(0xF980, 1, BitConverter.GetBytes(0x0000002Au), EtherCATSlave.AccessRead);
            mLogic.SetObject(0xF980, 3, BitConverter.GetBytes(0x0000BEEFu), EtherCATSlave.AccessRead);
            mLogic.SetObject(0xF9A8, 0x1D, new byte[2], EtherCATSlave.AccessRead);
            mLogic.AddUser("RestoreMode-User", Encoding.ASCII.GetBytes("RESTORE-HASH-PH0"));

            // What a download left on the logic: the user list (the Administrator's default password
            // and no further users, so the backup keeps no user list), the logic with one
            // filler entry behind its header, mappings, parameters, info and the clearing data set.
            byte[] users = new byte[0x800];
            using (MD5 md5 = MD5.Create())
            {
                // Bytes 0 to 15 stay zero, and byte 0 is the count of further users, which the
                // user test raises to 1. The MD5 fills bytes 16 to 31.
                md5.ComputeHash(Encoding.ASCII.GetBytes(DefaultPassword)).CopyTo(users, 16);
            }
            mLogic.SetObject(0xFE09, 0, users);
            byte[] logic = DataSet(1, 0x5A);
            // Clears bytes 2 through 63 (0x3E = 62 bytes from offset 2) and keeps count 1 in byte
            // 0. The ushort then fills bytes 64 and 65, with 0x5A filler after.
            Array.Clear(logic, 2, 0x3E);
            BitConverter.GetBytes((ushort)0xF3E0).CopyTo(logic, 0x40);
            mLogic.SetObject(0xFE10, 1, logic);
            mLogic.SetObject(0xFE11, 1, DataSet(3, 0x11));
            mLogic.SetObject(0xFE12, 1, DataSet(2, 0x12));
            mLogic.SetObject(0xFE13, 1, DataSet(1, 0x13));
            mLogic.SetObject(0xFE15, 1, DataSet(1, 0x15));
            // Starts from DataSet(0, 0x01), but its first four bytes are rewritten to DE C0 and
            // then 0xBEEF little-endian as EF BE.
            byte[] clearing = DataSet(0, 0x01);
            clearing[0] = 0xDE;
            clearing[1] = 0xC0;
            BitConverter.GetBytes((ushort)0xBEEF).CopyTo(clearing, 2);
            mLogic.SetObject(0xFE01, 0, clearing);
        }

        public void Dispose()
        {
            AdsRouter.Unregister(NetId);
            File.Delete(mLogFile);
        }

        /// <summary>
        /// The factory returns null when no catalog entry applies to the device; logging goes only
        /// to this test's text file.
        /// </summary>
        private IFwUpdater Create(ushort physAddr)
        {
            return FwUpdaterFactory.Create(new AmsAddress(NetId, physAddr), new IFwUpdateLogger[] { new TextFileLogger(mLogFile) });
        }

        [Fact]
        public void UpdatesFirmwareWithBackupRestoreAndHistory()
        {
            IFwUpdater updater = Create(PhysAddr);
            Assert.NotNull(updater);
            // Both versions come from the first catalog entry's FromFwVersion and ToFwVersion.
            Assert.Equal("11", updater.FromFwVersion);
            Assert.Equal("12", updater.ToFwVersion);

            uint serialNo;
            Assert.True(updater.GetSerialNumber(out serialNo));
            Assert.Equal(SerialNo, serialNo);

            // SetLogin returns true even with a wrong password. Only TestLogin reports the
            // failure, and CreateDataBackup then returns null.
            Assert.True(updater.SetLogin("Administrator", "wrong", serialNo));
            Assert.False(updater.TestLogin());
            Assert.Null(updater.CreateDataBackup(true));
            Assert.True(updater.SetLogin("Administrator", DefaultPassword, serialNo));
            Assert.True(updater.TestLogin());

            // Each key holds the object index in its upper 16 bits and the subindex in its lower
            // 16: 0xFE100001 gives index 0xFE10, subindex 1, and 0xFE010000 gives 0xFE01, subindex
            // 0.
            uint[] project = { 0xFE100001, 0xFE110001, 0xFE120001, 0xFE130001, 0xFE150001, 0xFE010000 };
            Dictionary<uint, byte[]> before = project.ToDictionary(k => k, k => mLogic.GetObject(k >> 16, k & 0xFFFF));
            IDataBackup backup = updater.CreateDataBackup(true);
            Assert.NotNull(backup);

            Assert.True(updater.Update());
            // The decrypted image must equal Firmware byte for byte, and the step's
            // UpdateAsicEeprom leaves version 12 in EEPROM word 0x20.
            Assert.Equal(Firmware, mLogic.Files["FW"]);
            Assert.Equal(12, mLogic.GetEepromWord(0x20));
            Assert.Equal(EtherCATSlave.StateOp, mLogic.EcState);

            // With the objects removed, only the restore's writes can bring them back.
            foreach (uint key in project)
            {
                mLogic.RemoveObject(key >> 16, key & 0xFFFF);
            }
            Assert.True(updater.RestoreDataBackup(backup));
            foreach (uint key in project)
            {
                Assert.Equal(before[key], mLogic.GetObject(key >> 16, key & 0xFFFF));
            }
            // The restore ends with nobody logged in on the slave.
            Assert.Null(mLogic.LoggedInUser);

            DownloadHistory history = updater.GetDownloadHistory();
            DownloadHistoryItem item = Assert.Single(history);
            Assert.Equal("Administrator", item.UserName);
            // 0xBEEF read as a signed short: 48879 - 65536 = -16657.
            Assert.Equal(unchecked((short)0xBEEF), item.ProjectCRC);
            Assert.Equal(1, item.VersionNumber);
            Assert.True(Math.Abs((DateTime.Now - item.DateTime).TotalMinutes) < 5);

            string log = File.ReadAllText(mLogFile);
            Assert.Contains("Update succeeded", log);
            Assert.Contains("Restore succeeded", log);
        }

        [Fact]
        public void KeepsTheListedUsersThroughBackupAndRestore()
        {
            // A user besides the Administrator: the backup keeps the user list, the restore logs in
            // with the default password (as the logic is after an update) and writes it back.
            byte[] defaultUsers = mLogic.GetObject(0xFE09, 0);
            // Cloned so defaultUsers keeps the Administrator-only list to put back before the
            // restore.
            byte[] users = (byte[])defaultUsers.Clone();
            // Count 1, then the operator record: its name from byte 48, the MD5 of its password in
            // bytes 64 to 79 and the four-byte value 0x78 in bytes 80 to 83.
            users[0] = 1;
            Encoding.ASCII.GetBytes("operator").CopyTo(users, 48);
            using (MD5 md5 = MD5.Create())
            {
                md5.ComputeHash(Encoding.ASCII.GetBytes("op-pw")).CopyTo(users, 64);
            }
            BitConverter.GetBytes(0x78u).CopyTo(users, 80);
            mLogic.SetObject(0xFE09, 0, users);
            IFwUpdater updater = Create(PhysAddr);
            Assert.True(updater.SetLogin("Administrator", DefaultPassword, SerialNo));
            IDataBackup backup = updater.CreateDataBackup(true);
            Assert.NotNull(backup);

            mLogic.SetObject(0xFE09, 0, defaultUsers);
            Assert.True(updater.RestoreDataBackup(backup));
            // The whole 0x800-byte list must come back, operator record included.
            Assert.Equal(users, mLogic.GetObject(0xFE09, 0));
        }

        [Fact]
        public void OffersNoUpdateForAnUnlistedOrHiddenDevice()
        {
            // These bytes match the hidden entry's Data 371B0000, which Create does not offer;
            // 0x38 below matches no entry.
            mLogic.SetObject(0x1018, 2, new byte[] { 0x37, 0x1B, 0x00, 0x00 }, EtherCATSlave.AccessRead);
            Assert.Null(Create(PhysAddr));
            mLogic.SetObject(0x1018, 2, new byte[] { 0x38, 0x1B, 0x00, 0x00 }, EtherCATSlave.AccessRead);
            Assert.Null(Create(PhysAddr));
            Assert.Contains("No fw update found (5.80.201.17.2.1:1003)", File.ReadAllText(mLogFile));
        }

        [Fact]
        public void RefusesToRestoreOnAnotherTarget()
        {
            IFwUpdater updater = Create(PhysAddr);
            Assert.True(updater.SetLogin("Administrator", DefaultPassword, SerialNo));
            IDataBackup backup = updater.CreateDataBackup(true);
            // Only byte 1 changes, and it lies within the two bytes the restore condition
            // compares.
            mLogic.SetObject(0x1018, 2, new byte[] { 0x36, 0x1C, 0x00, 0x00 }, EtherCATSlave.AccessRead);
            mLogic.RemoveObject(0xFE10, 1);

            Assert.False(updater.RestoreDataBackup(backup));
            // The logic object is still absent, so the restore wrote nothing before its check
            // failed.
            Assert.Null(mLogic.GetObject(0xFE10, 1));
            // 4120 is 0x1018 in decimal (4096 + 24), and 2 is the subindex that was compared.
            Assert.Contains("Restore failed not the same target (Read data does not match expected data (4120, 2))", File.ReadAllText(mLogFile));
        }
    }
}
